/*
 * Destructible fence built on Blink that loses hit points, shows an optional health bar and can
 * catch fire. While its fire particle plays, Update applies flame damage on a cooldown until the
 * burn time runs out. When hit points reach zero, HitFence activates a linked prisoner trigger and
 * plays a breaking sound from a detached transform. It then spawns a burst effect, removes its
 * colliders, rescans the pathfinding graph over the freed area and destroys the fence.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Props/DestructibleFence")]
public class DestructibleFence : Blink {

	public Transform effectPrefab;
	public AudioClip[] audioClips;
	public Transform brokenAudioTransform;
	public Transform prisonerActivateTransform;
	public float effectYPosition = 3;

	public Transform flameParticle;
	private float flameDamageCooldownCounter = 0.0f;
	private float flameTimeCounter = 0.0f;


	protected override void Start (){

		// The health bar is optional and comes from a child named HealthBarPosition; without it,
		// all health-bar updates are skipped.
		Transform healthbarPosition = myTransform.Find("HealthBarPosition");
		if(healthbarPosition != null){
			healthBar = healthbarPosition.GetComponent<HealthBar>();
		}

		base.Start();

		if(flameParticle != null){
			// The field is replaced by the new instance, parented to the fence so it follows it
			// and goes with it.
			flameParticle = Object.Instantiate(flameParticle, myTransform.position, flameParticle.rotation) as Transform;
			flameParticle.parent = myTransform;
		}

	}

	protected override void Update(){
	
		base.Update();

		// Because the cooldown counter starts at 0, the first flame tick lands on the first
		// burning frame. Later ticks follow every flameDamageCooldown seconds until flameMaxTime
		// has passed since ignition.
		if(flameParticle != null && flameParticle.particleSystem != null && flameParticle.particleSystem.isPlaying){
			flameDamageCooldownCounter -= Time.deltaTime;
			if(flameDamageCooldownCounter <= 0.0f){
				flameDamageCooldownCounter = GameSettings.flameDamageCooldown;
				HitFence(GameSettings.flameDamage, CountAreaDamage.DamageType.Flame);
			}

			if((Time.time - flameTimeCounter) >= GameSettings.flameMaxTime){
				flameParticle.particleSystem.Stop();
			}
		}

	}


	public void HitFence(float hitForce, CountAreaDamage.DamageType damageType){
	
		// Blinks only if the fence was still alive before this hit.
		if(this.hitPoints > 0){
			HitBlink();
		}
	
		this.hitPoints -= hitForce;
		if(healthBar != null){
			if(this.hitPoints <= 0){
				healthBar.DeathHealthBar();
				// The ratio passed to the bar can be zero or negative once the fence is dead.
				healthBar.UpdateHealthBar(this.hitPoints / GetOriginalHitPoints());
			}else{
				healthBar.ShowHealthBar();
				healthBar.UpdateHealthBar(this.hitPoints / GetOriginalHitPoints());
			}
		}

		// Only flamethrower hits ignite the fence, and only if it is not already burning, so flame
		// ticks never restart the burn timer.
		if(damageType == CountAreaDamage.DamageType.Flamethrower && flameParticle != null && flameParticle.particleSystem != null && !flameParticle.particleSystem.isPlaying){
			flameParticle.particleSystem.Play();
			flameTimeCounter = Time.time;
		}

		if(this.hitPoints <= 0){
		
			if(prisonerActivateTransform != null){
				PrisonerActivate prisonerActivate = prisonerActivateTransform.GetComponent<PrisonerActivate>();
				if(prisonerActivate != null){
					prisonerActivate.Activate();
				}
			}


			if(audioClips != null && audioClips.Length > 0){
				int which = Functions.GetRandomIndexFromArray(audioClips.Length);
				if(brokenAudioTransform != null){
					brokenAudioTransform.audio.clip = audioClips[which];
				}
			}
			
			if(brokenAudioTransform != null){
				// Detached so the sound outlives the fence; it plays at the fence's position and
				// is destroyed after 2 seconds.
				brokenAudioTransform.parent = null;
				brokenAudioTransform.position = myTransform.position;
				brokenAudioTransform.audio.volume *= GameSettings.audioEffectVolume;
				brokenAudioTransform.audio.Play();
				Destroy(brokenAudioTransform.gameObject, 2);
			}
		
			
			if(effectPrefab != null){
				Vector3 position = myTransform.position;
				position.y += effectYPosition;
				Transform effect = Object.Instantiate(effectPrefab, position, effectPrefab.rotation) as Transform;
				// A legacy emitter is set to emit and to destroy itself when its particles are
				// gone.
				if(effect.particleEmitter != null){
					effect.particleEmitter.emit = true;
					effect.GetComponent<ParticleAnimator>().autodestruct = true;
				}
			}
			
			if(myTransform.collider != null){
			
				// Bounds are read before the collider is removed. If a TouchRaycastCollider child
				// exists, its bounds are used instead and it is destroyed as well.
				Bounds originalBounds = base.transform.collider.bounds;
				Object.Destroy(myTransform.collider);
				
				Transform touchRaycastCollider = myTransform.FindChild("TouchRaycastCollider");
				if(touchRaycastCollider != null){
					originalBounds = touchRaycastCollider.collider.bounds;
					GameObject.Destroy(touchRaycastCollider.gameObject);
				}
				
				// Rescans the A* graph over that area so pathfinding no longer treats it as
				// blocked by the fence.
				AstarPath.active.UpdateGraphs(originalBounds);
				
			}
			Destroy(myTransform.gameObject);
		}
	}

	public void SetFlameParticlePosition(Vector3 position){
		if(flameParticle != null){
			flameParticle.position = position;
		}
	}

}
