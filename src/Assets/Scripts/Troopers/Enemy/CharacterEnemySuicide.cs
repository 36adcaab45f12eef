using UnityEngine;
using System.Collections;

/// <summary>
/// Character enemy suicide unit
/// </summary>
[AddComponentMenu("Troopers/Enemy/CharacterEnemySuicide")]
public class CharacterEnemySuicide : CharacterEnemy {
	
	//General enemy suicide variables
	//Suicide variables
	/// <summary>
	/// The suicide explosion prefab
	/// </summary>
	public Transform suicideExplosionPrefab;
	
	/// <summary>
	/// The suicide explosion time
	/// </summary>
	public float suicideExplosionTime = 2.0f;
	/// <summary>
	/// The suicide explosion distance
	/// </summary>
	public float suicideExplosionDistance = 3.0f;
	/// <summary>
	/// The suicide explosion y increase for updating position on the model
	/// </summary>
	public float suicideExplosionYIncrease;
	
	/// <summary>
	/// The suicide explosion damage radius
	/// </summary>
	public float suicideExplosionDamageRadius = 4.0f;
	/// <summary>
	/// The suicide explosion damage amount
	/// </summary>
	public float suiciedExplosionDamage = 10.0f;
	/// <summary>
	/// The suicide explosion damage reduction distance
	/// </summary>
	public float suicideExplosionDamageReductionDistance = 4.0f;
	/// <summary>
	/// The explosion physical forward force
	/// </summary>
	public float explosionPhysicalForceForward = 2000.0f;
	/// <summary>
	/// The explosion physical up force
	/// </summary>
	public float explosionPhysicalForceUp = 200.0f;
	
	/// <summary>
	/// These are set by ObserveTargets or SetSuicideTargetAndCharge. The charge is dropped when the
	/// target is destroyed, dead or wounded.
	/// </summary>
	private Transform suicideTarget;
	private bool suicideCharge;
	
	/// <summary>
	/// The suicide path calculation cooldown
	/// </summary>
	public float suicidePathfindingCooldown = 1.0f;
	/// <summary>
	/// Counts down only while charging. StopAndThrowDynamite zeroes it, so the first charge frame
	/// after a throw requests a new path at once.
	/// </summary>
	private float suicidePathfindingCooldownCounter;
	
	//===========Dynamite
	private bool isThrowDynamite;
	
	/// <summary>
	/// Makes the throw animation, release coroutine and audio start once per throw. It is cleared
	/// with isThrowDynamite when throwCooldown runs out.
	/// </summary>
	private bool isDynamiteThrown;
	
	private Transform throwTarget;
	/// <summary>
	/// Compared as a squared distance, so 35 becomes 1225.
	/// </summary>
	private float throwDistance = 35.0f;
	private float throwCooldown = 3.0f;
	private float throwCooldownCounter;
	
	/// <summary>
	/// The dynamite in hand
	/// </summary>
	public Transform dynamiteInHand;
	
	/// <summary>
	/// The suicide sparks
	/// </summary>
	public Transform suicideSparks;
	
	/// <summary>
	/// The dynamite
	/// </summary>
	public Transform dynamite;
	
	//Fake 3d audio variables
	/// <summary>
	/// Max attack audio volume
	/// </summary>
	public float fake3DAudioVolumeMaxAttack = 1.0f;
	/// <summary>
	/// Max attack distance for audio
	/// </summary>
	public float fake3DAudioDistanceMaxAttack = 75.0f;

	/// <summary>
	/// Is the enemy exploded
	/// </summary>
	public bool isExploded;
	
	/// <summary>
	/// The position of throw audio
	/// </summary>
	public Transform throwAudioPosition;
	
	/// <summary>
	/// The original volume of throw audio
	/// </summary>
	private float throwAudioOriginalVolume;
	
	/// <summary>
	/// The throw audio clips
	/// </summary>
	public AudioClip[] throwAudioClips;
	
	/// <summary>
	/// Called once at the beginning
	/// </summary>
	protected override void Start ()
	{
		//If the difficulty is hard, then change the astar speed
		int levelStars = LevelStatics.GetLevelStars();
		// Three stars is treated as hard. Both speeds are scaled once, before base.Start runs.
		if(levelStars==3)
		{
			astarSpeed = astarSpeed*GameSettings.enemyAstarSpeedFactorHard;
			astarSpeedWater = astarSpeedWater*GameSettings.enemyAstarSpeedFactorHard;
		}
		
		//Init
		throwCooldownCounter = throwCooldown;
		
		//Set the throw animation to the highest level to enable it override other animations
		if(animation["throw"]!=null)
		{
			// Layer 10 sits above the layer the "run" crossfade uses, so the throw clip overrides
			// it while it plays.
			animation["throw"].layer = 10;
		}
		
		//Get the original audio volume
		if(throwAudioPosition!=null && throwAudioPosition.audio!=null)
		{
			// The unscaled volume is kept so each throw can recompute from it. Scaling the current
			// volume again would compound: 0.8 at setting 0.5 would give 0.4, then 0.2.
			throwAudioOriginalVolume = throwAudioPosition.audio.volume;
			throwAudioPosition.audio.volume *= GameSettings.audioEffectVolume;
		}
		
		//Call the base start
		base.Start ();
	}
	
	/// <summary>
	/// Called every frame
	/// </summary>
	protected override void Update ()
	{
		//If this enemy is not dead, or wounded, or stunned
		if(!isDead && !isWounded && LevelStatics.isLevelGameOn) 
		{
			//If this unit is moving, paly the run/advance setup animation
			if(isMoving)
			{
				animation.CrossFade("run");
			}
			
			//If not throwing dynamite
			if(!isThrowDynamite)
			{
				//If suiciding unit is charging at a target
				if(suicideCharge)
				{
					// A destroyed target compares equal to null here, which ends the charge.
					if(suicideTarget==null)
					{
						suicideCharge = false;
					}
					else
					{
						//Get components
						CharacterBase soldierComponent = suicideTarget.GetComponent<CharacterBase>();
						// Any one of the three components qualifies the target. An EnemiesTarget
						// qualifies with no alive check.
						SoldierTechnical soldierTechnicalComponent = suicideTarget.GetComponent<SoldierTechnical>();
						EnemiesTarget enemiesTargetComponent = suicideTarget.GetComponent<EnemiesTarget>();
						//If the target soldier, enemies target is not null and not die, then charge
						if((soldierComponent!=null && !soldierComponent.isDead && !soldierComponent.isWounded) 
							|| (soldierTechnicalComponent!=null && !soldierTechnicalComponent.isDead) || enemiesTargetComponent!=null)
						{
							if(levelMusic!=null) levelMusic.TriggerAction();
							
							//Set movement target
							SetMovementTarget(suicideTarget.position);
							//Count the time for calculating the path
							SuicidePathfindingCooldownCounter();
							// The path is rebuilt at most once per suicidePathfindingCooldown.
							// Between rebuilds it is only restarted once the last waypoint is
							// passed.
							if(suicidePathfindingCooldownCounter<=0.0f)
							{
								suicidePathfindingCooldownCounter = suicidePathfindingCooldown;
								//Recalculate the path
								path = null;
								// The path is cleared and the waypoint index reset together with
								// each new request.
								seeker.StartPath(myTransform.position,suicideTarget.position,MyCompleteFunction);
								currentWaypoint = 0;
							}
							else
							{
								//Or, If reached the end of the path, then start the same path again
								if(path!=null && currentWaypoint >= path.vectorPath.Length)
								{
									path = null;
									seeker.StartPath(myTransform.position,suicideTarget.position,MyCompleteFunction);
									currentWaypoint = 0;
								}
							}
							//Set this unit to moving
							isMoving = true;
							
							//If the target is within distance, then throw dynamite
							if((suicideTarget.position - myTransform.position).sqrMagnitude<=throwDistance*throwDistance)
							{
								//Create the target position and raycast start position
								Vector3 targetPosition = suicideTarget.position;
								Vector3 raycastStart = myTransform.position;
								// Both ends are raised by 0.85 of the target collider's height, so
								// the ray runs level. A 2-unit-tall target gives a 1.7 lift.
								targetPosition.y = targetPosition.y + suicideTarget.collider.bounds.size.y*0.85f;
								raycastStart.y = raycastStart.y + suicideTarget.collider.bounds.size.y*0.85f;
								
								//Create the layermask for the raycast
								RaycastHit hit;
								hit = new RaycastHit();
								Vector3 raycastDirection = targetPosition - raycastStart;
								// Only these layers can block sight. Units on other layers never
								// block the throw.
								int layerMask=(1 << LayerMask.NameToLayer ("Ground")) 
									| (1 << LayerMask.NameToLayer ("Props and Buildings"))
									| (1 << LayerMask.NameToLayer ("Vegetation"))
									| (1 << LayerMask.NameToLayer ("Destructible Buildings")) 
									| (1 << LayerMask.NameToLayer ("EnemyVehicles"))
									| (1 << LayerMask.NameToLayer ("BlockBullet"));
								//If cannot detect the target, thrower ray cast to detect it, means the enemy can find the target
								if(!Physics.Raycast(raycastStart,raycastDirection,out hit,Vector3.Distance(targetPosition, raycastStart),layerMask))
								{
									//Check the line of sight, only when the camera is available in the level
									if(LevelStatics.myMainCamera!=null)
									{
										//Check the line of sight, if see the spawned unit
										Vector3 checkCanShootRendererPosition = checkCanShootRenderer!=null
											? LevelStatics.myMainCamera.WorldToViewportPoint(checkCanShootRenderer.transform.position) : Vector3.zero;
										// With no renderer assigned, the visibility and
										// CheckCanEnemyShoot tests are skipped.
										if(checkCanShootRenderer==null||(checkCanShootRenderer!=null&&checkCanShootRenderer.isVisible 
											&& Functions.CheckCanEnemyShoot(checkCanShootRendererPosition,GameSettings.EnemyCancelShootingType.Character)))
										{
											//Turn to the target
											Vector3 lookDirectionPosition = suicideTarget.position;
											// The target's height is flattened so the turn is yaw
											// only, with no tilt.
											lookDirectionPosition.y = myTransform.position.y;
											myTransform.LookAt(lookDirectionPosition);
											//Stop moving, and start to throw a dynamite to the target
											StopAndThrowDynamite(suicideTarget);
											//Show the health bar
											ShowHealthBar();
										}
									}
								}
							}
						}
						else
						{
							//Set suiciding unit not charging at target
							suicideCharge = false;
						}
					}
				}
				//If not charging to a target, try to observe a target to charge 
				else
				{
					//Observe for certain time
					if(isObserving)
					{
						ObservingCooldownCounter();
						if(observingCooldownCounter<=0.0f)
						{
							observingCooldownCounter = observingCooldown;
							
							ObserveTargets();
						}
					}
				}
			}
			//Else then, throwing dynamite
			else
			{
				//Play the throw dynamite animation once, and just to the first throw dynamite event
				if(!isDynamiteThrown)
				{
					// Set before the coroutine starts so later frames of this throw do not restart
					// it.
					isDynamiteThrown = true;
					//use the coroutine to wait for the right animation time to throw the dynamite
					StartCoroutine(WaitToHideAndThrowDynamite(animation["throw"].length*0.32f));
					animation["throw"].wrapMode = WrapMode.Once;
					animation.Play("throw",PlayMode.StopAll);
					
					//If the audio position and audio clips are not null, then play random clip
					if(throwAudioPosition!=null)
					{
						if(throwAudioClips!=null && throwAudioClips.Length>0)
						{
							int throwAudioIndex = Functions.GetRandomIndexFromArray(throwAudioClips.Length);
							throwAudioPosition.audio.clip = throwAudioClips[throwAudioIndex];
						}
						// Recomputed from the stored original each throw, so changes to the effect
						// volume setting take effect.
						throwAudioPosition.audio.volume = throwAudioOriginalVolume*GameSettings.audioEffectVolume;
						throwAudioPosition.audio.Play();
					}
				}
				
				//If the countdown is 0, then throwing is finished
				if(throwCooldownCounter<=0.0f)
				{
					// A throw phase lasts throwCooldown seconds of frames spent throwing. The
					// counter is reset here for the next throw.
					throwCooldownCounter = throwCooldown;
					
					isThrowDynamite = false;
					isDynamiteThrown = false;
					
					//Set to moving
					isMoving = true;
				}
				//Or still throwing, turn to the target
				else
				{
					// Turning happens only every updateLookAtSkipCount frames to save work.
					if(throwTarget!=null && updateLookAtSkipCounter%GameSettings.updateLookAtSkipCount==0)
					{
						//Turn to the target
						Vector3 lookDirectionPosition = throwTarget.position;
						lookDirectionPosition.y = myTransform.position.y;
						myTransform.LookAt(lookDirectionPosition);
					}
					
					//Count down the cooldown
					throwCooldownCounter -= Time.deltaTime;
				}
			}
		}
		
		// Runs every frame, including while dead, wounded or when the level is not on.
		base.Update ();
	}

	/// <summary>
	/// Set the suicide sparks on or off
	/// </summary>
	/// <param name="emit">
	/// If set to <see cref="System.Boolean"/> true then emit.
	/// </param>
	private void SetSuicideSparks(bool emit)
	{
		//Set the suicide sparks on or off
		if(suicideSparks!=null && suicideSparks.particleEmitter!=null)
		{
			// Only the first child's emitter is switched along with the root.
			suicideSparks.particleEmitter.emit = emit;
			
			//Iterate all child particle systems and emit it
			if(suicideSparks.GetChild(0)!=null && suicideSparks.GetChild(0).particleEmitter!=null)
			{
				suicideSparks.GetChild(0).particleEmitter.emit = emit;
			}
		}
	}
	
	/// <summary>
	/// Sets the dynamite renderer to be enabled or disabled
	/// </summary>
	/// <param name='enabled'>
	/// True for enable, false for disable
	/// </param>
	private void SetDynamiteRenderer(bool enabled)
	{
		//Disable the dynamite in hand
		if(dynamiteInHand!=null)
		{
			dynamiteInHand.renderer.enabled = enabled;
		}
	}
	
	/// <summary>
	/// A coroutine that wait certain seconds to hide the dynamite in hand and thrwo a new dynamite. The dynamite will be destroied after 6 seconds
	/// </summary>
	/// <returns>
	/// The <see cref="IEnumerator"/>
	/// </returns>
	/// <param name='seconds'>
	/// Seconds to wait
	/// </param>
	private IEnumerator WaitToHideAndThrowDynamite(float seconds)
	{
		// The target may be cleared during the wait. In that case no dynamite is spawned and the
		// hand stays as it was.
		yield return new WaitForSeconds(seconds);
		
		//If the dynamite in hand and throw target are not null
		if(dynamiteInHand!=null && throwTarget!=null)
		{
			//Instantiate the dynamite
			Transform tempDynamite = (Transform)Instantiate(dynamite,dynamiteInHand.position, dynamiteInHand.rotation);
			//Set shooter of the dynamite
			tempDynamite.GetComponent<AreaDamage>().SetShooter(myTransform);
			
			//Add force to the dynamite according to the target's position
			Rigidbody dynamiteRigidBody = tempDynamite.GetComponent<Rigidbody>();
			if(dynamiteRigidBody!=null)
			{
				// The aim point is 20 above the target and shifted up to ±10 in x and z. Only the
				// direction is kept.
				Vector3 direction = (new Vector3(throwTarget.position.x+Random.Range(-10.0f,10.0f),throwTarget.position.y+20,
					throwTarget.position.z+Random.Range(-10.0f,10.0f)) - tempDynamite.position).normalized;
				// Force scales with the squared-distance ratio. At 17.5 of 35 units the ratio is
				// 0.25, giving 550–750. At 35 units it is the full 2200–3000.
				dynamiteRigidBody.AddForce(direction*(Random.Range(2200.0f,3000.0f)*
					((throwTarget.position - tempDynamite.position).sqrMagnitude/(throwDistance*throwDistance))));
				
				//Add torwque to the dynamite
				dynamiteRigidBody.AddTorque(tempDynamite.TransformDirection(Vector3.up)*4000.0f);
			}
			
			//Destroy the dynamite after 6 seconds
			Destroy(tempDynamite.gameObject,6.0f);
			
			//Hide the dynamite
			SetDynamiteRenderer(false);
			//Set the suicide sparks off
			SetSuicideSparks(false);
			
			//Show the dynamite again after half time of the animation play
			StartCoroutine(WaitToShowDynamite(animation["throw"].length*0.5f));
		}
	}
	
	/// <summary>
	/// A coroutine that wait certain seconds to show the dynamite in hand.
	/// </summary>
	/// <returns>
	/// The <see cref="IEnumerator"/>
	/// </returns>
	/// <param name='seconds'>
	/// Seconds to wait
	/// </param>
	private IEnumerator WaitToShowDynamite(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		//Show the dynamite
		SetDynamiteRenderer(true);
		//Set the suicide sparks on for the new dynamite
		SetSuicideSparks(true);
	}
	
	/// <summary>
	/// Counts the suicide path calculation cooldown
	/// </summary>
	private void SuicidePathfindingCooldownCounter()
	{
		suicidePathfindingCooldownCounter -= Time.deltaTime;
	}
	
	/// <summary>
	/// Set the suicide target and suicide charge on. Used for the soldier step on the mine
	/// </summary>
	/// <param name='target'>
	/// Target transform
	/// </param>
	public void SetSuicideTargetAndCharge(Transform target)
	{
		//Set the target and charge on
		suicideTarget = target;
		// Unlike ObserveTargets, this turns on neither sparks nor the SuicideTrigger.
		suicideCharge = true;
	}
	
	/// <summary>
	/// Observe the target, if a valid target is found, start charging at the target.
	/// And also can throw dynamite when the target is in the distance.
	/// </summary>
	private void ObserveTargets()
	{
		// Overwritten on every observation. A null result leaves the unit observing.
		suicideTarget = Observe();
		//If a target is found
		if(suicideTarget!=null)
		{
			if(levelMusic!=null) levelMusic.TriggerAction();

			//Set the suicide sparks on
			SetSuicideSparks(true);
			//Start charing
			suicideCharge = true;
			
			//Activate the suicide trigger
			Transform suicideTriggerTransform = myTransform.Find("SuicideTrigger");
			// The throw check below runs only when a child named SuicideTrigger exists.
			if(suicideTriggerTransform!=null)
			{
				SuicideTrigger suicideTrigger = suicideTriggerTransform.GetComponent<SuicideTrigger>();
				if(suicideTrigger!=null)
				{
					suicideTrigger.enabled = true;
				}
				
				//If the target is within distance, then throw dynamite
				if((suicideTarget.position - myTransform.position).sqrMagnitude<=throwDistance*throwDistance)
				{
					//Create the target position and raycast start position
					Vector3 targetPosition = suicideTarget.position;
					Vector3 raycastStart = myTransform.position;
					targetPosition.y = targetPosition.y + suicideTarget.collider.bounds.size.y*0.85f;
					raycastStart.y = raycastStart.y + suicideTarget.collider.bounds.size.y*0.85f;
					
					//Create the layermask for the raycast
					RaycastHit hit;
					hit = new RaycastHit();
					Vector3 raycastDirection = targetPosition - raycastStart;
					int layerMask=(1 << LayerMask.NameToLayer ("Ground")) 
						| (1 << LayerMask.NameToLayer ("Props and Buildings"))
						| (1 << LayerMask.NameToLayer ("Vegetation"))
						| (1 << LayerMask.NameToLayer ("Destructible Buildings")) 
						| (1 << LayerMask.NameToLayer ("EnemyVehicles"))
						| (1 << LayerMask.NameToLayer ("BlockBullet"));
					//If cannot detect the target, thrower ray cast to detect it, means the enemy can find the target
					if(!Physics.Raycast(raycastStart,raycastDirection,out hit,Vector3.Distance(targetPosition, raycastStart),layerMask))
					{
						//Turn to the target
						Vector3 lookDirectionPosition = suicideTarget.position;
						lookDirectionPosition.y = myTransform.position.y;
						myTransform.LookAt(lookDirectionPosition);
						//Stop moving, and start to throw a dynamite to the target
						StopAndThrowDynamite(suicideTarget);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Explode it self, Add damage to other game objects, spawn the explosion prefab, and destroy the enemy game object.
	/// Play audio if the audio is not null. Set the emit of particle emitter.
	/// </summary>
	/// <param name='useCharacterCemetary'>
	/// Tells whether need to count the kill number of the soldier, if yes, then count the enemy number killed by this soldier unit.
	/// </param>
	public void SuicideExplosion(bool useCharacterCemetary)
	{
		//Make the flag to true, tells the play animation to run the explosion animation
		isExploded = true;
		
		//Get the Features and attach to the AreaDamage script
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if(features!=null)
		{
			CountAreaDamage areaDamageComponent = features.transform.GetComponent<CountAreaDamage>();
			if(areaDamageComponent!=null)
			{
				//Add area damage to the nearby game objects
				areaDamageComponent.AreaDamage(myTransform,null,suicideExplosionDamageRadius,suiciedExplosionDamage,
					suicideExplosionDamageReductionDistance, explosionPhysicalForceForward,explosionPhysicalForceUp,false,CountAreaDamage.DamageType.SuicideExplosion);
			}
		}
		
		// suicideExplosionPrefab must be assigned. The instance is used unchecked below.
		Transform explosionInstance = Instantiate(suicideExplosionPrefab,myTransform.position+new Vector3(0, suicideExplosionYIncrease,0),
				suicideExplosionPrefab.rotation) as Transform;

		//Play audio
		if(explosionInstance.audio!=null && LevelStatics.myMainCamera!=null)
		{
			// Volume falls linearly with squared distance from the camera. At 37.5 of 75 units the
			// factor is 1 - 0.25 = 0.75.
			explosionInstance.audio.volume = fake3DAudioVolumeMaxAttack
				*(1-(LevelStatics.myMainCamera.transform.position - myTransform.position).sqrMagnitude/(fake3DAudioDistanceMaxAttack*fake3DAudioDistanceMaxAttack))
				*GameSettings.audioEffectVolume;
			explosionInstance.audio.Play();
		}
		
		//Set the partical emitter to emit
		if(explosionInstance.particleEmitter!=null)
		{
			//Emit the particle
			if(explosionInstance.particleEmitter!=null)
			{
				explosionInstance.particleEmitter.emit = true;
			}
			//Or it has child, then iterate all child particle systems and emit it
			else
			{
				int childNumber = explosionInstance.GetChildCount();
				for(int i=0;i<childNumber;i++)
				{
					if(explosionInstance.GetChild(i).particleEmitter!=null)
					{
						explosionInstance.GetChild(i).particleEmitter.emit = true;
					}
				}
			}
			
			//Use the coroutine to wait for the time, then to turn off the emitter
			//on the Features' CountAreaDamage when there is one, as this enemy is destroyed right after
			CountAreaDamage areaDamageHost = features!=null ? features.GetComponent<CountAreaDamage>() : null;
			// Unity stops a coroutine when its host's GameObject is destroyed, and this object is
			// destroyed at the end of this method.
			MonoBehaviour coroutineHost = areaDamageHost!=null ? (MonoBehaviour)areaDamageHost : this;
			coroutineHost.StartCoroutine(WaitToDestroy(suicideExplosionTime, explosionInstance));
		}
		
		//Register this enemy to the CharacterCemetary, the CharacterCemetary will destroy this unit after signle frame delay,
		//and add to the enemy number killed counting
		if(useCharacterCemetary)
		{
			// A zero delay is passed, and the kill is counted.
			CharacterCematery.Kill(myTransform.gameObject,0.0f,true,commandPointsType);
		}
		//Or only destroy itself
		else
		{
			Destroy(myTransform.gameObject);
		}
	}
	
	/// <summary>
	/// Stop current movement and start throwing a dynamite to target position
	/// </summary>
	/// <param name='target'>
	/// Target position to throw
	/// </param>
	public void StopAndThrowDynamite(Transform target)
	{
		//Keep the target and set the flag
		throwTarget = target;
		// Cleared in Update once throwCooldown has elapsed.
		isThrowDynamite = true;
		//Stop the movement
		isMoving = false;
		//Set the cooldown counter to 0, means recalculate the path
		suicidePathfindingCooldownCounter = 0.0f;
	}
	
	/// <summary>
	/// Run the SuicideExplosion function in s seconds
	/// </summary>
	/// <param name='useCharacterCemetary'>
	/// Use character cemetery class to count the killed enemy number
	/// </param>
	/// <param name='seconds'>
	/// Seconds to wait
	/// </param>
	public void LateSuicideExplosion(bool useCharacterCemetary,float seconds)
	{
		// Runs on this object, so the explosion does not happen if the object is destroyed during
		// the wait.
		StartCoroutine(WaitToExplode(seconds,useCharacterCemetary));
	}
	
	/// <summary>
	/// A coroutine that wait to explode
	/// </summary>
	/// <returns>
	/// The <see cref="IEnumerator"/>
	/// </returns>
	/// <param name='seconds'>
	/// Seconds to wait
	/// </param>
	/// <param name='useCharacterCemetary'>
	/// Indicate whether need to count the killed enemy number by the soldier
	/// </param>
	private IEnumerator WaitToExplode(float seconds,bool useCharacterCemetary){
		yield return new WaitForSeconds(seconds);
		
		SuicideExplosion(useCharacterCemetary);
	}
	
	/// <summary>
	/// A coroutine that wait seconds to turn off the particle emitter's emit
	/// </summary>
	/// <returns>
	/// The <see cref="IEnumerator"/>
	/// </returns>
	/// <param name='seconds'>
	/// Seconds to wait
	/// </param>
	/// <param name='someTransform'>
	/// Some transform
	/// </param>
	private IEnumerator WaitToDestroy(float seconds, Transform someTransform){
		yield return new WaitForSeconds(seconds);
		
		if(someTransform!=null)
		{
			// An emitter on the root takes priority. Otherwise every child is expected to carry a
			// ParticleEmitter.
			ParticleEmitter temp = someTransform.GetComponent<ParticleEmitter>();
			if(temp!=null)
			{
				someTransform.GetComponent<ParticleEmitter>().emit = false;
			}
			else
			{
				int childCount = someTransform.GetChildCount();
				for(int i=0;i<childCount;i++)
				{
					someTransform.GetChild(i).GetComponent<ParticleEmitter>().emit = false;
				}
			}
		}
	}
}
