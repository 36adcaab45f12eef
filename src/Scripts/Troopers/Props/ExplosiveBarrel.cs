/*
 * Explosive barrel built on Blink that loses hit points, can be set burning by a flamethrower, and
 * explodes once at zero. Burning applies a fifth of the normal flame damage on a cooldown until
 * the burn time runs out. The explosion adds a scorch decal, shakes the camera, deals area damage
 * through the Features object's CountAreaDamage and plays a random clip. It then hides the barrel,
 * removes its collider, rescans pathfinding and destroys the barrel after 2 seconds.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Props/ExplosiveBarrel")]
public class ExplosiveBarrel : Blink {

	private bool isDestroyed = false;
	public AudioClip[] explosionClips;

	public Transform explosionPrefab;
	public Transform flameParticle;

	public float damageRadius = 4.0f;
	public float damage = 10.0f;
	public float damageReductionDistance = 4.0f;
	public float explosionPhysicalForceForward = 1000.0f;
	public float explosionPhysicalForceUp = 600.0f;
	
	private float flameDamageCooldownCounter = 0.0f;
	private float flameTimeCounter = 0.0f;


	protected override void Start(){
	
		base.Start();

		if(flameParticle != null){
			flameParticle = Object.Instantiate(flameParticle, myTransform.position, flameParticle.rotation) as Transform;
			flameParticle.parent = myTransform;
		}

	}
	
	protected override void Update(){
		base.Update();
		
		// Same timing as the fence: the first tick is immediate, then one every
		// flameDamageCooldown seconds, and the fire stops after flameMaxTime since ignition.
		if(flameParticle != null && flameParticle.particleSystem != null && flameParticle.particleSystem.isPlaying){
			flameDamageCooldownCounter -= Time.deltaTime;
			if(flameDamageCooldownCounter <= 0.0f){
				flameDamageCooldownCounter = GameSettings.flameDamageCooldown;
				// Barrels take only 20% of the normal flame damage per tick.
				HitBarrel(GameSettings.flameDamage * 0.2f, CountAreaDamage.DamageType.Flame);
			}
			
			if((Time.time - flameTimeCounter) >= GameSettings.flameMaxTime){
				flameParticle.particleSystem.Stop();
			}
		}
	}


	public void HitBarrel(float hitForce, CountAreaDamage.DamageType damageType){
		this.hitPoints -= hitForce;

		if(damageType == CountAreaDamage.DamageType.Flamethrower && flameParticle != null && flameParticle.particleSystem != null && !flameParticle.particleSystem.isPlaying){
			flameParticle.particleSystem.Play();
			flameTimeCounter = Time.time;
		}

		// isDestroyed keeps the explosion from running twice, since the barrel lingers for 2
		// seconds and can still be hit.
		if(this.hitPoints <= 0 && !isDestroyed){

			isDestroyed = true;

			if(flameParticle != null && flameParticle.particleSystem != null){
				flameParticle.particleSystem.Stop();
			}

			// The main camera is expected to carry both DecalSystem and CameraFollowTarget.
			DecalSystem decals = LevelStatics.myMainCamera.GetComponent<DecalSystem>();
			decals.AddDecal(DecalSystem.DecalType.Grenade, transform.position);
			
			LevelStatics.myMainCamera.transform.GetComponent<CameraFollowTarget>().Shake();

			GameObject features = GameObject.FindGameObjectWithTag("Features");
			if(features != null){	
				CountAreaDamage countAreaDamage = features.transform.GetComponent<CountAreaDamage>();
				if(countAreaDamage != null){
					// Damage falls off over damageReductionDistance within damageRadius, and the
					// forward and up forces push bodies away.
					countAreaDamage.AreaDamage(myTransform, null, damageRadius, damage, damageReductionDistance, explosionPhysicalForceForward, explosionPhysicalForceUp, false, CountAreaDamage.DamageType.ExplosiveBarrel);
				}
			}

			if(this.explosionClips != null && this.explosionClips.Length > 0){
				int which = Functions.GetRandomIndexFromArray(this.explosionClips.Length);
				this.audio.clip = this.explosionClips[which];
			}
			// Scales the inspector volume by the effects-volume setting.
			this.audio.volume *= GameSettings.audioEffectVolume;
			this.audio.Play();

			AttackIndicator attackIndicator = myTransform.GetComponent<AttackIndicator>();
			if(attackIndicator != null){
				attackIndicator.Hide();
			}

			if(explosionPrefab != null){
				Object.Instantiate(explosionPrefab, myTransform.position, explosionPrefab.rotation);
			}

			// Hidden at once but kept alive for 2 seconds so the explosion sound on this object
			// can finish; the first child is removed straight away.
			myTransform.renderer.enabled = false;

			// The barrel must have a collider; its bounds are taken before removal and used for
			// the A* rescan.
			Bounds originalBounds = myTransform.collider.bounds;
			Object.Destroy(myTransform.collider);
			
			AstarPath.active.UpdateGraphs(originalBounds);
			
			Object.Destroy(myTransform.GetChild(0).gameObject);
			Object.Destroy(myTransform.gameObject, 2.0f);
		}
	}

	public void SetFlameParticlePosition(Vector3 position){
		if(flameParticle != null){
			flameParticle.position = position;
		}
	}

}
