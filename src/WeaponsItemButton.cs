using UnityEngine;

// A weapon in the weapons list.
public class WeaponsItemButton : MonoBehaviour
{
	public WeaponsManager.WeaponsType weaponType;

	public void Click()
	{
		WeaponsManager.Instance.SelectWeapons(weaponType);
	}
}
