/*
 * Runs one combat character through its life. Start caches child transforms, audio volumes, effect
 * copies, an aim-spread table and the animation layers. Update keeps the ground shadow, water
 * foam, speed boost, burning damage and gatling audio current, then runs the shooting loop that
 * calls Shoot and ShootBullet whenever the shot cooldown runs out. FixedUpdate calls Move along a
 * path that the Seeker hands to MyCompleteFunction. HitCharacter applies damage and, at zero hit
 * points, wounds or kills the unit. The flags isMoving, isShooting, isDead, isWounded and isCover
 * are shared state that gates all of these loops.
 */
using System.Collections;
using UnityEngine;
using Pathfinding;

public class CharacterBase: Blink  {

	/// <summary>
	/// Awake calls SetRandomIdleAnimation, which picks one of these names; a null or empty array
	/// falls back to "idle".
	/// </summary>
	public string[] idleAnimations;

	/// <summary>
	/// While this is true and the unit is neither dead nor in cover, FixedUpdate calls Move. Move
	/// clears it at the end of the path, and WaitToStartMove sets it after a checkpoint wait.
	/// </summary>
	public bool isMoving;
	/// <summary>
	/// Update only runs the shooting loop while both canShoot and this flag are true. Shoot clears
	/// it when the target is gone, dead, hidden or blocked.
	/// </summary>
	public bool isShooting;
	public bool isDead;
	/// <summary>
	/// Only non-soldiers are wounded, by chance in HitCharacter when their hit points reach zero. A
	/// later hit with hit points at or below zero turns a wounded unit into a dead one.
	/// </summary>
	public bool isWounded;
	/// <summary>
	/// Set by TakeCover and cleared by ExitCover. While it is true, shooting and movement stop, and
	/// non-bullet damage is scaled by coverHitDecreaseFactor.
	/// </summary>
	public bool isCover;
	public bool isLanding;
	public bool isShortShooting;
	/// <summary>
	/// Counts the shots left in the current round. ShootBullet decrements it, and Update refills it
	/// to maxShootCount on every frame of the round pause.
	/// </summary>
	protected int shootCount;
	protected Vector3 movementTarget;
	protected SoldierShoot soldierShoot;
	
	public BulletStorage.BulletShooterType bulletShooterType;
	public Transform            shootingBullet;
	public bool                 canShoot                = true;
	/// <summary>
	/// This is the round size. Once it has been used up, Shoot starts a pause of
	/// shootingRoundCooldown seconds.
	/// </summary>
	public int                  maxShootCount           = 9999;
	public float                shootingBulletSpeed     = 70;
	public float                shootingDestroyBullet   = 1.5f;
	/// <summary>
	/// Seconds between shots. Update multiplies it by speedBoostShootFactor (0.5) during a speed
	/// boost, so 3 s becomes 1.5 s.
	/// </summary>
	public float shootingCooldown = 3.0f;
	public float                shootingRoundCooldown   = 1.5f;
	/// <summary>
	/// The base spread in degrees. Start subtracts the accuracy bonuses from it and builds the
	/// spread table from the rest.
	/// </summary>
	public float                shootingShuffleAngle    = 7;
	public float                shootingAnimationSpeed  = 1.0f;
	public float                muzzleFlameTime         = 0.2f;
	public float                shootingEffectTimeInGround  = 0.1f;
	
	private System.Collections.Hashtable shootingBulletHastable;
	/// <summary>
	/// Counts down only on frames when no shot is fired. Update fires once it reaches zero or less,
	/// then resets it to shootingCooldown.
	/// </summary>
	protected float shootingCooldownCounter;
	/// <summary>
	/// Above zero, the unit is in the pause between rounds: Update counts it down and refills
	/// shootCount on each frame.
	/// </summary>
	protected float shootingRoundCooldownCounter;
	
	/// <summary>
	/// Gatling spin-up raises the audio pitch by 4 per second until it reaches 2. Wind-down lowers
	/// it by 1.5 per second until it reaches 1. The barrel turns at 30 times the current volume.
	/// </summary>
	private float gatlingGunAudioPitchStartSpeed    = 4.0f;
	private float gatlingGunAudioPitchEndSpeed      = 1.5f;
	private float gatlingGunBarrelRotateSpeed       = 30.0f;
	private Transform gatlingGunnerAudio;
	private Transform gatlingGunBarrel;
	/// <summary>
	/// Start sets both values from isSoldier: 0.3 and 0.15 for soldiers, 1 and 0.5 for others. The
	/// first is the cooldown floor applied when a round ends; the second is the remaining cooldown
	/// at which the spin-up audio starts.
	/// </summary>
	private float gatlingGunnerMinShootingCooldownCounterInShootingStart;
	private float gatlingGunnerShootingCooldownCounterWhenAudioStarts;
	
	public BulletHit.BulletShellType bulletShellType;
	public bool canUseBulletShells = true;
	private GameObject bulletShellParticle;
	
	/// <summary>
	/// The child named "Barrel". Bullets take its position and rotation, and its AudioSource plays
	/// the shot. ShootBullet uses it without a null check.
	/// </summary>
	protected Transform barrel;
	private Vector3 barrelOriginalLocalPosition;
	private Transform muzzleFlame;
	private Transform shootingEffectInGround;
	private RaycastHit shootingEffectInGroundHit;
	
	protected ShuffleBag ov;
	/// <summary>
	/// When true, shots aim at half the target collider's height; otherwise they aim at one tenth
	/// of it.
	/// </summary>
	protected bool useNormalTargets = true;
	
	/// <summary>
	/// Lead aiming is off until UsePreShooting is called. The fields below hold the clamp ranges
	/// and the values worked out for each shot in ShootBullet.
	/// </summary>
	protected bool                 usePreShooting                =    false;
	private float                preShootingDistance;
	private float                preShootingCorrectionMinDistance    = 30.0f;
	private float                preShootingCorrectionMaxDistance    = 70.0f;
	private float                preShootingCorrectionFactor;
	private float                preShootingMinCorrectionFactor    = 0.5f;
	private float                preShootingMaxCorrectionFactor    = 1.0f;
	private float                preShootingCorrectionMinAngle    = 40.0f;
	private float                preShootingCorrectionMaxAngle    = 140.0f;
	private float                preShootingAngle;
	private float                preShootingMinCorrection        = 15.0f;
	private float                preShootingMaxCorrection        = 35.0f;
	private float                preShootingCorrection;

	public Transform shootingTarget;
	public AudioClip[] shootAudioClips;

	public float                destroyTimeAfterDeath    = 3.0f;
	
	/// <summary>
	/// characterSpeed switches between these two values: astarSpeed on land and astarSpeedWater
	/// while WaterWalkOn is in effect.
	/// </summary>
	public float                astarSpeed              = 600.0f;
	public float                astarSpeedWater         = 300.0f;
	protected float characterSpeed;
	protected int currentWaypoint;
	/// <summary>
	/// Move moves on to the next waypoint once it is within this distance. It compares squared
	/// lengths, so 3 is compared as 9.
	/// </summary>
	public float                nextWaypointDistance    = 3.0f;
	/// <summary>
	/// The fraction of the remaining turn angle that Move applies on each physics step.
	/// </summary>
	public float                turningSmoothing        = 0.3f;
	public float                animationMoveSpeedFactor    = 1.0f;
	/// <summary>
	/// Start takes this from "move" and then from "move2", so "move2" wins if both clips exist.
	/// </summary>
	protected float animationMoveSpeedOriginal;
	
	public Transform areaDamageHitPrefab;
	public Transform flameParticle;
	private float flameDamageCooldownCounter;
	private float flameTimeCounter;
	public AudioClip[] areaDamageHitAudio;
	public AudioClip[] areaDamageHurtAudio;
	/// <summary>
	/// Flame damage to a soldier lowers the multiplier points at most once every 1.5 seconds. This
	/// holds the time of the last decrease.
	/// </summary>
	private float lastFlameDamageTime;
	private GameObject soldiersAreaDamageAudio;
	
	protected int commandPointsValue;
	public CommandPoints.CommandPointsType commandPointsType;
	
	public Transform[] checkPoints;
	public bool isLoopCheckPoints;
	/// <summary>
	/// The index into checkPoints of the checkpoint being walked to. TriggerCharacterInCheckPoint
	/// advances it.
	/// </summary>
	protected int currentCheckPointIndex;
	protected float waitTimeInCheckPoint;
	protected Seeker seeker;
	public Path path;
	
	public bool                 isSpecialist;
	public bool canHitWounded;
	/// <summary>
	/// The chance from 0 to 1 that a lethal hit wounds a non-soldier instead of killing it
	/// outright; 0.1 is one hit in ten.
	/// </summary>
	public float possibilityOfWounding = 0.1f;
	private Transform woundedPoint;
	public AudioClip[] woundedAudioClips;
	
	public Transform characterPelvis;
	public Transform blobShadow;
	public float blobShadowSizeFactor = 1.0f;
	/// <summary>
	/// The shadow sits 0.3 above the ground hit point. It is found by a ray of at most 53 units,
	/// and scale grows by up to blobScaleFactor times over that range.
	/// </summary>
	Vector3 blobShadowPosition            = new Vector3(0, 0.3f, 0);
	float blobMaxDistance                 = 53;
	float blobScaleFactor                 = 5;
	public bool updateBlobShadow          = true;
	private Transform myBlobShadow;
	private RaycastHit blobHit;
	private Vector3 blobShadowLocalScaleAtStart;
	/// <summary>
	/// Once the ground ray has hit, Update stops recalculating the shadow for a unit that is still.
	/// SetIsBlobShadowCalculated(false) forces a new pass.
	/// </summary>
	private bool isBlobShadowCalculated;
	private LevelEndCheck levelEndCheck;
	private ZombieEndCheck zombieEndCheck;
	
	public bool isWaterWalking;
	public Transform waterFoamParticle;
	Vector3 waterFoamPosition             = new Vector3(0, 0.2f, 0);
	float waterFoamMaxDistance            = 2;
	private Transform myWaterFoamParticle;
	/// <summary>
	/// speedBoostMoveFactor replaces speedMoveFactor in Move during a boost, and
	/// speedBoostShootFactor scales the shot cooldown. Start multiplies both move factors by the
	/// skill speed bonus.
	/// </summary>
	private bool isSpeedBoost;
	private float speedBoostCooldownCounter;
	private float speedBoostMoveFactor = 1.5f;
	private float speedBoostShootFactor = 0.5f;
	public float speedMoveFactor = 1.0f;
	
	public  bool                isZombie;
	public GameObject           sandbag;
	/// <summary>
	/// When the angle between the character's forward and the sandbag's right axis is below this
	/// value, the high shooting animations and barrel position are used.
	/// </summary>
	public float                sandbagShootingAngle = 90;

	protected string idleAnimationName       = "idle";
	private string dieAnimationName        = "die";
	
	/// <summary>
	/// Non-bullet damage taken in cover is multiplied by this value, so 50 damage becomes 5.
	/// </summary>
	public float                coverHitDecreaseFactor  = 0.1f;
	
	private BulletStorage bulletStorage;
	private Transform audioListener;
	/// <summary>
	/// With fake 3D audio, volume falls off with the squared distance to the listener up to the max
	/// distance. The shot and death sounds each have their own maximum.
	/// </summary>
	public  bool                useFake3DAudio                = true;
	public  float               fake3DAudioVolumeMaxShoot     = 1;
	public  float               fake3DAudioDistanceMaxShoot   = 75;
	public  float               fake3DAudioVolumeMaxDeath     = 1;
	public  float               fake3DAudioDistanceMaxDeath   = 75;
	private bool isSoldier;
	private BuildingState guardBuildingState;
	protected LevelMusic        levelMusic;
	/// <summary>
	/// The volumes from before scaling, so that each reset multiplies the original by
	/// GameSettings.audioEffectVolume and never multiplies an already scaled value.
	/// </summary>
	private float myAudioOriginalVolume;
	protected float barrelAudioOriginalVolume;
	private float soldiersAreaDamageAudioOriginalVolume;
	public AudioClip[] dieAudioClips;

	/// <summary>
	/// isGatlingGunOn keeps the spin audio running in Update. gatlingGunAudioFlag false means
	/// spinning up and true means winding down; StopGatlingGun sets it.
	/// </summary>
	private bool isGatlingGunOn;
	private bool gatlingGunAudioFlag;

	
	/// <summary>
	/// The idle clip is chosen here, before Start, so that the speed randomisation in Start applies
	/// to the chosen clip.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		SetRandomIdleAnimation();
	}

	protected override void Start() {
		base.Start();
		
		// isSoldier comes only from the tag here, and it selects many branches below and in Shoot,
		// Move and HitCharacter. SetIsSoldier can change it later.
		if(tag == "Soldier") {
			isSoldier = true;
		}
		
		shootCount              =    maxShootCount;
		shootingBulletHastable =    new System.Collections.Hashtable();
		shootingBulletHastable["speed"]  =    shootingBulletSpeed;
		
		// The original volume is kept before scaling, because HitCharacter rebuilds the death
		// sound volume from it.
		if(audio != null) {
			myAudioOriginalVolume = audio.volume;
			audio.volume           =    audio.volume * GameSettings.audioEffectVolume;
		}
		
		// If no "Barrel" child exists, muzzleFlame and barrelOriginalLocalPosition stay unset.
		barrel                 =    myTransform.Find("Barrel");
		if(barrel != null) {
			if(barrel.audio != null) {
				barrelAudioOriginalVolume = barrel.audio.volume;
				barrel.audio.volume  =    barrel.audio.volume * GameSettings.audioEffectVolume;
			}
			muzzleFlame        =    barrel.Find("particle_shoot");
			barrelOriginalLocalPosition  =    barrel.localPosition;
		}
		
		// Finding an "EngineAudio" child is what turns on gatling behaviour: spin audio in Update,
		// the cooldown floor in SetShootingCooldownCounter, and the round-end setting in Shoot.
		gatlingGunnerAudio           =    myTransform.Find("EngineAudio");
		if(isSoldier) {
			gatlingGunnerMinShootingCooldownCounterInShootingStart    = 0.3f;
			gatlingGunnerShootingCooldownCounterWhenAudioStarts       = 0.15f ;
		} else {
			gatlingGunnerMinShootingCooldownCounterInShootingStart    = 1f;
			gatlingGunnerShootingCooldownCounterWhenAudioStarts       = 0.5f;
		}
		
		// Shells are skipped when the low-device check in GameSettings returns true. Each
		// character gets its own instantiated copy of the shell prefab.
		if(canUseBulletShells && !GameSettings.IsLowiPhoneGeneration()) {
			bulletShellParticle    =    GameSettings.GetBulletShell(bulletShellType);
			if(bulletShellParticle != null && bulletShellParticle.transform.particleSystem != null) {
				bulletShellParticle    =    Instantiate(bulletShellParticle, Vector3.zero, bulletShellParticle.transform.rotation) as GameObject;
				// The arm bone Box001 is tried first. If it is missing, the gatling_gun bone is
				// used, with an extra spine2_bone in the non-soldier path, and only that fallback
				// also finds gatlingGunBarrel.
				Transform bulletShellParticleParent  =    myTransform.FindChild("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box001");
				if(isSoldier) {
					if(bulletShellParticleParent == null) {
						bulletShellParticleParent = myTransform.FindChild("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/gatling_gun");
						if(bulletShellParticleParent != null) {
							gatlingGunBarrel = bulletShellParticleParent.FindChild("gatling_gun_barrel");
						}
					}
				} else {
					if(bulletShellParticleParent == null) {
						bulletShellParticleParent = myTransform.FindChild("root_bone/spine_bone/spine2_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/gatling_gun");
						if(bulletShellParticleParent != null) {
							gatlingGunBarrel = bulletShellParticleParent.FindChild("gatling_gun_barrel");
						}
					}					
				}
				// The shell emitter is placed and pointed with different bone-relative offsets for
				// each shooter type. If no bone was found, the reference is cleared so that
				// ShootBullet skips shells.
				if(bulletShellParticleParent != null) {
					bulletShellParticle.transform.parent  =    bulletShellParticleParent;
					if(isSoldier) {
						if(bulletShooterType == BulletStorage.BulletShooterType.SoldierMachineGunner){
							bulletShellParticle.transform.position =   bulletShellParticleParent.position
								+ bulletShellParticleParent.forward * 0.2f
								- bulletShellParticleParent.up * 0.3f;
							bulletShellParticle.transform.LookAt(bulletShellParticleParent.position
								- bulletShellParticleParent.right * 2
								+ bulletShellParticleParent.forward * 0.2f
								- bulletShellParticleParent.up * 0.3f);
						} else if(bulletShooterType == BulletStorage.BulletShooterType.SoldierGatlingGunner) {
							bulletShellParticle.transform.position =   bulletShellParticleParent.position
								- bulletShellParticleParent.right * 0.3f
								+ bulletShellParticleParent.up * 0.3f;
							bulletShellParticle.transform.LookAt(bulletShellParticleParent.position
								+ bulletShellParticleParent.forward * 0.3f
								- bulletShellParticleParent.right * 2
								+ bulletShellParticleParent.up * 0.3f);							
						} else {
							bulletShellParticle.transform.position =   bulletShellParticleParent.position
								+ bulletShellParticleParent.forward * 0.3f;
							bulletShellParticle.transform.LookAt(bulletShellParticleParent.position
								- bulletShellParticleParent.right * 2
								+ bulletShellParticleParent.forward * 0.6f);
						}
					} else {
						if(bulletShooterType == BulletStorage.BulletShooterType.EnemyGatlingGunner) {
							bulletShellParticle.transform.position =   bulletShellParticleParent.position
								- bulletShellParticleParent.right * 0.5f
								+ bulletShellParticleParent.up * 0.4f;
							bulletShellParticle.transform.LookAt(bulletShellParticleParent.position
								- bulletShellParticleParent.right * 2
								+ bulletShellParticleParent.forward * 1.2f);
						} else {
							bulletShellParticle.transform.position =   bulletShellParticleParent.position
								+ bulletShellParticleParent.up * 0.3f;
							bulletShellParticle.transform.LookAt(bulletShellParticleParent.position
								+ bulletShellParticleParent.right * 2
								+ bulletShellParticleParent.up * 0.3f);
						}
					}
				} else {
					bulletShellParticle    =    null;
				}
			}
		}	
		
		if(flameParticle != null) {
			// The flame copy starts at half the collider's height, or 1 unit up without a
			// collider, and is parented so it follows the character. HitCharacter starts it and
			// Update stops it.
			flameParticle     =    Instantiate(flameParticle, myTransform.position
				+ new Vector3(0, (collider != null) ? collider.bounds.size.y * 0.5f : 1, 0), flameParticle.rotation) as Transform;
			flameParticle.parent    =    myTransform;
		}

		shootingEffectInGround    =    myTransform.FindChild("CharacterShooting");		

		ov = new ShuffleBag();
		
		if(shootingShuffleAngle != 0)
		{
			// Soldiers that are not specialists add the upgrade and camouflage bonuses. Every unit
			// adds the base spread times the skill accuracy. For example, a spread of 7, bonuses
			// totalling 1 and accuracy 0.1 give 1 + 0.7 = 1.7.
			float totalAccuracy = ((isSoldier && !isSpecialist) ? (GameSettings.upgradeAddedAccuracy + GameSettings.camoAddedAccuracy) : 0)
				+ (shootingShuffleAngle * FormationRelation.currentSkillData.Accuracy);
			// The clamp keeps the spread from going below zero. Continuing the example, 7 - 1.7
			// gives 5.3, so the entries added below are 0, 1.325, 1.767, 2.65 and 5.3.
			float shuffleAngle = Mathf.Clamp(shootingShuffleAngle - totalAccuracy, 0, 999);
			// Entries go in as mirrored pairs around zero: zero, then a quarter, third, half and
			// the full spread on each side. The second argument drops from 20 to 3 as the angle
			// grows.
			ov.Add(0, 20);
			ov.Add(shuffleAngle / 4.0f, 12);
			ov.Add(shuffleAngle / 3.0f, 9);
			ov.Add(shuffleAngle / 2.0f, 6);
			ov.Add(shuffleAngle, 3);
			
			ov.Add(0, 20);
			ov.Add(-shuffleAngle / 4.0f, 12);
			ov.Add(-shuffleAngle / 3.0f, 9);
			ov.Add(-shuffleAngle / 2.0f, 6);
			ov.Add(-shuffleAngle, 3);			
		}
		
		// This must run before any shot, because ShootBullet reads bulletStorage and soldierShoot
		// from the "Features" object.
		SetLevelSpecificsComponents();
		
		seeker = GetComponent<Seeker>();

		characterSpeed = astarSpeed;
		
		// Looked up once from the type. GetCommandPointsValue returns this cached value.
		commandPointsValue    =    GameSettings.GetCommandPointsValue(commandPointsType);
		
		//We set the character reference for being associated with this character in the check point triggers (if there is any)
		if(checkPoints != null && checkPoints.Length > 0) {
			// A checkPoints entry without a CheckPointTriggerBase is skipped, but a null entry
			// would throw here.
			for(int i = 0; i < checkPoints.Length; i++) {
				CheckPointTriggerBase checkPoint = checkPoints[i].GetComponent<CheckPointTriggerBase>();
				if(checkPoint != null) {
					checkPoint.SetTargetCharacter(myTransform);
				}
			}
		}
		
		// HitCharacter needs this child's AudioSource for the wounded sound, and turning a wounded
		// unit into a dead one requires it.
		woundedPoint    =    myTransform.FindChild("WoundedPoint");

		
		
		// This replaces any value set in the inspector, and it is null if the bone path does not
		// exist.
		characterPelvis    =    myTransform.Find("root_bone/pelvis_bone");
		
		if(blobShadow != null) {
			// The shadow is not parented to the character, so OnDestroy has to destroy it. The z
			// scale is copied from the scaled x: a 2-wide shadow with a factor of 1.5 becomes 3 by
			// 3.
			myBlobShadow            =    (Transform) Instantiate(blobShadow, myTransform.position + blobShadowPosition, myTransform.rotation);
			Vector3 blobShadowScale =    myBlobShadow.localScale;
			blobShadowScale.x       *=   blobShadowSizeFactor;
			blobShadowScale.z       =    blobShadowScale.x;
			myBlobShadow.localScale =    blobShadowScale;
			blobShadowLocalScaleAtStart    =    myBlobShadow.localScale;
		}
		
		// Looping is the default; the clip settings below override it clip by clip.
		animation.wrapMode      =    WrapMode.Loop;
		
		// The shot plays once on layer 1, blended into the spine bones only, so the upper body
		// fires over whatever the legs are doing.
		if(animation["shoot"]) {
			animation["shoot"].wrapMode    =    WrapMode.Once;
			animation["shoot"].layer       =    1;
			animation["shoot"].AddMixingTransform(myTransform.Find("root_bone/spine_bone"));
			animation["shoot"].blendMode   =    AnimationBlendMode.Blend;
			animation["shoot"].weight      =    1.0f;
			animation["shoot"].speed       =    shootingAnimationSpeed;
		}
		if(animation["shoot_idle"]) {
			animation["shoot_idle"].AddMixingTransform(myTransform.Find("root_bone/spine_bone"));
			animation["shoot_idle"].blendMode  =    AnimationBlendMode.Blend;
			animation["shoot_idle"].weight     =    0.5f;
		}
		if(animation["shoot_high"]) {
			animation["shoot_high"].wrapMode    =    WrapMode.Once;
			animation["shoot_high"].layer       =    1;
			animation["shoot_high"].AddMixingTransform(myTransform.Find("root_bone/spine_bone"));
			animation["shoot_high"].blendMode   =    AnimationBlendMode.Blend;
			animation["shoot_high"].weight      =    1.0f;
			animation["shoot_high"].speed       =    shootingAnimationSpeed;
		}
		if(animation["shoot_high_idle"]) {
			animation["shoot_high_idle"].AddMixingTransform(myTransform.Find("root_bone/spine_bone"));
			animation["shoot_high_idle"].blendMode  =    AnimationBlendMode.Blend;
			animation["shoot_high_idle"].weight     =    0.5f;
		}
		if(animation["shoot_idle_move"]) {
			animation["shoot_idle_move"].weight    =    0.5f;
			// Move speeds are multiplied by animationMoveSpeedFactor once, here.
			animation["shoot_idle_move"].speed    *=    animationMoveSpeedFactor;
		}
		if(animation["move"]) {
			animation["move"].weight    =    0.5f;
			animation["move"].speed    *=    animationMoveSpeedFactor;
			animationMoveSpeedOriginal  =    animation["move"].speed;
		}
		if(animation["move2"]) {
			animation["move2"].weight    =    0.5f;
			animation["move2"].speed    *=    animationMoveSpeedFactor;
			animationMoveSpeedOriginal  =    animation["move2"].speed;
		}
		if(animation["die"]) {
			// Death, zombie attack, feed and rise clips sit on layer 100, above the movement and
			// shooting layers. The die clips hold their last frame.
			animation["die"].layer    =    100;
			animation["die"].wrapMode =    WrapMode.ClampForever;
		}
		if(animation["die2"]) {
			animation["die2"].layer    =    100;
			animation["die2"].wrapMode =    WrapMode.ClampForever;
		}
		if(animation["die3"]) {
			animation["die3"].layer    =    100;
			animation["die3"].wrapMode =    WrapMode.ClampForever;
		}
		if(animation["zombie_attack"]) {
			animation["zombie_attack"].layer    =    100;
			animation["zombie_attack"].wrapMode =    WrapMode.Once;
		}
		if(animation["zombie_attack1"]) {
			animation["zombie_attack1"].layer    =    100;
			animation["zombie_attack1"].wrapMode =    WrapMode.Once;
		}
		if(animation["zombie_attack2"]) {
			animation["zombie_attack2"].layer    =    100;
			animation["zombie_attack2"].wrapMode =    WrapMode.Once;
		}
		if(animation["feed_start"]) {
			animation["feed_start"].layer    =    100;
			animation["feed_start"].wrapMode =    WrapMode.Once;
		}
		if(animation["feed"]) {
			animation["feed"].layer    =    100;
			animation["feed"].wrapMode =    WrapMode.Loop;
		}
		if(animation["rise"]) {
			animation["rise"].layer    =    100;
			animation["rise"].wrapMode =    WrapMode.Once;
		}
		if(animation["die_static"]) {
			// Static death poses sit on layer 101, above the die clips, so SetDieStaticAnimationOn
			// can take over a clip that is still held.
			animation["die_static"].layer    =    101;
			animation["die_static"].wrapMode =    WrapMode.ClampForever;
		}
		if(animation["die_static2"]) {
			animation["die_static2"].layer    =    101;
			animation["die_static2"].wrapMode =    WrapMode.ClampForever;
		}
		if(animation["die_static3"]) {
			animation["die_static3"].layer    =    101;
			animation["die_static3"].wrapMode =    WrapMode.ClampForever;
		}
		if(animation["take_cover"]) {
			animation["take_cover"].wrapMode  =    WrapMode.Once;
			// TakeCover reads this clip's length times its speed to time the switch to the cover
			// idle.
			animation["take_cover"].speed     =    1.3f;
		}
		if(animation["take_cover_idle"]) {
			// Each character gets its own cover idle rate, between 0.7 and 1.1 times the clip
			// speed.
			animation["take_cover_idle"].speed    *=    Random.Range(0.7f, 1.1f);
		}
		if(GameObject.FindGameObjectWithTag("LevelEnd") != null && animation[idleAnimationName] != null) {
			// When an object tagged "LevelEnd" exists, the chosen idle clip plays at a random 0.4
			// to 1 times speed.
			animation[idleAnimationName].speed = Random.Range(0.4f, 1f);
		}
		
		if(waterFoamParticle != null) {
			// The foam prefab is copied and parented at the character's origin. Its first child is
			// the emitter that Update, WaterWalkOn and WaterWalkOff drive, so the prefab needs at
			// least one child.
			Transform waterFoamTransform  = (Transform) Instantiate(waterFoamParticle, new Vector3(0, 0, 0), waterFoamParticle.rotation);
			waterFoamTransform.parent      =    myTransform;
			waterFoamTransform.localPosition  =    new Vector3(0, 0, 0);
			myWaterFoamParticle   =    waterFoamTransform.GetChild(0);
		}

		// The hurt sound source is shared by all characters, and HitCharacter resets its volume
		// from the value stored here.
		soldiersAreaDamageAudio  =    GameObject.FindGameObjectWithTag("SoldiersAreaDamageAudio");
		if(soldiersAreaDamageAudio != null && soldiersAreaDamageAudio.audio != null) {
			soldiersAreaDamageAudioOriginalVolume  =   soldiersAreaDamageAudio.audio.volume;
			soldiersAreaDamageAudio.audio.volume   =   soldiersAreaDamageAudio.audio.volume * GameSettings.audioEffectVolume;
		}
		
		// An enemy guard inside a building shows the building's health bar instead of its own when
		// it fires.
		if(GetComponent<CharacterEnemyGuard>() && myTransform.parent != null) {
			guardBuildingState = myTransform.parent.GetComponent<BuildingState>();
		}

		GameObject levelMusicGameObject = GameObject.FindGameObjectWithTag("LevelMusic");
		if(levelMusicGameObject != null) {
			levelMusic       =    levelMusicGameObject.GetComponent<LevelMusic>();
		}
		
		// The skill speed bonus lifts both move factors. A bonus of 0.2 gives 1.2 and 1.8.
		speedMoveFactor *= 1 + FormationRelation.currentSkillData.Speed;
		speedBoostMoveFactor *= 1 + FormationRelation.currentSkillData.Speed;
	}
	
	public string GetIdleAnimationName() {
		return idleAnimationName;
	}
	
	/// <summary>
	/// Public so it can be called again to fetch the level objects. If no object is tagged
	/// "Features", bulletStorage and soldierShoot stay as they were.
	/// </summary>
	public void SetLevelSpecificsComponents() {
		GameObject featuresObject = GameObject.FindGameObjectWithTag("Features");
		if(featuresObject != null) {
			soldierShoot = featuresObject.GetComponent<SoldierShoot>();
			bulletStorage    =    featuresObject.GetComponent<BulletStorage>();
		}
		
		if(Camera.main != null) {
			AudioListenerMaker audioListenerMaker = Camera.main.transform.GetComponent<AudioListenerMaker>();
			if(audioListenerMaker != null) {
				audioListener            =    audioListenerMaker.GetAudioListener();
			}
		}
	}
	
	/// <summary>
	/// The new round size only takes effect on the next refill during a round pause; the current
	/// shootCount is left as it is.
	/// </summary>
	public void SetRankSpecificsValues(int shootingRound, float shootingCooldown) {
		maxShootCount       =    shootingRound;
		this.shootingCooldown    =    shootingCooldown;
	}
	
	/// <summary>
	/// Drops the target and stops movement before restoring hit points.
	/// </summary>
	public void ResetCharacter() {
		isMoving        =    false;
		shootingTarget  =    null;	
		ResetHitPoints();
	}
	
	public void MoveBlobShadowAway() {
		if(myBlobShadow != null) {
			// The shadow is parked far away. Update brings it back the next time its conditions
			// allow a recalculation.
			myBlobShadow.position = new Vector3(999, 999, 999);
		}
	}
	
	protected override void Update() {
		
		// The shadow is recalculated until the first ground hit and then only while the unit
		// moves, is dead, wounded, in cover or landing, so a still unit keeps its last result.
		if(updateBlobShadow) {
			if(myBlobShadow != null) {
				if(!isBlobShadowCalculated || isMoving || isDead || isWounded || isCover || isLanding) {
					myBlobShadow.position = myTransform.position + blobShadowPosition;
					int myLayerMask = 1 << LayerMask.NameToLayer("Ground");
					// The ray starts 3 units above the character, so ground slightly above its
					// pivot is still found.
					Vector3 blobShadowPositionLifted = myTransform.position + new Vector3(0, 3, 0);
					if(Physics.Raycast(blobShadowPositionLifted, Vector3.down, out blobHit, blobMaxDistance, myLayerMask)) {
						isBlobShadowCalculated    =    true;
						myBlobShadow.position  =    blobHit.point + blobShadowPosition;
						myBlobShadow.rotation  =    Quaternion.FromToRotation(Vector3.up, blobHit.normal);
						// Scale and alpha depend on the squared distance from the character to the
						// ground. For 10 units: d² = 100 and max² = 2809, so scale is 1 +
						// 5·100/2809 ≈ 1.18 times and alpha is 1 - 100/2809 ≈ 0.96.
						float blobDistanceToCharacter = (blobHit.point - myTransform.position).sqrMagnitude;
						float blobMaxDistanceSqared = blobMaxDistance * blobMaxDistance;
						if(blobDistanceToCharacter < blobMaxDistanceSqared) {
							// This local variable hides the field of the same name. The field
							// itself is only read in Start.
							float blobShadowSizeFactor  =   1 + blobScaleFactor * blobDistanceToCharacter / blobMaxDistanceSqared;
							Vector3 blobShadowScale     =   blobShadowLocalScaleAtStart;
							blobShadowScale             *=  blobShadowSizeFactor;
							myBlobShadow.localScale     =   blobShadowScale;
							blobShadowSizeFactor        =   1 - blobDistanceToCharacter / blobMaxDistanceSqared;
							// Reading renderer.material gives the shadow its own material
							// instance; OnDestroy destroys it.
							Color blobColor             =   myBlobShadow.renderer.material.color;
							blobColor.a                 =   blobShadowSizeFactor;
							myBlobShadow.renderer.material.color   =   blobColor;
						} else {
							// At the maximum distance or beyond, the shadow is scaled to zero
							// instead of being stretched.
							myBlobShadow.localScale    =   Vector3.zero;
						}	
					}
				} 
			}
		}
		
		
		if(isWaterWalking) {
			if(myWaterFoamParticle != null) {
				myWaterFoamParticle.position  = myTransform.position + waterFoamPosition;
				// A ray from 10 units above looks for the Water layer. Foam is emitted only while
				// the water surface is within 2 units (4 squared) of the character.
				int myLayerMask = 1 << LayerMask.NameToLayer("Water");
				Vector3 blobShadowPositionLifted = myTransform.position + new Vector3(0, 10, 0);
				if(Physics.Raycast(blobShadowPositionLifted, Vector3.down, out blobHit, blobMaxDistance, myLayerMask)) {
					myWaterFoamParticle.position  =    blobHit.point + waterFoamPosition;
					if((blobHit.point - myTransform.position).sqrMagnitude > waterFoamMaxDistance * waterFoamMaxDistance) {
						myWaterFoamParticle.particleEmitter.emit  = false;
					} else {
						myWaterFoamParticle.particleEmitter.emit  = true;
					}
				}	
			}
		}
		
		
		
		if(isSpeedBoost) {
			// The boost ends when the countdown crosses zero. SpeedBoostOn only ever raises the
			// countdown.
			if(speedBoostCooldownCounter > 0) {
				speedBoostCooldownCounter -= Time.deltaTime;
				if(speedBoostCooldownCounter <= 0) {
					speedBoostCooldownCounter = 0;
					SpeedBoostOff();
				}
			}
		}
		
		
		// While the flame effect plays, the unit takes flame damage every flameDamageCooldown
		// seconds. isBullet is false, so cover reduces it.
		if(flameParticle != null && flameParticle.particleSystem != null && flameParticle.particleSystem.isPlaying) {
			flameDamageCooldownCounter    -=    Time.deltaTime;
			if(flameDamageCooldownCounter <= 0) {
				flameDamageCooldownCounter = GameSettings.flameDamageCooldown;
				HitCharacter(GameSettings.flameDamage, flameParticle, true, flameParticle.position, 0, 0, false,
				             CountAreaDamage.DamageType.Flame);
			}
			// flameTimeCounter is the time the burning started, so the effect stops flameMaxTime
			// seconds after that.
			if(Time.time - flameTimeCounter >= GameSettings.flameMaxTime) {
				flameParticle.particleSystem.Stop();
			}
		}
		
		
		
		if(isGatlingGunOn) {
			if(gatlingGunnerAudio != null) {
				if(!isDead && LevelStatics.isLevelGameOn) {
					
					if(GameSettings.audioEffectVolume > 0) {
						
						// Spin-up raises pitch and volume together at 4 per second, so going from
						// pitch 1 to 2 takes 0.25 s. Volume is then set to 1.
						if(!gatlingGunAudioFlag) {
							gatlingGunnerAudio.audio.pitch     +=    Time.deltaTime * gatlingGunAudioPitchStartSpeed;
							gatlingGunnerAudio.audio.volume    +=    Time.deltaTime * gatlingGunAudioPitchStartSpeed;
							if(gatlingGunnerAudio.audio.pitch >= 2) {
								gatlingGunnerAudio.audio.pitch    = 2;
								gatlingGunnerAudio.audio.volume   = 1;
							}
						} else {
							// Wind-down lowers both at 1.5 per second, about 0.67 s from pitch 2
							// to 1. At the end the audio stops and both flags are cleared, so the
							// next burst starts a fresh spin-up.
							gatlingGunnerAudio.audio.pitch     -=    Time.deltaTime * gatlingGunAudioPitchEndSpeed;
							gatlingGunnerAudio.audio.volume    -=    Time.deltaTime * gatlingGunAudioPitchEndSpeed;
							
							if(gatlingGunnerAudio.audio.pitch <= 1) {
								gatlingGunnerAudio.audio.pitch    = 1;
								gatlingGunnerAudio.audio.volume   = 0;
								isGatlingGunOn                    = false;
								gatlingGunAudioFlag               = false;
								gatlingGunnerAudio.audio.Stop();
							}
						}
					} else {
						// With effects muted, the audio is held silent at pitch 1 and the spin-up
						// ramp is skipped.
						gatlingGunnerAudio.audio.pitch    =    1;
						gatlingGunnerAudio.audio.volume   =    0;
					}
					
					if(gatlingGunBarrel != null) {
						// The barrel turns in proportion to the audio volume, so it speeds up and
						// slows down with the sound.
						gatlingGunBarrel.RotateAround(gatlingGunBarrel.up, gatlingGunnerAudio.audio.volume * Time.deltaTime * gatlingGunBarrelRotateSpeed);
					}
				} else {
					// When dead or outside play, the audio is stopped but isGatlingGunOn stays
					// set.
					if(gatlingGunnerAudio.audio.isPlaying) {
						gatlingGunnerAudio.audio.Stop();
					}
				}
			}
		}
		
		// Outside a round pause, the unit turns to face the target on the horizontal plane. It
		// fires when the cooldown is at zero or less, and otherwise plays an aiming idle and
		// counts down.
		if(!isDead && !isCover) {
			if(LevelStatics.isLevelGameOn) {
				if(canShoot && isShooting) {
					if(shootingRoundCooldownCounter <= 0) {
						if(shootingTarget != null) {
							Vector3 lookTarget    =    shootingTarget.position;
							lookTarget.y          =    myTransform.position.y;
							myTransform.LookAt(lookTarget);
						}
						if(shootingCooldownCounter <= 0) {
							
							float shootingCooldownFactor    =   1.0f;
							if(isSpeedBoost) {
								shootingCooldownFactor  =   speedBoostShootFactor;
							}
							
							// The counter is reloaded before Shoot, so a shot that Shoot cancels
							// still costs a full cooldown.
							shootingCooldownCounter    =    shootingCooldown * shootingCooldownFactor;
							Shoot();
						} else {
							// An aiming idle is picked: shoot_idle_move while moving if that clip
							// exists, shoot_high_idle when facing within sandbagShootingAngle of
							// the sandbag's right axis, and shoot_idle otherwise.
							if(animation["shoot_idle_move"] != null) {
								if(isMoving) {
									animation.CrossFade("shoot_idle_move");
								} else {
									if(sandbag != null) {
										if(Vector3.Angle(myTransform.forward, sandbag.transform.right) < sandbagShootingAngle) {
											animation.CrossFade("shoot_high_idle");
										} else {
											animation.CrossFade("shoot_idle");
										}
									} else {
										animation.CrossFade("shoot_idle");
									}
								}	
							} else {
								if(sandbag != null) {
									if(Vector3.Angle(myTransform.forward, sandbag.transform.right) < sandbagShootingAngle) {
										animation.CrossFade("shoot_high_idle");
									} else {
										animation.CrossFade("shoot_idle");
									}
								} else {
									animation.CrossFade("shoot_idle");
								}
							}
							ShootingCooldownCounter();
							
							if(gatlingGunnerAudio != null) {
								if(!isGatlingGunOn) {
									// The spin audio starts once the remaining cooldown is at or
									// below the threshold (0.15 s for soldiers, 0.5 s for others),
									// so the gun winds up before it fires. The volume is capped at
									// the effect volume.
									if(shootingCooldownCounter <= gatlingGunnerShootingCooldownCounterWhenAudioStarts) {
										isGatlingGunOn = true;
										gatlingGunAudioFlag = false;
										if(gatlingGunnerAudio.audio.volume > GameSettings.audioEffectVolume) {
											gatlingGunnerAudio.audio.volume  =  GameSettings.audioEffectVolume;
										}
										gatlingGunnerAudio.audio.Play();
									}
								}
							}
						}
					} else {
						// During the round pause, the magazine is refilled on every frame and the
						// pause counts down.
						SetShootCount(maxShootCount);
						shootingRoundCooldownCounter    -=    Time.deltaTime;
					}
				}
			} else {
				// Outside play, a living unit that is not in cover goes back to its idle clip.
				animation.CrossFade(idleAnimationName);
			}			
		}
		
		// The base update runs last, after this frame's damage and state changes.
		base.Update();
	}
	
	protected override void FixedUpdate() {
		// Movement runs in physics steps because Move scales by Time.fixedDeltaTime.
		if(!isDead && !isCover && LevelStatics.isLevelGameOn) {
			if(isMoving) {
				Move();
			}
		}
		base.FixedUpdate();
	}
	
	///
	/// Move. Move the character from current waypoint to the desired waypoint, you have to make sure the path is set
	/// Other wise first you have to seek path with seeker component in Script.The path consists of 3 dimensions (vector3 object) 
	/// The x, y and z positions
	protected void Move()
	{
		if (path == null)
		{
			//We have no path. To start moving set it!
			return;
		}
		
		//The full path is finished for current waypoint.Finish it.
		if (currentWaypoint >= path.vectorPath.Length)
		{
			// At the end of the path the counter is reset but the path is kept, so setting
			// isMoving again would walk the same path from the start.
			currentWaypoint = 0;
			isMoving        = false;
			return;
		}
		
		// Direction to the next waypoint
		Vector3 dir = (path.vectorPath[currentWaypoint]-myTransform.position).normalized;
		
		// The boost factor replaces the normal factor; the two are not multiplied together.
		float moveFactor   =   1;
		

		moveFactor      =   speedMoveFactor;
		if(isSpeedBoost) {
			moveFactor  =   speedBoostMoveFactor;
		}
		
		//Multiply with speed factor to get realistic movement speed
		if(isSpecialist) {
			// With the 0.025 scale used in the Translate below, a speed of 600 at factor 1 and a
			// 0.02 s step moves 600·0.02·0.025 = 0.3 units per step.
			dir *= characterSpeed * moveFactor * Time.fixedDeltaTime;
		} else {
			dir *= characterSpeed * moveFactor * Time.fixedDeltaTime;
		}
		
		//Turn towards the direction of the target
		if(isSoldier) {
			if(currentWaypoint < path.vectorPath.Length - 1 && currentWaypoint > 0) {
				if(shootingTarget == null || (shootingTarget.GetComponent<CharacterBase>() != null && shootingTarget.GetComponent<CharacterBase>().isDead)) {
					Vector3 lookTarget      =    path.vectorPath[currentWaypoint + 1];
					lookTarget.y            =    myTransform.position.y;
					// Each step turns by turningSmoothing of the signed angle to the next
					// waypoint; at 0.3, a 40° gap gives a 12° turn.
					myTransform.Rotate(Vector3.up * Functions.AngleAroundAxis (myTransform.forward, (lookTarget - myTransform.position).normalized, Vector3.up) * turningSmoothing);
				}
			}
			// The walking statistic adds the squared step length times 0.001.
			PermanentStatistics.walkingDistance    +=    dir.sqrMagnitude * 0.001f;
		} else {
			if(currentWaypoint < path.vectorPath.Length - 1 && currentWaypoint > 0) {
				Vector3 lookTarget      =    path.vectorPath[currentWaypoint + 1];
				lookTarget.y            =    myTransform.position.y;
				myTransform.Rotate(Vector3.up * Functions.AngleAroundAxis (myTransform.forward, (lookTarget - myTransform.position).normalized, Vector3.up) * turningSmoothing);
			}
		}
		//Translate the character object in the direction towards. Move.
		myTransform.Translate(dir * 0.025f, Space.World);
		
		// Move advances to the next waypoint once inside nextWaypointDistance. The end-of-path
		// check at the top of the next call catches the last one.
		if((path.vectorPath[currentWaypoint]-myTransform.position).sqrMagnitude < nextWaypointDistance*nextWaypointDistance) {
			currentWaypoint++;
			return;
		}
	}
	
	public void SetShootCount(int val) {
		shootCount    =   val;
	}
	
	protected void Shoot()
	{
		// When checkCanShootRenderer and the main camera are set, the shot is cancelled if that
		// renderer is not visible or Functions.CheckCanEnemyShoot rejects its viewport position.
		if(checkCanShootRenderer != null && LevelStatics.myMainCamera != null) {
			Vector3 targetInCameraViewport = LevelStatics.myMainCamera.WorldToViewportPoint(checkCanShootRenderer.transform.position);
			if(!checkCanShootRenderer.isVisible || (checkCanShootRenderer.isVisible && !Functions.CheckCanEnemyShoot(targetInCameraViewport, GameSettings.EnemyCancelShootingType.Character))) {
				isShooting = false;
				StopGatlingGun();
				return;
			}
		}
		
		if(shootingTarget != null) {
			
			CharacterBase shootingTargetCharacterBase = shootingTarget.GetComponent<CharacterBase>();
			// A dead target ends the shooting, but a wounded target is still fired at, since the
			// condition needs isWounded to be false. Only non-soldiers also stop moving here.
			if(shootingTargetCharacterBase != null && shootingTargetCharacterBase.isDead && !shootingTargetCharacterBase.isWounded) {
				isShooting    =    false;
				StopGatlingGun();
				if(!isSoldier) {
					isMoving  =    false;
				}
				return;
			}
			
			if(barrel != null) {
				if(shootCount > 0) {
					
					// Non-soldiers fire only with a clear line. Both ray ends are raised by a
					// share of the target's collider height (0.4 for SoldierVehicle, 0.85
					// otherwise), so a 2-tall target raises both by 1.7. Any ground, prop,
					// vegetation, building, enemy vehicle or BlockBullet collider in between stops
					// the burst.
					if(!isSoldier) {
						
						Vector3 shootingTargetPosition = shootingTarget.position;
						Vector3 myPosition = myTransform.position;
						if(shootingTarget.CompareTag("SoldierVehicle")) {
							shootingTargetPosition.y += shootingTarget.collider.bounds.size.y * 0.4f;
							myPosition.y             += shootingTarget.collider.bounds.size.y * 0.4f;
						} else {
							shootingTargetPosition.y += shootingTarget.collider.bounds.size.y * 0.85f;
							myPosition.y             += shootingTarget.collider.bounds.size.y * 0.85f;
						}
					
						RaycastHit hit = new RaycastHit();
						Vector3 forward = shootingTargetPosition - myPosition;
						int myLayerMask = 1 << LayerMask.NameToLayer("Ground")
										| 1 << LayerMask.NameToLayer("Props and Buildings")
										| 1 << LayerMask.NameToLayer("Vegetation")
										| 1 << LayerMask.NameToLayer("Destructible Buildings")
										| 1 << LayerMask.NameToLayer("EnemyVehicles")
										| 1 << LayerMask.NameToLayer("BlockBullet");
					
						if(!Physics.Raycast(myPosition, forward, out hit, Vector3.Distance(shootingTargetPosition, myPosition), myLayerMask))
						{
							// A guard inside a building shows the building's health bar; other
							// units show their own.
							if(guardBuildingState != null) {
								guardBuildingState.ShowHealthBar();
							} else {
								ShowHealthBar();
							}
							ShootBullet();
							if(levelMusic != null) {
								levelMusic.TriggerAction();
							}
						} else {
							isShooting = false;
							StopGatlingGun();
						}
					} else {
						// Soldiers fire without a line-of-sight test.
						ShootBullet();
					}
				}
				else
				{
					// An empty magazine starts the round pause. Gatling units also get their
					// cooldown floor, and the target's attack indicator is hidden.
					shootingRoundCooldownCounter = shootingRoundCooldown;
					
					if(gatlingGunnerAudio != null) {
						SetShootingCooldownCounter(gatlingGunnerMinShootingCooldownCounterInShootingStart);
					}
					
					AttackIndicator tempAtckInd = shootingTarget.GetComponent<AttackIndicator>();
					if(tempAtckInd != null) {
						tempAtckInd.Hide();
					}
					
					// The same line-of-sight test, always using the 0.85 height share. If the line
					// is blocked, the target is dropped as well, so a new one has to be set before
					// firing again.
					Vector3 shootingTargetPosition = shootingTarget.position;
					Vector3 myPosition = myTransform.position;
					shootingTargetPosition.y += shootingTarget.collider.bounds.size.y * 0.85f;
					myPosition.y             += shootingTarget.collider.bounds.size.y * 0.85f;
				
					RaycastHit hit = new RaycastHit();
					Vector3 forward = shootingTargetPosition - myPosition;
					int myLayerMask = 1 << LayerMask.NameToLayer("Ground")
										| 1 << LayerMask.NameToLayer("Props and Buildings")
										| 1 << LayerMask.NameToLayer("Vegetation")
										| 1 << LayerMask.NameToLayer("Destructible Buildings")
										| 1 << LayerMask.NameToLayer("EnemyVehicles")
										| 1 << LayerMask.NameToLayer("BlockBullet");
				
					if(Physics.Raycast(myPosition, forward, out hit, Vector3.Distance(shootingTargetPosition, myPosition), myLayerMask)) {
						isShooting       =    false;
						StopGatlingGun();
						shootingTarget   =    null;
					}
				}
			}
		} else {
			// With no target, the unit stops and goes into a round pause, so a newly set target
			// waits for the pause before the first shot.
			isShooting                  =    false;
			StopGatlingGun();
			if(!isSoldier) {
				isMoving    =   false;
			}
			shootingRoundCooldownCounter     =    shootingRoundCooldown;
			if(gatlingGunnerAudio != null) {
				SetShootingCooldownCounter(gatlingGunnerMinShootingCooldownCounterInShootingStart);
			}
		}		
	}
	
	private void StopGatlingGun() {
		// This only marks the audio for wind-down; Update performs the ramp and stops it. If the
		// audio is not playing, nothing changes.
		if(gatlingGunnerAudio != null && gatlingGunnerAudio.audio.isPlaying) {
			gatlingGunAudioFlag    = true;
		}
	}
	
	private void ShootBullet() {
		if(shootingTarget != null)
		{
			bool isTargetHigh = false;
			// Facing the sandbag within the angle moves the barrel to a fixed raised local
			// position and later selects "shoot_high". Otherwise the barrel goes back to its
			// position from Start.
			if(sandbag != null) {
				if(Vector3.Angle(myTransform.forward, sandbag.transform.right) < sandbagShootingAngle) {
					isTargetHigh           =    true;
					barrel.localPosition   =    new Vector3(0.532075f, 3.342957f, 4.122499f);
				} else {
					barrel.localPosition   =    barrelOriginalLocalPosition;
				}
			} else {
				barrel.localPosition   =    barrelOriginalLocalPosition;
			}
			
			Vector3 lookPoint              =    shootingTarget.position;
			lookPoint.y                    =    myTransform.position.y;
			myTransform.LookAt(lookPoint);
			
			Vector3 barrelTargetPoint  =   shootingTarget.transform.position;
			// Lead aim moves the aim point along the target's forward. Distance is clamped to
			// 30–70 and mapped to a factor of 0.5–1. The angle between the target's and the
			// barrel's forward is clamped to 40–140 and mapped inversely to 35–15.
			if(usePreShooting && bulletShooterType != BulletStorage.BulletShooterType.EnemySniper) {
				preShootingDistance = Vector3.Distance(myTransform.position, shootingTarget.position);
				if(preShootingDistance < preShootingCorrectionMinDistance) {
					preShootingDistance = preShootingCorrectionMinDistance;
				} else if(preShootingDistance > preShootingCorrectionMaxDistance) {
					preShootingDistance = preShootingCorrectionMaxDistance;
				}
				// For example, a distance of 50 gives (50-30)/40 = 0.5, so the factor is 0.75. An
				// angle of 90 gives 1 - 50/100 = 0.5, so the correction is 25. The aim moves 25 ×
				// 0.75 = 18.75 units ahead.
				preShootingCorrectionFactor = (preShootingDistance - preShootingCorrectionMinDistance) / (preShootingCorrectionMaxDistance - preShootingCorrectionMinDistance);
				preShootingCorrectionFactor = Mathf.Lerp(preShootingMinCorrectionFactor, preShootingMaxCorrectionFactor, preShootingCorrectionFactor);
				
				// barrel.forward is read before the LookAt below, so this angle uses the barrel's
				// orientation from before this shot's aiming.
				preShootingAngle = Vector3.Angle(shootingTarget.forward, barrel.forward);
				if(preShootingAngle < preShootingCorrectionMinAngle) {
					preShootingAngle = preShootingCorrectionMinAngle;
				} else if(preShootingAngle > preShootingCorrectionMaxAngle) {
					preShootingAngle = preShootingCorrectionMaxAngle;
				}
				preShootingCorrection = 1 - ((preShootingAngle - preShootingCorrectionMinAngle) / (preShootingCorrectionMaxAngle - preShootingCorrectionMinAngle));
				preShootingCorrection = Mathf.Lerp(preShootingMinCorrection, preShootingMaxCorrection, preShootingCorrection);
				
				barrelTargetPoint += shootingTarget.forward * preShootingCorrection * preShootingCorrectionFactor;
			}
			
			// The aim height is half the collider for normal targets and a tenth otherwise. For
			// soldiers aiming at a "Mig" target, the point moves down by 0.4 of the height, so a
			// 10-tall target is aimed at +1 instead of +5.
			if(shootingTarget.collider != null)	
			{
				if(useNormalTargets)
				{
					barrelTargetPoint.y += shootingTarget.collider.bounds.size.y * 0.5f;
				}
				else
				{
					barrelTargetPoint.y += shootingTarget.collider.bounds.size.y * 0.1f;
				}
				if(isSoldier && shootingTarget.CompareTag("Mig"))
				{
					barrelTargetPoint.y -= shootingTarget.collider.bounds.size.y * 0.5f;
					barrelTargetPoint.y += shootingTarget.collider.bounds.size.y * 0.1f;
				}
			}
			else
			{
				barrelTargetPoint.y += 1.0f;
			}
			barrel.LookAt(barrelTargetPoint);
			
			// The value drawn from ov turns the barrel for this shot only. The same rotation is
			// undone after the bullet is placed, so the spread never builds up.
			float shuffleAngle = ov.Next();

			barrel.Rotate(0, shuffleAngle, 0);
			
			Transform tempBullet;

			// Soldiers that are not specialists, with a non-zero EquipWeapons value, take their
			// bullet from WeaponEquip. Flame bullets are parented to an arm bone. The rocket case
			// swaps in a normal storage bullet and launches a rocket at the target. All other
			// units draw from bulletStorage by shooter type.
			if(myTag == Blink.MyTags.Soldier && (int) WeaponsManager.EquipWeapons != 0 && !isSpecialist)
			{
				tempBullet    =    WeaponEquip.GetBullet(WeaponsManager.EquipWeapons, shootingDestroyBullet);
				if(bulletShooterType == BulletStorage.BulletShooterType.WeaponsFlame) {
					tempBullet.SetParent(myTransform.FindChild("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box003"));
					tempBullet.GetComponent<CountFlameDamage>().SetCharacterSoldierScript(transform);
				} else if(bulletShooterType == BulletStorage.BulletShooterType.WeaponsRocket) {
					tempBullet    =    bulletStorage.GetBullet(BulletStorage.BulletShooterType.SoldierNormal);
					
					RocketLauncher rocketLauncher = base.gameObject.GetComponentInChildren<RocketLauncher>();
					rocketLauncher.LaunchRocket(shootingTarget.position);
				}
			}
			else
			{
				tempBullet    =    bulletStorage.GetBullet(bulletShooterType);
			}
			
			
			
			if(tempBullet != null) {
				tempBullet.position   =    barrel.transform.position;
				tempBullet.rotation   =    barrel.transform.rotation;
			}
			
			BulletHit tempBulletBullet = (tempBullet) ? tempBullet.GetComponent<BulletHit>() : null;
			if(tempBulletBullet != null)
			{
				// canHitWounded is passed to one bullet and cleared further down, so each shot
				// that should hit wounded units needs it set again.
				if(canHitWounded) {
					tempBulletBullet.canHitWounded = true;
				}
				
				tempBulletBullet.isMoving    =    true;
				tempBulletBullet.shooter     =    myTransform;
				tempBulletBullet.speed       =    shootingBulletSpeed;
				
				//When this is singleplay
				if(!MenuProperties.nextMissionIsZombie) {
					if(isSoldier) {
						
						float totalHitDamage = 1.0f;
							
						totalHitDamage      += PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage);
						tempBulletBullet.hitForce     *= totalHitDamage;
							
						totalHitDamage      =   1.0f;
						totalHitDamage      +=   PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage) + FormationRelation.currentSkillData.Damage;
						tempBulletBullet.hitForce     *= totalHitDamage;

						if(!isSpecialist) {
							tempBulletBullet.hitForce     +=   GameSettings.camoAddedShootingHitDamage;
						}
					}
				}
				
				// The bullet goes back to storage after shootingDestroyBullet seconds.
				tempBulletBullet.SetBulletToStorageWait(shootingDestroyBullet);
				tempBulletBullet.ActivateBulletTrail();
			}
			
			AreaDamage areaDamage = (tempBullet) ? tempBullet.GetComponent<AreaDamage>() : null;
			// Area-damage bullets take 100 damage for an equipped bazooka and 50 for an equipped
			// rocket. They are pushed by the SoldierShoot force and destroyed after the bazooka
			// explosion time, so soldierShoot must be set.
			if(areaDamage) {
				if(WeaponsManager.EquipWeapons == WeaponsManager.WeaponsType.WeaponsBazooka) {
					areaDamage.damage    =    100;
				} else if(WeaponsManager.EquipWeapons == WeaponsManager.WeaponsType.WeaponsRocket) {
					areaDamage.damage    =    50;
				}
				
				Rigidbody rb  =   tempBullet.GetComponent<Rigidbody>();
				if(rb != null) {
					rb.AddRelativeForce(Vector3.forward * soldierShoot.bazookaRelativeForce);
				}
				
				tempBullet.GetComponent<AreaDamage>().SetShooter(myTransform);
				Destroy(tempBullet.gameObject, soldierShoot.bazookaExplosionTime);
			}
			
			barrel.Rotate(0, -shuffleAngle, 0);
			
			canHitWounded    =    false;
			
			// "shoot_high" plays for the sandbag stance chosen above. The very short crossfade
			// restarts the shot clip on each bullet.
			if(!isTargetHigh) {
				animation.CrossFade("shoot", 0.001f);
			} else {
				animation.CrossFade("shoot_high", 0.001f);
			}
			
			if(shootAudioClips != null && shootAudioClips.Length > 0) {
				int randomIndex     =    Functions.GetRandomIndexFromArray(shootAudioClips.Length);
				barrel.audio.clip   =    shootAudioClips[randomIndex];
			}
			// Fake 3D volume is max × (1 - d²/D²) × the effect volume. With max 1, D = 75 and the
			// listener 30 away, that is 1 - 900/5625 = 0.84.
			if(useFake3DAudio && audioListener != null) {
				barrel.audio.volume = fake3DAudioVolumeMaxShoot * (1 - (audioListener.position - barrel.position).sqrMagnitude / (fake3DAudioDistanceMaxShoot * fake3DAudioDistanceMaxShoot));
				barrel.audio.volume *= GameSettings.audioEffectVolume;
			} else {
				barrel.audio.volume = barrelAudioOriginalVolume * GameSettings.audioEffectVolume;
			}
			barrel.audio.Play();
			
			if(canUseBulletShells && bulletShellParticle != null) {
				bulletShellParticle.transform.particleSystem.Play();
			}
			
			// The muzzle flash emits for muzzleFlameTime seconds. WaitToSetMuzzleEmit turns it
			// off.
			if(muzzleFlame != null) {
				muzzleFlame.particleEmitter.emit     =    true;
				
				StartCoroutine(WaitToSetMuzzleEmit(muzzleFlameTime));
			}
			
			if(shootingEffectInGround != null) {
				// The ground effect is tilted to the ground normal found by a ray from 1 unit
				// above. It is shown for shootingEffectTimeInGround seconds and then hidden by
				// WaitToSetShootingEffectInGroundOff.
				int myLayerMask = 1 << LayerMask.NameToLayer("Ground");
				Vector3 positionLifted =    shootingEffectInGround.position + new Vector3(0, 1, 0);
				if(Physics.Raycast(positionLifted, Vector3.down, out shootingEffectInGroundHit, 5, myLayerMask)) {
					shootingEffectInGround.rotation  =   Quaternion.FromToRotation(Vector3.up, shootingEffectInGroundHit.normal);
				}
				shootingEffectInGround.renderer.enabled    =    true;
				
				StartCoroutine(WaitToSetShootingEffectInGroundOff(shootingEffectTimeInGround));
			}
			
			// When this reaches zero, the next Shoot call takes the round-end branch.
			shootCount--;
		} 
	}
	
	/// <summary>Throws a grenade with some randomness, also sets who is the shooter</summary>
	/// <param name="startPosition">The start point of the grenade</param>
	/// <param name="shooter">The object that is throwing this grenade</param>
	/// <param name="target">The target point of the grenade</param>
	/// <param name="accuracy">The smaller, the target point is more messed up with randomness</param>
	public virtual void ThrowGrenade(Vector3 startPosition, Transform shooter, Vector3 target, float accuracy) {
		if(soldierShoot) {
			Transform grenadeTransformToReturn    =    (Transform)Instantiate(soldierShoot.grenadePrefab, startPosition, soldierShoot.grenadePrefab.rotation);
			grenadeTransformToReturn.GetComponent<AreaDamage>().SetShooter(shooter);
			Rigidbody rb    =    grenadeTransformToReturn.GetComponent<Rigidbody>();
			if(rb != null) {
				// The distance is capped at 60. The aim point is raised above the target by that
				// distance, so on level ground the throw direction leans about 45° upward.
				float distance = Vector3.Distance(grenadeTransformToReturn.position, target);
				if(distance > 60) {
					distance = 60;
				}
				Vector3 heightOffset = new Vector3(target.x, target.y + distance, target.z);
				Vector3 force = (heightOffset - grenadeTransformToReturn.position).normalized;
				
				
				// The force is a base of 6500, plus extra for targets up to 2.5 higher, plus
				// close-range boosts under 40 and 30, all times distance/140. Level at 20: (6500 +
				// 2000·0.8 + 2500·0.8) × 20/140 ≈ 1443. At 60: 6500 × 60/140 ≈ 2786.
				rb.AddForce(force * ((6500 + (target.y > startPosition.y ? (target.y - startPosition.y > 2.5f ? 2.5f : target.y - startPosition.y) : 0) * (400 * (1 - distance * 0.01f + ((distance < 30) ? distance * 0.01f * 2 : 0) + ((distance < 20) ? distance * 0.01f * 8f : 0))) + (distance < 40 ? 2000f * (1.0f - distance * 0.01f) : 0) + (distance < 30 ? 2500f * (1.0f - distance * 0.01f) : 0)) * (distance / 140.0f)));
				rb.AddTorque(grenadeTransformToReturn.TransformDirection(Vector3.up) * 4000);
				rb.AddTorque(grenadeTransformToReturn.TransformDirection(Vector3.left) * 4000);
			}
			// The six-second fuse runs as a coroutine on this character, and Unity stops
			// coroutines when their object is destroyed, so the timed explosion needs this
			// character to still exist.
			StartCoroutine(WaitToExplodeGrenade(6.0f, grenadeTransformToReturn));
		}
	}
	
	private IEnumerator WaitToExplodeGrenade(float seconds, Transform grenade) {
		yield return new WaitForSeconds(seconds);
		// The grenade may already have been destroyed, so it is checked before Explosion is
		// called.
		if(grenade != null && grenade.GetComponent<AreaDamage>() != null) {
			grenade.GetComponent<AreaDamage>().Explosion();
		}
	}
	
	/// <summary>Fires a bazooka towards target, also sets who is the shooter</summary>
	/// <param name="startPointTransform">The start point of the bazooka missile</param>
	/// <param name="shooter">The object that is fireing this bazooka missile</param>
	/// <param name="target">The target point, actually this value is not important for the bazooka since the missile is
	/// following a rocket missile behaviour but we keep if for the generality of the other soldier functions</param>
	/// <param name="accuracy">This value is also not used for the generality of the other soldier functions</param>
	public virtual void FireBazooka(Transform startPointTransform, Transform shooter, Vector3 target, float accuracy) {
		// Unlike ThrowGrenade, this does not check soldierShoot, so it must be set first.
		Transform bazookaTransformToReturn    =    (Transform) Instantiate(soldierShoot.bazookaPrefab, startPointTransform.position, startPointTransform.rotation);
		
		Rigidbody rb  =   bazookaTransformToReturn.GetComponent<Rigidbody>();
		if(rb != null) {
			rb.AddRelativeForce(Vector3.forward * soldierShoot.bazookaRelativeForce);
		}
		
		bazookaTransformToReturn.GetComponent<AreaDamage>().SetShooter(shooter);
		// The missile is destroyed after the bazooka explosion time whether it has hit anything or
		// not.
		Destroy(bazookaTransformToReturn.gameObject, soldierShoot.bazookaExplosionTime);
	}
	
	public void SetMovementTarget(Vector3 target)
	{
		movementTarget    =    target;
	}
	
	public Vector3 GetMovementTarget()
	{
		return movementTarget;
	}
	
	public void SetShootingTarget(Transform target) {
		shootingTarget    =    target;
	}
	
	private void ShootingCooldownCounter() {
		// Update calls this only on frames when no shot was fired.
		shootingCooldownCounter    -=    Time.deltaTime;
	}
	
	public void SetShootingCooldownCounter(float val)
	{
		// Non-soldier gatling units never drop below their spin-up floor of 1 s, so every burst
		// leaves time for the audio wind-up.
		if(!isSoldier && gatlingGunnerAudio != null) {
			shootingCooldownCounter     =    val;
			if(shootingCooldownCounter < gatlingGunnerMinShootingCooldownCounterInShootingStart) {
				shootingCooldownCounter    =    gatlingGunnerMinShootingCooldownCounterInShootingStart;
			}
		} else {
			shootingCooldownCounter     =    val;
		}
	}
	
	public float GetShootingCooldownCounter()
	{
		return shootingCooldownCounter;
	}
	
	public void RandomStartShootingCooldown() {
		// A random start between 0 and 1 second means units that begin together do not all fire on
		// the same frame.
		shootingCooldownCounter   =    Random.value;
	}

	public virtual void HitCharacter(float hitForce, Transform enemyTarget, bool showHit,
		Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet,
	    CountAreaDamage.DamageType damageType)
	{
		// The blink plays when the unit is alive or wounded, so already dead units do not blink
		// again.
		if(hitPoints > 0) {
			HitBlink();
		} else if(isWounded) {
			HitBlink();
		}
		// Cover only softens non-bullet damage; bullets always deal their full force.
		hitPoints -= (!isBullet) ? ((isCover) ? (hitForce * coverHitDecreaseFactor) : hitForce) : hitForce;
		
		// Every hit on a soldier lowers the multiplier points. Flame damage does so at most once
		// every 1.5 s, because burning hits arrive repeatedly.
		if(isSoldier) {
			if(damageType == CountAreaDamage.DamageType.Flamethrower || damageType == CountAreaDamage.DamageType.Flame) {
				if(Time.time - lastFlameDamageTime > 1.5f) {
					lastFlameDamageTime    =    Time.time;
					LevelStatics.DecreaseMultiplierPoints(GameSettings.flamerMultiplierPointsDecrease);
				}
			} else {
				LevelStatics.DecreaseMultiplierPoints(GameSettings.enemyMultiplierPointsDecrease);
			}
		}
		
		// A wounded unit's health bar is not updated. Otherwise, at zero or below the bar switches
		// to its death state.
		if(healthBar != null) {
			if(!isWounded) {
				if(hitPoints <= 0) {
					healthBar.DeathHealthBar();
					healthBar.UpdateHealthBar(hitPoints / GetOriginalHitPoints());
				} else {
					healthBar.ShowHealthBar();
					healthBar.UpdateHealthBar(hitPoints / GetOriginalHitPoints());
				}
			}	
		}
		
		// A flamethrower hit sets the unit on fire only if it is not already burning.
		// flameTimeCounter starts the limit that Update enforces.
		if(damageType == CountAreaDamage.DamageType.Flamethrower && flameParticle != null && flameParticle.particleSystem != null && !flameParticle.particleSystem.isPlaying) {
			flameParticle.particleSystem.Play();
			flameTimeCounter = Time.time;
		}
		
		
		bool isBigZombie = false;
		
		
		// These component checks decide the hit effect size, the knockback exemptions and the
		// death handling below.
		if(GetComponent<CharacterEnemyJuggernautCharge>() != null || GetComponent<CharacterEnemyJuggernautStand>() != null) {
			isBigZombie = true;
		}
		
		bool isEnemyFlamer    =    false;
		if(GetComponent<CharacterEnemyFlamer>() != null) {
			isEnemyFlamer    =    true;
		}
		
		bool isSoldierFlamer    =    false;
		if(GetComponent<CharacterSoldierFlamer>() != null) {
			isSoldierFlamer    =    true;
		}

		if(showHit)
		{
			// The hit effect spawns at half the collider's height, doubled in size for big
			// zombies. Flame hits are destroyed after 1.5 times the emitter's maximum particle
			// lifetime; other hits destroy themselves.
			float yPos = 1.2f;
			if(collider != null) {
				yPos = collider.bounds.size.y * 0.5f;
			}
			
			Transform hit   =   (Transform) Instantiate(areaDamageHitPrefab, myTransform.position + new Vector3(0, yPos, 0), areaDamageHitPrefab.rotation);
			if(hit.audio != null) {
				hit.audio.volume    *=    GameSettings.audioEffectVolume;
			}
			
			if(isBigZombie) {
				hit.particleEmitter.minSize  *=  2;
				hit.particleEmitter.maxSize  *=  2;
			}

			if(damageType != CountAreaDamage.DamageType.Flame && damageType != CountAreaDamage.DamageType.Flamethrower)
			{
				hit.particleEmitter.emit    =   true;
				hit.GetComponent<ParticleAnimator>().autodestruct    =    true;
			} else {
				Destroy(hit.gameObject, hit.particleEmitter.maxEnergy * 1.5f);
			}
			
			if(isSoldier) {
				// A soldier struck by a CharacterEnemyCharge with attack type 0 plays a hit clip
				// on the effect. Other hits play the shared hurt clip, but only while the soldier
				// is alive and the clip is not already playing.
				if(damageType == CountAreaDamage.DamageType.Zombie && enemyTarget != null && enemyTarget.GetComponent<CharacterEnemyCharge>() != null
					&& (int) enemyTarget.GetComponent<CharacterEnemyCharge>().zombieAttackType == 0) {
					if(hit.audio != null) {
						if(areaDamageHitAudio != null && areaDamageHitAudio.Length > 0) {
							int randomIndex   =   Functions.GetRandomIndexFromArray(areaDamageHitAudio.Length);
							hit.audio.clip    =   areaDamageHitAudio[randomIndex];
						}
						if(!hit.audio.isPlaying) {
							hit.audio.Play();
						}
					}
				} else {
					if(soldiersAreaDamageAudio != null) {
						if(areaDamageHurtAudio != null && areaDamageHurtAudio.Length > 0) {
							int randomIndex                     =   Functions.GetRandomIndexFromArray(areaDamageHurtAudio.Length);
							soldiersAreaDamageAudio.audio.clip  =   areaDamageHurtAudio[randomIndex];
						}
						if(hitPoints > 0 && !soldiersAreaDamageAudio.audio.isPlaying) {
							soldiersAreaDamageAudio.audio.volume   =   soldiersAreaDamageAudioOriginalVolume * GameSettings.audioEffectVolume;
							soldiersAreaDamageAudio.audio.Play();
						}
					} else {
						// If the shared hurt audio was missing, it is looked up again so the next
						// hit can use it.
						soldiersAreaDamageAudio    =    GameObject.FindGameObjectWithTag("SoldiersAreaDamageAudio");
					}
				}
			}
		}
		
		if(hitPoints <= 0) {
			
			if(!isDead) {
				// A burning unit that dies has its flame lowered to 0.6 of its height.
				if(flameParticle != null && flameParticle.particleSystem.isPlaying) {
					flameParticle.localPosition    =    new Vector3(flameParticle.localPosition.x, flameParticle.localPosition.y * 0.6f, flameParticle.localPosition.z);
				}
			}
			
			if(hitPhysicalForceForward > 0 || hitPhysicalForceUp > 0) {
				
				// Knockback needs a non-zero hit position and is skipped for big zombies, enemy
				// flamers and giant zombies. Bullet hits face the shooter unless the unit is
				// wounded; explosions face the blast point on the horizontal plane.
				if(hitOrExplosionPosition != Vector3.zero) {
					bool addForce = true;
					if(isBigZombie || isEnemyFlamer || (isZombie && GetComponent<CharacterEnemyCharge>() != null && GetComponent<CharacterEnemyCharge>().zombieAttackType == CharacterEnemyCharge.ZombieAttackType.Giant)) {
						addForce = false;
					}
					if(addForce) {
						if(isBullet) {
							if(!isWounded && enemyTarget != null) {
								myTransform.LookAt(enemyTarget);
							}
						} else {
							Vector3 lookAtPoint = hitOrExplosionPosition;
							lookAtPoint.y = myTransform.position.y;
							myTransform.LookAt(lookAtPoint);
						}
						// The push is backward and upward in local space. Forward 300 and up 200
						// push 300 back and 200 up, with rotation frozen so the body stays
						// upright.
						Vector3 dir = myTransform.TransformDirection(Vector3.back) * hitPhysicalForceForward
							+ myTransform.TransformDirection(Vector3.up) * hitPhysicalForceUp;
						if(myTransform.rigidbody == null) {
							myTransform.gameObject.AddComponent<Rigidbody>();
							myTransform.rigidbody.freezeRotation   =    true;
						} else {
							myTransform.rigidbody.freezeRotation   =    true;
							myTransform.rigidbody.useGravity  =    true;
							myTransform.rigidbody.isKinematic =    false;
						}
						// Wounded units hit by bullets get no push, even though their rigidbody is
						// prepared above.
						if(!isBullet || !isWounded) {
							myTransform.rigidbody.AddForce(dir);
						}
					}
				}
			}
			
			// A second lethal hit on a wounded unit stops the wounded sound and plays a death
			// clip. It then marks the unit dead, holds the static pose of its die clip and removes
			// the TouchRaycastCollider child. All of this requires woundedPoint.
			if(isWounded) {
				if(woundedPoint != null) {
					woundedPoint.audio.Stop();
					if(dieAudioClips != null && dieAudioClips.Length > 0) {
						int randomIndex    =    Functions.GetRandomIndexFromArray(dieAudioClips.Length);
						audio.clip                   =    dieAudioClips[randomIndex];
					}
					audio.volume           =    myAudioOriginalVolume * GameSettings.audioEffectVolume;
					audio.Play();
				
					isWounded              =    false;
					isDead                 =    true;
					
					SetDieStaticAnimationOn();
					
					Transform characterTriggerTransform    =    myTransform.Find("TouchRaycastCollider");
					if(characterTriggerTransform != null) {
						Destroy(characterTriggerTransform.gameObject);
					}
				}
			}
			
			else if(!isDead && !isWounded) {
				
	
				if(!isSoldier) {
					
					// If the wound roll succeeds, isWounded becomes true here. The death handling
					// further down in this same call then runs as a wounded unit: it uses
					// woundedDeadTime for removal and skips the death sound and die animation.
					float randomValue = Random.value;
					if(randomValue < possibilityOfWounding) {
						if(woundedPoint != null) {
							if(woundedAudioClips != null && woundedAudioClips.Length > 0) {
								int randomIndex    =    Functions.GetRandomIndexFromArray(woundedAudioClips.Length);
								woundedPoint.audio.clip      =    woundedAudioClips[randomIndex];
							}
							woundedPoint.audio.volume    *= GameSettings.audioEffectVolume;
							woundedPoint.audio.Play();
						}
						
						destroyTimeAfterDeath    =    GameSettings.woundedDeadTime;
						
						isWounded                                =    true;
						// The wounded sound stops looping after a fraction of the wounded time.
						StartCoroutine(WaitToEndWoundedAudioAndEffect(GameSettings.woundedDeadTime * GameSettings.woundedStopAudioAndEffectTimeFactor));
						if(animation["wounded"]) {
							animation.CrossFade("wounded");
						}
					}
					
					AttackIndicator tempAtckInd = myTransform.GetComponent<AttackIndicator>();
					if(tempAtckInd != null) {
						tempAtckInd.Hide();
					}
				} else {
					if(isSpecialist) {
						// A dead specialist is marked not alive by name: DeltaForce 0,
						// MachineGunner 1, Medic 2, Airborne 3, Grenadier 4, Flamethrower 5,
						// GatlingGunner 6.
						if(name.Contains("DeltaForce"))
						{ 
							SoldierStorage.specialistData[0].alive    =    false;
						}
						if(name.Contains("MachineGunner"))
						{
							SoldierStorage.specialistData[1].alive    =    false;
						}
						if(name.Contains("Medic"))
						{
							SoldierStorage.specialistData[2].alive    =    false;
						}
						if(name.Contains("Airborne"))
						{
							SoldierStorage.specialistData[3].alive    =    false;
						}
						if(name.Contains("Grenadier"))
						{
							SoldierStorage.specialistData[4].alive    =    false;
						}
						if(name.Contains("Flamethrower"))
						{
							SoldierStorage.specialistData[5].alive    =    false;
						}
						if(name.Contains("GatlingGunner"))
						{
							SoldierStorage.specialistData[6].alive    =    false;
						}
					}
					
					// A soldier's death reason is reported once per character through the
					// "LevelEnd" object, mapped from the damage type. In zombie missions the
					// reason comes instead from the killer's name. Both paths assume that object
					// and its component exist.
					if(!MenuProperties.nextMissionIsZombie && levelEndCheck == null) {
						levelEndCheck            =    GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<LevelEndCheck>();
						switch(damageType) {
						case CountAreaDamage.DamageType.Bullet:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_BULLET");
							break;
						case CountAreaDamage.DamageType.Dynamite:
						case CountAreaDamage.DamageType.SuicideExplosion:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_SUICIDE");
							break;
						case CountAreaDamage.DamageType.Grenade:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_SOLDIER_GRENADE");
							break;
						case CountAreaDamage.DamageType.EnemyGrenade:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_ENEMY_GRENADE");
							break;
						case CountAreaDamage.DamageType.Bazooka:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_SOLDIER_BAZOOKA");
							break;
						case CountAreaDamage.DamageType.SoldierAirStrike:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_SOLDIER_AIRSTRIKE");
							break;
						case CountAreaDamage.DamageType.Mine:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_MINE");
							//Update Achievement
							AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.WATCH_YOUR_STEP);
							break;
						case CountAreaDamage.DamageType.EnemyAirStrike:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_ENEMY_AIRSTRIKE");
							break;
						case CountAreaDamage.DamageType.TankAmmo:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_TANK");
							break;
						case CountAreaDamage.DamageType.TechnicalBullet:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_TECHNICAL");
							break;
						case CountAreaDamage.DamageType.Flame:
						case CountAreaDamage.DamageType.Flamethrower:
						case CountAreaDamage.DamageType.FlamethrowerExplosion:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_FLAMETHROWER");
							break;
						case CountAreaDamage.DamageType.VehicleKillZone:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_VEHICLE_KILL_ZONE");
							break;
						case CountAreaDamage.DamageType.ExplosiveBarrel:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_EXPLOSIVE_BARREL");
							break;
						default:
							levelEndCheck.AddDeathReasonToFlurry("SOLDIER_DEAD_MISC");
							break;
						}
					} else if(MenuProperties.nextMissionIsZombie && zombieEndCheck == null && enemyTarget != null) {
						zombieEndCheck       =    GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<ZombieEndCheck>();
						if(enemyTarget.name.Contains("Chicken")) {
							zombieEndCheck.AddDeathReasonToFlurry("ZOMBIE_CHICKEN");
						} else if(enemyTarget.name.Contains("Explosive")) {
							zombieEndCheck.AddDeathReasonToFlurry("ZOMBIE_EXPLOSIVE");
						} else if(enemyTarget.name.Contains("Giant")) {
							zombieEndCheck.AddDeathReasonToFlurry("ZOMBIE_GIANT");
						} else if(enemyTarget.name.Contains("Normal")) {
							zombieEndCheck.AddDeathReasonToFlurry("ZOMBIE_REGULAR");
						} else if(enemyTarget.name.Contains("Vomit")) {
							zombieEndCheck.AddDeathReasonToFlurry("ZOMBIE_VOMIT");
						}
					}
				}
				
				
				// A death clip is chosen even for a unit wounded in this call, but only a unit
				// that is not wounded plays it.
				if(dieAudioClips != null && dieAudioClips.Length > 0) {
					int randomIndex        =    Functions.GetRandomIndexFromArray(dieAudioClips.Length);
					audio.clip             =    dieAudioClips[randomIndex];
				}
				if(!isWounded) {
					if(useFake3DAudio && audioListener != null) {
						audio.volume           =    fake3DAudioVolumeMaxDeath * (1 - (audioListener.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxDeath * fake3DAudioDistanceMaxDeath));
						audio.volume  *=  GameSettings.audioEffectVolume;
					} else {
						audio.volume           =    myAudioOriginalVolume * GameSettings.audioEffectVolume;
					}
					audio.Play();
				}
				
				if(!isEnemyFlamer) {
					// Every unit except enemy flamers is handed to CharacterCematery for removal.
					// Flame deaths also get the charred look, a char decal and restarted flames;
					// other deaths schedule the blood decal timer.
					CharacterCematery.Kill(myTransform.gameObject, destroyTimeAfterDeath, false, commandPointsType);
					if(!isSoldierFlamer) {
						if(damageType != CountAreaDamage.DamageType.Flame && damageType != CountAreaDamage.DamageType.Flamethrower) {
							StartCoroutine(WaitToBloodDecal(destroyTimeAfterDeath * GameSettings.bloodDecalTimeFromDestroyCharacterTime, myTransform));
						} else {
							DeathCharred();
							StartCoroutine(WaitToCharDecal(destroyTimeAfterDeath * GameSettings.charDecalTimeFromDestroyCharacterTime, myTransform));
							
							if(flameParticle != null && flameParticle.particleSystem != null) {
								flameParticle.particleSystem.Play();
								flameTimeCounter    =    Time.time;
							}
						}
					}
				}
				
				if(!isWounded && !isEnemyFlamer) {
					if(animation) {
						
						if(!isWounded && damageType != CountAreaDamage.DamageType.Flame && damageType != CountAreaDamage.DamageType.Flamethrower
							&& damageType != CountAreaDamage.DamageType.VehicleKillZone) {
							// Bullet deaths use die3 half the time. Other types pick die2 below
							// 0.33, die3 below 0.66 and keep the current name otherwise; with only
							// one extra clip, it is a coin flip. For example, 0.5 picks die3.
							// Flame and kill-zone deaths keep the current name.
							if(damageType == CountAreaDamage.DamageType.Bullet || damageType == CountAreaDamage.DamageType.TechnicalBullet) {
								if(animation["die3"] != null && Random.value < 0.5f) {
									dieAnimationName    =    "die3";
								}
							} else {
								if(animation["die2"] != null && animation["die3"] != null) {
									float randomIndex = Random.value;
									if(randomIndex < 0.33f) {
										dieAnimationName    =    "die2";
									} else if(randomIndex >= 0.33f && randomIndex < 0.66f) {
										dieAnimationName    =    "die3";
									}
								} else if(animation["die2"] != null) {
									if(Random.value < 0.5f) {
										dieAnimationName    =    "die2";
									}
								} else if(animation["die3"] != null) {
									if(Random.value < 0.5f) {
										dieAnimationName    =    "die3";
									}
								}
							}
						}
						// SetDieStaticAnimationOn later uses dieAnimationName to choose the
						// matching static pose.
						animation.CrossFade(dieAnimationName);
					}
				}
				
				//If killed by a soldier, increase the number of kills of the soldier
				if(enemyTarget != null) {
					// Kill credit goes to the killing soldier's SoldierStatics ID, unless the
					// victim is tagged as a civilian.
					if(enemyTarget.CompareTag("Soldier") || enemyTarget.CompareTag("SoldierVehicle")) {
						
						if(!myTransform.CompareTag("Civilian") && !myTransform.CompareTag("CivilianSoldier")) {
							SoldierStatics soldierStatics = enemyTarget.GetComponentInChildren<SoldierStatics>();
							if(soldierStatics != null) {
								SoldierStorage.AddKillToSoldier(soldierStatics.GetID());
							}
						}
					}
				}
				
				// isDead is set last, so the checks above still saw the unit as alive on this
				// killing hit.
				isMoving                                     =    false;
				isShooting                                   =    false;
				StopGatlingGun();
				isDead                                       =    true;

				SoldierStatics triggerSoldierStatics         =    transform.GetComponent<SoldierStatics>();
				// A unit with SoldierStatics ID -1 lowers the paratrooper count on the zombie
				// button object, which is found by its instance name.
				if(triggerSoldierStatics != null && triggerSoldierStatics.GetID() == -1) {
					GameObject triggerInGameButtonsObject    =    GameObject.Find("ZombieGameButtonsNew(Clone)");
					if(triggerInGameButtonsObject != null) {
						triggerInGameButtonsObject.GetComponent<InGameButtonsNew>().DecreaseParatrooperCurrent();
					}
				}
			}
		}		
	}
	
	public void MyCompleteFunction (Path p) {
		// The Seeker calls this when a path is ready. On error the path stays null, so Move
		// returns early and the unit stands still.
		if (!p.error) {
			path = p;
			//Reset the waypoint counter
			currentWaypoint = 0;
		}
	}
	
	private IEnumerator WaitToEndWoundedAudioAndEffect(float seconds) {
		yield return new WaitForSeconds(seconds);
		if(woundedPoint != null) {
			// Only looping is turned off, so the current play of the wounded sound finishes.
			woundedPoint.audio.loop  =   false;
		}
	}
	
	private IEnumerator WaitToBloodDecal(float seconds, Transform someTransform) {
		yield return new WaitForSeconds(seconds);
	}
	
	private IEnumerator WaitToCharDecal(float seconds, Transform someTransform) {
		yield return new WaitForSeconds(seconds);
		if(someTransform != null) {
			// The char stain is placed at this character's position, and only if the given
			// transform still exists.
			DecalSystem decalSystem = Camera.mainCamera.GetComponent<DecalSystem>();
			decalSystem.AddDecal(DecalSystem.DecalType.CharStain, transform.position);
		}
	}
	
	private IEnumerator WaitToDestroy(float seconds, Transform someTransform) {
		yield return new WaitForSeconds(seconds);
		if(someTransform != null) {
			// Requires a ParticleEmitter on the given transform.
			someTransform.GetComponent<ParticleEmitter>().emit     =    false;
		}
	}
	
	private IEnumerator WaitToSetMuzzleEmit(float seconds) {
		yield return new WaitForSeconds(seconds);
		if(muzzleFlame != null) {
			muzzleFlame.particleEmitter.emit     =    false;
		}
	}
	
	private IEnumerator WaitToSetShootingEffectInGroundOff(float seconds) {
		yield return new WaitForSeconds(seconds);
		// Hides the ground effect that ShootBullet showed.
		shootingEffectInGround.renderer.enabled    =    false;
	}
	
	/// <summary>
	/// Returns true when the target is within observeAngle of the current rotation and the first
	/// collider hit within observeDistance has the target's tag. Both ends are raised as in Shoot,
	/// and the full rotation angle includes the vertical difference.
	/// </summary>
	protected bool LookTarget(Transform target, float observeAngle, float observeDistance) {
		if(target.collider == null) {
			return false;
		}
		Vector3 targetPosition = target.position;
		Vector3 myPosition = myTransform.position;
		if(target.CompareTag("SoldierVehicle")) {
			targetPosition.y += target.collider.bounds.size.y * 0.4f;
			myPosition.y             += target.collider.bounds.size.y * 0.4f;
		} else {
			targetPosition.y += target.collider.bounds.size.y * 0.85f;
			myPosition.y             += target.collider.bounds.size.y * 0.85f;
		}
		Quaternion lookTargetRotation = Quaternion.LookRotation(targetPosition - myPosition);
		float angle = Quaternion.Angle(myTransform.rotation, lookTargetRotation);
		if(angle <= observeAngle) {
			RaycastHit hit = new RaycastHit();
			Vector3 forward = targetPosition - myPosition;
			int myLayerMask = 1 << LayerMask.NameToLayer("Soldiers")
									| 1 << LayerMask.NameToLayer("Props and Buildings")
									| 1 << LayerMask.NameToLayer("Vegetation")
									| 1 << LayerMask.NameToLayer("Destructible Buildings")
									| 1 << LayerMask.NameToLayer("EnemyVehicles")
									| 1 << LayerMask.NameToLayer("BlockBullet");
			//We should be seeing the target here!
			if(Physics.Raycast(myPosition, forward, out hit, observeDistance, myLayerMask)) {
				if(hit.collider.transform.tag == target.transform.tag) {
					return true;
				}
			}
		}
		return false;
	}
	
	public int GetCommandPointsValue() {
		return commandPointsValue;
	}
	
	///
	/// You need to define all the steps in the TriggerCharacter below. For instance you can define the soldier or the enemy will 
	/// go to the next checkpoint when they hit the other one. If that checkpoint is the last one, what they must do is stated as below 
	/// also which model you can use this function for (For Soldier, For Enemy or for Vehicle) is stated as below too
	/// Also you can see the below TriggerCharacterInCheckPoint. But you don't have to use
	/// that because that is a default function for all characters
	public virtual void TriggerCharacter() {
	}
	
	///	
	/// TriggerCharacterInCheckPoint, make the character go towards from one checkpoint to other create the final path.
	/// This function creates a movement path towards one to other checkpoint. If it is the last CheckPoint then stops the 
	/// character and, if it is a civilian, lets it wander
	public virtual void TriggerCharacterInCheckPoint() {
		isMoving = false;
		
		// With three checkpoints, index 2 becomes 3. A looping route goes back to 0; otherwise the
		// unit stops, and a civilian may start wandering.
		currentCheckPointIndex++;
		if(currentCheckPointIndex >= checkPoints.Length) {
			if(isLoopCheckPoints) {
				currentCheckPointIndex = 0;
			} else {
				CharacterCivilian civilian = myTransform.GetComponent<CharacterCivilian>();
				if(civilian != null) {
					civilian.CanWander();
				}
				return;
			}
		}
		
		ActivateNextCheckPoint();
		
		SetMovementTarget(checkPoints[currentCheckPointIndex].position);
		// The old path is cleared so Move does nothing until MyCompleteFunction delivers the new
		// one.
		path = null;
		seeker.StartPath(myTransform.position, checkPoints[currentCheckPointIndex].position, MyCompleteFunction, -1);
		currentWaypoint = 0;
		
		// Movement resumes after the checkpoint wait, which is set by SetWaitTime.
		StartCoroutine(WaitToStartMove(waitTimeInCheckPoint));
	}
	
	///
	/// ActivateNextCheckPoint activates the trigger of the current checkpoint (if there is any)
	public void ActivateNextCheckPoint()
	{		
		//We make the checkpoint activated
		CheckPointTriggerBase checkPointTrigger = checkPoints[currentCheckPointIndex].GetComponent<CheckPointTriggerBase>();
		if(checkPointTrigger != null) {
			checkPointTrigger.ActivateCheckPoint();
		}
	}
	
	private IEnumerator WaitToStartMove(float seconds) {
		yield return new WaitForSeconds(seconds);
		isMoving    =    true;
	}
	
	public void SetWaitTime(float time) {
		waitTimeInCheckPoint    =    time;
	}
	
	public override void OnDestroy() {
		
		// The shadow is not a child of this character, and its material instance came from
		// renderer.material, so both have to be destroyed here.
		if(myBlobShadow != null) {
			if(myBlobShadow.renderer != null && myBlobShadow.renderer.material != null) {
				Destroy(myBlobShadow.renderer.material);
			}
			Destroy(myBlobShadow.gameObject);
		}

		//Destroy materials!
		if(shootingEffectInGround != null && shootingEffectInGround.renderer != null && shootingEffectInGround.renderer.material != null) {
			Destroy(shootingEffectInGround.renderer.material);
		}
		
		// The health bar is destroyed with the character.
		if(healthBar != null) {
			Destroy(healthBar.gameObject);
		}
		
		base.OnDestroy();
	}
	
	public virtual void WaterWalkOn() {
		isWaterWalking        =    true;
		// Speed and foam change only when the mode actually changes, so repeated calls do nothing.
		if(characterSpeed != astarSpeedWater) {
			characterSpeed             =    astarSpeedWater;
			if(myWaterFoamParticle != null) {
				myWaterFoamParticle.particleEmitter.emit    =    true;
			}
		}
	}
	
	public virtual void WaterWalkOff() {
		isWaterWalking        =    false;
		if(characterSpeed != astarSpeed) {
			characterSpeed             =    astarSpeed;
			if(myWaterFoamParticle != null) {
				myWaterFoamParticle.particleEmitter.emit    =    false;
			}
		}
	}
	
	public void SpeedBoostOn(float speedBoostTime) {
		isSpeedBoost                =    true;
		// A boost can only be lengthened: 2 s left and a new 5 s gives 5 s, while 5 s left and a
		// new 2 s keeps 5 s.
		if(speedBoostCooldownCounter < speedBoostTime) {
			speedBoostCooldownCounter   =    speedBoostTime;
		}
	}
	
	public float GetSpeedBoostCooldownCounter() {
		return speedBoostCooldownCounter;
	}
	
	public void SpeedBoostOff() {
		isSpeedBoost                =    false;
	}
	
	public void SetDieStaticAnimationOn() {
		// Each die clip maps to its static pose. A name without a matching pose clip leaves the
		// current animation playing.
		if(dieAnimationName == "die") {
			if(animation["die_static"] != null) {
				animation.CrossFade("die_static");
			}
		} else if(dieAnimationName == "die2") {
			if(animation["die_static2"] != null) {
				animation.CrossFade("die_static2");
			}
		} else if(dieAnimationName == "die3") {
			if(animation["die_static3"] != null) {
				animation.CrossFade("die_static3");
			}
		} 
	}
	
	public string SetRandomIdleAnimation() {
		if(idleAnimations != null && idleAnimations.Length > 0) {
			int myRandomIndex    =    Functions.GetRandomIndexFromArray(idleAnimations.Length);
			idleAnimationName    =    idleAnimations[myRandomIndex];
			return idleAnimationName;
		}
		// The fallback also resets the stored name, so GetIdleAnimationName never returns a stale
		// clip.
		idleAnimationName        =    "idle";
		return "idle";
	}
	
	public int GetIdleAnimationCount() {
		if(idleAnimations != null) {
			return idleAnimations.Length;
		}
		return 0;
	}
	
	public void TakeCover() {
		isCover                       =    true;
		isMoving                      =    false;
		// Entering cover hides the target's attack indicator, stops shooting and drops the target,
		// so Update has nothing to aim at.
		if(shootingTarget != null) {
			AttackIndicator tempAtckInd   =    shootingTarget.GetComponent<AttackIndicator>();
			if(tempAtckInd != null) {
				tempAtckInd.Hide();
			}
		}
		isShooting                    =    false;
		StopGatlingGun();
		shootingTarget                =    null;
		
		animation.CrossFade("take_cover");
		// The cover idle starts after the clip length times its speed, plus up to 1 s of random
		// delay. The switch only happens if the unit is still in cover then.
		StartCoroutine(WaitToStartTakeCoverIdle(animation["take_cover"].length * animation["take_cover"].speed + Random.Range(0.0f, 1.0f)));
		Vector3 lookPosition          =    new Vector3(0, 0, 0);
		// A random angle from 0 to 2π gives a point 5 units away on the horizontal plane, so the
		// unit faces a random direction.
		float randomAngle             =    Random.Range(0.0f, 6.2831853f);
		lookPosition.x                =    Mathf.Sin(randomAngle);
		lookPosition.z                =    Mathf.Cos(randomAngle);
		lookPosition                  *=   5.0f;
		
		lookPosition                  =    myTransform.position + lookPosition;
		lookPosition.y                =    myTransform.position.y;
		myTransform.LookAt(lookPosition);
		
		
		
		// The forward term is multiplied by zero here, so the push is straight up with 600.
		float randomForce = 0;
		Vector3 dir = myTransform.TransformDirection(Vector3.forward) * 500 * randomForce +
					myTransform.TransformDirection(Vector3.up) * 600;

		if(myTransform.rigidbody == null) {
			myTransform.gameObject.AddComponent<Rigidbody>();
			myTransform.rigidbody.freezeRotation   =    true;
		} else {
			myTransform.rigidbody.freezeRotation   =    true;
			myTransform.rigidbody.useGravity  =    true;
			myTransform.rigidbody.isKinematic =    false;
		}
					
		myTransform.rigidbody.AddForce(dir);
	}
	
	private void OnCollisionEnter(Collision other) {
		if(isCover) {
			// Landing on "Terrain" while in cover stops the physics body, which ends the hop from
			// TakeCover.
			if (other.transform.tag == "Terrain") {
				if(myTransform.rigidbody != null && myTransform.rigidbody.useGravity) {
					myTransform.rigidbody.useGravity = false;
					myTransform.rigidbody.isKinematic = true;
				}
			}
		}
	}
	
	private IEnumerator WaitToDebugDistance(float seconds, Vector3 oldPosition) {
		yield return new WaitForSeconds(seconds);
		// Logs how far the unit moved during the delay.
		Debug.Log(Vector3.Distance(oldPosition, myTransform.position));
	}
	
	private IEnumerator WaitToStartTakeCoverIdle(float seconds) {
		yield return new WaitForSeconds(seconds);
		if(isCover) {
			animation.CrossFade("take_cover_idle");
		}
	}
	
	public float ExitCover() {
		if(isCover) {
			isCover                    =    false;
			animation.CrossFade("take_cover_get_up");
			
			if(myTransform.rigidbody != null) {
				myTransform.rigidbody.useGravity    =    false;
				myTransform.rigidbody.isKinematic   =    true;
			}
			
			// Returns how long the get-up clip lasts, so the caller can wait before moving. It
			// returns 0 when the unit was not in cover.
			return animation["take_cover_get_up"].length * animation["take_cover_get_up"].speed;
		}
		return 0;
	}
	
	public void SetIsBlobShadowCalculated(bool flag) {
		isBlobShadowCalculated    =    flag;
	}
	
	public void SetIsSoldier(bool flag) {
		// Overrides the tag-based value from Start; many branches read it when they run.
		isSoldier = flag;
	}
	
	public void UsePreShooting()
	{
		usePreShooting = true;
	}
	
	public void SetBlobShadowRendererEnabled(bool isEnabled) {
		// Does nothing when the shadow was never created.
		if(myBlobShadow) {
			myBlobShadow.renderer.enabled   =    isEnabled;
		}
	}
	
	public LevelEndCheck GetLevelEndCheck() {
		return levelEndCheck;
	}
}
