/*
 * Static helpers that find soldier-tagged objects and compute their average position.
 */
using UnityEngine;

public static class CharacterSoldierGroup
{
	public static GameObject[] FindSoldiers()
	{
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		return soldiers;
	}
	
	public static Vector3 GetSoldiersCenterPosition()
	{
		// Returns the origin when there are no soldiers; otherwise positions (0,0,0) and (4,0,2)
		// give (2,0,1).
		Vector3 soldierPosition = new Vector3(0, 0, 0);
		
		GameObject[] soldiers = FindSoldiers();
		
		if (soldiers.Length > 0)
		{
			soldierPosition = soldiers[0].transform.position;
			for (int i = 1; i < soldiers.Length; i++)
			{
				soldierPosition += soldiers[i].transform.position;
			}
			soldierPosition /= soldiers.Length;
		}
		
		return soldierPosition;
	}
}
