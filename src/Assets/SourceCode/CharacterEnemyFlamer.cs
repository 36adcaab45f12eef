/*
 * Drives a flamethrower enemy: it spots targets, walks to within observeGoToDistance of them, and
 * fires timed flame bursts. Once badly hurt, it runs off and explodes. Start scales the path
 * speeds by difficulty, finds the flame bone and sets up the animation layers. Update then picks
 * one of three modes each frame. Normal mode observes and approaches on cooldowns. Attack mode,
 * set while isFlamerAttack is true, only aims. Flee mode, set once isRunAndExplosion is true,
 * keeps choosing escape points. A burst is a chain of coroutines timed as fractions of the chosen
 * shoot clip. The explosion is scheduled from HitCharacter, or triggered there at once on death,
 * and isExploded keeps it from firing twice.
 */
using System.Collections;
using UnityEngine;
using Pathfinding;
//<summary>
//Manages flamethrower enemies.
//</summary>
[AddComponentMenu("Troopers/Enemy/CharacterEnemyFlamer")]
public class CharacterEnemyFlamer : CharacterEnemy
{	
	//float values
	public float observeGoToDistance=20;							//how close to go to enemy
		
	/// <summary>
	/// Seconds between GoToNear calls while the enemy sees a target; Update reloads
	/// goToNearCooldownCounter from this.
	/// </summary>
	public float goToNearCooldown=1.0f;
	private float goToNearCooldownCounter;
		
	/// <summary>
	/// Randomly switched to "move2" in Start when that clip exists, so identical enemies do not
	/// walk in step.
	/// </summary>
	private string moveAnimationName = "move";
	
	/// <summary>
	/// Minimum seconds between the starts of two flame bursts, compared against Time.time
	/// differences in ObserveTargets.
	/// </summary>
	public float flamerAttackCooldown=1.5f;//cooldown for each flamer attack
	//bool values
	private bool isFlamerAttack;//is soldier in flamer attack

	/// <summary>
	/// Holds the Time.time of the last burst start, not an elapsed time; it starts at 0, so the
	/// first burst is allowed once Time.time reaches flamerAttackCooldown.
	/// </summary>
	private float flamerAttackLastTime;//time passed from last flamer attack
	private float flamerAttackTime;//current time
	 
	//AudioClip array
	public AudioClip[] flamerAttackAudioClips;//flamer attack sounds
				  
	/// <summary>
	/// Filled by GetSoldierTransforms; it is left as it was when no object tagged "Soldier" exists.
	/// </summary>
	private Transform[] soldierTransforms;//soldiers in game that we can target
					
	private bool isRunAndExplosion;//is flamer attack explosion
	/// <summary>
	/// Flee mode starts on the first hit received while hitPoints is at or below this fraction of
	/// the original hit points, e.g. 40 of 100.
	/// </summary>
	private float runAndExplosionStartFactorFromOriginalHitPoints = 0.4f;//on hits what hit point will start this explosion
	public Transform explosionPrefab;//explosion prefab
	private float explosionDelayTime = 3;//explosion delay time
	public float explosionDamageRadius = 4;//explosion damage radius
	public float explosionDamage = 10;//hit points
	public float explosionDamageReductionDistance = 4;//explosion damage reduction distance
	public float explosionYIncrease;//from explosion to a little upper from ground
	public float explosionPhysicalForceForward = 2000;//explosion physical force towards forward
	public float explosionPhysicalForceUp = 200;//explosion physical force towards upwards
	public bool isExploded;//is exploded
	/// <summary>
	/// Used in the distance falloff volume * (1 - d²/maxDistance²); with 1.0 and 75, a listener
	/// 37.5 away gets 1 - 1406.25/5625 = 0.75 before the global effect volume is applied.
	/// </summary>
	public float fake3DAudioVolumeMaxAttack = 1.0f;//when attacking this float gives audio fall off by distance
	public float fake3DAudioDistanceMaxAttack = 75.0f;//when attacking this float gives audio fall off by distance
	public Transform particleLeak;//used when soldier is going to explode	
	
	//Transform values
	public Transform flamePrefab;//flame prefab
	/// <summary>
	/// Child bone found in Start by a fixed hierarchy path; the flame is spawned here and parented
	/// to it.
	/// </summary>
	private Transform flamePoint;//flame is created for this
	/// <summary>
	/// Spawned on the first burst and then reused; bursts only toggle its emitter.
	/// </summary>
	private Transform flame;//current flame
	
	//Override default start for more control
	protected override void Start()
	{
		#region AdjustSpeed
		// Only a 3-star (hard) level changes anything: it multiplies both land and water path
		// speeds by the hard factor before base.Start runs.
		int levelStarsTemp = LevelStatics.GetLevelStars();
		switch (levelStarsTemp)
		{
			case 3:
				 this.astarSpeed = this.astarSpeed * GameSettings.enemyAstarSpeedFactorHard;
				 this.astarSpeedWater = this.astarSpeedWater * GameSettings.enemyAstarSpeedFactorHard;
				 break;
		}
		#endregion
		// base.Start runs after the speed change so that it sees the scaled values.
		base.Start();
		// This must succeed for flames to work; DoFlamerAttack and the aiming code in Update read
		// flamePoint without checking it.
		this.flamePoint = this.myTransform.FindChild("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box003/FlamePoint");
		if (this.animation["move2"] != null)
		{
			if (UnityEngine.Random.value <= 0.5f)
			{
				this.moveAnimationName = "move2";
			}
		}
		//get soldier transforms that can be target
		GetSoldierTransforms();
		//set up animations
		if (this.animation["run"])
		{
			//on top of other animations
			this.animation["run"].layer = 200;
		}
		// Both shoot clips sit on layer 100, under run on 200, and play once so that
		// WaitToEndFlamerAttack can time the attack from their length.
		if (this.animation["shoot1"])
		{
			this.animation["shoot1"].layer = 100;
			this.animation["shoot1"].wrapMode = WrapMode.Once;
		}
		if (this.animation["shoot2"])
		{
			this.animation["shoot2"].layer = 100;
			this.animation["shoot2"].wrapMode = WrapMode.Once;
		}
	}
	//get soldier objects, that can be targeted
	public void GetSoldierTransforms()
	{
		// Takes a snapshot of the tagged soldiers at call time; later spawns are not included
		// until the method is called again.
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		if (soldiers.Length > 0)		//did we find soldiers?
		{
			this.soldierTransforms = new Transform[soldiers.Length];
			for (int i = 0; i < soldiers.Length; i++)
			{
				this.soldierTransforms[i] = soldiers[i].transform;
			}
		}
	}
	//Override default update for more control
	protected override void Update()
	{
		if(this.barrel!=null)
		{
			if(this.barrel.audio!=null)
			{
				if(this.barrel.audio.isPlaying==true)
				{
					// Keeps a playing flame sound in step with the distance to the current target,
					// using the same falloff as WaitToStartFlame.
					this.barrel.audio.volume=this.fake3DAudioVolumeMaxAttack*(1-(((Vector3)(this.shootingTarget.position-this.myTransform.position)).sqrMagnitude)/(this.fake3DAudioDistanceMaxAttack*this.fake3DAudioDistanceMaxAttack));
					this.barrel.audio.volume*=GameSettings.audioEffectVolume;
				}
			}
		}
		// Normal and flee behaviour run only when the enemy is alive, not wounded, the level is
		// running and no burst is in progress; during a burst only the else-if aiming branch below
		// runs.
		if((!isDead)&&(!isWounded)&&(LevelStatics.isLevelGameOn)&&(!isFlamerAttack))	//if we are not dead or wounded
		{
			if(isMoving)
			{
				if(this.isRunAndExplosion==true)
				{
					this.animation.CrossFade("run");//running animation
				}
				else
				{
					this.animation.CrossFade(this.moveAnimationName);
				}
			}
			if(this.isRunAndExplosion==false)
			{
				if(isObserving)//is observiong towards enemies
				{
					if(seesEnemy)
					{
						//set cooldown
						if(goToNearCooldownCounter<=0.0f)
						{
							// The counter is reloaded and GoToNear is called together, so with a
							// cooldown of 1 it runs about once a second; between calls the counter
							// counts down by deltaTime.
							goToNearCooldownCounter=goToNearCooldown;
							GoToNear();
						}
						else
						{
							GoToNearCooldownCounter();
						}
						if((!this.isMoving)&&(this.shootingTarget!=null))
						{
							// Turning is throttled to frames where the shared skip counter is a
							// multiple of updateLookAtSkipCount; the Y is flattened so the body
							// only turns about its vertical axis.
							if(this.updateLookAtSkipCounter%GameSettings.updateLookAtSkipCount==0)//is time to update look at
							{
								Vector3 tempShootingTargetPosition=this.shootingTarget.position;
								tempShootingTargetPosition.y=this.myTransform.position.y;
								this.myTransform.LookAt(tempShootingTargetPosition);
							}
						}						
					}
					// Target search runs on its own cooldown, separate from the approach cooldown
					// above.
					ObservingCooldownCounter();//observer enemies after cooldown
					if(observingCooldownCounter<=0.0f)
					{
						observingCooldownCounter=observingCooldown;
						ObserveTargets();
					}			
				}
			}
			else
			{
				// In flee mode a new random escape point is chosen each time the previous move
				// ends, until WaitToExplode fires.
				if(!this.isMoving)
				{
					GenerateRandomEvadePoint();
				}
				// Flames and the flame sound are forced off on every flee frame, so a burst
				// coroutine that is still pending cannot leave them running.
				if(this.flame!=null)
				{
					if(this.flame.particleEmitter.emit==true)
					{
						this.flame.particleEmitter.emit=false;
					}
				}
				if(this.barrel.audio.isPlaying==true)
				{
					this.barrel.audio.Stop();
				}
				if(this.particleLeak!=null)
				{
					if(this.particleLeak.particleSystem.isPlaying==false)
					{
						this.particleLeak.particleSystem.Play();
					}
				}
			}
		}
		else if(!isDead&&isFlamerAttack&&shootingTarget!=null)
		{
			if(updateLookAtSkipCounter%GameSettings.updateLookAtSkipCount==0)
			{
				// Aims 30% of the way up the target's collider rather than at its pivot.
				Vector3 tempTargetPosition=shootingTarget.transform.position;
				if(shootingTarget.collider!=null)
				{
					tempTargetPosition.y+=shootingTarget.transform.collider.bounds.size.y*0.3f;
				}
				// Takes a point along the flame bone's forward axis at the target's distance, then
				// gives it the target's height. The flame therefore only pitches toward the target
				// and keeps the bone's horizontal heading.
				Vector3 forwardPosition=flamePoint.position+(flamePoint.forward*Vector3.Distance(flamePoint.position,tempTargetPosition));
				tempTargetPosition=new Vector3(forwardPosition.x,tempTargetPosition.y,forwardPosition.z);
				this.flame.LookAt(tempTargetPosition);
				Vector3 tempShootingTargetPosition=this.shootingTarget.position;
				tempShootingTargetPosition.y=this.myTransform.position.y;
				this.myTransform.LookAt(tempShootingTargetPosition);
			}
		}
		
		 // The base update runs in every mode, including dead or wounded.
		 base.Update();
	}
	//observe are there any enemies near
	private void ObserveTargets()
	{
		// No new search runs while the base class reports shooting.
		if(!isShooting)
		{
			//try to observe enemies
			Transform tempShootingTarget=null;
			tempShootingTarget=Observe();
			//if targeted
			if(tempShootingTarget!=null)
			{
				if(this.levelMusic!=null)
				{
					this.levelMusic.TriggerAction();
				}
				if(tempShootingTarget!=shootingTarget)
				{
					 // A new target gets a random shooting delay of 0 to 2.5 seconds; re-acquiring
					 // the same target keeps the current delay.
					 SetShootingCooldownCounter(UnityEngine.Random.value*2.5f);
				}
				SetShootingTarget(tempShootingTarget);//seek further after this target
				float tempMagnitude=(this.shootingTarget.position-myTransform.position).sqrMagnitude;
				// Squared distances are compared: with observeGoToDistance 20, the enemy paths
				// toward targets farther than 20 units (more than 400 squared) and stops inside
				// that range.
				if(tempMagnitude>observeGoToDistance*observeGoToDistance)
				{
					SetMovementTarget(tempShootingTarget.position);
					path = null;
					seeker.StartPath (myTransform.position,tempShootingTarget.position, MyCompleteFunction, -1);
        			currentWaypoint = 0;
					seesEnemy=true;
					isMoving=true;
				}
				else
				{
					isMoving=false;
				}
				//run evade to position if enough near
				bool doShoot=CheckShootingDistance(tempMagnitude);
				if(doShoot)
				{
					Vector3 tempShootingTargetPosition=this.shootingTarget.position;
					Vector3 myPosition=this.myTransform.position;
					// Both ray ends are raised by 85% of the target's collider height, so line of
					// sight is tested at head height from the same height above this enemy.
					tempShootingTargetPosition.y+=this.shootingTarget.collider.bounds.size.y*0.85F;//shoot to head
					myPosition.y+=this.shootingTarget.collider.bounds.size.y*0.85F;//shoot to head
					RaycastHit hit=new RaycastHit();
					Vector3 forwardRaycastPoint=(tempShootingTargetPosition-myPosition);
					int layerMask=(1<<LayerMask.NameToLayer("Ground"))|(1<<LayerMask.NameToLayer("Props and Buildings"))|(1<<LayerMask.NameToLayer("Vegetation"))|(1<<LayerMask.NameToLayer("Destructible Buildings"))|(1<<LayerMask.NameToLayer("EnemyVehicles"))|(1<<LayerMask.NameToLayer("BlockBullet"));
					// The burst goes ahead only when nothing on the blocking layers lies between
					// the two raised points.
					if(Physics.Raycast(myPosition,forwardRaycastPoint,out hit,Vector3.Distance(tempShootingTargetPosition,myPosition),layerMask)==false)//check if can see
					{
						if(LevelStatics.myMainCamera!=null)
						{
							Vector3 tempCheckCanShootRendererPosition=(this.checkCanShootRenderer!=null)?LevelStatics.myMainCamera.WorldToViewportPoint(this.checkCanShootRenderer.transform.position):Vector3.zero;
							// With no check renderer, the burst is allowed; otherwise the renderer
							// must be visible and pass the on-screen check for character enemies.
							if((this.checkCanShootRenderer==null)||((checkCanShootRenderer!=null)&&(checkCanShootRenderer.isVisible==true)&&(Functions.CheckCanEnemyShoot(tempCheckCanShootRendererPosition,GameSettings.EnemyCancelShootingType.Character))))
							{
								this.flamerAttackTime=Time.time;
												
								// Example: with a cooldown of 1.5, a last burst at t=10 blocks
								// until t=11.5.
								if(this.flamerAttackTime-this.flamerAttackLastTime>=this.flamerAttackCooldown)
								{
									//enough time passed from last flamer attack
									DoFlamerAttack(tempShootingTarget);
									flamerAttackLastTime=flamerAttackTime;
									ShowHealthBar();
								}
							}
						}
					}
				}
				// Called on every successful observation, whether or not a burst started.
				YellHelp();
			}
		}
	}
	/// <summary>
	/// Called from Update on the approach cooldown. It stops the enemy inside observeGoToDistance
	/// and otherwise paths toward shootingTarget.
	/// </summary>
	protected void GoToNear()
	{
		//if for some reason target doesnt exists no movement to targets
		if(this.shootingTarget==null)
		{
			this.seesEnemy=false;
			this.isMoving=false;
		}
		else
		{
			// While the target is within the viewing angle and distance, a path request is made
			// only when the seeker has no path, so the current route is not restarted every call.
			if(LookTarget(this.shootingTarget,observeAngle,observeDistance)==true)
			{
				float tempMagnitude=(this.shootingTarget.position-myTransform.position).sqrMagnitude;
				//if close to enemy no movement and path finding to target
				if(tempMagnitude<observeGoToDistance*observeGoToDistance)
				{
				    // Clears both the seeker's path and the local path and waypoint, so the base
				    // movement has nothing left to follow.
				    seeker.path = null;
					path=null;
					currentWaypoint=0;
					isMoving=false;
				}
				else
				{
					if(this.seeker.path==null)
					{
						SetMovementTarget(this.shootingTarget.position);
						path = null;
						seeker.StartPath (myTransform.position,this.shootingTarget.position, MyCompleteFunction, -1);
			        	currentWaypoint = 0;
					}
					isMoving=true;
				}
			}
			else
			{
				// When the target is out of view, the enemy still heads to its current position
				// but clears seesEnemy, so Update stops calling GoToNear until something sets
				// seesEnemy again.
				SetMovementTarget(this.shootingTarget.position);
				float tempMagnitude=(this.shootingTarget.position-myTransform.position).sqrMagnitude;
				if(tempMagnitude<observeGoToDistance*observeGoToDistance)
				{
				    seeker.path = null;
					path=null;
					currentWaypoint=0;
					isMoving=false;
				}
				else
				{
					SetMovementTarget(this.shootingTarget.position);
					path = null;
					seeker.StartPath (myTransform.position, this.shootingTarget.position, MyCompleteFunction, -1);
			        currentWaypoint = 0;
					isMoving=true;
				}
				seesEnemy=false;
			}
		}
	}
	//count cooldown counter before enemy sees allies
	private void GoToNearCooldownCounter()
	{
		this.goToNearCooldownCounter-=Time.deltaTime;
	}
	//Enemy go to specific point
	public void GoToPoint(Vector3 targetPoint)
	{
		// The movement target is always set; the path request is skipped when the enemy has no
		// seeker, but isMoving is still set.
		SetMovementTarget(targetPoint);
		if(this.seeker!=null)
		{
			path = null;
			this.seeker.StartPath (myTransform.position,targetPoint, MyCompleteFunction, -1);
        	currentWaypoint = 0;
		}
		this.isMoving=true;
	}
	//do soldier flamer attack
	private void DoFlamerAttack(Transform target)
	{
		// Picks shoot1 or shoot2 with equal chance.
		string animationName=string.Empty;
		if(UnityEngine.Random.value<0.5f)
		{
			animationName="shoot1";
		}
		else
		{
			animationName="shoot2";
		}
		// Setting isFlamerAttack switches Update to aiming only; WaitToEndFlamerAttack clears it
		// 0.2 s after the clip's length.
		this.isFlamerAttack=true;
		this.isMoving=false;
		StartCoroutine(WaitToEndFlamerAttack(this.animation[animationName].length+0.2f));
		this.animation.CrossFade(animationName);
		if(target!=null)
		{
			CharacterSoldier tempCharacterSoldier=target.GetComponent<CharacterSoldier>();
			CharacterCivilian tempCharacterCivilian=target.GetComponent<CharacterCivilian>();
			CharacterCivilianSoldier tempCharacterCivilianSoldier=target.GetComponent<CharacterCivilianSoldier>();
			SoldierTechnical tempSoldierTechnical=target.GetComponent<SoldierTechnical>();
			// Flames spawn only when the target carries one of these four character components;
			// otherwise only the animation plays.
			if((tempCharacterSoldier!=null)||(tempCharacterCivilian!=null)||(tempCharacterCivilianSoldier!=null)||(tempSoldierTechnical!=null))
			{
				if(this.flamePrefab!=null)
				{
					if(this.flame==null)
					{
						this.flame=(Transform)Instantiate(this.flamePrefab,this.flamePoint.position,this.flamePoint.rotation);
						this.flame.parent=this.flamePoint;
						CharacterEnemyFlamer tempEnemyFlamer=myTransform.GetComponent<CharacterEnemyFlamer>();
						// Gives the flame's damage component a reference to this enemy.
						this.flame.GetComponent<CountFlameDamage>().SetCharacterEnemyScript(tempEnemyFlamer);
					}
					// Timing example for a 2 s clip: flames start at 0.3 s (15%), stop 1.46 s
					// (73%) later at 1.76 s, and the attack state ends at 2.2 s.
					StartCoroutine(WaitToStartFlame(this.animation[animationName].length*0.15f,this.flame,true,animationName));
				}
			}
		}
	}
	private IEnumerator WaitToStartFlame(float seconds,Transform flame,bool isFirstVomit,string animationName)
	{
		yield return new WaitForSeconds(seconds);
		// A burst whose delay ends after death is skipped.
		if(this.isDead==false)
		{
			if(this.barrel!=null)
			{
				if(this.barrel.audio!=null)
				{
					this.barrel.audio.volume=this.fake3DAudioVolumeMaxAttack*(1-(((Vector3)(this.shootingTarget.position-this.myTransform.position)).sqrMagnitude)/(this.fake3DAudioDistanceMaxAttack*this.fake3DAudioDistanceMaxAttack));
					this.barrel.audio.volume*=GameSettings.audioEffectVolume;
					this.barrel.audio.Play();
				}
			}
			flame.particleEmitter.emit=true;
			StartCoroutine(WaitToEndFlame(this.animation[animationName].length*0.73f,flame));
		}
	}
	private IEnumerator WaitToEndFlame(float seconds,Transform flame)
	{
		yield return new WaitForSeconds(seconds);
		// Runs even if the enemy died meanwhile; HitCharacter has already stopped the sound and
		// emission in that case.
		this.barrel.audio.Stop();
		flame.particleEmitter.emit=false;
	}
	
	private IEnumerator WaitToEndFlamerAttack(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// Clears every path after the burst so the next observation or approach starts movement
		// from scratch.
		this.isFlamerAttack=false;
		seeker.path=null;
		path=null;
		currentWaypoint=0;
		this.isMoving=false;
	}
	/// <summary>
	/// Destroys the given object's GameObject after the delay.
	/// </summary>
	private IEnumerator WaitToDestroy(float seconds,Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
		Destroy(someTransform.gameObject);
	}
	//Override HitCharacter for more control
	public override void HitCharacter(float hitForce,Transform enemyTarget,bool showHit,Vector3 hitOrExplosionPosition,float hitPhysicalForceForward,float hitPhysicalForceUp,bool isBullet,CountAreaDamage.DamageType damageType)
	{
		// The threshold is tested before base.HitCharacter applies this hit. Flee starts on the
		// first hit that arrives with hitPoints already at or below 40% of the original, and it
		// starts only once.
		if((this.isRunAndExplosion==false)&&(this.hitPoints<=GetOriginalHitPoints()*runAndExplosionStartFactorFromOriginalHitPoints))
		{
			this.isRunAndExplosion=true;
			RunAndExplosion();
		}
		base.HitCharacter(hitForce,enemyTarget,showHit,hitOrExplosionPosition,hitPhysicalForceForward,hitPhysicalForceUp,isBullet,damageType);
		if(isDead==true)
		{
			if(this.barrel!=null)
			{
				this.barrel.audio.Stop();
			}
			if(this.flame!=null)
			{
				this.flame.particleEmitter.emit=false;
			}
			// Dying before the scheduled blast cancels the timer and explodes at once; isExploded
			// stops a second explosion.
			if(this.isExploded==false)
			{
				StopCoroutine("WaitToExplode");
				Explosion(false);
			}
		}
	}
	//if hit enemy character is going to runaway and explode
	private void RunAndExplosion()
	{
		// Cancels attack mode so Update enters the flee branch at once.
		this.isFlamerAttack=false;
		
		if(this.flame!=null)
		{
			this.flame.particleEmitter.emit=false;
		}
		GenerateRandomEvadePoint();
		// Schedules the blast explosionDelayTime seconds later, 3 by default.
		LateFlamerExplosion(false,explosionDelayTime);
	}
	//generate random place to runaway
	private bool GenerateRandomEvadePoint()
	{
		// Picks a point 20 units away in a random horizontal direction, e.g. angle π/2 gives (20,
		// 0, 0). It then casts down from 50 units above that point, for up to 100 units, onto
		// Ground to find a standable spot.
		Vector3 escapeDirection=new Vector3(0.0f,0.0f,0.0f);
		float tempAngle=UnityEngine.Random.Range(0.0f,Mathf.PI*2.0f);
		escapeDirection.x=Mathf.Sin(tempAngle);
		escapeDirection.z=Mathf.Cos(tempAngle);
		escapeDirection*=20.0f;
		RaycastHit hit;
		int layerMask=(1<<LayerMask.NameToLayer("Ground"));
		if(Physics.Raycast((this.myTransform.position+(escapeDirection+(new Vector3(0.0f,50.0f,0.0f)))),Vector3.down,out hit,100.0f,layerMask))
		{
			SetMovementTarget(hit.point);
			path = null;
			seeker.StartPath (myTransform.position, hit.point, MyCompleteFunction, -1);
		    this.currentWaypoint = 0;
			this.seesEnemy=false;
			this.isMoving=true;
			return true;
		}
		// With no ground below the point, nothing changes and the caller retries on a later frame.
		return false;
	}
	//call this to late start explosion
	public void LateFlamerExplosion(bool useCharacterCemetary,float seconds)
	{
		StartCoroutine(WaitToExplode(seconds,useCharacterCemetary));
	}
	//wait and make explosion
	private IEnumerator WaitToExplode(float seconds,bool useCharacterCemetary)
	{
		yield return new WaitForSeconds(seconds);
		Explosion(useCharacterCemetary);
	}
	//damage enemies and civilians near by
	public void Explosion(bool useCharacterCemetary)
	{
		// Set first so that a death during the area damage cannot start a second explosion through
		// HitCharacter.
		this.isExploded=true;
		GameObject featuresGameObject=GameObject.FindGameObjectWithTag("Features");
		if(featuresGameObject!=null)
		{
			//if found
			CountAreaDamage tempCountAreaDamage=featuresGameObject.transform.GetComponent<CountAreaDamage>();
			if(tempCountAreaDamage!=null)
			{
			    //careful if damage varies damage from distance this is guy damage
				tempCountAreaDamage.AreaDamage(myTransform,null,this.explosionDamageRadius,this.explosionDamage,this.explosionDamageReductionDistance,this.explosionPhysicalForceForward,this.explosionPhysicalForceUp,false,CountAreaDamage.DamageType.FlamethrowerExplosion);
			}
		}
		// The effect spawns at the enemy's position raised by explosionYIncrease.
		Transform tempExplosionTransform = Instantiate(this.explosionPrefab,myTransform.position+(new Vector3(0.0f,this.explosionYIncrease,0.0f)),this.explosionPrefab.rotation)as Transform;//show explosion effect
		if(tempExplosionTransform.audio!=null)
		{
			// Falloff is measured from the main camera, not from a target.
			tempExplosionTransform.audio.volume=this.fake3DAudioVolumeMaxAttack*(1-(LevelStatics.myMainCamera.transform.position-this.myTransform.position).sqrMagnitude/(this.fake3DAudioDistanceMaxAttack*this.fake3DAudioDistanceMaxAttack))*GameSettings.audioEffectVolume;
			tempExplosionTransform.audio.Play();
		}
		// Prefabs without their own emitter are handled by switching on any emitters on their
		// direct children.
		if(tempExplosionTransform.particleEmitter!=null)
		{
			tempExplosionTransform.particleEmitter.emit=true;
		}
		else
		{
			int childCount=tempExplosionTransform.GetChildCount();
			for(int i=0;i<childCount;i++)
			{
				if(tempExplosionTransform.GetChild(i).particleEmitter!=null)
				{
					tempExplosionTransform.GetChild(i).particleEmitter.emit=true;
				}
			}
		}
		// Removes this enemy immediately through the shared kill routine, passing its command
		// point type.
		CharacterCematery.Kill(myTransform.gameObject,0.0f,true,this.commandPointsType);
	}
}
