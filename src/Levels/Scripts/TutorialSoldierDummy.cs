/*
 * Drives a tutorial dummy soldier that idles, turns to face the player's soldier on request, and
 * can fire pooled bullets at a target. Awake and Start cache child transforms, scale audio by the
 * effect volume, set up animation layers and fill a mirrored bag of yaw offsets. While the level
 * runs, Update alternates a per-shot cooldown with Shoot, which fires through ShootBullet until
 * shootCount runs out, then pauses before refilling it.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Troopers/Tutorial/TutorialSoldierDummy")]
public class TutorialSoldierDummy : MonoBehaviour
{
	private Transform myTransform;
	public string[] idleAnimations;
	private string idleAnimationName = "idle";
	private bool isLookingSoldier = false;
	
	public bool isShooting = false;
	private int shootCount = 0;
	public BulletStorage.BulletShooterType bulletShooterType;
	public bool canShoot = true;
	public Transform shootingBullet;
	public float shootingBulletSpeed = 70.0f;
	public float shootingDestroyBullet = 1.5f, shootingCooldown = 3.0f;
	private float shootingCooldownCounter = 0;
	public int maxShootCount = 9999;
	public float shootingShuffleAngle = 7.0f;
	public float shootingAnimationSpeed = 1.0f;
	public float shootingRoundCooldown = 0.0f;
	private float shootingRoundCooldownCounter = 0.0f;
	
	private Transform barrel;
	public float muzzleFlameTime = 0.2f;
	private Transform muzzleFlame;
	private Transform shootingEffectInGround;
	private RaycastHit shootingEffectInGroundHit;
	public float shootingEffectTimeInGround = 0.1f;
	/// <summary>
	/// Yaw offsets in degrees that are added to the barrel for each shot; filled in Start.
	/// </summary>
	private ShuffleBag shootingShuffleBag;
	public float turningSmoothing = 0.3f;
	public Transform shootingTarget;
	
	public bool useFake3DAudio = true;
	public float fake3DAudioVolumeMaxShoot = 1f;
	public float fake3DAudioDistanceMaxShoot = 75f;
	public float fake3DAudioVolumeMaxDeath = 1f;
	public float fake3DAudioDistanceMaxDeath = 75f;
	public AudioClip[] shootAudioClips;
	public Transform characterPelvis;
	
	private BulletStorage bulletStorage;
	private Transform audioListener;
	
	private float myAudioOriginalVolume = 0;
	private float barrelAudioOriginalVolume = 0;
	
	/// <summary>
	/// Picks the idle clip and staggers the first shot before Start reads idleAnimationName; the
	/// Features and camera lookups leave bulletStorage or audioListener null when those objects are
	/// absent.
	/// </summary>
	private void Awake()
	{
		myTransform = this.transform;
		SetRandomIdleAnimation();
		RandomStartShootingCooldown();
		
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null)
		{
			bulletStorage = features.GetComponent<BulletStorage>();
		}
		
		if (Camera.mainCamera != null)
		{
			AudioListenerMaker audioListenerMaker = Camera.mainCamera.transform.transform.GetComponent<AudioListenerMaker>();
			if (audioListenerMaker != null) audioListener = audioListenerMaker.GetAudioListener();
		}
	}
	
	private void Start()
	{
		shootCount = maxShootCount;
		
		if (audio != null)
		{
			// Unscaled volumes are stored so Attention and ShootBullet can reapply
			// GameSettings.audioEffectVolume to the original value rather than compound it.
			myAudioOriginalVolume = audio.volume;
			audio.volume *= GameSettings.audioEffectVolume;
		}
		
		barrel = myTransform.Find("Barrel");
		if (barrel != null)
		{
			if (barrel.audio != null)
			{
				barrelAudioOriginalVolume = barrel.audio.volume;
				barrel.audio.volume *= GameSettings.audioEffectVolume;
			}
			
			muzzleFlame = barrel.Find("particle_shoot");
		}
		shootingEffectInGround = myTransform.FindChild("CharacterShooting");
		
		shootingShuffleBag = new ShuffleBag();
		// With shootingShuffleAngle 7 the offsets are 0, 1.75, 2.33, 3.5 and 7 with counts 20, 12,
		// 9, 6 and 3, mirrored for negative angles, so small deviations dominate; an angle of 0
		// leaves the bag empty.
		if (shootingShuffleAngle != 0)
		{
			shootingShuffleBag.Add(0.0f, 20);
			shootingShuffleBag.Add(shootingShuffleAngle * 0.25f, 12);
			shootingShuffleBag.Add(shootingShuffleAngle / 3f, 9);
			shootingShuffleBag.Add(shootingShuffleAngle * 0.5f, 6);
			shootingShuffleBag.Add(shootingShuffleAngle, 3);
			
			shootingShuffleBag.Add(0.0f, 20);
			shootingShuffleBag.Add(-shootingShuffleAngle * 0.25f, 12);
			shootingShuffleBag.Add(-shootingShuffleAngle / 3f, 9);
			shootingShuffleBag.Add(-shootingShuffleAngle * 0.5f, 6);
			shootingShuffleBag.Add(-shootingShuffleAngle, 3);
		}
		
		characterPelvis = myTransform.Find("root_bone/pelvis_bone");
		
		animation.wrapMode = WrapMode.Loop;
		// The shoot clip plays on layer 1 and is blended over the spine bone and its children
		// only; ClampForever holds its last frame.
		if (animation["shoot"])
		{
			animation["shoot"].wrapMode = WrapMode.ClampForever;
			animation["shoot"].layer = 1;
			animation["shoot"].AddMixingTransform(myTransform.Find("root_bone/spine_bone"));
			animation["shoot"].blendMode = AnimationBlendMode.Blend;
			animation["shoot"].weight = 1.0f;
			animation["shoot"].speed = shootingAnimationSpeed;
		}
		
		if (animation["shoot_idle"])
		{
			animation["shoot_idle"].AddMixingTransform(myTransform.Find("root_bone/spine_bone"));
			animation["shoot_idle"].blendMode = AnimationBlendMode.Blend;
			animation["shoot_idle"].weight = 0.5f;
		}
		// Layer 200 puts the attention clip above every other layer set here, and it starts
		// crossfading right away.
		if (animation["attention"] != null)
		{
			animation["attention"].wrapMode = WrapMode.ClampForever;
			animation["attention"].layer = 200;
			animation.CrossFade("attention");
		}
		
		// Gives the idle clip a random speed between 0.4 and 1.0 when a LevelEnd object exists.
		if (GameObject.FindGameObjectWithTag("LevelEnd") != null && animation[idleAnimationName] != null)
		{
			animation[idleAnimationName].speed = Random.Range(0.4f, 1.0f);
		}
	}
	
	public string GetIdleAnimationName()
	{
		return idleAnimationName;
	}
	
	private void Update()
	{
		// When the level is not running, or shooting is off, Update only crossfades to the idle
		// clip.
		if (LevelStatics.isLevelGameOn)
		{
			// The target is flattened to the dummy's own height so LookAt turns it around the
			// vertical axis only.
			if (isLookingSoldier && shootingTarget != null)
			{
				Vector3 targetPos = shootingTarget.position;
				targetPos.y = myTransform.position.y;
				myTransform.LookAt(targetPos);
			}
			
			if (canShoot && isShooting)
			{
				if (shootingRoundCooldownCounter <= 0)
				{
					if (shootingTarget != null)
					{
						Vector3 targetPos = shootingTarget.position;
						targetPos.y = myTransform.position.y;
						myTransform.LookAt(targetPos);
					}
					
					// Example: with shootingCooldown 3, Shoot runs on the frame the counter
					// reaches zero, then three seconds of frame time pass playing shoot_idle
					// before the next call.
					if (shootingCooldownCounter <= 0)
					{
						float dif = 1.0f;
						
						shootingCooldownCounter = shootingCooldown * dif;
						Shoot();
					}
					else
					{
						if (animation["shoot_idle_move"] != null)
						{
							animation.CrossFade("shoot_idle");
						} else {
							animation.CrossFade("shoot_idle");
						}
						ShootingCooldownCounter();
					}
				}
				else
				{
					shootingRoundCooldownCounter -= Time.deltaTime;
				}
			}
			else
			{
				animation.CrossFade(idleAnimationName);
			}
		}
		else
		{
			animation.CrossFade(idleAnimationName);
		}
	}
	
	private void FixedUpdate()
	{
	}
	
	/// <summary>
	/// Does nothing without an attention clip; otherwise replays it with its audio, makes the
	/// Soldier-tagged object the shooting target, and keeps facing it for one clip length.
	/// </summary>
	public void Attention()
	{
		if (animation["attention"] != null)
		{
			animation.CrossFade("attention");
			
			audio.volume = myAudioOriginalVolume * GameSettings.audioEffectVolume;
			audio.Play();
			
			GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
			if (soldier != null) shootingTarget = soldier.transform;
			
			isLookingSoldier = true;
			StartCoroutine(WaitToStopSoldierLooking(animation["attention"].length));
		}
	}
	
	private IEnumerator WaitToStopSoldierLooking(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		isLookingSoldier = false;
	}
	
	public void StartShooting()
	{
		isShooting = true;
	}
	
	/// <summary>
	/// Refills the shot count after the pause chosen in Shoot and resumes the firing loop in
	/// Update.
	/// </summary>
	private IEnumerator WaitToStartShooting(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		shootCount = maxShootCount;
		isShooting = true;
	}
	
	/// <summary>
	/// Without a target, shooting stops and the round cooldown is loaded; without a barrel nothing
	/// happens. Example: maxShootCount 3 gives three bullets, and the fourth call pauses for two to
	/// six seconds.
	/// </summary>
	private void Shoot()
	{
		if (shootingTarget != null)
		{
			if (barrel != null)
			{
				if (shootCount > 0)
				{
					ShootBullet();
				}
				else
				{
					isShooting = false;
					StartCoroutine(WaitToStartShooting(Random.Range(2f, 6f)));
				}
			}
		}
		else
		{
			isShooting = false;
			shootingRoundCooldownCounter = shootingRoundCooldown;
		}
	}
	
	/// <summary>
	/// Aims the body flat at the target and the barrel at the target's middle, using half its
	/// collider height, or one unit above its pivot when it has no collider.
	/// </summary>
	private void ShootBullet()
	{
		if (shootingTarget != null)
		{
			Vector3 targetPosY = shootingTarget.position;
			targetPosY.y = myTransform.position.y;
			myTransform.LookAt(targetPosY);
			
			Vector3 targetPosYCentered = shootingTarget.transform.position;
			if (shootingTarget.collider != null)
			{
				targetPosYCentered.y += shootingTarget.collider.bounds.size.y * 0.5f;
			}
			else
			{
				targetPosYCentered.y += 1.0f;
			}
			barrel.LookAt(targetPosYCentered);
			
			// The random yaw is applied only while the bullet copies the barrel's pose and is
			// reversed afterwards, so spread does not build up on the barrel.
			float randomRotation = shootingShuffleBag.Next();
			barrel.Rotate(0, randomRotation, 0);
			
			Transform bullet = bulletStorage.GetBullet(bulletShooterType);
			bullet.position = barrel.transform.position;
			bullet.rotation = barrel.transform.rotation;
			BulletHit bulletHit = bullet.GetComponent<BulletHit>();
			if (bulletHit != null)
			{
				bulletHit.isMoving = true;
				bulletHit.shooter = myTransform;
				bulletHit.speed = shootingBulletSpeed;
				bulletHit.SetBulletToStorageWait(shootingDestroyBullet);
				bulletHit.ActivateBulletTrail();
			}
			
			barrel.Rotate(0, -randomRotation, 0);
			
			float blendTime = 0.001f;
			animation.CrossFade("shoot", blendTime);
			
			if (shootAudioClips != null && shootAudioClips.Length > 0)
			{
				int randomAudioClipIndex = Functions.GetRandomIndexFromArray(shootAudioClips.Length);
				barrel.audio.clip = shootAudioClips[randomAudioClipIndex];
			}
			
			if (useFake3DAudio && audioListener != null)
			{
				// Volume falls off with squared distance to the listener: at 30 units with a
				// 75-unit maximum and volume 1 the factor is 1 - 900/5625 = 0.84, reaching 0 at 75
				// units.
				barrel.audio.volume = fake3DAudioVolumeMaxShoot * (1f - ((audioListener.position - barrel.position).sqrMagnitude / (fake3DAudioDistanceMaxShoot * fake3DAudioDistanceMaxShoot)));
				barrel.audio.volume *= GameSettings.audioEffectVolume;
			}
			else
			{
				barrel.audio.volume = barrelAudioOriginalVolume * GameSettings.audioEffectVolume;
			}
			
			barrel.audio.Play();
			
			if (muzzleFlame != null)
			{
				muzzleFlame.particleEmitter.emit = true;
				StartCoroutine(WaitToSetMuzzleEmit(muzzleFlameTime));
			}
			
			if (shootingEffectInGround != null)
			{
				// Casts down up to 5 units from 1 unit above the effect against the Ground layer
				// and tilts the effect to the surface normal on a hit; the effect is shown either
				// way and hidden after shootingEffectTimeInGround.
				int ignoreRaycastLayerMask = 1 << LayerMask.NameToLayer("Ground");
				Vector3 sphereCenter = shootingEffectInGround.position + new Vector3(0, 1, 0);
				if (Physics.Raycast(sphereCenter, Vector3.down, out shootingEffectInGroundHit, 5.0f, ignoreRaycastLayerMask))
				{
					shootingEffectInGround.rotation = Quaternion.FromToRotation(Vector3.up, shootingEffectInGroundHit.normal);
				}
				
				shootingEffectInGround.renderer.enabled = true;
				
				StartCoroutine(WaitToSetShootingEffectInGroundOff(shootingEffectTimeInGround));
			}
			
			shootCount--;
		}
	}
	
	private void ShootingCooldownCounter()
	{
		shootingCooldownCounter -= Time.deltaTime;
	}
	
	public void RandomStartShootingCooldown()
	{
		// Random.value lies between 0 and 1, so the first shot comes up to a second after shooting
		// starts.
		shootingCooldownCounter = Random.value;
	}
	
	private IEnumerator WaitToDestroy(float seconds, Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
		
		if (someTransform != null)
		{
			someTransform.GetComponent<ParticleEmitter>().emit = false;
		}
	}
	
	private IEnumerator WaitToSetMuzzleEmit(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (muzzleFlame != null)
		{
			muzzleFlame.particleEmitter.emit = false;
		}
	}
	
	private IEnumerator WaitToSetShootingEffectInGroundOff(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		shootingEffectInGround.renderer.enabled = false;
	}
	
	public void OnDestroy()
	{
		if (shootingEffectInGround != null)
		{
			if (shootingEffectInGround.renderer != null)
			{
				if (shootingEffectInGround.renderer.material != null)
				{
					Destroy(shootingEffectInGround.renderer.material);
				}
			}
		}
	}
	
	/// <summary>
	/// Picks a random entry from idleAnimations, or falls back to idle when the array is null or
	/// empty, and returns the chosen name.
	/// </summary>
	public string SetRandomIdleAnimation()
	{
		if (idleAnimations != null && idleAnimations.Length > 0)
		{
			int randomIndex = Functions.GetRandomIndexFromArray(idleAnimations.Length);
			idleAnimationName = idleAnimations[randomIndex];
			return idleAnimationName;
		}
		else
		{
			idleAnimationName = "idle";
			return "idle";
		}
	}
	
	public int GetIdleAnimationCount() 
	{
		if (idleAnimations != null)
		{
			return idleAnimations.Length;
		}
		return 0;
	}
}
