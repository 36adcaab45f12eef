/*
 * Drives an enemy soldier. At start it scales its combat stats to the level's star rating, gathers
 * a shuffled list of soldier, civilian and vehicle targets after a half-second delay, and caches
 * the Enemy and EnemyGuard objects as friends. Observe scans that list by short radius or view
 * cone and returns the first visible target, or the shooter reported through ShotNotification.
 * When a soldier hits it, HitCharacter makes it return fire or charge, and YellHelp passes the
 * shooter on to nearby idle friends. On death it rolls a drop once and counts achievements once,
 * with an airstrike kill window shared by all enemies.
 */
using UnityEngine;
using System.Collections;

public class CharacterEnemy : CharacterBase {
	protected const float TAU = 2 * Mathf.PI;
	
	public bool isObserving = false;
	public bool isPatrolling = false;
	
	public float observeShortRadius = 10;
	public float observeLongRadius = 35;
	
	public float observeDistance = 35;
	public float observeAngle = 45f;
	
	public bool isAutoShootingOn = false;
	
	protected bool seesEnemy = false;
	protected bool soldierHasShot = false;
	
	public float observingCooldown = 0.5f;
	protected float observingCooldownCounter = 0f;
	
	
	public float maxShootingDistance = 50;
	
	/// <summary>
	/// Filled by FindObserveTargets, or replaced by the single EnemiesTarget object. Observe reads
	/// entries in array order, so the shuffle decides which of several visible targets wins.
	/// </summary>
	protected GameObject[] observeTargets;
	/// <summary>
	/// Stays false until the delayed search in WaitToFindTargets finishes; until then Observe does
	/// not scan and runs a search itself instead.
	/// </summary>
	protected bool isTargetsSearched = false;
	
	public bool isLongShortObserve = false;
	
	
	/// <summary>
	/// The soldier this enemy reacts to. ShotNotification, HitCharacter and auto-shooting Observe
	/// set it, and YellHelp reads it.
	/// </summary>
	protected Transform soldierShooter;
	
	protected float xpValue = 0;
	public SoldierStorage.XPType xpType;
	
	private bool canDrop = false;
	
	private Vector3 dropPosition = new Vector3(0f, 2f, 0f);
	private bool isDropped = false;
	
	private DropTypes.DropType dropType;
	
	private bool isAchievementStuffAlreadyProcessed = false;
	
	/// <summary>
	/// Built once in Start, enemies first and guards after. Objects spawned later are not in it,
	/// and destroyed ones read as null, which YellHelp skips.
	/// </summary>
	private GameObject[] friends;
	private GameObject[] friendEnemies;
	private GameObject[] friendGuards;
	
	public float yellHelpRange = 15;
	
	
	
	/// <summary>
	/// Static, so the airstrike kill window is shared by every enemy. The start value of -1 makes
	/// the first airstrike kill after the first half second open a new window.
	/// </summary>
	private static float airstrikeKillTimerShort = -1f;
	private static int airstrikeKillCountShort = 0;
	
	
	//debug
	public bool useSpecialEnemyTexture = false;
	public SpecialEnemyTextureType specialEnemyTextureType;
	
	public enum SpecialEnemyTextureType{
		DrugLord,
	}
	
	protected override void Start () {
		
		StartCoroutine(WaitToFindTargets(0.5f));
		
		//is needed because its a prefab
		xpValue = GameSettings.GetXPValue(xpType);

		//nedded to shift observeRaycasts
		observingCooldownCounter = Random.value;
		
		
		// Slower devices observe less often: 0.1 to 0.2 seconds are added to this enemy's
		// cooldown, so 0.5 becomes 0.6 to 0.7.
		if(GameSettings.IsLowiPhoneGeneration()){
			observingCooldown += Random.Range(0.1f, 0.2f);
		}
		
		shootingRoundCooldownCounter = 0;
		
		base.Start();
		
		// One star applies the easy settings, three stars the hard ones, and any other rating
		// keeps the prefab values. Objects whose name contains Sniper or Suicide keep their shot
		// count and bullet speed.
		switch(LevelStatics.GetLevelStars()){
		case 1:
			if(!transform.name.Contains("Sniper") && !transform.name.Contains("Suicide")){
				maxShootCount += GameSettings.enemyMaxShootCountEasy; 
				shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorEasy; 
			}
			break;
		case 3:
            if(!transform.name.Contains("Sniper") && !transform.name.Contains("Suicide")){
				maxShootCount += GameSettings.enemyMaxShootCountHard;
				shootingBulletSpeed *= GameSettings.enemyShootingBulletSpeedFactorHard;
			}
			shootingRoundCooldown *= GameSettings.enemyShootingRoundCooldownFactorHard;
			shootingDestroyBullet *= GameSettings.enemyShootingDestroyBulletFactorHard;
			maxShootingDistance *= GameSettings.enemyMaxShootingDistanceFactorHard;
			
			SetHitPoints(GetOriginalHitPoints() * GameSettings.enemyHitPointsFactorHard);
			break;
		}
		
		observeShortRadius *= GameSettings.camoObserveShortRadiusFactor;
		observeLongRadius *= GameSettings.camoObserveLongRadiusFactor;
		observeDistance *= GameSettings.camoObserveDistanceFactor;
		
		
		friendEnemies = GameObject.FindGameObjectsWithTag("Enemy");
		friendGuards = GameObject.FindGameObjectsWithTag("EnemyGuard");
		// Concatenates the two tag searches. This enemy may be among them, and YellHelp skips it
		// by comparing transforms.
		friends = new GameObject[friendEnemies.Length + friendGuards.Length];
		friendEnemies.CopyTo(friends, 0);
		friendGuards.CopyTo(friends, friendEnemies.Length);
		
		
		//Debug
		if(useSpecialEnemyTexture){
			Transform armorRim = myTransform.FindChild("Cylinder002");
			if(armorRim != null){
				switch(specialEnemyTextureType){
				case SpecialEnemyTextureType.DrugLord:
					armorRim.renderer.material.SetTexture("_MainTex", (Texture2D)Resources.Load("Textures/Units/enemydruglord", typeof(Texture2D)));
					break;
				}
			}
		}

	}
	
	private IEnumerator WaitToFindTargets(float seconds) {
		yield return new WaitForSeconds(seconds);
		FindObserveTargets();
		isTargetsSearched = true;
	}
	
	
	public bool SeesEnemy(){
		return seesEnemy;
	}
	
	
	/// <summary>
	/// Runs only for enemies on normal targets. It joins soldiers, civilian soldiers and vehicles
	/// in that order, using one running index carried from loop to loop, then shuffles the result.
	/// </summary>
	public void FindObserveTargets(){
		if(useNormalTargets){
			GameObject[] soldierTargets = GameObject.FindGameObjectsWithTag("Soldier");
			GameObject[] civilianSoldierTargets = GameObject.FindGameObjectsWithTag("CivilianSoldier");
			GameObject[] vehicleTargets = GameObject.FindGameObjectsWithTag("SoldierVehicle");
			
			if(soldierTargets != null && civilianSoldierTargets != null && vehicleTargets != null){
				
				observeTargets = new GameObject[soldierTargets.Length + civilianSoldierTargets.Length + vehicleTargets.Length];
				
				int ind = 0;
				for(ind = 0; ind < soldierTargets.Length; ind++){
					observeTargets[ind] = soldierTargets[ind];
				}
				
				for(int ind1 = 0; ind1 < civilianSoldierTargets.Length; ind1++){
					observeTargets[ind] = civilianSoldierTargets[ind1];
					ind++;
				}
				
				for(int ind2 = 0; ind2 < vehicleTargets.Length; ind2++){
					observeTargets[ind] = vehicleTargets[ind2];
					ind++;
				}
				
			}
			
			//is needet for longObserve
			observeTargets = Functions.Shuffle<GameObject>(observeTargets);
		}
	}
	
	
	/// <summary>
	/// Points this enemy at the single EnemiesTarget-tagged object and sends it on a path toward a
	/// spot near it. If no such object exists, observeTargets becomes a one-slot array holding null
	/// and nothing else changes. Grenadiers and suicide enemies get the target but do not move.
	/// </summary>
	public virtual void SetObserveTargetsToEnemiesTarget(Vector3 startPosition){
		observeTargets = new GameObject[1];
		GameObject enemiesTarget = GameObject.FindGameObjectWithTag("EnemiesTarget");
		if(enemiesTarget != null){
			observeTargets[0] = enemiesTarget;
			useNormalTargets = false;//observeTargets are set by group, not by enemy himself - has to be fale for OnTriggerEnter and OnDamage, triggering
			
			if(myTransform.GetComponent<CharacterEnemyGrenadier>() == null && myTransform.GetComponent<CharacterEnemySuicide>() == null){
				
				isObserving = false;
				
				// The stop point lies 19 to 24 units from the target, on the side facing
				// startPosition. For example, a target at the origin, a start at (100,0,0) and a
				// factor of 20 give (20,0,0).
				Vector3 targetPosition = new Vector3(0f,0f,0f);
				targetPosition = (startPosition - observeTargets[0].transform.position).normalized;
				targetPosition *= Random.Range(19f, 24f);
				targetPosition = observeTargets[0].transform.position + targetPosition;
				
				
				//change position
				Vector3 randomOffsetPos = new Vector3(0f,0f,0f);
				// A random point on a ground-plane circle of radius 2 to 5 spreads the group out;
				// an angle of 0 gives (0,0,1) times the radius.
				float posValueSeed = Random.Range(0f, 2 * Mathf.PI);
				randomOffsetPos.x = Mathf.Sin(posValueSeed);
				randomOffsetPos.z = Mathf.Cos(posValueSeed);
				randomOffsetPos *= Random.Range(2f, 5f);
				
				
				targetPosition = targetPosition + randomOffsetPos;
				SetMovementTarget(targetPosition);
				
				
				// The old path is cleared and the waypoint index reset before the new path
				// request.
				path = null;
				
				seeker = GetComponent<Seeker>();
				seeker.StartPath (myTransform.position, targetPosition, MyCompleteFunction);
				
				currentWaypoint = 0;
				
				seesEnemy = false;
				isShooting = false;
				isMoving = true;
			}
		}
	}
	
	
	protected override void Update () {
		// Fades in the idle animation whenever this enemy is alive and standing still, before the
		// base update runs.
		if(!isDead && !isMoving){
			animation.CrossFade(idleAnimationName);
		}
		
		base.Update();
	}
	
	
	/// <summary>
	/// Expects a squared distance and compares it with the squared maximum. With a maximum of 50
	/// the limit is 2500, so 40 units (1600) passes and 60 units (3600) does not.
	/// </summary>
	protected bool CheckShootingDistance(float distance){
		if(distance < maxShootingDistance * maxShootingDistance){
			return true;
		}
		else{
			return false;
		}
	}
	
	
	/// <summary>
	/// Returns the transform to engage, or null. A pending shot report comes first: with auto
	/// shooting it returns the shooter and clears the report, and without it null is returned and
	/// the report stays set. If targets are unsearched or the list is empty, a search runs and null
	/// is returned.
	/// </summary>
	protected Transform Observe(){
		Transform targetTransform = null;
		bool see = false;
		
		//observe also known as seesEnemy
		if(soldierHasShot){
			if(isAutoShootingOn){
				targetTransform = soldierShooter;
				soldierHasShot = false;
			}
		}
		
		else if(isTargetsSearched && observeTargets.Length > 0){
			
			for(int i = 0; i < observeTargets.Length; i++){
				
				// Reset for every entry checked, so it ends false whatever is found.
				isShooting = false;
				
				if(observeTargets[i] != null){
					
					
					CharacterBase scriptCharacterBase = observeTargets[i].GetComponent<CharacterBase>();
					SoldierTechnical scriptSoldierTechnical = observeTargets[i].GetComponent<SoldierTechnical>();
					EnemiesTarget scriptEnemyTarget = observeTargets[i].GetComponent<EnemiesTarget>();
					// An EnemiesTarget counts with no death check; characters and technicals must
					// be alive.
					if((scriptCharacterBase != null && !scriptCharacterBase.isDead) || (scriptSoldierTechnical != null && !scriptSoldierTechnical.isDead) || scriptEnemyTarget != null){
						
						if(hitPoints > 0){
							
							// Targets inside the short radius are seen in any direction. Others
							// must pass LookTarget with the view angle and distance.
							if((observeTargets[i].transform.position - myTransform.position).sqrMagnitude < observeShortRadius * observeShortRadius){
								see = true;
							}
							
							if(!see){
								see = LookTarget(observeTargets[i].transform, observeAngle, observeDistance);
							}
							
							if(see){
								// Civilians count only once their trigger flag is set. With auto
								// shooting the match is also stored as soldierShooter, and the
								// first match ends the scan.
								if(isAutoShootingOn){
									CharacterCivilian civiFlagTrigger = observeTargets[i].GetComponent<CharacterCivilian>();
									if(civiFlagTrigger == null || (civiFlagTrigger != null && civiFlagTrigger.isCivilianTriggerd)){
										soldierShooter = observeTargets[i].transform;
										targetTransform = observeTargets[i].transform;
										break;
									}
								}
								else{
									CharacterCivilian civiFlagTrigger = observeTargets[i].GetComponent<CharacterCivilian>();
									if(civiFlagTrigger == null || (civiFlagTrigger != null && civiFlagTrigger.isCivilianTriggerd)){
										targetTransform = observeTargets[i].transform;
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		else{
			FindObserveTargets();
		}
		
		return targetTransform;
	}
	
	
	
	
	/// <summary>
	/// Ignored for enemies guided by a group target. Otherwise the next Observe call reads the
	/// report.
	/// </summary>
	public void ShotNotification(Transform shooter){
		if(useNormalTargets){
			soldierHasShot = true;
			soldierShooter = shooter;
		}
	}
	
	
	public bool GetSeesEnemy(){
		return seesEnemy;
	}
	
	protected void ObservingCooldownCounter(){
		observingCooldownCounter -= Time.deltaTime;
	}
	
	/// <summary>
	/// Matches by reference; Functions.RemoveAt's result replaces the field.
	/// </summary>
	public void RemoveObserveTarget(GameObject target){
		if(useNormalTargets && observeTargets != null && target != null){
			for(int i=0; i<observeTargets.Length; ++i){
				if(observeTargets[i] == target){
					observeTargets = Functions.RemoveAt<GameObject>(observeTargets, i);
				}
			}
		}
	}
	
	/// <summary>
	/// Grows the array by one and appends the target with no duplicate check. Nothing happens while
	/// observeTargets is null or a group target is in use.
	/// </summary>
	public void AddObserveTarget(GameObject target){
		
		if(useNormalTargets && observeTargets != null && target != null){
			
			GameObject[] tmpGameObjects = new GameObject[observeTargets.Length];
			for(int i=0; i<tmpGameObjects.Length; ++i){
				tmpGameObjects[i] = observeTargets[i];
			}
			
			observeTargets = new GameObject[tmpGameObjects.Length + 1];
			for(int i=0; i<tmpGameObjects.Length; ++i){
				observeTargets[i] = tmpGameObjects[i];
			}
			observeTargets[observeTargets.Length - 1] = target;
		}
	}
	
	
	/// <summary>
	/// Reacts before damage is applied, and only while alive, not wounded, auto shooting, on normal
	/// targets and hit by an object with CharacterSoldier.
	/// </summary>
	public override void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType){
		
		if(!isDead && !isWounded && enemyTarget != null && isAutoShootingOn && useNormalTargets){
			CharacterSoldier scriptSoldier = enemyTarget.GetComponent<CharacterSoldier>();
			if(scriptSoldier != null){
				
				soldierShooter = enemyTarget;
				
				// An enemy that cannot shoot charges the shooter if it has the suicide component.
				// Otherwise, unless dynamic evade is on, it aims at the shooter, fires only within
				// range and marks itself as seeing an enemy.
				if(!canShoot){
					CharacterEnemySuicide suicideScript = myTransform.GetComponent<CharacterEnemySuicide>();
					if(suicideScript != null){
						suicideScript.SetSuicideTargetAndCharge(soldierShooter);
					}
				}
				else{
					CharacterEnemyNormal normalScript = myTransform.GetComponent<CharacterEnemyNormal>();
					if(normalScript == null || (normalScript != null && !normalScript.IsDynamicEvadeOn())){
						SetShootingTarget(soldierShooter);
						if(CheckShootingDistance((soldierShooter.position - myTransform.position).sqrMagnitude)){
							isShooting = true;
						}
						seesEnemy = true;
					}
				}
				
				YellHelp();
			}
		}
		
		// The base class applies the damage, and the death checks below read its result.
		base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
		
		if(isDead){
			DropDrop();
			
			// Achievements are counted once per enemy, and none in zombie missions.
			if(!isAchievementStuffAlreadyProcessed){
				isAchievementStuffAlreadyProcessed = true;
				//rocket man
				if(damageType == CountAreaDamage.DamageType.Bazooka && !MenuProperties.nextMissionIsZombie){
					AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.ROCKETMAN);
				}
				//grenadier
				else if(damageType == CountAreaDamage.DamageType.Grenade && !MenuProperties.nextMissionIsZombie){
					AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.GRENADIER);
				}
				else if(damageType == CountAreaDamage.DamageType.SoldierAirStrike && !MenuProperties.nextMissionIsZombie){
					AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.SPOTTER);
					
					//death from above
					if(airstrikeKillTimerShort + 1.5f < Time.time){
						airstrikeKillTimerShort = Time.time;
						airstrikeKillCountShort = 1;
					}
					else{
						airstrikeKillCountShort += 1;
						if(airstrikeKillCountShort > 2){
							AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.DEATH_FROM_ABOVE);
						}
					}
				}
				
				if(enemyTarget != null){
					CharacterSoldier shooterSoldier = enemyTarget.GetComponent<CharacterSoldier>();
					if(shooterSoldier != null && shooterSoldier.isSpecialist && !MenuProperties.nextMissionIsZombie){
						if(shooterSoldier.name.Contains("DeltaForce")){
							AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.SPEC_OPS);
						}
						if(shooterSoldier.name.Contains("MachineGunner")){
							AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.MOW_EM_DOWN);
						}
					}
				}
				//medal of honor
				if(!MenuProperties.nextMissionIsZombie){
					AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.MEDAL_OF_HONOR);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Relies on soldierShooter being set, as HitCharacter does first. Friends within yellHelpRange
	/// (15 units, or 225 squared) that are not shooting, can shoot and see no enemy take the
	/// shooter as target, with a random cooldown start so they fire out of step. Other friends in
	/// range charge if they have the suicide component.
	/// </summary>
	public void YellHelp(){
		for(int i=0; i<friends.Length; ++i){
			if(friends[i] != null && friends[i].transform != myTransform){
				
				if((friends[i].transform.position - myTransform.position).sqrMagnitude < yellHelpRange * yellHelpRange){
					
					CharacterEnemy friendEnemy = friends[i].GetComponent<CharacterEnemy>();
					if(friendEnemy != null && !friendEnemy.isShooting && friendEnemy.canShoot && !friendEnemy.seesEnemy){
						
						CharacterEnemyNormal normalScript = myTransform.GetComponent<CharacterEnemyNormal>();
						if(normalScript == null || (normalScript != null && !normalScript.IsDynamicEvadeOn())){
							friendEnemy.SetShootingTarget(soldierShooter);
							if(CheckShootingDistance((soldierShooter.position - myTransform.position).sqrMagnitude)){
								friendEnemy.isShooting = true;
							}
							
							friendEnemy.SetShootingCooldownCounter(Random.value);
							
							friendEnemy.seesEnemy = true;
						}
					}
					else{
						CharacterEnemySuicide friendSuicide = friends[i].GetComponent<CharacterEnemySuicide>();
						if(friendSuicide != null){
							friendSuicide.SetSuicideTargetAndCharge(soldierShooter);
						}
					}
				}
			}
		}
	}
	
	public void SetSeesEnemy(bool val){
		seesEnemy = val;
	}
	
	public int GetXPValue(){
		return (int) xpValue;
	}
	
	
	public override void TriggerCharacter(){
		

		// Moves only while a checkpoint exists at the current index. The path goes to the
		// checkpoint at the index read after ActivateNextCheckPoint.
		if(checkPoints != null && checkPoints.Length > currentCheckPointIndex){
			
			ActivateNextCheckPoint();
			
			SetMovementTarget(checkPoints[currentCheckPointIndex].position);
			path = null;
			seeker.StartPath (myTransform.position, checkPoints[currentCheckPointIndex].position, MyCompleteFunction);
			
			currentWaypoint = 0;
			isMoving = true;
		}
		
		base.TriggerCharacter();
	}
	
	public override void TriggerCharacterInCheckPoint(){
		base.TriggerCharacterInCheckPoint();
	}
	
	
	
	public void InitDrop(bool canDrop){
		this.canDrop = canDrop;
	}
	
	/// <summary>
	/// Runs at most once, because isDropped is set before the roll, even when the roll gives None.
	/// Pre-shooting enemies and those not enabled by InitDrop never drop. The prefab comes from
	/// DropTypes on the Features-tagged object and spawns two units above the enemy.
	/// </summary>
	public void DropDrop(){
		if(!isDropped && canDrop && !usePreShooting){
			isDropped = true;
			
			dropType = DropManager.GetRandomDrop();
			if(dropType != DropTypes.DropType.None){
				GameObject features = GameObject.FindGameObjectWithTag("Features");
				if(features != null){
					Transform dropPrefab = features.GetComponent<DropTypes>().GetDropPrefab(dropType);
					Instantiate(dropPrefab, myTransform.position + dropPosition, dropPrefab.rotation);
				}
			}
			
		}
	}
	
	
	public void SetObservingCooldownCounter(float cooldownValue){
		observingCooldownCounter = cooldownValue;
	}
	
	public bool isObserveTargetSearched(){
		return isTargetsSearched;
	}
	
	
	public override void OnDestroy() {
		
		base.OnDestroy();
	}
	
}
