/*
 * Runs the end-of-level logic for a mission. Start reads the level's primary and secondary
 * objectives from PrimaryMissions and SecondaryMissions, using the LevelSettings level number.
 * While LevelStatics.isLevelGameOn holds, Update re-runs the Check method for each unmet objective
 * once every cooldown seconds; each check sets its own completion flag and credits LevelStatics.
 * When CheckEndLevel finds every primary flag set, the level either ends after a delay or spawns a
 * landing zone and waits for the soldiers to reach this object's trigger sphere. Failures go
 * through ShowContinue, which may offer a relive handled by doContinue, or fall to doGameFail.
 * Every finished outcome reaches WaitToEndLevel and then EndLevel, which runs once, saves
 * analytics and opens the debrief.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Troopers/Level/LevelEndCheck")]
public class LevelEndCheck : MonoBehaviour
{
	/// <summary>
	/// Reason a level failed. ShowContinue stores it in m_FailType, doGameFail picks its fail
	/// sequence from it, and doContinue appends its name to the relive statistics.
	/// </summary>
	public enum FailType
	{
		FailType_Null = 0,
		FailType_Dead = 1,
		FailType_TimeOver = 2,
		FailType_DelayWithTarget = 3,
		FailType_TechnicalDestory = 4,
		FailType_Hostages_Killed = 5,
		FailType_JournalistsKilled = 6,
		FailType_GiveUp = 7,
	};

	/// <summary>
	/// When true, meeting all primary objectives ends the level after instantlyEndDelay seconds.
	/// When false, a landing zone is spawned and the level ends only once CheckLandingZone reports
	/// that the soldiers have arrived there.
	/// </summary>
	public bool isInstantlyEnd = true;
	private Transform myTransform;
	/// <summary>
	/// Guards the instant-end branch in Update, so the music stop and WaitToInstantlyEnd are
	/// started once even though later passes still find every objective met.
	/// </summary>
	private bool isInstantlyEndCalled = false;
	public float instantlyEndDelay = 4.0f;

	/// <summary>
	/// Seconds WaitToEndLevel waits before calling EndLevel. Some fail paths scale it: a lost
	/// enemies' target uses 0.75 of it and the timed-mission camera path uses 0.12 of it.
	/// </summary>
	public float levelEndTime;
	/// <summary>
	/// Delays before the failed or success message is queued. They run in parallel with the longer
	/// levelEndTime wait, so the message appears while the level is still winding down.
	/// </summary>
	public float waitToShowFailNotificationTime = 1.5f;
	public float waitToShowSuccessNotificationTime = 1.5f;
	/// <summary>
	/// Seconds between objective passes in Update. cooldownCounter counts down by frame time and is
	/// reloaded with this value whenever a pass runs, so with 1.0 the objectives are tested about
	/// once a second rather than every frame.
	/// </summary>
	public float cooldown = 1.0f;
	public float landingZoneYOffset = 0.5f;
	/// <summary>
	/// Primary objectives filled in Start. Index i lines up with levelEndModeTexts[i], and the
	/// Check methods receive that index to pick the text shown when the objective is met.
	/// </summary>
	private PrimaryMissions.LevelEndModes[] levelEndModes;
	private SecondaryMissions.SecondaryLevelEndModes[] secondaryLevelEndModes;
	private string[] levelEndModeTexts;
	private string[] secondaryLevelEndModeTexts;
	private float cooldownCounter = 0.0f;
	/// <summary>
	/// Once set, Update skips all objective passes. Both win and fail sequences set it;
	/// restartTimeLimitMission is the only shown place that clears it.
	/// </summary>
	private bool isEnded = false;
	public int nextLevelNumber;

	/// <summary>
	/// Seconds to wait between enemy waves in Delay missions, indexed by wave. When there are more
	/// waves than entries, the last entry is reused, so the array needs at least one entry while
	/// waves remain.
	/// </summary>
	public float[] enemySpawnCooldowns;
	/// <summary>
	/// Counts down together with cooldownCounter. Starting at zero makes the first Delay pass
	/// trigger wave 0 at once.
	/// </summary>
	private float enemySpawnCooldownCounter = 0.0f;
	/// <summary>
	/// Wave objects triggered in order by CheckDelay and CheckDelayWithTarget. wavesIndex counts
	/// how many have fired, and the survive objective can only be met once it equals waves.Length.
	/// </summary>
	public Transform[] waves;
	private int wavesIndex = 0;

	/// <summary>
	/// Map grid string of the last known squad position. AddFailPositionToFlurry sets it, and
	/// SaveFlurryData sends it with the fail event.
	/// </summary>
	private string failPosition = string.Empty;

	/// <summary>
	/// Set by ActivateCivilianSoldierEndPoint. OnTriggerEnter sends civilians to the end point only
	/// after this is true and the level is a rescue mission.
	/// </summary>
	private bool isCivilianSoldiersFree = false;
	/// <summary>
	/// Becomes true when every civilian has been sent to the end point. After that, OnTriggerEnter
	/// ignores civilians entering the trigger.
	/// </summary>
	private bool isCivilianSoldiersTriggeredToGoEnd = false;

	/// <summary>
	/// Holds the prefab until a zone is spawned. It is then overwritten with the spawned instance,
	/// which later code uses to stop its rings effect and to place the map marker.
	/// </summary>
	public Transform landingZonePrefab;
	private bool isLandingZoneActivated = false;
	/// <summary>
	/// Set when a Soldier enters this trigger after a landing zone is active. CheckLandingZone
	/// accepts it as arrival without the averaged-position test.
	/// </summary>
	private bool isSoldierInEnd = false;

	/// <summary>
	/// One completion flag per secondary objective type. Once a flag is set, Update stops calling
	/// that check, so each objective is credited to LevelStatics at most once.
	/// </summary>
	private bool isSecondaryEndKillAllEnemies = false;
	private bool isSecondaryEndCollectAllDogTags = false;
	private bool isSecondaryEndDestroyEnemyBuildings = false;
	private bool isSecondaryEndDestroyAllEnemyBuildings = false;
	private bool isSecondaryEndDestroyEnemyVehicles = false;
	private bool isSecondaryEndDestroyAllEnemyVehicles = false;

	/// <summary>
	/// One completion flag per primary objective type. CheckEndLevel, FixedUpdate and
	/// IsLevelEndModeCompleted read them. Resque and Bodyguard are reassigned on every check until
	/// they turn true; the others only ever go from false to true.
	/// </summary>
	private bool isEndKillAllEnemies = false;
	private bool isEndDestroyEnemyBuildings = false;
	private bool isEndDestroyAllEnemyBuildings = false;
	private bool isEndDestroyEnemyVehicles = false;
	private bool isEndDestroyAllEnemyVehicles = false;
	private bool isEndEliminate = false;
	private bool isEndResque = false;
	private bool isEndBodyguard = false;
	private bool isEndDelay = false;
	private bool isEndGoToExtractionPoint = false;
	private bool isEndDriving = false;		// ending conditions on driving mission
	private bool isEndDelayWithTarget = false;
	/// <summary>
	/// Makes sure the failed notification is queued only once, even when several fail paths start
	/// WaitToShowFailNotification.
	/// </summary>
	private bool isFailShown = false;
	/// <summary>
	/// True while the relive prompt is shown. ShowContinue ignores new failures until doContinue or
	/// a declined PopupCall clears it.
	/// </summary>
	private bool isShowContinue = false;
	/// <summary>
	/// Set by doGameFail. From then on ShowContinue returns at once, so a level that has entered
	/// the fail path cannot offer a relive again.
	/// </summary>
	private bool SelectFailed = false;

	/// <summary>
	/// Refreshed by CheckSoldiers from the first soldier or the player vehicle. It serves as the
	/// reported fail position and as the respawn point for relived soldiers and civilians.
	/// </summary>
	Vector3 lastSoldiersPosition = Vector3.zero;

	/// <summary>
	/// Captured once in Start by tag. CheckResque and CheckBodyguard scan it, and the reset methods
	/// replace dead entries in place, so civilianSoldiersCount stays the number of slots.
	/// </summary>
	private GameObject[] civilianSoldiers;
	private int civilianSoldiersCount = 0;
	
	/// <summary>
	/// Prefabs whose instantiation plays the win or lose sound. Most fail paths use
	/// isLevelLoseAudioInstantiated to spawn the lose one only once.
	/// </summary>
	public GameObject levelEndWinAudio;
	public GameObject levelEndLoseAudio;

	/// <summary>
	/// Per-level analytics counters keyed by six fixed names, created in StartFlurry.
	/// AddCountValueToFlurry only changes keys that already exist.
	/// </summary>
	private Dictionary<string, int> flurryCountValues;
	private bool isFlurryStarted = false;
	/// <summary>
	/// Makes SaveFlurryData run once, whether it is first reached from EndLevel or from
	/// AbandonMission.
	/// </summary>
	private bool isFlurryDataSaved = false;

	/// <summary>
	/// Features-tagged object found in Start. AddFailPositionToFlurry reads its Map component to
	/// turn a position into a grid string.
	/// </summary>
	private GameObject features;

	public bool showGizmo = true;
	
	/// <summary>
	/// Value passed to EnemyWave.TriggerSpawnPoints for DelayWithTarget waves. CheckDelay passes
	/// 1.0 instead.
	/// </summary>
	private float factorToSetEnemiesTargetToSoldier = 0.25f;

	/// <summary>
	/// Holds Time.time at StartFlurry. SaveFlurryData turns it into the elapsed seconds of the
	/// level.
	/// </summary>
	private float levelPlayTime = 0;

    private int childCounter = 0;

	/// <summary>
	/// Chosen in Start. It makes CheckSoldiers watch for the player vehicle instead of soldier
	/// objects.
	/// </summary>
	private bool isDrivingMission = false;

	public bool IsLandingZoneActivated()
	{
		return isLandingZoneActivated;
	}

	void Awake()
	{
		// Caches the transform used for landing-zone placement and for the arrival distance test.
		myTransform = transform;
	}

	// Use this for initialization
	void Start()
	{
		// The objective arrays are filled only when a Settings-tagged object with LevelSettings
		// exists. Update, FixedUpdate and MissionStartShow read those arrays, so the scene has to
		// provide that object.
		GameObject settings = GameObject.FindGameObjectWithTag("Settings");
		if (settings != null)
		{
			levelSettings = settings.GetComponent<LevelSettings>();
			if (levelSettings != null)
			{
				levelEndModes = PrimaryMissions.GetLevelPrimaryMissions(levelSettings.levelNumber);
				secondaryLevelEndModes = SecondaryMissions.GetLevelSecondaryMissions(levelSettings.levelNumber);
				levelEndModeTexts = PrimaryMissions.GetLevelPrimaryMissionTexts(levelSettings.levelNumber);
				secondaryLevelEndModeTexts = SecondaryMissions.GetLevelSecondaryMissionTexts(levelSettings.levelNumber);
				isDrivingMission = PrimaryMissions.IsLevelEndMode(levelSettings.levelNumber, PrimaryMissions.LevelEndModes.Driving);
				// For time-limit missions the countdown starts at the level's limit in seconds.
				// FixedUpdate lowers it, and the level fails when it reaches zero.
				isTimeLimitMission = PrimaryMissions.IsTimeLimitMission(levelSettings.levelNumber);
				if (isTimeLimitMission)
				{
					timeLimitMissionTimer = PrimaryMissions.GetLevelTimeLimit(levelSettings.levelNumber);
				}
			}
		}

		// Starting the counter at cooldown delays the first objective pass by one cooldown period.
		cooldownCounter = cooldown;
		
		// Civilians are captured only here, so ones spawned later are not tracked unless the reset
		// methods write them into this array.
		civilianSoldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");
		if (civilianSoldiers != null)
		{
			civilianSoldiersCount = civilianSoldiers.Length;
		}

		// Both run after short delays. Until WaitToStartFlurry fires, flurryCountValues is null,
		// and AddCountValueToFlurry covers that by calling StartFlurry itself.
		StartCoroutine(WaitToShowMissionStart(0.15f));

		StartCoroutine(WaitToStartFlurry(0.5f));

		features = GameObject.FindGameObjectWithTag("Features");

		// Marks the level as started; EndLevel clears it again.
		LevelStatics.isLevelStarted = true;

		GameObject levelMusicObject = GameObject.FindGameObjectWithTag("LevelMusic");
		if (levelMusicObject != null)
		{
			levelMusic = levelMusicObject.GetComponent<LevelMusic>();
		}

		GameObject inGameButtonsObject = GameObject.FindGameObjectWithTag("InGameButtons");
		if (inGameButtonsObject != null)
		{
			inGameButtonsNew = inGameButtonsObject.GetComponent<InGameButtonsNew>();
		}
	}


	/// <summary>
	/// Sets the countdown to zero. On the next FixedUpdate of a time-limit mission with unmet
	/// objectives, the timer is then at or below zero and ShowContinue(TimeOver) runs.
	/// </summary>
	public void StartTimeLimitMissionTimer()
	{
		timeLimitMissionTimer = 0.0f;
	}


	/// <summary>
	/// Spawns the landing zone for freed civilians. It shares isLandingZoneActivated with
	/// ActivateLandingZone, so whichever runs first is the only one that spawns a zone. Unlike
	/// ActivateLandingZone, it queues no go-to-extraction message and points the map marker at the
	/// zone itself rather than at its marker child.
	/// </summary>
	public void ActivateCivilianSoldierEndPoint()
	{
		if (!isLandingZoneActivated)
		{
			isCivilianSoldiersFree = true;

			isLandingZoneActivated = true;
			landingZonePrefab = (Transform)Instantiate(landingZonePrefab, myTransform.position, myTransform.rotation);

			// The ray starts 100 units above this object and is cast 1000 units down against the
			// Ground layer only. With no hit, the zone keeps this object's own position.
			int layerMaskGround = 1 << LayerMask.NameToLayer("Ground");
			RaycastHit hit;
			Vector3 point = myTransform.position + new Vector3(0, 100, 0);
			if (Physics.Raycast(point, Vector3.down, out hit, 1000.0f, layerMaskGround))
			{
				landingZonePrefab.position = hit.point + new Vector3(0.0f, landingZoneYOffset, 0.0f);    // Placing landing zone 0.5 up from hit point
			}

			HelicopterPickup(landingZonePrefab);

			GameObject obj = GameObject.FindGameObjectWithTag("InGameButtons");
			if (obj != null)
			{
				obj.transform.FindChild("ObjectMarkers").GetComponent<MapMarkerSpawner>().SpawnExtractionMarker(landingZonePrefab);
			}
		}
	}

	/// <summary>
	/// Creates the analytics counters once per level. Both the delayed call from Start and
	/// AddCountValueToFlurry can reach it, and the isFlurryStarted guard keeps the first call's
	/// start time.
	/// </summary>
	public void StartFlurry()
	{
		if (!isFlurryStarted)
		{
			isFlurryStarted = true;
			flurryCountValues = new Dictionary<string, int>();
			// Start time for the play-time bucket computed in SaveFlurryData.
			levelPlayTime = Time.time;
			
			flurryCountValues.Add("REPLAY_COUNTER", 0);
			flurryCountValues.Add("DEAD_SOLDIERS_COUNT", 0);
			flurryCountValues.Add("LEVEL_FAIL_POSITION", 0);
			flurryCountValues.Add("CP_USED_BEFORE_LEVEL", 0);
			flurryCountValues.Add("CP_USED_IN_LEVEL", 0);
			flurryCountValues.Add("CP_USED_TOTAL", 0);
			
			// levelNumber is 1-based, so bonus entry levelNumber - 1 belongs to this level. While
			// the level is not yet completed, each start raises the static replayCounter, and its
			// total is added to REPLAY_COUNTER, which starts at 0. For example, the third attempt
			// gives replayCounter 3 and REPLAY_COUNTER 3.
			if (!MenuProperties.isFirstTimeBonusCollected[levelSettings.levelNumber - 1])
			{
				// My mission is not complete
				MenuProperties.replayCounter++;
				AddCountValueToFlurry("REPLAY_COUNTER", MenuProperties.replayCounter);
			}
		}
	}

	/// <summary>
	/// Sends the end-of-level analytics events: the replay bucket on a first success, the fail grid
	/// position when the level was not abandoned, success or fail, a play-time bucket on success,
	/// and a dead-soldier bucket. It also adds the elapsed time to the campaign or the
	/// single-mission total.
	/// </summary>
	void SaveFlurryData(bool isSuccess, bool isAbandon)
	{
		if (isFlurryDataSaved)
			return;
		isFlurryDataSaved = true;
		// Replay buckets are logged only for a level whose first-time bonus is not yet collected,
		// and only on success, which makes this the attempt on which the level is first beaten.
		if (!MenuProperties.isFirstTimeBonusCollected[levelSettings.levelNumber - 1] && levelSettings != null)
		{
			// I haven't already completed this mission (MenuProperties.isFirstTimeBonusCollected)
			if (isSuccess && flurryCountValues["REPLAY_COUNTER"] >= 0)
			{
				// Number of tries for this level
				Dictionary<string, string> bonusCollectedParams = new Dictionary<string, string>();

				// REPLAY_COUNTER values 1 to 5 map to a named try. Any other value, for example 6,
				// lands in FIFTH_OR_MORE_TRY.
				if (flurryCountValues["REPLAY_COUNTER"] == 1)
					bonusCollectedParams.Add("FIRST_TRY", "Level_" + levelSettings.levelNumber.ToString());
				else if (flurryCountValues["REPLAY_COUNTER"] == 2)
					bonusCollectedParams.Add("SECOND_TRY", "Level_" + levelSettings.levelNumber.ToString());
				else if (flurryCountValues["REPLAY_COUNTER"] == 3)
					bonusCollectedParams.Add("THIRD_TRY", "Level_" + levelSettings.levelNumber.ToString());
				else if (flurryCountValues["REPLAY_COUNTER"] == 4)
					bonusCollectedParams.Add("FOURTH_TRY", "Level_" + levelSettings.levelNumber.ToString());
				else if (flurryCountValues["REPLAY_COUNTER"] == 5)
					bonusCollectedParams.Add("FIFTH_TRY", "Level_" + levelSettings.levelNumber.ToString());
				else
					bonusCollectedParams.Add("FIFTH_OR_MORE_TRY", "Level_" + levelSettings.levelNumber.ToString());

				FlurryAgent.LogEventWithParameters("Replays", bonusCollectedParams);

				// The same bucket is logged again under a single TOTAL key whose value omits the
				// level number.
				Dictionary<string, string> bonusCollectedParamsTotal = new Dictionary<string, string>();
				
				if (flurryCountValues["REPLAY_COUNTER"] == 1)
					bonusCollectedParamsTotal.Add("TOTAL", "FIRST_TRY");
				else if (flurryCountValues["REPLAY_COUNTER"] == 2)
					bonusCollectedParamsTotal.Add("TOTAL", "SECOND_TRY");
				else if (flurryCountValues["REPLAY_COUNTER"] == 3)
					bonusCollectedParamsTotal.Add("TOTAL", "THIRD_TRY");
				else if (flurryCountValues["REPLAY_COUNTER"] == 4)
					bonusCollectedParamsTotal.Add("TOTAL", "FOURTH_TRY");
				else if (flurryCountValues["REPLAY_COUNTER"] == 5)
					bonusCollectedParamsTotal.Add("TOTAL", "FIFTH_TRY");
				else
					bonusCollectedParamsTotal.Add("TOTAL", "FIFTH_OR_MORE_TRY");

				FlurryAgent.LogEventWithParameters("Replays", bonusCollectedParamsTotal);
			}
		}
		
		
		// An abandoned level logs no fail position. The success-or-fail event below is still sent,
		// as FAIL.
		if (isAbandon)
		{
		}
		else
		{
			// ONLY WHEN ISN'T ABANDON!!
			if (!isSuccess)
			{
				// Level fail position
				Dictionary<string, string> failedPositionParam = new Dictionary<string, string>();
				failedPositionParam.Add("LEVEL_FAIL_POSITION", failPosition);
				
				FlurryAgent.LogEventWithParameters("Level_" + levelSettings.levelNumber.ToString() + "_GamePlay", failedPositionParam);				
			}
		}



		if (isSuccess)
		{
			// Mission success / failed
			Dictionary<string, string> levelSuccessParam = new Dictionary<string, string>();
			levelSuccessParam.Add("SUCCESS_OR_FAIL", "SUCCESS");

			FlurryAgent.LogEventWithParameters("Level_" + levelSettings.levelNumber.ToString() + "_GamePlay", levelSuccessParam);			
		}
		else
		{
			// Mission success / failed
			Dictionary<string, string> levelSuccessParam = new Dictionary<string, string>();
			levelSuccessParam.Add("SUCCESS_OR_FAIL", "FAIL");
			
			FlurryAgent.LogEventWithParameters("Level_" + levelSettings.levelNumber.ToString() + "_GamePlay", levelSuccessParam);			
		}

		// Converts the stored start time into elapsed seconds. This runs once per level because of
		// the isFlurryDataSaved guard.
		levelPlayTime = Time.time - levelPlayTime;

		// The time goes to the single-mission total when the level's first-time bonus was already
		// collected, and to the campaign total otherwise.
		if (MenuProperties.isFirstTimeBonusCollected[levelSettings.levelNumber - 1])
		{
			// Current mission time
			MenuProperties.singleMissionTotalTime += levelPlayTime;
		}
		else
		{
			// Campaign time
			MenuProperties.campaignTotalTime += levelPlayTime;
		}


		if (isSuccess)
		{
			// Mission success / failed
			Dictionary<string, string> timeParam = new Dictionary<string, string>();

			// Buckets are one-minute ranges that include their upper bound: 61 s and 120 s both
			// give "1 - 2", while 600.5 s gives "10+".
			if (levelPlayTime == 0)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "0");
			}
			else if (levelPlayTime > 0.0f && levelPlayTime <= 60.0f)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "0 - 1");
			}
			else if (levelPlayTime > 60.0f && levelPlayTime <= 120.0f)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "1 - 2");
			}
			else if (levelPlayTime > 120.0f && levelPlayTime <= 180.0f)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "2 - 3");
			}
			else if (levelPlayTime > 180.0f && levelPlayTime <= 240.0f)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "3 - 4");
			}
			else if (levelPlayTime > 240.0f && levelPlayTime <= 300.0f)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "4 - 5");
			}
			else if (levelPlayTime > 300.0f && levelPlayTime <= 360.0f)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "5 - 6");
			}
			else if (levelPlayTime > 360.0f && levelPlayTime <= 420.0f)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "6 - 7");
			}
			else if (levelPlayTime > 420.0f && levelPlayTime <= 480.0f)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "7 - 8");
			}
			else if (levelPlayTime > 480.0f && levelPlayTime <= 540.0f)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "8 - 9");
			}
			else if (levelPlayTime > 540.0f && levelPlayTime <= 600.0f)
			{
				timeParam.Add("PLAY_TIME_MINUTES", "9 - 10");
			}
			else
			{
				timeParam.Add("PLAY_TIME_MINUTES", "10+");
			}

			FlurryAgent.LogEventWithParameters("Level_" + levelSettings.levelNumber.ToString() + "_GamePlay", timeParam);
		}
		
		// Lost soldier count
		Dictionary<string, string> deadCountParam = new Dictionary<string, string>();

		// Counts 0 to 3 are sent as their own number and anything higher as "4+". The count is
		// raised by AddDeathReasonToFlurry.
		switch (flurryCountValues["DEAD_SOLDIERS_COUNT"])
		{
		case 0:
			deadCountParam.Add("DEAD_COUNT", flurryCountValues["DEAD_SOLDIERS_COUNT"].ToString());
			break;
		case 1:
			deadCountParam.Add("DEAD_COUNT", flurryCountValues["DEAD_SOLDIERS_COUNT"].ToString());
			break;
		case 2:
			deadCountParam.Add("DEAD_COUNT", flurryCountValues["DEAD_SOLDIERS_COUNT"].ToString());
			break;
		case 3:
			deadCountParam.Add("DEAD_COUNT", flurryCountValues["DEAD_SOLDIERS_COUNT"].ToString());
			break;
		default:
			deadCountParam.Add("DEAD_COUNT", "4+");
			break;
		}
		
		FlurryAgent.LogEventWithParameters("Level_" + levelSettings.levelNumber.ToString() + "_GamePlay", deadCountParam);
	}

	IEnumerator WaitToStartFlurry(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		StartFlurry();
	}
	
	IEnumerator WaitToShowMissionStart(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// Uses the field arrays filled in Start, so the banner needs the Settings object to have
		// been found.
		MissionStartShow(NotificationManagerEZ.NotificationTypeEZ.MissionStart, GameSettings.notificationMissionStartVisibleTime, levelEndModes);
	}

	/// <summary>
	/// Queues the start-of-mission banner in the sametime queue: a main-mission title, one line per
	/// primary objective text, and, when secondary objectives exist, a bonus title with one line
	/// per secondary text. The levelEndModes parameter hides the field of the same name; the caller
	/// in this class passes the field.
	/// </summary>
	public void MissionStartShow(NotificationManagerEZ.NotificationTypeEZ notificationType, float visibleTime, PrimaryMissions.LevelEndModes[] levelEndModes)
	{
		float missionObjectiveY = 1.0f;
		switch (levelEndModes.Length)
		{
		case 1:
			missionObjectiveY = 0.71f;
			break;
		case 2:
			missionObjectiveY = 0.86f;
			break;
		case 3:
			missionObjectiveY = 1.0f;
			break;
		default:
			missionObjectiveY = 1.0f;
			break;
		}
		
		float currentAspectRatio = 1.0f;
		GameObject cameraWithFollow = GameObject.FindGameObjectWithTag("CameraInStart");
		if (cameraWithFollow != null)
		{
			CameraFollowTargetInStart followScript = cameraWithFollow.GetComponent<CameraFollowTargetInStart>();
			if (followScript != null)
			{
				currentAspectRatio = followScript.GetAspectRatio() - cameraWithFollow.camera.aspect;
			}
		}
		
		GameObject cameraWithCinematic = GameObject.FindGameObjectWithTag("CinematicCameraStart");
		if (cameraWithCinematic != null)
		{
			AnimatedCameraEvent cinematicScript = cameraWithCinematic.GetComponent<AnimatedCameraEvent>();
			if (cinematicScript != null)
			{
				currentAspectRatio = cinematicScript.GetAspectRatio() - cameraWithCinematic.transform.GetChild(0).camera.aspect;
			}
		}

		NotificationMessage missionLabel = new NotificationMessage(TextManager.GetText("INGAME_DEBRIEF_MAIN_MISSION").ToUpper(),
		                                                           visibleTime,
		                                                           new Vector3(0.5f, 67.45f, 0),
		                                                           true,
		                                                           NotificationMessage.MessagePriority.Normal,
		                                                           "missionobjectivesez");
		NotificationManagerNew.AddNotificationMessageToQueue("sametime", missionLabel);

		// The loop runs over the text array but indexes levelEndModes with the same i, so
		// levelEndModes must have at least as many entries as levelEndModeTexts.
		for (int i = 0; i < levelEndModeTexts.Length; i++)
		{
			string endNamenLabel = "missionstartez";
			
			// These four primary modes use the missionstarttextez label style; all other modes use
			// missionstartez.
			if (levelEndModes[i] == PrimaryMissions.LevelEndModes.KillAllEnemies || 
				levelEndModes[i] == PrimaryMissions.LevelEndModes.Delay || 
				levelEndModes[i] == PrimaryMissions.LevelEndModes.DelayWithTarget || 
				levelEndModes[i] == PrimaryMissions.LevelEndModes.Driving)
			{
				endNamenLabel = "missionstarttextez";
			}

			NotificationMessage endLabele = new NotificationMessage(TextManager.GetText(levelEndModeTexts[i]).ToUpper(), 
			                                                    visibleTime, 
			                                                    new Vector3(12.5f, 51f, 0), 
			                                                    true, 
			                                                    NotificationMessage.MessagePriority.Normal, 
			                                                    endNamenLabel);
			NotificationManagerNew.AddNotificationMessageToQueue("sametime", endLabele);
		}

		if (secondaryLevelEndModeTexts.Length > 0)
		{
			NotificationMessage missionLabels = new NotificationMessage(TextManager.GetText("INGAME_DEBRIEF_BONUS_MISSION").ToUpper(), 
			                                                           visibleTime, 
			                                                           new Vector3(0.5f, 39f, 0), 
			                                                           true, 
			                                                           NotificationMessage.MessagePriority.Normal, 
			                                                           "missionobjectivessecondaryez");
			NotificationManagerNew.AddNotificationMessageToQueue("sametime", missionLabels);
			
			for (int i = 0; i < secondaryLevelEndModeTexts.Length; i++)
			{
				string secondaryLabel = "missionstartsecondaryez";

				// Likewise, dog-tag and kill-all secondary objectives use the text label style;
				// the others use the plain secondary style.
				if (secondaryLevelEndModes[i] == SecondaryMissions.SecondaryLevelEndModes.CollectAllDogTags ||
				    secondaryLevelEndModes[i] == SecondaryMissions.SecondaryLevelEndModes.KillAllEnemies)
				{
					secondaryLabel = "missionstartsecondarytextez";
				}
				
				NotificationMessage endLabel = new NotificationMessage(TextManager.GetText(secondaryLevelEndModeTexts[i]).ToUpper(), 
				                                                   visibleTime, 
				                                                   new Vector3(12.5f, 25.45f, 0), 
				                                                   true, 
				                                                   NotificationMessage.MessagePriority.Normal, 
				                                                   secondaryLabel);
				NotificationManagerNew.AddNotificationMessageToQueue("sametime", endLabel);
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Refreshes the on-screen mission timer every frame, looking up the buttons object again
		// if Start did not find it. The float countdown is truncated to an int, so 9.9 s shows as
		// 9.
		if (isTimeLimitMission)
		{
			if (inGameButtonsNew == null)
			{
				GameObject inGameButtonsObject = GameObject.FindGameObjectWithTag("InGameButtons");
				if (inGameButtonsObject != null)
				{
					inGameButtonsNew = inGameButtonsObject.GetComponent<InGameButtonsNew>();
				}
			}

			if (inGameButtonsNew != null)
			{
				inGameButtonsNew.UpdateMissionTimerTime((int)timeLimitMissionTimer);
			}
		}

		// The speed-boost countdown runs on frame time, switches off once it drops below zero, and
		// shows the remaining whole seconds while it is active.
		if (isSpeedBoostOn)
		{
			SpeedBoostCountdown -= Time.deltaTime;
			if (SpeedBoostCountdown < 0.0f)
			{
				SpeedBoostOff();
			}
			else
			{
				if (inGameButtonsNew == null)
				{
					GameObject inGameButtonsObject = GameObject.FindGameObjectWithTag("InGameButtons");
					if (inGameButtonsObject != null)
					{
						inGameButtonsNew = inGameButtonsObject.GetComponent<InGameButtonsNew>();
					}
				}
				if (inGameButtonsNew != null)
				{
					inGameButtonsNew.UpdateSpeedBoostCount((int)SpeedBoostCountdown);
				}
			}
		}

		// Objective passes run only while the game is on and the level is not ended, and only when
		// cooldownCounter has run out.
		if (LevelStatics.isLevelGameOn)
		{
			if (!isEnded)
			{
				CooldownCounter();
				
				if (cooldownCounter <= 0.0f)
				{
					cooldownCounter = cooldown;
					// A wiped-out squad is detected on every pass, ahead of the objective checks.
					CheckSoldiers();

					// Secondary objectives are checked before primary ones. Each check is skipped
					// once its flag is set, so a mode listed twice is still credited only once.
					for (int i = 0; i < secondaryLevelEndModes.Length; i++)
					{
						switch (secondaryLevelEndModes[i])
						{
						case SecondaryMissions.SecondaryLevelEndModes.KillAllEnemies:
							if (!isSecondaryEndKillAllEnemies)
							{
								CheckKillAllEnemies(false, i);
							}
							break;
						case SecondaryMissions.SecondaryLevelEndModes.CollectAllDogTags:
							if (!isSecondaryEndCollectAllDogTags)
							{
								CheckCollectAllDogTags(i);
							}
							break;
						case SecondaryMissions.SecondaryLevelEndModes.DestroyBuildings:
							if (!isSecondaryEndDestroyEnemyBuildings)
							{
								CheckDestroyEnemyBuildings(false, i);
							}
							break;
						case SecondaryMissions.SecondaryLevelEndModes.DestroyAllEnemyBuildings:
							if (!isSecondaryEndDestroyAllEnemyBuildings)
							{
								CheckDestroyAllEnemyBuildings(false, i);
							}
							break;
						case SecondaryMissions.SecondaryLevelEndModes.DestroyVehicles:
							if (!isSecondaryEndDestroyEnemyVehicles)
							{
								CheckDestroyEnemyVehicles(false, i);
							}
							break;
						case SecondaryMissions.SecondaryLevelEndModes.DestroyAllEnemyVehicles:
							if (!isSecondaryEndDestroyAllEnemyVehicles)
							{
								CheckDestroyAllEnemyVehicles(false, i);
							}
							break;
						}
					}
					for (int i = 0; i < levelEndModes.Length; i++)
					{
						switch (levelEndModes[i])
						{
						case PrimaryMissions.LevelEndModes.KillAllEnemies:
							if (!isEndKillAllEnemies)
							{
								CheckKillAllEnemies(true, i);
							}
							break;
						case PrimaryMissions.LevelEndModes.DestroyBuildings:
							if (!isEndDestroyEnemyBuildings)
							{
								CheckDestroyEnemyBuildings(true, i);
							}
							break;
						case PrimaryMissions.LevelEndModes.DestroyAllEnemyBuildings:
							if (!isEndDestroyAllEnemyBuildings)
							{
								CheckDestroyAllEnemyBuildings(true, i);
							}
							break;
						case PrimaryMissions.LevelEndModes.DestroyVehicles:
							if (!isEndDestroyEnemyVehicles)
							{
								CheckDestroyEnemyVehicles(true, i);
							}
							break;
						case PrimaryMissions.LevelEndModes.DestroyAllEnemyVehicles:
							if (!isEndDestroyAllEnemyVehicles)
							{
								CheckDestroyAllEnemyVehicles(true, i);
							}
							break;
						case PrimaryMissions.LevelEndModes.Eliminate:
							if (!isEndEliminate)
							{
								CheckEliminate(i);
							}
							break;
						case PrimaryMissions.LevelEndModes.Resque:
							if (!isEndResque)
							{
								CheckResque(i);
							}
							break;
						case PrimaryMissions.LevelEndModes.Bodyguard:
							if (!isEndBodyguard)
							{
								CheckBodyguard(i);
							}
							break;
						case PrimaryMissions.LevelEndModes.Delay:
							if (!isEndDelay)
							{
								CheckDelay(i);
							}
							break;
						case PrimaryMissions.LevelEndModes.GoToExtractionPoint:
							if (!isEndGoToExtractionPoint)
							{
								isEndGoToExtractionPoint = true;    // Set goToExtractionPoint end as true, because it requires only activation. Soldier-extraction is checked in another IF.
							}
							break;
						case PrimaryMissions.LevelEndModes.Driving:
							// Driving end condition can be set true only from outside (ending driving minigame with correct score)
							break;
						case PrimaryMissions.LevelEndModes.DelayWithTarget:
							if (!isEndDelayWithTarget)
							{
								CheckDelayWithTarget(i);
							}
							break;
						}
					}

					// A DelayWithTarget failure earlier in this pass sets isEnded. This test keeps
					// the same pass from also starting the win sequence.
					if (CheckEndLevel() && !isEnded)
					{
						// With a landing zone, the zone is spawned on the first pass in which all
						// primary objectives are met; later passes only test for arrival.
						if (!isInstantlyEnd)
						{
							if (!isLandingZoneActivated)
								ActivateLandingZone();
						}

						if (isInstantlyEnd)
						{
							if (!isInstantlyEndCalled)
							{
								isInstantlyEndCalled = true;
								if (levelMusic != null)
								{
									levelMusic.Deactivate();
								}
								SetOwnHitPoints();
								// isEnded is set before the delay, so no later pass re-enters this
								// block while WaitToInstantlyEnd waits.
								isEnded = true;
								StartCoroutine(WaitToInstantlyEnd(instantlyEndDelay));
							}
						}
						else if (CheckLandingZone())
						{
							// GoToExtractionPoint is credited only here, on arrival, even though
							// its flag was set as soon as it was first checked.
							if (PrimaryMissions.IsLevelEndMode(levelSettings.levelNumber, PrimaryMissions.LevelEndModes.GoToExtractionPoint))
							{
								LevelStatics.AddSuccessfulPrimaryMission();
							}
							
							if (levelMusic != null)
							{
								levelMusic.Deactivate();
								
							}
							// The win sequence freezes enemies and raises own hit points before
							// the success message and the levelEndTime wait begin.
							StartSoldiersEndAnimation();
							SetOwnHitPoints();
							
							StartCoroutine(WaitToShowSuccessNotification(waitToShowSuccessNotificationTime));
							
							isEnded = true;
							StartCoroutine(WaitToEndLevel(levelEndTime, true));
						}
					}


				}
			}
		}
	}

	// Time limit test
	private bool isTimeLimitMission = false;
	/// <summary>
	/// Targets assigned in the scene. The Destroy and Eliminate checks treat a slot as done once it
	/// reads null, meaning its object has been destroyed, and an empty array counts as already met.
	/// </summary>
	public GameObject[] primaryInfantryTargets;
	public GameObject[] primaryVehicleTargets;
	public GameObject[] primaryBuildingTargets;
	public GameObject[] secondaryInfantryTargets;
	public GameObject[] secondaryVehicleTargets;
	public GameObject[] secondaryBuildingTargets;

	/// <summary>
	/// Set once all primary objectives are met in time. It stops the countdown for the rest of the
	/// level.
	/// </summary>
	bool isTimeLimitMissionOver = false;
	float timeLimitMissionTimer = 0.0f;

	/// <summary>
	/// Counts the time limit down in fixed steps while the game is on and not paused. It repeats
	/// CheckEndLevel's test, except that GoToExtractionPoint must be flagged and unlisted modes are
	/// ignored. If every objective is met, the win clip is scheduled and the timer is hidden for
	/// good; otherwise the timer keeps falling.
	/// </summary>
	void FixedUpdate()
	{
		if (isTimeLimitMission &&
		    !isTimeLimitMissionOver &&
		    LevelStatics.isLevelGameOn &&
		    !PauseGame.IsPaused())
		{
			bool timeLimitMissionWon = true;

			//-- Check prim objectives
			for (int i=0;i<levelEndModes.Length;i++)
			{
				switch (levelEndModes[i])
				{
				case PrimaryMissions.LevelEndModes.KillAllEnemies:
					if (!isEndKillAllEnemies)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.DestroyBuildings:
					if (!isEndDestroyEnemyBuildings)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.DestroyAllEnemyBuildings:
					if (!isEndDestroyAllEnemyBuildings)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.DestroyVehicles:
					if (!isEndDestroyEnemyVehicles)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.DestroyAllEnemyVehicles:
					if (!isEndDestroyAllEnemyVehicles)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.Eliminate:
					if (!isEndEliminate)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.Resque:
					if (!isEndResque)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.Bodyguard:
					if (!isEndBodyguard)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.Delay:
					if (!isEndDelay)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.GoToExtractionPoint:
					if (!isEndGoToExtractionPoint)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.Driving:
					if (!isEndDriving)
					{
						timeLimitMissionWon = false;
					}
					break;
				case PrimaryMissions.LevelEndModes.DelayWithTarget:
					if (!isEndDelayWithTarget)
					{
						timeLimitMissionWon = false;
					}
					break;
				default:
					break;
				}
			}

			if (timeLimitMissionWon)
			{
				if (timeLimitMissionWinAudio != null)
					StartCoroutine(WaitToPlayTimeLimitEndAudio(timeLimitMissionWinAudioDelay, timeLimitMissionWinAudio));
				isTimeLimitMissionOver = true;

				if (inGameButtonsNew != null)
				{
					inGameButtonsNew.HideMissionTimer(true);
					inGameButtonsNew.SetMissionTimerToPermanentHidden();
				}
			}
			else
			{
				timeLimitMissionTimer -= Time.fixedDeltaTime;
				if (timeLimitMissionTimer <= 0.0f)
				{
					// Repeated calls while the relive prompt is up return at once inside
					// ShowContinue. If the player relives, doContinue refills the timer to the
					// level's full limit.
					ShowContinue(FailType.FailType_TimeOver);
				}
			}
		}
	}

	/// <summary>
	/// Time-over fail sequence: hides markers and buttons, schedules the lose clip, starts the end
	/// camera event, records the fail position, stops barracks spawning and vehicle movement, then
	/// stops the game and marks the level ended. It does not start WaitToEndLevel itself;
	/// EndTimedMissionFromAnimatedCameraEvent does, and the end camera is handed this component.
	/// </summary>
	void FailTimeLimitMission()
	{
		GameObject inGameButtonsObject = GameObject.FindGameObjectWithTag("InGameButtons");
		if (inGameButtonsObject != null)
		{
			InGameButtonsNew inGameButtonsNew = inGameButtonsObject.GetComponentInChildren<InGameButtonsNew>();
			if (inGameButtonsNew != null)
			{
				inGameButtonsNew.HideMapMarkers();
			}
		}
		
		if (timeLimitMissionLoseAudio != null)
			StartCoroutine(WaitToPlayTimeLimitEndAudio(timeLimitMissionLoseAudioDelay, timeLimitMissionLoseAudio));

		GameObject cinematicCameraEnd = GameObject.FindGameObjectWithTag("CinematicCameraEnd");
		if (cinematicCameraEnd != null)
		{
			AnimatedCameraEvent script = cinematicCameraEnd.GetComponent<AnimatedCameraEvent>();
			if (script != null)
			{
				script.ActivateEndEvent(myTransform.GetComponent<LevelEndCheck>(),
				                        Camera.mainCamera != null ? Camera.mainCamera.transform : null);
			}
		}

		HideMapAndHQButtons();
		
		AddFailPositionToFlurry(lastSoldiersPosition);
		
		// Only buildings that have children with an EnemySpawnTrigger below them are deactivated.
		GameObject[] destructibleBuildings = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
		for (int i = 0; i < destructibleBuildings.Length; i++)
		{
			if (destructibleBuildings[i] != null && destructibleBuildings[i].transform.childCount > 0 && destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>() != null)
			{
				destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>().DeactivateBarracks();
			}
		}

		GameObject[] barracks = GameObject.FindGameObjectsWithTag("MovingBarrack");
		for (int i = 0; i < barracks.Length; i++)
		{
			if (barracks[i] != null && barracks[i].GetComponent<VehicleMove>())
			{
				barracks[i].GetComponent<VehicleMove>().PauseMove();
			}
		}
		
		GameObject[] tanks = GameObject.FindGameObjectsWithTag("Tank");
		for (int i = 0; i < tanks.Length; i++)
		{
			if (tanks[i] != null && tanks[i].GetComponent<VehicleMove>())
			{
				tanks[i].GetComponent<VehicleMove>().PauseMove();
			}
		}
		
		GameObject[] technicals = GameObject.FindGameObjectsWithTag("Technical");
		for (int i = 0; i < technicals.Length; i++)
		{
			if (technicals[i] != null && technicals[i].GetComponent<VehicleMove>())
			{
				technicals[i].GetComponent<VehicleMove>().PauseMove();
			}
		}
		LevelStatics.isLevelGameOn = false;

		isEnded = true;
	}

	/// <summary>
	/// Reverses FailTimeLimitMission: restores markers and buttons, re-triggers barracks, resumes
	/// vehicle movement, and sets the game on and the level not ended, so Update resumes its
	/// objective passes.
	/// </summary>
	void restartTimeLimitMission()
	{
		GameObject inGameButtonsObject = GameObject.FindGameObjectWithTag("InGameButtons");
		if (inGameButtonsObject != null)
		{
			InGameButtonsNew inGameButtonsNew = inGameButtonsObject.GetComponentInChildren<InGameButtonsNew>();
			if (inGameButtonsNew != null)
			{
				inGameButtonsNew.ShowMapMarkers();
				inGameButtonsNew.ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
			}
		}

		GameObject[] destructibleBuildings = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
		for (int i = 0; i < destructibleBuildings.Length; i++)
		{
			if (destructibleBuildings[i] != null && destructibleBuildings[i].transform.childCount > 0 && destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>() != null)
			{
				destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>().Trigger();
			}
		}

		GameObject[] barracks = GameObject.FindGameObjectsWithTag("MovingBarrack");
		for (int i = 0; i < barracks.Length; i++)
		{
			if (barracks[i] != null && barracks[i].GetComponent<VehicleMove>())
			{
				barracks[i].GetComponent<VehicleMove>().ActivateMove();
			}
		}

		GameObject[] tanks = GameObject.FindGameObjectsWithTag("Tank");
		for (int i = 0; i < tanks.Length; i++)
		{
			if (tanks[i] != null && tanks[i].GetComponent<VehicleMove>())
			{
				tanks[i].GetComponent<VehicleMove>().ActivateMove();
			}
		}
		
		GameObject[] technicals = GameObject.FindGameObjectsWithTag("Technical");
		for (int i = 0; i < technicals.Length; i++)
		{
			if (technicals[i] != null && technicals[i].GetComponent<VehicleMove>())
			{
				technicals[i].GetComponent<VehicleMove>().ActivateMove();
			}
		}

		LevelStatics.isLevelGameOn = true;
		isEnded = false;
	}

	/// <summary>
	/// Plays the clip at the world origin after the delay, at the effect volume from GameSettings.
	/// </summary>
	IEnumerator WaitToPlayTimeLimitEndAudio(float seconds, AudioClip audioClip)
	{
		yield return new WaitForSeconds(seconds);

		AudioSource.PlayClipAtPoint(audioClip, Vector3.zero, GameSettings.audioEffectVolume);
	}

	public float timeLimitMissionWinAudioDelay = 0.0f;
	public float timeLimitMissionLoseAudioDelay = 0.0f;
	public AudioClip timeLimitMissionWinAudio;
	public AudioClip timeLimitMissionLoseAudio;

	/// <summary>
	/// Finishes a time-over failure: stops the music, plays the lose sound, ends the level as
	/// failed after 12% of levelEndTime (0.6 s for a levelEndTime of 5), and records TimeOver
	/// statistics.
	/// </summary>
	public void EndTimedMissionFromAnimatedCameraEvent()
	{
		if (levelMusic != null)
		{
			levelMusic.Deactivate();
		}

		Instantiate(levelEndLoseAudio);
		StartCoroutine(WaitToEndLevel(levelEndTime * 0.12f, false));
		RecordFailType(Statistics.Event_SubID_Failed_TimeOver);
	}

	public bool IsLevelEnded()
	{
		return isEnded;
	}

	/// <summary>
	/// Sets 10,000,000 hit points on every living soldier, player vehicle and civilian before the
	/// ending wait. Soldiers and civilians are tested through CharacterBase and vehicles through
	/// SoldierTechnical, and each needs a Health component.
	/// </summary>
	void SetOwnHitPoints()
	{
		GameObject[] soldiersObject = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldiersObject.Length; i++)
		{
			if (soldiersObject[i] != null && soldiersObject[i].transform.GetComponent<CharacterBase>() != null)
			{
				if (!soldiersObject[i].transform.GetComponent<CharacterBase>().isDead)
				{
					soldiersObject[i].transform.GetComponent<Health>().SetHitPoints(10000000);
				}
			}
		}

		GameObject[] soldierTechnicalObject = GameObject.FindGameObjectsWithTag("SoldierVehicle");
		for (int i = 0; i < soldierTechnicalObject.Length; i++)
		{
			if (soldierTechnicalObject[i] != null && soldierTechnicalObject[i].transform.GetComponent<SoldierTechnical>() != null)
			{
				if (!soldierTechnicalObject[i].transform.GetComponent<SoldierTechnical>().isDead)
				{
					soldierTechnicalObject[i].transform.GetComponent<Health>().SetHitPoints(10000000);
				}
			}
		}

		GameObject[] civilianSoldiersObject = GameObject.FindGameObjectsWithTag("CivilianSoldier");
		for (int i = 0; i < civilianSoldiersObject.Length; i++)
		{
			if (civilianSoldiersObject[i] != null && civilianSoldiersObject[i].transform.GetComponent<CharacterBase>() != null)
			{
				if (!civilianSoldiersObject[i].transform.GetComponent<CharacterBase>().isDead)
				{
					civilianSoldiersObject[i].transform.GetComponent<Health>().SetHitPoints(10000000);
				}
			}
		}
	}

	/// <summary>
	/// Detects a lost squad. In driving missions that means no SoldierVehicle exists; otherwise it
	/// means neither Soldier nor SoldierParatrooper objects remain. While units exist, the first
	/// one's position is stored. It runs on every pass, so the end call can repeat until
	/// ShowContinue's guards stop it.
	/// </summary>
	void CheckSoldiers()
	{
		if (isDrivingMission)
		{
			GameObject soldierVehicleObject = GameObject.FindGameObjectWithTag("SoldierVehicle");
			if (soldierVehicleObject == null)
			{
				EndLevelFromCheckSoldier();
			}
			else
			{
				lastSoldiersPosition = soldierVehicleObject.transform.position;
			}
		}
		else
		{
			GameObject[] soldiersObject = GameObject.FindGameObjectsWithTag("Soldier");
			if (soldiersObject.Length == 0)
			{
				// Units tagged SoldierParatrooper also keep the squad alive when no Soldier-tagged
				// object remains.
				GameObject[] paraSoldiersObject = GameObject.FindGameObjectsWithTag("SoldierParatrooper");
				if (paraSoldiersObject.Length == 0)
				{
					EndLevelFromCheckSoldier();
				}
			}
			else
			{
				lastSoldiersPosition = soldiersObject[0].transform.position;
			}
		}
	}

	private void EndLevelFromCheckSoldier()
	{
		// Car and bonus missions fail directly with FailType_Dead. The ShowContinue call that
		// follows then returns at once, because doGameFail has set SelectFailed.
		if (MenuProperties.isCarMission() || MenuProperties.currentLevelType == LevelType.BonusMode)
		{
			m_FailType = FailType.FailType_Dead;
			doGameFail();
		}

		// Other missions go to ShowContinue with TimeOver for time-limit missions and Dead
		// otherwise.
		if (isTimeLimitMission)
		{
			ShowContinue(FailType.FailType_TimeOver);
		}
		else
		{
			ShowContinue(FailType.FailType_Dead);
		}
	}

	/// <summary>
	/// Fail sequence for lost hostages or escorts: hides buttons, plays the lose sound once, stops
	/// the game, records the fail position, deactivates barracks, queues the failed message, ends
	/// the level after levelEndTime and records RescueFail statistics.
	/// </summary>
	private void EndLevelFromBodyguardOrResque()
	{
		HideMapAndHQButtons();
		
		// This flag is shared by all fail paths, so the music stop and the lose sound happen only
		// once.
		if (!isLevelLoseAudioInstantiated)
		{
			isLevelLoseAudioInstantiated = true;
			if (levelMusic != null)
			{
				levelMusic.Deactivate();
			}
			
			Instantiate(levelEndLoseAudio);
		}
		
		LevelStatics.isLevelGameOn = false;
		
		AddFailPositionToFlurry(lastSoldiersPosition);
		
		GameObject[] destructibleBuildings = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
		for (int i = 0; i < destructibleBuildings.Length; i++)
		{
			if (destructibleBuildings[i] != null && destructibleBuildings[i].transform.childCount > 0 && destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>() != null)
			{
				destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>().DeactivateBarracks();
			}
		}
		
		StartCoroutine(WaitToShowFailNotification(waitToShowFailNotificationTime));
		
		isEnded = true;
		StartCoroutine(WaitToEndLevel(levelEndTime, false));
		RecordFailType( Statistics.Event_SubID_Failed_RescueFail );
	}

	void HideMapAndHQButtons()
	{
		GameObject inGameButtonsObject = GameObject.FindGameObjectWithTag("InGameButtons");
		if (inGameButtonsObject != null)
		{
			InGameButtonsNew inGameButtonsNew = inGameButtonsObject.GetComponentInChildren<InGameButtonsNew>();
			if (inGameButtonsNew != null)
			{
				inGameButtonsNew.ChangeStateTo(InGameButtonsNew.InGameButtonState.ShowNothing);
			}
		}
	}

	/// <summary>
	/// Win sequence: hides the UI, plays the win sound, stops the game, stops the landing-zone
	/// rings, freezes enemies, pulls the main camera in, and starts each soldier's end animation
	/// after its own random delay of up to 1.5 s.
	/// </summary>
	void StartSoldiersEndAnimation()
	{
		HideMapAndHQButtons();
		Instantiate(levelEndWinAudio);
		LevelStatics.isLevelGameOn = false;

		if (landingZonePrefab != null)
		{
			Transform ringsFX = landingZonePrefab.FindChild("rings");
			if (ringsFX != null && ringsFX.particleSystem != null)
			{
				ringsFX.particleSystem.Stop();
			}
		}

		StopEnemiesShooting();

		// The main camera is used without a null test here, so it needs CameraFollowTarget and
		// CameraZoom components.
		Camera.mainCamera.transform.GetComponent<CameraFollowTarget>().centerDistance = 0.0f;
		Camera.mainCamera.transform.GetComponent<CameraZoom>().SetCameraNear(true);
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldiers.Length; i++)
		{
			StartCoroutine(WaitToStartAnimation(Random.value * 1.5f, soldiers[i]));
		}
	}

	/// <summary>
	/// Turns off shooting, observing and moving on all Enemy and EnemyGuard characters, stops fire
	/// on tank and technical turrets, and deactivates barracks. Attack indicators are hidden on
	/// Enemy objects, turret parents and buildings.
	/// </summary>
	void StopEnemiesShooting()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i = 0; i < enemies.Length; i++)
		{
			CharacterEnemy script = enemies[i].GetComponent<CharacterEnemy>();
			if (script != null)
			{
				script.isAutoShootingOn = false;
				script.isObserving = false;
				script.isShooting = false;
				script.isMoving = false;
				script.canShoot = false;
			}
			AttackIndicator attackIndicator = enemies[i].GetComponent<AttackIndicator>();
			if (attackIndicator != null)
			{
				attackIndicator.Hide();
			}
		}
		GameObject[] enemyGuards = GameObject.FindGameObjectsWithTag("EnemyGuard");
		for (int i = 0; i < enemyGuards.Length; i++)
		{
			CharacterEnemy script = enemyGuards[i].GetComponent<CharacterEnemy>();
			if (script != null)
			{
				script.isAutoShootingOn = false;
				script.isObserving = false;
				script.isShooting = false;
				script.isMoving = false;
				script.canShoot = false;
			}
		}

		GameObject[] tankTruts = GameObject.FindGameObjectsWithTag("TankTurret");
		for (int i = 0; i < tankTruts.Length; i++)
		{
			TankTurret script = tankTruts[i].GetComponent<TankTurret>();
			if (script != null)
			{
				script.isShooting = false;
			}
			if (tankTruts[i].transform.parent != null)
			{
				AttackIndicator attackIndicator = tankTruts[i].transform.parent.GetComponent<AttackIndicator>();
				if (attackIndicator != null)
				{
					attackIndicator.Hide();
				}
			}
		}

		GameObject[] technicalTruts = GameObject.FindGameObjectsWithTag("TechnicalTurret");
		for (int i = 0; i < technicalTruts.Length; i++)
		{
			TechnicalTurret script = technicalTruts[i].GetComponent<TechnicalTurret>();
			if (script != null)
			{
				script.isShooting = false;
			}
			if (technicalTruts[i].transform.parent != null)
			{
				AttackIndicator attackIndicator = technicalTruts[i].transform.parent.GetComponent<AttackIndicator>();
				if (attackIndicator != null)
				{
					attackIndicator.Hide();
				}
			}
		}

		GameObject[] destructibleBuildings = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
		for (int i = 0; i < destructibleBuildings.Length; i++)
		{
			if (destructibleBuildings[i] != null && destructibleBuildings[i].transform.childCount > 0 && destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>() != null)
			{
				destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>().DeactivateBarracks();
			}
			AttackIndicator attackIndicator = destructibleBuildings[i].GetComponent<AttackIndicator>();
			if (attackIndicator != null)
			{
				attackIndicator.Hide();
			}
		}
	}

	/// <summary>
	/// After the delay, runs the same win sequence as arrival at a landing zone: end animations,
	/// hit points, success message and WaitToEndLevel as a success. The music was already stopped
	/// when this coroutine was started.
	/// </summary>
	IEnumerator WaitToInstantlyEnd(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		StartSoldiersEndAnimation();
		SetOwnHitPoints();
		StartCoroutine(WaitToShowSuccessNotification(waitToShowSuccessNotificationTime));
		
		isEnded = true;
		StartCoroutine(WaitToEndLevel(levelEndTime, true));
	}

	IEnumerator WaitToStartAnimation(float seconds, GameObject soldier)
	{
		yield return new WaitForSeconds(seconds);

		// Soldiers with CharacterSoldier play their own end animation. The others, outside bonus
		// mode, turn to face the camera and loop their default animation.
		if (soldier.transform.GetComponent<CharacterSoldier>() != null)
		{
			soldier.transform.GetComponent<CharacterSoldier>().StartEndAnimation();
		}
		else
		{
			// This rotates the boot camp soldiers towards the camera.  Adjust the 0.2f time to have more or less time for rotations.
			if (MenuProperties.currentLevelType != LevelType.BonusMode)
			{
				if (Camera.mainCamera != null)
				{
					Quaternion oldRotation = soldier.transform.rotation;
					Vector3 lookAtPoint = Camera.mainCamera.transform.position;
					// Setting the look point to the soldier's own height keeps the turn around the
					// vertical axis only.
					lookAtPoint.y = soldier.transform.position.y;
					
					// LookAt is used only to find the target rotation; the old rotation is
					// restored right after, and WaitToRotateSoldier performs the turn gradually.
					soldier.transform.LookAt(lookAtPoint);
					
					Quaternion newRotation = soldier.transform.rotation;
					float angle = Quaternion.Angle(oldRotation, newRotation);
					angle = (1.0f - (angle / 360.0f)) * 0.5f;
					
					soldier.transform.rotation = oldRotation;
					
					StartCoroutine(WaitToRotateSoldier(0.2f, soldier, oldRotation, newRotation, 0.0f));
				}
				
				if (soldier.animation != null)
				{
					soldier.animation.wrapMode = WrapMode.Loop;
					soldier.animation.Play();
				}
			}
		}
	}

	/// <summary>
	/// One rotation step: waits a fixed update, advances lerpTime by seconds, clamped to 1, applies
	/// Lerp from the start rotation, and starts itself again until 1 is reached. With 0.2 this
	/// takes about five fixed updates. It stops if the soldier has been destroyed.
	/// </summary>
	IEnumerator WaitToRotateSoldier(float seconds, GameObject soldier, Quaternion fromQ, Quaternion toQ, float lerpTime)
	{
		yield return new WaitForFixedUpdate();

		if (soldier != null)
		{
			lerpTime += seconds;
			if (lerpTime > 1.0f)
				lerpTime = 1.0f;

			soldier.transform.rotation = Quaternion.Lerp(fromQ, toQ, lerpTime);
			if (lerpTime < 1.0f)
				StartCoroutine(WaitToRotateSoldier(seconds, soldier, fromQ, toQ, lerpTime));
		}
	}

	IEnumerator WaitToShowSuccessNotification(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		string missionSuccessText;
		
		// The boot camp scene uses the tutorial wording instead of the mission wording.
		if (Application.loadedLevelName == GameSettings.bootCampSceneName)
		{
			missionSuccessText = TextManager.GetText("NOTIFICATION_TUTORIAL_SUCCESS");
		}
		else
		{
			missionSuccessText = TextManager.GetText("NOTIFICATION_MISSION_SUCCESS");
		}
		
		NotificationMessage missionCriticals1 = new NotificationMessage(missionSuccessText, GameSettings.notificationMissionFailOrSuccessTime, new Vector3(12.5f, 70, 0), true, NotificationMessage.MessagePriority.Normal, "missionendez");
		NotificationManagerNew.AddNotificationMessageToQueue("finalmessage", missionCriticals1);
	}
	
	IEnumerator WaitToShowFailNotification(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// Several fail paths may start this coroutine, and this flag lets only the first one queue
		// the message.
		if (!isFailShown)
		{
			isFailShown = true;
			
			string missionFailText;
			
			if (Application.loadedLevelName == GameSettings.bootCampSceneName)
			{
				missionFailText = TextManager.GetText("NOTIFICATION_TUTORIAL_FAILED");
			}
			else
			{
				missionFailText = TextManager.GetText("NOTIFICATION_MISSION_FAILED");
			}
			
			NotificationMessage missionCriticals1 = new NotificationMessage(missionFailText, GameSettings.notificationMissionFailOrSuccessTime, new Vector3(12.5f, 70, 0), true, NotificationMessage.MessagePriority.Normal, "missionnegativeez");
			NotificationManagerNew.AddNotificationMessageToQueue("finalmessage", missionCriticals1);	
		}
	}
	
	/// <summary>
	/// Success achievements depend on the loaded scene name; only three scenes award one.
	/// </summary>
	void CheckLevelEndSuccessAchievements()
	{
		if (Application.loadedLevelName == "Level7")
		{
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.INTO_THE_FREY);
		}
		else if (Application.loadedLevelName == "Level15")
		{
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.OVER_THE_HILL);
		}
		else if (Application.loadedLevelName == "Level23")
		{
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.COMING_HOME);
		}
	}
	
	void CheckLevelEndFailAchievements()
	{
		if (Application.loadedLevelName == "Level1")
		{
			Debug.Log("achievement: Are you even trying");
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.ARE_YOU_TRYING);
		}
	}

	/// <summary>
	/// Runs the achievement checks, flags a failed mission in MenuProperties and hides map markers
	/// at once, then waits and calls EndLevel. If several of these coroutines run, EndLevel's own
	/// guard lets only the first one through.
	/// </summary>
	IEnumerator WaitToEndLevel(float seconds, bool isSuccess)
	{
		if (isSuccess)
		{
			CheckLevelEndSuccessAchievements();
		}
		else
		{
			CheckLevelEndFailAchievements();
		}

		if (!isSuccess)
		{
			MenuProperties.didLastMissionFail = true;
		}

		GameObject inGameButtonsGameObject = GameObject.FindGameObjectWithTag("InGameButtons");
		if (inGameButtonsGameObject != null)
		{
			InGameButtonsNew inGameButtonsNew = inGameButtonsGameObject.GetComponentInChildren<InGameButtonsNew>();
			if (inGameButtonsNew != null)
			{
				inGameButtonsNew.HideMapMarkers();
			}
		}

		yield return new WaitForSeconds(seconds);

		EndLevel(isSuccess);
	}

	/// <summary>
	/// This object's trigger does three jobs: a Soldier entering after a landing zone is active
	/// counts as arrival, a civilian entering in a freed rescue mission is sent to the end point,
	/// and a player vehicle entering completes the driving objective.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Soldier")
		{
			if (isLandingZoneActivated)
			{
				isSoldierInEnd = true;
			}
		}

		if (other.transform.tag == "CivilianSoldier" && !isCivilianSoldiersTriggeredToGoEnd)
		{
			// Anyone following the arriving civilian is handed on: to the civilian it was
			// following when it was part of a chain, otherwise to a new soldier.
			if (isCivilianSoldiersFree && IsResqueMission())
			{
				GameObject[] civilianSoldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");
				
				CharacterCivilianSoldier otherCivilianSoldier = other.transform.GetComponent<CharacterCivilianSoldier>();
				if (!otherCivilianSoldier.isTriggeredToGoEndPoint)
				{
					for (int i = 0; i < civilianSoldiers.Length; i++)
					{
						CharacterCivilianSoldier script = civilianSoldiers[i].transform.GetComponent<CharacterCivilianSoldier>();
						if (script.targetToFollow == other.transform.gameObject)
						{
							if (otherCivilianSoldier != null && otherCivilianSoldier.isFollowOtherCivilian)
							{
								script.SetNewCivilianToFollow(otherCivilianSoldier.targetToFollow);
							}
							else
							{
								script.FindNewSoldierToFollow();
							}
						}
					}
					otherCivilianSoldier.EndFollowingAndGoToEndPoint();
					otherCivilianSoldier.isTriggeredToGoEndPoint = true;

					// Once every civilian has been sent, the rings effect stops and later civilian
					// entries are ignored.
					bool isAllFree = true;
					for (int i = 0; i < civilianSoldiers.Length; i++)
					{
						if (!civilianSoldiers[i].transform.GetComponent<CharacterCivilianSoldier>().isTriggeredToGoEndPoint)
						{
							isAllFree = false;
							break;
						}
					}

					if (isAllFree)
					{
						if (landingZonePrefab != null)
						{
							Transform ringsFX = landingZonePrefab.FindChild("rings");
							if (ringsFX != null && ringsFX.particleSystem != null)
							{
								ringsFX.particleSystem.Stop();
							}
						}

						isCivilianSoldiersTriggeredToGoEnd = true;
					}
				}
			}
		}

		if (other.transform.tag == "SoldierVehicle")
		{
			// The flag keeps SetDrivingEnd, and its credit, to a single call from this trigger.
			if (!isEndDriving)
			{
				SetDrivingEnd();
			}
		}
	}

	/// <summary>
	/// Called only from Update during active passes, so the wave cooldown also stands still while
	/// the game is off or the level has ended.
	/// </summary>
	void CooldownCounter()
	{
		float dt = Time.deltaTime;
		enemySpawnCooldownCounter -= dt;
		cooldownCounter -= dt;
	}

	/// <summary>
	/// Returns true when every primary objective flag is set, including when there are no primary
	/// objectives. GoToExtractionPoint is not required here because arrival is tested by
	/// CheckLandingZone. A mode missing from the switch requires the KillAllEnemies flag.
	/// </summary>
	bool CheckEndLevel()
	{
		bool end = true;
		for (int i = 0; i < levelEndModes.Length; i++)
		{
			switch (levelEndModes[i])
			{
			case PrimaryMissions.LevelEndModes.KillAllEnemies:
				if (!isEndKillAllEnemies)
				{
					end = false;
				}
				break;
			case PrimaryMissions.LevelEndModes.DestroyBuildings:
				if (!isEndDestroyEnemyBuildings)
				{
					end = false;
				}
				break;
			case PrimaryMissions.LevelEndModes.DestroyAllEnemyBuildings:
				if (!isEndDestroyAllEnemyBuildings)
				{
					end = false;
				}
				break;
			case PrimaryMissions.LevelEndModes.DestroyVehicles:
				if (!isEndDestroyEnemyVehicles)
				{
					end = false;
				}
				break;
			case PrimaryMissions.LevelEndModes.DestroyAllEnemyVehicles:
				if (!isEndDestroyAllEnemyVehicles)
				{
					end = false;
				}
				break;
			case PrimaryMissions.LevelEndModes.Eliminate:
				if (!isEndEliminate)
				{
					end = false;
				}
				break;
			case PrimaryMissions.LevelEndModes.Resque:
				if (!isEndResque)
				{
					end = false;
				}
				break;
			case PrimaryMissions.LevelEndModes.Bodyguard:
				if (!isEndBodyguard)
				{
					end = false;
				}
				break;
			case PrimaryMissions.LevelEndModes.Delay:
				if (!isEndDelay)
				{
					end = false;
				}
				break;
			case PrimaryMissions.LevelEndModes.GoToExtractionPoint:
				// No need to check, because soldiers check extraction point in OnTriggerEnter
				break;
			case PrimaryMissions.LevelEndModes.Driving:
				if (!isEndDriving)
				{
					end = false;
				}
				break;
			case PrimaryMissions.LevelEndModes.DelayWithTarget:
				if (!isEndDelayWithTarget)
				{
					end = false;
				}
				break;
			default:
				if (!isEndKillAllEnemies)
				{
					end = false;
				}
				break;
			}
		}

		return end;
	}
	
	/// <summary>
	/// Final step for any outcome, guarded to run once. On success it marks the mission successful,
	/// gives XP and resets the replay counter on a first completion. Then it clears the started
	/// flag, saves statistics and analytics, stops soldier animations, opens a debrief, and sends
	/// success or fail statistics coded as next level times ten plus stars, so level 4 with 2 stars
	/// gives 42.
	/// </summary>
	private void EndLevel(bool isSuccess)
	{
		if (isLevelEndLaunched)
			return;

		isLevelEndLaunched = true;

		if (isSuccess)
		{
			LevelStatics.isMissionPlayedSuccessfully = true;
			
			SoldierStorage.AddXPToActiveSoldiers( GameSettings.levelEndXP );
			
			if (!MenuProperties.isFirstTimeBonusCollected[levelSettings.levelNumber - 1])
			{
				// I haven't already completed this mission (MenuProperties.isFirstTimeBonusCollected)
				// Mission is now complete
				MenuProperties.replayCounter = 0;
			}
		}
		
		LevelStatics.isLevelStarted = false;
		LevelStatics.AddStatisticsToPermanent();
		
		SaveFlurryData(isSuccess, false);

		GameObject[] soldierObjects = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldierObjects.Length; i++)
		{
			if (soldierObjects[i].animation != null)
				soldierObjects[i].animation.Stop();
		}

		// Bonus mode launches the ZombieDebriefDialog found under the in-game buttons; both other
		// branches load the same InGameDebrief prefab.
		if (MenuProperties.currentLevelType == LevelType.BonusMode)
		{
			GameObject.FindGameObjectWithTag("InGameButtons").transform.FindChild("ZombieDebriefDialog").FindChild("FG/UpdateScores").GetComponent<BonusDebrief>().Launch_Bonus(isSuccess);
		} 
		else if (MenuProperties.nextLevel > 0 && !MenuProperties.isFirstTimeBonusCollected[MenuProperties.nextLevel - 1] && LevelStatics.isMissionPlayedSuccessfully)
		{
			Instantiate(Resources.Load("Debriefs/InGameDebrief"), Vector3.zero, Quaternion.identity);
		}
		else
		{
			Instantiate(Resources.Load("Debriefs/InGameDebrief"), Vector3.zero, Quaternion.identity);
		}

		PlayerInventory.StatisticsItemUse();

		if( isSuccess )
			Statistics.sendSuc(Statistics.Event_MainID_GameTimeMission, string.Empty + ( MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars() ), string.Empty + MenuProperties.LoginCount);
		else
			Statistics.sendFail(Statistics.Event_MainID_GameTimeMission, string.Empty + ( MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars() ), string.Empty + MenuProperties.LoginCount);
		
		if (MM.useTalkingdata())
		{
			if( isSuccess )
				TDGAMission.OnCompleted( TextManager.GetText("STATISTICS_MISSION") + MenuProperties.nextLevel + TextManager.GetText("STATISTICS_DIFFICULT") + LevelStatics.GetLevelStars() );
			else
				TDGAMission.OnFailed( TextManager.GetText("STATISTICS_MISSION") + MenuProperties.nextLevel + TextManager.GetText("STATISTICS_DIFFICULT") + LevelStatics.GetLevelStars(), strFailType );
		}

		// A success resets the fail counter, and successes are counted only when nextLevel is
		// above 2.
		if( isSuccess )
		{
			MenuProperties.MissionFailCount = 0;
			if( MenuProperties.nextLevel > 2 )
				MenuProperties.MissionSucCount ++;
		}
		else
			MenuProperties.MissionFailCount ++;
	}

	void AbandonMission()
	{
		SaveFlurryData(false, true);
	}

	/// <summary>
	/// Give-up path. Analytics are saved as abandoned first, so the isFlurryDataSaved guard keeps
	/// EndLevel from logging them again. Then the usual fail steps run, without a failed message,
	/// and the level ends after 0.4 s with GiveUP statistics.
	/// </summary>
	public void AbortMission()
	{
		AbandonMission();
	
		HideMapAndHQButtons();
		
		if (!isLevelLoseAudioInstantiated)
		{
			isLevelLoseAudioInstantiated = true;
			if (levelMusic != null)
			{
				levelMusic.Deactivate();
			}
			
			Instantiate(levelEndLoseAudio);
		}
		
		LevelStatics.isLevelGameOn = false;
		
		AddFailPositionToFlurry(lastSoldiersPosition);
		
		GameObject[] destructibleBuildings = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
		for (int i = 0; i < destructibleBuildings.Length; i++)
		{
			if (destructibleBuildings[i] != null && destructibleBuildings[i].transform.childCount > 0 && destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>() != null)
			{
				destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>().DeactivateBarracks();
			}
		}
		
		isEnded = true;
		StartCoroutine(WaitToEndLevel(0.4f, false));
		RecordFailType( Statistics.Event_SubID_Failed_GiveUP );

	}

	/// <summary>
	/// Queues a pair of messages in the missionpairs queue: a fixed heading, then the given
	/// objective text in upper case.
	/// </summary>
	void ShowObjectiveMet(string notificationText)
	{
		NotificationMessage missionObjective = new NotificationMessage(TextManager.GetText("NOTIFICATION_OBJECTIVE_MET"), 
		                                                               GameSettings.notificationObjectiveMetTime, 
		                                                               new Vector3(0.5f, 68.0f, 0), 
		                                                               true, NotificationMessage.MessagePriority.Normal, 
		                                                               "missionobjectivesez");
		
		NotificationManagerNew.AddNotificationMessageToQueue("missionpairs", missionObjective);
		
		NotificationMessage missionObjectiveValue = new NotificationMessage(notificationText.ToUpper(), 
		                                                                    GameSettings.notificationObjectiveMetTime, 
		                                                                    new Vector3(12.5f, 52.0f, 0), 
		                                                                    true, 
		                                                                    NotificationMessage.MessagePriority.Normal, 
		                                                                    "missionobjectivemetez");
		NotificationManagerNew.AddNotificationMessageToQueue("missionpairs", missionObjectiveValue);
	}

	/// <summary>
	/// Same pair as ShowObjectiveMet, with the secondary heading and styles.
	/// </summary>
	void ShowSecondaryObjectiveMet(string notificationText)
	{
		NotificationMessage missionObjective = new NotificationMessage(TextManager.GetText("NOTIFICATION_SECONDARY_OBJECTIVE_MET"), 
		                                                               GameSettings.notificationObjectiveMetTime, 
		                                                               new Vector3(0.5f, 68.0f, 0), 
		                                                               true, NotificationMessage.MessagePriority.Normal, 
		                                                               "MissionSecondaryObjectivesEZ");
		NotificationManagerNew.AddNotificationMessageToQueue("missionpairs", missionObjective);
		
		NotificationMessage missionObjectiveValue = new NotificationMessage(notificationText.ToUpper(), 
		                                                                    GameSettings.notificationObjectiveMetTime, 
		                                                                    new Vector3(12.5f, 52.0f, 0), 
		                                                                    true, 
		                                                                    NotificationMessage.MessagePriority.Normal, 
		                                                                    "MissionSecondaryObjectivemetEZ");
		NotificationManagerNew.AddNotificationMessageToQueue("missionpairs", missionObjectiveValue);
	}

	/// <summary>
	/// Arrival is either a soldier having entered the trigger or the average position of all
	/// soldiers lying within this object's sphere collider radius. For example, soldiers at x=0 and
	/// x=4 average to x=2, which is inside a radius of 3 around x=0. This object needs a
	/// SphereCollider. The objective message shows when the first primary objective is
	/// GoToExtractionPoint.
	/// </summary>
	bool CheckLandingZone()
	{
		if (isSoldierInEnd)
		{
			if (levelEndModes[0] == PrimaryMissions.LevelEndModes.GoToExtractionPoint && levelEndModeTexts.Length > 0)
			{
				ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[0]));
			}

			return true;
		}

		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		if (soldiers != null && soldiers.Length > 0)
		{
			Vector3 center = soldiers[0].transform.position;
			for (int i = 1; i < soldiers.Length; i++)
			{
				center += soldiers[i].transform.position;
			}
			center /= soldiers.Length;
			
			SphereCollider sphere = (SphereCollider)collider;
			
			if ((center - myTransform.position).sqrMagnitude < sphere.radius * sphere.radius)
			{
				if (levelEndModes[0] == PrimaryMissions.LevelEndModes.GoToExtractionPoint && levelEndModeTexts.Length > 0)
				{
					ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[0]));
				}

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Announces extraction and spawns the landing zone as ActivateCivilianSoldierEndPoint does,
	/// except that the map marker follows the zone's marker child.
	/// </summary>
	void ActivateLandingZone()
	{
		NotificationMessage soldiersMustGoLandingPointLabel = new NotificationMessage(TextManager.GetText("NOTIFICATION_GO_TO_EXTRACTION"), 
		                                                                             GameSettings.notificationGoToExtractionTime, 
		                                                                             new Vector3(12.5f, 70, 0), 
		                                                                             true, 
		                                                                             NotificationMessage.MessagePriority.Normal, 
		                                                                             "missionextraction");
		NotificationManagerNew.AddNotificationMessageToQueue("finalmessage", soldiersMustGoLandingPointLabel);

		isLandingZoneActivated = true;
		landingZonePrefab = (Transform)Instantiate(landingZonePrefab, myTransform.position, myTransform.rotation);

		int layerMaskGround = 1 << LayerMask.NameToLayer("Ground");
		RaycastHit hit;
		Vector3 point = myTransform.position + new Vector3(0, 100, 0);

		if (Physics.Raycast(point, Vector3.down, out hit, 1000.0f, layerMaskGround))
		{
			landingZonePrefab.position = hit.point + new Vector3(0.0f, landingZoneYOffset, 0.0f);    // Placing landing zone 0.5 up from hit point
		}
		
		HelicopterPickup(landingZonePrefab);
		
		GameObject obj = GameObject.FindGameObjectWithTag("InGameButtons");
		if (obj != null)
		{
			obj.transform.FindChild("ObjectMarkers").GetComponent<MapMarkerSpawner>().SpawnExtractionMarker(landingZonePrefab.Find("marker"));
		}
	}

	/// <summary>
	/// Position of the first living escort, saved by CheckBodyguard; resetTvMan respawns missing
	/// escorts there.
	/// </summary>
	private Vector3 TvManLastPos = new Vector3();
	public GameObject helicopterPickup;
	public Texture snowLandingTexture;
	/// <summary>
	/// Height above the landing zone at which the pickup helicopter is spawned.
	/// </summary>
	public float helicopterPickupYPosition = 20.0f;

	public float helicopterPickupDustDelay = 1.2f;
	public float helicopterPickupLadderDelay = 4.0f;

	/// <summary>
	/// Spawns the helicopter above the landing zone, then starts its dust after
	/// helicopterPickupDustDelay, its ladder physics after helicopterPickupLadderDelay, and its
	/// loop animation once the pickup1 clip has played. The hull sound is scaled by the effect
	/// volume. Without a helicopter prefab nothing happens.
	/// </summary>
	void HelicopterPickup(Transform landingZone)
	{
		if (helicopterPickup != null)
		{
			GameObject newHelicopter = Instantiate(helicopterPickup, landingZone.position, helicopterPickup.transform.rotation) as GameObject;
			newHelicopter.transform.position += new Vector3(0, helicopterPickupYPosition, 0);
			
			StartCoroutine(WaitToActivateHelicopterPickupDust(helicopterPickupDustDelay, newHelicopter));
			StartCoroutine(WaitToActivateHelicopterPickupLadder(helicopterPickupLadderDelay, newHelicopter));

			Transform copterHull = newHelicopter.transform.FindChild("helicopter_hull_new");
			if (copterHull != null)
			{
				if (copterHull.audio != null)
				{
					copterHull.audio.volume *= GameSettings.audioEffectVolume;
				}
				StartCoroutine(WaitToChangeHelicopterPicupAnimation(copterHull.animation["helicopter_pickup1"].length, copterHull));
			}
		}
	}

	IEnumerator WaitToActivateHelicopterPickupDust(float seconds, GameObject helicopter)
	{
		yield return new WaitForSeconds(seconds);
		
		Transform helicopterDust = helicopter.transform.FindChild("Dust");
		if (helicopterDust != null && helicopterDust.particleSystem != null)
		{
			// Snow levels swap in the snow dust texture before the particles start.
			if (GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelType == LevelSettings.LevelType.Snow)
			{
				helicopterDust.renderer.material.mainTexture = snowLandingTexture;
			}
			
			helicopterDust.particleSystem.Play();
		}
	}

	/// <summary>
	/// Walks down a chain of single-child links, making each link's rigidbody non-kinematic so
	/// physics moves the ladder. It stops at the first link that does not have exactly one child
	/// with a rigidbody.
	/// </summary>
	IEnumerator WaitToActivateHelicopterPickupLadder(float seconds, GameObject helicopter)
	{
		yield return new WaitForSeconds(seconds);
		
		Transform helicopterLadder = helicopter.transform.FindChild("helicopter_hull_new/Ladder_physics");
		if (helicopterLadder != null)
		{
			while (true)
			{
				if (helicopterLadder.childCount == 1 && helicopterLadder.GetChild(0).rigidbody != null)
				{
					helicopterLadder.GetChild(0).rigidbody.isKinematic = false;
					helicopterLadder = helicopterLadder.GetChild(0);
				}
				else
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Cross-fades to the looping clip once the first pickup clip has had time to finish.
	/// </summary>
	IEnumerator WaitToChangeHelicopterPicupAnimation(float seconds, Transform helicopterHull)
	{
		yield return new WaitForSeconds(seconds);
		helicopterHull.animation.CrossFade("helicopter_pickup1_loop");
	}

	/// <summary>
	/// Met when no Enemy-tagged object is both alive and unwounded, so wounded enemies count as
	/// beaten and an empty scene passes. It then credits a primary or secondary mission and sets
	/// the matching flag.
	/// </summary>
	void CheckKillAllEnemies(bool isPrimaryCheck, int arrayIndex)
	{
		bool killAllEnemies = true;

		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		
		if (enemies.Length != 0)
		{
			// IF THERE ARE ENEMIES, CHECK
			for (int i = 0; i < enemies.Length; i++)
			{
				CharacterBase enemyBase = enemies[i].transform.GetComponent<CharacterBase>();

				if (enemyBase.isWounded)
				{
					continue;
				}

				if (!enemyBase.isDead)
				{
					killAllEnemies = false;
					break;
				}
			}
		}

		if (killAllEnemies)
		{
			if (isPrimaryCheck)
			{
				if (levelEndModeTexts.Length > arrayIndex)
				{
					ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulPrimaryMission();
				
				isEndKillAllEnemies = true;
			}
			else
			{
				if (secondaryLevelEndModes.Length > arrayIndex)
				{
					ShowSecondaryObjectiveMet(TextManager.GetText(secondaryLevelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulSecondaryMission();

				isSecondaryEndKillAllEnemies = true;
			}
		}
	}

	/// <summary>
	/// Met once every slot of the primary or secondary building target array is null, meaning each
	/// assigned building has been destroyed. An empty array is met on the first check.
	/// </summary>
	void CheckDestroyEnemyBuildings(bool isPrimaryCheck, int arrayIndex)
	{
		bool destroyEnemyBuildings = true;

		if (isPrimaryCheck)
		{
			if (primaryBuildingTargets.Length > 0)
			{
				for (int i = 0; i < primaryBuildingTargets.Length; i++)
				{
					if (primaryBuildingTargets[i] != null)
					{
						destroyEnemyBuildings = false;
						break;
					}
				}
			}

			if (destroyEnemyBuildings)
			{
				if (levelEndModeTexts.Length > arrayIndex)
				{
					ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulPrimaryMission();
				
				isEndDestroyEnemyBuildings = true;
			}
		}
		else
		{
			if (secondaryBuildingTargets.Length > 0)
			{
				for (int i = 0; i < secondaryBuildingTargets.Length; i++)
				{
					if (secondaryBuildingTargets[i] != null)
					{
						destroyEnemyBuildings = false;
						break;
					}
				}
			}

			if (destroyEnemyBuildings)
			{
				if (secondaryLevelEndModes.Length > arrayIndex)
				{
					ShowSecondaryObjectiveMet(TextManager.GetText(secondaryLevelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulSecondaryMission();

				isSecondaryEndDestroyEnemyBuildings = true;
			}
		}
	}

	/// <summary>
	/// Met only when no EnemyDestructibleBuilding-tagged object remains anywhere in the scene,
	/// whatever the target arrays hold.
	/// </summary>
	void CheckDestroyAllEnemyBuildings(bool isPrimaryCheck, int arrayIndex)
	{
		GameObject[] enemyBuildings = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
		if (enemyBuildings.Length == 0)
		{
			if (isPrimaryCheck)
			{
				if (levelEndModeTexts.Length > arrayIndex)
				{
					ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulPrimaryMission();
				
				isEndDestroyAllEnemyBuildings = true;
			}
			else
			{
				if (secondaryLevelEndModes.Length > arrayIndex)
				{
					ShowSecondaryObjectiveMet(TextManager.GetText(secondaryLevelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulSecondaryMission();

				isSecondaryEndDestroyAllEnemyBuildings = true;
			}
		}
	}

	/// <summary>
	/// Same rule as CheckDestroyEnemyBuildings, applied to the vehicle target arrays.
	/// </summary>
	void CheckDestroyEnemyVehicles(bool isPrimaryCheck, int arrayIndex)
	{
		bool destroyEnemyVehicles = true;

		if (isPrimaryCheck)
		{
			if (primaryVehicleTargets.Length > 0)
			{
				for (int i = 0; i < primaryVehicleTargets.Length; i++)
				{
					if (primaryVehicleTargets[i] != null)
					{
						destroyEnemyVehicles = false;
						break;
					}
				}
			}

			if (destroyEnemyVehicles)
			{
				if (levelEndModeTexts.Length > arrayIndex)
				{
					ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulPrimaryMission();
				
				isEndDestroyEnemyVehicles = true;
			}
		}
		else
		{
			if (secondaryVehicleTargets.Length > 0)
			{
				for (int i = 0; i < secondaryVehicleTargets.Length; i++)
				{
					if (secondaryVehicleTargets[i] != null)
					{
						destroyEnemyVehicles = false;
						break;
					}
				}
			}

			if (destroyEnemyVehicles)
			{
				if (secondaryLevelEndModes.Length > arrayIndex)
				{
					ShowSecondaryObjectiveMet(TextManager.GetText(secondaryLevelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulSecondaryMission();

				isSecondaryEndDestroyEnemyVehicles = true;
			}
		}
	}

	/// <summary>
	/// Met when no Tank, Technical, MovingBarrack, Mig or TrainContainer object remains.
	/// </summary>
	void CheckDestroyAllEnemyVehicles(bool isPrimaryCheck, int arrayIndex)
	{
		GameObject[] tanks = GameObject.FindGameObjectsWithTag("Tank");
		GameObject[] technicals = GameObject.FindGameObjectsWithTag("Technical");
		GameObject[] movingBarracks = GameObject.FindGameObjectsWithTag("MovingBarrack");
		GameObject[] migs = GameObject.FindGameObjectsWithTag("Mig");
		GameObject[] trainContainers = GameObject.FindGameObjectsWithTag("TrainContainer");

		Debug.Log("trainContainers.Length " + trainContainers.Length);

		if (tanks.Length == 0 && technicals.Length == 0 && movingBarracks.Length == 0 && migs.Length == 0&&trainContainers.Length == 0)
		{
			if (isPrimaryCheck)
			{
				if (levelEndModeTexts.Length > arrayIndex)
				{
					ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulPrimaryMission();
				
				isEndDestroyAllEnemyVehicles = true;
			}
			else
			{
				if (secondaryLevelEndModes.Length > arrayIndex)
				{
					ShowSecondaryObjectiveMet(TextManager.GetText(secondaryLevelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulSecondaryMission();

				isSecondaryEndDestroyAllEnemyVehicles = true;
			}
		}
	}

	/// <summary>
	/// Met when every non-null primary infantry target is dead or wounded. Destroyed targets count
	/// as met, as does an empty array.
	/// </summary>
	void CheckEliminate(int arrayIndex)
	{
		bool killAllInfantryTargets = true;

		if (primaryInfantryTargets.Length != 0)
		{
			for (int i = 0; i < primaryInfantryTargets.Length; i++)
			{
				if (primaryInfantryTargets[i] != null)
				{
					
					CharacterBase enemyBase = primaryInfantryTargets[i].transform.GetComponent<CharacterBase>();
					
					if (enemyBase.isWounded)
					{
						continue;
					}
					
					if (!enemyBase.isDead)
					{
						killAllInfantryTargets = false;
						break;
					}
				}
			}
		}

		if (killAllInfantryTargets)
		{
			if (levelEndModeTexts.Length > arrayIndex)
			{
				ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[arrayIndex]));
			}

			LevelStatics.AddSuccessfulPrimaryMission();
			
			isEndEliminate = true;
		}
	}

	/// <summary>
	/// Tests the civilians captured in Start. It fails with Hostages_Killed when none is still
	/// alive and succeeds when every remaining civilian with CharacterCivilian reports
	/// isInEndPoint. isEndResque takes the success result on every call.
	/// </summary>
	void CheckResque(int arrayIndex)
	{
		bool freedAllCivilians = true;
		bool killAllCivilians = true;
		
		if (civilianSoldiers != null && civilianSoldiers.Length > 0)
		{
			for (int i = 0; i < civilianSoldiers.Length; i++)
			{
				if (civilianSoldiers[i] != null)
				{
					killAllCivilians = false;

					CharacterCivilian script = civilianSoldiers[i].transform.GetComponent<CharacterCivilian>();
					if (script != null && !script.isInEndPoint)
					{
						freedAllCivilians = false;
						break;
					}
				}
			}
		}
		
		// check if all prisoners are dead/done
		bool allCharacterAreProcessed = true;
		// Counts the group as lost when every slot is null or dead; that overrides the earlier
		// result.
		for (int i = 0; i < civilianSoldiers.Length; i++)
		{
			if (civilianSoldiers[i] != null && !civilianSoldiers[i].GetComponent<CharacterBase>().isDead)
			{
				allCharacterAreProcessed = false;
				break;
			}
		}
		if (allCharacterAreProcessed)
		{
			killAllCivilians = true;
		}
		
		// Failure is tested first, so a group with no living civilian fails instead of completing.
		if (killAllCivilians)
		{
			ShowContinue(FailType.FailType_Hostages_Killed);
		}
		else if (freedAllCivilians)
		{
			if (levelEndModeTexts.Length > arrayIndex)
			{
				ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[arrayIndex]));
			}

			LevelStatics.AddSuccessfulPrimaryMission();
		}
		
		isEndResque = freedAllCivilians;
	}

	/// <summary>
	/// Same test as CheckResque for the escorted civilians, failing with JournalistsKilled. It also
	/// stores the first living escort's position in TvManLastPos for respawning.
	/// </summary>
	void CheckBodyguard(int arrayIndex)
	{
		bool freedAllCivilians = true;
		bool killAllCivilians = true;
		
		if (civilianSoldiers != null && civilianSoldiers.Length > 0)
		{
			for (int i = 0; i < civilianSoldiers.Length; i++)
			{
				if (civilianSoldiers[i] != null)
				{
					killAllCivilians = false;

					CharacterCivilian script = civilianSoldiers[i].transform.GetComponent<CharacterCivilian>();
					if (script != null && !script.isInEndPoint)
					{
						freedAllCivilians = false;
						break;
					}
				}
			}
		}
		
		// check if all prisoners are dead/done
		bool allCharacterAreProcessed = true;
		
		for (int i = 0; i < civilianSoldiers.Length; i++)
		{
			if (civilianSoldiers[i] != null && !civilianSoldiers[i].GetComponent<CharacterBase>().isDead)
			{
				allCharacterAreProcessed = false;
				TvManLastPos = civilianSoldiers[i].transform.position;
				
				break;
			}
		}
		
		if (allCharacterAreProcessed)
		{
			killAllCivilians = true;
		}
		
		if (killAllCivilians)
		{
			ShowContinue(FailType.FailType_JournalistsKilled);
		}
		else if (freedAllCivilians)
		{
			if (levelEndModeTexts.Length > arrayIndex)
			{
				ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[arrayIndex]));
			}

			LevelStatics.AddSuccessfulPrimaryMission();
		}
		
		isEndBodyguard = freedAllCivilians;
	}

	/// <summary>
	/// Survive-waves objective. Until every wave has fired, the next wave triggers when the
	/// cooldown has run out or no enemies remain, and the cooldown is reloaded for that wave index.
	/// With cooldowns {20, 30} and three waves, wave 0 fires on the first check, wave 1 20 s later
	/// and wave 2 30 s after that, reusing the last entry. Afterwards it is met once every enemy is
	/// dead or wounded.
	/// </summary>
	void CheckDelay(int arrayIndex)
	{
		bool killAllEnemies = true;
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		
		if (waves.Length == wavesIndex)
		{
			if (enemies.Length != 0)
			{
				for (int i = 0; i < enemies.Length; i++)
				{
					CharacterBase enemyBase = enemies[i].transform.GetComponent<CharacterBase>();
					
					if (enemyBase.isWounded)
					{
						continue;
					}
					
					if (!enemyBase.isDead)
					{
						killAllEnemies = false;
						break;
					}
				}
			}				
			
			if (killAllEnemies)
			{
				if (levelEndModeTexts.Length > arrayIndex)
				{
					ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[arrayIndex]));
				}

				LevelStatics.AddSuccessfulPrimaryMission();
				
				isEndDelay = true;
			}
		}
		else
		{
			if (enemies.Length == 0)
			{
				// An empty field cancels the remaining wait, so clearing a wave brings the next
				// one at the following pass.
				enemySpawnCooldownCounter = 0.0f;
			}
			if (enemySpawnCooldownCounter <= 0)
			{
				if (enemySpawnCooldowns.Length > wavesIndex)
				{
						enemySpawnCooldownCounter = enemySpawnCooldowns[wavesIndex];
				}
				else
				{
					enemySpawnCooldownCounter = enemySpawnCooldowns[enemySpawnCooldowns.Length - 1];
				}
				
				if (waves.Length > wavesIndex)
				{
					EnemyWave script = waves[wavesIndex].GetComponent<EnemyWave>();
					if (script != null)
					{
						script.TriggerSpawnPoints(1.0f);
					}
					wavesIndex++;
				}
			}
		}
	}

	/// <summary>
	/// Like CheckDelay, but the EnemiesTarget object must still exist. If it is gone, the level
	/// fails at once without a relive prompt and ends after 75% of levelEndTime. Waves here pass
	/// factorToSetEnemiesTargetToSoldier to their spawn points.
	/// </summary>
	void CheckDelayWithTarget(int arrayIndex)
	{
		bool endLevelFromDelayFail = false;

		GameObject enemiesTargetObject = GameObject.FindGameObjectWithTag("EnemiesTarget");
		if (enemiesTargetObject == null)
		{
			endLevelFromDelayFail = true;

			LevelStatics.isLevelGameOn = false;
			
			HideMapAndHQButtons();
			
			if (!isLevelLoseAudioInstantiated)
			{
				isLevelLoseAudioInstantiated = true;
				if (levelMusic != null)
				{
					levelMusic.Deactivate();
				}

				Instantiate(levelEndLoseAudio);
			}
			
			SetOwnHitPoints();
			StopEnemiesShooting();
			
			StartCoroutine(WaitToShowFailNotification(waitToShowFailNotificationTime));

			isEnded = true;
			StartCoroutine(WaitToEndLevel(levelEndTime * 0.75f, false));
			RecordFailType( Statistics.Event_SubID_Failed_DelayWithTarget );
		}
		
		if (!endLevelFromDelayFail)
		{
			bool killAllEnemies = true;
			
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
			if (waves.Length == wavesIndex)
			{
				if (enemies.Length != 0)
				{
					for (int i = 0; i < enemies.Length; i++)
					{
						CharacterBase enemyBase = enemies[i].transform.GetComponent<CharacterBase>();
						
						if (enemyBase.isWounded)
						{
							continue;
						}
						
						if (!enemyBase.isDead)
						{
							killAllEnemies = false;
							break;
						}
					}
				}
				
				if (killAllEnemies)
				{
					if (levelEndModeTexts.Length > arrayIndex)
					{
						ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[arrayIndex]));
					}

					LevelStatics.AddSuccessfulPrimaryMission();
					
					isEndDelayWithTarget = true;
				}
			}
			else
			{
				if (enemies.Length == 0)
				{
					enemySpawnCooldownCounter = 0.0f;
				}
				if (enemySpawnCooldownCounter <= 0)
				{
					if (enemySpawnCooldowns.Length > wavesIndex)
					{
						enemySpawnCooldownCounter = enemySpawnCooldowns[wavesIndex];
					}
					else
					{
						enemySpawnCooldownCounter = enemySpawnCooldowns[enemySpawnCooldowns.Length - 1];
					}
					
					if (waves.Length > wavesIndex)
					{
						EnemyWave script = waves[wavesIndex].GetComponent<EnemyWave>();
						if (script != null)
						{
							script.TriggerSpawnPoints(factorToSetEnemiesTargetToSoldier);
						}
						wavesIndex++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Credits a primary mission on every call and shows the first objective text, whatever that
	/// objective is.
	/// </summary>
	public void SetDrivingEnd()
	{
		if (levelEndModeTexts.Length > 0)
		{
			ShowObjectiveMet(TextManager.GetText(levelEndModeTexts[0]));
		}

		LevelStatics.AddSuccessfulPrimaryMission();
		
		isEndDriving = true;
	}

	/// <summary>
	/// Met when no DogTag-tagged object remains.
	/// </summary>
	void CheckCollectAllDogTags(int arrayIndex)
	{
		GameObject[] dogTags = GameObject.FindGameObjectsWithTag("DogTag");
		if (dogTags.Length == 0)
		{
			if (secondaryLevelEndModes.Length > arrayIndex)
			{
				ShowSecondaryObjectiveMet(TextManager.GetText(secondaryLevelEndModeTexts[arrayIndex]));
			}

			LevelStatics.AddSuccessfulSecondaryMission();
	
			isSecondaryEndCollectAllDogTags = true;
		}
	}

	//-------------------------------------------------------------------------------------------------------------
	//	Flurry
	//-------------------------------------------------------------------------------------------------------------
	void AddCountValueToFlurry(string myKey, int myValue)
	{
		if (flurryCountValues == null)
		{
			// This is here because older version of the game was released before flurry and if user start/kill game
			// then flurryCountValues are NULL and error happen in line below
			StartFlurry();
		}
		
		// Unknown keys are ignored, so AddMenuUseToFlurry with a name outside the six created in
		// StartFlurry changes nothing.
		if (flurryCountValues.ContainsKey(myKey))
		{
			flurryCountValues[myKey] += myValue;
		}
	}
	
	/// <summary>
	/// Logs the death reason globally and, when level settings are known, for this level, then adds
	/// one to the dead-soldier count used for the DEAD_COUNT bucket.
	/// </summary>
	public void AddDeathReasonToFlurry(string myKey)
	{
		Dictionary<string, string> deathReason = new Dictionary<string, string>();
		deathReason.Add("DEAD_REASON", myKey);
		
		FlurryAgent.LogEventWithParameters("Dead_Reasons", deathReason);
		
		Dictionary<string, string> inLevelDeathReason = new Dictionary<string, string>();
		inLevelDeathReason.Add("DEAD_REASON", myKey);
		
		if (levelSettings != null)
		{
			FlurryAgent.LogEventWithParameters("Level_" + levelSettings.levelNumber.ToString() + "_GamePlay", inLevelDeathReason);
		}
		
		AddCountValueToFlurry("DEAD_SOLDIERS_COUNT", 1);
	}

	public void AddInGameBoughtToFlurry(string myKey)
	{
		// The purchase is logged only when level settings are known.
		if (levelSettings != null)
		{
			Dictionary<string, string> inLevelItemBuy = new Dictionary<string, string>();
			inLevelItemBuy.Add("TOTAL", myKey);
			
			FlurryAgent.LogEventWithParameters("In_Game_Purchases_v2", inLevelItemBuy);
		}
	}
	
	public void AddMenuUseToFlurry(string myKey)
	{
		AddCountValueToFlurry(myKey, 1);
	}
	
	/// <summary>
	/// Needs the Features object found in Start to carry a Map component. The grid string becomes
	/// the fail position sent in SaveFlurryData.
	/// </summary>
	public void AddFailPositionToFlurry(Vector3 position)
	{
		failPosition = features.GetComponent<Map>().PositionToGridString(position);
	}

	/// <summary>
	/// Builds a list of localized END_&lt;mode&gt; texts, each prefixed with "- ", one per line and
	/// without a trailing newline. Two modes give "- A" and "- B" on separate lines.
	/// </summary>
	public string GetLevelEndModeString()
	{
		string endModeStr = "";

		for (int i = 0; i < levelEndModes.Length; i++)
		{
			endModeStr += "- " + TextManager.GetText("END_" + levelEndModes[i]);

			if (i < levelEndModes.Length - 1)
			{
				endModeStr += "\n";
			}
		}

		return endModeStr;
	}

	/// <summary>
	/// Reports a primary mode's flag; modes outside the switch report false.
	/// </summary>
	public bool IsLevelEndModeCompleted(PrimaryMissions.LevelEndModes levelEndMode)
	{
		switch (levelEndMode)
		{
		case PrimaryMissions.LevelEndModes.KillAllEnemies:
			return isEndKillAllEnemies;
		case PrimaryMissions.LevelEndModes.DestroyBuildings:
			return isEndDestroyEnemyBuildings;
		case PrimaryMissions.LevelEndModes.DestroyAllEnemyBuildings:
			return isEndDestroyAllEnemyBuildings;
		case PrimaryMissions.LevelEndModes.DestroyVehicles:
			return isEndDestroyEnemyVehicles;
		case PrimaryMissions.LevelEndModes.DestroyAllEnemyVehicles:
			return isEndDestroyAllEnemyVehicles;
		case PrimaryMissions.LevelEndModes.Eliminate:
			return isEndEliminate;
		case PrimaryMissions.LevelEndModes.Resque:
			return isEndResque;
		case PrimaryMissions.LevelEndModes.Bodyguard:
			return isEndBodyguard;
		case PrimaryMissions.LevelEndModes.Delay:
			return isEndDelay;
		case PrimaryMissions.LevelEndModes.GoToExtractionPoint:
			return isEndGoToExtractionPoint;
		case PrimaryMissions.LevelEndModes.Driving:
			return isEndDriving;
		case PrimaryMissions.LevelEndModes.DelayWithTarget:
			return isEndDelayWithTarget;
		default:
			return false;
		}
	}

	public bool IsSecondaryLevelEndModeCompleted(SecondaryMissions.SecondaryLevelEndModes secondaryLevelEndMode)
	{
		switch (secondaryLevelEndMode)
		{
		case SecondaryMissions.SecondaryLevelEndModes.KillAllEnemies:
			return isSecondaryEndKillAllEnemies;
		case SecondaryMissions.SecondaryLevelEndModes.CollectAllDogTags:
			return isSecondaryEndCollectAllDogTags;
		case SecondaryMissions.SecondaryLevelEndModes.DestroyBuildings:
			return isSecondaryEndDestroyEnemyBuildings;
		case SecondaryMissions.SecondaryLevelEndModes.DestroyAllEnemyBuildings:
			return isSecondaryEndDestroyAllEnemyBuildings;
		case SecondaryMissions.SecondaryLevelEndModes.DestroyVehicles:
			return isSecondaryEndDestroyEnemyVehicles;
		case SecondaryMissions.SecondaryLevelEndModes.DestroyAllEnemyVehicles:
			return isSecondaryEndDestroyAllEnemyVehicles;
		default:
			return false;
		}
	}

	/// <summary>
	/// Looks up the Settings object itself when called before Start has found it.
	/// </summary>
	public bool IsResqueMission()
	{
		if (null == levelSettings)
			GetLevelSettings();
		
		if (levelSettings != null)
		{
			return PrimaryMissions.IsLevelEndMode(levelSettings.levelNumber, PrimaryMissions.LevelEndModes.Resque);
		}
		
		return false;
	}

	public bool IsDrivingMission()
	{
		if (null == levelSettings)
			GetLevelSettings();
		
		if (levelSettings != null)
		{
			return PrimaryMissions.IsLevelEndMode(levelSettings.levelNumber, PrimaryMissions.LevelEndModes.Driving);
		}
		
		return false;
	}
	
	private void GetLevelSettings()
	{
		GameObject settings = GameObject.FindGameObjectWithTag("Settings");
		if (settings != null)
		{
			levelSettings = settings.GetComponent<LevelSettings>();
		}
	}

	/// <summary>
	/// Replaces the secondary objectives used by Update. The text array from Start stays as it is,
	/// and the check methods read it at the same positions as these modes.
	/// </summary>
	public void SetSecondaryLevelEndModes(SecondaryMissions.SecondaryLevelEndModes[] secondaryLevelEndModes)
	{
		this.secondaryLevelEndModes = secondaryLevelEndModes;
	}

	
	
	private string thumbnailPath;
	
	public void ThumbnailReadyAtFilePathDelegate (string filePath)
	{
		thumbnailPath = filePath;
	}
	
	public void ThumbnailSuccess(Texture2D texture)
	{
	}
	
	public void ThumbnailError(string error)
	{
		Debug.Log("Thumbnail loading failed: " + error);
	}
	/// <summary>
	/// Sends fail statistics with the level-and-stars code and keeps the type, so EndLevel can pass
	/// it to TDGAMission.OnFailed.
	/// </summary>
	private void RecordFailType( string type )
	{
		string tmpStr = string.Empty + ( MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars() );
		Statistics.sendSuc(Statistics.Event_MainID_FailType, tmpStr, type);

		strFailType = type;
	}
	
	private string strFailType = string.Empty;

    /// <summary>
    /// Set by ShowContinue, or directly for car and bonus missions. It decides what doContinue and
    /// doGameFail do.
    /// </summary>
    private LevelEndCheck.FailType m_FailType = LevelEndCheck.FailType.FailType_Null;
    /// <summary>
    /// Checkpoint index given through setCheckPointIndex; resetTvMan resumes respawned escorts from
    /// it.
    /// </summary>
    private int nCheckPointIndex = 0;

    public void setCheckPointIndex(int index)
    {
        nCheckPointIndex = index;
    }

	/// <summary>
	/// Makes EndLevel run only once, whichever end coroutine reaches it first.
	/// </summary>
	private bool isLevelEndLaunched 		= false;
	private bool isLevelLoseAudioInstantiated = false;

	private bool isSpeedBoostOn 			= false;
	private float SpeedBoostCountdown 		= 0.0f;

	LevelSettings levelSettings;

	LevelMusic levelMusic;
	InGameButtonsNew inGameButtonsNew;
	
	/// <summary>
	/// Starts the boost countdown; calling it while a boost is running restarts the countdown with
	/// the new time.
	/// </summary>
	public void SpeedBootsOn( float time )
	{
		isSpeedBoostOn = true;
		SpeedBoostCountdown = time;
	}
	private void SpeedBoostOff()
	{
		isSpeedBoostOn = false;
		SpeedBoostCountdown = 0.0f;
	}

	
	/// <summary>
	/// Entry point for failures that may be relived. It is ignored while a prompt is up or after a
	/// fail has been chosen; otherwise it hides the UI, stores the type and pauses. From level 3
	/// on, the listed types show the relive prefab, and levels 5 and 6 may offer the armor trial
	/// first. Levels 1 and 2 and the unlisted types go straight to doGameFail.
	/// </summary>
	public void ShowContinue(FailType type)
    {
		if( isShowContinue || SelectFailed )
			return;

		HideMapAndHQButtons();
		
		m_FailType = type;
		PauseGame.Pause();

		if (MenuProperties.nextLevel > 2)
		{
			if (type == FailType.FailType_Dead || type == FailType.FailType_DelayWithTarget || type == FailType.FailType_TimeOver || type == FailType.FailType_TechnicalDestory || type == FailType.FailType_Hostages_Killed || type == FailType.FailType_JournalistsKilled)
			{
				//Show Equipmentop Workthrough
				if ((MenuProperties.nextLevel == 5 || MenuProperties.nextLevel == 6) && !equipmenTopTry.GetArmoristryed() && PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor) < 5 && MenuProperties.TrialType == 0)
				{
					Instantiate(Resources.Load("Equipmentoptry/EquipmentToptry"), new Vector3(0, 0, -1450f), Quaternion.identity);
					MenuProperties.TrialType = 3;
				}
				else
				{
					if (MenuProperties.TrialType == 3)
					{
						equipmenTopTry.ResetArmorCurrLevel();
						equipmenTopTry.saveArmortryed();
					}

					Instantiate(Resources.Load("Relive/RelivePrefab"));
					isShowContinue = true;
				}
			}
			else
			{
				doGameFail();
			}
		}
		else
		{
			doGameFail();
		}
	}

	/// <summary>
	/// Answer from the relive prompt. Declining runs doGameFail; accepting starts the relive
	/// purchase, and this method does not call doContinue itself.
	/// </summary>
	public void PopupCall(bool relive)
	{
		if (!relive)
		{
			doGameFail();		
			isShowContinue = false;
		}
		else
		{
			IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.ReliveInGame).GetDLClink(), 
			                       ShopInventory.getPayTips(ItemBase.ItemName.ReliveInGame, true), false);
		}

	}

	/// <summary>
	/// Relive: restores the buttons, clears the prompt flag, refills the time limit, restores the
	/// enemies' target and resets civilians for an unfinished Resque or Bodyguard objective. On
	/// foot it replaces the whole squad at the last position; a destroyed vehicle is repaired with
	/// 2 s of no damage; any other case fails. Then enemies retarget, the game resumes and relive
	/// statistics are sent.
	/// </summary>
	public void doContinue(bool ReliveSpecailist = true)
	{
		// The game stays paused while objects are destroyed and respawned and resumes at the
		// Unpause call below.
		PauseGame.Pause();
		if (inGameButtonsNew == null)
		{
			GameObject inGameButtonsObject = GameObject.FindGameObjectWithTag("InGameButtons");
			if (inGameButtonsObject != null)
			{
				inGameButtonsNew = inGameButtonsObject.GetComponent<InGameButtonsNew>();
			}
		}
		
		if (inGameButtonsNew != null)
		{
			inGameButtonsNew.ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
		}		

		isShowContinue = false;	
		if (isTimeLimitMission)
		{
			timeLimitMissionTimer = PrimaryMissions.GetLevelTimeLimit(levelSettings.levelNumber);
		}
		
		GameObject EnemiesTargetObject = GameObject.FindGameObjectWithTag("EnemiesTarget");
		if (EnemiesTargetObject != null)
		{
			EnemiesTargetObject.GetComponent<EnemiesTarget>().ResetHitPoints();
		}

		if (civilianSoldiersCount > 0)
		{
			for (int i = 0; i < levelEndModes.Length; i++)
			{
				switch (levelEndModes[i])
				{
				case PrimaryMissions.LevelEndModes.Resque:
					if (!isEndResque)
					{
						resetCivilianSoldiers();
					}
					break;
				case PrimaryMissions.LevelEndModes.Bodyguard:
					if (!isEndBodyguard)
					{
						resetTvMan();
					}
					break;
				default:
					break;
				}
			}
		}



		if( !MenuProperties.isCarMission() && MenuProperties.currentLevelType != LevelType.BonusMode )
		{
			// The first soldier's position becomes the respawn point; with no soldiers left, the
			// value from the last CheckSoldiers pass is kept.
			GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
			if (soldiers.Length > 0)
			{
				lastSoldiersPosition = soldiers[0].transform.position;
				
				for (int i = 0; i < soldiers.Length; i++)
				{
					Destroy(soldiers[i]);
				}
			}
			
			GameObject[] woundedSoldiers = GameObject.FindGameObjectsWithTag("WoundedSoldier");
			for (int i = 0; i < woundedSoldiers.Length; i++)
			{
				Destroy(woundedSoldiers[i]);
			}
			
			// Every active soldier record is marked alive again before resetSoldier respawns the
			// squad from them.
			SoldierStorage.SoldierData[] soldierData = SoldierStorage.activeSoldiers;
			for (int i = 0; i < soldierData.Length; i++)
			{
				soldierData[i].isDead = false;
			}
			
			resetSoldier( ReliveSpecailist );
			
			((Camera)Camera.main).GetComponent<CameraFollowTarget>().ResetTarget();
		}
		else if( m_FailType == FailType.FailType_TechnicalDestory )
		{
			GameObject[] soldierTechnicalObject = GameObject.FindGameObjectsWithTag("SoldierVehicle");
			
			for (int i = 0; i < soldierTechnicalObject.Length; i++)
			{
				if (soldierTechnicalObject[i] != null && (soldierTechnicalObject[i].transform.GetComponent<SoldierTechnical>() != null))
				{
					if (!soldierTechnicalObject[i].transform.GetComponent<SoldierTechnical>().isDead)
					{
						soldierTechnicalObject[i].GetComponent<SoldierTechnical>().ResetHitPoints();
						soldierTechnicalObject[i].GetComponent<SoldierTechnical>().ShowHealthBar();

						soldierTechnicalObject[i].GetComponent<SoldierTechnical>().setNoDemageState(2.0f);
					}
				}
			}
		}
		else
		{
			doGameFail();
		}

		SpawnSoldiersToStart.EmemyResetTarget();
		
		PauseGame.Unpause();

		// Statistics
		string tmpStr = string.Empty + ( MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars() );
		Statistics.sendSuc(Statistics.Event_MainID_ReliveInMission, Statistics.Event_Null, tmpStr + m_FailType.ToString());
		if (MM.useTalkingdata())
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(TextManager.GetText("STATISTICS_MISSION"), tmpStr);
				
			TalkingDataGA.OnEvent(TextManager.GetText("RELIVE_IN_MISSION") +  "_" + TextManager.GetText("FAILTYPE") + m_FailType.ToString(), parameters);
		}
		// A pending relive air strike is fired from the Features object once the squad is back,
		// and the flag is then cleared.
		if (IngameReliveLogic.isReLiveAirStrike)
		{
			Debug.Log("IngameReliveLogic.isReLiveAirStrike:" + IngameReliveLogic.isReLiveAirStrike);
			GameObject features = GameObject.FindGameObjectWithTag("Features");
			if (features != null)
			{
				Debug.Log("features:" + features);
				features.GetComponent<SoldierShoot>().activeAmmunition = Ammunition.AmmunitionType.AirStrike;
				features.GetComponent<SoldierShoot>().ReLiveShootAirStrike ();
			}
			IngameReliveLogic.isReLiveAirStrike = false;
		}
	}
	
	/// <summary>
	/// Commits to failure: blocks further relive prompts, resumes the game and runs the sequence
	/// for the stored type. TimeOver uses FailTimeLimitMission, DelayWithTarget and
	/// TechnicalDestory hand off to the target or the vehicle, hostage and escort losses show their
	/// message and use EndLevelFromBodyguardOrResque, and Dead runs the generic fail.
	/// </summary>
	public void doGameFail()
	{
		SelectFailed = true;
		isShowContinue = false;

		PauseGame.Unpause();
		
		if (m_FailType == FailType.FailType_TimeOver)
		{
			FailTimeLimitMission();
		}
		else if (m_FailType == FailType.FailType_DelayWithTarget)
		{
			GameObject EnemiesTargetObject = GameObject.FindGameObjectWithTag("EnemiesTarget");
			if (EnemiesTargetObject != null)
			{
				EnemiesTargetObject.GetComponent<EnemiesTarget>().SetGotoFail();
			}
		}
		else if( m_FailType == FailType.FailType_TechnicalDestory )
		{
			GameObject[] soldierTechnicalObject = GameObject.FindGameObjectsWithTag("SoldierVehicle");
			
			for (int i = 0; i < soldierTechnicalObject.Length; i++)
			{
				if (soldierTechnicalObject[i] != null && (soldierTechnicalObject[i].transform.GetComponent<SoldierTechnical>() != null))
				{
					if (!soldierTechnicalObject[i].transform.GetComponent<SoldierTechnical>().isDead)
					{
						soldierTechnicalObject[i].GetComponent<SoldierTechnical>().SetGotoFail();
					}
				}
			}
		}
		else if( m_FailType == FailType.FailType_Hostages_Killed )
		{
			NotificationMessage missionCriticals2 = new NotificationMessage(TextManager.GetText("NOTIFICATION_HOSTAGES_KILLED"), 
			                                                               GameSettings.notificationMissionFailOrSuccessTime, 
			                                                               new Vector3(12.5f, 70, 0), 
			                                                               true, NotificationMessage.MessagePriority.Normal,
			                                                               "missionnegativeez");
			NotificationManagerNew.AddNotificationMessageToQueue("oneattime", missionCriticals2);
			
			EndLevelFromBodyguardOrResque();
		}
		else if( m_FailType == FailType.FailType_JournalistsKilled )
		{
			NotificationMessage missionCriticals3 = new NotificationMessage(TextManager.GetText("NOTIFICATION_JOURNALISTS_KILLED"), 
			                                                               GameSettings.notificationMissionFailOrSuccessTime, 
			                                                               new Vector3(12.5f, 70, 0), 
			                                                               true, NotificationMessage.MessagePriority.Normal,
			                                                               "missionnegativeez");
			NotificationManagerNew.AddNotificationMessageToQueue("oneattime", missionCriticals3);
			
			EndLevelFromBodyguardOrResque();
		}
		else if( m_FailType == FailType.FailType_Dead )
		{
			HideMapAndHQButtons();
			
			if (!isLevelLoseAudioInstantiated)
			{
				isLevelLoseAudioInstantiated = true;
				if (levelMusic != null)
				{
					levelMusic.Deactivate();
				}
				
				Instantiate(levelEndLoseAudio);
			}
			
			LevelStatics.isLevelGameOn = false;
			
			AddFailPositionToFlurry(lastSoldiersPosition);
			
			GameObject[] destructibleBuildings = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
			for (int i = 0; i < destructibleBuildings.Length; i++)
			{
				if (destructibleBuildings[i] != null && destructibleBuildings[i].transform.childCount > 0 && destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>() != null)
				{
					destructibleBuildings[i].GetComponentInChildren<EnemySpawnTrigger>().DeactivateBarracks();
				}
			}
			
			StartCoroutine(WaitToShowFailNotification(waitToShowFailNotificationTime));
			
			isEnded = true;
			// The death fail waits GameSettings.destroyTimeAfterDeathWaitMedi instead of
			// levelEndTime.
			StartCoroutine(WaitToEndLevel(GameSettings.destroyTimeAfterDeathWaitMedi, false));
			RecordFailType( Statistics.Event_SubID_Failed_Dead );
		}
	}
	
	/// <summary>
	/// Respawns the squad at lastSoldiersPosition. When requested, owned specialists that sit in a
	/// special slot come first. Then up to five rookie soldiers are built from the active soldier
	/// records, each with 2 s of no damage and the record's hit points, face, training, rank,
	/// upgrades, uniform and identity.
	/// </summary>
	private void resetSoldier( bool ReliveSpecailist )
	{
		childCounter = 0;
		if( ReliveSpecailist )
		{
			resetSpecialist( PlayerPurchasedStuff.ItemType.machineGunner, "SoldierPrefabs/Specialist_MachineGunner", "machine_gunner" );
			resetSpecialist( PlayerPurchasedStuff.ItemType.deltaForce, "SoldierPrefabs/Specialist_DeltaForce", "delta_force" );
			resetSpecialist( PlayerPurchasedStuff.ItemType.medic, "SoldierPrefabs/Specialist_Medic", "medic" );
			resetSpecialist( PlayerPurchasedStuff.ItemType.airborne, "SoldierPrefabs/Specialist_Paratrooper", "airborne" );
			resetSpecialist( PlayerPurchasedStuff.ItemType.grenadier, "SoldierPrefabs/Specialist_Grenadier", "grenadier" );
			resetSpecialist( PlayerPurchasedStuff.ItemType.flamer, "SoldierPrefabs/Specialist_Flamethrower", "flamer" );
			resetSpecialist( PlayerPurchasedStuff.ItemType.gatlingGunner, "SoldierPrefabs/Specialist_GatlingGunner", "gatling_gunner" );
		}
		
		SoldierStorage.SoldierData[] soldierData = SoldierStorage.activeSoldiers;
		if (soldierData != null && soldierData.Length > 0)
		{
			// At most five records are used. Soldiers 1 and 2 get their move animation speed
			// changed by -0.07 and +0.07; the others keep the prefab speed.
			for (int i = 0; i < soldierData.Length && i < 5; i++)
			{
				GameObject soldier = Instantiate(Resources.Load("SoldierPrefabs/Soldier_Rookie", typeof(GameObject)), lastSoldiersPosition, Quaternion.identity) as GameObject;
				Transform tf = soldier.transform;
				CharacterSoldier characterSoldierScript = tf.transform.GetComponent<CharacterSoldier>();
				if (characterSoldierScript != null)
				{
					characterSoldierScript.setNoDemageState(2.0f);	

					characterSoldierScript.SetLevelSpecificsComponents();
					characterSoldierScript.SetRankSpecificsValues(soldierData[i].shootingRound, soldierData[i].shootingCooldown);
					characterSoldierScript.ResetCharacter();
					if (characterSoldierScript.animation["move"] != null)
					{
						float soldierspeed = 0.0f;
						
						if (i == 1)
						{
							soldierspeed = -0.07f;
						}
						
						if (i == 2)
						{
							soldierspeed = 0.07f;
						}
						
						tf.animation["move"].speed += soldierspeed;
					}
				}
				// The face material on the Cylinder002 child gets the texture soldier_face<faceId>
				// for this record.
				for (int j = 0; j < tf.Find("Cylinder002").renderer.materials.Length; j++)
				{
					if (tf.Find("Cylinder002").renderer.materials[j].name.Contains("soldier_face"))
					{
						tf.Find("Cylinder002").renderer.materials[j].mainTexture = Resources.Load("SoldierFace/soldier_face" + soldierData[i].faceId, typeof(Texture2D)) as Texture2D;						
					}
				}
				Health healthScript = tf.transform.GetComponent<Health>();
				if (healthScript != null)
				{
					healthScript.SetHitPoints(soldierData[i].hp);
				}
				SpawnSoldiersToStart.SetTrainingsToSoldier(tf);
				SpawnSoldiersToStart.SetStarsRelatedSettingsToSoldier(tf, SoldierStorage.GetRank(soldierData[i].xp).ToString());
				SpawnSoldiersToStart.SetUpgradesToSoldier(tf);
				SpawnSoldiersToStart.SetUniformValuesToSoldier(tf);
				SoldierStatics staticsScript = tf.transform.GetComponent<SoldierStatics>();
				if (staticsScript != null)
				{
					staticsScript.SetName(soldierData[i].name);
					staticsScript.SetID(soldierData[i].id);
					staticsScript.SetXP(soldierData[i].xp);
					staticsScript.SetRank(SoldierStorage.GetRank(soldierData[i].xp));
				}
			}
		}	
	}

	/// <summary>
	/// Spawns one specialist of this type when at least one is owned and the type sits in a special
	/// slot. It appears within the integer Random.Range offset of -3 to 2 on x and z around the
	/// last position, with its statics ID set to -1 and 2 s of no damage.
	/// </summary>
	private void resetSpecialist( PlayerPurchasedStuff.ItemType type, string res, string rank )
	{
		int tmpCount = PlayerPurchasedStuff.GetItemCount( type );
		if( tmpCount > 0 && IsHaveSpecial( type ) )
		{
			GameObject tmpObj = Instantiate( Resources.Load( res, typeof( GameObject ) ), 
			                                lastSoldiersPosition + new Vector3( Random.Range( -3, 3 ), 0, Random.Range( -3, 3 ) ),
			                                Quaternion.identity ) as GameObject;

			Transform  tf = tmpObj.transform;
			SpawnSoldiersToStart.SetSpecialistSoldierData( tf, childCounter, lastSoldiersPosition, Quaternion.identity );
			SpawnSoldiersToStart.SetStarsRelatedSettingsToSoldier( tf, rank );
			SpawnSoldiersToStart.SetUpgradesToSoldier( tf );
			
			SoldierStatics staticsScript = tf.transform.GetComponent<SoldierStatics>();
			if (staticsScript != null)
			{
				staticsScript.SetID(-1);
			}
			
			CharacterSoldier        characterSoldierScript = tf.transform.GetComponent<CharacterSoldier>();
			if (characterSoldierScript != null)
			{
				characterSoldierScript.setNoDemageState(2.0f);
			}
		}
	}

	/// <summary>
	/// Searches the first three slots of SpecialData's spGroove for the item type.
	/// </summary>
	public bool IsHaveSpecial( PlayerPurchasedStuff.ItemType item )
	{
		for( int i=0; i<3; i++ )
		{
			if( SpecialData.GetInstance().spGroove[i].type == item )
			{
				return true;
			}			
		}
		return false;
	}

	/// <summary>
	/// Matches civilian end points, found among Terrain-tagged checkpoint triggers, with the
	/// civilian slots. Dead or destroyed civilians are replaced by a new prisoner at the last squad
	/// position that follows the soldiers, and living ones get their hit points reset. Slot i is
	/// given end point i as its only checkpoint, so at least as many end points as civilians are
	/// needed.
	/// </summary>
	private void resetCivilianSoldiers()
	{
		GameObject[] civilianCheckPointTriggers = GameObject.FindGameObjectsWithTag("Terrain");
		Transform[] endPoints = new Transform[civilianSoldiersCount];
		
		int l = 0;
		for (int i = 0; i < civilianCheckPointTriggers.Length; i++)
		{
			if (civilianCheckPointTriggers[i].transform.GetComponent<CivilianCheckPointTrigger>() != null && civilianCheckPointTriggers[i].transform.GetComponent<CivilianCheckPointTrigger>().isEndPoint)
			{
				endPoints[l] = civilianCheckPointTriggers[i].transform;
				l++;
				if (l == civilianSoldiersCount)
				{
					break;
				}
			}
		}
		
		int z = civilianSoldiersCount;
		if (civilianSoldiers != null)
		{
			for (int i = 0; i < z; i++)
			{
				if (civilianSoldiers[i] == null || civilianSoldiers[i].transform.GetComponent<CharacterCivilian>().isDead)
				{
					if (civilianSoldiers[i] != null)
					{
						Destroy(civilianSoldiers[i]);
					}
					
					GameObject civilian = Instantiate(Resources.Load("Civilian/CivilianPrisoner_male", typeof(GameObject)), lastSoldiersPosition, Quaternion.identity) as GameObject;
					
					CharacterCivilianSoldier civilianScript = civilian.transform.GetComponent<CharacterCivilianSoldier>();
					civilianScript.isFollowOtherCivilian = true;
					civilianScript.StartFollowSoldiers();
					
					civilianSoldiers[i] = civilian;
				} 
				else
				{
					civilianSoldiers[i].transform.GetComponent<CharacterCivilian>().ResetHitPoints();
				}
				
				Transform[] endPoint = new Transform[1];
				endPoint[0] = endPoints[i];
				endPoints[i].GetComponent<CivilianCheckPointTrigger>().SetTargetCharacter(civilianSoldiers[i].transform);
				civilianSoldiers[i].transform.GetComponent<CharacterCivilianSoldier>().checkPoints = endPoint;
			}
		}
	}

	/// <summary>
	/// Rebuilds the two escorts held in slots 0 and 1. Dead TV-mode civilians are destroyed, and
	/// whichever of the microphone or camera man is missing is respawned at TvManLastPos with
	/// checkpoints collected from trigger names containing _mic_ or _cam_, resuming from
	/// nCheckPointIndex.
	/// </summary>
	private void resetTvMan()
	{
		int micIndex 		= -1;
		int cameraIndex 	= -1;
		bool hasMic 		= false;
		bool hasCamera 		= false;
		
		for( int i=0; i<civilianSoldiersCount; i++ )
		{
			// A living TV civilian is told apart as microphone or camera man by its object name.
			if( civilianSoldiers[i] != null && civilianSoldiers[i].transform.GetComponent<CharacterCivilian>().civilianMode == CharacterCivilian.CivilianMode.TV )
			{
				if( civilianSoldiers[i].GetComponent<CharacterCivilian>().isDead == true )
				{
					Destroy( civilianSoldiers[i] );
				}
				else if (civilianSoldiers[i].name.Contains("Microphone"))
				{
					micIndex = i;
					hasMic = true;
				}
				else if (civilianSoldiers[i].name.Contains("Camera"))
				{
					cameraIndex = i;
					hasCamera = true;
				}
			}
		}
		
		GameObject[] gosCivilianCheckPointTriggers = GameObject.FindGameObjectsWithTag("Terrain");
		
		int cntMic 		= 0;
		int cntCamera 	= 0;
		
		for( int i=0; i<gosCivilianCheckPointTriggers.Length; i++ )
		{
			if( gosCivilianCheckPointTriggers[i].transform.GetComponent<CivilianCheckPointTrigger>() != null )
			{
				if ( !hasMic && gosCivilianCheckPointTriggers[i].name.Contains( "_mic_" ) ) 
				{
					cntMic++;
				}
				
				if ( !hasCamera && gosCivilianCheckPointTriggers[i].name.Contains( "_cam_" ) )
				{
					cntCamera++;
				}
			}
		}

		Transform[] micPoints 		= new Transform[ cntMic ];
		Transform[] cameraPoints 	= new Transform[ cntCamera ];
		
		int index = 0;
		int num = 0;
		
		try 
		{
			for( int i=0; i<gosCivilianCheckPointTriggers.Length; i++ )
			{
				if( gosCivilianCheckPointTriggers[i].transform.GetComponent<CivilianCheckPointTrigger>() != null )
				{
					// The digit after _mic_ or _cam_ is the 1-based checkpoint order, so a name
					// containing _mic_3 fills micPoints[2]. A parse or index failure in this block
					// ends the level through doGameFail.
					index = gosCivilianCheckPointTriggers[i].name.IndexOf( "_mic_", 0 );
					if ( (!hasMic) && index > 0 )
					{
						string strNum = gosCivilianCheckPointTriggers[i].name.Substring( index + 5, 1 );
						num = int.Parse( gosCivilianCheckPointTriggers[i].name.Substring( index + 5, 1 ) ) - 1;
						
						micPoints[ num ] = gosCivilianCheckPointTriggers[i].transform;
					}
					
					index = gosCivilianCheckPointTriggers[i].name.IndexOf( "_cam_", 0 );
					if ( (!hasCamera) && index > 0 )
					{
						string strNum = gosCivilianCheckPointTriggers[i].name.Substring( index + 5, 1 );
						num = int.Parse( gosCivilianCheckPointTriggers[i].name.Substring( index + 5, 1 ) ) - 1;
						
						cameraPoints[ num ] = gosCivilianCheckPointTriggers[i].transform;
					}
				}
			}
		}
		catch
		{
			doGameFail();
		}
		
		if( !hasMic )
		{ 
			int classifyIndex = 0;
			if( hasCamera )
			{
				// When the other escort survived in slot 0 or 1, the respawn takes the remaining
				// slot, 1 minus its index; a camera man alive in slot 1 puts the new microphone
				// man in slot 0.
				classifyIndex = 1 - cameraIndex;
			}
			
			GameObject civilian = Instantiate( Resources.Load( "Civilian/TVMicrophoneMan", typeof(GameObject)), TvManLastPos, Quaternion.identity) as GameObject;
			civilianSoldiers[ classifyIndex ] = civilian;
			
			CharacterCivilian civilianScript = civilian.transform.GetComponent<CharacterCivilian>();
			civilianScript.checkPoints = micPoints;

			civilianScript.ResetCheckPointAndCountiue( nCheckPointIndex );
		}

		if( !hasCamera )
		{ 
			int classifyIndex = 1;
			if( hasMic )
			{
				classifyIndex = 1 - micIndex;
			}
			
			GameObject civilian = Instantiate( Resources.Load("Civilian/TVCameraMan", typeof(GameObject)), TvManLastPos, Quaternion.identity) as GameObject;
			civilianSoldiers[ classifyIndex ] = civilian;
			
			CharacterCivilian civilianScript = civilian.transform.GetComponent<CharacterCivilian>();
			civilianScript.checkPoints = cameraPoints;

			civilianScript.ResetCheckPointAndCountiue( nCheckPointIndex );		
		}
	}
}
