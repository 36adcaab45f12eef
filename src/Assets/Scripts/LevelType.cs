// The kind of the mission chosen on the map (MenuProperties.currentLevelType).
public enum LevelType
{
	None,
	BonusMode,
	PVPMode
}
