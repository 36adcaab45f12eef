using UnityEngine;

// A prisoner to rescue (tag "CivilianSoldier"): once freed it follows a soldier, or the last prisoner of the line
// that follows one, and at the extraction it is sent on to its end point (its check points).
[AddComponentMenu("Troopers/Civilian/CharacterCivilianSoldier")]
public class CharacterCivilianSoldier : CharacterCivilian
{
	public GameObject targetToFollow;
	public bool isFollowOtherCivilian;
	public bool isTriggeredToGoEndPoint;
	public float followDistance = 4.0f;
	public float followCooldown = 0.5f;
	
	private bool isFollowing;
	private bool isGoingToEndPoint;
	private float followCooldownCounter;
	
	protected override void Update()
	{
		if(isFollowing && !isDead && LevelStatics.isLevelGameOn)
		{
			followCooldownCounter -= Time.deltaTime;
			if(followCooldownCounter <= 0)
			{
				followCooldownCounter = followCooldown;
				Follow();
			}
		}
		
		base.Update();
	}
	
	private void Follow()
	{
		if(targetToFollow == null)
		{
			FindNewSoldierToFollow();
			if(targetToFollow == null)
			{
				isMoving = false;
				return;
			}
		}
		
		Vector3 targetPosition = targetToFollow.transform.position;
		Vector3 fromTarget = myTransform.position - targetPosition;
		fromTarget.y = 0;
		if(fromTarget.sqrMagnitude > followDistance * followDistance)
		{
			Vector3 followPoint = targetPosition + fromTarget.normalized * followDistance * 0.5f;
			if(!isMoving || (GetMovementTarget() - followPoint).sqrMagnitude > 1.0f)
			{
				GoTo(followPoint);
			}
		}
	}
	
	protected override void Observe()
	{
	}
	
	public override void TriggerCharacter()
	{
	}
	
	protected override void ContinueRoute()
	{
		if(isGoingToEndPoint)
		{
			base.ContinueRoute();
		}
		else
		{
			isMoving = false;
		}
	}
	
	public void StartFollowSoldiers()
	{
		isCivilianTriggerd = true;
		isFollowing = true;
		if(isFollowOtherCivilian)
		{
			FindCivilianToFollow();
		}
		else
		{
			FindNewSoldierToFollow();
		}
	}
	
	public void FindNewSoldierToFollow()
	{
		isFollowOtherCivilian = false;
		targetToFollow = null;
		float nearest = Mathf.Infinity;
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for(int i = 0; i < soldiers.Length; i++)
		{
			CharacterBase soldier = soldiers[i].GetComponent<CharacterBase>();
			float distance = (soldiers[i].transform.position - myTransform.position).sqrMagnitude;
			if(soldier != null && !soldier.isDead && distance < nearest)
			{
				nearest = distance;
				targetToFollow = soldiers[i];
			}
		}
	}
	
	private void FindCivilianToFollow()
	{
		GameObject[] civilians = GameObject.FindGameObjectsWithTag("CivilianSoldier");
		for(int i = 0; i < civilians.Length; i++)
		{
			CharacterCivilianSoldier candidate = civilians[i].GetComponent<CharacterCivilianSoldier>();
			if(candidate != null && candidate != this && candidate.isFollowing && !candidate.isTriggeredToGoEndPoint && !candidate.isDead
				&& !IsFollowedByOther(candidate, civilians) && !IsInLineBehind(candidate))
			{
				SetNewCivilianToFollow(civilians[i]);
				return;
			}
		}
		FindNewSoldierToFollow();
	}
	
	private bool IsFollowedByOther(CharacterCivilianSoldier candidate, GameObject[] civilians)
	{
		for(int i = 0; i < civilians.Length; i++)
		{
			CharacterCivilianSoldier other = civilians[i].GetComponent<CharacterCivilianSoldier>();
			if(other != null && other != this && other.isFollowing && other.targetToFollow == candidate.gameObject)
			{
				return true;
			}
		}
		return false;
	}
	
	private bool IsInLineBehind(CharacterCivilianSoldier candidate)
	{
		for(int i = 0; candidate != null && candidate.isFollowOtherCivilian && i < 64; i++)
		{
			if(candidate.targetToFollow == gameObject)
			{
				return true;
			}
			candidate = (candidate.targetToFollow != null) ? candidate.targetToFollow.GetComponent<CharacterCivilianSoldier>() : null;
		}
		return false;
	}
	
	public void SetNewCivilianToFollow(GameObject civilian)
	{
		if(civilian == null)
		{
			FindNewSoldierToFollow();
			return;
		}
		targetToFollow = civilian;
		isFollowOtherCivilian = true;
	}
	
	public void EndFollowingAndGoToEndPoint()
	{
		isFollowing = false;
		isGoingToEndPoint = true;
		targetToFollow = null;
		currentCheckPointIndex = 0;
		ContinueRoute();
	}
}
