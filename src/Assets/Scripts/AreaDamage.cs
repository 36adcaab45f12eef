/*
 * Takes an explosive projectile from flight to detonation. Air-strike shells fly forward in
 * FixedUpdate until they drop to a target height, and tank shells just fly forward. Grenade-like
 * bodies detonate a set time after their first physics collision, or at once on a trigger hit.
 * Explosion is the common endpoint: it spawns the effect prefab, passes the damage figures to the
 * CountAreaDamage component on the object tagged "Features", shakes the camera and leaves a decal.
 * It then destroys the object or returns it to an enemy spotter for reuse, where ResetValues
 * clears the isExploded, isFirstCollision and related flags. Audio volume is rescaled every frame
 * by the global effect volume, optionally faded by distance to the listener.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Weapons/AreaDamage")]

public class AreaDamage : MonoBehaviour
{
	public bool shouldDestroy = true;
	/// <summary>
	/// Radius, damage, reduction distance and both force values are not used here; Explosion passes
	/// them unchanged to CountAreaDamage.AreaDamage.
	/// </summary>
	public float damageRadius = 4;
	public float damage = 10;
	public float damageReductionDistance = 4;
	public float explosionPhysicalForceForward = 2000;
	public float explosionPhysicalForceUp = 200;
	public float moveSpeed = 60;
	public bool isMoving;
	/// <summary>
	/// World height an air-strike shell flies down to; it explodes once it is no more than 0.3
	/// units above it.
	/// </summary>
	public float moveToYPosition;
	/// <summary>
	/// Fuse in seconds, counted from the first OnCollisionEnter rather than from spawning.
	/// </summary>
	public float waitTimeFromFirstCollision = 2;
	private bool isFirstCollision = true;
	
	private Transform myTransform;
	
	private Transform shooter;
	public Transform explosionPrefab;
	public Transform explosionNosandPrefab;
	/// <summary>
	/// Set by UseNoSandExplosion so that Start, if it runs afterwards, does not put the normal
	/// prefab back.
	/// </summary>
	private bool isMyExplosionPrefabSet;
	private Transform myExplosionPrefab;
	
	public AudioClip[] explosionAudioClips;
	
	public bool isExploded;
	public bool smallDamageForShooter = false;
	public bool setDragWhenCollision;
	public bool useTrigger = true;
	public float drag = 4;
	public CountAreaDamage.DamageType damageType;
	
	/// <summary>
	/// Filled once on the first collision and then reused, so characters spawned later are not
	/// warned.
	/// </summary>
	private CharacterEnemyNormal[] characterEnemyNormals;
	private CharacterCivilian[] characterCivilians;
	private bool isEnemiesSearched;
	
	// Fake 3D sound
	private Transform audioListener;
	public bool useFake3DAudio;
	public float fake3DAudioVolumeMax = 1;
	public float fake3DAudioDistanceMax = 75;      // Volume will be 0 when this distance between listener and object
	/// <summary>
	/// Inspector volume captured in Start; when fake 3D audio is off it is the base for each frame,
	/// so the global setting is never applied twice.
	/// </summary>
	private float myAudioOriginalVolume;
	
	private void Awake()
	{
		myTransform = transform;
	}

	private void Start()
	{
		// A spawner may call UseNoSandExplosion before Start runs; the flag keeps that choice.
		if (!isMyExplosionPrefabSet)
		{
			myExplosionPrefab = explosionPrefab;
		}
		// For Fake 3D sound
		if (LevelStatics.myMainCamera != null)
		{
			AudioListenerMaker audioListenerMaker = LevelStatics.myMainCamera.transform.GetComponent<AudioListenerMaker>();
			
			if (audioListenerMaker != null)
			{
				audioListener = audioListenerMaker.GetAudioListener();
			}
		}
		if (audio != null)
		{
			myAudioOriginalVolume = audio.volume;
			// Scaled after the original is saved, so Update can recompute from the unscaled value.
			audio.volume *= GameSettings.audioEffectVolume;
			audio.Play();
		}
	}
	
	public void ResetValues()
	{
		isFirstCollision = true;
		isExploded = false;
		smallDamageForShooter = false;
		isMoving = false;
	
	}
	
	private void Update()
	{
		if (useFake3DAudio)
		{
			if (audio != null && audioListener != null)
			{
				// Falls off with squared distance: with the default maximum of 75, a listener 37.5
				// units away gives 1 - 1406.25/5625 = 0.75 of the maximum volume.
				audio.volume = fake3DAudioVolumeMax * (1 - ((audioListener.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMax * fake3DAudioDistanceMax)));
				audio.volume *= GameSettings.audioEffectVolume;
			}
		}
		else if (audio != null)
		{
			audio.volume = myAudioOriginalVolume * GameSettings.audioEffectVolume;
		}
		
	}
	
	private void FixedUpdate()
	{
		if (isMoving)
		{
			// This script is for very high speed moving projectiles that use worldspace to move
			// Fly towards target till the target (y coord) is close enough and then explode
			if (damageType == CountAreaDamage.DamageType.EnemyAirStrike || damageType == CountAreaDamage.DamageType.SoldierAirStrike)
			{
				float yArea = myTransform.position.y - moveToYPosition;
				// Example: at y 10.2 aiming for y 10 the gap is 0.2, so the shell explodes this
				// step instead of moving.
				if (yArea > 0.3f)
				{
					// Translate defaults to local space, so the shell moves along its own facing.
					myTransform.Translate(Vector3.forward * Time.fixedDeltaTime * moveSpeed);
				}
				else
				{
					Explosion();				
				}
			}
			
			else if (isMoving && damageType == CountAreaDamage.DamageType.TankAmmo)
			{
				myTransform.Translate(Vector3.forward * Time.fixedDeltaTime * moveSpeed);
			}
		}
	}
	
	public void SetShooter(Transform t)
	{
		shooter = t;
	}
	
	public Transform GetShooter()
	{
		return shooter;
	}
	
	public void Explosion()
	{
		// Set first so a pending WaitToExplode coroutine will not detonate a second time.
		isExploded = true;
		isMoving = false;
		
		// The effect is spawned half a unit above the projectile.
		Transform myExplosion = (Transform)Instantiate(myExplosionPrefab, myTransform.position + new Vector3(0, 0.5f, 0), myExplosionPrefab.rotation);
		if (myExplosion.audio != null)
		{
			myExplosion.audio.volume *= GameSettings.audioEffectVolume;
			
			// A random clip from the list replaces the prefab's own clip; with an empty list the
			// prefab clip plays.
			if (explosionAudioClips != null && explosionAudioClips.Length > 0)
			{
				int clipIndex = Functions.GetRandomIndexFromArray(explosionAudioClips.Length);
				myExplosion.audio.clip = explosionAudioClips[clipIndex];
			}
			myExplosion.audio.Play();
		}
		// Only the root or its direct children are checked for legacy emitters; deeper children
		// are not switched on.
		if (myExplosion.particleEmitter != null)
		{
			myExplosion.particleEmitter.emit = true;
		}
		else
		{
			for (int i=0; i<myExplosion.childCount; i++)
			{
				if (myExplosion.GetChild(i).particleEmitter != null)
				{
					myExplosion.GetChild(i).particleEmitter.emit = true;
				}
			}
		}
		
		
		
		// Search for features for damage to objects
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null)
		{
			CountAreaDamage countAreaDamage = features.transform.GetComponent<CountAreaDamage>();
			if (countAreaDamage != null)
			{
				countAreaDamage.AreaDamage(myTransform, shooter, damageRadius, damage, damageReductionDistance, explosionPhysicalForceForward, explosionPhysicalForceUp, smallDamageForShooter, damageType);
			}
		
			// In the "boot_camp" level, a shell from a shooter whose parent is tagged "Tank"
			// switches on the SoldierMove and SoldierShoot components on the Features object.
			if (shooter != null && shooter.parent != null && shooter.parent.tag == "Tank" && Application.loadedLevelName == "boot_camp")
			{
				SoldierMove soldierMove = features.GetComponent<SoldierMove>();
						
				if (soldierMove != null)
				{
				soldierMove.useSoldierMove = true;
				}
			
				SoldierShoot soldierShoot = features.GetComponent<SoldierShoot>();
				if (soldierShoot != null)
				{
				soldierShoot.useSoldierShoot = true;
				}
			}
		}
		
		// Add camera shake
		LevelStatics.myMainCamera.transform.GetComponent<CameraFollowTarget>().Shake();
		
		// Add decal to background
		DecalSystem decals = LevelStatics.myMainCamera.GetComponent<DecalSystem>();
		decals.AddDecal(DecalSystem.DecalType.Grenade, transform.position);
		
		// A shell that is kept and belongs to a CharacterEnemySpotter goes back to that spotter's
		// storage to be fired again.
		if (shouldDestroy)
		{
			// Kill smoke but leave some continuing
			Transform smoke = myTransform.FindChild( "smoke" );
			if (smoke != null)
			{
				// Unparenting keeps the smoke alive after the projectile is destroyed; it stops
				// emitting and is left to the added ExplosionDestroy component.
				smoke.parent = null;
				smoke.particleSystem.loop = false;
				smoke.particleSystem.Stop();
				smoke.gameObject.AddComponent("ExplosionDestroy");
			}
			
			Destroy(myTransform.gameObject);
		}
		// Enemy shooter will reset by its own
		else if (shooter != null && shooter.GetComponent<CharacterEnemySpotter>() != null)
		{
			shooter.GetComponent<CharacterEnemySpotter>().SetArtilleryAmmosToStorage(myTransform);
		}
		else
		{
			Destroy(myTransform.gameObject);
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (useTrigger)
		{
			// No sand explosion when hit to objects
			if (other.gameObject.layer != 13 && other.gameObject.layer != 15)
			{
				UseNoSandExplosion();
			}
				
			// Contact with the shooter's own layer is ignored so the shell does not explode at its
			// source. Unity's object-to-bool test treats a destroyed shooter as missing, so the
			// shell then explodes on any trigger.
			if (shooter && shooter.gameObject.layer != other.gameObject.layer)
			{
				Explosion();
			}
	
			if (!shooter)
			{
				Explosion();
			}			
		}
	}
	/// <summary>
	/// After the delay, stops the legacy emitters on the transform or its direct children and
	/// destroys it; a transform already gone is skipped.
	/// </summary>
	IEnumerator WaitToDestroy(float seconds, Transform someTransform)
    {
		yield return new WaitForSeconds(seconds);
		
		if (someTransform != null)
	   {
		if (someTransform.particleEmitter != null)
		{
			someTransform.particleEmitter.emit = false;
		}
		else
		{
			int childCount = someTransform.GetChildCount();
			for (int i=0; i<childCount; i++)
			{
				if (someTransform.GetChild(i).particleEmitter != null)
				{
					someTransform.GetChild(i).particleEmitter.emit = false;
				}
			}
		}
		
		GameObject.Destroy(someTransform.gameObject);
	   }
	}
	
	void OnCollisionEnter(Collision Other)
	{
		// Every collision warns each cached enemy and civilian, passing the projectile and its
		// current position. Tagged objects lacking the component leave null entries, which are
		// skipped.
		if (!isEnemiesSearched)
		{
			isEnemiesSearched = true;
			GameObject [] enemyNormals = GameObject.FindGameObjectsWithTag("Enemy");
			characterEnemyNormals = new CharacterEnemyNormal[enemyNormals.Length];
			for (int i=0; i<enemyNormals.Length; i++)
			{
				characterEnemyNormals[i] = enemyNormals[i].GetComponent<CharacterEnemyNormal>();
			}
			
			GameObject [] civilians = GameObject.FindGameObjectsWithTag("Civilian");
			characterCivilians = new CharacterCivilian[civilians.Length];
			for (int i=0; i<civilians.Length; i++)
			{
				characterCivilians[i] = civilians[i].GetComponent<CharacterCivilian>();
			}
		}
		for (int i=0; i<characterEnemyNormals.Length; i++)
		{
			if (characterEnemyNormals[i] != null)
			{
				characterEnemyNormals[i].WatchOutGrenade(myTransform, myTransform.position);
			}
		}
		
		for (int i=0; i<characterCivilians.Length; i++)
		{
			if (characterCivilians[i] != null)
			{
				characterCivilians[i].WatchOutGrenade(myTransform, myTransform.position);
			}
		}
		
		// Only the first contact sets drag and starts the fuse; later bounces only repeat the
		// warnings.
		if (isFirstCollision)
		{
			isFirstCollision = false;
			if (setDragWhenCollision)
			{
				myTransform.rigidbody.drag = drag;
			}
			
			StartCoroutine(WaitToExplode(waitTimeFromFirstCollision));
		}
		
	}
	
	private IEnumerator WaitToExplode(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		// A trigger hit may already have exploded the projectile during the wait.
		if (!isExploded)
		{
			Explosion();	
		}
	}
	
	public void UseNoSandExplosion()
	{
		isMyExplosionPrefabSet = true;
		myExplosionPrefab = explosionNosandPrefab;
	}
	
	/// <summary>
	/// Leaves isMyExplosionPrefabSet as it is.
	/// </summary>
	public void UseNormalExplosion()
	{
		myExplosionPrefab = explosionPrefab;
	}
}
