using System;
using UnityEngine;

/// <summary>
/// Main menu screen controller. It hides and shows the 2D and 3D groups by moving them, runs
/// one-time startup setup, and applies the daily reset.
/// </summary>
public class MainScreenLogic : MonoBehaviour
{
	public GameObject topBar;
	public GameObject twoDElemenents, threeDElemenents;
	public GameObject ExitLeshi;

	//Points to logic of topbar
	private TopBarLogic topBarLogic;
	
	//Duration of hiding/showing objects
	private readonly float hideDuration;
	private readonly float showDuration;
	
	//Positions of 2D and 3D objects when hidden/out of menu
	private readonly Vector3 hide2DPosition = new Vector3(-370, 0, 666);
	private readonly Vector3 hide3DPosition = new Vector3(-270, 0, 0);
	
	private float menuPlayTime = 0;
	private bool lateOffersShow;
	private bool Exiting;
	
	private void Awake()
	{
		Application.targetFrameRate = 60; //To prevent situations where a mid range smartphone is limited to 30fps due to frame limit

		// hide add more medals and shoot, and more games buttons
		twoDElemenents.transform.FindChild("MiddleBelow").localScale = Vector3.zero;
		// Only app id 9071 keeps the MoreLeftTop button. Scaling to zero hides it while leaving
		// the object active.
		if(!MM.getAppid().Equals("9071")){
		twoDElemenents.transform.FindChild("MoreLeftTop").localScale = Vector3.zero;
		}
		// The exit button stays visible only for app id 9188.
		if(!MM.getAppid().Equals("9188")){
		ExitLeshi.transform.localScale = Vector3.zero;
		}
	}
	
	/**
	 * Sets the alarm
	 * the daily is reset value
	 */
	private void CheckEverydayCheck()
	{
		// The last login is stored as ticks. A stored 0 means year 1, so the first run always
		// counts as a new day.
		System.DateTime lastDate = new System.DateTime(MenuProperties.lastLogin);
		System.DateTime nowDate = System.DateTime.Now;
		//如果是当天第一次登陆
		if(lastDate.Date < nowDate.Date){
			//那么记录当前的登录时间
			MenuProperties.lastLogin = nowDate.Ticks;
			//登录的次数加一
			MenuProperties.LoginCount ++;
			Statistics.sendSuc(Statistics.Event_MainID_LoginCount,string.Empty,string.Empty+MenuProperties.LoginCount);
			//如果有vip
			if(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Vip)){
				System.DateTime VipEndDate = new System.DateTime(MenuProperties.VipEndDate);
				//判断vip的结束日期，如果已经结束了，则arpu双倍和经验双倍失效
				if(nowDate.Date > VipEndDate.Date){
					PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.CPx2);
					PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.XPx2);
					//vip 的特权清空
					PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.Vip);
					// Shop stock is restored so the expired items can be bought again.
					ShopInventory.SetToMax(ItemBase.ItemName.CPx2);
					ShopInventory.SetToMax(ItemBase.ItemName.XPx2);
					ShopInventory.SetToMax(ItemBase.ItemName.Vip);
					PlayerPurchasedStuff.UseItem(PlayerPurchasedStuff.ItemType.cp2);
					PlayerPurchasedStuff.UseItem(PlayerPurchasedStuff.ItemType.xp2);

				}
			}
			//如果没有每日礼包，则显示每日的登录签到页面
			if(!PlayerInventory.DoesPlayerHave(ItemBase.ItemName.SpecialPresent)){
				MenuProperties.showSpecialPresent = true;
			}
			//如果没有幅度福利包，则显示每日幅度福利
			if(!PlayerInventory.DoesPlayerHave(ItemBase.ItemName.FuliPack)){
				MenuProperties.showFuliEveryday = 0;
			}
			//当天游戏总时间
			MenuProperties.PlayTime = 0;
			//当天过的关卡数
			MenuProperties.MissionSucCount = 0;
			MenuProperties.showEverydayLogin = true;
			MenuProperties.ClickSoldierCount = 0;
			MenuProperties.ResetUniformTS ();
		}
	}
	
	/**
	 * 发送请求，从服务器端获取杯子道具的信息
	 */
	private void getParamFormSvr(){
		MM.sendMessage(MM.MSG_ID_GetStartItemNum,string.Empty);
	}
	
	/*
	 * Initiate
	 */
	private void Start()
	{
		topBarLogic = topBar.GetComponent<TopBarLogic>();

		// Start runs on every menu load. The flag separates a return to the menu from a cold
		// start.
		if (MenuProperties.mainMenuLoaded)
		{
			//when phones are turned to log out, phones goes to map screen end new upgrades is 
			//flied in on background, which is not desired by us.
			StartHide2DObjects();
			StartHide3DObjects();
			topBar.GetComponent<TopBarLogic>().SetStatePlain(TopBarLogic.TopBarState.MapScreen);
			topBar.GetComponent<TopBarLogic>().mapScreenLogic.ShowMap(true);

			topBarLogic.AnimateIn();
		}
		
		// only on first menu logic call--this code comes when game intialize!
		if (!MenuProperties.mainMenuLoaded) 
		{
			PlayerUpgrades.LoadUpgrades();
			TextManager.LoadLanguage(LanguageDetect.getLanguageFileFromAutoDetect());
	
			IAPagent.Init();
			NewButtonAgent.Init();
			PlayerPurchasedStuff.Start ();
	
			if (GameSettings.IsLowiPhoneGeneration())
				MenuProperties.videoRecording = false;
	
			// This skips loading when save data is already in memory, so it is not overwritten.
			if (!SaveSystem.HaveFirstLoaded()) {
				SaveSystem.Load ();
			}
			SaveSystem.LoadSoldiers(); //	Load soldiers from save/load to remember all details with their PersistentXMLs
			VIPManager.Refresh();
			SpecialPresentManager.Refresh();
			LevelStatics.gameMode = GameSettings.GameMode.Mission;
			NamePool.init();
			RankPool.init();
			// This is set only on a cold start, so the offer and telemetry setup in Update runs
			// once per launch.
			lateOffersShow = true;
			//must be called after NamePool and SolderStatic has initialed.
			SpecialData.instance = LocalDataManager.readData<SpecialData>();
			SpecialistBuy.InitSoldier();
		}
		
		MenuProperties.SetNewItems();
		PlayerPurchasedStuff.GetSpecialistFromStorage();

		//First time login reward of CP and Medals
		if (MenuProperties.nextLevel == 1 && !MenuProperties.isFirstCPAndMedalReceived) {
			MenuProperties.isFirstCPAndMedalReceived = true;
			CommandPoints.AddCommandPoints(GameSettings.CpFirstTimeLogin);
			CommandPoints.AddPermanentCommandPoints(GameSettings.CpFirstTimeLogin);
			DogTags.AddDogTags(GameSettings.MedalFirstTimeLogin);
			DogTags.AddPermanentDogTags(GameSettings.MedalFirstTimeLogin);
			if(MM.useTalkingdata()){
			TDGAVirtualCurrency.OnReward(GameSettings.MedalFirstTimeLogin,"新手奖励"); //收获虚拟币的数量，收获虚拟币的原因
			}
		}

		// This runs after the first-login reward and before the save below, so both are persisted
		// together.
		CheckEverydayCheck();
		getParamFormSvr();
		
		if (GameSettings.IsLowiPhoneGeneration())
			GameSettings.updateLookAtSkipCount = GameSettings.updateLookAtSkipCountLowIPhone;
		else
			GameSettings.updateLookAtSkipCount = GameSettings.updateLookAtSkipCountHighIPhone;
		
		SaveSystem.Save();

		menuPlayTime = Time.time;

		// for Consdroid only
		// to avoid bug of CN when player finish all after CN release
		// with soldier being aginst, so we need set CN as lock.
		if (MenuProperties.campaignProgress == 23 && MenuProperties.GetLevelStars(23) > 0)
			MenuProperties.campaignProgress = 25;
		
		// for fix flide in the boot camp mission.
		NewYearIconManager.reset ();
	}
	
	void Update () {
		// The L key spawns the gift prefab in every build, not only in the editor.
		if(Input.GetKeyDown(KeyCode.L))//『WeaponGiftPrefab-20130703.prefab』，武器商店需要用到
		{
			Instantiate(Resources.Load("WeaponGiftPrefab"), new Vector3(0, 0, 50), Quaternion.identity);
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
				ExitGame();
		}

		// Terms are shown once, and only after the UI is allowed.
		if (!MenuProperties.ageVerificationShown)
		{
			if(ZalrizoStuff.canShowUI)
			{
				Terms.showTermsUI();
				MenuProperties.ageVerificationShown = true;
			}
		}
		if(lateOffersShow){
			Debug.Log("MainScreenLogic.Update(): "+ZalrizoStuff.telemeryAllowed+";"+ZalrizoStuff.canShowUI);
			// If neither branch applies, the flag stays set and this is checked again every frame.
			if (ZalrizoStuff.telemeryAllowed) {	//Means terms must be shown before it updates
				Debug.Log("Update2");
				ZalrizoStuff.ActivateOffers();
				lateOffersShow = false;
				FlurryAgent.Init();
				AchievementAgent.Init();
				SaveSystem.Save();
			} else if(!ZalrizoStuff.canShowUI) {
				AchievementAgent.Init();
				MenuProperties.videoRecording = false;
				lateOffersShow = false;
			}
		}
	}
	
	public void OpenName() {
		MM.OpenName();
		Debug.Log("打开实名认证");
	}
	public void OpenXieYi() {
		MM.OpenXieYi();
		Debug.Log("打开用户协议");
	}
	public void OpenJianHu() {
		MM.OpenJianHu();
		Debug.Log("打开监护工程");
	}

	/*
	 * Fire off button
	 */
	public void ForwardButton()
	{
		topBarLogic.SetState(TopBarLogic.TopBarState.MapScreen);
		PlayerUpgrades.UpdateValues();
		topBarLogic.AnimateIn();
		ZalrizoStuff.DeactivateOffers();
		// The Gumi dialog takes priority. The seven-day offer can only show on a press where Gumi
		// did not.
		if (AndroidToU3DUIMsgCtrl.AllActivityType.ContainsKey ("88") && !MenuProperties.HaveShowGumi &&  MenuProperties.campaignProgress > 0) {
			MenuProperties.HaveShowGumi  = true;
			Instantiate(Resources.Load("GumiGetPrefab"));
		} else if (System.DateTime.Now > Sevendaybuy.starttime && System.DateTime.Now < Sevendaybuy.endtime
				&& MenuProperties.campaignProgress>3 && !MenuProperties.HaveShowSevenday) {
			MenuProperties.HaveShowSevenday = true;
			//toggle dialog
			if (System.DateTime.Now > Sevendaybuy.starttime && System.DateTime.Now < Sevendaybuy.endtime) {
				Instantiate(Resources.Load("EventDlg/Sevendaybuy"));
			}
		}
		
		Debug.Log ("ForwardButton pressed_"+44);
		/**
		 * 显示激励广告
		 */
		if (MM.isshowAds)
		{
			//44表示「继续」
			MM.ShowJinliAds(44,"1");
		}
	}

	/*
	 * The functions doing the actual job of changing menus
	 */
	public void OptionsButton()
	{
		Debug.Log ("OptionsButton pressed");
		ResetToHiddenState(); //reset the 2D and 3D objects
		topBarLogic.SetState(TopBarLogic.TopBarState.Options);
	}
	
	private void StartHide2DObjects()
	{
		// Sets the position at once, with no animation.
		twoDElemenents.transform.position = hide2DPosition;
	}
	
	private void StartHide3DObjects()
	{
		threeDElemenents.transform.position = hide3DPosition;
	}
	
	public void Hide2DObjects()
	{
		ZalrizoStuff.DeactivateOffers();
		iTween.MoveTo(twoDElemenents, hide2DPosition, hideDuration);
	}
	
	private void Hide3DObjects()
	{
		iTween.MoveTo(threeDElemenents, hide3DPosition, hideDuration);
	}
	
	public void Show2DObjects()
	{
		if(ZalrizoStuff.telemeryAllowed){
			ZalrizoStuff.ActivateOffers();
		}else{
			
		}
		// Only x differs from the hidden position, so the group slides horizontally.
		Vector3 targetPos = new Vector3(0, 0, 666);
		iTween.MoveTo(twoDElemenents, targetPos, showDuration);
	}
		
	private void Show3DObjects()
	{
		iTween.MoveTo(threeDElemenents, Vector3.zero, showDuration);
	}
		
	public void Show3Dand2DObjects()
	{
		Show2DObjects();
		Show3DObjects();
	}
	
	
	void OnGUI()
	{
		ZalrizoStuff.OnGUI();
	}
		
	/*
	 * Resets both 2D and 3D elements to the hidden state
	 */
	public void ResetToHiddenState()
	{
		Hide2DObjects();
		Hide3DObjects();
	}
	

	public void Login360()
	{
		// Creates the SDK host only when missing, so repeated logins never add a duplicate.
		if(GameObject.Find("MMSDK")==null){
		GameObject MMSDKobj = new GameObject(); 
		MMSDKobj.name = "MMSDK";
		MMSDKobj.AddComponent<MMSDK>();
		}
		MM.DoSdkLogin_360();
	}
	void MoreBtn() {
				Debug.Log ("dian xin More Btn");
			 
			Application.OpenURL ("http://m.play.cn/");
	}

	private void ListLoadedTextures() {
		UnityEngine.Object[] goos = Resources.FindObjectsOfTypeAll(typeof(Texture));
		string textureLog = string.Empty;
		for (int i = 0; i < goos.Length; i++) {
			if (goos[i].name == string.Empty)
				continue;
			textureLog += i + ". " + goos[i].name + " - " + ((Texture)goos[i]).width + "x" + ((Texture)goos[i]).height + "\n";
			
			// Can not print all textures at once
			if (i == 500)
			{
				Debug.Log(textureLog);
				textureLog = string.Empty;
			}
		}
		Debug.Log(textureLog);	
	}
	/*
	 * Clean up the texts
	 */	
	void OnDestroy()
	{
		// Adds the time since Start to the menu total. For example, Start at 10 s and destroy at
		// 70 s adds 60 s.
		menuPlayTime = Time.time - menuPlayTime;
		MenuProperties.menuTotalTime += menuPlayTime;	
	}
	/**
	 * 退出游戏
	 */
	public void ExitGame()
	{
		// Stops repeated Escape presses from stacking popups. PopupCall clears the flag.
		if(!Exiting){
			if(!MM.useUnityExit()){
				MM.ExitGame();
			}else{
				// App 9188 quits without asking for confirmation.
				if(MM.getAppid().Equals("9188")){
					Application.Quit();
					return;
				}
			Exiting = true;
			PopupFactory.CreateCustomPopup(PopupController.PopupImage.Basic, "退出游戏", "你确定要退出游戏么?", new PopupCallMethod(PopupCall), 2);
			}
		}
	}
	public void PopupCall(PopupResult result)
	{
		Debug.Log((result == PopupResult.OK)?"确定 退出游戏": "取消 退出游戏");
		Exiting = false;
		if (result == PopupResult.OK) {
			// These app ids quit through Unity, and all others exit through MM.
			if (MM.getAppid ().Equals ("9072")||MM.getAppid ().Equals ("9069")||MM.getAppid ().Equals ("9070")||MM.getAppid().Equals ("9071")) {
				Application.Quit ();
			} else {
				MM.ExitGame ();
			}
			if (MM.useTalkingdata ()){
				// Any failure is swallowed so that sending analytics cannot block the exit.
				try{
				TalkingDataGA.OnEnd(); //游戏退出时调用，将缓存到本地的数据发送到服务器。
				}catch{
				}
			}
		}
	}
}
