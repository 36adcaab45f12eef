using UnityEngine;
using System.Collections;

// A civilian (tag "Civilian"; escorted TV crew and prisoners are tagged "CivilianSoldier"). It watches the soldiers
// and the shooting enemies near it; once triggered (seen them, shot at, hurt, a special weapon near) it walks its
// check points, and at the last one it wanders about, or stays if that is its end point. It runs from grenades.
// Enemies only shoot civilians that are triggered.
[AddComponentMenu("Troopers/Civilian/CharacterCivilian")]
public class CharacterCivilian : CharacterBase
{
	public enum CivilianMode
	{
		Normal,
		TV
	}
	
	public CivilianMode civilianMode = CivilianMode.Normal;
	public bool isObserving = true;
	public float observeRadius = 20.0f;
	public float observingCooldown = 0.5f;
	public float wanderRadius = 6.0f;
	public float wanderCooldown = 4.0f;
	public float grenadeEscapeTime = 2.5f;
	
	public bool isCivilianTriggerd;
	public bool isInEndPoint;
	
	protected GameObject[] observeTargets = new GameObject[0];
	private bool isTargetsSearched;
	private float observingCooldownCounter;
	private bool isWandering;
	private Vector3 wanderCenter;
	private float wanderCooldownCounter;
	private bool isTriggerInStart;
	private Transform grenadeNoticed;
	
	protected override void Start()
	{
		base.Start();
		
		observingCooldownCounter = Random.value;
		StartCoroutine(WaitToFindTargets(0.5f));
		
		if(isTriggerInStart)
		{
			TriggerCharacter();
		}
	}
	
	private IEnumerator WaitToFindTargets(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		FindObserveTargets();
		isTargetsSearched = true;
	}
	
	private void FindObserveTargets()
	{
		string[] tags = { "Soldier", "SoldierVehicle", "Enemy", "EnemyGuard" };
		observeTargets = new GameObject[0];
		for(int i = 0; i < tags.Length; i++)
		{
			GameObject[] found = GameObject.FindGameObjectsWithTag(tags[i]);
			for(int j = 0; j < found.Length; j++)
			{
				AddObserveTarget(found[j]);
			}
		}
	}
	
	protected override void Update()
	{
		if(!isDead && !isWounded)
		{
			animation.CrossFade(isMoving ? "move" : idleAnimationName);
			
			if(LevelStatics.isLevelGameOn)
			{
				if(isObserving && isTargetsSearched)
				{
					observingCooldownCounter -= Time.deltaTime;
					if(observingCooldownCounter <= 0)
					{
						observingCooldownCounter = observingCooldown;
						Observe();
					}
				}
				
				if(isWandering && !isMoving)
				{
					wanderCooldownCounter -= Time.deltaTime;
					if(wanderCooldownCounter <= 0)
					{
						wanderCooldownCounter = wanderCooldown + Random.value * wanderCooldown;
						float angle = Random.Range(0.0f, 2 * Mathf.PI);
						GoTo(wanderCenter + new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle)) * Random.Range(1.0f, wanderRadius));
					}
				}
			}
		}
		
		base.Update();
	}
	
	protected virtual void Observe()
	{
		if(isCivilianTriggerd)
		{
			return;
		}
		
		for(int i = 0; i < observeTargets.Length; i++)
		{
			if(observeTargets[i] == null || (observeTargets[i].transform.position - myTransform.position).sqrMagnitude > observeRadius * observeRadius)
			{
				continue;
			}
			CharacterBase targetCharacter = observeTargets[i].GetComponent<CharacterBase>();
			if(targetCharacter != null && targetCharacter.isDead)
			{
				continue;
			}
			if(observeTargets[i].CompareTag("Soldier") || observeTargets[i].CompareTag("SoldierVehicle") || (targetCharacter != null && targetCharacter.isShooting))
			{
				TriggerCharacter();
				return;
			}
		}
	}
	
	public bool isObserveTargetSearched()
	{
		return isTargetsSearched;
	}
	
	public void AddObserveTarget(GameObject target)
	{
		if(target == null)
		{
			return;
		}
		for(int i = 0; i < observeTargets.Length; i++)
		{
			if(observeTargets[i] == target)
			{
				return;
			}
		}
		GameObject[] targets = new GameObject[observeTargets.Length + 1];
		observeTargets.CopyTo(targets, 0);
		targets[observeTargets.Length] = target;
		observeTargets = targets;
	}
	
	public void RemoveObserveTarget(GameObject target)
	{
		for(int i = observeTargets.Length - 1; i >= 0; i--)
		{
			if(observeTargets[i] == target)
			{
				observeTargets = Functions.RemoveAt<GameObject>(observeTargets, i);
			}
		}
	}
	
	public override void TriggerCharacter()
	{
		if(isDead || isCivilianTriggerd)
		{
			return;
		}
		isCivilianTriggerd = true;
		ContinueRoute();
	}
	
	protected virtual void ContinueRoute()
	{
		isWandering = false;
		if(checkPoints != null && currentCheckPointIndex < checkPoints.Length)
		{
			ActivateNextCheckPoint();
			GoTo(checkPoints[currentCheckPointIndex].position);
		}
		else
		{
			CanWander();
		}
	}
	
	protected void GoTo(Vector3 target)
	{
		SetMovementTarget(target);
		path = null;
		seeker.StartPath(myTransform.position, target, MyCompleteFunction, -1);
		currentWaypoint = 0;
		isMoving = true;
	}
	
	public override void TriggerCharacterInCheckPoint()
	{
		base.TriggerCharacterInCheckPoint();
		
		if(civilianMode == CivilianMode.TV)
		{
			GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
			if(levelEnd != null && levelEnd.GetComponent<LevelEndCheck>() != null)
			{
				levelEnd.GetComponent<LevelEndCheck>().setCheckPointIndex(currentCheckPointIndex);
			}
		}
	}
	
	public void CanWander()
	{
		isMoving = false;
		if(!isInEndPoint)
		{
			isWandering = true;
			wanderCenter = myTransform.position;
			wanderCooldownCounter = wanderCooldown;
		}
	}
	
	public void ResetCheckPointAndCountiue(int index)
	{
		currentCheckPointIndex = index;
		isCivilianTriggerd = false;
		if(seeker != null)
		{
			TriggerCharacter();
		}
		else
		{
			isTriggerInStart = true;
		}
	}
	
	public void WatchOutGrenade(Transform grenade, Vector3 position)
	{
		if(!isDead && grenade != null && grenade != grenadeNoticed
			&& (position - myTransform.position).sqrMagnitude < GameSettings.noticeGrenadeDistance * GameSettings.noticeGrenadeDistance)
		{
			grenadeNoticed = grenade;
			isWandering = false;
			
			Vector3 away = myTransform.position - position;
			away.y = 0;
			if(away.sqrMagnitude < 0.01f)
			{
				away = -myTransform.forward;
			}
			GoTo(myTransform.position + away.normalized * GameSettings.noticeGrenadeDistance);
			StartCoroutine(WaitToContinueRoute(grenadeEscapeTime));
		}
	}
	
	private IEnumerator WaitToContinueRoute(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if(!isDead)
		{
			if(isCivilianTriggerd)
			{
				ContinueRoute();
			}
			else
			{
				TriggerCharacter();
			}
		}
	}
	
	public override void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
		TriggerCharacter();
	}
}
