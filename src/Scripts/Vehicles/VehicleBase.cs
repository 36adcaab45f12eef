/*
 * Vehicle health, audio and activation logic built on Blink, from which myTransform, hitPoints and
 * healthBar come. Start reads reward values, finds the health bar and level music, creates a child
 * flame particle, and turns off headlights on night levels. Each Update handles pause and resume
 * of the engine sound, distance-based volume, and periodic flame damage. FixedUpdate uses whether
 * the vehicle's animation is playing to toggle its kill zone and refresh A* pathfinding around its
 * collider. HitVehicle applies damage and reports destruction once.
 */
using UnityEngine;
using System.Collections;

public class VehicleBase : Blink{
	public bool isMovingVehicle;
	private bool isVehicleActive;
	private bool isVehicleTriggered;
	private bool isDestroyed;
	public Transform destroyedPrefab;
	public float destroyedPrefabAppearsTime;
	private int commandPointsValue;
	public CommandPoints.CommandPointsType commandPointsType;
	private float xpValue;
	public SoldierStorage.XPType xpType;
	public float commandPointsYIncrement = 10;
	public float cooldownUpdatePathfindingGraphs = 1.0f;
	public float cooldownUpdatePathfindingGraphsCounter;
	private bool checkAnimationForKillZone = true;
	
	protected Transform audioListener;
	public bool useFake3DAudio = false;
	private bool isAudioPausedByGame = false;
	public float fake3DAudioVolumeMax = 1;
	public float fake3DAudioDistanceMax = 75;
	
	public Transform flameParticle;
	private float flameDamageCooldownCounter;
	private float flameTimeCounter;
	
	protected LevelMusic levelMusic;
	
	protected override void Start(){
		commandPointsValue = GameSettings.GetCommandPointsValue(commandPointsType);
		xpValue = GameSettings.GetXPValue(xpType);
		Transform healthBarPositionTransform = myTransform.Find("HealthBarPosition");
		if(healthBarPositionTransform != null){
			healthBar = healthBarPositionTransform.GetComponent<HealthBar>();
		}
		GameObject levelMusicGO = GameObject.FindGameObjectWithTag("LevelMusic");
		if(levelMusicGO != null){
			levelMusic = levelMusicGO.GetComponent<LevelMusic>();
		}
		// The base Start runs only after healthBar is assigned, so the base class can use it.
		base.Start();
		if(flameParticle != null){
			// The prefab is instantiated once, and the field then refers to this vehicle's own
			// child copy.
			flameParticle = Instantiate(flameParticle, myTransform.position, flameParticle.rotation) as Transform;
			flameParticle.parent = myTransform;
		}
		if(Camera.mainCamera != null){
			AudioListenerMaker myAudioListenerMaker = Camera.mainCamera.transform.GetComponent<AudioListenerMaker>();
			if(myAudioListenerMaker != null){
				audioListener = myAudioListenerMaker.GetAudioListener();
			}
		}
		if(audio != null){
			audio.volume *= GameSettings.audioEffectVolume;
		}
		//turn off headlights if needed
		GameObject settingsGO = GameObject.FindGameObjectWithTag("Settings");
		if(settingsGO != null){
			LevelSettings myLevelSettings = settingsGO.GetComponent<LevelSettings>();
			if(myLevelSettings != null){
				// The Headlights child is deactivated when the level's time of day is Night.
				if(myLevelSettings.timeOfDayType == LevelSettings.TimeOfDayType.Night){
					Transform myHeadlights = myTransform.FindChild("Headlights");
					if(myHeadlights != null){
						myHeadlights.gameObject.SetActiveRecursively(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// isAudioPausedByGame records whether the sound was playing when the game paused, so it
	/// resumes on unpause only in that case.
	/// </summary>
	protected override void Update(){
		base.Update();
		//set fake3D audio
		if(!PauseGame.IsPaused() && isAudioPausedByGame){
			isAudioPausedByGame = false;
			if(audio != null){
				audio.Play();
			}
		}
		if(PauseGame.IsPaused()){
			if(audio != null){
				if(audio.isPlaying){
					isAudioPausedByGame = true;
				}
				audio.Pause();
			}
		} else if(useFake3DAudio){
			if(audio != null && audioListener != null){
				float distance = (audioListener.position - myTransform.position).sqrMagnitude;
				// Sound starts only within the squared range where the computed volume is
				// positive. It stops only beyond 1.1 times the squared maximum, about 1.05 × D;
				// for D = 75 that is roughly 78.7 units.
				if(distance <= fake3DAudioDistanceMax * fake3DAudioDistanceMax * 1.1f){
					if(!audio.isPlaying){
						audio.volume = fake3DAudioVolumeMax * (1.0f - (distance / (fake3DAudioDistanceMax * fake3DAudioDistanceMax)));
						audio.volume *= GameSettings.audioEffectVolume;
						if(audio.volume > 0){
							audio.Play();
						}
					}
				} else {
					if(audio.isPlaying){
						audio.Stop();
					}
				}
				if(audio.isPlaying){
					audio.volume = fake3DAudioVolumeMax * (1.0f - (distance / (fake3DAudioDistanceMax * fake3DAudioDistanceMax)));
					audio.volume *= GameSettings.audioEffectVolume;
				}
			}
		}
		//counting flame damage
		if(flameParticle != null && flameParticle.particleSystem != null && flameParticle.particleSystem.isPlaying){
			flameDamageCooldownCounter -= Time.deltaTime;
			if(flameDamageCooldownCounter <= 0){
				flameDamageCooldownCounter = GameSettings.flameDamageCooldown;
				HitVehicle(GameSettings.flameDamage, flameParticle, CountAreaDamage.DamageType.Flame);
			}
			if(Time.time - flameTimeCounter >= GameSettings.flameMaxTime){
				flameParticle.particleSystem.Stop();
			}
		}
	}
	
	protected override void FixedUpdate(){
		// Both calls are guarded by isVehicleActive, so running them every physics step only acts
		// when the animation state changes.
		if(checkAnimationForKillZone){
			if(animation.isPlaying){
				ActivateVehicle();
			} else {
				DeactivateVehicle();
			}
		}
		base.FixedUpdate();
	}
	
	//true if death by register, DONT FORGET to delete object when get true
	public virtual bool HitVehicle(float hitForce, Transform enemyTarget, CountAreaDamage.DamageType damageType){
		// Blinks only if the vehicle was alive before this hit.
		if(hitPoints > 0){
			HitBlink();
		}
		hitPoints -= hitForce;
		if(healthBar != null){
			if(hitPoints <= 0){
				healthBar.DeathHealthBar();
				healthBar.UpdateHealthBar(hitPoints / GetOriginalHitPoints());
			} else if(hitPoints > 0){
				healthBar.ShowHealthBar();
				healthBar.UpdateHealthBar(hitPoints / GetOriginalHitPoints());
			}
		}
		// Only Flamethrower damage ignites the flame, and only when it is not already burning,
		// which resets the burn timer.
		if(damageType == CountAreaDamage.DamageType.Flamethrower){
			if(flameParticle != null && flameParticle.particleSystem != null && !flameParticle.particleSystem.isPlaying){
				flameParticle.particleSystem.Play();
				flameTimeCounter = Time.time;
			}
		}
		// isDestroyed makes the reward and the true result happen once. Clearing the tag keeps
		// tag-based searches from finding the wreck.
		if(hitPoints <= 0 && !isDestroyed){
			isDestroyed = true;
			myTransform.tag = "Untagged";
			LevelStatics.AddCommandPoints(commandPointsValue, myTransform.position, commandPointsYIncrement, commandPointsType);
			SoldierStorage.AddXPToActiveSoldiers(xpValue);
			return true;
		}
		return false;
	}
	
	public void SetFlameParticlePosition(Vector3 position){
		if(flameParticle != null){
			flameParticle.position = position;
		}
	}
	
	/// <summary>
	/// Sets isVehicleTriggered, which stays true for the vehicle's lifetime. It also arms the kill
	/// zone, and the graph update runs 2.5 s later over the bounds captured now.
	/// </summary>
	public void ActivateVehicle(){
		if(isVehicleActive){
			return;
		}
		isVehicleActive = true;
		isVehicleTriggered = true;
		Transform killZone = myTransform.Find("KillZone");
		if(killZone != null){
			VehicleKillZone myVehicleKillZone = killZone.GetComponent<VehicleKillZone>();
			if(myVehicleKillZone != null){
				myVehicleKillZone.isActive = true;
			}
		}
		if(myTransform.collider != null){
			myTransform.collider.enabled = true;
			StartCoroutine(WaitToUpdatePathfinding(2.5f, myTransform.collider.bounds));
		}
	}
	
	IEnumerator WaitToUpdatePathfinding(float seconds, Bounds bounds){
		yield return new WaitForSeconds(seconds);
		AstarPath.active.UpdateGraphs(bounds);
	}
	
	public bool IsVehicleTriggered(){
		return isVehicleTriggered;
	}
	
	public void SetAnimationCheckForKillZone(bool flag){
		checkAnimationForKillZone = flag;
	}
	
	/// <summary>
	/// Disarms the kill zone and updates the pathfinding graph immediately over the collider's
	/// current bounds.
	/// </summary>
	public void DeactivateVehicle(){
		if(!isVehicleActive){
			return;
		}
		isVehicleActive = false;
		Transform killZone = myTransform.Find("KillZone");
		if(killZone != null){
			VehicleKillZone myVehicleKillZone = killZone.GetComponent<VehicleKillZone>();
			if(myVehicleKillZone != null){
				myVehicleKillZone.isActive = false;
			}
		}
		if(myTransform.collider != null){
			myTransform.collider.enabled = true;
			Bounds bounds = myTransform.collider.bounds;
			AstarPath.active.UpdateGraphs(bounds);
		}
	}
}
