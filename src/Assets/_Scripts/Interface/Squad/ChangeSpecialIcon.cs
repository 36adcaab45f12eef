using UnityEngine;

// Shows the icon (a child named after the specialist's ItemType) of the specialist equipped in the squad.
public class ChangeSpecialIcon : MonoBehaviour
{
	public static ChangeSpecialIcon instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		ShowIcon();
	}

	public void ShowIcon()
	{
		string equipped = SpecialData.GetInstance().GetEquipSpecialist().ToString();
		foreach (Transform icon in transform)
		{
			icon.gameObject.SetActive(icon.name == equipped);
		}
	}
}
