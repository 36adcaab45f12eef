// The kinds of zombie kills that give zombie points (GameSettings.GetZombiePointsValue, LevelStatics.AddZombiePoints).
public class ZombiePoints
{
	public enum ZombiePointsType
	{
		Chicken,
		Normal,
		Vomit,
		Explosive,
		Giant
	}
}
