/*
 * Runs the squad menu shown before a mission. It slides a 2D button panel and a 3D soldier stage
 * in and out with iTween, and opens one selection panel at a time (specialists, upgrades,
 * uniforms, items, weapons) by instantiating a prefab, then destroying it once it has animated
 * out. It builds the 3D soldier models from SoldierStorage.activeSoldiers and from the specialists
 * placed in the three SpecialData grooves. Each panel has its own visibility flag: the toggle
 * buttons flip it, BackButton reads it, and a 0.4 second lock set by ButtonDisableCall drops
 * toggles that would overlap running tweens. Awake stores the static instance and sets the gift
 * buttons, Start positions the panels and unlocks grooves from campaign progress, and the forward
 * button either starts the mission through GotoGame or first shows an offer.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SquadLogic : MonoBehaviour {
	public GameObject topBar;
	public Transform levelStartSoldier;
	public Transform deltaForce;
	public Transform machineGunner;
	public Transform medic;
	public Transform airborne;
	public Transform grenadier;
	public Transform flamer;
	public Transform gatlingGunner;
	public Transform rank;
	public GameObject randomIdleAnimation;
	public Transform twoDeeElements;
	public Transform threeDeeElements;
	public Transform specialistSelectionPrefab;
	public Transform upgradeSelectionPrefab;
	public Transform uniformSelectionPrefab;
	public Transform itemSelectionPrefab;
	public Transform weaponsSelectionPrefab;
    /// <summary>
    /// Each field holds the live instance of its panel prefab. It is assigned in the matching Show
    /// method and read by the matching Hide method, so a Hide call needs an earlier Show on the
    /// same field.
    /// </summary>
    GameObject SpecialistSelection;
	GameObject UpgradeSelection;
	GameObject UniformSelection;
	GameObject ItemSelection;
	GameObject WeaponsSelection;

	AvaibleItemsCounter avaibleCounter = new AvaibleItemsCounter();

	public UIButton SpecialistButton;
    /// <summary>
    /// This is the "MuteIcon" child of SpecialistButton, looked up in Start. It can stay null,
    /// which is why DisableSpecialistButton checks it before toggling.
    /// </summary>
    GameObject SpecialistDisIcon;

    public Transform soldiersParent1;
	public Transform soldiersParent2;
	public Transform soldiersParent3;
	public Transform soldiersParent4;
	public Transform soldiersParent5;
	public Transform soldiersParent6;
	public Material[] diffuseMaterials;
	public Camera camera3D;
	public Transform CameraIcon;
	public Transform backBG;
	/// <summary>
	/// These are fixed positions and scale for the tweens. hide2DPosition is where selection panels
	/// start and leave to, hide2DBottomPosition parks the main 2D panel, and hide3DPosition parks
	/// the 3D stage.
	/// </summary>
	readonly Vector3 soldierScale = new Vector3(1f, 1f, 1f);
	readonly Vector3 soldiersReposition = new Vector3(0f, 20f, 170f);
	readonly Vector3 hide2DPosition = new Vector3(0f, 200f, 0f);
	readonly Vector3 hide2DBottomPosition = new Vector3(0f, -400f, 220f);
	readonly Vector3 hide3DPosition = new Vector3(-350f, 0f, 0f);
	/// <summary>
	/// Working slot used while Create3DSoldiers runs. It is set per regular soldier, then to
	/// soldiersParent4 for specialists, and reset to null at the end. CreateSpecialist reads it for
	/// its shadow and spawn position.
	/// </summary>
	Transform soldiersParent;
	/// <summary>
	/// Every tween in and out uses 0.75 seconds. The Hide methods destroy a panel after
	/// hideDuration + 0.6 = 1.35 seconds, which is later than the 0.2 second delay plus the 0.75
	/// second slide.
	/// </summary>
	readonly float hideDuration  = 0.75f;
	readonly float showDuration  = 0.75f;
	public SpriteText ItemAmount_Grenade;
	public SpriteText ItemAmount_Bazooka;
	public SpriteText ItemAmount_Airstrike;
	public SpriteText ItemPrice_Grenade;
	public SpriteText ItemPrice_Bazooka;
	public SpriteText ItemPrice_Airstrike;

	RandomIdleAnimation randomIdleAnimationScript;
	/// <summary>
	/// Lock set by ButtonDisableCall and cleared 0.4 seconds later by EnableSelectButtons. While it
	/// is true, every panel toggle button returns without doing anything.
	/// </summary>
	bool disableSelectButtons = false;
	/// <summary>
	/// There is one flag per selection panel. A toggle button flips its flag after showing or
	/// hiding the panel, and BackButton checks the flags to decide what to close.
	/// </summary>
	bool isSpecialistSelectionVisible  = false;
	bool isUpgradeSelectionVisible  = false;
	bool isUniformSelectionVisible  = false;
	bool isItemSelectionVisibe = false;
	bool isWeaponsSelectionVisible = false;
	TopBarLogic topBarLogic;
	new Camera camera;
	Vector3 camRotation;

	/// <summary>
	/// Static so they persist across instances of this menu. ShowPush clears each flag the first
	/// time its level is handled, so each level's push runs at most once while the process lives.
	/// </summary>
	static bool firstThird = true;
	static bool firstFour = true;
	static bool firstFive = true;
	static bool firstSix = true;
	/// <summary>
	/// UpdateNewItems can set newSpecialist to true but never sets it back to false.
	/// </summary>
	public bool newSpecialist = false;
	public bool newUpgrade = false;
	public bool newUniform = false;

	/// <summary>
	/// Mirrors the last call to DisableSpecialistButton. Show2DObjects reads it to decide whether
	/// the specialist button's NewBadge is enabled.
	/// </summary>
	bool specialistDisabled = false;

	/// <summary>
	/// Awake assigns this, so after several instances awaken, the last one is what GetInstance
	/// returns.
	/// </summary>
	static SquadLogic instance = null;
	public static SquadLogic GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// SetGiftState runs in Awake so the gift buttons are decided before the first frame. Every
	/// gift GameObject field must be assigned, because SetGiftState dereferences each one.
	/// </summary>
	void Awake()
	{
		instance = this;
		SetGiftState();
	}

	void Start()
	{
		// The cached TopBarLogic is used by GotoGame, so GotoGame needs Start to have run first.
		topBarLogic = topBar.GetComponent<TopBarLogic>();
        // The main 2D panel starts parked below. Show3Dand2DObjects later slides it into place.
        twoDeeElements.position = hide2DBottomPosition;
		camera = CameraSelector.GetPerspective();
		UpdateNewItems();
		UpdateItemAmount();

        // Set select disable icon
		Transform t = SpecialistButton.transform.FindChild("MuteIcon");
		if (t != null)
		{
			SpecialistDisIcon = t.gameObject;
		}
		// Set weapons selection prefab
		if (weaponsSelectionPrefab == null)
		{
			// Falls back to the "WeaponsPrefab" resource when no prefab is assigned in the
			// inspector. If that resource is also absent, Resources.Load returns null and reading
			// .transform throws.
			weaponsSelectionPrefab = ((GameObject)Resources.Load("WeaponsPrefab")).transform;
		} 

		// Grooves 0 and 1 unlock at campaign progress 2 and 4. For example, progress 3 unlocks
		// only groove 0. This code only sets isBuy to true; it never clears it.
		if(MenuProperties.campaignProgress >= 2){
			SpecialData.GetInstance().spGroove[0].isBuy = true;
		}
        if (MenuProperties.campaignProgress >= 4)
        {
            SpecialData.GetInstance().spGroove[1].isBuy = true;
        }

        // The lock, unlock and change widgets are refreshed from the groove flags first. Then
        // SpecialData is saved so any unlock made above persists.
        InitGrooveInfo();
        LocalDataManager.saveData<SpecialData>(SpecialData.GetInstance());
	}

    /// <summary>
    /// The inventory labels are rewritten every frame so amounts changed elsewhere show at once.
    /// ShowStrengthen is polled here so that a pending LevelEnd redirect opens its panel.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
        }

		if (ItemAmount_Grenade != null) {
			ItemAmount_Grenade.Text = "" + PlayerInventory.getGrenadeAmount();
		}

		if (ItemAmount_Bazooka != null) {
			ItemAmount_Bazooka.Text = "" + PlayerInventory.getBazookaAmount();
		}
		
		if (ItemAmount_Airstrike != null)
		{
			ItemAmount_Airstrike.Text = "" + PlayerInventory.getAirStrikeAmount();
		}

		ShowStrengthen();
	}

	/// <summary>
	/// Only logs which popup result arrived; it has no other effect.
	/// </summary>
	void PopupCall(PopupResult result){
		if(result == PopupResult.OK){
			Debug.Log("hahahahah");
		}else{
			Debug.Log("wwwwwwwww");
		}
	}

	//1.HIDE 2D AND 3D OBJECTS
	void StartHide2DObjects()
	{
		// Snaps the panel into place immediately, unlike Hide2DObjects, which tweens it there.
		twoDeeElements.position = hide2DBottomPosition;
	}
	
	void StartHide3DObjects()
	{
		threeDeeElements.position = hide3DPosition;
	}

	//2.HIDE 2D AND 3D OBJECTS
	void Hide2DObjects()
	{
		iTween.MoveTo( twoDeeElements.gameObject,hide2DBottomPosition,hideDuration);
	}
	
	void Hide3DObjects()
	{
		iTween.MoveTo( threeDeeElements.gameObject,hide3DPosition,hideDuration);
	}

	//1.HIDE SELECTION SETS
	void HideSpecialistSelection()
	{
        // The panel starts its slide after 0.2 seconds while its SpecialistsLogic child plays its
        // exit animation. The GameObject is destroyed after 1.35 seconds, once the slide has had
        // time to finish.
        iTween.MoveTo(SpecialistSelection, iTween.Hash("position", hide2DPosition, "time", hideDuration, "delay", 0.2f));
        SpecialistSelection.transform.FindChild("Logic").GetComponent<SpecialistsLogic>().AnimateOut();
		StartCoroutine(DestroySectionAfterDelay(hideDuration + 0.6f,SpecialistSelection));
	}

	void HideUpgradeSelection()
	{
		iTween.MoveTo( UpgradeSelection,iTween.Hash("position", hide2DPosition, "time", hideDuration, "delay", 0.2f));
        UpgradeSelection.GetComponent<UpgradesSelectionUpdater>().AnimateOut();
		StartCoroutine(DestroySectionAfterDelay(hideDuration + 0.6f,UpgradeSelection));
	}
	
	void HideUniformSelection()
	{
        iTween.MoveTo(UniformSelection,iTween.Hash("position", hide2DPosition, "time", hideDuration, "delay", 0.2f));
		UniformSelection.transform.FindChild("Logic").GetComponent<UniformsScript>().AnimateOut();
		StartCoroutine(DestroySectionAfterDelay(hideDuration + 0.6f,UniformSelection));
	}
	
	void HideItemSelection()
	{
        iTween.MoveTo(ItemSelection,iTween.Hash("position", hide2DPosition, "time", hideDuration, "delay", 0.2f));
		ItemSelection.transform.FindChild("Logic").GetComponent<ItemShopScript>().AnimateOut();
		StartCoroutine(DestroySectionAfterDelay(hideDuration + 0.6f,ItemSelection));
	}
	
	void HideWeaponsSelection()
	{
        // The weapons panel leaves to z 200 rather than hide2DPosition, matching the depth of 200
        // it was shown at.
        iTween.MoveTo(WeaponsSelection, iTween.Hash("position", new Vector3(0f,200f,200f), "time", hideDuration, "delay", 0.2f));
		WeaponsSelection.transform.GetComponent<WeaponsManager>().AnimateOut();
		StartCoroutine(DestroySectionAfterDelay(hideDuration + 0.6f,WeaponsSelection));
	}
	
	//1.SHOW 2D AND 3D ELEMENTS
	//2.SHOW 3D ELEMENTS
	IEnumerator Show2DObjectsDelay(float time)
	{
		yield return new WaitForSeconds(time);
		Show2DObjects();
  	}
	
	/// <summary>
	/// A positive amount activates the badge and writes the count into its "text" child; for
	/// example, 3 shows "3". Zero or a negative amount deactivates the badge and its children.
	/// </summary>
	void SetupAvaibilityBadge(GameObject go,int amount)
	{
		if (amount > 0) {
			go.SetActiveRecursively(true);
			go.transform.FindChild("text").GetComponent<SpriteText>().Text = amount.ToString();

			return;
		}
		go.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Activates the 3D camera, then sets the specialist button state. The button ends up disabled
	/// only for car missions; otherwise it is put back to normal. The 2D panel slides in only for
	/// non-zombie, non-PvP missions; in other cases it stays where it was.
	/// </summary>
	void Show2DObjects()
	{ 		
		camera3D.gameObject.SetActiveRecursively(true);

        if (PlayerPurchasedStuff.IsSpecialistsFull())
		{
			DisableSpecialistButton(false);
		}
		else
		{
			DisableSpecialistButton(false);
		}

		if( MenuProperties.isCarMission() ){
			DisableSpecialistButton(true);
		}
		if (!MenuProperties.nextMissionIsZombie && MenuProperties.currentLevelType != LevelType.PVPMode )
        {
            iTween.MoveTo(twoDeeElements.gameObject, new Vector3(0f, 0f, 220f), showDuration);
		}

		// The NewBadge follows the button state. NewButtonAgent.contentVersion goes up on every
		// show while the button is enabled.
		if (specialistDisabled)
		{
            SpecialistButton.GetComponent<NewBadge>().enabled = false;
		}
		else
		{
			SpecialistButton.GetComponent<NewBadge>().enabled = true;
			NewButtonAgent.contentVersion++;
		}
	}

	/// <summary>
	/// For normal missions the stage slides to the origin. Zombie and PvP missions snap it straight
	/// to the hidden position instead.
	/// </summary>
	void Show3DObjects()
	{
		if (!MenuProperties.nextMissionIsZombie && MenuProperties.currentLevelType != LevelType.PVPMode )
        {
            iTween.MoveTo(threeDeeElements.gameObject, Vector3.zero, showDuration);
		}
		else
		{
			threeDeeElements.position = hide3DPosition;
		}
	}

	IEnumerator EnableSelectButtons(float time)
	{
		yield return new WaitForSeconds(time);
		disableSelectButtons = false;
	}

	/// <summary>
	/// Sets the button's control state, the specialistDisabled flag and the optional disabled icon
	/// together, so all three agree.
	/// </summary>
	public void DisableSpecialistButton(bool disabled)
	{
		if (disabled)
		{
			SpecialistButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
			specialistDisabled = true;

			if (SpecialistDisIcon != null)
			{
				SpecialistDisIcon.SetActive(true);
			}
		}
		else
		{
			SpecialistButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			specialistDisabled = false;

			if (SpecialistDisIcon != null)
			{
				SpecialistDisIcon.SetActive(false);
			}
		}
	}

	void ShowSpecialistSelection()
	{
		// The panel gets a reference back to this menu. The panel is placed at the hidden position
		// before sliding in, so it enters from there.
		Transform t = Instantiate(specialistSelectionPrefab) as Transform;
		t.GetComponent<SpecialistsSelectionUpdater>().squadLogic = this;
        SpecialistSelection = t.gameObject;
        SpecialistSelection.transform.position = hide2DPosition;
        // When the slide-in completes, iTween calls HideBackBG on this GameObject, which turns the
        // background off.
        iTween.MoveTo(SpecialistSelection, iTween.Hash("position", new Vector3(0f, -21.4f, -40f), "time", showDuration, "oncomplete", "HideBackBG", "oncompletetarget", gameObject));

		// The mission code is nextLevel * 10 + stars. For example, level 5 with 2 stars gives
		// "52". Codes stay distinct only while stars stay below 10.
		string not_missionNum = "" + (MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars());
		Statistics.sendSuc(Statistics.Event_MainID_BtnClick, "SpecialistButton", not_missionNum);
		if (MM.useTalkingdata())
		{
			Dictionary<string, object> par = new Dictionary<string, object>();
			par.Add(TextManager.GetText("STATISTICS_MISSION"), not_missionNum);
			TalkingDataGA.OnEvent("ClickSpecialistButton", par);
		} 
	}

	/// <summary>
	/// Deactivates the background. Nothing in this class activates it again.
	/// </summary>
	void HideBackBG()
	{
		backBG.transform.gameObject.SetActive(false);
	}

	void ShowUpgradeSelection()
	{
		Transform t = Instantiate(upgradeSelectionPrefab) as Transform;
		t.GetComponent<UpgradesSelectionUpdater>().squadLogic = this;
        UpgradeSelection = t.gameObject;
        UpgradeSelection.transform.position = hide2DPosition;
        // Same slide-in as the specialist panel but at z 0; it also hides the background when it
        // completes.
        iTween.MoveTo(UpgradeSelection, iTween.Hash("position", new Vector3(0f, -21.4f, 0f), "time", showDuration, "oncomplete", "HideBackBG", "oncompletetarget", gameObject));
		UpgradeSelection.GetComponent<UpgradesSelectionUpdater> ().AnimateIn (showDuration - 0.8f);

		string not_missionNum = "" + (MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars());
		Statistics.sendSuc(Statistics.Event_MainID_BtnClick, "UpgradeButton", not_missionNum);
		if (MM.useTalkingdata())
		{
			Dictionary<string, object> par = new Dictionary<string, object>();
			par.Add(TextManager.GetText("STATISTICS_MISSION"), not_missionNum);
			TalkingDataGA.OnEvent("ClickUpgradeButton", par);
		}
	}

	void ShowUniformSelection()
	{
		Transform t = Instantiate(uniformSelectionPrefab) as Transform;
		t.GetComponent<UniformsRootScript>().squadLogic = this;
        UniformSelection = t.gameObject;
        UniformSelection.transform.position = hide2DPosition;
        iTween.MoveTo(UniformSelection, new Vector3(0f, -21.4f, 0f), showDuration);

		string not_missionNum = "" + (MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars());
		Statistics.sendSuc(Statistics.Event_MainID_BtnClick, "UniformButton", not_missionNum);
		if (MM.useTalkingdata())
		{
			Dictionary<string, object> par = new Dictionary<string, object>();
			par.Add(TextManager.GetText("STATISTICS_MISSION"), not_missionNum);
			TalkingDataGA.OnEvent("ClickUniformButton", par);
		}
	}

	void ShowWeaponsSelection()
	{
		Transform t = Instantiate(weaponsSelectionPrefab) as Transform;
		t.GetComponent<WeaponsManager>().squadLogic = this;
        WeaponsSelection = t.gameObject;
        // The weapons panel works at z 200: it starts at (0, 200, 200) and slides to (0, -21.4,
        // 200).
        WeaponsSelection.transform.position = new Vector3(0f,200f,200f);
        iTween.MoveTo(WeaponsSelection, new Vector3(0f, -21.4f, 200f), showDuration);

		string not_missionNum = "" + (MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars());
		Statistics.sendSuc(Statistics.Event_MainID_BtnClick, "Weapons", not_missionNum);
		if (MM.useTalkingdata())
		{
			Dictionary<string, object> par = new Dictionary<string, object>();
			par.Add(TextManager.GetText("STATISTICS_MISSION"), not_missionNum);
			TalkingDataGA.OnEvent("ClickUniformButton", par);
		}
	}

	/// <summary>
	/// Waits the given time and then destroys the panel. Because the Hide methods pass 1.35
	/// seconds, the exit tween and animation finish before the object disappears.
	/// </summary>
	IEnumerator DestroySectionAfterDelay(float delay,GameObject section)
	{
		yield return new WaitForSeconds(delay);
		Destroy(section);
	}

	void OnDestroy()
	{
	}

	/// <summary>
	/// Checks 256 item indexes, so MenuProperties.isItemNew must hold at least 256 entries. Each
	/// flagged index is cast to ItemName and looked up in ShopInventory. Only new items in the
	/// Specialist category set newSpecialist.
	/// </summary>
	void UpdateNewItems()
	{
		for (int i = 0;i < 256;i++)
		{
			if (MenuProperties.isItemNew[i])
			{
				ItemBase.ItemCategory category = ShopInventory.GetItem((ItemBase.ItemName)i).GetItemCategory();
				if (category == ItemBase.ItemCategory.Specialist ) newSpecialist = true;
			}
		}
	}

	/// <summary>
	/// The push check runs only when neither LevelEnd redirect is pending (both fields are -1), so
	/// a redirect into a panel does not also raise an offer.
	/// </summary>
	public void Show3Dand2DObjects()
	{
		if (LevelEnd.gotoEquip == -1 && LevelEnd.gotoSpecial == -1) {
			BuyNotificator.CheckForPush(isSpecialistSelectionVisible);				
		}

		Show2DObjects();
		Show3DObjects();
	}

	/// <summary>
	/// Order matters here. The stage is moved to the origin, then the soldier array is rebuilt,
	/// then the models are created from it. ResetSpecialistData finishes through Update3DSoldiers,
	/// which deletes and builds the models a second time.
	/// </summary>
	public void ReInitSquadMenuData()
	{
		threeDeeElements.position = Vector3.zero;
		UpdateSoldierData(false);
		Create3DSoldiers();
		RepositionSoldiers();
		ResetSpecialistData();
	}

	/// <summary>
	/// If a specialist is equipped, GetSpecialist only rebuilds the models. If none is equipped,
	/// the purchased specialists are cleared before the rebuild.
	/// </summary>
	public void ResetSpecialistData(){
		PlayerPurchasedStuff.ItemType specialType = SpecialData.GetInstance().GetEquipSpecialist();
		if(specialType != PlayerPurchasedStuff.ItemType.empty){
			GetSpecialist(specialType);
		}else{
			UndateSpecial();
		}
	}
	
	/// <summary>
	/// Only the specialist and upgrade panels are closed here, and their flags cleared. Then the
	/// main panel and stage slide out and all soldier models are removed. When the mission did not
	/// start, the soldiers also go back to storage and the game is saved.
	/// </summary>
	public void ResetToHiddenState(bool didMissionStart)
	{
        // Hide the SpecialistSelection.
		if (isSpecialistSelectionVisible)
		{
			HideSpecialistSelection();
			isSpecialistSelectionVisible = false;
		}
        
        // Hide the UpgradeSelection.
		if (isUpgradeSelectionVisible)
		{
			HideUpgradeSelection();
			isUpgradeSelectionVisible = false;
		}

		Hide2DObjects();
		Hide3DObjects();
		DeleteCurrent3DSoldiers();
		if (!didMissionStart) ReturnFromSquadMenu();
	}
	/// <summary>
	/// Moves the active soldiers back to the living pool, then saves both the general data and the
	/// soldiers.
	/// </summary>
	void ReturnFromSquadMenu()
	{
		SoldierStorage.MoveActiveSoldiersToLiving();
		SaveSystem.Save();
		SaveSystem.SaveSoldiers();
	}

	
	//BUTTON FUNCTIONS
	public void AppearanceButton()
	{
		Debug.Log("AppearanceButton pressed");
	}
	
	/// <summary>
	/// Closes the first open panel, in the order specialist, upgrade, uniform, item, weapons, and
	/// returns false to show the press was used. It returns true only when no panel is open. The
	/// toggle it calls may be dropped by the lock, and false is returned anyway.
	/// </summary>
	public bool BackButton()
	{
		if (isSpecialistSelectionVisible)
		{
			ArmorButton();
			return false;
		}

		if (isUpgradeSelectionVisible)
		{
			GunButton();
			return false;
		}

		if (isUniformSelectionVisible)
		{
			UniformButton();
			return false;
		}

		if(isItemSelectionVisibe){
			ItemButton();
			return false;
		}

		if (isWeaponsSelectionVisible)
		{
			WeaponsButton();
			return false;
		}

		return true;
	}

	/// <summary>
	/// Closes the toggle lock and schedules it to reopen 0.4 seconds later.
	/// </summary>
	void ButtonDisableCall()
	{
		disableSelectButtons = true;
		StartCoroutine(EnableSelectButtons(0.4f));
	}

	/// <summary>
	/// Toggles the specialist panel. Opening it hides the main panel first; closing it hides the
	/// panel and brings the main panel back after 0.5 seconds.
	/// </summary>
	public void ArmorButton()
	{
		if (disableSelectButtons)
		{
			return;
		}

		ButtonDisableCall();

		if (isSpecialistSelectionVisible)
		{
			StartCoroutine(Show2DObjectsDelay(0.5f));
			HideSpecialistSelection();
		}
		else
		{
			Hide2DObjects();
			ShowSpecialistSelection();
		}
		// Every toggle resets the groove selection to 0. The Equip and Change groove methods
		// therefore set grooveID after calling this.
		grooveID = 0;
		isSpecialistSelectionVisible = !isSpecialistSelectionVisible;
	}
	
	public void GunButton()
	{
		Debug.Log("GunButton pressed");

		if (disableSelectButtons)
		{
			return;
		}

		ButtonDisableCall();

		// Same toggle pattern as ArmorButton, applied to the upgrade panel, without touching
		// grooveID.
		if(isUpgradeSelectionVisible){
			Debug.Log("isUpgradeSelectionVisible");
			StartCoroutine(Show2DObjectsDelay(0.5f));
			HideUpgradeSelection();
		}
		else
		{
			Hide2DObjects();
			ShowUpgradeSelection();
			Debug.Log("NOisUpgradeSelectionVisible");
		}
		isUpgradeSelectionVisible = !isUpgradeSelectionVisible;
	}
	
	public void UniformButton()
	{
		if (disableSelectButtons)
		{
			return;
		}

		ButtonDisableCall();

		if (isUniformSelectionVisible)
		{
			StartCoroutine(Show2DObjectsDelay(0.5f));
			HideUniformSelection();
		}
		else
		{
			Hide2DObjects();
			ShowUniformSelection();
		}
		isUniformSelectionVisible = !isUniformSelectionVisible;
	}

	public void WeaponsButton()
	{
		if (disableSelectButtons)
		{
			return;
		}

		ButtonDisableCall();

		if (isWeaponsSelectionVisible)
		{
			StartCoroutine(Show2DObjectsDelay(0.5f));
			HideWeaponsSelection();
		}
		else
		{
			Hide2DObjects();
			ShowWeaponsSelection();
		}
		isWeaponsSelectionVisible = !isWeaponsSelectionVisible;
	}

	/// <summary>
	/// An offer may open only when RecommendLogic has no instance and the top bar is not showing
	/// its real-money menu. The top bar is found by the "TopBar" tag, so a scene without that tag
	/// makes this throw.
	/// </summary>
	bool CanShowOffer()
	{
		return RecommendLogic.Instance == null && !GameObject.FindGameObjectWithTag("TopBar").GetComponent<TopBarLogic>().IsRealMoneyMenuActive();
	}

	/// <summary>
	/// Each offer method loads its prefab from Resources and spawns it at (0, 0, 25), but only
	/// after CanShowOffer passes.
	/// </summary>
	public void ShowSpecialTuisongGelin(){
		if(!CanShowOffer())
			return;			
		
		Instantiate(Resources.Load("Specialist/SpecialistTuisongGelin"),new Vector3(0,0,25),Quaternion.identity);
	}

	public void ShowSpecialTuisongMachine(){
		if(!CanShowOffer())
			return;

		Instantiate(Resources.Load("Specialist/SpecialistTuisongMachine"),new Vector3(0,0,25),Quaternion.identity);
	}

	public void ShowSpecialTuisongFlarm(){
		if(!CanShowOffer())
			return;
		
		Instantiate(Resources.Load("Specialist/SpecialistTuisongFlarm"),new Vector3(0,0,25),Quaternion.identity);
	}

	public void ShowSpecialTuisongLegend() {
		if(!CanShowOffer())
			return;
		
		Instantiate(Resources.Load("Specialist/SpecialistTuisongLegend"),new Vector3(0,0,25),Quaternion.identity);
	}

	public void ShowWeaponGift(){
		if(!CanShowOffer())
			return;

		Instantiate(Resources.Load("WeaponsGiftPrefab"),new Vector3(0,0,25),Quaternion.identity);
	}

	public void WeaponsRocket(){
		if(!CanShowOffer())
			return;

		Instantiate(Resources.Load("WeaponsRocketPrefab"),new Vector3(0,0,25),Quaternion.identity);
	}

	public void SpecialistGift()
	{
		if(!CanShowOffer())
			return;

		Instantiate(Resources.Load("SpecialistGiftPrefab"),new Vector3(0,0,25),Quaternion.identity);
	}

	public void ItemButton()
	{
		if (disableSelectButtons)
		{
			return;
		}

		ButtonDisableCall();

		if (isItemSelectionVisibe)
		{
			StartCoroutine(Show2DObjectsDelay(0.5f));
			HideItemSelection();
		}
		
		else
		{
			Hide2DObjects();
			ShowItemSelection();
		}
		isItemSelectionVisibe = !isItemSelectionVisibe;
	}

	/// <summary>
	/// Resets AndroidToU3DUIMsgCtrl.buySpeical to 0, then opens the specialist purchase prefab.
	/// Unlike the offer methods, it does not check CanShowOffer.
	/// </summary>
	public void ShowSpecial(){
		AndroidToU3DUIMsgCtrl.buySpeical = 0;
		Instantiate(Resources.Load("Specialist/SpecialistBuy"),new Vector3(0,0,25),Quaternion.identity);
	}
	
	/// <summary>
	/// Unlike the other panels, this one gets no back-reference and sends no statistics. It is
	/// shown the same way: it starts at the hidden position and slides to (0, -21.4, 0).
	/// </summary>
	void ShowItemSelection()
	{
		Transform t = Instantiate(itemSelectionPrefab) as Transform;
		ItemSelection = t.gameObject;
		ItemSelection.transform.position = hide2DPosition;
		iTween.MoveTo(ItemSelection, new Vector3(0f, -21.4f, 0f), showDuration);
	}

	/// <summary>
	/// True when the next level has never been played.
	/// </summary>
	bool isFirstTime(){
		return MenuProperties.GetLevelPlayCount(MenuProperties.nextLevel) == 0;
	}


    /// <summary>
    /// Chooses a pre-mission offer or goes straight to the game, using independent random draws in
    /// a fixed order. Example: with a play count of 4, a first draw of 0.7 (not below 0.5) passes
    /// on, and a second draw of 0.6 (above 0.5) opens the super prop offer. Play counts of 2 or
    /// less skip both of those checks. Any case not caught earlier reaches the last coin flip
    /// between the super prop offer and GotoGame.
    /// </summary>
    void showTuisong()
    {
        int levelPlayedCount = MenuProperties.GetLevelPlayCount(MenuProperties.nextLevel);
        if (levelPlayedCount > 2 && UnityEngine.Random.value < 0.5f)
        {
            GotoGame();
            return;
        }
 
        if (levelPlayedCount > 3 && UnityEngine.Random.value > 0.5f)
        {
            Instantiate(Resources.Load("Recommend/SuperPropPrefab"));
            // BuySuperPropCall removes this handler and calls GotoGame, so the mission starts
            // after the purchase flow reports back, whatever the result.
            MMSDK.BuySDKEvent += BuySuperPropCall;
            return;
        }
        if (!MenuProperties.isCarMission())
        {
            // For levels 1 to 5, when neither the flamer nor the machine gunner has been bought,
            // there is a 50% chance to open the specialist purchase screen.
            if (UnityEngine.Random.value > 0.5f && MenuProperties.nextLevel < 6 && !SpecialData.GetInstance().isFlamerBuy && !SpecialData.GetInstance().isMachineBuy)
            {
            
                ShowSpecial();
                return;
            }
            // Level 6 offers armor and level 7 offers boots, but only while that upgrade is below
            // level 5. If the prefab cannot be created, the game starts instead.
            if (MenuProperties.nextLevel == 6 && PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor) < 5)
            {
                GameObject EMobject = (GameObject)Instantiate(Resources.Load("Equipmentoptry/EquipmentTopbuy"));
                if (EMobject != null)
                {
                    EMobject.transform.GetComponent<EquipmentTopBuy>().ShowEquipmentTopbuyItem(PlayerUpgrades.Type.Armor);
                    return;
                }
                else
                {
                    GotoGame();
                    return;
                }
            }
            if (MenuProperties.nextLevel == 7 && PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Boots) < 5)
            {
                GameObject EMobject = (GameObject)Instantiate(Resources.Load("Equipmentoptry/EquipmentTopbuy"));
                if (EMobject != null)
                {
                    EMobject.transform.GetComponent<EquipmentTopBuy>().ShowEquipmentTopbuyItem(PlayerUpgrades.Type.Boots);
                    return;
                }
                else
                {
                    GotoGame();
                    return;
                }
            }
            // Past level 8, the specialist screen comes first when PlayerUpgrades.getMaxCount() is
            // above 1 and neither key specialist is owned. Otherwise an upgrade offer is picked.
            if (MenuProperties.nextLevel > 8)
            {
                if (PlayerUpgrades.getMaxCount() > 1 && !SpecialData.GetInstance().isFlamerBuy &&
                !SpecialData.GetInstance().isMachineBuy)
                {
                    ShowSpecial();
                    return;
                }
                // Collects up to three upgrade types still below level 5, and maxcount counts
                // them. Example: Armor at 5, Barrel at 2 and Magazine at 4 give [Barrel, Magazine]
                // with maxcount 2. Random.Range with int bounds excludes its maximum, so the pick
                // is 0 or 1. When maxcount is 0, the else branch starts the game.
                int maxcount = 0;
                PlayerUpgrades.Type[] itemType = new PlayerUpgrades.Type[3];
                if (PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor) < 5)
                {
                    itemType[maxcount] = PlayerUpgrades.Type.Armor;
                    maxcount++;
                }
                if (PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Barrel) < 5)
                {
                    itemType[maxcount] = PlayerUpgrades.Type.Barrel;
                    maxcount++;
                }
                if (PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Magazine) < 5)
                {
                    itemType[maxcount] = PlayerUpgrades.Type.Magazine;
                    maxcount++;
                }
                int ramdom = UnityEngine.Random.Range(0, maxcount);
                GameObject EMobject = (GameObject)Instantiate(Resources.Load("Equipmentoptry/EquipmentTopbuy"));
                if (EMobject != null && maxcount > 0)
                {
                    EMobject.transform.GetComponent<EquipmentTopBuy>().ShowEquipmentTopbuyItem(itemType[ramdom]);
                    return;
                }
                else
                {
                    GotoGame();
                    return;
                }
            }
        }
        if (UnityEngine.Random.value > 0.5f)
        {
            Instantiate(Resources.Load("Recommend/SuperPropPrefab"));
            MMSDK.BuySDKEvent += BuySuperPropCall;
            return;
        }
        GotoGame();
    }

	/// <summary>
	/// The first play of a level, and every play of levels 1 and 2, go straight into the game and
	/// end any running tutorial. Later plays go through showTuisong.
	/// </summary>
	public void ForwardButton()
	{
		if(isFirstTime() || MenuProperties.nextLevel < 3)
		{
			if(TutorialNew.Tutorialing)
			{
				TutorialNew.Tutorialing = false;
			}

			GotoGame();
			ChangeSpecialIcon.instance.ShowIcon();
		}
		else
		{
			showTuisong();
		}
	}
   
	/// <summary>
	/// Unsubscribes first so the handler runs once per subscription, then starts the game whatever
	/// the result.
	/// </summary>
	private void BuySuperPropCall(PopupResult res,string purchaseProduct){
		Debug.Log("22222222222222222222"+res);
		MMSDK.BuySDKEvent -= BuySuperPropCall;
		GotoGame();
	}
	
	/// <summary>
	/// VipEndDate is read as ticks, and only its date part, midnight, is compared with the current
	/// time. So VIP applies up to the start of the end day. For an end of day D at 15:00, 23:00 on
	/// day D-1 qualifies and 01:00 on day D does not. VIP players get 2 of each temporary item.
	/// </summary>
	public void GotoGame()
	{
        DateTime vipDate = new DateTime(MenuProperties.VipEndDate);
        if (System.DateTime.Now <= vipDate.Date)
        {
            Debug.Log("isvip");
            PlayerInventory.AddAmount(ItemBase.ItemName.Grenade_Temp, 2);
            PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp, 2);
            PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike_Temp, 2);
        }
		// Fixes the soldiers' ranks for the level start, then puts the top bar into its Loading
		// state.
		LevelStatics.SetSoldierRanksInLevelStart();
		topBarLogic.SetState(TopBarLogic.TopBarState.Loading);
		if (MM.useTalkingdata())
		{
			TDGAMission.OnBegin(TextManager.GetText("STATISTICS_MISSION") + MenuProperties.nextLevel + TextManager.GetText("STATISTICS_DIFFICULT") + LevelStatics.GetLevelStars());
		}
	}
	
	void GetIfAvailable(PlayerPurchasedStuff.ItemType itemToGet)
	{
		if (PlayerPurchasedStuff.isAvailable(itemToGet))
		{
			PlayerPurchasedStuff.AddItem(itemToGet);
			Debug.LogError("IfAvailable===");
		}
	}

	/// <summary>
	/// Only rebuilds the models. Which specialists appear comes from the SpecialData grooves read
	/// in Create3DSoldiers, not from the argument.
	/// </summary>
	public void GetSpecialist(PlayerPurchasedStuff.ItemType item)
	{
        Update3DSoldiers();
	}

	public void UndateSpecial(){
		PlayerPurchasedStuff.clearSpecialsts();
		Update3DSoldiers();
	}
	
	/// <summary>
	/// Rebuilds the models, then toggles the uniform panel. If the panel is open and the lock is
	/// free, it closes.
	/// </summary>
	public void UpdateUniforms()
	{
		Update3DSoldiers();
		UniformButton();
	}
	
	
	void RepositionSoldiers()
	{
	}
	
	/// <summary>
	/// Turns on the shadow of the current working slot and spawns the model there. It turns the
	/// model half way round (Mathf.PI) about an axis tilted slightly off vertical, then gives each
	/// animation state a random speed between 0.4 and stateSpeedUpperLimit. Finally it parents the
	/// model to the slot it was given. Callers then zero its localPosition so it sits on that slot.
	/// </summary>
	Transform CreateSpecialist(Transform specialistType,Transform soldiersParent,int totalCount,float stateSpeedUpperLimit,ref int counter)
	{
		this.soldiersParent.GetChild(0).transform.renderer.enabled = true;
		Transform specialist = Instantiate(specialistType,this.soldiersParent.position,Quaternion.identity) as Transform;
		specialist.transform.RotateAroundLocal(new Vector3(0f,1f,-0.06f),Mathf.PI);
		specialist.transform.localScale = soldierScale;
		
		foreach(AnimationState animationState in specialist.transform.animation)
		{
			animationState.speed = UnityEngine.Random.Range(0.4f,stateSpeedUpperLimit);
		}
		
		specialist.transform.parent = soldiersParent;
		if(randomIdleAnimationScript != null)
		{
			randomIdleAnimationScript.AddSoldier(specialist);
		}
		
		return specialist;
	}
	
	/// <summary>
	/// The level's squad size comes from soldierCountInLevel[nextLevel - 1], so levels count from
	/// 1. Slots are filled from living storage first, then any remaining ones get new recruits.
	/// </summary>
	public void UpdateSoldierData(bool start)
	{
		int soldierCountFromStorage = SoldierStorage.GetLivingSoldierCount();
		int activeSoldiers = SoldiersGlobalData.soldierCountInLevel[MenuProperties.nextLevel-1];
		int soldierId = SoldierStorage.GetRectruitedSoldierCount() + 1;

		Debug.Log("SquadLogic.UpdateSoldiersData("+start+"){" +
			"    soldierCountFromStorage="+soldierCountFromStorage+"" +
			";    activeSoldiers="+activeSoldiers+"" +
			";    soldierId="+soldierId);

		SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[activeSoldiers];

		if (activeSoldiers <= soldierCountFromStorage)
		{
			for (int i = 0;i < activeSoldiers;i++)
			{
				SoldierStorage.activeSoldiers[i] = SoldierStorage.GetLivingSoldier();
			}
		}
		else
		{
			//fill activeSoldiers array with soldiers in storage
			int activeSoldierId = 0;
			for (;activeSoldierId < soldierCountFromStorage;activeSoldierId++)
			{
				SoldierStorage.activeSoldiers[activeSoldierId] = SoldierStorage.GetLivingSoldier();
			}
			//recruit the remaining soldiers
			for (int i = 0;i < activeSoldiers - soldierCountFromStorage;i++)
			{
				SoldierStorage.SoldierData soldierData;
				soldierData = new SoldierStorage.SoldierData();
				// A new recruit's XP is the XP value of the current recruit rank.
				// SetDataValuesRelatedToRank then fills the fields that depend on that rank.
				soldierData.xp = SoldierStorage.GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel());
				soldierData.name = NamePool.getName(soldierId-1);
				soldierData.id = soldierId;
				soldierData.faceId = ((soldierId-1)%GameSettings.faceIdMax)+1;
				soldierId++;
				SoldierStorage.SetDataValuesRelatedToRank(ref soldierData);
				SoldierStorage.activeSoldiers[activeSoldierId] = soldierData;
				activeSoldierId++;
			}
		}
		// Level statistics are reset once the squad is fixed.
		LevelStatics.ResetLevelStatics();
	}
	
	/// <summary>
	/// Destroys every child except the one named "BlobShadow". Destroy takes effect at the end of
	/// the frame, so GetChild(i) stays valid for the whole loop. Reading renderer.material gives an
	/// instanced material, which is destroyed along with the rank label.
	/// </summary>
	void ClearSoldierSlot(Transform parent)
	{
		int totalCount = parent.GetChildCount();
		for(int i=0;i<totalCount;i++)
		{
            if(parent.GetChild(i).name != "BlobShadow")
            {
				Transform newRank = parent.FindChild("Rank(Clone)");
				if (newRank != null && newRank.renderer != null && newRank.renderer.material != null) {
					Destroy(newRank.renderer.material);
				}
                Destroy(parent.GetChild(i).gameObject);
			}
		}
	}
	
	void DeleteCurrent3DSoldiers()
	{
		ClearSoldierSlot(soldiersParent1);
		ClearSoldierSlot(soldiersParent2);
		ClearSoldierSlot(soldiersParent3);
		ClearSoldierSlot(soldiersParent4);
		ClearSoldierSlot(soldiersParent5);
		ClearSoldierSlot(soldiersParent6);
	}
	
	//4)Update 3D soldiers
	public void Update3DSoldiers()
	{
		DeleteCurrent3DSoldiers();
		try{ Create3DSoldiers();}catch
		{}
		RepositionSoldiers();
	}
	
	/// <summary>
	/// Assumes child 0 of each slot is the shadow and has a renderer.
	/// </summary>
	void HideShadow(Transform parent)
	{
		parent.GetChild(0).transform.renderer.enabled = false;
	}
	
	void ShowShadow(Transform parent)
	{
		parent.GetChild(0).transform.renderer.enabled = true;
	}

	/// <summary>
	/// Resets the random idles, then hides all six slot shadows so only occupied slots end up
	/// showing one. Regular soldiers fill slots 1 to 3; specialists follow on slots 4 to 6.
	/// </summary>
	public void Create3DSoldiers()
	{
        if (randomIdleAnimation != null)
		{
            randomIdleAnimationScript = randomIdleAnimation.transform.GetComponent<RandomIdleAnimation>();
			randomIdleAnimationScript.ResetRandomIdles();
		}

        int soldiersCounter = 0;
		
		HideShadow(soldiersParent1);
		HideShadow(soldiersParent2);
		HideShadow(soldiersParent3);
		HideShadow(soldiersParent4);
		HideShadow(soldiersParent5);
		HideShadow(soldiersParent6);

		//create active soldiers
        var activeSoldiers = SoldierStorage.activeSoldiers;
		int totalSoldiers = SoldierStorage.GetTotalSoldierCount();
		for (int i = 0;i < activeSoldiers.Length;i++)
		{
			if (!activeSoldiers[i].isDead)
			{
				// Only indexes 0 to 2 map to a slot. A higher index reuses whatever slot was set
				// last.
				switch(i)
				{
				case 0:
					soldiersParent = soldiersParent1;
					break;
				case 1:
					soldiersParent = soldiersParent2;
					break;
				case 2:
					soldiersParent = soldiersParent3;
					break;
				}
				soldiersParent.GetChild(0).transform.renderer.enabled = true;
				Transform soldier = Instantiate(levelStartSoldier,soldiersParent.position,Quaternion.identity) as Transform;
				soldier.transform.parent = soldiersParent;
				soldier.transform.RotateAroundLocal(new Vector3(0f,1f,-0.06f),Mathf.PI);
				soldier.transform.localScale = soldierScale;
				// renderer.materials returns a copy of the array, so the copy is edited and
				// assigned back. Its entries are the renderer's own material instances, which is
				// why setting mainTexture on materials[1] afterwards takes effect. The face
				// texture is chosen by faceId.
				Material[] temp = soldier.transform.FindChild("Cylinder002").renderer.materials;
				temp[0] = diffuseMaterials[0];
				temp[1] = diffuseMaterials[1];
				soldier.transform.FindChild("Cylinder002").renderer.materials = temp;
				soldier.transform.FindChild("Cylinder002").renderer.materials[1].mainTexture = (Texture2D) Resources.Load("SoldierFace/soldier_face" + activeSoldiers[i].faceId, typeof(Texture2D));
				
				int nameLength = activeSoldiers[i].name.Length;
				// The rank label is placed 5.7 above the slot and shifted left by name length. For
				// example, 6 letters give 6 * -0.3 + 1.2 = -0.6. It is then moved by the width of
				// the text it holds at that moment divided by 13.3, and pulled to local z -2. The
				// name is written after this positioning.
				Transform newRank = Instantiate(rank, soldiersParent.position+new Vector3(nameLength*-0.3f+1.2f,5.7f,0f),rank.transform.rotation) as Transform;
				newRank.renderer.material.SetTexture("_MainTex",RankTextureFetcher.GetTexture(SoldierStorage.GetRank(activeSoldiers[i].xp), false));
				newRank.parent = soldiersParent;
                newRank.Translate(-newRank.GetComponentInChildren<SpriteText>().GetWidth(newRank.GetComponentInChildren<SpriteText>().Text) / 13.3f, 0f, 0f);
				newRank.localPosition = new Vector3(newRank.localPosition.x,newRank.localPosition.y,-2f);
                // Single missions and tutorial missions show an empty label. Other missions show
                // the soldier's name.
                if (!MenuProperties.isSingleMission && !MenuProperties.isNextMissionTutorial)
                {
					newRank.GetComponentInChildren<SpriteText>().Text = activeSoldiers[i].name;
                }
                else
                {
					newRank.GetComponentInChildren<SpriteText>().Text = string.Empty;
                }

				foreach(AnimationState animationState in soldier.transform.animation)
				{
					animationState.speed = UnityEngine.Random.Range(0.4f,1f);
				}
				if(randomIdleAnimationScript != null)
                {
                    randomIdleAnimationScript.AddSoldier(soldier);
				}
			}
		}
		
		
		// From here, CreateSpecialist and the ShowShadow calls below use slot 4 for their shadow,
		// while RealPos picks the parent each model is attached to.
		soldiersParent = soldiersParent4;
		
		// No specialists are added on levels 9, 12 and 29.
		if (MenuProperties.nextLevel != 9 && MenuProperties.nextLevel != 12 && MenuProperties.nextLevel != 29)
		{
			int deltaForceCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.deltaForce);
			// A specialist appears only when at least one is owned and its type sits in one of the
			// three grooves.
			if(deltaForceCount > 0 && IsHaveSpecial(PlayerPurchasedStuff.ItemType.deltaForce))
			{
				Transform soldier = CreateSpecialist(deltaForce,RealPos(PlayerPurchasedStuff.ItemType.deltaForce),totalSoldiers,1.2f,ref soldiersCounter);
				Material[] temp = soldier.transform.FindChild("Cylinder002").renderer.materials;
				// Each specialist type uses fixed diffuseMaterials indexes up to 10, so the array
				// needs at least 11 entries.
				temp[0] = diffuseMaterials[2];
				soldier.transform.FindChild("Cylinder002").renderer.materials = temp;
				
				soldier.localPosition = new Vector3(0,0,0);
				
				ShowShadow(soldiersParent);
			}
			
			int machineGunCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.machineGunner);
			if(machineGunCount > 0 && IsHaveSpecial(PlayerPurchasedStuff.ItemType.machineGunner))
			{
				Transform soldier = CreateSpecialist(machineGunner,RealPos(PlayerPurchasedStuff.ItemType.machineGunner),totalSoldiers,1.0f,ref soldiersCounter);
				
				Material[] temp = soldier.transform.FindChild("Cylinder002").renderer.materials;
				temp[0] = diffuseMaterials[8];
				soldier.transform.FindChild("Cylinder002").renderer.materials = temp;

				// The machine gunner's weapon mesh is reached by its bone path and gets
				// diffuseMaterials[7].
				temp = soldier.transform.Find("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box001").renderer.materials;
				temp[0] = diffuseMaterials[7];
				soldier.transform.Find("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box001").renderer.materials = temp;
				
				soldier.localPosition = new Vector3(0,0,0);
				
				ShowShadow(soldiersParent);
			}
			
			int gatlingGunCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.gatlingGunner);
			if(gatlingGunCount > 0 && IsHaveSpecial(PlayerPurchasedStuff.ItemType.gatlingGunner))
			{
				Transform soldier = CreateSpecialist(gatlingGunner,RealPos(PlayerPurchasedStuff.ItemType.gatlingGunner),totalSoldiers,1.0f,ref soldiersCounter);
				// Clears the pitch left from the spawn rotation and keeps the yaw, so the gatling
				// gunner stands upright.
				Vector3 euler= soldier.localRotation.eulerAngles;
				euler.x = 0f;
				soldier.localPosition = new Vector3(0,0,0);
				soldier.localRotation = Quaternion.Euler(euler);
				
				Material[] temp = soldier.transform.FindChild("Cylinder002").renderer.materials;
				temp[0] = diffuseMaterials[10];
				soldier.transform.FindChild("Cylinder002").renderer.materials = temp;
				
				temp = soldier.transform.Find("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/gatling_gun").renderer.materials;
				temp[0] = diffuseMaterials[9];
				soldier.transform.Find("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/gatling_gun").renderer.materials = temp;
				ShowShadow(soldiersParent);
			}
			
			int medicCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.medic);
			if(medicCount > 0 && IsHaveSpecial(PlayerPurchasedStuff.ItemType.medic))
			{
				Transform soldier = CreateSpecialist(medic,RealPos(PlayerPurchasedStuff.ItemType.medic),totalSoldiers,1.0f,ref soldiersCounter);
				
				Material[] temp = soldier.transform.FindChild("Cylinder002").renderer.materials;
				temp[0] = diffuseMaterials[3];
				soldier.transform.FindChild("Cylinder002").renderer.materials = temp;
				
				soldier.localPosition = new Vector3(0,0,0);
				
				ShowShadow(soldiersParent);
			}
			
			int airborneCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.airborne);
			if(airborneCount > 0 && IsHaveSpecial(PlayerPurchasedStuff.ItemType.airborne))
			{
				Transform soldier = CreateSpecialist(airborne,RealPos(PlayerPurchasedStuff.ItemType.airborne),totalSoldiers,1.0f,ref soldiersCounter);
				
				Material[] temp = soldier.transform.FindChild("Cylinder002").renderer.materials;
				temp[0] = diffuseMaterials[4];
				soldier.transform.FindChild("Cylinder002").renderer.materials = temp;
				
				soldier.localPosition = new Vector3(0,0,0);
				ShowShadow(soldiersParent);
			}
			
			int grenadierCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.grenadier);
			if(grenadierCount > 0 && IsHaveSpecial(PlayerPurchasedStuff.ItemType.grenadier))
			{
				Transform soldier = CreateSpecialist(grenadier,RealPos(PlayerPurchasedStuff.ItemType.grenadier),totalSoldiers,1.0f,ref soldiersCounter);
				
				Material[] temp = soldier.transform.FindChild("Cylinder002").renderer.materials;
				temp[0] = diffuseMaterials[0];
				temp[1] = diffuseMaterials[1];
				soldier.transform.FindChild("Cylinder002").renderer.materials = temp;
				
				soldier.localPosition = new Vector3(0,0,0);
				
				ShowShadow(soldiersParent);
			}
			
			int flamerCount = PlayerPurchasedStuff.GetItemCount(PlayerPurchasedStuff.ItemType.flamer);
			if(flamerCount > 0 && IsHaveSpecial(PlayerPurchasedStuff.ItemType.flamer))
			{
				Transform soldier = CreateSpecialist(flamer,RealPos(PlayerPurchasedStuff.ItemType.flamer),totalSoldiers,1.0f,ref soldiersCounter);
				
				Material[] temp = soldier.transform.FindChild("Cylinder002").renderer.materials;
				temp[0] = diffuseMaterials[5];
				soldier.transform.FindChild("Cylinder002").renderer.materials = temp;

				// The flamer's weapon mesh gets the same array as the body, so its first material
				// is diffuseMaterials[5] as well.
				soldier.transform.Find("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box003").renderer.materials = temp;
				
				soldier.localPosition = new Vector3(0,0,0);
				
				ShowShadow(soldiersParent);
			}
		}
			
			
			// Random idles start only after every soldier and specialist has been registered. Then
			// the working slot is cleared.
			if(randomIdleAnimationScript != null)
			{
				randomIdleAnimationScript.SetRandomIdles();
			}
			soldiersParent = null;
	}
	
	IEnumerator WaitToMaterialUpdate(float seconds)
	{
		yield return new WaitForSeconds(seconds);
	}
	
	/// <summary>
	/// Maps groove 0, 1 and 2 to slots 4, 5 and 6. When several grooves hold the same type, the
	/// lowest groove wins. A type held by no groove falls back to slot 4.
	/// </summary>
	public Transform RealPos(PlayerPurchasedStuff.ItemType item)
	{
		if (item == SpecialData.GetInstance().spGroove[0].type)
		{
			return soldiersParent4;
		}
		else if (item == SpecialData.GetInstance().spGroove[1].type)
		{
			return soldiersParent5;
		}
		else if (item == SpecialData.GetInstance().spGroove[2].type)
		{
			return soldiersParent6;
		}
		
		return soldiersParent4;
	}
	
	/// <summary>
	/// Reports whether any of the first three grooves holds the type, so spGroove needs at least
	/// three entries.
	/// </summary>
	public bool IsHaveSpecial(PlayerPurchasedStuff.ItemType item)
	{
		for (int i=0;i<3;i++ )
		{
			if (SpecialData.GetInstance().spGroove[i].type == item)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each LevelEnd redirect opens its panel once and is then reset to -1, so per-frame polling
	/// does not repeat it. The flag is cleared even if the toggle was dropped by the lock.
	/// </summary>
	private void ShowStrengthen()
	{
		if (LevelEnd.gotoSpecial == 1) {
			ArmorButton();
			LevelEnd.gotoSpecial = -1;
		} 
		if (LevelEnd.gotoEquip == 1) {
			GunButton();
			LevelEnd.gotoEquip = -1;
		}
	}

	public GameObject specialBuyGelin;
	public GameObject specialBuyFlamer;
	public GameObject specialBuyMachine;
	public GameObject specialLegend;
	public GameObject weaponGiftBuy;
	public GameObject weaponsRocketGift;
	public GameObject specialistGift;
	
	/// <summary>
	/// The flamer, machine gunner and legend buttons are turned off here every time. The specialist
	/// gift shows until it is bought or any of airborne, medic or machine gunner is owned
	/// permanently. The gatling offer shows only when the gift is hidden, isBuySpecial is -1 and
	/// the gatling gunner is not permanent.
	/// </summary>
	public void SetGiftState()
	{
		specialBuyFlamer.SetActive(false);
		specialBuyMachine.SetActive(false);
        specialLegend.SetActive(false);
        specialistGift.SetActive(!ShopInventory.IsItemBought(ItemBase.ItemName.SpecialistGift) &&
                         !SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].isForver &&
			             !SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].isForver &&
							 !SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].isForver);
        specialBuyGelin.SetActive(!specialistGift.activeSelf && MenuProperties.isBuySpecial == -1 && 
                         !SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.gatlingGunner].isForver);
		// The rocket gift shows until either rocket item is bought. The weapon gift shows after a
		// rocket item is bought, while none of WeaponGift, WeaponsFlame and WeaponsShotgun is. For
		// example, owning only WeaponsRocket shows the weapon gift and hides the rocket gift.
		weaponsRocketGift.SetActive(!ShopInventory.IsItemBought(ItemBase.ItemName.WeaponRocketGift) && 
		                !ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsRocket));
		weaponGiftBuy.SetActive((ShopInventory.IsItemBought(ItemBase.ItemName.WeaponRocketGift) || 
		                      ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsRocket)) &&
		                      (!ShopInventory.IsItemBought(ItemBase.ItemName.WeaponGift) && 
		 			 	!ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsFlame)) &&
						!ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsShotgun));

		// When both upper offers are hidden, the two weapon buttons take the gatling offer's y
		// position, so they move into that row.
		if(!specialistGift.activeSelf && !specialBuyGelin.activeSelf)
		{
			Vector3 temp = weaponsRocketGift.transform.localPosition;
			temp.y = specialBuyGelin.transform.localPosition.y;
			weaponsRocketGift.transform.localPosition = temp;

			temp = weaponGiftBuy.transform.localPosition;
			temp.y = specialBuyGelin.transform.localPosition.y;
			weaponGiftBuy.transform.localPosition = temp;
		}
	}

	//特殊士兵推送界面
	public void ShowPush()
	{ 
		switch (MenuProperties.nextLevel)
		{
			case 3:
			if(firstThird)
			{
				if(!ShopInventory.IsItemBought(ItemBase.ItemName.WeaponRocketGift) && !ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsRocket))
				{
						WeaponsRocket();
				}
				else if(!ShopInventory.IsItemBought(ItemBase.ItemName.WeaponGift) && !ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsFlame) && !ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsShotgun))
				{
					ShowWeaponGift();
				}
			
				firstThird = false;
			}
			break;
			case 5:
			if(firstFive)
			{
				if(!ShopInventory.IsItemBought(ItemBase.ItemName.WeaponRocketGift) && !ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsRocket))
				{
					WeaponsRocket();
				}
				else if(!ShopInventory.IsItemBought(ItemBase.ItemName.WeaponGift) && !ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsFlame) && !ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsShotgun))
				{
					ShowWeaponGift();
				}
			
				firstFive = false;
			}
			break;
			case 4:
			if(firstFour)
			{
                if (!ShopInventory.IsItemBought(ItemBase.ItemName.SpecialistGift) &&
                    !SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].isForver &&
					 !SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].isForver &&
						!SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].isForver)
				{
					SpecialistGift();
                }
                else if (MenuProperties.isBuySpecial == -1)
				{
					ShowSpecialTuisongGelin();
				}
				firstFour = false;			
        	}
			break;
			case 6:
        	if(firstSix)
			{
                if (!ShopInventory.IsItemBought(ItemBase.ItemName.SpecialistGift) &&
                    !SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.airborne].isForver &&
					 !SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].isForver &&
						!SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.machineGunner].isForver)
				{
					SpecialistGift();
                }
                else if (MenuProperties.isBuySpecial == -1)
				{
					ShowSpecialTuisongGelin();
				}
				firstSix = false;
			}
			break;
		}
	}

	public GameObject[] grooveInfo;

	/// <summary>
	/// Each array is indexed 0 to 2 by groove in InitGrooveInfo, so each needs at least three
	/// entries.
	/// </summary>
	public GameObject[] lockInfo;
	public GameObject[] unlockInfo;
	public GameObject[] changeInfo;
	
	public GameObject[] lockBt;
	public GameObject[] unlockBt;
	public GameObject[] changeBt;
	public GameObject leaderIcon;
	
	
	/// <summary>
	/// Selected groove for the specialist panel, from 0 to 2. ArmorButton resets it to 0, so
	/// callers assign it after calling ArmorButton.
	/// </summary>
	public int grooveID = 0;
	
	
	/// <summary>
	/// Car missions hide all groove widgets and the leader icon. Otherwise each groove shows
	/// exactly one state: locked when not bought, unlocked when bought but empty, and change when a
	/// specialist fills it.
	/// </summary>
	public void InitGrooveInfo()
	{
		if(MenuProperties.isCarMission()){
			for (int i=0;i<3;i++ )
			{
				lockInfo[i].gameObject.SetActive(false);
				unlockInfo[i].gameObject.SetActive(false);
				changeInfo[i].gameObject.SetActive(false);
				
				lockBt[i].gameObject.SetActive(false);
				unlockBt[i].gameObject.SetActive(false);
				changeBt[i].gameObject.SetActive(false);
			}
			leaderIcon.gameObject.SetActive(false);
		}else{
			for (int i=0;i<3;i++ )
			{
				if (!SpecialData.GetInstance().spGroove[i].isBuy)
				{
					lockInfo[i].gameObject.SetActive(true);
					unlockInfo[i].gameObject.SetActive(false);
					changeInfo[i].gameObject.SetActive(false);
					
					lockBt[i].gameObject.SetActive(true);
					unlockBt[i].gameObject.SetActive(false);
					changeBt[i].gameObject.SetActive(false);				
				}
				else if (SpecialData.GetInstance().spGroove[i].type == PlayerPurchasedStuff.ItemType.empty)
				{
					lockInfo[i].gameObject.SetActive(false);
					unlockInfo[i].gameObject.SetActive(true);
					changeInfo[i].gameObject.SetActive(false);
					
					lockBt[i].gameObject.SetActive(false);
					unlockBt[i].gameObject.SetActive(true);
					changeBt[i].gameObject.SetActive(false);
				}
				else
				{
					lockInfo[i].gameObject.SetActive(false);
					unlockInfo[i].gameObject.SetActive(false);
					changeInfo[i].gameObject.SetActive(true);
					
					lockBt[i].gameObject.SetActive(false);
					unlockBt[i].gameObject.SetActive(false);
					changeBt[i].gameObject.SetActive(true);
				}
			}
			leaderIcon.gameObject.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// Only shows a toast. Groove 0 itself is unlocked in Start from campaign progress.
	/// </summary>
	public void UnlockGroove1()
	{
        MM.showToast("通关1-1解锁");
	}

    /// <summary>
    /// Unlocks groove 1 once campaign progress reaches 4, then refreshes and saves. Below that, it
    /// shows a toast.
    /// </summary>
    public void UnlockGroove2()
    {
        if(MenuProperties.campaignProgress >= 4)
        {
            SpecialData.GetInstance().spGroove[1].isBuy = true;
            InitGrooveInfo();
            LocalDataManager.saveData<SpecialData>(SpecialData.GetInstance());
        }else{
			MM.showToast("通关1-3解锁");
		}
    }
	/// <summary>
	/// The item the next BuySelectItem call buys. The Buy wrappers set it, and it defaults to
	/// Grenade.
	/// </summary>
	ItemBase.ItemName selectItem = ItemBase.ItemName.Grenade;
	/// <summary>
	/// Costs 80 dog tags. Without enough tags, this object, the method name and the price of 80 are
	/// handed to ShopInventory.setRebuyItem instead.
	/// </summary>
	public void UnlockGroove3()
	{
		if (DogTags.GetDogTags() >= 80) {
			DogTags.ReduceDogTags(80);
			SpecialData.GetInstance().spGroove[2].isBuy = true;
			InitGrooveInfo();
			LocalDataManager.saveData<SpecialData>(SpecialData.GetInstance());
		}else{
			ShopInventory.setRebuyItem(ItemBase.ItemName.None,this,"UnlockGroove3",string.Empty,80,true);
		}
	}
	
	/// <summary>
	/// The first groove also advances a running tutorial to its next task.
	/// </summary>
	public void EquipGroove1()
	{
		ArmorButton();
		grooveID = 0;
		if(TutorialNew.Tutorialing)
		{
			TutorialNew.Instance.StartNextTask(1);
		}
	}
	
	public void EquipGroove2()
	{
		ArmorButton();
		grooveID = 1;
	}
	
	public void EquipGroove3()
	{
		ArmorButton();
		grooveID = 2;
	}
	
	public void ChangeGroove1()
	{
		ArmorButton();
		grooveID = 0;
	}
	
	public void ChangeGroove2()
	{
		ArmorButton();
		grooveID = 1;
	}
	
	public void ChangeGroove3()
	{
		ArmorButton();
		grooveID = 2;
	}
	
	public void onNewYearTs()
	{
		GameObject.Instantiate(Resources.Load("Recommend/NewYearPrefab"), new Vector3(0,0,0), Quaternion.identity);
	}
	
	public void BuyGrenade()
	{
		selectItem = ItemBase.ItemName.Grenade;
		BuySelectItem();
	}
	
	public void BuyBazooka()
	{
		selectItem = ItemBase.ItemName.Bazooka;
		BuySelectItem();
	}
	
	public void BuyAirstrike()
	{
		selectItem = ItemBase.ItemName.AirStrike;
		BuySelectItem();
	}
	
	/// <summary>
	/// The statistics string is "0|price|missionCode|1|1". For example, a price of 30 on level 5
	/// with 2 stars gives "0|30|52|1|1". When affordable, the item is bought, tags deducted, data
	/// saved, labels refreshed and the rebuy state reset.
	/// </summary>
	public void BuySelectItem()
	{
		ShopItem item = ShopInventory.GetItem(selectItem);
		int missionNum = MenuProperties.nextLevel;
		int levelStars = LevelStatics.GetLevelStars();
		string not_parameter = "0|" + item.GetPrice().medalPrice + "|" + (missionNum * 10 + levelStars) + "|1|1";
		if (item.CanPlayerAfford(0, DogTags.GetDogTags()))
		{
			ShopInventory.BuyItem(selectItem);
			DogTags.ReduceDogTags(item.GetPrice().medalPrice);
			SaveSystem.Save();
			UpdateItemAmount();
			Statistics.sendSuc(Statistics.Event_MainID_Buy, selectItem.ToString() + "_insquad", not_parameter);
			ShopInventory.resetRebuy();

			if (MM.useTalkingdata())
			{
			TDGAItem.OnPurchase(item.GetItemNameAsString(), 1, item.GetPrice().medalPrice);
			}
		}
		else
		{
			// When unaffordable, the rebuy request names this method, and selectItem still holds
			// the chosen item for that later call.
			ShopInventory.setRebuyItem(selectItem,this,"BuySelectItem",not_parameter,true);

		}
	}
	
	/// <summary>
	/// Every label is optional; a null label is skipped. Amounts come from PlayerInventory and
	/// prices from each item's medal price.
	/// </summary>
	public void UpdateItemAmount()
	{		
		if (ItemAmount_Grenade != null) {
			ItemAmount_Grenade.Text = "" + PlayerInventory.getGrenadeAmount();
		}
		
		if (ItemAmount_Bazooka != null) {
			ItemAmount_Bazooka.Text = "" + PlayerInventory.getBazookaAmount();
		}
		
		if (ItemAmount_Airstrike != null)
		{
			ItemAmount_Airstrike.Text = "" + PlayerInventory.getAirStrikeAmount();
		}
		
		if (ItemPrice_Grenade != null) {
			ItemPrice_Grenade.Text = "" + ShopInventory.GetItem(ItemBase.ItemName.Grenade).GetPrice().medalPrice;
		}
		
		if (ItemPrice_Bazooka != null) {
			ItemPrice_Bazooka.Text = "" + ShopInventory.GetItem(ItemBase.ItemName.Bazooka).GetPrice().medalPrice;
		}
		
		if (ItemPrice_Airstrike != null)
		{
			ItemPrice_Airstrike.Text = "" + ShopInventory.GetItem(ItemBase.ItemName.AirStrike).GetPrice().medalPrice;
		}
	}
}
