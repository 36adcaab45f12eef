/*
 * Drives the campaign map screen: choosing a mission, showing its details, and starting it. Load
 * runs from the first Update, after Start has cached the top bar and map slider. SlideChanged
 * picks a mission for each world page and calls SetCurrentMission. ChangeLevel and CheckZombieUI
 * then fill in the side panel for a normal, zombie (every multiple of 8 above zero) or bonus
 * mission. ForwardButton moves the top bar to the next state or waits for a native reply through
 * AndroidToU3DUIMsgCtrl.OnRecivedata. Shared static state in MenuProperties, LevelEnd and
 * BonusLevelManager decides both what is shown and which branch runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapScreenLogic : MonoBehaviour {
	public GameObject topBar;
	public Transform missionName;
	public Transform infoWindow;
	public Transform blackBackgroundForInfoWindow;
	public Transform primaryObjectivesList;
	public Transform secondaryObjectivesList;
	public Transform bonusObjectivesText;
	public GameObject mapSlide;
	public SpriteText missionObjectiveTitle;
	public Transform missionObjectiveText;
	public Transform missionDescriptionText;
	public GameObject missionLock;
	public GameObject missionNormal;
	public GameObject[] pageIndicator;
	public SpriteText worldName;
	public Transform ZombieMissionName;
	public Transform ZombieMissionDesc;
	public SpriteText ZombieHiscore;
	public GameObject ZombieOpen;
	public GameObject ZombieClosed;
	public GameObject DefaultSide;
	public GameObject DifficultySection;
	public GameObject NonLockedSection;
	public Camera camera3D;
	public Transform activeParticle;
	public UIButton[] difficultyButtons;
	public GameObject SoldierTsButton;

	private int currentMission;
	private bool isInfoWindowOpen;
	private Vector3 infoWindowPos;
	private Vector3 infoWindowHiddenPos;
	private Vector3 blackPlanePos;
	private int currentWorld;
	private int selectedDifficultyLevel;
	private LevelType currentLevelType;
	private TopBarLogic topBarLogic;
	private MapSlider mapSlider;
	private bool isLevelSelected;
	private bool isForwardPressed;
	/// <summary>
	/// Parked position of the whole map: SetToHidden jumps here and HideObjects tweens here;
	/// ShowObjects tweens back to z of this vector at origin x and y.
	/// </summary>
	readonly Vector3 hidePosition = new Vector3(0, 270, 200);
	readonly float hideDuration = 0.3f;
	readonly float showDuration = 0.3f;
	/// <summary>
	/// Makes the first SlideChanged call refresh the page even when the slide index has not
	/// changed.
	/// </summary>
	private bool firstTimePageIndicator = true;
	/// <summary>
	/// Set by Load so the deferred setup in Update runs only once.
	/// </summary>
	private bool isLoaded;

	public Transform LevelUnlockParticle;
	public Transform ZombieUnlockParticle;
	public Transform ZombieSmokeParticle;

	public AudioSource levelOpenSound;
	public AudioSource zombieOpenSound;

	private MeshRenderer[] meshRenderers;
	private UIActionBtn[] buttons;
	private SpriteText[] texts;
	/// <summary>
	/// While true, each Update lowers the info window alpha by 4 per second; only ShowInfoWindow
	/// clears it.
	/// </summary>
	private bool fadeAway;
	/// <summary>
	/// While true, each Update raises the info window alpha; OnInfoWindowOpen clears it when the
	/// scale tween finishes.
	/// </summary>
	private bool fadeIn;
	private Color infoBGPlaneColor;
	/// <summary>
	/// Vector3.zero means not captured yet; ShowObjects records the side panel's local position the
	/// first time it runs.
	/// </summary>
	Vector3 orginalSlidePos = Vector3.zero;

	public Transform soldiersPosition;
	private SoldierStorage.SoldierData[] soldierDatas;
	public Transform backBG;

	public Transform sideBonus;
	public GameObject sideBonusOpen;
	public GameObject sideBonusClosed;

	public SpriteText BonusMissionName;
	public SpriteText PrimaryObjectiveTitle;
	public SpriteText PrimaryObjectiveBody;
	public SpriteText SecondaryObjectiveTitle;
	public SpriteText SecondaryObjectiveBody;
	public GameObject Bonus_TankIcon;
	public GameObject Bonus_PlaneIcon;
	public GameObject Bonus_BoatIcon;


	public SpriteText Bonus_Depict;
	public SpriteText Bonus_Count;
	public SpriteText Bonus_RestNeed;
	public SpriteText Bonus_ShowDate;

	public GameObject Sevenbuybuttom;

	/// <summary>
	/// Runs from the first Update rather than Start so that mapSlider, set in Start, exists before
	/// ShowCurrentSlide is called. A level chosen through LevelStatics takes priority over
	/// MenuProperties.nextLevel, and its flag is cleared so it applies only once.
	/// </summary>
	void Load() {
		isLoaded = true;
		currentMission = MenuProperties.nextLevel;
		MenuProperties.isNextMissionTutorial = false;
		if (LevelStatics.isSelectNextLevel) {
			currentMission = LevelStatics.nextLevel;
			SetCurrentMission(currentMission, LevelType.None);
			LevelStatics.isSelectNextLevel = false;
		} else {
			currentMission = MenuProperties.nextLevel;
			SetCurrentMission(currentMission, LevelType.None);
		}

		// When returning to the map with a zombie mission selected (a nonzero multiple of 8, e.g.
		// 16), the forward action fires at once; gotoZombie is set to 0 first so ForwardButton
		// skips its random recommendation branch.
		if (!GameSettings.ZombieRankActivitisAllHide) {
			if (MenuProperties.mainMenuLoaded && currentMission % 8 == 0 && currentMission != 0) {
				LevelEnd.gotoZombie = 0;
				ForwardButton();
			}
		}

		// Set after the check above, so the very first load never auto-forwards.
		MenuProperties.mainMenuLoaded = true;
		SelectCorrectMapPageViaLevelNumber();

		selectedDifficultyLevel = MenuProperties.lastDifficultSelection;
		mapSlider.ShowCurrentSlide();

		// The info window is activated briefly because GetComponentsInChildren skips inactive
		// children by default. The renderers, buttons and texts gathered here are what
		// infoWindowSetAlpha fades.
		infoWindow.gameObject.SetActiveRecursively(true);
		meshRenderers = infoWindow.gameObject.GetComponentsInChildren<MeshRenderer>();
		buttons = infoWindow.gameObject.GetComponentsInChildren<UIActionBtn>();
		texts = infoWindow.gameObject.GetComponentsInChildren<SpriteText>();
		infoBGPlaneColor = blackBackgroundForInfoWindow.transform.renderer.material.color;
		infoWindow.gameObject.SetActiveRecursively(false);

		//zombie medals
		SpriteText medalTxt = ZombieClosed.transform.FindChild("Locked/Medals").GetComponent<SpriteText>();
		ShopItem.ShopPrice zombieNeedShowPrice = ShopInventory.GetItem(ItemBase.ItemName.ZombieLevel1).GetPrice();
		medalTxt.Text = zombieNeedShowPrice.medalPrice.ToString();
	}

	/// <summary>
	/// Caches the TopBarLogic from the object tagged TopBar; Update calls top.GetState every frame,
	/// so that object must exist. Also subscribes the tutorial hand to the static ShowHan action.
	/// </summary>
	private void Awake() {
		if (GameObject.FindGameObjectWithTag("TopBar") != null) {
			top = GameObject.FindGameObjectWithTag("TopBar").GetComponent<TopBarLogic>();
		}

		ShowHan += showBootTutorialHand;
	}

	public GameObject tutorialHand;
	public GameObject ForwardBtn;
	TutorialHand tutorialHandScript;
	public GameObject BlackGround;
	GameObject blackground;
	public GameObject Bootcamplevel;
	public bool isShowTutorHand = false;
	public Vector3 ForwardBtnOriginalPos;
	public Vector3 BootcamplevelOriginalPos;

	/// <summary>
	/// Starts the hand after half a second, and only if a hand prefab is assigned.
	/// </summary>
	void showBootTutorialHand() {
		if (tutorialHand != null) {
			StartCoroutine(WaitToInstantiateTutorialHand(0.5f));
		}
	}

	/// <summary>
	/// Moves the forward button and boot camp level to fixed local positions before the delay;
	/// Resetbtmpos restores the positions stored in the two OriginalPos fields. The tutorialHand
	/// field is replaced by the spawned instance, and the hand is placed at an offset from the
	/// UICamera when one is found.
	/// </summary>
	IEnumerator WaitToInstantiateTutorialHand(float seconds) {
		ForwardBtn.transform.localPosition = new Vector3(104, 807, 2300);
		Bootcamplevel.transform.localPosition = new Vector3(-61, -47, -363);
		yield return new WaitForSeconds(seconds);
		tutorialHand = Instantiate(tutorialHand, Vector3.zero, tutorialHand.transform.rotation) as GameObject;
		blackground = Instantiate(BlackGround, new Vector3(0, 0, 33), Quaternion.identity) as GameObject;

		GameObject uiCamera = GameObject.Find("UICamera");

		if (uiCamera != null) {
			tutorialHand.transform.position = uiCamera.transform.position + new Vector3(50, -20, 5);
		}
		tutorialHandScript = tutorialHand.GetComponent<TutorialHand>();
		tutorialHandScript.ActivateHandOverButtonAnimation(TutorialHand.TutorialHandType.forwardbutton);
	}

	private void Resetbtmpos() {
		ForwardBtn.transform.localPosition = ForwardBtnOriginalPos;
		Bootcamplevel.transform.localPosition = BootcamplevelOriginalPos;
	}

	private TopBarLogic top;

	/// <summary>
	/// Caches components and positions, parks the map with SetToHidden, then decides which start-up
	/// popups to show. The seven-day dialog is shown automatically at most once per
	/// HaveShowSevenday flag. This happens either when campaignProgress is exactly 3 inside the
	/// event window, or on a daily login once progress is past 3. Outside the window the button is
	/// turned off.
	/// </summary>
	private void Start() {
		if (MenuProperties.nextLevel == 0 && MenuProperties.campaignProgress == 0) {
			isShowTutorHand = false;
		}
		topBarLogic = topBar.GetComponent<TopBarLogic>();
		mapSlider = mapSlide.GetComponent<MapSlider>();
		infoWindowPos = infoWindow.position;
		infoWindow.position = infoWindowPos;

		blackPlanePos = blackBackgroundForInfoWindow.position;
		SetToHidden();
		// The hidden position is taken from the shown position; ShowObjects puts the window back
		// here before showing the map.
		infoWindowHiddenPos = infoWindowPos;

		bonusObjectivesText.renderer.enabled = true;
		secondaryObjectivesList.renderer.enabled = true;

		ShowRecommend();

		if(System.DateTime.Now > Sevendaybuy.starttime && System.DateTime.Now < Sevendaybuy.endtime) {//开启时间  关卡有进度
			if (MenuProperties.campaignProgress == 3 && !MenuProperties.HaveShowSevenday) {//由引导进入第4关才弹出
				MenuProperties.HaveShowSevenday = true;
				Instantiate(Resources.Load("EventDlg/Sevendaybuy"));
			}
		} else {
			Sevenbuybuttom.SetActive(false);
		}

		// Sevenbuybuttom.active reflects the SetActive(false) above, so this path needs the event
		// window to be open.
		if (MenuProperties.showEverydayLogin && MenuProperties.campaignProgress > 3 && Sevenbuybuttom.active && !MenuProperties.HaveShowSevenday) {
		
			MenuProperties.HaveShowSevenday = true;
			Instantiate(Resources.Load("EventDlg/Sevendaybuy"));
			MenuProperties.showEverydayLogin = false;
		} else {
			ShowSpecialPresent();
		}
		SpecialPresentManager.Refresh();

		clearSoldier();
		showSoldier();


		//首关免费体力点和资金
		if (MenuProperties.nextLevel == 1 && !MenuProperties.isFirstCPAndMedalPopupShown && LevelEnd.gotoEquip == -1 && LevelEnd.gotoSpecial == -1) {//check if it's mission1 / L1
			StartCoroutine(WaitToShowFirstCPAndMedalPopup(PopupFactory.popupDelay));//show popup
		}

		// The locked bonus panel displays BonusBuyLevelPrice as its medal cost.
		SpriteText bonusmedalTxt = sideBonusClosed.transform.FindChild("Locked/Medals").GetComponent<SpriteText>();
		bonusmedalTxt.Text = BonusBuyLevelPrice.ToString();
	}

	#region OpenLevel
	readonly int[] OpenNeedBullet = new int[] { 4, 2, 5 };
	/// <summary>
	/// Medal price shown on the locked bonus panel.
	/// </summary>
	readonly int BonusBuyLevelPrice = 80;
	#endregion

	/// <summary>
	/// Shows the free command points and medals popup once, then saves so the flag persists.
	/// </summary>
	IEnumerator WaitToShowFirstCPAndMedalPopup(float seconds) {
		yield return new WaitForSeconds(seconds);
		if (MenuProperties.nextLevel == 1 && !MenuProperties.isFirstCPAndMedalPopupShown) {
			MenuProperties.isFirstCPAndMedalPopupShown = true;
			PopupFactory.CreateSingleButton(PopupController.PopupImage.Congratulations, 
				string.Format(TextManager.GetText("POPUP_FREE_HIGH_COMMAND"), GameSettings.CpFirstTimeLogin, GameSettings.MedalFirstTimeLogin), 
				TextManager.GetText("OK"));
			SaveSystem.Save();
		}
	}

	/// <summary>
	/// Adds addAmount to the alpha of every cached renderer with a _Color property and every cached
	/// SpriteText, clamping to 0..1. Null entries (destroyed children) are skipped. For example, at
	/// 60 fps Update passes about 0.067 per frame, so a full fade from 0 to 1 takes about 15
	/// frames.
	/// </summary>
	private void infoWindowSetAlpha(float addAmount) {
		int count = meshRenderers.Length;
		Color color;
		for (int i = 0; i < count; i++) {
			if (meshRenderers[i] != null && meshRenderers[i].material.HasProperty("_Color")) {
				color = meshRenderers[i].material.color;
				color.a = color.a + addAmount;
				if (color.a < 0f)
					color.a = 0f;
				if (color.a > 1f)
					color.a = 1f;
				meshRenderers[i].material.color = color;
			}
		}

		count = texts.Length;
		for (int i = 0; i < count; i++) {
			if (texts[i]) {
				color = texts[i].color;
				color.a = color.a + addAmount;
				if (color.a < 0f)
					color.a = 0f;
				if (color.a > 1f)
					color.a = 1f;
				texts[i].SetColor(color);
			}
		}
	}

	/// <summary>
	/// Handles redirects left by LevelEnd: a value of 0 means go straight on. Each redirect calls
	/// ForwardButton and then sets the flag to 1 so it runs only once. ForwardButton's random
	/// branch needs both flags at -1, so it never fires here.
	/// </summary>
	void ShowStrengthen() {
		if (LevelEnd.gotoSpecial == 0) {
			backBG.transform.gameObject.SetActive(true);
			ForwardButton();
			LevelEnd.gotoSpecial = 1;
		}
		if (LevelEnd.gotoEquip == 0) {
			backBG.transform.gameObject.SetActive(true);
			ForwardButton();
			LevelEnd.gotoEquip = 1;
		}
	}
	
	/// <summary>
	/// Static hook raised by Update to start the boot camp tutorial hand; Awake adds
	/// showBootTutorialHand to it.
	/// </summary>
	public static Action ShowHan;

	/// <summary>
	/// Set after the super weapon offer returns, so the next ForwardButton call skips the offer.
	/// </summary>
	private bool isForward;

	/// <summary>
	/// Runs every frame. It fires the tutorial hand once when the map is showing on a brand new
	/// campaign (nextLevel and campaignProgress both 0), and triggers the deferred Load. It shows
	/// the seven-day button only while the map state is active inside the event window. It keeps
	/// the selected difficulty button in the ACTIVE state and advances any info window fade.
	/// </summary>
	void Update() {
		if (!isShowTutorHand && top.GetState() == TopBarLogic.TopBarState.MapScreen && MenuProperties.nextLevel == 0 && MenuProperties.campaignProgress == 0) {
			ShowHan();
			isShowTutorHand = true;
		}
		if (!isLoaded) {
			Load();
		}
		Sevenbuybuttom.gameObject.SetActive(top.GetState() == TopBarLogic.TopBarState.MapScreen && (System.DateTime.Now > Sevendaybuy.starttime && System.DateTime.Now < Sevendaybuy.endtime));

		ShowStrengthen();

		// Only the index equal to selectedDifficultyLevel (0 to 2) is touched; the Difficulty
		// methods reset the other two buttons to NORMAL.
		for (int i = 0; i < 3; ++i) {
			if (i != selectedDifficultyLevel) {
				continue;
			}

			difficultyButtons[selectedDifficultyLevel].SetControlState(UIButton.CONTROL_STATE.ACTIVE);
		}

		if (fadeAway) {
			float alpha = 4f * Time.deltaTime;
			infoWindowSetAlpha(-alpha);
		}

		if (fadeIn) {
			float alpha = 4f * Time.deltaTime;
			infoWindowSetAlpha(alpha);
		}
	}

	/// <summary>
	/// A tap on the background closes the info window by toggling through OpenInfo.
	/// </summary>
	public void ClickBackround() {
		if (isInfoWindowOpen) {
			OpenInfo();
		}
	}

	/// <summary>
	/// Starts a tween whose completion calls InfoWindowHiddenDone to deactivate the window. The
	/// black plane is reset to its stored position and default colour, then faded to transparent
	/// over the same duration. A fast close takes 0.1 s, a normal one 0.3 s.
	/// </summary>
	void HideInfoWindow(bool fast) {
		float duration = fast? 0.1f : 0.3f;
		iTween.MoveTo(infoWindow.gameObject, iTween.Hash("y", infoWindowPos.y, "easeType", "linear", "time", duration, "oncomplete", "InfoWindowHiddenDone", "oncompletetarget", gameObject));

		fadeAway = true;
		blackBackgroundForInfoWindow.position = blackPlanePos;
		Color defaultColor = infoBGPlaneColor;
		Color transparentColor = defaultColor;
		transparentColor.a = 0f;
		blackBackgroundForInfoWindow.transform.renderer.material.color = defaultColor;
		iTween.ColorTo(blackBackgroundForInfoWindow.gameObject, iTween.Hash("color", transparentColor, "time", duration, "easeType", "linear"));
		// Fixed depth for the black plane while its fade runs.
		blackBackgroundForInfoWindow.position = new Vector3(0, 0, 326.1f);
	}

	public void InfoWindowHiddenDone() {
		infoWindow.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Activates the window and scales it from 0.5 to full size without regard to time scale. It
	/// first drops every element to alpha 0 so the Update fade-in starts from transparent, and
	/// fades the black plane from transparent to its default colour. When the scale tween ends it
	/// calls OnInfoWindowOpen.
	/// </summary>
	private void ShowInfoWindow(bool fast) {
		float duration = fast? 0.2f : 0.3f;
		infoWindow.gameObject.SetActiveRecursively(true);

		float defaultScale =0.5f;
		infoWindow.localScale = new Vector3(defaultScale, defaultScale, 1);
		infoWindow.position = infoWindowPos;
        iTween.ScaleTo(infoWindow.gameObject, iTween.Hash("scale", Vector3.one, "easeType", "linear", "time", duration, "ignoretimescale", true, "oncomplete", "OnInfoWindowOpen", "oncompletetarget", transform.gameObject));

		fadeIn = true;
		fadeAway = false;
		infoWindowSetAlpha(-1f);
		
		Color transparentColor = infoBGPlaneColor;
		transparentColor.a = 0f;
		blackBackgroundForInfoWindow.transform.renderer.material.color = transparentColor;
		iTween.ColorTo(blackBackgroundForInfoWindow.gameObject, iTween.Hash("color", infoBGPlaneColor, "time", duration, "easeType", "linear"));
		blackBackgroundForInfoWindow.position = new Vector3(0, 0, 326.1f);
	}

	public void OnInfoWindowOpen() {
		isInfoWindowOpen = true;
		fadeIn = false;
	}

	/// <summary>
	/// Toggles the info window, but only once a mission has been selected through
	/// SetCurrentMission. isInfoWindowOpen becomes true only when the opening tween finishes, so a
	/// second tap during opening starts another open.
	/// </summary>
	public void OpenInfo() {
		if (!isLevelSelected) {
			return;
		}

		if (!isInfoWindowOpen) {
			ShowInfoWindow(false);
		} else {
			HideInfoWindow(false);
			isInfoWindowOpen = false;
		}
	}

	/// <summary>
	/// Joins the localized primary objective texts, each followed by a newline, and writes the
	/// result to both primary labels. For example, keys A and B give "A-text\nB-text\n". It also
	/// fills the zombie panel with the mission briefing.
	/// </summary>
	private void HandlePrimaryObjectives(int mission) {
		string primaryObjectives = string.Empty;
		string[] missionStrs = PrimaryMissions.GetLevelPrimaryMissionTexts(mission);
		for (int i = 0; i < missionStrs.Length; i++) {
			primaryObjectives += TextManager.GetText(missionStrs[i]);
			primaryObjectives += "\n";
		}
		PrimaryObjectiveBody.Text = primaryObjectives;
		primaryObjectivesList.GetComponent<SpriteText>().Text = primaryObjectives;
		ZombieMissionDesc.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + mission + "_BRIEFING");
	}

	/// <summary>
	/// A single NONE entry means the mission has no secondary objectives: all four secondary labels
	/// are hidden and set to an empty string. Otherwise the labels are shown and filled the same
	/// way as the primary list.
	/// </summary>
	private void HandleSecondaryObjectives(int mission) {
		string secondaryObjectives = string.Empty;
		SecondaryMissions.SecondaryLevelEndModes[] modes = SecondaryMissions.GetLevelSecondaryMissions(mission);
		if (modes.Length == 1 && modes[0] == SecondaryMissions.SecondaryLevelEndModes.NONE) {
			SecondaryObjectiveTitle.renderer.enabled = false;
			SecondaryObjectiveBody.renderer.enabled = false;
			bonusObjectivesText.renderer.enabled = false;
			secondaryObjectivesList.renderer.enabled = false;
		} else {
			SecondaryObjectiveTitle.renderer.enabled = true;
			SecondaryObjectiveBody.renderer.enabled = true;
			bonusObjectivesText.renderer.enabled = true;
			secondaryObjectivesList.renderer.enabled = true;
			string[] missionStrs = SecondaryMissions.GetLevelSecondaryMissionTexts(mission);
			for (int i = 0; i < missionStrs.Length; i++) {
				secondaryObjectives += TextManager.GetText(missionStrs[i]);
				secondaryObjectives += "\n";
			}
		}

		secondaryObjectivesList.GetComponent<SpriteText>().Text = secondaryObjectives;
		SecondaryObjectiveBody.Text = secondaryObjectives;
	}

	/// <summary>
	/// Refreshes the side panel and lock state for currentMission before writing texts. Level 0 is
	/// the boot camp tutorial, which has no difficulty section and no lock. For other levels the
	/// difficulty section is shown only for non-bonus missions that are not multiples of 8.
	/// </summary>
	void ChangeLevel(int level) {

		CheckZombieUI();
		CheckMissionLock();
		// Stores the chosen mission globally so later screens and
		// SelectCorrectMapPageViaLevelNumber see it.
		MenuProperties.nextLevel = currentMission;
		if (level == 0) {
			
			ZalrizoStuff.DeactivateOffers();
			MenuProperties.isNextMissionTutorial = true;

			missionName.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
			missionDescriptionText.GetComponent<SpriteText>().Text = TextManager.GetText("TUTORIAL").ToUpper();
			missionObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
			missionDescriptionText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_BRIEFING").ToUpper();
			primaryObjectivesList.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_SCREEN_TUTORIAL_COMPLETE").ToUpper();
			bonusObjectivesText.renderer.enabled = false;
			secondaryObjectivesList.renderer.enabled = false;
			CheckZombieUI();
			DifficultySection.SetActiveRecursively(false);

			missionLock.SetActive(false);
		} else {
			if (currentLevelType == LevelType.BonusMode) {
				DifficultySection.SetActiveRecursively(false);
			} else {
				if (currentMission % 8 != 0) {
					DifficultySection.SetActiveRecursively(true);
				} else {
					if (currentLevelType == LevelType.PVPMode) {
						Debug.LogError("PVP模式");
					}
				}
			}

			MenuProperties.isNextMissionTutorial = false;
			MenuProperties.nextLevelStr = "Level" + currentMission;

			// The number shown is the position within the world: mission 11 reads "3. TITLE" and a
			// zombie mission such as 16 reads "0. TITLE".
			missionName.GetComponent<SpriteText>().Text = (currentMission % 8) + ". " +  TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
			ZombieMissionName.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
			BonusMissionName.Text = TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
			missionObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_TITLE").ToUpper();
			missionDescriptionText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + level + "_BRIEFING").ToUpper();

			HandlePrimaryObjectives(level);
			HandleSecondaryObjectives(level);


			//Zombie hiscore
			ZombieHiscore.Text = string.Empty + Functions.GetSpaceToCPAmount(ZombieScore.GetHighScore().ToString());
		}
	}

	/// <summary>
	/// Ignored while the info window is fully open, so the details cannot change under it. The mode
	/// is written both globally and locally because ForwardButton and CheckZombieUI read the global
	/// copy. Selecting any mission enables OpenInfo and ForwardButton.
	/// </summary>
	public void SetCurrentMission(int mission, LevelType mode = LevelType.None) {
		if (isInfoWindowOpen) {
			return;
		}

		MenuProperties.currentLevelType = mode;
		currentLevelType = mode;
		currentMission = mission;
		ChangeLevel(currentMission);

		ActivateButtons();
	}

	public int GetCurrentWorld() {
		return currentWorld;
	}

	public int GetCurrentMission() {
		return currentMission;
	}

	/// <summary>
	/// Both Game Center buttons open the same gamecenter: URL.
	/// </summary>
	public void OpenGamecenterZombie() {
		Application.OpenURL("gamecenter:");
	}

	public void OpenGamecenter() {
		Application.OpenURL("gamecenter:");
	}

	/// <summary>
	/// Http（服务器）联网请求
	/// </summary>
	public void RequestResetCount() {
		Debug.LogError("newLevel:    Reset()"+WaitIndicator.Waiting);
		if (WaitIndicator.Waiting) return;

		if (DogTags.GetDogTags() >= BonusLevelManager.bonusLevelData.ResetNeed) {
			AndroidToU3DUIMsgCtrl.OnRecivedata += ResetBounsCountRecivedata;

			#region SDK_NEW
			MM.sendMessage(42, string.Empty);
			#endregion

		} else {
			ShopInventory.setRebuyItem(ItemBase.ItemName.None, this,"RequestResetCount", string.Empty, BonusLevelManager.bonusLevelData.ResetNeed, true);
		}
	}

	/// <summary>
	/// Replies for other message types are ignored; the handler removes itself only on a type 42
	/// reply. The dog tags are deducted with the old ResetNeed before the new values from the reply
	/// are stored.
	/// </summary>
	void ResetBounsCountRecivedata(string data, int type) {
		if (type != 42) return;
		AndroidToU3DUIMsgCtrl.OnRecivedata -= ResetBounsCountRecivedata;

		DogTags.ReduceDogTags(BonusLevelManager.bonusLevelData.ResetNeed);

        // Reply format is "remain|max|resetNeed". While a stored VIP end date (read as DateTime
        // ticks) is not more than a day past, remain and max are both raised by AddMaxUpper. For
        // example, "2|5|10" with AddMaxUpper 3 gives remain 5, max 8, reset cost 10.
        string[] mess = data.Split('|');
        //重置自动增加次数的查询逻辑
        int value = 0;
        if (PlayerPrefs.HasKey("VipEndDate"))
        {
            int day = (new DateTime(MenuProperties.VipEndDate) - DateTime.Now).Days;
            Debug.LogError(day);
            if (day >= 0)
            {
                value = BonusLevelManager.AddMaxUpper;
            }
        }
		BonusLevelManager.bonusLevelData.RemainNum = int.Parse(mess[0]) + value;
		BonusLevelManager.bonusLevelData.MaxNum = int.Parse(mess[1]) + value;
		BonusLevelManager.bonusLevelData.ResetNeed = int.Parse(mess[2]);

        // Displayed remaining count is clamped to 0..9, so remain 12 with max 15 reads "9/15".
        Bonus_Count.Text = TextManager.GetText("BONUS_PlayCount") + " " + Mathf.Clamp(BonusLevelManager.bonusLevelData.RemainNum, 0, 9)
                + "/" + BonusLevelManager.bonusLevelData.MaxNum;

		// Once plays remain again, the forward arrow replaces the reset button.
		if (BonusLevelManager.bonusLevelData.RemainNum > 0) {
			sideBonusOpen.transform.FindChild("ArrowForward").gameObject.SetActive(true);
			sideBonusOpen.transform.FindChild("ResetCountBtn").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Starts the selected mission. For a zombie mission with no pending LevelEnd redirects,
	/// roughly 30% of presses (Random.value above 0.7) show a super weapon offer instead. The
	/// offer's purchase callback re-enters through BuySuperPropCall. isForwardPressed blocks
	/// repeated presses until a branch clears it or ShowObjects resets it. A press before any
	/// mission is selected sets the flag and then returns.
	/// </summary>
	public void ForwardButton() {
		if (currentMission % 8 == 0 &&
            currentMission != 0 &&
            LevelEnd.gotoEquip==-1 &&
            LevelEnd.gotoSpecial==-1 &&
            !isForward &&
            UnityEngine.Random.value > 0.7f&& LevelEnd.gotoZombie==-1) {
			//间隔式弹出超级武器推荐礼包
            Instantiate(Resources.Load("Recommend/SuperPropPrefab"), Vector3.zero, Quaternion.identity);
            MMSDK.BuySDKEvent += BuySuperPropCall;
		}else{

			ChangeSpecialIcon.instance.ShowIcon();
			
			SquadLogic.GetInstance().InitGrooveInfo();
			LevelEnd.gotoZombie = -1;
			if (isForwardPressed) {
				return;
			}

			isForwardPressed = true;
			if (!isLevelSelected) {
				return;
			}

			// Mission 0 loads boot camp directly, skipping the squad screen.
			if (currentMission == 0) {
				MenuProperties.nextMissionIsZombie = false;
				MenuProperties.nextLevelStr = "boot_camp";
				PlayerPurchasedStuff.PutSpecialistToStorage();
				topBarLogic.SetState(TopBarLogic.TopBarState.Loading);
				Transform bootBtn = transform.FindChild("Side/NonLocked/ArrowForward");
				if (bootBtn != null && bootBtn.GetComponent<ButtonAnimations>() != null) {
					bootBtn.GetComponent<ButtonAnimations>().DoNotDestroyBlueGlow();
				}
			} else if (MenuProperties.currentLevelType == LevelType.BonusMode) {//进入bonus关卡
				MenuProperties.nextMissionIsZombie = false;
				if (Application.internetReachability == NetworkReachability.NotReachable) {
					PopupFactory.CreateCustomPopup(PopupController.PopupImage.Basic,
						TextManager.GetText("POPUP_CHECKNET_TITLE"),
						TextManager.GetText("POPUP_CHECKNET_BODY"),
						PopupCall,
						1);
					isForwardPressed = false;
				} else {
					isForwardPressed = false;
					AndroidToU3DUIMsgCtrl.OnRecivedata -= GoBounsRecivedata;
					AndroidToU3DUIMsgCtrl.OnRecivedata += GoBounsRecivedata;

					#region SDK_NEW
					MM.sendMessage(41, string.Empty);
					#endregion

					WaitIndicator.Show(true);
				}
			} else {
				if (MenuProperties.currentLevelType == LevelType.PVPMode) {
					Debug.LogError("PVP模式");
				}
				// Zombie missions go to the squad screen, or straight to loading when
				// ZombieRankActivitisAllHide is set. With that flag off, a missing connection
				// shows a popup whose cancel path in PopupCall loads the mission anyway.
				if (currentMission % 8 == 0 && currentMission != 0) {
					TopBarLogic.TopBarState gotoState = TopBarLogic.TopBarState.SquadScreen;
					if (GameSettings.ZombieRankActivitisAllHide) {
						gotoState = TopBarLogic.TopBarState.Loading;
					} else {
						if (Application.internetReachability == NetworkReachability.NotReachable) {
							PopupFactory.CreateCustomPopup(PopupController.PopupImage.Basic,
								TextManager.GetText("POPUP_CHECKNET_TITLE"),
								TextManager.GetText("POPUP_CHECKNET_BODY"),
								PopupCall,
								1);
							isForwardPressed = false;
							return;
						}
					}
					isForwardPressed = false;
					MenuProperties.nextMissionIsZombie = true;

					PlayerPurchasedStuff.PutSpecialistToStorage();
					ResetToHiddenState();
					topBarLogic.SetState(gotoState);
					if (MM.useTalkingdata()) {
						// Analytics label uses the world number: mission 16 logs 2.
						TDGAMission.OnBegin(TextManager.GetText("STATISTICS_ZOMBIE") + currentMission / 8);
					}
				} else {
					ResetToHiddenState();
					MenuProperties.nextMissionIsZombie = false;
					topBarLogic.SetState(TopBarLogic.TopBarState.SquadScreen);
					if (currentMission != 0) {
						// Difficulty index 0..2 is passed as 1..3 and remembered for the next map
						// visit.
						LevelStatics.SetLevelStars(selectedDifficultyLevel + 1);
						MenuProperties.lastDifficultSelection = selectedDifficultyLevel;
					}
					clearSoldier();
				}
			}
		}
	}
	/// <summary>
	/// Runs once when the super weapon offer reports back, whatever the result. It unsubscribes and
	/// retries ForwardButton with isForward set, so the offer branch cannot fire again.
	/// </summary>
	void BuySuperPropCall(PopupResult res, string itemId) {
       isForward = true;
       MMSDK.BuySDKEvent -= BuySuperPropCall;
       ForwardButton();
	}


	/// <summary>
	/// OK opens the device network settings. Any other result lets a zombie mission load without
	/// the squad screen; a bonus mission only logs, because it needs the server.
	/// </summary>
	void PopupCall(PopupResult result) {
		if (result == PopupResult.OK) {
			MM.OpenNetSet();
		} else {
			if (currentMission % 8 == 0 && currentMission != 0) {
				MenuProperties.nextMissionIsZombie = true;

				PlayerPurchasedStuff.PutSpecialistToStorage();
				ResetToHiddenState();
				topBarLogic.SetState(TopBarLogic.TopBarState.Loading);
				if (MM.useTalkingdata()) {
					TDGAMission.OnBegin(TextManager.GetText("STATISTICS_ZOMBIE") + (currentMission / 8));
				}
			} else if (MenuProperties.currentLevelType == LevelType.BonusMode) {
				Debug.LogError("联网才能进行活动关卡！");
			}
		}
	}

	/// <summary>
	/// Replies for other types are ignored. A non-empty reply means plays remain: the handler is
	/// removed, loading starts and one play is deducted locally. An empty reply keeps the handler
	/// subscribed and only clears isForwardPressed so the button works again.
	/// </summary>
	void GoBounsRecivedata(string data, int type) {
		if (type != 41) return;

		WaitIndicator.Close();

		if (!string.IsNullOrEmpty(data)) {//是否有剩余次数

			AndroidToU3DUIMsgCtrl.OnRecivedata -= GoBounsRecivedata;

			PlayerPurchasedStuff.PutSpecialistToStorage();
			ResetToHiddenState();
			topBarLogic.SetState(TopBarLogic.TopBarState.Loading);
			//进入bonus关卡时减一次
			BonusLevelManager.bonusLevelData.RemainNum--;

		} else {
			isForwardPressed = false;
		}
	}

	/// <summary>
	/// Closes the info window quickly if it is open, snaps the side panel to its stored position,
	/// then tweens it 100 units right while the whole map slides to hidePosition after a 0.23 s
	/// delay. The zombie panel's parent follows at 200 units further in z.
	/// </summary>
	void HideObjects() {
		if (isInfoWindowOpen) {
			HideInfoWindow(true);
			isInfoWindowOpen = false;
		}
		Vector3 oriPos = orginalSlidePos;
		DefaultSide.transform.localPosition = oriPos;
		oriPos.x += 100;


		iTween.MoveTo(transform.gameObject, iTween.Hash("position", hidePosition, "delay", 0.23f, "time", hideDuration, "easeType", iTween.EaseType.linear));
		iTween.MoveTo(DefaultSide, iTween.Hash("position", oriPos, "time", 0.2f, "easeType", "linear"));
		iTween.MoveTo(ZombieClosed.transform.parent.gameObject, iTween.Hash("position", oriPos + new Vector3(0, 0, 200), "time", 0.2f, "easeType", iTween.EaseType.linear));
	}

	/// <summary>
	/// Reverse of HideObjects. The side panel starts 100 units right and slides back after the map
	/// arrives (0.03 s later). The map tween's completion calls DisableMainMenu. With fast, both
	/// tweens run with zero time and no delay. It also re-enables the forward button and reselects
	/// the map page for MenuProperties.nextLevel.
	/// </summary>
	void ShowObjects(bool fast) {
		infoWindow.position = infoWindowHiddenPos;
		if (orginalSlidePos == Vector3.zero) {
			orginalSlidePos = DefaultSide.transform.localPosition;
		}
		Vector3 oriPos = orginalSlidePos;
		oriPos.x += 100;
		DefaultSide.transform.localPosition = oriPos;
		oriPos.x -= 100;
		float time = (fast)? 0f: showDuration;
		
		iTween.MoveTo(transform.gameObject, iTween.Hash("position", new Vector3(0, 0, hidePosition.z), "time", time, "easeType", iTween.EaseType.linear,
			"oncomplete", "DisableMainMenu", "oncompletetarget", gameObject));

		float speed = 0.2f;
		float delay = time + 0.03f;
		if (fast) {
			delay = 0f;
		}
		iTween.MoveTo(DefaultSide, iTween.Hash("position", oriPos, "time", speed, "delay", delay, "easeType", iTween.EaseType.linear, "isLocal", true));
		iTween.MoveTo(ZombieClosed.transform.parent.gameObject, iTween.Hash("position", oriPos + new Vector3(0, 0, 200), "time", speed, "delay", delay, "easeType", iTween.EaseType.linear));

		Camera cam = CameraSelector.GetPerspective();
		
		isForwardPressed = false;
		
		SelectCorrectMapPageViaLevelNumber();
	}

	/// <summary>
	/// Deactivates the main menu once the map has finished sliding in, through the top bar's
	/// reference to it.
	/// </summary>
	public void DisableMainMenu() {
		topBarLogic.mainScreenLogic.transform.gameObject.SetActiveRecursively(false);
	}

	public void SetToHidden() {
		transform.position = hidePosition;
	}

	public void ResetToHiddenState() {
		HideObjects();
	}

	/// <summary>
	/// Turns off the 3D camera object before showing the map. The soldier is rebuilt only on the
	/// animated path.
	/// </summary>
	public void ShowMap(bool fast) {
		Debug.Log("MapScreenLogic.ShowMap(bool fast::" + fast);
		camera3D.gameObject.SetActiveRecursively(false);
		ShowObjects(fast);
		if (!fast) {
			clearSoldier();
			showSoldier();
		}
	}

	private void ActivateButtons() {
		isLevelSelected = true;
	}

	/// <summary>
	/// Jumps to the page two before the new chapter number, then after 1.2 s animates one page
	/// right. For example, chapterChange 3 jumps to slide 1 and moves to slide 2. The value is
	/// cleared first so the jump happens once.
	/// </summary>
	private IEnumerator ChapterChangeSlide() {
		int newChapter = MenuProperties.chapterChange;
		MenuProperties.chapterChange = 0;
		mapSlide.GetComponent<MapSlider>().ChangeSlideForce(newChapter-2);
		yield return new WaitForSeconds(1.2f);
		mapSlide.GetComponent<MapSlider>().ChangeSlideToRight();
	}
	/// <summary>
	/// Maps nextLevel to a map page: 1-8 and 0 use page 0, 9-16 page 1, 17-24 page 2, 25-32 page 3,
	/// and anything above 32 (bonus missions such as 33) goes back to page 0.
	/// </summary>
	private void SelectCorrectMapPageViaLevelNumber() {
		Debug.Log("MenuProperties.chapterChange="+MenuProperties.chapterChange+";  MenuProperties.nextLevel="+MenuProperties.nextLevel);
		if (MenuProperties.chapterChange > 0) {
			StartCoroutine(ChapterChangeSlide());
		} else if (MenuProperties.nextLevel > 32) {
			mapSlide.GetComponent<MapSlider>().ChangeSlideForce(0);
		} else if (MenuProperties.nextLevel > 24) {
			mapSlide.GetComponent<MapSlider>().ChangeSlideForce(3);
		} else if (MenuProperties.nextLevel > 16) {
			mapSlide.GetComponent<MapSlider>().ChangeSlideForce(2);
		} else if (MenuProperties.nextLevel > 8) {
			mapSlide.GetComponent<MapSlider>().ChangeSlideForce(1);
		} else {
			mapSlide.GetComponent<MapSlider>().ChangeSlideForce(0);
		}
	}

	/// <summary>
	/// Each Difficulty method stores its index and resets the other two buttons to NORMAL; Update
	/// sets the chosen one ACTIVE.
	/// </summary>
	private void Difficulty1() {
		LogDifficultySettingToFlurry();
		selectedDifficultyLevel = 0;
		difficultyButtons[1].SetControlState(UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[2].SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}

	private void Difficulty2() {
		LogDifficultySettingToFlurry();
		selectedDifficultyLevel = 1;
		difficultyButtons[0].SetControlState(UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[2].SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}

	private void Difficulty3() {
		LogDifficultySettingToFlurry();
		selectedDifficultyLevel = 2;
		difficultyButtons[0].SetControlState(UIButton.CONTROL_STATE.NORMAL);
		difficultyButtons[1].SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}


	/// <summary>
	/// Sends the analytics event only for the very first difficulty tap, tagged with the current
	/// level.
	/// </summary>
	private void LogDifficultySettingToFlurry() {
		if (MenuProperties.isFirstTimeDifficultySelection == false) {
			MenuProperties.isFirstTimeDifficultySelection = true;
			Dictionary<string, string> nevigationEvent = new Dictionary<string, string>();
			nevigationEvent.Add("FIRST_TIME_PRESSED", "Level_" + MenuProperties.nextLevel);

			FlurryAgent.LogEventWithParameters("Difficulty_Setting", nevigationEvent);
		}
	}

	/// <summary>
	/// Callback for a page change. It resets all four page indicators, enlarges the current one and
	/// titles the world. It then works out which mission of world currentWorld to select and
	/// whether the world is locked. The level starts as campaign progress within a world (progress
	/// mod 8) plus currentWorld * 8.
	/// </summary>
	public void SlideChanged(int slide, int lastSlide) {
		currentWorld = slide;
		if (lastSlide != slide || firstTimePageIndicator) {
			if (MenuProperties.campaignProgress == 0) {
				MenuProperties.nextLevel = 0;
			}
			firstTimePageIndicator = false;
			for (int i = 0; i < 4; ++i) {
				pageIndicator[i].transform.localScale = Vector3.zero;
				iTween.ScaleTo(pageIndicator[i], iTween.Hash("x", 0f, "y", 0f, "time", 0.3f, "easeType", iTween.EaseType.easeOutCubic));
			}

			worldName.Text = "[" + TextManager.GetText("OPRATION_NAME_" + (slide+1)) + "]";

			iTween.ScaleTo(pageIndicator[slide], iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easeType", iTween.EaseType.easeOutCubic));

			int level = (MenuProperties.campaignProgress - MenuProperties.campaignProgress / 8 * 8) + currentWorld * 8;
			Debug.Log("MapScreenLogic.SlideChanged(): nextLevel: "+MenuProperties.nextLevel +
			          ",slide:"+slide + " lastSlide:"+lastSlide + " campProg: "+ MenuProperties.campaignProgress+" level: "+level + " world: "+currentWorld);
			// If nextLevel lies in a later world and is already reached, the world's seventh slot
			// is chosen (world 1 gives 15). If nextLevel is in this world, it is kept: nextLevel
			// 10 on world 1 stays 10.
			if((MenuProperties.nextLevel-1)/8 > currentWorld){
				if(MenuProperties.nextLevel <= MenuProperties.campaignProgress)
					level = currentWorld*8 + 7;
			} else if(MenuProperties.nextLevel/8==currentWorld) {
				level = MenuProperties.nextLevel - MenuProperties.nextLevel/ 8 * 8  + currentWorld * 8;
			}

			// A pending zombie mission selects this world's zombie slot: world 1 gives 16.
			if(MenuProperties.nextLevel % 8 == 0 && MenuProperties.nextLevel != 0){
				level = currentWorld * 8 + 8;
			}

			//check if world locked
			if(MenuProperties.campaignProgress <= currentWorld *8 && level!=0) {
				level = 1;
				ZombieClosed.transform.parent.gameObject.SetActiveRecursively(false);
				DefaultSide.SetActiveRecursively(true);
				sideBonus.gameObject.SetActiveRecursively(false);

				missionName.GetComponent<SpriteText>().Text = TextManager.GetText("SPECIALIST_LOCKED");
				DifficultySection.SetActiveRecursively(false);
				NonLockedSection.SetActiveRecursively(false);
				missionLock.SetActive(false);
				missionObjectiveTitle.Text = TextManager.GetText("WORLD_LOCKED");
			} else {
				missionObjectiveTitle.Text = TextManager.GetText("MAIN_OBJECTIVES");
				
				SetCurrentMission(level, LevelType.None);
			}


		}
	}

	///bonus关的解锁
	void BonusBuyLevelOpen() {
		Instantiate(Resources.Load("Recommend/BonusUnlockPrefab"), Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// zombie关的解锁
	/// </summary>
	void ZombieBuyLevelOpen() {
		Instantiate(Resources.Load("Recommend/ZombieUnlockPrefab"), Vector3.zero, Quaternion.identity);
	}


	/// <summary>
	/// Hides both special side panels, then enables exactly one side layout: zombie for a nonzero
	/// multiple of 8 outside bonus mode, the bonus panel in bonus mode, the bonus root with its
	/// bonus half hidden in PVP mode, or the default panel otherwise. It reads
	/// MenuProperties.currentLevelType, so SetCurrentMission must store the mode before ChangeLevel
	/// calls this.
	/// </summary>
	public void CheckZombieUI() {
		ZombieClosed.transform.parent.gameObject.SetActiveRecursively(false);
		sideBonus.gameObject.SetActiveRecursively(false);
		if (currentMission % 8 == 0 && currentMission != 0 && MenuProperties.currentLevelType != LevelType.BonusMode) {
			//zombie解锁面板
			ZombieClosed.transform.parent.gameObject.SetActiveRecursively(true);
			ZombieOpen.SetActiveRecursively(false);
			ZombieClosed.SetActiveRecursively(false);
			DefaultSide.SetActiveRecursively(false);

            if (IsZombieLevelOpen(GetCurrentWorld()))
            {
                ZombieOpen.SetActiveRecursively(true);
            }
            else
            {//zombie解锁界面  locked
                ZombieClosed.SetActiveRecursively(true);
                int needNum = GetZombieBulletCount(GetCurrentWorld());
                // Locked zombie panel shows stars earned in this world against the requirement,
                // e.g. "9/14".
                ZombieClosed.transform.FindChild("BulletsNeeded").GetComponent<SpriteText>().Text = GetBulletAmountInWorld(GetCurrentWorld()) + "/" + needNum;
                ZombieClosed.transform.FindChild("BuyThisLevel").gameObject.SetActive(false);
            }
            // Score slot is the world number: mission 16 uses slot 2.
            ZombieScore.SetSlot(currentMission / 8);
		} else if (MenuProperties.currentLevelType == LevelType.BonusMode) {

			sideBonus.gameObject.SetActiveRecursively(true);
			sideBonus.FindChild("PVPPanel").gameObject.SetActive(false);
			// Bonus missions 33, 34 and 35 each show one vehicle icon.
			Bonus_TankIcon.SetActive(currentMission == 33);
			Bonus_PlaneIcon.SetActive(currentMission == 34);
			Bonus_BoatIcon.SetActive(currentMission == 35);
			Bonus_Depict.Text = TextManager.GetText("LEVEL_" + currentMission + "_BRIEFING");
			Bonus_Count.Text = TextManager.GetText("BONUS_PlayCount") + " " + Mathf.Clamp(BonusLevelManager.bonusLevelData.RemainNum, 0, 9)
				+ "/" + BonusLevelManager.bonusLevelData.MaxNum;
			Bonus_RestNeed.Text = BonusLevelManager.bonusLevelData.ResetNeed.ToString();

			// A fixed prefix is removed from depictShow for the date label; the full text is still
			// used on the Closed panel.
			string tempDepict = BonusLevelManager.bonusLevelData.depictShow.Replace("开启时间 ", string.Empty);
			Bonus_ShowDate.Text = tempDepict;

			sideBonusOpen.SetActiveRecursively(false);
			sideBonusClosed.SetActiveRecursively(false);
			DefaultSide.SetActiveRecursively(false);

			GameObject locked = sideBonus.FindChild("Closed").gameObject;
			if (locked) locked.SetActive(false);

			Debug.Log(GetBulletAmountInWorld(currentWorld) + ">=" + BonusLevelManager.bonusLevelData.UnlockCondition);
			// Order matters: a bonus event that is initialised with Currentlevel 0 shows the
			// Closed notice even if enough stars are earned. Otherwise the mission opens with
			// enough stars in currentWorld or after purchase (a PlayerPrefs key). With no plays
			// left, the reset button replaces the forward arrow.
			if (BonusLevelManager.bonusLevelData.isInit &&
				BonusLevelManager.bonusLevelData.Currentlevel == 0) {
				if (locked) {
					locked.SetActive(true);
					locked.transform.FindChild("Text").GetComponent<SpriteText>().Text = BonusLevelManager.bonusLevelData.depictShow;
				}
				BonusMissionName.gameObject.SetActive(false);
			} else if (GetBulletAmountInWorld(currentWorld) >= BonusLevelManager.bonusLevelData.UnlockCondition || PlayerPrefs.HasKey("BonusBuyLevelOpen_")) {
				sideBonusOpen.SetActiveRecursively(true);
				if (BonusLevelManager.bonusLevelData.RemainNum <= 0) {
					sideBonusOpen.transform.FindChild("ArrowForward").gameObject.SetActive(false);
					sideBonusOpen.transform.FindChild("ResetCountBtn").gameObject.SetActive(true);
				} else {
					sideBonusOpen.transform.FindChild("ArrowForward").gameObject.SetActive(true);
					sideBonusOpen.transform.FindChild("ResetCountBtn").gameObject.SetActive(false);
				}
			} else {
				sideBonusClosed.SetActiveRecursively(true);
				int needNum = BonusLevelManager.bonusLevelData.UnlockCondition;
				sideBonus.FindChild("Locked/BulletsNeeded").GetComponent<SpriteText>().Text =
					GetBulletAmountInWorld(GetCurrentWorld()) + "/" + needNum;
			}
			ZombieScore.SetSlot(currentMission / 8);


		} else if (MenuProperties.currentLevelType == LevelType.PVPMode) {
			Debug.LogError("PVP模式");
			sideBonus.gameObject.SetActiveRecursively(true);
			sideBonus.FindChild("BonusPanel").gameObject.SetActive(false);
			DefaultSide.SetActiveRecursively(false);
		} else {
			DefaultSide.SetActiveRecursively(true);
		}

	}

	/// <summary>
	/// Sums GetLevelStars over the eight missions of a world: world 1 covers missions 8 to 15.
	/// </summary>
	private int GetBulletAmountInWorld(int world) {
		int startLevel = world * 8;
		int result = 0;
		for (int i = startLevel; i < startLevel + 8; ++i) {
			result += MenuProperties.GetLevelStars(i);
		}

		return result;
	}

	/// <summary>
	/// Requirement comes from the PlayerPrefs string "ZombieUnlockBulletData", indexed by world.
	/// With the built-in default "12|14|16|18", world 2 needs 16. The switch fallback (8, 11, 14,
	/// 18) applies only when the stored string does not split into exactly four parts, and returns
	/// 99 for worlds outside 0-3.
	/// </summary>
	private int GetZombieBulletCount(int world) {
		int needNum = 99;

		string bulletDatas = PlayerPrefs.GetString("ZombieUnlockBulletData", "12|14|16|18");
		if (!string.IsNullOrEmpty(bulletDatas)) {
			string[] bulletData = bulletDatas.Split('|');
			if (bulletData.Length == 4) {
				return int.Parse(bulletData[world]);
			}
		}

        switch(world) {
        case 0:
            needNum = 8;
            break;
        case 1:
            needNum = 11;
            break;
        case 2:
            needNum = 14;
            break;
        case 3:
            needNum = 18;
            break;

        }
		return needNum;
	}
	
	/// <summary>
	/// A zombie mission is open if the player owns the general ZombieUnlock item, has enough stars
	/// in that world, or owns the world's own ZombieLevel item (worlds 0-3).
	/// </summary>
	public bool IsZombieLevelOpen(int world) {
		int needNum = GetZombieBulletCount(world);
			if (PlayerInventory.GetAmount(ItemBase.ItemName.ZombieUnlock) > 0) {
				return true;
			} else if (GetBulletAmountInWorld(world) >= needNum) {
				return true;
			} else {
			switch (world) {
			case 0:
				if (PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel1) > 0) {
					return true;
				}
				break;
			case 1:
				if (PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel2) > 0) {
					return true;
				}
				break;
			case 2:
				if (PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel3) > 0) {
					return true;
				}
				break;
			case 3:
				if (PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel4) > 0) {
					return true;
				}
				break;
			}
		}

		return false;
	}

	/// <summary>
	/// After enough failed missions beyond level 2, with no LevelEnd redirect pending, opens the
	/// value pack offer and restarts the fail count.
	/// </summary>
	void ShowRecommend() {
		if (MenuProperties.MissionFailCount >= MenuProperties.FailCountToShowRecommend && MenuProperties.nextLevel > 2 && LevelEnd.gotoEquip == -1 && LevelEnd.gotoSpecial == -1) {
			Instantiate(Resources.Load("Recommend/ValuePrefab"), Vector3.zero, Quaternion.identity);
			MenuProperties.MissionFailCount = 0;
		}
	}

	/// <summary>
	/// If the present is already owned, only refreshes SpecialPresentManager instead of opening the
	/// offer.
	/// </summary>
	public void SpecialPresent() {
		if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.SpecialPresent)) {
			SpecialPresentManager.Refresh();
			return;
		}
		Instantiate(Resources.Load("Recommend/SpecialPresentPrefab"), Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// Each pack button opens its prefab only while no RecommendLogic instance exists, so offers do
	/// not stack.
	/// </summary>
	public void RookiePackButton() {
		if (RecommendLogic.Instance == null) {
			Instantiate(Resources.Load("Recommend/RookiePrefab"), Vector3.zero, Quaternion.identity);
		}
	}

	public void ValuePackButton() {
		if (RecommendLogic.Instance == null) {
			Instantiate(Resources.Load("Recommend/ValuePrefab"), Vector3.zero, Quaternion.identity);
		}
	}

	public void FuliPackButton() {
		if (RecommendLogic.Instance == null) {
			Instantiate(Resources.Load("Recommend/FuliPrefab"), Vector3.zero, Quaternion.identity);
		}
	}

	public void SupportPackButton() {
		if (RecommendLogic.Instance == null) {
			Instantiate(Resources.Load("Recommend/SupportPackPrefab"), Vector3.zero, Quaternion.identity);
		}
	}

	/// <summary>
	/// Shows at most one offer per Start. The welfare pack comes first, while its daily counter is
	/// 0; the counter then goes up, so the branch is skipped until something else resets it.
	/// Otherwise the special present offer is shown after at least one won mission, and its flag is
	/// cleared. Both paths save.
	/// </summary>
	private void ShowSpecialPresent() {
		if (MenuProperties.bShowFuli && !PlayerInventory.DoesPlayerHave(ItemBase.ItemName.FuliPack) && MenuProperties.showFuliEveryday == 0) {
			FuliPackButton();
			MenuProperties.showFuliEveryday++;
			SaveSystem.Save();
		} else if (MenuProperties.showSpecialPresent && !PlayerInventory.DoesPlayerHave(ItemBase.ItemName.SpecialPresent)
			&& MenuProperties.MissionSucCount > 0) {
				Instantiate(Resources.Load("Recommend/SpecialPresentPrefab"), Vector3.zero, Quaternion.identity);
				MenuProperties.showSpecialPresent = false;
				SaveSystem.Save();
		}
	}

	public void VIPBtn() {
		if (RecommendLogic.Instance == null) {
			Instantiate(Resources.Load("Recommend/VIPPrefab"), Vector3.zero, Quaternion.identity);
		}
	}

	/// <summary>
	/// Shows the lock overlay with "earned/needed" when this world's stars fall short of
	/// getMissionUnlockBullet; otherwise shows the normal panel.
	/// </summary>
	void CheckMissionLock() {
		if (GetBulletAmountInWorld(currentWorld) < getMissionUnlockBullet(currentMission)) {
			missionLock.SetActive(true);
			missionNormal.SetActive(false);
			missionLock.transform.FindChild("BulletsNeeded").GetComponent<SpriteText>().Text = GetBulletAmountInWorld(GetCurrentWorld()) + "/" + getMissionUnlockBullet(currentMission);
		} else {
			missionLock.SetActive(false);
			missionNormal.SetActive(true);
		}
	}
	
	/// <summary>
	/// Only the seventh mission slot of a world requires stars, 7 plus currentWorld. For example,
	/// mission 15 on world 1 needs 8 stars; every other mission needs 0.
	/// </summary>
	public int getMissionUnlockBullet(int lv) {
		if (lv % 8 == 7) {
			return (7 + currentWorld);
		} else {
			return 0;
		}
	}

	GameObject Soldier_TS;
	Vector3 SoldierTsOrgPos;
	Vector3 SoldierTsOrgScale;

	/// <summary>
	/// Spawns the rookie soldier under soldiersPosition, turned around and scaled by 10, and
	/// records its local position and scale for SoldierTsAnimetion. If the player owns the item at
	/// the fixed offset derived from TsUniform_InMap, the map uniform is reset first. The uniform
	/// path is zero-padded below 10: id 3 gives "Uniforms/uniform_03", and -1 is treated as 0.
	/// </summary>
	void showSoldier() {

		if (soldiersPosition != null) {
			Soldier_TS = Instantiate(Resources.Load("SoldierPrefabs/Soldier_Rookie", typeof(GameObject)), soldiersPosition.position, Quaternion.identity) as GameObject;

			Soldier_TS.transform.parent = soldiersPosition;
			Soldier_TS.transform.Rotate(new Vector3(0, 180, 0.06f));
			Soldier_TS.transform.localScale = new Vector3(10, 10, 10);

			int soldiespositionlayer = soldiersPosition.gameObject.layer;

			SoldierTsOrgPos = Soldier_TS.transform.localPosition;
			SoldierTsOrgScale = Soldier_TS.transform.localScale;

			ItemBase.ItemName uniformitem = (ItemBase.ItemName)(19 + MenuProperties.TsUniform_InMap - 1);
			if (PlayerInventory.DoesPlayerHave(uniformitem)) {
				MenuProperties.ResetUniformTS();
			}

			int uniformId = MenuProperties.TsUniform_InMap;
			if (uniformId == -1) {
				uniformId = 0;
			}
			string uniformDevP = "Uniforms/uniform_";
			if (uniformId < 10) {
				uniformDevP = uniformDevP + "0";
			}
			uniformDevP = uniformDevP + uniformId.ToString();
			Soldier_TS.GetComponent<CharacterSoldier>().setUniform(uniformDevP, true);

			// Every child gets the anchor's layer so it draws with the same camera as
			// soldiersPosition.
			foreach (Transform t in Soldier_TS.GetComponentsInChildren<Transform>()) {
				t.gameObject.layer = soldiespositionlayer;
			}
			// Random animation speed between 0.4 and 1 per clip.
			foreach (AnimationState item in Soldier_TS.transform.animation) {
				item.speed = UnityEngine.Random.Range(0.4f, 1f);
			}

			SoldierTsButton.SetActive(true);
		}

		// The button's first child marks the free first tap; it stays visible until
		// ClickSoldierCount leaves 0.
		if (SoldierTsButton != null) {
			if (MenuProperties.ClickSoldierCount == 0) {
				SoldierTsButton.transform.GetChild(0).gameObject.SetActive(true);
			} else {
				SoldierTsButton.transform.GetChild(0).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Destroys the spawned soldier and hides its button; showSoldier is always called after this
	/// to rebuild it.
	/// </summary>
	void clearSoldier() {
		if (Soldier_TS != null) {
			Destroy(Soldier_TS);
			SoldierTsButton.SetActive(false);
		}
	}

	/// <summary>
	/// The first tap ever grants GameSettings.DailyLogin command points. Every tap opens the
	/// uniform screen and increases the saved click count.
	/// </summary>
	public void onClickSoldier() {
		if (MenuProperties.ClickSoldierCount == 0) {
			CommandPoints.AddCommandPoints(GameSettings.DailyLogin);
			SoldierTsButton.transform.GetChild(0).gameObject.SetActive(false);
		}
		SoldierTsAnimetion(true);
		MenuProperties.ClickSoldierCount++;
		SaveSystem.Save();
	}

	/// <summary>
	/// Showing moves the soldier up 50 and right 5, then enlarges it to 15 in
	/// onSolderTsShowComplete. It opens the uniform screen with a reference back to this object and
	/// hides the button. Hiding restores the recorded scale, moves back by the same offset and
	/// shows the button again.
	/// </summary>
	public void SoldierTsAnimetion(bool bShow) {
		if (Soldier_TS != null) {
			if (bShow) {
				iTween.MoveBy(Soldier_TS, iTween.Hash("x", 5, "y", 50, "time", 0.2f, "oncomplete", "onSolderTsShowComplete", "oncompletetarget", gameObject));

				GameObject UniformUI = (GameObject)Instantiate(Resources.Load("UniformTS/UniformTsPrefab", typeof(GameObject)), new Vector3(0, -10, 40), Quaternion.identity);
				UniformUI.transform.FindChild("Logic").GetComponent<UniformsTsLogic>().setMapLogic(this);
				SoldierTsButton.SetActive(false);
			} else {
				Soldier_TS.transform.localScale = SoldierTsOrgScale;
				iTween.MoveBy(Soldier_TS, new Vector3(-5, -50, 0), 0.2f);
				SoldierTsButton.SetActive(true);
			}
		}
	}

	void onSolderTsShowComplete() {
		iTween.ScaleTo(Soldier_TS, new Vector3(15, 15, 15), 0.2f);
	}

	/// <summary>
	/// Finds the uniform screen by its clone name and lets it animate itself out.
	/// </summary>
	public void CloseUniformTS() {
		GameObject UniformTS = GameObject.Find("UniformTsPrefab(Clone)");
		if (UniformTS != null) {
			UniformTS.transform.FindChild("Logic").GetComponent<UniformsTsLogic>().AnimateOut();
		}
	}

	/// <summary>
	/// The seven-day dialog is not opened while a RealMoneyMenuNew clone is present.
	/// </summary>
	public void sevendaybuybutton() {
			if (GameObject.Find("RealMoneyMenuNew(Clone)")) {
				return;
			}
			Instantiate(Resources.Load("EventDlg/Sevendaybuy"));
	}

	public void AddUpPayButton() {
		Instantiate(Resources.Load("Notifications/AddUpPay") as GameObject, new Vector3(0, 0, 45), Quaternion.identity);
	}
}
