using UnityEngine;

[AddComponentMenu("Troopers/Enemy/CharacterEnemyJuggernautStand")]
public class CharacterEnemyJuggernautStand : CharacterEnemy
{
	public Transform shieldAudioTransform;
	public AudioClip[] shieldAudioClips;
	private float shieldAudioOriginalVolume;
	public Transform shieldAreaDamageHitPrefab;

	protected override void Start ()
	{
		if(shieldAudioTransform != null && shieldAudioTransform.audio != null)
		{
			shieldAudioOriginalVolume = shieldAudioTransform.audio.volume;
			shieldAudioTransform.audio.volume *= GameSettings.audioEffectVolume;			
		}
		
		base.Start();
	}
	
	
	
	protected override void Update ()
	{
		//Conditions
		if(!isDead && !isWounded && LevelStatics.isLevelGameOn)
		{
			if(isObserving)
			{
				// Turns only around the vertical axis and never moves.
				if(seesEnemy && shootingTarget != null)
				{
					Vector3 targetPos = shootingTarget.position;
					targetPos.y = myTransform.position.y;
					myTransform.LookAt(targetPos);
				}
				
				//Observing cooldown --> go to targets
				ObservingCooldownCounter();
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
				
				if(CheckShootingDistance((observedTarget.position - myTransform.position).sqrMagnitude))
				{
					isShooting = true;	
				}
				
				// seesEnemy is set even when the target is out of range. It is cleared when an
				// observation finds nothing.
				seesEnemy = true;
				
				//Hack for soldiers who do not leave bullets...
				shootCount = maxShootCount;

				//Attention! Hear ye! Ay! Ho!
				YellHelp();
			}
			else
			{
				seesEnemy = false;
			}
		}
	}


	public override void HitCharacter (float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		//Outside of reloading the shield blocks bullet damage and shows a shield hit effect.
		bool applyDamageToEnemy = true;
		// Same shield rule: bullets are blocked only outside reload, and the effect plays for
		// every hit in that window.
		if(shootingRoundCooldownCounter <= 0)
		{
			if(damageType == CountAreaDamage.DamageType.Bullet)
			{
				applyDamageToEnemy = false;
			}
			
			//Sound
			if(shieldAudioTransform != null)
			{
				if(shieldAudioClips != null && shieldAudioClips.Length > 0)
				{
					int randIndex = Functions.GetRandomIndexFromArray(shieldAudioClips.Length);
					shieldAudioTransform.audio.clip = shieldAudioClips[randIndex];
				}
				// Volume is rebuilt from the stored original each time, so setting changes take
				// effect on the next hit.
				shieldAudioTransform.audio.volume = shieldAudioOriginalVolume * GameSettings.audioEffectVolume;
				shieldAudioTransform.audio.Play();
			}
			
			//Effect
			float height = 1.2f;
			if(myTransform.collider != null)
			{
				height = myTransform.collider.bounds.size.y * 0.5f;
			}
			Transform hitArea = (Transform) Object.Instantiate(shieldAreaDamageHitPrefab, myTransform.position + new Vector3(0, height, 0), shieldAreaDamageHitPrefab.rotation);
			hitArea.particleEmitter.minSize *= 2f;
			hitArea.particleEmitter.maxSize *= 2f;
			hitArea.particleEmitter.emit = true;
			hitArea.GetComponent<ParticleAnimator>().autodestruct = true;
		}
		
		if(applyDamageToEnemy)
		{
			base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
		}
		//Reaction - EnemyShield
		else
		{
			// The shooter of a blocked bullet becomes the target, and nearby friends are alerted.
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
