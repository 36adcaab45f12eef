/*
 * Runs the boot-camp tutorial level as a linear state machine over TutorialTasks. Start caches the
 * tutorial point components and locks the tank turrets. It also schedules coroutines that create
 * the tutorial text box and pointing hand. NextTask advances the task by one and, for the task
 * just entered, moves the active point, starts new typed text, steers the hand animation, opens
 * gates and toggles soldier movement or shooting. Update checks the soldier count on a cooldown
 * (lose path), finishes the shooting and bazooka tasks once their targets are gone, and reveals
 * the current text a few characters per tick. Reaching the landing zone spawned in the Map task is
 * the win path; both paths end in EndLevel, which resets level state, picks the next scene and
 * saves.
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("Troopers/Tutorial/BootCamp")]
public class BootCamp : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake; used as the spawn point and raycast origin for the landing zone.
	/// </summary>
	private Transform myTransform;
	
	#region Inspector variables

	/// <summary>
	/// Each tutorial point needs a TutorialPoint component; Start caches it into the matching
	/// Script field, and NextTask activates and deactivates those scripts as tasks change.
	/// </summary>
	public Transform tutorialPointMove;
	public Transform tutorialPointGood1;
	public Transform tutorialPointShooting;
	public Transform tutorialPointGood2;
	public Transform tutorialPointDuckCover;
	public Transform tutorialPointBuyBazookas;
	public Transform tutorialPointMap;
	
	/// <summary>
	/// Each gate needs a GateManager; NextTask opens toDuckCoverGate on entering GoToDuckCover,
	/// toMapGate on GoToMap and toExtractionGate on GoToExtraction.
	/// </summary>
	public Transform toDuckCoverGate;
	public Transform toMapGate;
	public Transform toExtractionGate;
	
	/// <summary>
	/// Each dummy needs a TutorialSoldierDummy component; ActivateTutorialMovePoint starts each one
	/// shooting after its own random delay of 1 to 7 seconds.
	/// </summary>
	public Transform[] soldierDummyShooting;
	
	#endregion
	
	#region Internal variables
	
	private TutorialPoint tutorialPointMoveScript;
	private TutorialPoint tutorialPointGood1Script;
	private TutorialPoint tutorialPointShootingScript;
	private TutorialPoint tutorialPointGood2Script;
	private TutorialPoint tutorialPointDuckCoverScript;
	private TutorialPoint tutorialPointBuyBazookasScript;
	private TutorialPoint tutorialPointMapScript;
	
	private Transform tutorialTextTransform;
	private Transform tutorialTextBackgroundTransform;
	/// <summary>
	/// Tasks run in declaration order because NextTask advances with tutorialTask++, so reordering
	/// members changes the tutorial sequence. END_OF_ENUM is a stop marker that NextTask never
	/// moves past.
	/// </summary>
	public enum TutorialTasks
	{
		Move,
		GoToShooting,
		GoToGood1,
		Shooting,
		GoToGood2,
		GoToDuckCover,
		DuckCover,
		GoToBuyBazookas,
		BuyBazookas,
		CollectBazookas,
		ThrowBazookas,
		GoToMap,
		Map,
		GoToExtraction,
		Extraction,
		END_OF_ENUM,
	};
	
	/// <summary>
	/// Current task; only NextTask changes it.
	/// </summary>
	private TutorialTasks tutorialTask = TutorialTasks.Move;
	
	public GameObject levelEndLoseAudio;
	public GameObject levelEndWinAudio;
	
	/// <summary>
	/// Lets the fail notification be queued at most once even if WaitToShowFailNotification runs
	/// again.
	/// </summary>
	private bool isFailShown;
	
	/// <summary>
	/// Holds the prefab until ActivateLandingZone replaces it with the spawned instance;
	/// StartSoldiersEndAnimation then reads the instance's rings child.
	/// </summary>
	public Transform landingZonePrefab;
	public float landingZoneYOffset = 0.5f;
	/// <summary>
	/// Arms the win trigger in OnTriggerEnter; set only by ActivateLandingZone while entering the
	/// Map task.
	/// </summary>
	private bool isLandingZoneActivated;
	
	/// <summary>
	/// Update treats the shooting and bazooka tasks as done when every entry of the matching array
	/// is null, which in Unity includes destroyed objects. An empty array completes its task on the
	/// first checked frame.
	/// </summary>
	public Transform[] shootingTargets;
	public Transform[] shootBazookaTargets;
	private bool isTargetDestroyed;
	
	public AudioClip congratulationAudio;
	public AudioClip tutorialBonusCommandPointsAudio;
	
	private float bootCampCommandPointsYIncrement = 4; 
	
	/// <summary>
	/// Scratch flag reused by the target checks in Update; NextTask clears it.
	/// </summary>
	private bool isTaskUnfinished = true;
	
	#region TutorialText
	/// <summary>
	/// Typewriter state: StartWriteText sets wholeText and resets the counter, and Update copies
	/// wholeText up to charCounter into the SpriteText on the Text child every textWriteCooldown
	/// seconds.
	/// </summary>
	private bool isWriteText;
	private string wholeText;
	private string partText;
	private int charCounter;
	private float textWriteCooldown = 0.002f;
	private float textWriteCooldownCounter;
	#endregion
	
	//End level
	private float levelEndTime = 10f;
	/// <summary>
	/// Set in Start when the tutorial was already accomplished on entry, or in EndLevel when it was
	/// not accomplished in this run; either way EndLevel then loads the main menu instead of the
	/// chapter intro.
	/// </summary>
	private bool isLoadMainMenu;
	
	//Hilight HQButton and Shop grenade
	public bool hilightShopGrenade;
	public bool hilightShopBuy;
	
	/// <summary>
	/// Delays after the level-end sound before the fail or success notification is queued.
	/// </summary>
	public float waitToShowFailNotificationTime = 1.5f;
	public float waitToShowSuccessNotificationTime = 1.5f;
	
	#region Tutorial Hand variables
	/// <summary>
	/// Both fields start as prefabs and are replaced by their scene clones in the delayed
	/// coroutines started from Start.
	/// </summary>
	public GameObject tutorialTextBox;
	public GameObject tutorialHand;
	private TutorialHand tutorialHandScript;
	#endregion
	
	private InGameMenuNew inGameMenuNew;
	
	private SoldierMove soldierMove;
	#endregion
	
	#region cooldown for checking soldiers count
	/// <summary>
	/// Seconds between soldier-count checks in Update; with the default 2, a lost squad is noticed
	/// up to about 2 seconds late.
	/// </summary>
	public float cooldown = 2f;
	private float cooldownCounter;
	#endregion
	
	private void Awake()
	{
		myTransform = transform;
	}
	
	// Use this for initialization
	private void Start()
	{
		// Bazooka buying stays locked until NextTask enters BuyBazookas.
		MenuProperties.canBuyBazookaInBootCamp = false;
		
		// Each point must be assigned before its task is reached, as NextTask uses the cached
		// scripts directly.
		if (tutorialPointMove != null)
			tutorialPointMoveScript = tutorialPointMove.GetComponent<TutorialPoint>();
		
		if (tutorialPointGood1 != null)
			tutorialPointGood1Script = tutorialPointGood1.GetComponent<TutorialPoint>();
		
		if (tutorialPointShooting != null)
			tutorialPointShootingScript = tutorialPointShooting.GetComponent<TutorialPoint>();
		
		if (tutorialPointGood2 != null)
			tutorialPointGood2Script = tutorialPointGood2.GetComponent<TutorialPoint>();
		
		if (tutorialPointDuckCover != null)
			tutorialPointDuckCoverScript = tutorialPointDuckCover.GetComponent<TutorialPoint>();
		
		if (tutorialPointBuyBazookas != null)
			tutorialPointBuyBazookasScript = tutorialPointBuyBazookas.GetComponent<TutorialPoint>();
		
		if (tutorialPointMap != null)
			tutorialPointMapScript = tutorialPointMap.GetComponent<TutorialPoint>();
		
		cooldownCounter = cooldown;
		
		AirdropItem.isBootCampNextTaskDone = false;
		
		if (MenuProperties.isTutorialAccomplished)
			isLoadMainMenu = true;
		
		// Turrets stay silent until NextTask enters GoToBuyBazookas, which sets canShoot back to
		// true.
		for (int i = 0; i < shootBazookaTargets.Length; i++)
		{
			if (shootBazookaTargets[i] != null && shootBazookaTargets[i].GetComponentInChildren<TankTurret>() != null)
				shootBazookaTargets[i].GetComponentInChildren<TankTurret>().canShoot = false;
		}
		
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		
		if (features != null)
			soldierMove = features.GetComponent<SoldierMove>();
		
		LevelStatics.isLevelStarted = true;
		
		// Timing from level start: the hand clone exists after about 1 s, the text box after 1.5
		// s, and the box moves to its shown position about 1 s after that.
		StartCoroutine(WaitToFindTutorialText(1.5f));
		
		if (tutorialHand != null)
			StartCoroutine(WaitToInstantiateTutorialHand(1f));
	}
	
	/// <summary>
	/// Replaces the tutorialHand prefab reference with its clone, places it 100 units along x and
	/// 50 along z from the UI camera, and caches its TutorialHand; until this runs
	/// tutorialHandScript is null and WaitToStartHand does nothing.
	/// </summary>
	private IEnumerator WaitToInstantiateTutorialHand(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		 
		tutorialHand = Instantiate(tutorialHand, Vector3.zero, tutorialHand.transform.rotation) as GameObject;
		
		GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera");
		if (uiCamera != null)
			tutorialHand.transform.position = uiCamera.transform.position + new Vector3(100, 0, 50);
		
		tutorialHandScript = tutorialHand.GetComponent<TutorialHand>();
	}
	
	/// <summary>
	/// Starts the Move task and expects the text box clone to exist already, because
	/// ActivateTutorialText searches its children. Each dummy draws its own delay, so their first
	/// shots are spread out; the hand animation follows 1.2 s later.
	/// </summary>
	public void ActivateTutorialMovePoint()
	{
		ActivateTutorialText();
		
		tutorialPointMoveScript.ActivatePoint();
		
		if (soldierDummyShooting != null && soldierDummyShooting.Length > 0)
		{
			for (int i = 0; i < soldierDummyShooting.Length; i++)
			{
				StartCoroutine(WaitToStartSoldierDummyShooting(Random.Range(1f, 7f), soldierDummyShooting[i]));
			}
		}
		
		StartCoroutine(WaitToStartHand(1.2f));
	}
	
	private IEnumerator WaitToStartHand(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		if (tutorialHandScript != null)
			tutorialHandScript.ActivateHandOverButtonAnimation(TutorialHand.TutorialHandType.Move);
	}
	
	/// <summary>
	/// Needs a TutorialSoldierDummy component on the dummy transform.
	/// </summary>
	private IEnumerator WaitToStartSoldierDummyShooting(float seconds, Transform soldierDummy)
	{
		yield return new WaitForSeconds(seconds);
		soldierDummy.GetComponent<TutorialSoldierDummy>().StartShooting();
	}
	
	/// <summary>
	/// Needs an object tagged InGameButtons that has InGameButtonsNew on itself and InGameMenuNew
	/// among its children. The text box clone is parented under it and handed to InGameButtonsNew;
	/// its position is set a second later, 62 units along z from GetHidePos.
	/// </summary>
	private IEnumerator WaitToFindTutorialText(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		GameObject inGameButtonsNew = GameObject.FindGameObjectWithTag("InGameButtons");
		inGameMenuNew = inGameButtonsNew.GetComponentInChildren<InGameMenuNew>();
		
		tutorialTextBox = Instantiate(tutorialTextBox, Vector3.zero, tutorialTextBox.transform.rotation) as GameObject;
		tutorialTextBox.transform.parent = inGameButtonsNew.transform;
		
		InGameButtonsNew inGameButtonsNewScript = inGameButtonsNew.GetComponent<InGameButtonsNew>();
		StartCoroutine(WaitToSetTutorialTextPosition(1f, inGameButtonsNewScript.GetHidePos()));
		
		inGameButtonsNewScript.SetTutorialTextBox(tutorialTextBox.transform);
	}
	
	private IEnumerator WaitToSetTutorialTextPosition(float seconds, Vector3 hidePos)
	{
		yield return new WaitForSeconds(seconds);
		
		tutorialTextBox.transform.localPosition = hidePos + new Vector3(0, 0, 62);
	}
	
	/// <summary>
	/// Shows the background and starts the first message. If the Text child is missing,
	/// tutorialTextTransform stays null and later StartWriteText calls are skipped by their null
	/// checks.
	/// </summary>
	private void ActivateTutorialText()
	{
		tutorialTextBackgroundTransform = tutorialTextBox.transform.FindChild("TextBackground");
		if (tutorialTextBackgroundTransform != null)
			tutorialTextBackgroundTransform.renderer.enabled = true;
		
		tutorialTextTransform = tutorialTextBox.transform.FindChild("Text");
		if (tutorialTextTransform != null)
			StartWriteText(TextManager.GetText("TUTORIAL_MOVE"));
	}
	
	// Update is called once per frame
	void Update()
	{
		// Task logic and the soldier check run only while the level is in play; the typewriter
		// below runs regardless, so end-of-level text still appears.
		if (LevelStatics.isLevelGameOn)
		{
			//check soldiers
			cooldownCounter -= Time.deltaTime;
			// Counts down by frame time; with cooldown 2, CheckSoldiers runs about every 2 seconds
			// rather than every frame.
			if (cooldownCounter <= 0)
			{
				cooldownCounter = cooldown;
				CheckSoldiers();
			}
			
			switch (tutorialTask)
			{
			case TutorialTasks.GoToShooting:
				break;
			
			case TutorialTasks.GoToGood1:
				break;
			
			case TutorialTasks.Move:
				break;
			
			case TutorialTasks.Shooting:
				// Assumes the task is done, then any remaining target marks it unfinished; when
				// all are gone, NextTask moves on to GoToGood2.
				isTaskUnfinished = false;
				for (int i = 0; i < shootingTargets.Length; i++)
				{
					if (shootingTargets[i] != null)
						isTaskUnfinished = true;
				}
				
				if (!isTaskUnfinished)
				{
					NextTask();
				}
				
				break;
			
			case TutorialTasks.BuyBazookas:
				break;
			
			case TutorialTasks.CollectBazookas:
				break;
			
			case TutorialTasks.ThrowBazookas:
				// Same check for the bazooka targets; clearing them all moves on to GoToMap.
				isTaskUnfinished = false;
				for (int i = 0; i < shootBazookaTargets.Length; i++)
				{
					if (shootBazookaTargets[i] != null)
						isTaskUnfinished = true;
				}
				
				if (!isTaskUnfinished)
				{
					NextTask();
				}
				
				break;
			
			case TutorialTasks.GoToExtraction:
				break;
			
			default:
				break;
			}
		}
		
		// A tick runs when the counter is at or below zero; after it, the writer waits
		// textWriteCooldown seconds of frame time.
		if (isWriteText)
		{
			if (textWriteCooldownCounter <= 0)
			{
				textWriteCooldownCounter = textWriteCooldown;
				
				// If a '[' at charCounter has a ']' eight characters later, the counter jumps
				// ahead so this nine-character bracket run appears in one step instead of two
				// characters at a time.
				if (wholeText.Length > charCounter && wholeText[charCounter] == '[' && wholeText.Length > charCounter + 8 && wholeText[charCounter + 8] == ']')
				{
					charCounter += 8;
					partText = wholeText.Substring(0, charCounter);
					tutorialTextTransform.GetComponent<SpriteText>().Text = partText;
				}
				else if (wholeText.Length > charCounter - 1 && charCounter > 0
								&& wholeText[charCounter - 1] == '[' && wholeText.Length > charCounter - 1 + 8 && wholeText[charCounter - 1 + 8] == ']')
				{
					// Same jump when the previous tick stopped just after the '['; charCounter
					// then ends just before the ']', which the following +2 reveals.
					charCounter += 7;
					partText = wholeText.Substring(0, charCounter);
					tutorialTextTransform.GetComponent<SpriteText>().Text = partText;
				}
				
				// Normal step: show the first charCounter characters. Example for "Hello": ticks
				// show "", then "He", then "Hello", after which the counter passes the length and
				// writing stops.
				partText = wholeText.Substring(0, charCounter);
				tutorialTextTransform.GetComponent<SpriteText>().Text = partText;
				
				// Stepping by 1 from Length-1 lands exactly on Length, so the last character is
				// shown; a step of 2 would overshoot and end writing before it appeared.
				if (charCounter == wholeText.Length-1)
				{
					charCounter++;
				}
				else
				{
					charCounter += 2;
				}
				
				if (charCounter > wholeText.Length)
				{
					isWriteText = false;
				}
			}
			else
			{
				textWriteCooldownCounter -= Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Restarts the typewriter with newText and replaces any message still being written; the zero
	/// counter makes the first tick run on the next Update.
	/// </summary>
	public void StartWriteText(string newText)
	{
		isWriteText = true;
		textWriteCooldownCounter = 0;
		charCounter = 0;
		wholeText = newText;
	}
	
	/// <summary>
	/// Advances one task and runs the entry actions for the task just entered. Within this class it
	/// is called from Update for Shooting and ThrowBazookas, and recursively from the BuyBazookas
	/// and CollectBazookas cases.
	/// </summary>
	public void NextTask()
	{
		if (tutorialTask == TutorialTasks.END_OF_ENUM)
			return;
		
		isTaskUnfinished = false;
		
		// Relies on consecutive enum values; from Extraction this reaches END_OF_ENUM, which has
		// no case, and later calls return early.
		tutorialTask++;
		
		switch (tutorialTask)
		{
		// Entered when Move finishes: the active point shifts from Move to Good1, and the Move
		// step is reported to Statistics.
		case TutorialTasks.GoToShooting:
			tutorialHandScript.DeactivateHandAnimation();
			
			AudioSource.PlayClipAtPoint(congratulationAudio, Vector3.zero, GameSettings.audioEffectVolume);
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_CONGRATULATION_1"));
			
			tutorialPointMoveScript.DeactivatePoint();
			tutorialPointGood1Script.ActivatePoint();
			
			Statistics.sendSuc(Statistics.Event_MainID_Guard, Statistics.Event_SubID_Guard_Move, "");
            if(MM.useTalkingdata())
				TDGAMission.OnBegin(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_Move);
			break;
		
		// Good1 reached: the Shooting point becomes the next destination.
		case TutorialTasks.GoToGood1:
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_GOOD_1"));
			
			tutorialPointGood1Script.DeactivatePoint();
			tutorialPointShootingScript.ActivatePoint();
			break;
		
		// The targets become touchable and highlighted only now, and Update then waits for all of
		// them to be destroyed.
		case TutorialTasks.Shooting:
			tutorialHandScript.ActivateHandOverButtonAnimation(TutorialHand.TutorialHandType.Shooting);
			
			for (int i = 0; i < shootingTargets.Length; i++)
			{
				if (shootingTargets[i] != null)
				{
					shootingTargets[i].FindChild("TouchRaycastCollider").collider.enabled = true;
					
					shootingTargets[i].FindChild("Highlight").particleEmitter.emit = true;
				}
			}
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_SHOOTING"));
			
			tutorialPointShootingScript.DeactivatePoint();
			
			Statistics.sendSuc(Statistics.Event_MainID_Guard, Statistics.Event_SubID_Guard_MoveEnd, "");
            if(MM.useTalkingdata())
			{
				TDGAMission.OnBegin(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_Shot);
				TDGAMission.OnCompleted(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_Move);
			}
			break;
		
		// Only the Good2 point is activated here; the Shooting point was already deactivated on
		// entering Shooting.
		case TutorialTasks.GoToGood2:
			tutorialHandScript.DeactivateHandAnimation();
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_CP"));
			
			tutorialPointGood2Script.ActivatePoint();
			
			Statistics.sendSuc(Statistics.Event_MainID_Guard, Statistics.Event_SubID_Guard_Shot, "");
            if(MM.useTalkingdata())
			{
				TDGAMission.OnBegin(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_GetDown);
				TDGAMission.OnCompleted(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_Shot);
			}
			break;
		
		case TutorialTasks.GoToDuckCover:
			AudioSource.PlayClipAtPoint(congratulationAudio, Vector3.zero, GameSettings.audioEffectVolume);
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_GOOD_2"));
			
			toDuckCoverGate.GetComponent<GateManager>().OpenGate();
			
			tutorialPointGood2Script.DeactivatePoint();
			tutorialPointDuckCoverScript.ActivatePoint();
			
			break;
		
		// Movement is switched off for this lesson; GoToBuyBazookas turns it back on only if the
		// bazooka targets are already gone.
		case TutorialTasks.DuckCover:
			tutorialHandScript.ActivateHandOverButtonAnimation(TutorialHand.TutorialHandType.DuckCover);
			
			if (soldierMove != null)
			{
				soldierMove.useSoldierMove = false;
			}
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_DUCK_COVER"));
			
			tutorialPointDuckCoverScript.DeactivatePoint();
			break;
		
		// If any bazooka target remains, soldier shooting is switched off and movement stays off;
		// the turrets are armed in either case.
		case TutorialTasks.GoToBuyBazookas:
			bool isShootBazookaTargetDestroyed = true;
			
			for (int i = 0; i < shootBazookaTargets.Length; i++)
			{
				if (shootBazookaTargets[i] != null)
					isShootBazookaTargetDestroyed = false;
			}
			
			if (isShootBazookaTargetDestroyed && soldierMove != null)
			{
				soldierMove.useSoldierMove = true;
			}
			
			tutorialHandScript.DeactivateHandAnimation();
			
			GameObject features = GameObject.FindGameObjectWithTag("Features");
			if (!isShootBazookaTargetDestroyed && features != null)
			{
				SoldierShoot soldierShoot = features.GetComponent<SoldierShoot>();
				if (soldierShoot != null)
				{
					soldierShoot.useSoldierShoot = false;
				}
			}
			
			for (int i = 0; i < shootBazookaTargets.Length; i++)
			{
				if (shootBazookaTargets[i] != null && shootBazookaTargets[i].GetComponentInChildren<TankTurret>() != null)
					shootBazookaTargets[i].GetComponentInChildren<TankTurret>().canShoot = true;
			}
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_CONGRATULATION_2"));
			
			tutorialPointBuyBazookasScript.ActivatePoint();
			
			Statistics.sendSuc(Statistics.Event_MainID_Guard, Statistics.Event_SubID_Guard_GetDown, "");
            if(MM.useTalkingdata())
			{
				TDGAMission.OnBegin(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_BuyItem);
				TDGAMission.OnCompleted(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_GetDown);
			}
			break;
			
		// Unlocks bazooka buying, grants the boot-camp dog tags and enables the in-game menu
		// buttons for this step.
		case TutorialTasks.BuyBazookas:
			#region Hilight HQButton
			/**** Hilight HQButton ****/
			
			MenuProperties.canBuyBazookaInBootCamp = true;
			
			GameObject inGameButtonsMenu = GameObject.FindGameObjectWithTag("InGameButtons");
			inGameButtonsMenu.GetComponentInChildren<InGameButtonsNew>().DisableBazookaIcon();
			
			#region newInGameMenu
			inGameMenuNew.BootCampEnableButtons();
			#endregion
			
			DogTags.AddDogTags(GameSettings.bootCampDogtags);
			
			if (tutorialBonusCommandPointsAudio != null)
				AudioSource.PlayClipAtPoint(tutorialBonusCommandPointsAudio, Vector3.zero, GameSettings.audioEffectVolume);
			
			if (soldierMove != null)
			{
				soldierMove.useSoldierMove = false;
			}
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_HQ"));
			
			hilightShopGrenade = true;
			
			// On Android the purchase is skipped: 5 temporary bazookas are added, NextTask is
			// called again to enter CollectBazookas at once, and the bazooka hint is shown. The
			// hint lookup needs an object named InGameButtonsNew(Clone).
			if(Application.platform == RuntimePlatform.Android)
			{
				if(inGameButtonsMenu != null)
				{
					PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp, 5);
					tutorialPointBuyBazookasScript.DeactivatePoint();
					NextTask();
					GameObject.Find("InGameButtonsNew(Clone)").transform.FindChild("SpecialWeaponsButtons/BazookaButton/Hint").gameObject.SetActive(true);
					return;
				}
			}
			else
			{
				// On other platforms the hand points at the HQ button, and a later NextTask call
				// is needed to continue.
				tutorialHandScript.ActivateHandOverButtonAnimation(TutorialHand.TutorialHandType.HQButton);
				tutorialPointBuyBazookasScript.DeactivatePoint();
			}
			
			#endregion
			break;
			
		// Stops the menu highlight animations. Depending on MM.isGetItemAtOnce(), the tutorial
		// either moves straight on to ThrowBazookas or hides the hand and waits for another
		// NextTask call.
		case TutorialTasks.CollectBazookas:
			
			Statistics.sendSuc(Statistics.Event_MainID_Guard, Statistics.Event_SubID_Guard_BuyItem, "");
			
			if (soldierMove != null)
			{
				soldierMove.useSoldierMove = false;
			}
			
			if(MM.useTalkingdata())
			{
				TDGAMission.OnBegin(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_UseItem);
				TDGAMission.OnCompleted(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_BuyItem);
			}
			
			if(inGameMenuNew != null)
			{
				inGameMenuNew.StopBazookaAnimation();
				inGameMenuNew.StopBuyAnimation();
				inGameMenuNew.StopBackAnimation();
			}
			tutorialPointBuyBazookasScript.DeactivatePoint();
			if(MM.isGetItemAtOnce())
				NextTask();
			else
				tutorialHandScript.DeactivateHandAnimation();
			break;
		
		// Highlights the bazooka targets that have a Highlight child; Update then waits for all
		// targets to be gone.
		case TutorialTasks.ThrowBazookas:
			tutorialHandScript.ActivateHandOverButtonAnimation(TutorialHand.TutorialHandType.ShootBazooka);
			
			for (int i = 0; i < shootBazookaTargets.Length; i++)
			{
				if (shootBazookaTargets[i] != null && shootBazookaTargets[i].FindChild("Highlight") != null)
					shootBazookaTargets[i].FindChild("Highlight").particleEmitter.emit = true;
			}
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_SPECIAL_WEAPON"));
			break;
		
		// Restores movement, opens the map gate and hides the bazooka hint; the hint lookup needs
		// an object named InGameButtonsNew(Clone) in the scene.
		case TutorialTasks.GoToMap:
			tutorialHandScript.DeactivateHandAnimation();
			
			AudioSource.PlayClipAtPoint(congratulationAudio, Vector3.zero, GameSettings.audioEffectVolume);
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_CONGRATULATION_3"));
			
			if (soldierMove != null)
			{
				soldierMove.useSoldierMove = true;
			}
			tutorialPointMapScript.ActivatePoint();
			
			toMapGate.GetComponent<GateManager>().OpenGate();
			
			Statistics.sendSuc(Statistics.Event_MainID_Guard, Statistics.Event_SubID_Guard_UseItem, "");
            if(MM.useTalkingdata())
			{
				TDGAMission.OnBegin(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_Map);
				TDGAMission.OnCompleted(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_UseItem);
			}
			
			GameObject.Find("InGameButtonsNew(Clone)").transform.FindChild("SpecialWeaponsButtons/BazookaButton/Hint").gameObject.SetActive(false);
			
			break;
		
		// Spawning the landing zone arms the win trigger in OnTriggerEnter.
		case TutorialTasks.Map:
			tutorialHandScript.ActivateHandOverButtonAnimation(TutorialHand.TutorialHandType.MapButton);
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_MAP"));
			
			tutorialPointMapScript.DeactivatePoint();
			
			ActivateLandingZone();
			
			break;
		
		// Stops the back animation of InGameMapMenu when the InGameButtons object has that
		// component, then opens the extraction gate.
		case TutorialTasks.GoToExtraction:
			
			if(GameObject.FindGameObjectWithTag("InGameButtons")!=null
					&&GameObject.FindGameObjectWithTag("InGameButtons").GetComponent<InGameMapMenu>()!=null )
					GameObject.FindGameObjectWithTag("InGameButtons").GetComponent<InGameMapMenu>().StopBackAnimation();
			
			tutorialHandScript.DeactivateHandAnimation();
			
			AudioSource.PlayClipAtPoint(congratulationAudio, Vector3.zero, GameSettings.audioEffectVolume);
			
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_GO_TO_EXTRACTION"));
			
			toExtractionGate.GetComponent<GateManager>().OpenGate();
			
			Statistics.sendSuc(Statistics.Event_MainID_Guard, Statistics.Event_SubID_Guard_Map, "");
            if(MM.useTalkingdata())
			{
				TDGAMission.OnBegin(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_Complete);
				TDGAMission.OnCompleted(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_Map);
			}
			break;
		
		// No entry actions; this task ends through OnTriggerEnter.
		case TutorialTasks.Extraction:
			break;
		}
	}
	
	public TutorialTasks GetTutorialTask()
	{
		return tutorialTask;
	}
	
	/// <summary>
	/// Places the zone on the ground below this object: the ray starts 100 units above, reaches
	/// 1000 units down, and its mask selects only the Ground layer. If nothing is hit, the zone
	/// stays at this object's position. Example: a hit at y = 3 with the 0.5 offset puts the zone
	/// at y = 3.5.
	/// </summary>
	private void ActivateLandingZone()
	{
		isLandingZoneActivated = true;
		
		landingZonePrefab = Instantiate(landingZonePrefab, myTransform.position, myTransform.rotation) as Transform;
		
		int ignoreMask = (1 << LayerMask.NameToLayer("Ground"));
		
		RaycastHit hitInfo;
		Vector3 origin = myTransform.position + new Vector3(0, 100, 0);
		
		if (Physics.Raycast(origin, Vector3.down, out hitInfo, 1000, ignoreMask))
		{
			landingZonePrefab.position = hitInfo.point + new Vector3(0, landingZoneYOffset, 0);
		}
		
		GameObject objInGameButtons = GameObject.FindGameObjectWithTag("InGameButtons");
		if (objInGameButtons != null)
		{
			// The extraction map marker needs a child named marker on the landing zone and an
			// ObjectMarkers child under InGameButtons.
			objInGameButtons.transform.FindChild("ObjectMarkers").GetComponent<MapMarkerSpawner>().SpawnExtractionMarker(landingZonePrefab.Find("marker"));
		}
	}
	
	/// <summary>
	/// Win path, which needs a trigger collider on this object. StartSoldiersEndAnimation sets
	/// isLevelGameOn false, so later soldier entries are ignored and this body runs once.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Soldier" && isLandingZoneActivated && LevelStatics.isLevelGameOn)
		{
			if (tutorialTextTransform != null)
				StartWriteText(TextManager.GetText("TUTORIAL_END"));
			
			// Marking the tutorial accomplished here is what later sends EndLevel to the chapter
			// intro and raises campaign progress to 1.
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.BOOT_CAMP);
			
			MenuProperties.isTutorialAccomplished = true;
			
			StartSoldiersEndAnimation();
			
			StartCoroutine(WaitToShowSuccessNotification(waitToShowSuccessNotificationTime));
			
			StartCoroutine(WaitToEndLevel(levelEndTime));
		}
	}
	
	private IEnumerator WaitToShowSuccessNotification(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		NotificationMessage missionCriticals = new NotificationMessage(TextManager.GetText("NOTIFICATION_TUTORIAL_SUCCESS"),
                                                                       GameSettings.notificationMissionFailOrSuccessTime,
                                                                       new Vector3(12.5f, 70, 0),
                                                                       true, NotificationMessage.MessagePriority.Normal,
                                                                       "missionendez");
        NotificationManagerNew.AddNotificationMessageToQueue("oneattime", missionCriticals);
		
		Statistics.sendSuc(Statistics.Event_MainID_Guard, Statistics.Event_SubID_Guard_Complete, "");
        if(MM.useTalkingdata())
		    TDGAMission.OnCompleted(TextManager.GetText("STATISTICS_GUARD") + Statistics.Event_SubID_Guard_Complete);
	}
	
	/// <summary>
	/// Plays the win sound, stops gameplay, stops the landing-zone rings, zooms the main camera in,
	/// and starts each soldier's end animation after a random delay of 0 to 1.5 s.
	/// </summary>
	private void StartSoldiersEndAnimation()
	{
		Instantiate(levelEndWinAudio);
		
		LevelStatics.isLevelGameOn = false;
		
		if (landingZonePrefab != null)
		{
			Transform rings = landingZonePrefab.FindChild("rings");
			
			if (rings != null)
				rings.particleSystem.Stop();
		}
		
		// The main camera needs both CameraFollowTarget and CameraZoom.
		Camera.mainCamera.transform.GetComponent<CameraFollowTarget>().centerDistance = 0f;
		Camera.mainCamera.transform.GetComponent<CameraZoom>().SetCameraNear(true);
		
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldiers.Length; i++)
		{
			StartCoroutine(WaitToStartAnimation(Random.value * 1.5f, soldiers[i]));
		}
	}
	
	/// <summary>
	/// Switches the in-game buttons to ShowNothing; called at the start of WaitToEndLevel on both
	/// the win and the lose path.
	/// </summary>
	private void HideMapAndHQButtons()
	{
		GameObject theButtons = GameObject.FindGameObjectWithTag("InGameButtons");
		if (theButtons != null)
		{
			InGameButtonsNew inGameButtons = theButtons.GetComponentInChildren<InGameButtonsNew>();
			if (inGameButtons != null)
			{
				inGameButtons.ChangeStateTo(InGameButtonsNew.InGameButtonState.ShowNothing);
			}
		}
	}
	
	private IEnumerator WaitToStartAnimation(float seconds, GameObject soldier)
	{
		yield return new WaitForSeconds(seconds);
		soldier.transform.GetComponent<CharacterSoldier>().StartEndAnimation();
	}
	
	/// <summary>
	/// Hides the buttons at once, then waits levelEndTime (10 s by default) before EndLevel.
	/// </summary>
	private IEnumerator WaitToEndLevel(float seconds)
	{
		HideMapAndHQButtons();
		yield return new WaitForSeconds(seconds);
		EndLevel();
	}
	
	/// <summary>
	/// Resets level-scoped statics, boot-camp points, dog tags and mission items before choosing
	/// the next scene, then saves.
	/// </summary>
	private void EndLevel()
	{
		LevelStatics.ResetLevelStatics();
		CommandPoints.ResetBootCampCommandPoints();
		DogTags.ResetBootCampDogTags();
		
		#region REVIVE_PLAYER_INVENTORY
		PlayerInventory.ResetMissionItemsToDefault();
		PlayerPurchasedStuff.clearSpendables();
		#endregion
		
		LevelStatics.isLevelStarted = false;
		
		// A first clear of the tutorial unlocks level 1; progress already at 1 or more is left
		// untouched.
		if (MenuProperties.isTutorialAccomplished && MenuProperties.campaignProgress < 1)
		{
			MenuProperties.nextLevel = 1;
			MenuProperties.campaignProgress = 1;
		}
		
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldiers.Length; i++)
		{
			soldiers[i].animation.Stop();
		}
		
		// A run where the tutorial was not accomplished goes back to the main menu.
		if (!isLoadMainMenu && !MenuProperties.isTutorialAccomplished)
		{
			isLoadMainMenu = true;
		}
		
		// Main menu if the tutorial was already done on entry or was failed now; otherwise the
		// chapter-one intro the first time and the main menu after that. Every branch goes through
		// LevelLoadingScene, with the target scene in nextLevelStr.
		if (isLoadMainMenu)
		{
			MenuProperties.nextLevelStr = "MainMenuNew";
			Application.LoadLevel("LevelLoadingScene");
		}
		else
		{
			if (MenuProperties.isChapterIntroShown[0])
			{
				MenuProperties.nextLevelStr = "MainMenuNew";
				Application.LoadLevel("LevelLoadingScene");
			}
			else
			{
				// The intro flag is set before loading, so the intro plays once per save.
				MenuProperties.isChapterIntroShown[0] = true;
				MenuProperties.nextLevelStr = "chapter1_intro";
				Application.LoadLevel("LevelLoadingScene");
			}
		}
		
		SaveSystem.Save();
	}
	
	public bool IsLandingZoneActive()
	{
		return isLandingZoneActivated;
	}
	
	#region Check Soldiers
	/// <summary>
	/// Check whether any object with the soldier tag is left
	/// </summary>
	private void CheckSoldiers()
	{
		// Losing all soldiers ends the level; setting isLevelGameOn false stops Update from
		// calling this again, so the lose path starts once.
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		
		if (soldiers.Length == 0)
		{
			tutorialHandScript.DeactivateHandAnimation();
			
			Instantiate(levelEndLoseAudio);
			
			LevelStatics.isLevelGameOn = false;
			
			StartCoroutine(WaitToShowFailNotification(waitToShowFailNotificationTime));
			
			StartCoroutine(WaitToEndLevel(levelEndTime));
		}	
	}
	#endregion
	
	/// <summary>
	/// isFailShown makes this queue the failure notification and report it to Statistics at most
	/// once.
	/// </summary>
	private IEnumerator WaitToShowFailNotification(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (!isFailShown)
		{
			isFailShown = true;
			
			NotificationMessage missionCriticals = new NotificationMessage(TextManager.GetText("NOTIFICATION_TUTORIAL_FAILED"),
                                                                           GameSettings.notificationMissionFailOrSuccessTime, new Vector3(12.5f, 70, 0),
                                                                           true, NotificationMessage.MessagePriority.Normal,
                                                                           "missionnegativeez");
            NotificationManagerNew.AddNotificationMessageToQueue("oneattime", missionCriticals);
			
			Statistics.sendSuc(Statistics.Event_MainID_Guard, Statistics.Event_SubID_Guard_Failed, "");
		}
	}
	
	#region Hide tutorial Text
	/// <summary>
	/// These toggle only the renderers of the text and background found by ActivateTutorialText;
	/// before that call both fields are null and these methods do nothing.
	/// </summary>
	public void ShowTextAndBackground()
	{
		if (tutorialTextTransform != null)
			tutorialTextTransform.renderer.enabled = true;
		
		if (tutorialTextBackgroundTransform != null)
			tutorialTextBackgroundTransform.renderer.enabled = true;
	}
	
	public void HideTextAndBackground()
	{
		if (tutorialTextTransform != null)
			tutorialTextTransform.renderer.enabled = false;
		
		if (tutorialTextBackgroundTransform != null)
			tutorialTextBackgroundTransform.renderer.enabled = false;
	}
	#endregion
}
