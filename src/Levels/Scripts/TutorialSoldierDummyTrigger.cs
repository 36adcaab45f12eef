/*
 * Calls Attention on the linked dummy the first time a collider with a CharacterSoldier component
 * enters; isTriggered then blocks later entries, even when no dummy is linked.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Tutorial/TutorialSoldierDummyTrigger")]
public class TutorialSoldierDummyTrigger : MonoBehaviour
{
	public Transform soldierDummy;
	private bool isTriggered = false;
	public bool showGizmo = true;

	private void OnTriggerEnter(Collider other)
	{
		if (!isTriggered)
		{
			CharacterSoldier character = other.transform.GetComponent<CharacterSoldier>();
			if (character != null)
			{
				isTriggered = true;
				if (soldierDummy != null)
				{
					TutorialSoldierDummy dummy = soldierDummy.GetComponent<TutorialSoldierDummy>();
					if (dummy != null) dummy.Attention();
				}
			}
		}
	}
}
