/*
 * Guard AI for an enemy that stands watch: every observingCooldown seconds, while alive and not
 * shooting, it scans a shuffled list of player soldiers, civilian soldiers and soldier vehicles.
 * It locks onto the first live target it can see and then alerts nearby enemies through YellHelp.
 * The target list is built half a second after Start and can be edited through AddObserveTarget
 * and RemoveObserveTarget. WakeUpGuard runs the same reaction for a target handed in from outside.
 * Start also applies difficulty and camo scaling to the inherited shooting fields.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Enemy/CharacterEnemyGuard")]
public class CharacterEnemyGuard : CharacterBase
{
	//Main control
	protected bool seesEnemy;
	protected float observingCooldownCounter;
	
	//Observing
	public float observeAngle = 45;
	public float observeDistance = 35;
	public float observingCooldown = 0.5f;
	/// <summary>
	/// Stays null until the first FindObserveTargets call; isTargetsSearched guards the first scan
	/// against that.
	/// </summary>
	private GameObject[] observeTargets;
	private bool isTargetsSearched = false;
	private Transform enemyShooter;

	//Shooting
	public bool isAutoShootingOn = false;
	public float maxShootingDistance = 50;

	//YellHelp
	public float yellHelpRange = 15;
	/// <summary>
	/// Fixed at Start from the Enemy and EnemyGuard tags, so enemies spawned later are never
	/// alerted. Destroyed ones are skipped as null in YellHelp.
	/// </summary>
	private GameObject[] friends;
	private GameObject[] friendEnemies;
	private GameObject[] friendGuards;



	protected override void Start ()
	{
		StartCoroutine(WaitToFindTargets(0.5f));
		base.Start();
		
		// A random start between 0 and 1 second staggers each guard's first scan.
		observingCooldownCounter = Random.value;
		
		//Level difficulty
		switch(LevelStatics.GetLevelStars())
		{
		case 1:
			// Only stars 1 and 3 change values; any other rating keeps the Inspector defaults.
			if(!transform.name.Contains("Sniper") && !transform.name.Contains("Suicide")) //TWEAK for PlanCrash
			{
				maxShootCount += GameSettings.enemyMaxShootCountEasy;
				shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorEasy;
			}
			break;
		case 3:
			if(!transform.name.Contains("Sniper") && !transform.name.Contains("Suicide")) //TWEAK for PlanCrash
			{
				maxShootCount += GameSettings.enemyMaxShootCountHard; 
				shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorHard;
			} 
			shootingRoundCooldown *= GameSettings.enemyShootingRoundCooldownFactorHard;
			shootingDestroyBullet *= GameSettings.enemyShootingDestroyBulletFactorHard;
			maxShootingDistance *= GameSettings.enemyMaxShootingDistanceFactorHard;
			break;
		}

		//Camo upgrade
		observeDistance *= GameSettings.camoObserveDistanceFactor + (GameSettings.camoObserveDistanceFactor < 1 ? (1 - GameSettings.camoObserveDistanceFactor) * 0.25f : 0);
		
		//YellHelp
		friendEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		friendGuards = GameObject.FindGameObjectsWithTag("EnemyGuard");
		friends = new GameObject[friendEnemies.Length + friendGuards.Length];
		friendEnemies.CopyTo(friends, 0);
		friendGuards.CopyTo(friends, friendEnemies.Length);
	}



	protected override void Update ()
	{
		//Main conditions checking - am I alive? is Level ON?
		if(!isDead && !isWounded && LevelStatics.isLevelGameOn)
		{
			//Observing cooldown
			if(observingCooldownCounter <= 0)
			{
				//Observing only when is not shooting
				if(!isShooting)
				{
					// While shooting, the counter stays at or below zero, so a scan runs on the
					// first frame after shooting stops.
					observingCooldownCounter = observingCooldown;
					Observe();
				}
			}
			else
			{
				ObservingCooldownCounter();
			}
		}

		//REMINDER - works even if you are dead
		base.Update();
	}



	protected void Observe()
	{
		bool canObserveTarget = false;
		// Before the delayed search finishes, or when the list is empty, the code searches again
		// instead of scanning.
		if(isTargetsSearched && observeTargets.Length > 0)
		{
			for(int i = 0; i < observeTargets.Length; i ++)
			{
				// This is reset on every iteration. If no target qualifies, the guard ends the
				// scan not shooting.
				isShooting = false;

				if(observeTargets[i] != null)
				{
					CharacterBase characterBase = observeTargets[i].GetComponent<CharacterBase>();
					SoldierTechnical soldierTechnical = observeTargets[i].GetComponent<SoldierTechnical>();
					SoldierHelicopter soldierHelicopter = observeTargets[i].GetComponent<SoldierHelicopter>();
					
					//Are soldiers alive?
					if((characterBase != null && !characterBase.isDead) ||
					   (soldierTechnical != null && !soldierTechnical.isDead) ||
					   (soldierHelicopter != null && !soldierHelicopter.isDead))
					{
						//Can target see human-like soldier?
						if(hitPoints > 0)
						{	
							// The hitPoints check above refers to this guard, not to the target.
							canObserveTarget = LookTarget(observeTargets[i].transform, observeAngle, observeDistance);
							if(canObserveTarget && isAutoShootingOn)
							{
								//Don't shoot policemen/civilians
								CharacterCivilian civil = observeTargets[i].GetComponent<CharacterCivilian>();
								
								// Police and civilians are ignored until their own trigger flag is
								// set.
								if(civil == null || (civil != null && civil.isCivilianTriggerd))
								{
									//levelMusic
									if(levelMusic != null)
									{
										levelMusic.TriggerAction();
									}

									enemyShooter = observeTargets[i].transform;
									
									//If a new target, wait xy seconds before shooting
									//(HACK to current enemy target for a while)
									if(enemyShooter != shootingTarget)
									{
										// A target that differs from the current one gets a random
										// delay of 0 to 2.5 seconds before firing. Re-seeing the
										// same target adds no delay.
										SetShootingCooldownCounter(Random.value * 2.5f);
									}

									SetShootingTarget(enemyShooter);
									
									if(CheckShootingDistance((enemyShooter.position - myTransform.position).sqrMagnitude))
									{
										isShooting = true;	
									}
									
									//Enemy Guard only shoots first seen target
									shootCount = maxShootCount;
									
									//Attention! Hear ye! Ay! Ho!
									YellHelp();
									
									// Only the first qualifying target is taken. Because the list
									// is shuffled, a crowd is not always resolved the same way.
									break;
								}
							}
						}
					}
				}
			}
		}
		else
		{
			FindObserveTargets();
		}
	}
	
	
	
	public void WakeUpGuard(Transform target)
	{
		//Is target exist and is it Soldier
		if(target != null && target.GetComponent<CharacterBase>() != null)
		{
			//Can target see human-like soldier?
				
			bool canObserveTarget = false;
				
			// Unlike Observe, this check uses maxShootingDistance as its sight range. It accepts
			// only CharacterBase targets, so vehicles are excluded.
			canObserveTarget = LookTarget(target, observeAngle, maxShootingDistance);
			if(canObserveTarget)
			{
				//levelMusic
				if(levelMusic != null)
				{
					levelMusic.TriggerAction();
				}

				enemyShooter = target;
				
				//If a new target, wait xy seconds before shooting
				//(HACK to current enemy target for a while)
				if(enemyShooter != shootingTarget)
				{
					SetShootingCooldownCounter(Random.value * 2.5f);
				}

				SetShootingTarget(enemyShooter);
				
				if(CheckShootingDistance((enemyShooter.position - myTransform.position).sqrMagnitude))
				{
					isShooting = true;	
				}
				
				//Enemy Guard only shoots first seen target
				shootCount = maxShootCount;
				
				//Attention! Hear ye! Ay! Ho!
				YellHelp();
			}
		}
	}
	
	private bool CheckShootingDistance(float distance)
	{
		// The comparison works on squared lengths. With a maximum of 50 the limit is 2500, so a
		// target 40 units away (1600) passes.
		if(distance < maxShootingDistance * maxShootingDistance)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private IEnumerator WaitToFindTargets(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		FindObserveTargets();
		isTargetsSearched = true;
	}
	
	public void FindObserveTargets()
	{
		GameObject[] enemies 	   = GameObject.FindGameObjectsWithTag("Soldier");
		GameObject[] civilSoldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");
		GameObject[] vehiclesSoldies = GameObject.FindGameObjectsWithTag("SoldierVehicle");

		if(enemies != null && civilSoldiers != null && vehiclesSoldies != null)
		{
			// Soldiers come first, then civilian soldiers, then vehicles; index carries on across
			// the three loops.
			observeTargets = new GameObject[enemies.Length + civilSoldiers.Length + vehiclesSoldies.Length];
			
			int index = 0;
			for(index = 0; index < enemies.Length; index ++)
			{
				observeTargets[index] = enemies[index];
			}
			for(int i = 0; i < civilSoldiers.Length; i ++)
			{
				observeTargets[index] = civilSoldiers[i];
				index++;
			}
			//TWEAK
			for(int i = 0; i < vehiclesSoldies.Length; i ++)
			{
				observeTargets[index] = vehiclesSoldies[i];
				index++;
			}
		}

		// Shuffling changes which target Observe checks first.
		observeTargets = Functions.Shuffle(observeTargets);
	}
	
	protected void ObservingCooldownCounter()
	{
		observingCooldownCounter -= Time.deltaTime;
	}
	
	public void RemoveObserveTarget(GameObject target)
	{
		if(observeTargets != null && target != null)
		{
			for(int i = 0; i < observeTargets.Length; i++)
			{
				if(observeTargets[i] == target)
				{
					// The result is reassigned so later iterations index the updated array.
					observeTargets = Functions.RemoveAt(observeTargets, i);
				}
			}
		}
	}

	public void AddObserveTarget(GameObject target)
	{
		if(observeTargets != null && target != null)
		{
			// The current targets are copied out, the array is rebuilt one slot larger, and the
			// new target goes last. Duplicates are not checked. Nothing happens before the first
			// search.
			GameObject[] buffer = new GameObject[observeTargets.Length];
			for(int i = 0; i < buffer.Length; i++)
			{
				buffer[i] = observeTargets[i];
			}
			
			observeTargets = new GameObject[buffer.Length + 1];
			for(int i = 0; i < buffer.Length; i++)
			{
				observeTargets[i] = buffer[i];
			}
			
			observeTargets[observeTargets.Length - 1] = target;
		}
	}
	
	//Attention! Hear ye! Ay! Ho!
	public void YellHelp()
	{
		// Callers must set enemyShooter first, as Observe and WakeUpGuard do just before calling
		// this. The range test uses squared distances.
		for(int i = 0; i < friends.Length; i++)
		{
			if(friends[i] != null)
			{
				if((friends[i].transform.position - myTransform.position).sqrMagnitude < yellHelpRange * yellHelpRange)
				{
					CharacterEnemy scriptEnemyGuard = friends[i].GetComponent<CharacterEnemy>();
					if(scriptEnemyGuard != null && !scriptEnemyGuard.isShooting && scriptEnemyGuard.canShoot)
					{
						scriptEnemyGuard.SetShootingTarget(enemyShooter);
						
						// Range is measured from this guard to the shooter, not from the friend.
						if(CheckShootingDistance((enemyShooter.position - myTransform.position).sqrMagnitude))
						{
							scriptEnemyGuard.isShooting = true;	
						}
						
						// Each alerted friend waits a random 0 to 1 second before firing.
						scriptEnemyGuard.SetShootingCooldownCounter(Random.value);
						scriptEnemyGuard.SetSeesEnemy(true);
					}
					else
					{
						// This branch runs when there is no CharacterEnemy or it is already busy;
						// a suicide enemy in range then charges the shooter.
						CharacterEnemySuicide scriptEnemySuicide = friends[i].GetComponent<CharacterEnemySuicide>();
						if(scriptEnemySuicide != null)
						{
							scriptEnemySuicide.SetSuicideTargetAndCharge(enemyShooter);
						}
					}
				}
			}
		}
	}

	public bool isObserveTargetSearched()
	{
		return isTargetsSearched;
	}
}
