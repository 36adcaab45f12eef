/*
 * Drives a charging enemy that finds a soldier, paths toward it with a pathfinding seeker, and
 * attacks when in range. Update runs one of three branches each frame: normal observing and
 * chasing, feeding on a target, or facing the target during an attack. It then hands off to the
 * base class. ObserveTargets picks the target and decides on shooting (non-zombies) or
 * DoZombieAttack (zombies), which branches on ZombieAttackType. Coroutines time hits, vomit bursts
 * and the end of the attack. Most sounds use a fake 3D volume: max volume × (1 − distance² /
 * maxDistance²) × the global effect volume.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("Troopers/Enemy/CharacterEnemyCharge")]
public class CharacterEnemyCharge : CharacterEnemy
{
	/// <summary>
	/// Compared as a squared distance: beyond it the enemy requests a path toward the target, and
	/// within it the enemy stops moving.
	/// </summary>
	public float observeGoToDistance = 20f;
	
	/// <summary>
	/// While the enemy sees its target, GoToNear runs at most once per this many seconds; Update
	/// counts the timer down by Time.deltaTime.
	/// </summary>
	public float goToNearCooldown = 1f;
	private float goToNearCooldownCounter;
	
	/// <summary>
	/// Chosen in Start: "move2" half the time if that clip exists, and "run" for the Explosive
	/// type.
	/// </summary>
	private string moveAnimationName = "move";
	
	/// <summary>
	/// Within this distance of the feed target the zombie stops and plays its feed animations; the
	/// check uses squared distances (4 → 16).
	/// </summary>
	private float feedDistance = 4f;
	/// <summary>
	/// Set only by FeedZombie and only when canFeedZombie is true; while set, Update runs the
	/// feeding branch instead of the observing branch.
	/// </summary>
	private bool isFeedZombie;
	private bool isFeedStarted;
	/// <summary>
	/// Target position at the last repath, so the feeding zombie requests a new path only after the
	/// target has moved.
	/// </summary>
	private Vector3 lastFeedPosition;
	public bool canFeedZombie;
	
	/// <summary>
	/// True from the start of an attack animation until 0.2 s after it ends; it blocks the
	/// observing branch so the zombie only faces its target.
	/// </summary>
	private bool isZombieAttack;
	private float zombieAttackLastTime;
	/// <summary>
	/// Set to Time.time on each in-range check; an attack fires only if at least
	/// zombieAttackCooldown seconds have passed since zombieAttackLastTime.
	/// </summary>
	private float zombieAttackTime;
	public float zombieAttackCooldown = 1.5f;
	public AudioClip[] zombieAttackAudioClips;
	
	public ZombieAttackType zombieAttackType;
	
	/// <summary>
	/// Checked when the delayed melee hit lands, not when the attack starts, so a soldier who has
	/// moved away is not hit.
	/// </summary>
	private float zombieHitDistance = 5f;
	public float zombieHitForce = 3f;
	
	private Transform zombieHitPoint;
	
	public Transform areaDamagePrefab;
	public float zombieHitPhysicalForceForward = 800f;
	public float zombieHitPhysicalForceUp = 600f;
	public float explosionDamageRadius = 4f;
	public float explosionDamage = 10f;
	public float explosionDamageReductionDistance = 4f;
	public float explosionPhysicalForceForward = 2000f;
	public float explosionPhysicalForceUp = 200f;
	
	public CountAreaDamage.DamageType damageType = CountAreaDamage.DamageType.Zombie;
	/// <summary>
	/// Set by FeedZombie; it stops the Explosive type's looping attack sound once the zombie stands
	/// still and keeps that loop from starting again.
	/// </summary>
	private bool shouldStopLoopingAudio;
	/// <summary>
	/// Snapshot taken in Start; it stays null when no object tagged "Soldier" exists.
	/// </summary>
	private Transform[] soldierTransforms;
	
	public Transform zombieDrop;
	/// <summary>
	/// Lets the death drop spawn once even if HitCharacter runs again after death.
	/// </summary>
	private bool isZombieDropDropped;
	private Vector3 zombieDropPosition = new Vector3(0f, 2f, 0f);
	
	public Transform vomitPrefab;
	private Transform vomitPoint;
	/// <summary>
	/// Vomit particle instance created on the first Vomit attack and reused by later attacks.
	/// </summary>
	private Transform vomit;
	
	private Transform giantHitPoint;
	
	public Transform zombieRiseAudioPoint;
	public Transform zombieGrowlAudioPoint;
	public AudioClip[] zombieGrowlAudio;
	/// <summary>
	/// Seconds until the next growl; Start seeds it with half a random cooldown so the first growl
	/// comes sooner.
	/// </summary>
	private float zombieGrowlCooldownCounter;
	public float zombieGrowlCooldownMin = 8f;
	public float zombieGrowlCooldownMax = 12f;
	
	public float fake3DAudioVolumeMaxRise = 1f;
	public float fake3DAudioDistanceMaxRise = 75f;
	public float fake3DAudioVolumeMaxAttack = 1f;
	public float fake3DAudioDistanceMaxAttack = 75f;
	public float fake3DAudioVolumeMaxDie = 1f;
	public float fake3DAudioDistanceMaxDie = 75f;
	public float fake3DAudioVolumeMaxGrowl = 1f;
	public float fake3DAudioDistanceMaxGrowl = 75f;
	
    public enum ZombieAttackType : int
	{
		Normal,
		Vomit,
		Explosive,
		Giant
	}
	
	protected override void Start()
	{
		// Speeds are scaled before base.Start runs.
		if (LevelStatics.GetLevelStars() == 3) { // Hard difficulty
			astarSpeed *= GameSettings.enemyAstarSpeedFactorHard;
			astarSpeedWater *= GameSettings.enemyAstarSpeedFactorHard;
		}
		
		base.Start();
		
		if (isZombie)
		{
			// These children may be absent; later code falls back to the zombie's own position
			// when they are null.
			zombieHitPoint = myTransform.FindChild("HitPoint");
			vomitPoint = myTransform.FindChild("root_bone/spine_bone/head_bone/VomitPoint");
		}
		
		if (animation["move2"] != null && UnityEngine.Random.value <= 0.5f)
		{
			moveAnimationName = "move2";
		}
		
		if (zombieAttackType == ZombieAttackType.Explosive) {
			moveAnimationName = "run";
		}
		
		if (zombieAttackType == ZombieAttackType.Giant) {
			giantHitPoint = myTransform.FindChild("root_bone/spine_bone1/spine_bone2/right_arm1_bone/right_arm2_bone/right_arm3_bone");
		}
		
		if (zombieRiseAudioPoint != null) {
			GameObject mySoldier = GameObject.FindGameObjectWithTag("Soldier");
			if (mySoldier != null) {
				// Fake 3D falloff, e.g. a soldier 37.5 units away with max distance 75 gives 1 −
				// 1406.25/5625 = 0.75 of full volume, then scaled by the effect setting.
				zombieRiseAudioPoint.audio.volume = fake3DAudioVolumeMaxRise * (1f - (mySoldier.transform.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxRise * fake3DAudioDistanceMaxRise));
				zombieRiseAudioPoint.audio.volume *= GameSettings.audioEffectVolume;
			} else {
				zombieRiseAudioPoint.audio.volume = fake3DAudioVolumeMaxRise * 0.5f;
				zombieRiseAudioPoint.audio.volume *= GameSettings.audioEffectVolume;
			}
			zombieRiseAudioPoint.audio.Play();
			// The rise sound object is destroyed once its clip has had time to play through.
			Destroy(zombieRiseAudioPoint.gameObject, zombieRiseAudioPoint.audio.clip.length);
		}
		
		zombieGrowlCooldownCounter = UnityEngine.Random.Range(zombieGrowlCooldownMin, zombieGrowlCooldownMax) * 0.5f;
		
		GetSoldierTransforms();
	}
	
	/// <summary>
	/// Refills soldierTransforms from every object tagged "Soldier"; when none are found the
	/// previous array is left as it was.
	/// </summary>
	public void GetSoldierTransforms()
	{
		GameObject[] soldierObjects = GameObject.FindGameObjectsWithTag ("Soldier");
		if(soldierObjects.Length > 0) {
			soldierTransforms = new Transform[soldierObjects.Length];
			for(int i=0; i<soldierObjects.Length; i++) {
				soldierTransforms[i] = soldierObjects[i].transform;
			}
		}		
	}
	
	protected override void Update()
	{
		// After feeding has been triggered, the Explosive loop is cut as soon as the zombie stops
		// moving.
		if (shouldStopLoopingAudio && zombieAttackType == ZombieAttackType.Explosive && barrel.audio.isPlaying && !isMoving) {
			barrel.audio.Stop();			
		}
		
		if (!isDead && !isWounded && LevelStatics.isLevelGameOn && !isZombieAttack && !isFeedZombie)
		{
			if (isMoving) {
				animation.CrossFade(moveAnimationName);
			}
			if (isObserving)
			{
				if (seesEnemy) {
					if (zombieAttackType == ZombieAttackType.Explosive) {
						// Skips the loop's volume work while effects are muted, unless a clip is
						// already playing so its volume still follows the setting.
						if (GameSettings.audioEffectVolume > 0 || barrel.audio.isPlaying) {
							if (shootingTarget != null) {
								barrel.audio.volume = fake3DAudioVolumeMaxAttack * (1f - (shootingTarget.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxAttack * fake3DAudioDistanceMaxAttack));
								barrel.audio.volume *= GameSettings.audioEffectVolume;
							} else {
								barrel.audio.volume = fake3DAudioVolumeMaxAttack * 0.5f;
								barrel.audio.volume *= GameSettings.audioEffectVolume;
							}
							// Starts the loop only once, using the first attack clip; it is not
							// started again after FeedZombie has run.
							if (!barrel.audio.isPlaying && !shouldStopLoopingAudio) {
								if (zombieAttackAudioClips != null && zombieAttackAudioClips.Length > 0) {							
									barrel.audio.clip = zombieAttackAudioClips[0];
								}
								barrel.audio.Play();
								barrel.audio.loop = true;
							}
						}
					}
					
					// When the timer runs out it is reset and GoToNear runs; otherwise the timer
					// only counts down this frame.
					if (goToNearCooldownCounter <= 0f) {
						goToNearCooldownCounter = goToNearCooldown;
						GoToNear();
					} else
					{
						GoToNearCooldownCounter();
					}
				
					// A standing enemy turns toward its target only on every Nth frame, and only
					// around the vertical axis because the target's height is flattened.
					if (!isMoving && shootingTarget != null && updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0) {
						Vector3 lookAtPos = shootingTarget.position;
						lookAtPos.y = myTransform.position.y;
						myTransform.LookAt(lookAtPos);
					}
				}
				
				// Target checks run at the observing cooldown rate, not every frame.
				ObservingCooldownCounter();
				if (observingCooldownCounter <= 0f)
				{
					observingCooldownCounter = observingCooldown;
					ObserveTargets();
				}
			}
			
			if (zombieGrowlAudioPoint != null) {
				if (zombieGrowlCooldownCounter <= 0f) {
					// After each growl a fresh random cooldown is drawn, so growls of several
					// zombies drift apart.
					zombieGrowlCooldownCounter = UnityEngine.Random.Range(zombieGrowlCooldownMin, zombieGrowlCooldownMax);
					if (zombieGrowlAudio != null && zombieGrowlAudio.Length > 0) {
						int randomCounter = Functions.GetRandomIndexFromArray(zombieGrowlAudio.Length);
						zombieGrowlAudioPoint.audio.clip = zombieGrowlAudio[randomCounter];
					}
					if (shootingTarget != null) {
						zombieGrowlAudioPoint.audio.volume = fake3DAudioVolumeMaxGrowl * (1f - (shootingTarget.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxGrowl * fake3DAudioDistanceMaxGrowl));
						zombieGrowlAudioPoint.audio.volume *= GameSettings.audioEffectVolume;

					} else {
						zombieGrowlAudioPoint.audio.volume = fake3DAudioVolumeMaxGrowl * 0.5f;
						zombieGrowlAudioPoint.audio.volume *= GameSettings.audioEffectVolume;
					}
					zombieGrowlAudioPoint.audio.Play();
				} else {
					zombieGrowlCooldownCounter -= Time.deltaTime;
				}
			}
		} else if (!isDead && isFeedZombie) {
			if (isMoving) {
				animation.CrossFade(moveAnimationName);
			}
			
			// Within feedDistance the zombie stops; feed_start plays once, then
			// WaitToStartFeedAnimation switches to the looping feed clip.
			if (shootingTarget != null &&
				(shootingTarget.position - myTransform.position).sqrMagnitude <= feedDistance * feedDistance) {
				
				isMoving = false;
				
				if (animation["feed_start"] && !isFeedStarted) {
					isFeedStarted = true;
					animation.CrossFade("feed_start");
					StartCoroutine(WaitToStartFeedAnimation(animation["feed_start"].length));
				}
			} else if (shootingTarget != null && lastFeedPosition != shootingTarget.position) {
				ObservingCooldownCounter();
				if (observingCooldownCounter <= 0f)
				{
					observingCooldownCounter = observingCooldown;
					GoToPoint(shootingTarget.position);
					lastFeedPosition = shootingTarget.position;
					isFeedStarted = false;
				}
			}
			
		} else if (!isDead && isZombieAttack && shootingTarget != null)
		{
			// During an attack the zombie keeps facing its target but does not move.
			myTransform.LookAt(shootingTarget);
		}
		
		// The Explosive loop is silenced while the game is paused or the level is not running.
		if (!LevelStatics.isLevelGameOn || PauseGame.IsPaused()) {
			if (zombieAttackType == ZombieAttackType.Explosive && barrel.audio.isPlaying) {
				barrel.audio.Stop();
			}
		}
		
		// Base logic runs after this class's state changes for the frame.
		base.Update();
	}
	
	/// <summary>
	/// Does nothing while a non-zombie is shooting; zombies never set isShooting here.
	/// </summary>
	private void ObserveTargets()
	{
		if (!isShooting) {
			Transform observedEnemyTransform = null;
			observedEnemyTransform = Observe();
			if (observedEnemyTransform != null)
			{
				if (levelMusic != null) {
					levelMusic.TriggerAction();
				}
				
				// A newly chosen target gets a random shooting delay of 0 to 2.5 seconds.
				if (observedEnemyTransform != shootingTarget) {
					SetShootingCooldownCounter(UnityEngine.Random.value * 2.5f);
				}
				
				SetShootingTarget(observedEnemyTransform);
				float enemyDistance = (shootingTarget.position - myTransform.position).sqrMagnitude;
				
				// Both sides are squared, e.g. 20 units becomes 400.
				if (enemyDistance > observeGoToDistance * observeGoToDistance)
				{
					SetMovementTarget(observedEnemyTransform.position);
					path = null;
					seeker.StartPath (myTransform.position, observedEnemyTransform.position, new OnPathDelegate (MyCompleteFunction));
					currentWaypoint = 0;
					seesEnemy = true;
					isMoving = true;
				} else {
					isMoving = false;
				}
				
				// Explosive type: use the distance of the nearest soldier
				if (zombieAttackType == ZombieAttackType.Explosive && soldierTransforms != null && soldierTransforms.Length > 0) {
					for (int i=0; i<soldierTransforms.Length; i++) {
						if (soldierTransforms[i] != null) {
							float otherDistance = (soldierTransforms[i].position - myTransform.position).sqrMagnitude;
							// Uses the nearest soldier, so an Explosive zombie can detonate near a
							// soldier other than its target.
							if (otherDistance <= enemyDistance) {
								enemyDistance = otherDistance;
							}
						}
					}
				}
				
				// enemyDistance is passed as a squared distance.
				if (CheckShootingDistance(enemyDistance))
				{
					if (!isZombie) {
						isShooting = true;
						shootCount = maxShootCount;
					} else {
						zombieAttackTime = Time.time;
						// Example: last attack at 10.0 s, check at 11.4 s gives 1.4 < 1.5, so no
						// attack; a check at 11.6 s would attack.
						if (zombieAttackTime - zombieAttackLastTime >= zombieAttackCooldown) {
							DoZombieAttack(observedEnemyTransform);
							zombieAttackLastTime = zombieAttackTime;
							
						}
					}
				} else if (!isZombie)
				{
					isShooting = false;
				}
				
				// Runs on every check that observed a target, whether or not an attack started.
				YellHelp();
			}
		}
	}
	
	/// <summary>
	/// Keeps the enemy at observeGoToDistance from its target, with different handling depending on
	/// whether the target is visible.
	/// </summary>
	protected void GoToNear()
	{
		if (shootingTarget == null) {
			seesEnemy = false;
			isMoving = false;
		} else {
			// When visible and close enough, both the seeker path and the local path are cleared;
			// when farther, a path is requested only if the seeker has none, so an existing route
			// is not restarted.
			if (LookTarget(shootingTarget, observeAngle, observeDistance)) {
	            if ((shootingTarget.position - myTransform.position).sqrMagnitude < observeGoToDistance * observeGoToDistance) 
				{					
					seeker.path = null;
					path = null;
					isMoving = false;
				} else	{
					if (seeker.path == null) {
						seeker.StartPath (myTransform.position, shootingTarget.position, new OnPathDelegate (MyCompleteFunction));
						currentWaypoint = 0;						
					}
					isMoving = true;
				}
			} else {
				// When not visible, the enemy heads for the last known position. It clears
				// seesEnemy, so Update stops calling GoToNear until seesEnemy is set again.
				SetMovementTarget(shootingTarget.position);
				if ((shootingTarget.position - myTransform.position).sqrMagnitude < observeGoToDistance * observeGoToDistance) {
                    isMoving = false;
                } else {
					path = null;
                    seeker.StartPath (myTransform.position, shootingTarget.position, new OnPathDelegate (MyCompleteFunction));
					currentWaypoint = 0;
                    isMoving = true;
				}
				seesEnemy = false;
			}
		}
	}
	
	private void GoToNearCooldownCounter()
	{
		goToNearCooldownCounter -= Time.deltaTime;
	}
	
	/// <summary>
	/// Restarts pathing from the first waypoint; isMoving is set even when there is no seeker.
	/// </summary>
	public void GoToPoint(Vector3 targetPoint)
	{
		SetMovementTarget(targetPoint);
		
        if (seeker != null)
		{
			path = null;
            seeker.StartPath (myTransform.position, targetPoint, new OnPathDelegate (MyCompleteFunction));
			currentWaypoint = 0; // Get path from the beginning					
		}
		isMoving = true;
	}
	
	public void FeedZombie(Transform target) {
		if (canFeedZombie) {
			GoToPoint(target.position);
			lastFeedPosition = target.position;
			SetShootingTarget(target);
			isFeedZombie = true;
		}
		// Runs even when this zombie cannot feed, so any Explosive zombie told to feed drops its
		// attack loop.
		shouldStopLoopingAudio = true;	
	}
	
	private void DoZombieAttack(Transform target)
	{
		string attackAnimation = string.Empty;
		// Fraction of the clip length after which the melee hit lands: 0.6 for the attack1 and
		// generic clips, 0.45 for attack2.
		float shootingAnimFactor = 0;
		
		// Attack animations
		if (animation["zombie_attack1"] != null && animation["zombie_attack2"] != null) {
			if (UnityEngine.Random.value < 0.5f) {
				attackAnimation = "zombie_attack1";
				shootingAnimFactor = 0.6f;
			} else {
				attackAnimation = "zombie_attack2";
				shootingAnimFactor = 0.45f;
			}
		} else if (animation["zombie_attack1"] != null) {
			attackAnimation = "zombie_attack1";
			shootingAnimFactor = 0.6f;
		} else if (animation["zombie_attack"] != null) {
			attackAnimation = "zombie_attack";
			shootingAnimFactor = 0.6f;
		}
		
		// With no attack clip, isZombieAttack stays false and the damage logic below still runs
		// without an animation.
		if (attackAnimation != string.Empty) {
			isZombieAttack = true;
			isMoving = false;
			// The attack state ends 0.2 s after the clip, so normal behaviour resumes only after
			// the full animation.
			StartCoroutine (WaitToEndZombieAttack(animation[attackAnimation].length + 0.2f));
			animation.CrossFade(attackAnimation);
		}
		
		if (target != null) {			
			CharacterSoldier characterSoldier = target.GetComponent<CharacterSoldier>();
			if (characterSoldier != null) {				
				// The Explosive type spawns the effect, applies area damage centred on itself and
				// then destroys its own GameObject; it never attacks twice.
				if (zombieAttackType == ZombieAttackType.Explosive) {
					if (areaDamagePrefab != null)
					{
						Transform explosion = (Transform) Instantiate(areaDamagePrefab, myTransform.position, areaDamagePrefab.rotation);
						if (explosion.audio != null) {
							explosion.audio.volume *= GameSettings.audioEffectVolume;
							explosion.audio.Play();
						}
						if (explosion.GetComponent<ExplosionDestroy>() == null) {
							if (explosion.GetComponent<ParticleSystem>() != null) {
								// Prefabs without ExplosionDestroy are removed after their
								// particle duration plus start lifetime plus 1 s.
								StartCoroutine(WaitToDestroy(explosion.particleSystem.duration + explosion.particleSystem.startLifetime + 1f, explosion));				
							}
						}
					}
					
					GameObject features = GameObject.FindGameObjectWithTag("Features");
					if (features != null) {
						CountAreaDamage countAreaDamage = features.transform.GetComponent<CountAreaDamage>();
						if (countAreaDamage != null) {
							countAreaDamage.AreaDamage(
								myTransform,
								myTransform,
								explosionDamageRadius,
								explosionDamage,
								explosionDamageReductionDistance,
								explosionPhysicalForceForward,
								explosionPhysicalForceUp,
								false,
								damageType);
						}
					}
					Destroy(myTransform.gameObject);
				} else if (zombieAttackType == ZombieAttackType.Giant) {
					if (zombieAttackAudioClips != null && zombieAttackAudioClips.Length > 0) {
						int randomCounter = Functions.GetRandomIndexFromArray(zombieAttackAudioClips.Length);							
						barrel.audio.clip = zombieAttackAudioClips[randomCounter];
					}
					barrel.audio.volume = barrelAudioOriginalVolume * GameSettings.audioEffectVolume;
					barrel.audio.Play();
					// Giant damage lands halfway through the "zombie_attack" clip, whichever clip
					// was chosen above.
					StartCoroutine (WaitToCauseGiantDamage(animation["zombie_attack"].length * 0.5f));
				} else {
					if (zombieAttackAudioClips != null && zombieAttackAudioClips.Length > 0) {
						int randomCounter = Functions.GetRandomIndexFromArray(zombieAttackAudioClips.Length);							
						barrel.audio.clip = zombieAttackAudioClips[randomCounter];
					}					
					if (zombieAttackType == ZombieAttackType.Vomit) {
						barrel.audio.volume = fake3DAudioVolumeMaxAttack * (1f - (shootingTarget.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxAttack * fake3DAudioDistanceMaxAttack));
						barrel.audio.volume *= GameSettings.audioEffectVolume;
						barrel.audio.Play();
					} else {
						barrel.audio.volume = barrelAudioOriginalVolume * GameSettings.audioEffectVolume;
						barrel.audio.Play();
					}

					// Start vomiting
					if (zombieAttackType == ZombieAttackType.Vomit) {	
						if (vomitPrefab != null) {
							// The vomit instance is created once, parented to the head's
							// VomitPoint, and given this zombie on both itself and its first child
							// so their hits can call VomitHitSoldier.
							if (vomit == null) {
								vomit = (Transform) Instantiate(vomitPrefab, vomitPoint != null ? vomitPoint.position : myTransform.position + new Vector3(0, 2, 0), vomitPoint != null ? vomitPoint.rotation : myTransform.rotation);
								vomit.parent = myTransform.FindChild("root_bone/spine_bone/head_bone/VomitPoint");

								CharacterEnemyCharge characterEnemyCharge = myTransform.GetComponent<CharacterEnemyCharge>();
								vomit.GetComponent<CountVomitDamage>().SetCharacterEnemyCharge(characterEnemyCharge);
								vomit.GetChild(0).GetComponent<CountVomitDamage>().SetCharacterEnemyCharge(characterEnemyCharge);
							}
							
							StartCoroutine(WaitToStartVomit(animation["zombie_attack"].length * 0.15f, vomit, true));
						}
					} else {
						// Example: a 1 s zombie_attack1 clip makes the hit land after 0.6 s.
						StartCoroutine (WaitToHitCharacter(animation[attackAnimation] != null ? animation[attackAnimation].length * shootingAnimFactor : 0, characterSoldier));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// If the zombie is still alive after the delay, it spawns the effect and applies area damage
	/// centred on the hand bone, then shakes the main camera.
	/// </summary>
	IEnumerator WaitToCauseGiantDamage(float seconds) {
		yield return new WaitForSeconds(seconds);
		
		if (!isDead && giantHitPoint != null) {
			if (areaDamagePrefab != null)
			{
				Transform explosion = (Transform) Instantiate(areaDamagePrefab, giantHitPoint.position, areaDamagePrefab.rotation);
				if (explosion.GetComponent<ExplosionDestroy>() == null) {
					if (explosion.GetComponent<ParticleSystem>() != null) {
						StartCoroutine(WaitToDestroy(explosion.particleSystem.duration + explosion.particleSystem.startLifetime + 1f, explosion));				
					}
				}							
			}
			
			GameObject features = GameObject.FindGameObjectWithTag("Features");
			if (features != null) {
				CountAreaDamage countAreaDamage = features.transform.GetComponent<CountAreaDamage>();
				if (countAreaDamage != null) {
					countAreaDamage.AreaDamage(
						giantHitPoint,
						myTransform,
						explosionDamageRadius,
						explosionDamage,
						explosionDamageReductionDistance,
						explosionPhysicalForceForward,
						explosionPhysicalForceUp,
						false,
						damageType);
				}
			}
			
			LevelStatics.myMainCamera.transform.GetComponent<CameraFollowTarget>().Shake();
		}
	}
	
	/// <summary>
	/// With clip length L, vomit starts at 0.15L, stops 0.23L later, pauses 0.12L, then sprays
	/// 0.25L more; for L = 2 s that is 0.3 s to 0.76 s and 1.0 s to 1.5 s.
	/// </summary>
	IEnumerator WaitToStartVomit(float seconds, Transform vomit, bool isFirstVomit) {
		yield return new WaitForSeconds(seconds);
		
		if (!isDead) {
			vomit.particleSystem.Play();
			if (isFirstVomit) {
				StartCoroutine(WaitToEndVomit(animation["zombie_attack"].length * 0.23f, vomit, false));
			} else {
				StartCoroutine(WaitToEndVomit(animation["zombie_attack"].length * 0.25f, vomit, true));
			}
		}
	}
	
	/// <summary>
	/// Stops the particles even if the zombie has died; true for the flag ends the chain.
	/// </summary>
	IEnumerator WaitToEndVomit(float seconds, Transform vomit, bool destroyGameObject) {
		yield return new WaitForSeconds(seconds);
		
		vomit.particleSystem.Stop();
		
		if (!isDead && !destroyGameObject) {
			StartCoroutine(WaitToStartVomit(animation["zombie_attack"].length * 0.12f, vomit, false));
		}
	}
	
	IEnumerator WaitToHitCharacter(float seconds, CharacterSoldier characterSoldier) {
		yield return new WaitForSeconds(seconds);
		
		if (!isDead) {
			if (zombieHitPoint != null) {
	
				// With a hit point, the soldier must be within zombieHitDistance of it.
				if ((characterSoldier.transform.position - zombieHitPoint.position).sqrMagnitude <= zombieHitDistance * zombieHitDistance)
				{
					characterSoldier.HitCharacter(zombieHitForce, myTransform, true, myTransform.position, zombieHitPhysicalForceForward, zombieHitPhysicalForceUp, false, CountAreaDamage.DamageType.Zombie);
				}
			} else {
				// Without a hit point the radius is measured from the body and widened: 5² + 16 =
				// 41, about 6.4 units.
				if ((characterSoldier.transform.position - myTransform.position).sqrMagnitude <= zombieHitDistance * zombieHitDistance + 16)
				{
					characterSoldier.HitCharacter(zombieHitForce, myTransform, true, myTransform.position, zombieHitPhysicalForceForward, zombieHitPhysicalForceUp, false, CountAreaDamage.DamageType.Zombie);
				}
			}
		}		
	}
	
	/// <summary>
	/// Clears the attack state so Update's observing branch can run again.
	/// </summary>
	IEnumerator WaitToEndZombieAttack(float seconds) {
		yield return new WaitForSeconds(seconds);
		isZombieAttack = false;
	}
	
	IEnumerator WaitToStartFeedAnimation(float seconds) {
		yield return new WaitForSeconds(seconds);
		if (animation["feed"] != null) {
			animation.CrossFade("feed");
		}
	}
	
	IEnumerator WaitToDestroy(float seconds, Transform explosion) {
		yield return new WaitForSeconds(seconds);
		Destroy(explosion.gameObject);
	}
	
	/// <summary>
	/// Applies a vomit hit scaled by hitForceFactor; dead soldiers and objects without
	/// CharacterSoldier are ignored.
	/// </summary>
	public void VomitHitSoldier(GameObject soldier, float hitForceFactor) {
		CharacterSoldier characterSoldier = soldier.transform.GetComponent<CharacterSoldier>();
		if (characterSoldier != null && !characterSoldier.isDead)
		{
			characterSoldier.HitCharacter(zombieHitForce * hitForceFactor, myTransform, true, myTransform.position, zombieHitPhysicalForceForward, zombieHitPhysicalForceUp, false, CountAreaDamage.DamageType.Zombie);
		}
	}
	
	override public void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType) {
		// Sets this zombie's own audio volume from its distance to the target, or to the first
		// tagged soldier when there is no target, before the base class handles the hit.
		if (isZombie) {
			if (shootingTarget == null) {
				GameObject mySoldier = GameObject.FindGameObjectWithTag("Soldier");
				if (mySoldier != null) {
					audio.volume = fake3DAudioVolumeMaxDie * (1f - (mySoldier.transform.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxDie * fake3DAudioDistanceMaxDie));
					audio.volume *= GameSettings.audioEffectVolume;
				} else {
					audio.volume = fake3DAudioVolumeMaxDie * 0.5f;
					audio.volume *= GameSettings.audioEffectVolume;
				}
			} else {
				audio.volume = fake3DAudioVolumeMaxDie * (1f - (shootingTarget.transform.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxDie * fake3DAudioDistanceMaxDie));
				audio.volume *= GameSettings.audioEffectVolume;
			}
		}
		
		base.HitCharacter (hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
		
		// On death, the growl, attack and vomit effects are stopped so they do not outlive the
		// zombie.
		if(isDead && isZombie) {
			if (zombieGrowlAudioPoint != null) {
				zombieGrowlAudioPoint.audio.Stop();
			}
			if (barrel != null) {
				barrel.audio.Stop();
			}
			if (zombieAttackType == ZombieAttackType.Vomit && vomit != null && vomit.particleSystem != null) {
				vomit.particleSystem.Stop();
			}
		}
		
		if (isDead && zombieDrop != null && !isZombieDropDropped) {
			isZombieDropDropped = true;
			// The field is replaced by the spawned instance, placed 2 units above the body;
			// isZombieDropDropped keeps this to one drop.
			zombieDrop = (Transform) Instantiate(zombieDrop, myTransform.position + zombieDropPosition, zombieDrop.rotation);
			zombieDrop.GetComponent<Drop>().AutoDestroyDrop(false);
		}
	}
}
