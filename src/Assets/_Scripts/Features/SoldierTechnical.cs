/*
 * Drives a player-side armed vehicle built on VehicleMove: it aims a turret at a target, fires
 * bursts of shots, takes damage and spawns grenades or bazooka rockets on request. Awake grants
 * level-specific temporary items and scales audio. Start caches the model's turret, gun and barrel
 * nodes, fills a shuffle bag of spread angles and wires up shell particles, the health bar, shared
 * feature components and the camo texture. While isShooting is set, FixedUpdate turns the turret
 * toward shootingTarget and calls Shoot each time it is aligned and the cooldown has expired,
 * until shootCount reaches zero. Callers set the target, shot count and cooldown through the
 * setters before raising isShooting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("Troopers/Soldier/SoldierTechnical")]
public class SoldierTechnical : VehicleMove
{
	/// <summary>
	/// Raised by other code to start a burst; FixedUpdate, RotateTurret and Shoot clear it when the
	/// burst ends or the target or barrel is gone.
	/// </summary>
	public bool isShooting = false;							//Shooting or not
	protected bool isTurretRotating = false;					//Do turret rotating or not
	
	public SoldierVehicleType soldierVehicleType;
	public Transform ammoPrefab; 								//Missle Prefab
	public float ammoSpeed = 70f; 								//Missle Move Speed
	/// <summary>
	/// Decremented once per Shoot call, and the burst stops when it reaches zero; it is refilled
	/// only in Start and by SetShootCount.
	/// </summary>
	private int shootCount; 								//Missle count in one fire (for tech type)
	public int maxShootCount = 5; 								//Max mayssle count in one fire (for tech type)
	/// <summary>
	/// Copied into shootingCooldownCounter after every shot, so it is the gap between consecutive
	/// shots in a burst. With the defaults of 5 seconds and 5 shots, a burst lasts about 20 seconds
	/// after the first shot.
	/// </summary>
	public float shootingCooldown = 5f;				//Time for shooting again (for tech type)
	public float shootRoundCooldown = 1.5f;			//Round between shoots (for tech type)
	private float shootingCooldownCounter;				//Cooldown counter
	/// <summary>
	/// Firing is held back while this is positive, and it only counts down while isShooting is
	/// true.
	/// </summary>
	private float shootRoundCooldownCounter;				//Round Cooldown counter
	public float shootingShuffleAngle = 7f;						//Missle shoot open angle (for tech type)
	/// <summary>
	/// RotateTurret stops turning once the turret is within this angle. FixedUpdate separately
	/// allows firing at 15 degrees or less.
	/// </summary>
	public float shootingAcceptableAngle = 15f;					//Max shooting angle
	public float ammoLifeTime = 2f;								//Missle lifetime if dont get any collider
	/// <summary>
	/// Supplies the random yaw offset that Shoot applies to the barrel for each shot.
	/// </summary>
	private ShuffleBag shootingShuffleBag; 						//shoot shuffle bag (Random)
	public AudioClip[] shootAudioClips;
	
	public BulletHit.BulletShellType bulletShellType;
	public bool canUseBulletShells = true;	
	/// <summary>
	/// Holds a clone parented to the gun node. It is null when the gun node is missing, so Shoot
	/// skips it.
	/// </summary>
	private GameObject bulletShellParticle;						//Bullet shell hit ground for model
	
	public float rotateSpeed = 1f;						//Turret rotate speed
	
	public float muzzleFlameTime = 0.2f;				//Minigun muzzle flame time
	/// <summary>
	/// Flame hits lower the multiplier at most once per 1.5 seconds, measured from this time.
	/// </summary>
	private float lastFlameDamageTime;					//Time of last flame damage
	
	private Transform gun;								//Model turret paret node
	private Transform turret;							//Model turret node
	
	/// <summary>
	/// Found only when the object is named SoldierBoat and null otherwise. Every use is guarded by
	/// the same name check.
	/// </summary>
	private Transform turret1;							//For boat
	private Transform turret2;							//For boat
	
	private Transform barrel;							//Model barrel node for all
	private Transform barrel1;							//For boat
	private Transform barrel2;							//For boat
	
	private Transform muzzleFlame;						//Model muzzle flame node
	public bool canHitWounded;							//Wounded avaible for hit
	public GameObject destroyedVehicle;									//Burned destroyed prefab
	
	private SoldierShoot soldierShoot;							//Soldier shoot
	private BulletStorage bulletStorage;
	
	private float barrelAudioOriginalVolume;
	private float myAudioOriginalVolume;
	
	//For pre shooting
	private bool usePreShooting = false;							//For boat shooting
	/// <summary>
	/// Target distance is clamped to this 30 to 60 range before it is turned into a 0..1 lead
	/// factor.
	/// </summary>
	private float preShootingCorrectionMinDistance = 30f;							//Shooting correction pre shoot min distance
	private float preShootingCorrectionMaxDistance = 60f;							//Shooting correction pre shoot max distance
	private float preShootingMinCorrectionFactorVehicle = 0.5f;						//Shooting correction pre shoot factor min for vehicle
	private float preShootingMaxCorrectionFactorVehicle = 1f;						//Shooting correction pre shoot factor max for vehicle
	private float preShootingMinCorrectionFactorCharacter = 0.2f;						//Shooting correction pre shoot factor min for character
	private float preShootingMaxCorrectionFactorCharacter = 1f;						//Shooting correction pre shoot factor max for character
	/// <summary>
	/// The angle between the target's heading and the barrel is clamped to 20..120 degrees, and
	/// smaller angles get more lead.
	/// </summary>
	private float preShootingCorrectionMinAngle = 20f;							//Shooting correction pre shoot min angle (get correction factor)
	private float preShootingCorrectionMaxAngle = 120f;							//Shooting correction pre shoot max angle (get correction factor)
	private float preShootingMinCorrection = 12f;							//Shooting correction pre shoot min angle (get correction vector for single)
	private float preShootingMaxCorrection = 20f;							//Shooting correction pre shoot max angle (get correction vector for single)
	private float preShootingDistance;							//Shooting correction pre shoot distance (temp)
	private float preShootingCorrectionFactor;					//Shooting correction pre shoot factor (temp)
	private float preShootingAngle;								//Shooting correction pre shoot angle (temp)
	private float preShootingCorrection;							//Shooting correction pre shoot correction (temp)
		
	/// <summary>
	/// Calls base.Awake first, then calls PlayerInventory.AddAmount for the grenade, bazooka and
	/// air strike temporary items with counts chosen by the level number. Levels without a case use
	/// the default counts.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake();

		GameObject settingsGO = GameObject.FindGameObjectWithTag("Settings");
		if (settingsGO != null)
		{
			LevelSettings ls = settingsGO.GetComponent<LevelSettings>();
			if (ls != null)
			{
				switch(ls.levelNumber)
				{
					case 4:
						PlayerInventory.AddAmount(ItemBase.ItemName.Grenade_Temp, 2);
						PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp, 0);
						PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike_Temp, 0);
					break;	
					case 12:
						PlayerInventory.AddAmount(ItemBase.ItemName.Grenade_Temp, 7);
						PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp, 7);
						PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike_Temp, 0);
					break;	
					case 29:
						usePreShooting = true;
						PlayerInventory.AddAmount(ItemBase.ItemName.Grenade_Temp, 0);
						PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp, 2);
						PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike_Temp, 0);
					break;	
					default:
						PlayerInventory.AddAmount(ItemBase.ItemName.Grenade_Temp, 0);
						PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp, 0);
						PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike_Temp, 0);
					break;					
				}
			}
		}
		
		// The unscaled volume is stored so that Update can rescale it from the original each frame
		// instead of compounding the scaling.
		if (audio != null) 
		{
			myAudioOriginalVolume = audio.volume;
			audio.volume *= GameSettings.audioEffectVolume;
		}	
	}		
	
	// Use this for initialization
	protected override void Start ()
	{		
		// Runs the base setup before caching model nodes, because myTransform is read immediately
		// afterward.
		base.Start();
		
		//Prepare missle count
		shootCount = maxShootCount;
		
		//Bag
		shootingShuffleBag = new ShuffleBag();		
		// The bag is mirrored around zero with weights 20, 12, 9, 6 and 3. If the second argument
		// is a copy count, that gives 100 entries in which 0 makes up 40. With a shuffle angle of
		// 7, the offsets are ±1.75, ±2.33, ±3.5 and ±7 degrees, so small deviations dominate.
		if (shootingShuffleAngle != 0)
		{
			shootingShuffleBag.Add(0f, 20);
			shootingShuffleBag.Add(shootingShuffleAngle/4f, 12);
			shootingShuffleBag.Add(shootingShuffleAngle/3f, 9);
			shootingShuffleBag.Add(shootingShuffleAngle/2f, 6);
			shootingShuffleBag.Add(shootingShuffleAngle, 3);
					
			shootingShuffleBag.Add(0f, 20);
			shootingShuffleBag.Add(-shootingShuffleAngle/4f, 12);
			shootingShuffleBag.Add(-shootingShuffleAngle/3f, 9);
			shootingShuffleBag.Add(-shootingShuffleAngle/2f, 6);
			shootingShuffleBag.Add(-shootingShuffleAngle, 3);
		}		
		
		//Path for search model parts
		gun = myTransform.Find("humvee/humvee_turret/humvee_gun");
		turret = myTransform.Find("humvee/humvee_turret");
		barrel = myTransform.Find("humvee/humvee_turret/humvee_gun/barrel");
		// Only the boat model has the two extra turrets and barrels.
		if (name.Equals("SoldierBoat"))
		{
			turret1 = myTransform.Find("humvee/humvee_turret1");
			turret2 = myTransform.Find("humvee/humvee_turret2");
			barrel1 = myTransform.Find("humvee/humvee_turret1/humvee_gun/barrel");
			barrel2 = myTransform.Find("humvee/humvee_turret2/humvee_gun/barrel");
		}
			
		// The barrel's AudioSource is the one Shoot plays through, and its base volume is
		// remembered for rescaling.
		if (barrel != null)
		{
			//Set barrel audio
			if (barrel.audio != null)
			{
				barrelAudioOriginalVolume = barrel.audio.volume;
				barrel.audio.volume *= GameSettings.audioEffectVolume;
			}
		
			//Prepare muzzle flame for minigun
			muzzleFlame = barrel.Find("particle_shoot");
		}
		
		//Bullet shell for technical model
		if (canUseBulletShells && !GameSettings.IsLowiPhoneGeneration())
		{
			// A clone is created only if the prefab has a particle system. It sits 0.2 units to
			// the vehicle's right and 0.5 units in front of the gun and faces out toward the gun's
			// right side, so the casings fly sideways.
			bulletShellParticle = GameSettings.GetBulletShell(bulletShellType);
			if (bulletShellParticle != null && bulletShellParticle.transform.particleSystem != null)
			{
				bulletShellParticle = Instantiate(bulletShellParticle, Vector3.zero, bulletShellParticle.transform.rotation) as GameObject;
				Transform turretGun = myTransform.FindChild("humvee/humvee_turret/humvee_gun");
				if (turretGun != null)
				{
					bulletShellParticle.transform.parent = turretGun;
					bulletShellParticle.transform.position = turretGun.position+myTransform.right*0.2f+turretGun.forward*0.5f;
					bulletShellParticle.transform.LookAt(turretGun.position+turretGun.right*2+turretGun.forward*0.5f);
				}
				else 
				{
					// Clearing the field makes Shoot skip shell effects for a model without a gun
					// node.
					bulletShellParticle = null;
				}
			}
		}

		//Prepare health bar and set first config
		Transform hbp = myTransform.Find("HealthBarPosition");
		if (hbp != null)
		{
			// Left null when the HealthBarPosition node is missing, and every health bar call
			// checks for that.
			healthBar = hbp.GetComponent<HealthBar>();
		}
	
		//Features
		GameObject featuresGO = GameObject.FindGameObjectWithTag("Features");
		if (featuresGO != null)
		{
			// SoldierShoot supplies the grenade and bazooka prefabs, and BulletStorage supplies
			// pooled humvee bullets. Both are used later without null checks.
			soldierShoot = featuresGO.GetComponent<SoldierShoot>();	
			bulletStorage = featuresGO.GetComponent<BulletStorage>();
		}
		// The same texture swap runs for the gunner on the main turret and on each of the two boat
		// turrets. A missing path skips that block. Only materials whose names contain
		// soldier_final get the camo texture.
		Transform bbbb = myTransform.FindChild("humvee/humvee_turret/soldier/Cylinder002");
		if (bbbb!=null)
		{			
			for(int i=0; i<bbbb.renderer.materials.Length; i++)
			{
				if (bbbb.renderer.materials[i].name.Contains("soldier_final"))
				{
					bbbb.renderer.materials[i].SetTexture("_MainTex",  ((Texture2D)Resources.Load (GameSettings.camoTextureName, typeof(Texture2D))));
				}
			}
		}
		bbbb = myTransform.FindChild("humvee/humvee_turret1/soldier/Cylinder002");
		if (bbbb!=null)
		{			
			for(int i=0; i<bbbb.renderer.materials.Length; i++)
			{
				if (bbbb.renderer.materials[i].name.Contains("soldier_final"))
				{
					bbbb.renderer.materials[i].SetTexture("_MainTex",  ((Texture2D)Resources.Load (GameSettings.camoTextureName, typeof(Texture2D))));
				}
			}
		}		
		bbbb = myTransform.FindChild("humvee/humvee_turret2/soldier/Cylinder002");
		if (bbbb!=null)
		{			
			for(int i=0; i<bbbb.renderer.materials.Length; i++)
			{
				if (bbbb.renderer.materials[i].name.Contains("soldier_final"))
				{
					bbbb.renderer.materials[i].SetTexture("_MainTex",  ((Texture2D)Resources.Load (GameSettings.camoTextureName, typeof(Texture2D))));
				}
			}
		}		
	}	
	
	/// <summary>
	/// Reapplying the volume every frame makes changes to GameSettings.audioEffectVolume take
	/// effect while the vehicle is running.
	/// </summary>
	protected override void Update () 
	{			
		if (audio != null) 
		{
			audio.volume = myAudioOriginalVolume * GameSettings.audioEffectVolume;
		}
	
		base.Update();
	}	

	protected override void FixedUpdate () 
	{
		base.FixedUpdate();
		
		// While the level is not running or the game is paused, aiming, firing and the cooldown
		// all freeze.
		if (LevelStatics.isLevelGameOn && !PauseGame.IsPaused())
		{		
			//Turn
			if (isShooting)
			{
				bool canShoot = false;
				// RotateTurret returns 999 when there is no target, so the 15-degree check below
				// fails.
				float turretAngle = RotateTurret();		//rotate
				// Once the turret is within 15 degrees, it snaps exactly onto the target instead
				// of finishing the lerp.
				if (turretAngle <= 15f && shootingTarget != null)		//check request angle
				{
					canShoot = true;
					Vector3 lookAt = shootingTarget.position;
					// The gun is pitched toward the target only when the target is more than 23.5
					// units away (552.25 is 23.5 squared), and never on the object named TankTest.
					if (!name.Equals("TankTest")) 
					{
						if ((shootingTarget.position-gun.position).sqrMagnitude > 552.25f)
						{
							gun.LookAt(lookAt);
						}
					}
					lookAt = shootingTarget.position;
					// Flattening the look point to the turret's height keeps the turret turning
					// only around the vertical axis.
					lookAt.y = turret.position.y;
					turret.LookAt(lookAt);
					if (name.Equals("SoldierBoat"))
					{
						turret1.rotation = turret.rotation;
						turret2.rotation = turret.rotation;
					}
				}
				// Both the round counter and the shot cooldown have to be spent before a shot is
				// fired.
				if (shootRoundCooldownCounter <= 0) 
				{
					if (canShoot && shootingCooldownCounter <= 0)
					{					
						shootingCooldownCounter = shootingCooldown;
						Shoot();
						// When the last shot of the burst has been fired, firing stops until other
						// code refills shootCount and raises isShooting again.
						if (shootCount <= 0)
						{ 
							shootRoundCooldownCounter = 0;
							isShooting = false;
						}
					}
				}
				else
				{
					shootRoundCooldownCounter -= Time.deltaTime;
				}			
			}
			
			//Cooldown
			shootingCooldownCounter -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Returns the yaw angle between the turret and the target, measured before this step's
	/// rotation. Above the acceptable angle, it lerps by (1 - angle/180) * rotateSpeed. For
	/// example, at 90 degrees with speed 1 the turret covers half the gap in this step, and at 170
	/// degrees only about 6 percent, so large turns start slowly.
	/// </summary>
	private float RotateTurret ()
	{
		if (shootingTarget != null)
		{		
			Vector3 targetPos = shootingTarget.position;
			Vector3 cachedPos = turret.position;
			targetPos.y = cachedPos.y;
			Quaternion lookRotation = Quaternion.LookRotation (targetPos - cachedPos);
			float angle = Quaternion.Angle (turret.rotation, lookRotation);
			
			if (angle >= shootingAcceptableAngle)
			{
				isTurretRotating = true;	
				float tFactor = 1-(angle/180f);
				turret.rotation = Quaternion.Lerp (turret.rotation, lookRotation, tFactor*rotateSpeed);
				if (name.Equals("SoldierBoat"))
				{
					turret1.rotation = turret.rotation;
					turret2.rotation = turret.rotation;
				}
			}
			else 
			{
				isTurretRotating = false;				
			}
		
			return angle;
		}
		else
		{
			// A lost target also ends the burst.
			isTurretRotating = false;
			isShooting = false;
		}
		
		return 999.0f;
	}
	
	/// <summary>
	/// Measures the same flat yaw difference as RotateTurret without rotating anything. It returns
	/// -999 when there is no target.
	/// </summary>
	private float CountRotateAngle ()
	{
		float angle = -999f;
		if (shootingTarget != null)
		{
			Vector3 targetPos = shootingTarget.position;
			Vector3 cachedPos = turret.position;
			targetPos.y = cachedPos.y;
			Quaternion lookRotation = Quaternion.LookRotation (targetPos - cachedPos);
			angle = Quaternion.Angle (turret.rotation, lookRotation);
		}
		return angle;
	}
	
	/// <summary>
	/// Aims the barrel at the target, adds a random yaw spread, spawns the projectile for the
	/// vehicle type, then restores the barrel's aim and plays the effects. Each call uses one shot
	/// from shootCount.
	/// </summary>
	private void Shoot ()
	{
		if (shootingTarget != null && barrel != null)
		{
			//Prepare shooting varaibles
			Vector3 shootingTargetPoint = shootingTarget.position;
			
			//Use pre shooting (when shoot into active vehicles we shoot with correction into target forward direction)
			if (usePreShooting)
			{
				// A train container leads along its own heading. An enemy on a train, whose
				// grandparent is tagged TrainParent, leads along its parent's heading.
				if (shootingTarget.CompareTag("TrainContainer"))
				{
					shootingTargetPoint += GetPreShootingCorrectionVector(shootingTarget, preShootingMinCorrectionFactorVehicle, preShootingMaxCorrectionFactorCharacter);					
				}
				else if (shootingTarget.CompareTag("Enemy") && (shootingTarget.parent != null) && (shootingTarget.parent.parent != null) && (shootingTarget.parent.parent.CompareTag("TrainParent")))
				{
					shootingTargetPoint += GetPreShootingCorrectionVector(shootingTarget.parent, preShootingMinCorrectionFactorCharacter, preShootingMaxCorrectionFactorCharacter);					
				}
			}
			
			//Y compensation
			if (shootingTarget.collider != null)
			{
				shootingTargetPoint .y += shootingTarget.collider.bounds.size.y*0.5f;			
			}
			else 
			{
				shootingTargetPoint .y += 1;	
			}
			
			//Set gun direction
			barrel.LookAt(shootingTargetPoint);
				
			//Get angle
			float angle = shootingShuffleBag.Next();
			Debug.Log(angle);
			// The spread is applied as a yaw on the barrel, so the spawned projectile inherits it
			// through barrel.rotation.
			barrel.Rotate(new Vector3(0, angle, 0));
				
			//Create ammo and set direction and turret move path
			if (soldierVehicleType == SoldierVehicleType.SoldierHumveeType)
			{
				Transform bullet = bulletStorage.GetBullet(BulletStorage.BulletShooterType.SoldierHumvee);
				bullet.position = barrel.transform.position;
				bullet.rotation = barrel.transform.rotation;
				BulletHit bulletHit = bullet.GetComponent<BulletHit>();
				if (bulletHit != null)
				{
					if (canHitWounded)
					{
						bulletHit.canHitWounded = true;
					}
					bulletHit.shooter = myTransform;
					bulletHit.isMoving = true;
					bulletHit.shooter = myTransform;
					bulletHit.speed = ammoSpeed;
					bulletHit.SetBulletToStorageWait(ammoLifeTime);
					bulletHit.ActivateBulletTrail();
				}	
				if (name.Equals("SoldierBoat"))
				{
					bullet = bulletStorage.GetBullet(BulletStorage.BulletShooterType.SoldierHumvee);
					bullet.position = barrel1.position;
					bullet.rotation = barrel.rotation;
					bulletHit = bullet.GetComponent<BulletHit>();
					if (bulletHit != null)
					{
						if (canHitWounded)
						{
							bulletHit.canHitWounded = true;
						}
						bulletHit.shooter = myTransform;
						bulletHit.isMoving = true;
						bulletHit.shooter = myTransform;
						bulletHit.speed = ammoSpeed;
						bulletHit.SetBulletToStorageWait(ammoLifeTime);
						bulletHit.ActivateBulletTrail();
					}
					
					bullet = bulletStorage.GetBullet(BulletStorage.BulletShooterType.SoldierHumvee);
					bullet.position = barrel2.position;
					bullet.rotation = barrel.rotation;
					bulletHit = bullet.GetComponent<BulletHit>();
					if (bulletHit != null)
					{
						if (canHitWounded)
						{
							bulletHit.canHitWounded = true;
						}
						bulletHit.shooter = myTransform;
						bulletHit.isMoving = true;
						bulletHit.shooter = myTransform;
						bulletHit.speed = ammoSpeed;
						bulletHit.SetBulletToStorageWait(ammoLifeTime);
						bulletHit.ActivateBulletTrail();
					}
				}			
			}
			else if (soldierVehicleType == SoldierVehicleType.SoldierHelicopterType)
			{
				Transform newLandMinePrefabTransform = (Transform)Instantiate(soldierShoot.bazookaPrefab);
				newLandMinePrefabTransform.position = barrel.transform.position;
				newLandMinePrefabTransform.rotation = barrel.transform.rotation;
				AreaDamage areaDamage = newLandMinePrefabTransform.GetComponent<AreaDamage>();
				if (areaDamage != null)
				{
					areaDamage.damage = 500f;
				}
				Rigidbody friendlyMissileRigidbody = newLandMinePrefabTransform.GetComponent<Rigidbody>();
				if (friendlyMissileRigidbody != null)
				{
					friendlyMissileRigidbody.AddRelativeForce(Vector3.forward*soldierShoot.bazookaRelativeForce);
				}
				newLandMinePrefabTransform.GetComponent<AreaDamage>().SetShooter(myTransform);
				Destroy(newLandMinePrefabTransform.gameObject, soldierShoot.bazookaExplosionTime);							
			}
			else if (soldierVehicleType == SoldierVehicleType.SoldierTankType)
			{
				GameObject missile = Instantiate(ammoPrefab.gameObject, barrel.position, barrel.rotation) as GameObject;
				AreaDamage missleAreaDamage = missile.GetComponent<AreaDamage>();
				if(missleAreaDamage != null)
				{
					missleAreaDamage.SetShooter(myTransform);
					missleAreaDamage.isMoving = true;
					missleAreaDamage.moveSpeed = ammoSpeed;
					missleAreaDamage.moveToYPosition = shootingTarget.position.y;
				}
			}
			
			//Rotate barrel
			barrel.Rotate(new Vector3(0, -angle, 0));		
					
			//Prepare shooting variables			
			canHitWounded = false;	
			shootCount --;
			
			//Audio
			if (shootAudioClips!=null && shootAudioClips.Length > 0)
			{
				int rnd = Functions.GetRandomIndexFromArray(shootAudioClips.Length);
				barrel.audio.clip = shootAudioClips[rnd];
			}
			barrel.audio.volume = barrelAudioOriginalVolume * GameSettings.audioEffectVolume;
			barrel.audio.PlayOneShot(barrel.audio.clip, barrel.audio.volume);
		
			//Bullet shell
			if (canUseBulletShells && bulletShellParticle != null)
			{
				bulletShellParticle.transform.particleSystem.Play();
			}
				
			//Model
			if (muzzleFlame != null)
			{
				// The flame emits for muzzleFlameTime seconds, after which WaitToSetMuzzleEmit
				// turns it off.
				muzzleFlame.particleEmitter.emit = true;			
				StartCoroutine(WaitToSetMuzzleEmit(muzzleFlameTime));
			}
		}
		else 
		{
			isShooting = false;
		}
	}
	
	//Pre Shooting
	private Vector3 GetPreShootingCorrectionVector (Transform target, float minCorrection, float maxCorrection)
	{
		//Distance
		preShootingDistance = Vector3.Distance(myTransform.position, target.position);
		if (preShootingDistance < preShootingCorrectionMinDistance)
			preShootingDistance = preShootingCorrectionMinDistance;
		else if (preShootingDistance > preShootingCorrectionMaxDistance)
			preShootingDistance = preShootingCorrectionMaxDistance;	
		preShootingCorrectionFactor = (preShootingDistance-preShootingCorrectionMinDistance)/(preShootingCorrectionMaxDistance-preShootingCorrectionMinDistance);
		
		//Factor
		preShootingCorrectionFactor = Mathf.Lerp(minCorrection, maxCorrection, preShootingCorrectionFactor);
		
		//Angle
		preShootingAngle = Vector3.Angle(target.forward, barrel.forward);
		if (preShootingAngle < preShootingCorrectionMinAngle)
			preShootingAngle = preShootingCorrectionMinAngle;
		else if (preShootingAngle > preShootingCorrectionMaxAngle)
			preShootingAngle = preShootingCorrectionMaxAngle;		
		preShootingCorrection = 1 - (preShootingAngle-preShootingCorrectionMinAngle)/(preShootingCorrectionMaxAngle-preShootingCorrectionMinAngle);
		preShootingCorrection = Mathf.Lerp(preShootingMinCorrection, preShootingMaxCorrection, preShootingCorrection);

		//Result
		return target.forward*preShootingCorrection*preShootingCorrectionFactor;
	}
	
	/// <summary>
	/// Refills the burst. FixedUpdate fires until this count is used up.
	/// </summary>
	public void SetShootCount (int val)
	{
		shootCount = val;
	}

	public void SetShootingTarget (Transform target)
	{
		shootingTarget = target;
	}
	
	/// <summary>
	/// Setting a positive value delays the next shot, and setting 0 or less lets it fire as soon as
	/// the turret is aligned.
	/// </summary>
	public void SetShootingCooldownCounter (float val)
	{
		shootingCooldownCounter = val;
	}	
	
	private IEnumerator WaitToSetMuzzleEmit (float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		if (muzzleFlame != null)
		{
			muzzleFlame.particleEmitter.emit = false;	
		}
	}
	
	public void ShowHealthBar ()
	{
		if (healthBar != null)
		{
			healthBar.ShowHealthBar();
			// The fill is hitPoints divided by the original hit points, so 1 is full health.
			healthBar.UpdateHealthBar(hitPoints/GetOriginalHitPoints());
		}
	}
	
	public void HideHealthBarImmediately ()
	{
		if (healthBar != null)
		{
			healthBar.HideHealthBarImmediately();
		}
	}	
	
	/// <summary>
	/// Applies damage, reduces the score multiplier and handles death. A hit that would leave 0.5
	/// HP or less is clamped to 0.5 and opens the continue prompt when a LevelEnd exists and no
	/// fail was forced, and the vehicle survives. For example, with 10 HP a 12-point hit leaves 0.5
	/// HP and shows the prompt. After SetGotoFail, the next such hit subtracts from 0.5 and
	/// destroys the vehicle.
	/// </summary>
	public void HitVehicle (float hitForce, Transform enemyTarget, CountAreaDamage.DamageType damageType)
	{
		if (isNoDemage)
			return;
			
		if (hitPoints > 0)
		{
			HitBlink();
		}
		
		if (hitPoints-hitForce <= 0.5f)
		{
			hitPoints = 0.5f;
		
			GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
			if (levelEnd != null && !isSelectFail)
			{
				levelEnd.GetComponent<LevelEndCheck>().ShowContinue(LevelEndCheck.FailType.FailType_TechnicalDestory);
				return;
			}
		}
		
		hitPoints -= hitForce;
	
		if (damageType == CountAreaDamage.DamageType.Flamethrower || damageType == CountAreaDamage.DamageType.Flame)
		{
			// Flame damage can arrive in rapid ticks, so the multiplier penalty is applied at most
			// once every 1.5 seconds.
			if (Time.time-lastFlameDamageTime > 1.5f)
			{
				lastFlameDamageTime = Time.time;
				LevelStatics.DecreaseMultiplierPoints(GameSettings.flamerMultiplierPointsDecrease);
			}
		}
		else
		{
			LevelStatics.DecreaseMultiplierPoints(GameSettings.enemyMultiplierPointsDecrease);
		}
		
		if(healthBar != null)
		{
			if(hitPoints <= 0)
			{
				healthBar.DeathHealthBar();
				healthBar.UpdateHealthBar(hitPoints/GetOriginalHitPoints());
			}
			else
			{
				healthBar.ShowHealthBar();
				healthBar.UpdateHealthBar(hitPoints/GetOriginalHitPoints());
			}
		}
		
	
		// isDead makes the death sequence run only once, even if further hits arrive before
		// Destroy takes effect.
		if (hitPoints <= 0 && !isDead)
		{
			isDead = true;
			// Clearing the tag drops the vehicle from tag-based lookups during the rest of this
			// frame.
			myTransform.tag = "Untagged";
			
			// Logs the grid cell of the death in an analytics event named after the level. This
			// needs objects tagged Features (with a Map) and Settings.
			string strPos = GameObject.FindGameObjectWithTag("Features").GetComponent<Map>().PositionToGridString(myTransform.position);
			Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        	eventParameters.Add("SOLDIER_DIE_POSITION", strPos);  
			FlurryAgent.LogEventWithParameters("Level_"+GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelNumber+"_GamePlay", eventParameters);
			
			LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Soldier), myTransform.position, 8f, CommandPoints.CommandPointsType.Soldier);
			
			Transform soldierTransform = myTransform.FindChild("humvee/humvee_turret/soldier");
			if (soldierTransform != null)
			{
				SoldierStatics soldierStatics = soldierTransform.GetComponent<SoldierStatics>();
				if (soldierStatics != null)
				{
					// Removes the turret gunner from the active soldier roster by its id.
					SoldierStorage.KillActiveSoldier(soldierStatics.GetID());	
				}
			}
			
			if (destroyedVehicle != null)
			{
				GameObject dV = Instantiate(destroyedVehicle, myTransform.position, myTransform.rotation) as GameObject;
				if (dV != null)
				{
					Transform dVhv = dV.transform.Find("humvee/humvee_turret");
					if (dVhv != null)
					{
						// The wreck's turret is turned to match the live turret, so the
						// destruction looks continuous.
						dVhv.rotation = turret.rotation;
					}
				}
			}
			
			Destroy(myTransform.gameObject);	
		}
	}
	
	/// <summary>
	/// Spawns a grenade 12 units above the start position and lobs it toward a point raised above
	/// the target by the capped distance. The force scales with distance/140 and gets extra terms
	/// at short range. For example, at a distance of 50 with a lower target only the 6500 base
	/// applies, giving about 2321. The grenade spins and explodes after 6 seconds.
	/// </summary>
	public void ThrowGrenade (Vector3 startPosition, Transform shooter, Vector3 target, float accuracy)
	{
		//Y for start
    	startPosition += new Vector3(0,12,0);		
		
		//Create
		Transform newLandMinePrefabTransform = (Transform)Instantiate(soldierShoot.grenadePrefab, startPosition, soldierShoot.grenadePrefab.rotation);
		newLandMinePrefabTransform.GetComponent<AreaDamage>().SetShooter(shooter);
		Rigidbody friendlyMissileRigidbody = newLandMinePrefabTransform.GetComponent<Rigidbody>();
		if (friendlyMissileRigidbody != null)
		{
			float distance = Vector3.Distance (newLandMinePrefabTransform.position, target);
			// Capping the distance at 60 limits both the loft of the aim point and the force.
			if (distance > 60f)
			{
				distance = 60f;
			}
			Vector3 direction = (new Vector3(target.x, target.y+distance, target.z)-newLandMinePrefabTransform.position).normalized;
			friendlyMissileRigidbody.AddForce(direction * 
					((6500+ 
					(target.y>startPosition.y ? 
						(target.y-startPosition.y > 2.5f ? 2.5f : target.y-startPosition.y) 
						: 
						0) *
						(400*(1-distance*0.01f+(distance < 30 ? distance*0.01f*2 : 0)+ (distance < 20 ? distance*0.01f*8 : 0))) +
					(distance < 40 ? 
						2000*(1-distance*0.01f) 
						: 
						0) +
					(distance < 30 ? 
						2500*(1-distance*0.01f) 
						: 
						0)
					)*
					(distance/140))
					);
			friendlyMissileRigidbody.AddTorque(newLandMinePrefabTransform.TransformDirection(Vector3.up)*4000);
			friendlyMissileRigidbody.AddTorque(newLandMinePrefabTransform.TransformDirection(Vector3.left)*4000);
		}
		StartCoroutine(WaitToExplodeGrenade(6, newLandMinePrefabTransform));										
	}

	/// <summary>
	/// Launches a bazooka rocket from 15 units above the start point, or from the point itself for
	/// the helicopter type. The scene object ShootingTargetSpecial is reused to compute the facing,
	/// which makes that object required in the scene.
	/// </summary>
	public void FireBazooka (Transform startPointTransform, Transform shooter, Vector3 target, float accuracy)
	{
		//Start position
		Vector3 startPosition = startPointTransform.position+new Vector3(0,15,0);
		if (soldierVehicleType == SoldierVehicleType.SoldierHelicopterType)
		{
			startPosition = startPointTransform.position;
		}
		Transform shootingTargetSpecial = GameObject.Find("ShootingTargetSpecial").transform;
		shootingTargetSpecial.position = startPosition;
		shootingTargetSpecial.LookAt(target);
		
		//Create missle
		Transform newLandMinePrefabTransform = (Transform)Instantiate(soldierShoot.bazookaPrefab, shootingTargetSpecial.position, shootingTargetSpecial.rotation);
		Rigidbody friendlyMissileRigidbody = newLandMinePrefabTransform.GetComponent<Rigidbody>();
		if (friendlyMissileRigidbody != null)
		{
			friendlyMissileRigidbody.AddRelativeForce(Vector3.forward*soldierShoot.bazookaRelativeForce);
		}
		newLandMinePrefabTransform.GetComponent<AreaDamage>().SetShooter(shooter);
		Destroy(newLandMinePrefabTransform.gameObject, soldierShoot.bazookaExplosionTime);
	}
	
	/// <summary>
	/// The null check covers a grenade that was already destroyed during the wait.
	/// </summary>
	private IEnumerator WaitToExplodeGrenade (float seconds, Transform grenade)
	{
		yield return new WaitForSeconds(seconds);
		
		if (grenade != null && grenade.GetComponent<AreaDamage>() != null)
		{	
			grenade.GetComponent<AreaDamage>().Explosion(); 
		}
	}
	
	/// <summary>
	/// Set by SetGotoFail so that HitVehicle skips the continue prompt and lets the next hit
	/// destroy the vehicle.
	/// </summary>
	bool isSelectFail;
	/// <summary>
	/// Zeroes the health and shows the death bar without destroying the vehicle. The actual
	/// destruction happens on the next HitVehicle call.
	/// </summary>
	public void SetGotoFail()
	{
		hitPoints = 0;
		
		if(healthBar != null)
		{
			if(hitPoints <= 0)
			{
				healthBar.DeathHealthBar();
				healthBar.UpdateHealthBar(hitPoints/GetOriginalHitPoints());
			}
			else
			{
				healthBar.ShowHealthBar();
				healthBar.UpdateHealthBar(hitPoints/GetOriginalHitPoints());
			}
		}
			
		isSelectFail = true;
	}
	
	/// <summary>
	/// While true, HitVehicle ignores every hit.
	/// </summary>
	bool isNoDemage;
	/// <summary>
	/// Each call starts its own timer, and whichever timer finishes first clears the flag.
	/// </summary>
	public void setNoDemageState(float time)
	{
		isNoDemage = true;
		StartCoroutine(setDemageNormal(time));
	}
	
	private IEnumerator setDemageNormal(float  seconds)
	{
		yield return new WaitForSeconds(seconds);
		isNoDemage = false;
	}
	
    /// <summary>
    /// Chooses the projectile branch in Shoot. The helicopter type also fires bazookas from the
    /// unraised start point.
    /// </summary>
    public enum SoldierVehicleType
    {
		SoldierHumveeType, SoldierTankType, SoldierHelicopterType
    }
}
