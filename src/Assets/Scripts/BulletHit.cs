/*
 * Drives a pooled bullet that flies straight ahead in FixedUpdate while isMoving is set, and on
 * its first trigger contact hands damage to whatever script the struck object carries. The target
 * is chosen by its Blink tag, or by its Unity tag when there is no Blink. After a hit it plays a
 * particle and optional sound effect, hides itself and stops its trail. Once
 * waitTimeToDestroyBullet has passed it gives its transform back to BulletStorage and sets
 * isBulletShot. ResetBullet clears per-shot state only once that flag is set, so a freshly spawned
 * bullet keeps its Inspector values.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Weapons/BulletHit")]
public class BulletHit : MonoBehaviour
{
	//state
	private Transform	myTransform;			//cache transform for quicker access
	/// <summary>
	/// Set on the first trigger contact so one bullet applies damage at most once; ResetBullet
	/// clears it again.
	/// </summary>
	public bool			isCollided			= false;
	
	//Explosion
	public float		explosionTime		= 2.0f;
	public Transform	explosionPrefab		= null;
	/// <summary>
	/// Damage passed to every Hit* call; buildings, fences and most vehicles get it scaled by the
	/// factors read in Start.
	/// </summary>
	public float		hitForce			= 1.0f;			//attenuation
	/// <summary>
	/// Copy taken in Awake so ResetBullet can undo any change made to hitForce during a shot.
	/// </summary>
	private float		originalHitForce;
	/// <summary>
	/// Used for the friendly-fire test and the EnemiesTarget test, and passed on to targets; every
	/// use copes with null except the Soldier layer comparison, which checks it first.
	/// </summary>
	public Transform	shooter				= null;			//shooter can be null
	/// <summary>
	/// Defaults of 1 leave damage unchanged until Start loads the GameSettings values.
	/// </summary>
	private float		buildingHitForceFactor = 1.0f;
	private float		vehicleHitForceFactor = 1.0f;
	
	//Physical hit force - only for soldiers - implemented to dead turn back for synchronized shooting
	public bool			isMoving			= false;
	/// <summary>
	/// Units per second along the bullet's local forward axis, used only while isMoving is true.
	/// </summary>
	public float		speed				= 0.0f;
	/// <summary>
	/// Forward and upward push handed to HitCharacter for soldier, enemy, civilian and helicopter
	/// hits.
	/// </summary>
	public float		hitPhysicalForceForward	= 200.0f;
	public float		hitPhysicalForceUp	= 100.0f;
	
	//Enables hit to wounded and dead
	public bool			canHitWounded		= false;
	
	//Destroy
	public float		waitTimeToDestroyBullet	= 1.0f;
	/// <summary>
	/// Forwarded to every damage call; only the Bullet value also counts toward
	/// bulletsHitToEnemies.
	/// </summary>
	public CountAreaDamage.DamageType	damageType = CountAreaDamage.DamageType.Bullet;
	
	//Hit particles
	public Transform	hitCharacterParticle;
	public Transform	hitOtherParticle;
	public Transform	hitMetalParticle;
	public Transform	hitBoardParticle;
	public Transform	hitGroundParticle;
	public Transform	hitSnowParticle;
	public Transform	hitZombieParticle;
	
	//Audio
	private float		hitCharacterParticleAudioOriginalVolume;
	private float		hitOtherParticleAudioOriginalVolume;
	private float		hitMetalParticleAudioOriginalVolume;
	private float		hitBoardParticleAudioOriginalVolume;
	private float		hitGroundParticleAudioOriginalVolume;
	private float		hitSnowParticleAudioOriginalVolume;
	private float		hitZombieParticleAudioOriginalVolume;
	
	//Bullet shells
	public Transform	bulletPrefab				= null;
	public AudioClip[]	bulletAudioClips;
	/// <summary>
	/// Picks snow particles over ground or generic ones on terrain and untagged surfaces.
	/// </summary>
	private	LevelSettings.LevelType	levelType		= LevelSettings.LevelType.Forest;
	/// <summary>
	/// Stays null when no object is tagged "Features"; the bullet is then hidden after a hit but
	/// never handed back.
	/// </summary>
	private BulletStorage	bulletStorage			= null;
	/// <summary>
	/// Set only when the bullet is handed to storage; it opens ResetBullet and is not cleared
	/// anywhere in this class.
	/// </summary>
	private	bool			isBulletShot			= false;
	/// <summary>
	/// Child named "bullet_trail", found in Awake and again in ActivateBulletTrail if still null.
	/// </summary>
	private Transform		bulletTrail				= null;
	
	//Bullet shell size
	public enum BulletShellType
	{
		Small,
		Medium,
		Large
	}
	
	//Audio
	public bool			useFake3DAudio				= true;
	public float		fake3DAudioVolumeMaxHit		= 1.0f;		//relative volume of hit particles
	/// <summary>
	/// At this distance from the listener the fake 3D volume reaches zero.
	/// </summary>
	public float		fake3DAudioDistanceMaxHit	= 75.0f;	//max distance of hit particle to standardSensor
	private Transform	audioListener				= null;
	
	/// <summary>
	/// Runs before Start, so the trail is already silenced before any spawner can call
	/// ActivateBulletTrail.
	/// </summary>
	void Awake()
	{
		//Cache transform for quicker access
		myTransform 		= transform;
		// Inspector hitForce recorded once; ResetBullet restores it from here.
		originalHitForce	= hitForce;
		
		//Bullet trail find
		FindBulletTrail();
		
		// Turning off playOnAwake and stopping the trail keeps it hidden until ActivateBulletTrail
		// starts it.
		if(bulletTrail != null && bulletTrail.particleSystem != null)
		{
			bulletTrail.particleSystem.playOnAwake = false;
			bulletTrail.particleSystem.Stop();
			
			//less particles on less powerfull devices
			if(GameSettings.IsLowiPhoneGeneration())
			{
				// Halves trail emission, e.g. 40 particles per second become 20.
				bulletTrail.particleSystem.emissionRate *= 0.5f;
			}
		}
	}
	
	// Use this for initialization
	void Start()
	{
		buildingHitForceFactor	= GameSettings.bulletBuildingHitForceFactor;
		vehicleHitForceFactor	= GameSettings.bulletVehicleHitForceFactor;
		
		// Assumes an object tagged "Settings" with a LevelSettings component exists; its result is
		// used without a null check.
		GameObject settingsGameObject	= GameObject.FindGameObjectWithTag("Settings");
		levelType						= settingsGameObject.GetComponent<LevelSettings>().levelType;
		
		GameObject bulletStorageObject	= GameObject.FindGameObjectWithTag("Features");
		if(bulletStorageObject != null)
		{
			bulletStorage	= bulletStorageObject.GetComponent<BulletStorage>();
		}
		
		// The listener is only needed for fake 3D audio; without it PlayRandomAudio falls back to
		// the saved volume.
		if(Camera.mainCamera != null)
		{
			AudioListenerMaker audioListenerMaker	= Camera.mainCamera.transform.GetComponent<AudioListenerMaker>();
			if(audioListenerMaker != null)
			{
				audioListener		= audioListenerMaker.GetAudioListener();
			}
		}
		
		//particle audio
		if(hitCharacterParticle != null && hitCharacterParticle.audio != null)
		{
			hitCharacterParticleAudioOriginalVolume	= hitCharacterParticle.audio.volume;
			hitCharacterParticle.audio.volume		*= GameSettings.audioEffectVolume;
		}
		
		if(hitOtherParticle != null && hitOtherParticle.audio != null)
		{
			hitOtherParticleAudioOriginalVolume	= hitOtherParticle.audio.volume;
			hitOtherParticle.audio.volume		*= GameSettings.audioEffectVolume;
		}
		
		if(hitMetalParticle != null && hitMetalParticle.audio != null)
		{
			hitMetalParticleAudioOriginalVolume	= hitMetalParticle.audio.volume;
			hitMetalParticle.audio.volume		*= GameSettings.audioEffectVolume;
		}
		
		if(hitBoardParticle != null && hitBoardParticle.audio != null)
		{
			hitBoardParticleAudioOriginalVolume	= hitBoardParticle.audio.volume;
			hitBoardParticle.audio.volume		*= GameSettings.audioEffectVolume;
		}
		
		if(hitGroundParticle != null && hitGroundParticle.audio != null)
		{
			hitGroundParticleAudioOriginalVolume	= hitGroundParticle.audio.volume;
			hitGroundParticle.audio.volume			*= GameSettings.audioEffectVolume;
		}
		
		if(hitSnowParticle != null && hitSnowParticle.audio != null)
		{
			hitSnowParticleAudioOriginalVolume	= hitSnowParticle.audio.volume;
			hitSnowParticle.audio.volume		*= GameSettings.audioEffectVolume;
		}
		
		if(hitZombieParticle != null && hitZombieParticle.audio != null)
		{
			hitZombieParticleAudioOriginalVolume	= hitZombieParticle.audio.volume;
			hitZombieParticle.audio.volume			*= GameSettings.audioEffectVolume;
		}
	}
	
	/// <summary>
	/// Does nothing until the bullet has been returned to storage once; afterwards it restores hit,
	/// motion and emitter state for the next shot.
	/// </summary>
	public void ResetBullet()
	{
		if(isBulletShot)
		{
			//state
			isCollided						= false;
			
			//hit
			hitForce						= originalHitForce;
			shooter							= null;
			
			//physic hit
			isMoving						= false;
			speed							= 0.0f;
			
			canHitWounded					= false;
			
			//hit particles - reset emitters
			if(hitCharacterParticle != null)
				hitCharacterParticle.particleEmitter.emit	= false;
			if(hitOtherParticle != null)
				hitOtherParticle.particleEmitter.emit		= false;
			if(hitMetalParticle != null)
				hitMetalParticle.particleEmitter.emit		= false;
			if(hitBoardParticle != null)
				hitBoardParticle.particleEmitter.emit		= false;
			if(hitGroundParticle != null)
				hitGroundParticle.particleEmitter.emit		= false;
			if(hitSnowParticle != null)
				hitSnowParticle.particleEmitter.emit		= false;
			if(hitZombieParticle != null)
				hitZombieParticle.particleEmitter.emit		= false;
		}
	}
	
	// Update is called at a fixed timestep to synchronize collider (maybe at PhysicUpdate)
	void FixedUpdate()
	{
		// Translate works in local space; with speed 100 and a 0.02 s fixed step the bullet moves
		// 2 units per step.
		if(isMoving)
		{
			myTransform.Translate(Vector3.forward * Time.fixedDeltaTime * speed);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// myTransform is set in Awake, and isCollided blocks a second contact within the same
		// shot.
		if(myTransform != null && !isCollided)
		{
			Blink blinkScript = other.GetComponent<Blink>();
			
			//make a hit
			isCollided 				= true;
			// Disabling the collider at once stops further trigger events while the rest of this
			// hit is handled.
			collider.enabled				= false;
			
			//own object	
			if(blinkScript != null)
			{
				switch (blinkScript.myTag)
				{
					//Enemy
					case Blink.MyTags.Enemy:
					case Blink.MyTags.Eliminate:
						CharacterEnemy characterEnemyScript	= other.transform.GetComponent<CharacterEnemy>();
						if(characterEnemyScript != null)
						{
							// Living enemies are always hit; dead ones only when they are also
							// wounded and canHitWounded is on.
							if(!characterEnemyScript.isDead || (characterEnemyScript.isWounded && canHitWounded))
							{
								characterEnemyScript.HitCharacter(hitForce, shooter, false, myTransform.position, hitPhysicalForceForward, hitPhysicalForceUp, true, damageType);
								if(!characterEnemyScript.isZombie)
								{
									ShowHit(HitParticleType.Character);
								}
								else
								{
									ShowHit(HitParticleType.Zombie);
								}
							}
						}
						
						// Counted whenever an Enemy or Eliminate collider is struck, even if no
						// CharacterEnemy was found or the target was already dead.
						if(damageType == CountAreaDamage.DamageType.Bullet)
						{
							PermanentStatistics.bulletsHitToEnemies++;
						}
						break;
					//Soldier
					case Blink.MyTags.Soldier:
						//friendly fire stop
						if(shooter != null && shooter.gameObject.layer == other.gameObject.layer && shooter.tag.Equals(other.tag))
						{
							return;
						}
						
						// Soldiers take damage only while a level is in play.
						if(LevelStatics.isLevelGameOn)
						{
							CharacterBase characterBaseScript	= other.transform.GetComponent<CharacterBase>();
							if(characterBaseScript != null)
							{
								characterBaseScript.HitCharacter(hitForce, shooter, false, myTransform.position, hitPhysicalForceForward, hitPhysicalForceUp, true, damageType);
								ShowHit(HitParticleType.Character);
							}
						}
						break;
					//Enemy Destructible building
					case Blink.MyTags.EnemyDestructibleBuilding:
						BuildingState BuildingStateScript	= other.transform.GetComponent<BuildingState>();
						if(BuildingStateScript != null)
						{
							// Scaled by the building factor, e.g. hitForce 10 with factor 0.5
							// applies 5.
							BuildingStateScript.HitBuilding(hitForce * buildingHitForceFactor, shooter, damageType);
							
							//show hit
							if(BuildingStateScript.commandPointsType == CommandPoints.CommandPointsType.EnemyMissiles ||
								BuildingStateScript.commandPointsType == CommandPoints.CommandPointsType.EnemyRadioTower ||
								BuildingStateScript.commandPointsType == CommandPoints.CommandPointsType.EnemyRadar ||
								BuildingStateScript.commandPointsType == CommandPoints.CommandPointsType.EnemyOiltank ||
								BuildingStateScript.commandPointsType == CommandPoints.CommandPointsType.EnemyNuclearMissile)
							{
								ShowHit(HitParticleType.Metal);
							}
							else
							{
								ShowHit(HitParticleType.Other);
							}
						}
						break;
					//Humvee
					case Blink.MyTags.SoldierVehicle:
						SoldierTechnical SoldierTechnicalScript	= other.transform.GetComponent<SoldierTechnical>();
						if(SoldierTechnicalScript != null)
						{
							// Unlike the other vehicles, this one receives unscaled hitForce.
							SoldierTechnicalScript.HitVehicle(hitForce, shooter, damageType);
							ShowHit(HitParticleType.Metal);
						}
						break;
					//Destructible barrel
					case Blink.MyTags.ExplosiveBarrel:
						ExplosiveBarrel ExplosiveBarrelScript	= other.transform.GetComponent<ExplosiveBarrel>();
						if(ExplosiveBarrelScript != null)
						{
							ExplosiveBarrelScript.HitBarrel(hitForce, damageType);
							ShowHit(HitParticleType.Metal);
						}
						break;
					//Destructible fence
					case Blink.MyTags.DestructibleFence:
						DestructibleFence DestructibleFenceScript	= other.transform.GetComponent<DestructibleFence>();
						if(DestructibleFenceScript != null)
						{
							DestructibleFenceScript.HitFence(hitForce * buildingHitForceFactor, damageType);
							ShowHit(HitParticleType.Metal);
						}
						break;
					//Tank
					case Blink.MyTags.Tank:
						Tank TankScript	= other.transform.GetComponent<Tank>();
						if(TankScript != null)
						{
							// Tank, Technical, TrainContainer, MovingBarrack and Mig hits are all
							// scaled by the vehicle factor.
							TankScript.HitVehicle(hitForce * vehicleHitForceFactor, shooter, damageType);
							ShowHit(HitParticleType.Metal);
						}
						break;
					//Technical
					case Blink.MyTags.Technical:
						Technical TechnicalScript	= other.transform.GetComponent<Technical>();
						if(TechnicalScript != null)
						{
							TechnicalScript.HitVehicle(hitForce * vehicleHitForceFactor, shooter, damageType);
							ShowHit(HitParticleType.Metal);
						}
						break;
					//Train container
					case Blink.MyTags.TrainContainer:
						TrainContainer TrainContainerScript	= other.transform.GetComponent<TrainContainer>();
						if(TrainContainerScript != null)
						{
							TrainContainerScript.HitVehicle(hitForce * vehicleHitForceFactor, shooter, damageType);
							ShowHit(HitParticleType.Metal);
						}
						break;
					//Moving barrack
					case Blink.MyTags.MovingBarrack:
						MovingBarrack MovingBarrackScript	= other.transform.GetComponent<MovingBarrack>();
						if(MovingBarrackScript != null)
						{
							MovingBarrackScript.HitVehicle(hitForce * vehicleHitForceFactor, shooter, damageType);
							ShowHit(HitParticleType.Metal);
						}
						break;
					//Mig
					case Blink.MyTags.Mig:
						Mig MigScript	= other.transform.GetComponent<Mig>();
						if(MigScript != null)
						{
							MigScript.HitVehicle(hitForce * vehicleHitForceFactor, shooter, damageType);
							ShowHit(HitParticleType.Metal);
						}
						break;
					//Enemies target
					case Blink.MyTags.EnemiesTarget:
						// The target takes damage only when the shooter has no CharacterSoldier,
						// which includes a null shooter.
						CharacterSoldier shooterCharacterSoldierScript	= shooter != null ? shooter.GetComponent<CharacterSoldier>() : null;
						if(shooterCharacterSoldierScript == null)
						{
							EnemiesTarget EnemiesTargetScript	= other.transform.GetComponent<EnemiesTarget>();
							if(EnemiesTargetScript != null)
							{
								EnemiesTargetScript.HitTarget(hitForce, shooter, damageType);
								ShowHit(HitParticleType.Metal);
							}
						}
						break;
					//Destructible target
					case Blink.MyTags.Destroy:
						// Each present component is hit, so an object carrying both BuildingState
						// and Tank takes two hits and shows two effects.
						BuildingState targetBuildingStateScript	= other.transform.GetComponent<BuildingState>();
						Technical targetTechnicalScript			= other.transform.GetComponent<Technical>();
						Tank targetTankScript					= other.transform.GetComponent<Tank>();

						if(targetBuildingStateScript != null)
						{
							targetBuildingStateScript.HitBuilding(hitForce * buildingHitForceFactor, shooter, damageType);
						
							//show hit
							if(targetBuildingStateScript.commandPointsType == CommandPoints.CommandPointsType.EnemyMissiles ||
								targetBuildingStateScript.commandPointsType == CommandPoints.CommandPointsType.EnemyRadioTower)
							{
								ShowHit(HitParticleType.Metal);
							}
							else
							{
								ShowHit(HitParticleType.Other);
							}
						}
						
						if(targetTechnicalScript != null)
						{
							targetTechnicalScript.HitVehicle(hitForce * vehicleHitForceFactor, shooter, damageType);
							ShowHit(HitParticleType.Metal);
						}
						
						if(targetTankScript != null)
						{
							targetTankScript.HitVehicle(hitForce * vehicleHitForceFactor, shooter, damageType);
							ShowHit(HitParticleType.Metal);
						}
						break;
					//Civilian
					case Blink.MyTags.Civilian:
					case Blink.MyTags.CivilianSoldier:
						// Civilians share the enemy rule for dead and wounded targets, but only
						// while the level is in play.
						if(LevelStatics.isLevelGameOn)
						{
							CharacterCivilian characterCivilianScript	= other.transform.GetComponent<CharacterCivilian>();
							if(characterCivilianScript != null)
							{
								if(!characterCivilianScript.isDead || (characterCivilianScript.isWounded && canHitWounded))
								{
									characterCivilianScript.HitCharacter(hitForce, shooter, false, myTransform.position, hitPhysicalForceForward, hitPhysicalForceUp, true, damageType);
									ShowHit(HitParticleType.Character);
								}
							}
						}
						break;
					//Animal
					case Blink.MyTags.Animal:
						AnimalBase AnimalBaseScript	= other.transform.GetComponent<AnimalBase>();
						if(AnimalBaseScript != null)
						{
							// Animals take damage but get no hit effect.
							AnimalBaseScript.HitAnimal(hitForce, shooter, true, damageType);
						}
						break;
					//Repair box
					case Blink.MyTags.RepairBox:
						RepairBox repairBox	= other.transform.GetComponent<RepairBox>();
						if(repairBox != null)
						{
							repairBox.HitBox(hitForce, shooter, damageType);
							ShowHit(HitParticleType.Other);
						}
						break;
					//Target board
					case Blink.MyTags.TargetBoard:
						TargetBoard targetBoardScript	= other.transform.GetComponent<TargetBoard>();
						if(targetBoardScript != null)
						{
							targetBoardScript.HitBoard(hitForce, damageType);
							
							ShowHit(HitParticleType.Board);
						}
						break;
					default:
						break;
				}
			}
			//not own object
			else
			{
				// With no Blink, the Unity tag decides, and most branches only pick an effect.
				switch(other.transform.tag)
				{
					//Wounded collider
					case "WoundedCollider":
						// A wounded collider sits three levels below the character root, so each
						// ancestor is null-checked before the component lookup.
						if(other.transform.parent != null && other.transform.parent.parent != null && other.transform.parent.parent.parent != null)
						{
							CharacterEnemy characterEnemyScript	= other.transform.parent.parent.parent.GetComponent<CharacterEnemy>();
							if(characterEnemyScript != null)
							{
								if(!characterEnemyScript.isDead || (characterEnemyScript.isWounded && canHitWounded))
								{
									characterEnemyScript.HitCharacter(hitForce, shooter, false, myTransform.position, hitPhysicalForceForward, hitPhysicalForceUp, true, damageType);
									ShowHit(HitParticleType.Character);
									// Leaves the switch once an enemy is hit, so the civilian
									// lookup only runs when that did not happen.
									break;
								}
							}
							
							CharacterCivilian characterCivilianScript	= other.transform.parent.parent.parent.GetComponent<CharacterCivilian>();
							if(characterCivilianScript != null)
							{
								if(!characterCivilianScript.isDead || (characterCivilianScript.isWounded && canHitWounded))
								{
									characterCivilianScript.HitCharacter(hitForce, shooter, false, myTransform.position, hitPhysicalForceForward, hitPhysicalForceUp, true, damageType);
									ShowHit(HitParticleType.Character);
								}
							}
						}
						break;
					//Broken building
					case "BrokenBuilding":
						// Name matching chooses metal sparks for broken missile or radio
						// buildings.
						if(other.transform.name.Contains("Missiles") || other.transform.name.Contains("Radio"))
						{
							ShowHit(HitParticleType.Metal);
						}
						else
						{
							ShowHit(HitParticleType.Other);
						}
						break;
					//Terrain
					case "Terrain":
						if(levelType == LevelSettings.LevelType.Snow)
						{
							ShowHit(HitParticleType.Snow);
						}
						else
						{
							ShowHit(HitParticleType.Ground);
						}
						break;
					//Block bullet
					case "BlockBullet":
						// Stops the bullet with no damage and no effect; it is still hidden and
						// stored below.
						break;
					//Snowman
					case "Snowman":
						Snowman snowmanScript 			= other.transform.GetComponent<Snowman>();
						if(snowmanScript != null)
						{
							snowmanScript.HitSnowman(hitForce, damageType);
						}
						break;
					//Helicopter
					case "Soldier":
						SoldierHelicopter soldierHelicopterScript	= other.gameObject.GetComponent<SoldierHelicopter>();
						if(soldierHelicopterScript != null)
						{
							Debug.Log("Hit Helicopter");
							ShowHit(HitParticleType.Metal);
							soldierHelicopterScript.HitCharacter(hitForce, shooter, false, myTransform.position, hitPhysicalForceForward, hitPhysicalForceUp, true, damageType);
						}
						break;
					//Other
					default:
						// On snow levels any unrecognised surface shows snow.
						if(levelType == LevelSettings.LevelType.Snow)
						{
							ShowHit(HitParticleType.Snow);
						}
						else
						{
							ShowHit(HitParticleType.Other);
						}
						break;
				}
			}
			
			//bullet visibility - disable bullet object in scene
			isMoving						= false;
			bulletPrefab.renderer.enabled	= false;
			
			if(bulletTrail != null && bulletTrail.particleSystem != null)
			{
				bulletTrail.particleSystem.Stop();
			}
			
			//destroy object - move bullet to storage
			if(bulletStorage != null)
			{
				// The delay lets the hit particles and sound play before the object is recycled.
				StartCoroutine(WaitToSetBulletToStorage(waitTimeToDestroyBullet));
			}
			
			//stop wait to setBulletToStorageNoHit
			StopCoroutine("WaitToSetBulletToStorageNoHit");
		}
	}
	
	/// <summary>
	/// Skipped entirely on low iPhone generations. Otherwise it switches on the matching emitter
	/// and schedules it off after its maxEnergy seconds. Only Other and Metal also play a sound.
	/// Character and Zombie emit nothing here.
	/// </summary>
	private void ShowHit(HitParticleType hitParticleType)
	{
		//effect particles
		if(!GameSettings.IsLowiPhoneGeneration())
		{
			//emit hit - particles
			StopCoroutine("WaitToDeactivateParticle");
			switch(hitParticleType)
			{
				case HitParticleType.Character:
					break;
				case HitParticleType.Other:
					if(hitOtherParticle != null)
					{
						hitOtherParticle.particleEmitter.emit	= true;
						StartCoroutine(WaitToDeactivateParticle(hitOtherParticle.particleEmitter.maxEnergy, hitOtherParticle));
						PlayRandomAudio(hitOtherParticle, hitOtherParticleAudioOriginalVolume);
					}
					break;
				case HitParticleType.Metal:
					if(hitMetalParticle != null)
					{
						hitMetalParticle.particleEmitter.emit	= true;
						StartCoroutine(WaitToDeactivateParticle(hitMetalParticle.particleEmitter.maxEnergy, hitMetalParticle));
						PlayRandomAudio(hitMetalParticle, hitMetalParticleAudioOriginalVolume);
					}
					break;
				case HitParticleType.Board:
					if(hitBoardParticle != null)
					{
						hitBoardParticle.particleEmitter.emit	= true;
						StartCoroutine(WaitToDeactivateParticle(hitBoardParticle.particleEmitter.maxEnergy, hitBoardParticle));
					}
					break;
				case HitParticleType.Ground:
					if(hitGroundParticle != null)
					{
						hitGroundParticle.particleEmitter.emit	= true;
						StartCoroutine(WaitToDeactivateParticle(hitGroundParticle.particleEmitter.maxEnergy, hitGroundParticle));
					}
					break;
				case HitParticleType.Snow:
					if(hitSnowParticle != null)
					{
						hitSnowParticle.particleEmitter.emit	= true;
						StartCoroutine(WaitToDeactivateParticle(hitSnowParticle.particleEmitter.maxEnergy, hitSnowParticle));
					}
					break;
				case HitParticleType.Zombie:
					break;
				default:
					break;
			}
		}
	}
	
	enum HitParticleType
	{
		Character,
		Other,
		Metal,
		Board,
		Ground,
		Snow,
		Zombie
	}
	
	/// <summary>
	/// Shuts off one emitter after the given delay; the null check covers an emitter destroyed
	/// while it waited.
	/// </summary>
	private IEnumerator WaitToDeactivateParticle(float seconds, Transform particle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(particle != null)
		{
			particle.particleEmitter.emit	= false;
		}
	}
	
	private IEnumerator WaitToDestroy(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Needs a non-empty clip list and an AudioSource on the effect transform. With fake 3D audio
	/// the volume falls with the square of the listener distance. For example, at 37.5 of 75 units
	/// the ratio is 1406.25 / 5625 = 0.25, giving 0.75 of fake3DAudioVolumeMaxHit before the effect
	/// volume is applied.
	/// </summary>
	private void PlayRandomAudio(Transform audioTransform, float originalAudioVolume)
	{
		if(bulletAudioClips != null && bulletAudioClips.Length > 0 && audioTransform.audio != null)
		{
			int randomIndex					= Functions.GetRandomIndexFromArray(bulletAudioClips.Length);
			audioTransform.audio.clip		= bulletAudioClips[randomIndex];
			
			if(useFake3DAudio && audioListener != null)
			{
				audioTransform.audio.volume	= fake3DAudioVolumeMaxHit * (1.0f - ((audioListener.position - audioTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxHit * fake3DAudioDistanceMaxHit)));
				audioTransform.audio.volume	*= GameSettings.audioEffectVolume;
			}
			else
			{
				audioTransform.audio.volume	= originalAudioVolume * GameSettings.audioEffectVolume;
			}
			
			audioTransform.audio.Play();
		}
	}
	
	/// <summary>
	/// Lets other code schedule the same hide-and-store return without a hit.
	/// </summary>
	public void SetBulletToStorageWait(float seconds)
	{
		StartCoroutine(WaitToSetBulletToStorage(seconds));
	}
	
	/// <summary>
	/// Looks up the trail again if Awake found none, then starts it for the new flight.
	/// </summary>
	public void ActivateBulletTrail()
	{
		if(bulletTrail == null)
		{
			FindBulletTrail();
		}
		
		if(bulletTrail != null && bulletTrail.particleSystem != null)
		{
			bulletTrail.particleSystem.Play();
		}
	}
	
	/// <summary>
	/// Hands the bullet back after a delay without hiding it or stopping its trail, setting
	/// isBulletShot first so ResetBullet will run.
	/// </summary>
	private IEnumerator WaitToSetBulletToStorageNoHit(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		isBulletShot	= true;
		
		if(bulletStorage != null)
		{
			bulletStorage.SetBulletToStorage(myTransform);
		}
	}
	
	/// <summary>
	/// Common return path: it repeats the hide steps from OnTriggerEnter so it also works when no
	/// hit happened, then marks the bullet shot and gives it to storage.
	/// </summary>
	private IEnumerator WaitToSetBulletToStorage(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		//stop all - bullet trail coroutine
		StopAllCoroutines();
		
		//bullet visibility - disable bullet object in scene
		isMoving						= false;
		bulletPrefab.renderer.enabled	= false;
		
		if(bulletTrail != null && bulletTrail.particleSystem != null)
		{
			bulletTrail.particleSystem.Stop();
		}
		
		isBulletShot					= true;
		
		//destroy object - move bullet to storage
		if(bulletStorage != null)
		{
			bulletStorage.SetBulletToStorage(myTransform);
		}
	}
	
	private void FindBulletTrail()
	{
		// Searches the direct child named "bullet_trail"; bulletTrail stays null if there is none.
		bulletTrail	= myTransform.FindChild("bullet_trail");
	}
}
