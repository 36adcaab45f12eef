/*
 * Shielded melee-range enemy that closes in on targets. Every observingCooldown seconds it picks a
 * target through Observe, paths toward it with the seeker when it is beyond observeGoToDistance,
 * and shoots once it is in range. While seesEnemy is set, GoToNear re-checks every
 * goToNearCooldown seconds whether to keep chasing. While shootingRoundCooldownCounter is at or
 * below zero, any hit plays a shield sound and effect. Bullet hits are then blocked and turned
 * into a reaction against the shooter.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Enemy/CharacterEnemyJuggernautCharge")]
public class CharacterEnemyJuggernautCharge : CharacterEnemy
{
	public float observeGoToDistance = 20;
	private float goToNearCooldownCounter;
	public float goToNearCooldown = 1;

	public Transform shieldAudioTransform;
	public AudioClip[] shieldAudioClips;
	private float shieldAudioOriginalVolume;
	public Transform shieldAreaDamageHitPrefab;

	
	protected override void Start ()
	{
		if(shieldAudioTransform != null && shieldAudioTransform.audio != null)
		{
			// The unscaled volume is kept so each shield hit can rescale it from the original
			// rather than compounding the multiplier.
			shieldAudioOriginalVolume = shieldAudioTransform.audio.volume;
			shieldAudioTransform.audio.volume *= GameSettings.audioEffectVolume;			
		}
		
		base.Start();
	}
	
	
	
	protected override void Update ()
	{
		//Main conditions checking - am I alive? is Level ON?
		if(!isDead && !isWounded && LevelStatics.isLevelGameOn)
		{
			if(isMoving)
			{
				animation.CrossFade("move");
			}
			
			//Is Observing?
			if(isObserving)
			{
				//Target seen
				if(seesEnemy)
				{
					//--> Go to near
					if(goToNearCooldownCounter <= 0)
					{
						goToNearCooldownCounter = goToNearCooldown;
						GoToNear();
					}
					else
					{
						GoToNearCooldownCounter();
					}
					
					//Look to target
					if(!isMoving && shootingTarget != null)
					{
						Vector3 targetPos = shootingTarget.position;
						// Flattening the height keeps the turn around the vertical axis only.
						targetPos.y = myTransform.position.y;
						myTransform.LookAt(targetPos);
					}
				}

				//Observing cooldown --> go to targets
				ObservingCooldownCounter();
				// Here the counter is decremented before it is tested, every frame, even while
				// shooting.
				if(observingCooldownCounter <= 0)
				{
					observingCooldownCounter = observingCooldown;
					ObserveTargets();	
				}
			}
		}

		//REMINDER - works even if you dead
		base.Update();
	}



	private void ObserveTargets()
	{
		//Not only am I not shooting... I don't shoot at first sight! Hsssssssss....
		if(!isShooting)
		{
			Transform observedTarget = null;
			
			//Can see humanoid soldier?
			observedTarget = Observe();
			
			//Soldier is close enoght to shoot him!
			if(observedTarget != null)
			{
				//levelMusic
				if(levelMusic != null)
				{
					levelMusic.TriggerAction();
				}
				
				//If a new target, wait xy seconds before shooting
				//(HACK to current enemy target for a while)
				if(observedTarget != shootingTarget)
				{
					SetShootingCooldownCounter(Random.value * 2.5f);
				}

				SetShootingTarget(observedTarget);
				
				float distance = (shootingTarget.position - myTransform.position).sqrMagnitude;
				
				// Squared distances again: with 20 the limit is 400, so a target 25 units away
				// (625) is chased. Only this far case sets seesEnemy, which is what enables
				// GoToNear.
				if(distance > observeGoToDistance * observeGoToDistance)
				{
					SetMovementTarget(observedTarget.position);
					
					// The old path and waypoint index are cleared so movement starts from the
					// beginning of the new seeker result.
					path = null;
					seeker.StartPath(myTransform.position, observedTarget.position, new OnPathDelegate(MyCompleteFunction));
					currentWaypoint = 0;
					
					seesEnemy = true;
					isMoving = true;
				}
				else
				{
					isMoving = false;
				}
				
				if(CheckShootingDistance(distance))
				{
					isShooting = true;	
					
					//Hack for soldiers who do not leave bullets...
					shootCount = maxShootCount;
				}
				else
				{
					isShooting = false;
				}
				
				//Attention! Hear ye! Ay! Ho!
				YellHelp();
			}
		}
	}
	
	
	
	protected void GoToNear()
	{
		//Wait for target to look here
		if(shootingTarget == null)
		{
			seesEnemy = false;
			isMoving = false;
		}
		else if(LookTarget(shootingTarget, observeAngle, observeDistance))
		{
			if((shootingTarget.position - myTransform.position).sqrMagnitude < observeGoToDistance * observeGoToDistance)
			{
				isMoving = false;
			}
			else
			{
				isMoving = true;
			}
		}
		//Hunt target
		else	
		{
			SetMovementTarget(shootingTarget.position);
			if((shootingTarget.position - myTransform.position).sqrMagnitude < observeGoToDistance * observeGoToDistance)
			{
				isMoving = false;
			}
			else
			{
				path = null;
				seeker.StartPath(myTransform.position, shootingTarget.position, new OnPathDelegate(MyCompleteFunction));
				currentWaypoint = 0;
				
				isMoving = true;
			}
			// Clearing seesEnemy stops GoToNear until ObserveTargets sights the target again.
			seesEnemy = false;
		}
	}
	
	private void GoToNearCooldownCounter()
	{
		goToNearCooldownCounter -= Time.deltaTime;
	}



	public void GoToPoint(Vector3 targetPoint)
	{
		SetMovementTarget(targetPoint);

		// This method looks up its own Seeker. Without one, isMoving is still set, with no new
		// path.
		Seeker seeker = GetComponent<Seeker>();
		if(seeker != null)
		{
			path = null;
			seeker.StartPath(myTransform.position, targetPoint, new OnPathDelegate(MyCompleteFunction));
			currentWaypoint = 0;
		}
		
		isMoving = true;
	}
	
	
	
	public override void HitCharacter (float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		//Outside of reloading the shield blocks bullet damage and shows a shield hit effect.
		bool applyDamageToEnemyJuggernautCharge = true;
		// Sound and effect play for every damage type in this state, so non-bullet damage still
		// applies but with the shield effect.
		if(shootingRoundCooldownCounter <= 0)
		{
			if(damageType == CountAreaDamage.DamageType.Bullet)
			{
				applyDamageToEnemyJuggernautCharge = false;
			}

			//Sound
			if(shieldAudioTransform != null)
			{
				if(shieldAudioClips != null && shieldAudioClips.Length > 0)
				{
					int randIndex = Functions.GetRandomIndexFromArray(shieldAudioClips.Length);
					shieldAudioTransform.audio.clip = shieldAudioClips[randIndex];
				}
				shieldAudioTransform.audio.volume = shieldAudioOriginalVolume * GameSettings.audioEffectVolume;
				shieldAudioTransform.audio.Play();
			}

			//Effect
			float height = 1.2f;
			if(myTransform.collider != null)
			{
				// The effect is placed at half the collider height, or at 1.2 when there is no
				// collider.
				height = myTransform.collider.bounds.size.y * 0.5f;
			}
			Transform hitArea = (Transform) Object.Instantiate(shieldAreaDamageHitPrefab, myTransform.position + new Vector3(0, height, 0), shieldAreaDamageHitPrefab.rotation);
			hitArea.particleEmitter.minSize *= 2f;
			hitArea.particleEmitter.maxSize *= 2f;
			hitArea.particleEmitter.emit = true;
			hitArea.GetComponent<ParticleAnimator>().autodestruct = true;
		}

		if(applyDamageToEnemyJuggernautCharge)
		{
			base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
		}
		else
		{
			// A blocked bullet makes its shooter the new target and alerts allies.
			soldierShooter = enemyTarget;

			SetShootingTarget(soldierShooter);
			
			if(CheckShootingDistance((soldierShooter.position - myTransform.position).sqrMagnitude))
			{
				isShooting = true;	
			}
			
			seesEnemy = true;
		
			YellHelp();
		}
	}
}
