/*
 * Adds an optional exhaust effect to a VehicleBase jet and swaps in a wreck when it is destroyed.
 * Start finds the Particle_mig_exhaust child and, depending on showExhaustParticle, either
 * remembers its audio volume or mutes and disables it. Each Update recomputes that volume before
 * the base update runs, using distance to the listener or the remembered volume. HitVehicle
 * schedules the wreck once the base reports destruction.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Vehicle/Mig")]
public class Mig : VehicleBase
{
	public bool showExhaustParticle = false;
	private Transform exhaustParticle;
	
	private float exhaustParticleAudioOriginalVolume = 0.0f;

	#region MonoBehaviour methods
	protected override void Start ()
	{
		base.Start ();
		exhaustParticle = myTransform.Find("Particle_mig_exhaust");
		if(exhaustParticle != null)
		{
			if(showExhaustParticle)
			{
				if(exhaustParticle.audio != null)
				{
					// Keeps the unscaled volume so Update can rescale it each frame without
					// compounding the effect volume.
					this.exhaustParticleAudioOriginalVolume = exhaustParticle.audio.volume;
					exhaustParticle.audio.volume *= GameSettings.audioEffectVolume;
				}
			}
			else
			{
				if(exhaustParticle.audio != null)
				{
					exhaustParticle.audio.volume = 0.0f;
				}
				exhaustParticle.gameObject.SetActiveRecursively(false);

			}
		}	
	}

	protected override void Update ()
	{
		if(showExhaustParticle)
		{
			if(this.useFake3DAudio)
			{
				if(exhaustParticle != null && exhaustParticle.audio != null && this.audioListener != null)
				{
					// Linear falloff on squared distance: with max volume 1, max distance 100 and
					// the listener 50 away, volume is 1 × (1 − 2500/10000) = 0.75 before the
					// effect-volume scale.
					exhaustParticle.audio.volume = this.fake3DAudioVolumeMax * (1.0f - ((this.audioListener.position - exhaustParticle.position).sqrMagnitude/ ( this.fake3DAudioDistanceMax * this.fake3DAudioDistanceMax)));
					exhaustParticle.audio.volume *= GameSettings.audioEffectVolume;
				}
			}
			else if(exhaustParticle != null && exhaustParticle.audio != null)
			{
				exhaustParticle.audio.volume = this.exhaustParticleAudioOriginalVolume * GameSettings.audioEffectVolume;
			}
		}
		
		base.Update ();
	}
	#endregion
	

	#region own methods

	public override bool HitVehicle (float hitForce, Transform enemyTarget, CountAreaDamage.DamageType damageType)
	{
		if(base.HitVehicle (hitForce, enemyTarget, damageType))
		{
			// The wreck appears after the base's destroyedPrefabAppearsTime, and true is returned
			// only when the base hit counted as destruction.
			StartCoroutine(WaitToSetBroken(base.destroyedPrefabAppearsTime));
			return true;
		}
		return false;
	}

	IEnumerator WaitToSetBroken(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if(destroyedPrefab != null)
		{
			// The wreck takes this vehicle's position and rotation at the moment it spawns; the
			// vehicle object is removed right after.
			Instantiate(destroyedPrefab, myTransform.position, myTransform.rotation);
		}
		Destroy(myTransform.gameObject);
	}
	#endregion
}
