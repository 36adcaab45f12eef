/*
 * Turret logic that finds soldiers, civilian soldiers and soldier vehicles by tag, picks the first
 * live one inside the observe radius as its target, and swings toward it on the horizontal plane
 * while a looping rotation sound plays. Start caches the parent VehicleMove, audio sources, the
 * camera's audio listener and the level music, then schedules the first target search after half a
 * second. Observe, RotateTurret and the cooldown counters are protected and never called from this
 * class's own Update, so a subclass drives them in order. Observe depends on isTargetsSearched,
 * and target, isShooting and isRotating are the state shared between these helpers.
 */
using UnityEngine;
using System.Collections;

public class TurretBase : MonoBehaviour {
	public float							rotateSpeed = 1;
	public bool								canShoot = true;
	public float							observeDistance = 40;
	public float							observingCooldown = 0.5f;
	public bool								isShooting = false;
	public float							shootingCooldown = 5;
	protected bool							shouldShoot = false;
	public float							shootingAcceptableAngle = 15;
	public float							ammoLifeTime = 2;
	public float							maxShootingDistance = 60;
	public float							tempObserveDistance = 0;
	public float							delayToStopMove = 1;
	public float							delayToStartMove = 4;
	public bool								usePauseMove = true;
	public float							fake3DAudioVolumeMax = 1;
	public float							fake3DAudioDistanceMax = 75;
	
	protected Transform						myTransform;
	public float							observingCooldownCounter = 0;
	protected GameObject[]					observeTargets;
	protected bool							isTargetsSearched = false;
	public AudioClip[]						shootAudioClips;
	public Transform						ammoPrefab;
	protected float							shootingCooldownCounter = 0;
	protected bool							isRotating = false;
	protected Transform						target;
	protected Transform						barrel;
	protected VehicleMove					vehicleMove;
	protected bool							isMovePaused = false;
	protected Transform						audioListener;
	public bool								useFake3DAudio = false;
	private float							myAudioOriginalVolume = 0;
	protected float							barrelAudioOriginalVolume = 0;
	protected LevelMusic					levelMusic;
	
	public Renderer							checkCanShootRenderer;
	
	void Awake(){
		myTransform = transform;
	}
	
	/// <summary>
	/// The camouflage factor shrinks the observe radius only partly: the multiplier is f + (1 - f)
	/// * 0.4 when f &lt; 1, otherwise f itself. For example, f = 0.5 gives 0.7, so 40 becomes 28,
	/// and f = 1.2 gives 48.
	/// </summary>
	protected virtual void Start(){
		if(myTransform.parent != null){
			vehicleMove = myTransform.parent.GetComponent<VehicleMove>();
		}
		if(audio != null){
			myAudioOriginalVolume = audio.volume;
			audio.volume *= GameSettings.audioEffectVolume;
			audio.playOnAwake = false;
			audio.loop = true;
			audio.Pause();
		}
		if(Camera.mainCamera != null){
			AudioListenerMaker myAudioListenerMaker = Camera.mainCamera.transform.GetComponent<AudioListenerMaker>();
			if(myAudioListenerMaker != null){
				audioListener = myAudioListenerMaker.GetAudioListener();
			}
		}
		barrel = myTransform.Find("weapon");
		if(barrel.audio != null){
			barrelAudioOriginalVolume = barrel.audio.volume;
			barrel.audio.volume *= GameSettings.audioEffectVolume;
		}
		GameObject levelMusicGO = GameObject.FindGameObjectWithTag("LevelMusic");
		if(levelMusicGO != null){
			levelMusic = levelMusicGO.GetComponent<LevelMusic>();
		}
		// Random starting counters stagger turrets so they do not all observe and fire on the same
		// frame.
		StartCoroutine(WaitToFindTargets(0.5f));
		observingCooldownCounter = Random.value;
		shootingCooldownCounter = Random.Range(0.2f, 1.0f);
		observeDistance *= GameSettings.camoObserveDistanceFactor + ((GameSettings.camoObserveDistanceFactor < 1) ? (1.0f - GameSettings.camoObserveDistanceFactor) * 0.4f : 0);
		//if using move (if this is on vehicle)
		if(usePauseMove){
			VehicleMove myVehicleMove = myTransform.parent.GetComponent<VehicleMove>();
			if(myVehicleMove == null){
				usePauseMove = false;
			} else if(!myVehicleMove.enabled){
				usePauseMove = false;
			} else {
				usePauseMove = true;
			}
		}
	}
	
	/// <summary>
	/// Rotation sound follows isRotating, which RotateTurret sets, and it stays paused while the
	/// game is paused.
	/// </summary>
	protected virtual void Update(){
		if(PauseGame.IsPaused()){
			if(audio != null){
				audio.Pause();
			}
		} else {
			if(isRotating && audio != null && !audio.isPlaying){
				audio.Play();
			} else if(!isRotating && audio != null && audio.isPlaying){
				audio.Stop();
			}
			//set fake3D audio
			if(useFake3DAudio){
				if(audio != null && audio.isPlaying && audioListener != null){
					// Volume falls off with squared distance: with D = 75, a listener 37.5 units
					// away gives 1 - 1406.25/5625 = 0.75 of the maximum.
					audio.volume = fake3DAudioVolumeMax * (1.0f - ((audioListener.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMax * fake3DAudioDistanceMax)));
					audio.volume *= GameSettings.audioEffectVolume;
				} else if(audio != null){
					audio.volume = 0;
				}
			} else if(audio != null){//if no fake 3D audio, but audio is - set to audio volume to original
				audio.volume = myAudioOriginalVolume * GameSettings.audioEffectVolume;
			}
		}
	}
	
	/// <summary>
	/// Observe does nothing until this sets isTargetsSearched, because observeTargets is still null
	/// before the search.
	/// </summary>
	IEnumerator WaitToFindTargets(float seconds){
		yield return new WaitForSeconds(seconds);
		FindObserveTargets();
		isTargetsSearched = true;
	}
	
	/// <summary>
	/// Builds the array as soldiers, then civilian soldiers, then soldier vehicles, using cnt as
	/// the running write index across the three loops. It then shuffles them, which randomises
	/// which in-range target Observe reaches first.
	/// </summary>
	public void FindObserveTargets(){
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		GameObject[] civilianSoldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");
		GameObject[] soldierVehicles = GameObject.FindGameObjectsWithTag("SoldierVehicle");
		if(soldiers != null && civilianSoldiers != null && soldierVehicles != null){
			observeTargets = new GameObject[soldiers.Length + civilianSoldiers.Length + soldierVehicles.Length];
			int cnt = 0;
			for(cnt = 0; cnt < soldiers.Length; cnt++){
				observeTargets[cnt] = soldiers[cnt];
			}
			for(int i = 0; i < civilianSoldiers.Length; i++){
				observeTargets[cnt] = civilianSoldiers[i];
				cnt++;
			}
			for(int i = 0; i < soldierVehicles.Length; i++){
				observeTargets[cnt] = soldierVehicles[i];
				cnt++;
			}
		}
		observeTargets = Functions.Shuffle(observeTargets);
	}
	
	protected void ObservingCooldownCounter(){
		observingCooldownCounter -= Time.deltaTime;
	}
	
	/// <summary>
	/// Clears isShooting and then picks the first live entry closer than observeDistance, comparing
	/// squared distances. A previous target is not cleared when nothing is found.
	/// </summary>
	protected void Observe(){
		isShooting = false;
		//observe targets
		if(isTargetsSearched && observeTargets.Length > 0){
			for(int i = 0; i < observeTargets.Length; i++){
				if(observeTargets[i] != null){
					CharacterBase cb = observeTargets[i].transform.GetComponent<CharacterBase>();
					SoldierTechnical st = observeTargets[i].GetComponent<SoldierTechnical>();
					// A target counts as live if either a CharacterBase or a SoldierTechnical
					// component reports it is not dead.
					if((cb != null && !cb.isDead) || (st != null && !st.isDead )){
						tempObserveDistance = (observeTargets[i].transform.position - myTransform.position).sqrMagnitude;
						if(tempObserveDistance < observeDistance * observeDistance){
							if(levelMusic != null){
								levelMusic.TriggerAction();
							}
							target = observeTargets[i].transform;
							isShooting = true;
							return;
						}
					}
				}
			}
		}
	}
	
	//wakes up turret from other place for example
	public void WakeUpTurret(Transform target){
		if(target != null){
			if(target.tag == "Soldier" || target.tag == "SoldierTechnical"){
				if(levelMusic != null){
					levelMusic.TriggerAction();
				}
				this.target = target;
				isShooting = true;
			}
		}
	}
	
	protected void ShootingCooldownCounter(){
		shootingCooldownCounter -= Time.deltaTime;
	}
	
	/// <summary>
	/// Rotates only while the angle is at least shootingAcceptableAngle, and the Lerp step grows as
	/// the error shrinks. At 90° with rotateSpeed 1 it covers half the gap, but at 170° only about
	/// 6%. A dead target leaves rotation state untouched.
	/// </summary>
	protected void RotateTurret(){
		if(target != null){
			CharacterBase cb = target.GetComponent<CharacterBase>();
			SoldierTechnical st = target.GetComponent<SoldierTechnical>();
			if((cb != null && !cb.isDead) || (st != null && !st.isDead )){
				Vector3 dir = target.position;
				Vector3 mp = myTransform.position;
				// Flattening the target to the turret's height keeps the rotation a pure yaw.
				dir.y = mp.y;
				Quaternion targetDir = Quaternion.LookRotation(dir - mp);
				float angle = Quaternion.Angle(myTransform.rotation, targetDir);
				if(angle >= shootingAcceptableAngle){
					isRotating = true;
					float angleFactor = 1.0f - (angle / 180.0f);
					myTransform.rotation = Quaternion.Lerp(myTransform.rotation, targetDir, angleFactor * rotateSpeed);
				} else {
					isRotating = false;
				}
			}
		} else {
			isRotating = false;
			isShooting = false;
			// Zeroing the counter makes the observe countdown read as expired, so a new target can
			// be sought at once.
			observingCooldownCounter = 0;
			if(audio != null){
				audio.Pause();
			}
		}
	}
	
	/// <summary>
	/// Gives the same yaw error as RotateTurret but without the liveness check. It returns -999
	/// when there is no target.
	/// </summary>
	protected float CountRotateAngle(){
		float angle = -999;
		if(target != null){
			Vector3 dir = target.position;
			Vector3 mp = myTransform.position;
			dir.y = mp.y;
			Quaternion targetDir = Quaternion.LookRotation(dir - mp);
			angle = Quaternion.Angle(myTransform.rotation, targetDir);
		}
		return angle;
	}
	
	/// <summary>
	/// Each matching entry is replaced by the array that Functions.RemoveAt returns. This is a
	/// no-op before the target search has run.
	/// </summary>
	public void RemoveObserveTarget(GameObject target){
		if(observeTargets != null && target != null){
			for(int i = 0; i < observeTargets.Length; i++){
				if(observeTargets[i] == target){
					observeTargets = Functions.RemoveAt<GameObject>(observeTargets, i);
				}
			}
		}
	}
	
	/// <summary>
	/// Grows the array by one and appends the target without checking for duplicates. It is ignored
	/// while observeTargets is still null.
	/// </summary>
	public void AddObserveTarget(GameObject target){
		if(observeTargets != null && target != null){
			GameObject[] observeTargetsHolder = new GameObject[observeTargets.Length];
			for(int i = 0; i < observeTargetsHolder.Length; i++){
				observeTargetsHolder[i] = observeTargets[i];
			}
			observeTargets = new GameObject[observeTargetsHolder.Length + 1];
			for(int i = 0; i < observeTargetsHolder.Length; i++){
				observeTargets[i] = observeTargetsHolder[i];
			}
			observeTargets[observeTargets.Length - 1] = target;
		}
	}
	
	public bool isObserveTargetSearched(){
		return isTargetsSearched;
	}
	
	/// <summary>
	/// Each move coroutine first flips isMovePaused and stops the other one by name. Only the last
	/// requested state then applies after its delay.
	/// </summary>
	public IEnumerator WaitToPauseMove(float seconds){
		isMovePaused = true;
		StopCoroutine("WaitToUnpauseMove");
		yield return new WaitForSeconds(seconds);
		if(vehicleMove != null){
			vehicleMove.PauseMove();
		}
	}
	public IEnumerator WaitToUnpauseMove(float seconds){
		isMovePaused = false;
		StopCoroutine("WaitToPauseMove");
		yield return new WaitForSeconds(seconds);
		if(vehicleMove != null){
			vehicleMove.UnpauseMove();
		}
	}
}
