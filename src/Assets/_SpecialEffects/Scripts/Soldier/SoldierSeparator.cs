using UnityEngine;

// Keeps soldiers from standing in one another (on "Features"). Dodge(soldier, true): that soldier steps away from
// the squad mates it stands in; Dodge(soldier, false): every soldier at that soldier's place, itself too, steps
// aside and clears the spot (where a paratrooper is coming down).
[AddComponentMenu("Troopers/Soldier/SoldierSeparator")]
public class SoldierSeparator : MonoBehaviour
{
	public float dodgeDistance = 4.0f;
	
	public void Dodge(Transform soldier, bool isSoldierItself)
	{
		Vector3 place = soldier.position;
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for(int i = 0; i < soldiers.Length; i++)
		{
			Transform other = soldiers[i].transform;
			Vector3 away = other.position - place;
			away.y = 0;
			if((isSoldierItself && other == soldier) || away.sqrMagnitude >= dodgeDistance * dodgeDistance)
			{
				continue;
			}
			if(away.sqrMagnitude < 0.01f)
			{
				float angle = Random.Range(0.0f, 2 * Mathf.PI);
				away = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));
			}
			
			if(isSoldierItself)
			{
				MoveAside(soldier, place - away.normalized * dodgeDistance);
				return;
			}
			MoveAside(other, place + away.normalized * dodgeDistance);
		}
	}
	
	private void MoveAside(Transform soldier, Vector3 target)
	{
		CharacterSoldier characterSoldier = soldier.GetComponent<CharacterSoldier>();
		if(characterSoldier != null && !characterSoldier.isDead && !characterSoldier.isMoving)
		{
			characterSoldier.StartMoving(target, true, false);
		}
	}
}
