/*
 * Decides from a list of objects whether any target is still active, and on the first check widens
 * the observe radius of one enemy character.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Soldier/SoldierTechnicalStartPathTrigger")]
public class SoldierTechnicalStartPathTrigger : MonoBehaviour 
{
	public GameObject[] targets;	//Target ememy for move start
	
	private bool isLongObserveSet;	//Is long observe state set (if needed)
	
	public bool CheckTargets ()
	{
		// An empty array always gives false.
		if (targets.Length == 0)
		{
			return false;
		}
		
		bool isClear = false;
		for (int i=0; i<targets.Length; i++)
		{
			//Set long short observe distance
			if (targets[i] != null)
			{
				CharacterEnemy targetCharacterEnemy = targets[i].GetComponent<CharacterEnemy>();
				// Only the first CharacterEnemy found across all calls gets the 1000 radius.
				if (!isLongObserveSet && targetCharacterEnemy != null)
				{
					isLongObserveSet = true;
					targetCharacterEnemy.observeShortRadius = 1000;
					targetCharacterEnemy.isLongShortObserve = true;
				}
			}
			
			// Null entries are skipped; a live character, or any object without CharacterBase,
			// makes the result true.
			if (targets[i] != null && targets[i].GetComponent<CharacterBase>() == null)
			{
				isClear = true;
				break;
			}
			
			//Dead check
			if (targets[i] != null && targets[i].GetComponent<CharacterBase>() != null)
			{
				if (!targets[i].GetComponent<CharacterBase>().isDead)
				{
					isClear = true;
					break;
				}
			}			
		}

		return isClear;
	}
}
