/*
 * Flamethrower soldier. DoFlamerAttack plays a layered upper-body attack clip and starts three
 * named coroutines timed from that clip's length: the flame and barrel audio start at 15%, stop
 * 73% of the clip later, and attack state clears at length plus 0.2 s. FixedUpdate keeps the flame
 * aimed at the target and turns the body toward it. On death the flame and audio stop, leak
 * particles play, and Explosion later deals area damage, plays a distance-scaled sound, spawns
 * explosion particles and destroys the object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Soldier/CharacterSoldierFlamer")]
public class CharacterSoldierFlamer : CharacterSoldier
{
	//Public 
	public float flamerAttackCooldown = 1.5f;
	
	public AudioClip[] flamerAttackAudioClips;
	public AudioClip explosionClip;
	public Transform explosionPrefab;
	/// <summary>
	/// Height offset above the soldier at which the explosion prefab is spawned.
	/// </summary>
	public float explosionYIncrease = 0;
	
	/// <summary>
	/// Set by Explosion just before the object is destroyed.
	/// </summary>
	public bool isExploded = false;
	
	public Transform particleLeak;
	
	public Transform flamePrefab;
	
	//Priate	
	private bool isFlamerAttack;
	
	private Transform flamePoint;
	/// <summary>
	/// Created on the first attack that has a target, parented to flamePoint and reused afterwards.
	/// </summary>
	private Transform flame;
	
	private string moveAnimationName = "move";
	/// <summary>
	/// Seconds between RunAndExplosion starting the run and the explosion.
	/// </summary>
	private float explosionDelayTime = 3;
	
	private string attackAnimationName= "shoot2";
	
	/// <summary>
	/// These five values go straight to CountAreaDamage.AreaDamage in this order when the soldier
	/// explodes.
	/// </summary>
	public float explosionDamageRadius = 4;
	public float explosionDamage = 10;
	public float explosionDamageReductionDistance = 4;
	public float explosionPhysicalForceForward = 2000;
	public float explosionPhysicalForceUp = 200;
	
	//Fake 3D audio variables.
	/// <summary>
	/// It determines the maximum volume level for every explosion, if the player is standing close to them.
	/// </summary>
	public float fake3DAudioVolumeMaxAttack = 1;
	/// <summary>
	/// It determines the maximum distance that the player can be away from the explosion for them to make a sound.
	/// </summary>
	public float fake3DAudioDistanceMaxAttack = 75;
	
	//Unity
	protected override void Start ()
	{
		base.Start();
		
		flamePoint = myTransform.FindChild("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box003/FlamePoint");
		
		if (animation["move2"] != null && UnityEngine.Random.value <= 0.5f)
		{
			moveAnimationName = "move2";
		}
		
		// Layer 200 sits above the attack layer 100, so running takes precedence over the attack
		// clip.
		if (animation["run"])
		{
			animation["run"].layer = 200;
		}
		
		if (animation[attackAnimationName])
		{
			// AddMixingTransform limits the attack to spine_bone and its children. Blended at
			// weight 0.5, it lets the upper body shoot while lower layers keep animating the legs.
			animation[attackAnimationName].layer = 100;
			animation[attackAnimationName].wrapMode = WrapMode.Once;
			animation[attackAnimationName].AddMixingTransform(myTransform.Find("root_bone/spine_bone"));
			animation[attackAnimationName].blendMode = AnimationBlendMode.Blend;
			animation[attackAnimationName].weight = 0.5f;
		}
	}
	
	protected override void FixedUpdate ()
	{
		// Standing still while shooting puts idle under the attack layer.
		if (!isMoving && isShooting)
		{
			animation.CrossFade(idleAnimationName);
		}
		
		if (barrel != null && barrel.audio != null && barrel.audio.isPlaying)
		{
			// Keeps the playing flame sound in step with the current effect volume setting.
			barrel.audio.volume = barrelAudioOriginalVolume * GameSettings.audioEffectVolume;
		}
		
		if (!isDead && isFlamerAttack && shootingTarget != null)
		{
			Vector3 shootingTargetPosition = shootingTarget.position;
			if (shootingTarget.collider != null)
			{
				// Aims 30% up the collider's height, e.g. 0.6 units above the pivot for a
				// 2-unit-tall collider.
				shootingTargetPosition.y += shootingTarget.collider.bounds.size.y * 0.3f;
			}
			flame.LookAt(shootingTargetPosition);
			
			CharacterBase enemyTargetCharacterBase = shootingTarget.GetComponent<CharacterBase>();
			if (enemyTargetCharacterBase != null)
			{
				if (!enemyTargetCharacterBase.isDead)
				{
					Vector3 tempPosition = shootingTarget.position;
					tempPosition.y = myTransform.position.y;
					myTransform.LookAt(tempPosition);
				}
				else
				{
					// A dead target stops the flame and sound, but isFlamerAttack stays set until
					// WaitToEndFlamerAttack clears it.
					flame.particleEmitter.emit = false;
					barrel.audio.Stop();
				}
			}
			else
			{
				Vector3 tempPosition = shootingTarget.position;
				tempPosition.y = myTransform.position.y;
				myTransform.LookAt(tempPosition);
			}
		}
		
		base.FixedUpdate();
	}
	
	public void DoFlamerAttack(Transform target)
	{
		// A repeated attack restarts the timers. Stopping by name works because these coroutines
		// were started with the string overload.
		if (isFlamerAttack)
		{
			StopCoroutine("WaitToEndFlamerAttack");
			StopCoroutine("WaitToStartFlame");
			StopCoroutine("WaitToEndFlame");
			
			animation.Stop();
		}
		
		SetShootingTarget(target);
		isFlamerAttack = true;
		isShooting = true;
		
		// The end-of-attack timer always starts, while the flame timers need both a target and a
		// flame prefab.
		StartCoroutine("WaitToEndFlamerAttack");
		
		animation.CrossFade(attackAnimationName);
		
		if (target != null && flamePrefab != null)
		{
			if (flame == null)
			{
				flame = (Transform)Instantiate(flamePrefab, flamePoint.position, flamePoint.rotation);
				flame.parent = flamePoint;
				// Hands the CharacterSoldierFlamer found on this object to the flame's
				// CountFlameDamage.
				CharacterSoldierFlamer csf = myTransform.GetComponent<CharacterSoldierFlamer>();
				flame.GetComponent<CountFlameDamage>().SetCharacterSoldierScript(csf);
			}
			
			StartCoroutine("WaitToStartFlame");
		}
	}
	
	private IEnumerator WaitToStartFlame()
	{
		// For a 2 s clip, the flame lights 0.3 s after the attack begins.
		yield return new WaitForSeconds(animation[attackAnimationName].length * 0.15f);
		
		// A soldier that died during the wait does not light the flame.
		if (!isDead)
		{
			if (barrel != null && barrel.audio != null)
			{
				barrel.audio.volume = barrelAudioOriginalVolume * GameSettings.audioEffectVolume;
				barrel.audio.Play();
			}
			flame.particleEmitter.emit = true;
			
			StartCoroutine("WaitToEndFlame");
		}
	}
	
	private IEnumerator WaitToEndFlame()
	{
		// For a 2 s clip, the flame burns 1.46 s and goes out at 1.76 s, before the attack ends at
		// 2.2 s.
		yield return new WaitForSeconds(animation[attackAnimationName].length * 0.73f);
		
		EndFlame();
	}
	
	private void EndFlame()
	{
		barrel.audio.Stop();
		
		if (flame!= null)
		{
			flame.particleEmitter.emit = false;
		}
	}
	
	private IEnumerator WaitToEndFlamerAttack()
	{
		// Clearing the attack 0.2 s after the clip ends gives the one-shot clip time to finish.
		yield return new WaitForSeconds(animation[attackAnimationName].length + 0.2f);
		
		EndFlamerAttack();
	}
	
	private void EndFlamerAttack()
	{
		isFlamerAttack = false;
		isShooting = false;
		// Dropping the target stops the aiming in FixedUpdate.
		shootingTarget = null;
	}
	
	private IEnumerator WaitToDestroy(float seconds, Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
		
		Destroy(someTransform.gameObject);
	}
	
	public override void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		// The base applies damage first, so isDead reflects this hit.
		base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
		
		if (isDead)
		{
			if (barrel != null)
			{
				barrel.audio.Stop();
			}
			
			if (flame != null)
			{
				flame.particleEmitter.emit = false;
			}
			
			if (particleLeak != null)
			{
				particleLeak.particleSystem.Play();
			}
			
			// E.g. destroyTimeAfterDeath 4 makes the soldier explode 2.6 s after death.
			StartCoroutine(WaitToExplode(destroyTimeAfterDeath * 0.65f));
		}
	}
	
	/// <summary>
	/// Stops flaming, heads for a random point, and explodes after explosionDelayTime whether or
	/// not a point was found.
	/// </summary>
	private void RunAndExplosion()
	{
		isFlamerAttack = false;  
		
		if (flame != null)
		{
			flame.particleEmitter.emit = false;
		}
		
		GenerateRandomEvadePoint();
		 LateFlamerExplosion(false, explosionDelayTime);
	}
	
	private bool GenerateRandomEvadePoint()
	{
		// A random angle gives a unit direction on the XZ plane scaled to 20 units, e.g. angle 0
		// gives (0, 0, 20). A ray cast from 50 units above that point straight down for 100 units
		// looks for the Ground layer. On a hit, the path is cleared and a new one is requested
		// from waypoint 0. A miss changes nothing and returns false.
		Vector3 randomizedMovementTarget = new Vector3(0, 0, 0);
		
		float randomValue = UnityEngine.Random.Range(0, Mathf.PI * 2);
		randomizedMovementTarget.x = Mathf.Sin(randomValue);
		randomizedMovementTarget.z = Mathf.Cos(randomValue);
		
		randomizedMovementTarget *= 20;
		
		RaycastHit randomPointHit;
		int layerMask = 1 << LayerMask.NameToLayer("Ground");
		if (Physics.Raycast(myTransform.position + (randomizedMovementTarget + new Vector3(0, 50, 0)), -Vector3.up, out randomPointHit, 100, layerMask))
		{
			SetMovementTarget(randomPointHit.point);
			
			path = null;
			
			seeker.StartPath(myTransform.position, randomPointHit.point, MyCompleteFunction, -1);
			currentWaypoint = 0;
			isMoving = true;
			return true;
		}
		
		return false;
	}
	
	public void LateFlamerExplosion(bool useCharacterCemetary, float seconds)
	{
		StartCoroutine(WaitToExplode(seconds));
	}
	
	private IEnumerator WaitToExplode(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		Explosion();
	}
	
	//Public
	public void Explosion() 
	{
		// Area damage is centred on this soldier. The clip plays at the camera's position with
		// volume max × (1 − d²/D²) × effect volume, e.g. d=37.5 and D=75 give 0.75 × max.
		isExploded = true;
		
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null)
		{
			CountAreaDamage cad = features.transform.GetComponent<CountAreaDamage>();
			if (cad != null)
			{
				cad.AreaDamage(myTransform, null, explosionDamageRadius, explosionDamage, explosionDamageReductionDistance, explosionPhysicalForceForward, explosionPhysicalForceUp, false, CountAreaDamage.DamageType.FlamethrowerExplosion);
			}
		}
		
		//Plays a sound depending on the player distance and volume.
		AudioSource.PlayClipAtPoint(explosionClip, LevelStatics.myMainCamera.transform.position, fake3DAudioVolumeMaxAttack * (1 - (LevelStatics.myMainCamera.transform.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxAttack * fake3DAudioDistanceMaxAttack)) * GameSettings.audioEffectVolume);
		Transform explosionTransform = (Transform)Instantiate(explosionPrefab, myTransform.position + new Vector3(0, explosionYIncrease, 0), explosionPrefab.rotation);
		// Emission is switched on for the prefab root or, if the root has no emitter, for direct
		// children that have one.
		if (explosionTransform.particleEmitter != null)
		{
			explosionTransform.particleEmitter.emit = true;
		}
		else
		{
			int childCount = explosionTransform.GetChildCount();
			for (int i = 0; i < childCount; i++)
			{
				if (explosionTransform.GetChild(i).particleEmitter != null)
				{
					explosionTransform.GetChild(i).particleEmitter.emit = true;
				}
			}
		}
		
		// The explosion instance is not parented to the soldier, so it outlives this destroy.
		Destroy(myTransform.gameObject);
	}
}
