/*
 * Shared animal behaviour: a timed wander loop that alternates Idle and Walk in FixedUpdate while
 * isActive, and damage handling with hit and death effects. Each mode counts modeCooldownCounter
 * down, then reloads it with the other mode's duration and switches. HitAnimal lowers hitPoints;
 * on the first drop to zero or below it spawns the death effect and sound, hands the object to
 * CharacterCematery.Kill and marks it dead, so later hits skip that branch.
 */
using UnityEngine;
using System.Collections;

public class AnimalBase : Blink {
	
	public bool isActive;
	public enum AnimalMode
	{
		Idle,
			Walk,
			Scary,
			Run,
			Attack,
	};
	
	/// <summary>
	/// Run and Attack have no case in this FixedUpdate; AngryChicken handles them in its own
	/// override.
	/// </summary>
	protected AnimalMode animalMode;
	
	public float walkSpeed = 5;
	public float runSpeed = 7.5f;
	public float idleTime = 5;
	public float walkTime = 3;
	protected float modeCooldownCounter;
	
	public bool isDead;
	public bool isZombie;
	
	public Transform damageEffect;
	public Transform dieEffect;
	public float effectTime = 2;
	public AudioClip[] dieAudioClips;
	public float fake3DAudioVolumeMaxDie = 1;
	public float fake3DAudioDistanceMaxDie = 75;
	public float destroyTimeAfterDeath;
    public CommandPoints.CommandPointsType commandPointsType;


    public bool showGizmo = true;
    Vector3 gizmoRayDirection;

	
	/// <summary>
	/// With idleTime 5, the first Idle phase lasts between 5 and 8 seconds.
	/// </summary>
	protected override void Start () {
		//On start blink this count, for separate die time in small number of sheeps
		modeCooldownCounter = idleTime + UnityEngine.Random.Range(0f, 3f);
		
		base.Start();
	}
	
	protected override void FixedUpdate() {
		if (isActive) {
				switch(animalMode)
				{
				case AnimalMode.Idle:
					ModeCooldownCounter();
					
					if(modeCooldownCounter<=0)
					{
						modeCooldownCounter = walkTime;
						animalMode = AnimalMode.Walk;
						
						SetNewRandomDirection();
						animation.CrossFade("walk", 0);
					}
					
					Idle();
					break;
					
				case AnimalMode.Walk:
					ModeCooldownCounter();
					
					if(modeCooldownCounter<=0)
					{
						modeCooldownCounter = idleTime;
						animalMode = AnimalMode.Idle;
						animation.CrossFade("idle", 0);
					}
					
					Walk();
					break;
					
				case AnimalMode.Scary:
					Scary();
					break;
				}
		}
	}
	
	//separate counting
	void ModeCooldownCounter()
	{
		// Time.deltaTime read inside FixedUpdate returns the fixed step, so the counter drops by
		// the physics step on each call.
		modeCooldownCounter -= Time.deltaTime;
	}
	
	void Idle(){}
	void Walk()
	{
		Vector3 forward=myTransform.TransformDirection(Vector3.forward);
        //draw for debug

		gizmoRayDirection = forward.normalized*2;
		// The ray starts 1 unit above the pivot and reaches 2 units ahead. Any hit picks a new
		// random heading before this step's move.
		if (Physics.Raycast(myTransform.position+new Vector3(0, 1, 0), forward, 2))
		{
			SetNewRandomDirection();
		}
		
		myTransform.Translate(forward*walkSpeed*Time.fixedDeltaTime, Space.World);
	}
	
	void Scary(){}
	
	//rotate for run to other direction when collision
	void SetNewRandomDirection()
	{
		// Rotate adds a random 0–359 degree yaw to the current heading rather than setting an
		// absolute direction.
		myTransform.Rotate(0, UnityEngine.Random.Range(0f,359f),0);
	}
	
	public virtual void HitAnimal(float hitForce, Transform enemyTarget, bool showHit, CountAreaDamage.DamageType damageType) 
	{
		hitPoints -= hitForce;
		if (hitPoints <=0) {	
			// isDead guards the death branch, so further hits on a dead animal spawn no more
			// effects and don't call Kill again.
			if (!isDead)
            {
				Transform dieEffectClone = (Transform)Instantiate (dieEffect, myTransform.position, dieEffect.rotation);
				dieEffectClone.audio.volume *= GameSettings.audioEffectVolume;
				if (dieEffectClone.GetComponent<ParticleEmitter> () != null) {
					dieEffectClone.GetComponent<ParticleEmitter> ().emit = true;
					dieEffectClone.GetComponent<ParticleAnimator> ().autodestruct = true;
				}
				
				//set audio
				if (dieAudioClips != null && dieAudioClips.Length > 0) {
					int randomClip = Functions.GetRandomIndexFromArray (dieAudioClips.Length);
					dieEffectClone.audio.clip = dieAudioClips [randomClip];
				}
				//calc volume
				
				if (isZombie)
                {
                    GameObject target = GameObject.FindGameObjectWithTag("Soldier");
					if (target != null)
                    {
						// Fake 3D falloff: volume is the maximum times 1 minus squared distance
						// over squared max distance. With the defaults, a soldier 37.5 units away
						// gives 1 - 1406.25/5625 = 0.75. This overwrites the earlier scaling, so
						// the settings multiplier is applied once.
						dieEffectClone.audio.volume = fake3DAudioVolumeMaxDie*(1-(target.transform.position-myTransform.position).sqrMagnitude/(fake3DAudioDistanceMaxDie*fake3DAudioDistanceMaxDie));
						dieEffectClone.audio.volume *= GameSettings.audioEffectVolume;
					}
                    else
                    {
						// Without a soldier, the zombie death sound plays at half the maximum.
						dieEffectClone.audio.volume = fake3DAudioVolumeMaxDie*0.5f;
						dieEffectClone.audio.volume *= GameSettings.audioEffectVolume;
					}
				}
				
				dieEffectClone.audio.Play();
				StartCoroutine(WaitToDestroy(effectTime, dieEffectClone));
				
				//destroy
				CharacterCematery.Kill(myTransform.gameObject, destroyTimeAfterDeath, false, commandPointsType);
				isDead = true;
                // Layer 2 is Unity's built-in Ignore Raycast layer, and clearing the tag hides the
                // body from tag lookups.
                myTransform.gameObject.layer = 2;
                myTransform.tag = "Untagged";
			}
		} else {
			if(showHit)
			{
				if(damageEffect != null)
				{
					//for instantiate
					Transform damageEffectClone = (Transform)Instantiate(damageEffect, myTransform.position, damageEffect.rotation);
					// Emission is started, and later stopped, only when the spawned damage effect
					// has a particle emitter.
					if(damageEffectClone.particleEmitter !=null)
					{
						damageEffectClone.particleEmitter.emit = true;
						damageEffectClone.GetComponent<ParticleAnimator>().autodestruct = true;
						
						StartCoroutine(WaitToDestroy(effectTime, damageEffectClone));
					}
				}
			}
		}
	}
	
	IEnumerator WaitToDestroy(float seconds, Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
		
		// The clone may already be gone, since autodestruct removes it once its particles end.
		// This only stops emission.
		if (someTransform != null)
        {
			someTransform.GetComponent<ParticleEmitter> ().emit = false;
		}
	}
}
