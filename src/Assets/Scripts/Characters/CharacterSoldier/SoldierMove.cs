using UnityEngine;
using System.Collections;

// Moves the squad where the player taps on the ground (on the object tagged "Features"). It looks at the tap
// after the frame's other scripts (LateUpdate), so a tap that SoldierShoot or a menu already used
// (DoNotTakeNextTouch) doesn't also move the soldiers.
[AddComponentMenu("Troopers/Soldier/SoldierMove")]
public class SoldierMove : MonoBehaviour
{
	public bool useSoldierMove = true;
	public bool allowMove = true;
	public float formationDistance = 3.0f;
	
	private bool canTakeNextCommand = true;
	private bool doNotTakeNextTouch;
	
	void LateUpdate()
	{
		if(LevelStatics.isLevelGameOn && !PauseGame.IsPaused() && useSoldierMove && allowMove && canTakeNextCommand && !doNotTakeNextTouch
			&& LevelStatics.myMainCamera != null && Input.touchCount == 1)
		{
			Touch[] touches = Input.touches;
			if(touches[0].phase == TouchPhase.Ended && GameSettings.IsAllowableTouchPosition(touches[0].position.x, touches[0].position.y))
			{
				RaycastHit hit = new RaycastHit();
				Ray ray = LevelStatics.myMainCamera.ScreenPointToRay(touches[0].position);
				int layerMask = 1 << LayerMask.NameToLayer("Ground");
				if(Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, layerMask))
				{
					MoveSoldiers(hit.point);
				}
			}
		}
		doNotTakeNextTouch = false;
	}
	
	private void MoveSoldiers(Vector3 point)
	{
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		int aliveCount = 0;
		for(int i = 0; i < soldiers.Length; i++)
		{
			CharacterSoldier characterSoldier = soldiers[i].GetComponent<CharacterSoldier>();
			if(characterSoldier != null && !characterSoldier.isDead)
			{
				aliveCount++;
			}
		}
		
		int index = 0;
		for(int i = 0; i < soldiers.Length; i++)
		{
			CharacterSoldier characterSoldier = soldiers[i].GetComponent<CharacterSoldier>();
			if(characterSoldier != null && !characterSoldier.isDead)
			{
				Vector3 target = point;
				if(aliveCount > 1)
				{
					float angle = index * 2 * Mathf.PI / aliveCount;
					target += new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle)) * formationDistance;
				}
				index++;
				
				float timeToExitCover = characterSoldier.ExitCover();
				if(timeToExitCover > 0)
				{
					StartCoroutine(WaitToStartMoving(timeToExitCover, characterSoldier, target));
				}
				else
				{
					characterSoldier.StartMoving(target, true, false);
				}
			}
		}
		
		GameObject[] soldierVehicles = GameObject.FindGameObjectsWithTag("SoldierVehicle");
		for(int i = 0; i < soldierVehicles.Length; i++)
		{
			VehicleMove vehicleMove = soldierVehicles[i].GetComponent<VehicleMove>();
			if(vehicleMove != null && vehicleMove.soldierVehicleControl && !vehicleMove.isDead)
			{
				vehicleMove.StartMoving(point, true, false);
			}
		}
	}
	
	private IEnumerator WaitToStartMoving(float seconds, CharacterSoldier characterSoldier, Vector3 target)
	{
		yield return new WaitForSeconds(seconds);
		if(characterSoldier != null && !characterSoldier.isDead)
		{
			characterSoldier.StartMoving(target, true, false);
		}
	}
	
	public void DoNotTakeNextTouch()
	{
		doNotTakeNextTouch = true;
	}
	
	private IEnumerator WaitToResetCanTakeNextCommand(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		canTakeNextCommand = true;
	}
	
	public void DoNotTakeCommand(float seconds)
	{
		canTakeNextCommand = false;
		StartCoroutine(WaitToResetCanTakeNextCommand(seconds));
	}
}
