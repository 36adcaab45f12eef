/*
 * Drives the menu's top bar: it shows the command-point and medal balances, tracks the current
 * menu screen in currentState, and routes the back, shop, options, about, event and community
 * buttons. SetState records the new state and shows the matching screen through mainScreenLogic,
 * mapScreenLogic or squadLogic. BackButton picks its action from currentState. The options and
 * about panels are prefabs loaded from Resources; optionsLogic and aboutLogic are non-null while
 * each is open, and lastState restores the screen when options closes. Update also handles Escape,
 * refreshes the balances and pulses the plus highlight on a timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TopBarLogic : MonoBehaviour
{
		public SpriteText CPAmount;
		public SpriteText MedalAmount;
		private TopBarState currentState = TopBarState.MainScreen;
		/// <summary>
		/// Screen to return to when options closes; OptionsButton sets it just before switching to
		/// Options.
		/// </summary>
		private TopBarState lastState = TopBarState.MainScreen;
		/// <summary>
		/// The -1 start values make the first UpdateCurrency call write both labels for any
		/// non-negative balance.
		/// </summary>
		int lastCPAmount = -1;
		int lastMedalAmount = -1;
    public MainScreenLogic mainScreenLogic;
    public MapScreenLogic mapScreenLogic;
    public SquadLogic squadLogic;
	
    private OptionsLogic optionsLogic;
    private AboutLogic aboutLogic;
	/// <summary>
	/// Only one of these two is used, chosen by whether MM.getAppid() equals "9178"; non-null means
	/// ShopButton has opened that menu.
	/// </summary>
	private RealMoneyMenuNew realMoneyMenu = null;
    private RealMoneyMenuNewWeChat realMoneyMenu_New = null;
	
	/// <summary>
	/// Update adds Time.deltaTime to flashIntervalCounter and pulses once the counter exceeds
	/// flashInterval, so with 3 the first pulse comes just after 3 seconds.
	/// </summary>
	public float flashInterval = 3f;
	private float flashIntervalCounter = 0f;
	public GameObject plusHilight;
	public GameObject plusParticles;
	/// <summary>
	/// Holds only the latest particle instance; DestroyPlusParticles destroys whatever it refers to
	/// when its wait ends.
	/// </summary>
	private Transform plusParticlesTemp;
	
	private Transform mTransform;
	
	/// <summary>
	/// Resting local position, plus a copy 35 units higher; AnimateIn and AnimateOut tween between
	/// the two.
	/// </summary>
	private Vector3 orgPos;
	private Vector3 hidePos;
	/// <summary>
	/// OptionsButton flips showReset, and OnGUI draws its controls only while it is true; canReset
	/// picks whether OnGUI shows the Reset button or the Yes/No prompt.
	/// </summary>
	private bool showReset = true;
	private bool canReset = true;
    /// <summary>
    /// BackButton sets this and UnlockBackButton clears it 0.5 s later, so a second press inside
    /// that window is ignored.
    /// </summary>
    private bool backButtonLocked;
    public bool showDebugButtons = true;
    private GameObject communityButton;

    private void Start ()
    {
		// Fills the balance labels before the bar is ever shown.
		UpdateCurrency();
		
		mTransform = this.transform;
		
		// Both positions start from the current one; for example, a y of 200 gives a hidden y of
		// 235.
		hidePos = orgPos = mTransform.localPosition;
		hidePos.y+=35f;
		
		// The bar starts hidden above its resting spot until AnimateIn slides it down.
		mTransform.localPosition = hidePos;

        // ShowCommunity needs this child to exist at TopLeft/CommunityButton.
        communityButton = this.transform.FindChild("TopLeft/CommunityButton").gameObject;

        ShowCommunity();

    }
    private IEnumerator UnlockBackButton()
    {
        yield return new WaitForSeconds(0.5f);
        backButtonLocked = false;
    }
    private void Update ()
    {
        // Escape counts as Back only when none of these shop menus, popups, ads, tutorials, tutor
        // hand or wait indicator is active.
        if (Input.GetKeyDown(KeyCode.Escape) && GameObject.Find("RealMoneyMenuNew(Clone)") == null && GameObject.Find("RealMoneyMenuNewWeChat(Clone)") == null && GameObject.Find("TTA_Ad") == null && !WaitIndicator.Waiting && GameObject.Find("Sevendaybuy(Clone)") == null && GameObject.Find("LuckyGuess(Clone)") == null && RecommendLogic.Instance == null && !TutorialNew.Tutorialing && !GameObject.Find("RedeemPopup(Clone)") && !mapScreenLogic.transform.GetComponent<MapScreenLogic>().isShowTutorHand)
            BackButton();

		UpdateCurrency();
		// Each pulse flashes the highlight, resets the timer and spawns particles under
		// plusHilight that are removed two seconds later.
		if(flashIntervalCounter>flashInterval){
			FlashPlusHilight(.25f);
			flashIntervalCounter = 0;
			plusParticlesTemp = (Instantiate(plusParticles) as GameObject).transform;
			plusParticlesTemp.parent = plusHilight.transform;
			plusParticlesTemp.localPosition = new Vector3(0,0,0);
			StartCoroutine(DestroyPlusParticles());
		}
		flashIntervalCounter += Time.deltaTime;
    }
	private IEnumerator DestroyPlusParticles(){
		yield return new WaitForSeconds(2);
		Destroy(plusParticlesTemp.gameObject);
	}
	private void FlashPlusHilight(float speed){
		// Fades alpha up to 1 over speed seconds, then back to 0 after a delay of speed; with 0.25
		// the whole flash lasts 0.5 s.
		iTween.ColorTo(plusHilight,iTween.Hash("a",1d,"time",speed));
		iTween.ColorTo(plusHilight,iTween.Hash("a",0d,"time",speed,"delay",speed));
	}
    public void BackButton()
    {
        if (backButtonLocked)
            return;

        // The lock is taken before any branch runs, so every accepted press starts a fresh 0.5 s
        // block.
        backButtonLocked = true;
        StartCoroutine(UnlockBackButton());

        // An open options panel takes priority, and Back closes it through OptionsButton.
        if (optionsLogic != null)
        {
            OptionsButton();
        }
        else
        {
            // Next, an open event dialog or bonus unlock popup is destroyed, one per press, before
            // the screen state is considered.
            if (GameObject.Find("EventDlgPrefab(Clone)"))
            {
                Destroy(GameObject.Find("EventDlgPrefab(Clone)"));
            }
            else if (GameObject.Find("BonusUnlockPrefabNew(Clone)"))
            {
                Destroy(GameObject.Find("BonusUnlockPrefabNew(Clone)"));
            }
            else
            {
                switch (currentState)
                {
                    case TopBarLogic.TopBarState.MainScreen:
                       
                        Debug.Log("Back pressed in" + TopBarState.MainScreen.ToString());

                        break;

                    case TopBarLogic.TopBarState.MapScreen:
                      
                        Debug.Log("Back pressed in" + TopBarState.MapScreen.ToString());


                        // Leaving the map reactivates the main screen, switches state, hides the
                        // map and its uniform panel, and slides the bar up out of view.
                        mainScreenLogic.transform.gameObject.SetActiveRecursively(true);
                        SetState(TopBarState.MainScreen);
                        mapScreenLogic.ResetToHiddenState();
                        mapScreenLogic.CloseUniformTS();
                        AnimateOut();

                        break;

                    case TopBarLogic.TopBarState.SquadScreen:
                        
                        Debug.Log("Back pressed in" + TopBarState.SquadScreen.ToString());
                        // squadLogic.BackButton decides whether the squad screen may be left; the
                        // state moves back to the map only when it returns true.
                        if (squadLogic.BackButton())
                        {

                            if (MenuProperties.nextMissionIsZombie)
                            {
                                // Removes the leaderboard that SetState creates when a zombie
                                // mission enters the squad screen.
                                Destroy(GameObject.Find("LeaderboardManager(Clone)"));
                            }
                            SetState(TopBarState.MapScreen);
                            squadLogic.ResetToHiddenState(false);
                        }
                        break;

                    case TopBarLogic.TopBarState.Loading:
                        
                        Debug.Log("Back pressed in" + TopBarState.Loading.ToString());
                        break;

                    case TopBarLogic.TopBarState.About:
                        
                        AboutButton();

                        break;

                    default:
                        Debug.Log("no back button code for this state!");
                        break;
                }
            }
        }
    }
    public void ShopButton()
    {
        // While the seven-day purchase popup is open, the shop opens only if its award button set
        // this flag, which is cleared here after one use.
        if (GameObject.Find("Sevendaybuy(Clone)"))
        {
            if (Sevendaybuy.isseventfawardbtn)
            {
                Sevendaybuy.isseventfawardbtn = false;
            }
            else
            {
                return;
            }
        }

		if(RecommendLogic.Instance != null)
			return;
		
        // Closes options and the map's uniform panel before the shop appears.
        if (optionsLogic != null)
            OptionsButton();
        if (mapScreenLogic != null)
            mapScreenLogic.CloseUniformTS();

        // Every branch here only logs; the shop opens the same way from any state.
        switch (currentState)
        {
            case TopBarLogic.TopBarState.MainScreen:
               
                Debug.Log("Shop pressed in" + TopBarState.MainScreen.ToString());

                break;

            case TopBarLogic.TopBarState.MapScreen:
              
                Debug.Log("Shop pressed in" + TopBarState.MapScreen.ToString());
                break;

            case TopBarLogic.TopBarState.SquadScreen:
             
                Debug.Log("Shop pressed in" + TopBarState.SquadScreen.ToString());

                break;

            case TopBarLogic.TopBarState.Options:
               
                Debug.Log("Shop pressed in" + TopBarState.Options.ToString());

                break;

            default:
                Debug.Log("no Shop button code for this state!");
                
                break;
        }
        // Logs the first cart press to Flurry with the level, for example "Level_3" when nextLevel
        // is 3, then sets the flag so later presses skip the event.
        if (!MenuProperties.isFirstTimeShopCartButtonPressed)
        {
            MenuProperties.isFirstTimeShopCartButtonPressed = true;
            Dictionary<string, string> _paramDict = new Dictionary<string, string>();
            _paramDict.Add("FIRST_TIME_SHOPPING_CART_BUTTON_PRESSED", ("Level_" + MenuProperties.nextLevel));
            FlurryAgent.LogEventWithParameters("Real_Money_Menu_v2", _paramDict);
        }
        // App id "9178" uses the WeChat menu as a toggle, so a second press closes it. Other ids
        // open RealMoneyMenuNew and ignore presses while one is held.
        if (MM.getAppid().Equals("9178"))
        {
            if (realMoneyMenu_New == null)
            {
                string RealMoneyMenu = "RealMoney/RealMoneyMenuNewWeChat";
                // Low-end devices load the variant with "Low" appended, for example
                // "RealMoney/RealMoneyMenuNewWeChatLow".
                if (GameSettings.IsLowiPhoneGeneration())
                {
                    RealMoneyMenu += "Low";
                }

                GameObject newMenu = Instantiate(Resources.Load(RealMoneyMenu, typeof(GameObject)), new Vector3(0f, 0f, 30f), Quaternion.identity) as GameObject;
                // Shrinks the WeChat menu to 0.9 scale, lowers it 10 units and opens its first
                // panel.
                newMenu.transform.localScale = Vector3.one * 0.9f;
                newMenu.transform.localPosition -= new Vector3(0f, 10f, 0f);
                realMoneyMenu_New = newMenu.GetComponent<RealMoneyMenuNewWeChat>();
                realMoneyMenu_New.ChangePanelState(0, true);
            }
            else
            {
                realMoneyMenu_New.Close();
                realMoneyMenu_New = null;
            }
        }
        else
        {
            if (realMoneyMenu == null)
            {
                string RealMoneyMenu = "RealMoney/RealMoneyMenuNew";
                if (GameSettings.IsLowiPhoneGeneration())
                {
                    RealMoneyMenu += "Low";
                }

                GameObject newMenu = Instantiate(Resources.Load(RealMoneyMenu, typeof(GameObject)), new Vector3(0, 0, 30), Quaternion.identity) as GameObject;
                realMoneyMenu = newMenu.GetComponent<RealMoneyMenuNew>();
            }
            else
            {
                return;
            }
        }
    }

    private void OpenLuckyGuess()
    {
        // Closing About through AboutButton restores the options panel before the dialog is
        // created.
        if (currentState == TopBarState.About)
            AboutButton();
        Instantiate(Resources.Load("LuckyGuess"), new Vector3(0,0, 46), Quaternion.identity);
        // Sends a TalkingData event with fixed keys only when MM.useTalkingdata() allows it.
        if (MM.useTalkingdata())
        {
            Dictionary<string, object> data1 = new Dictionary<string, object>();

            data1.Add("抽奖", 0);
            data1.Add("次数", 1);

            TalkingDataGA.OnEvent("抽奖入口", data1);

        }
    }
    /// <summary>
    /// Changes the state without any of SetState's screen showing or scene loading.
    /// </summary>
    public void SetStatePlain(TopBarState newState)
    {
        currentState = newState;
    }
	
    public void SetState(TopBarState newState)
    {
        // Local copy of the previous state, used by the checks below; the lastState field is left
        // unchanged.
        TopBarState lastState = currentState;

        currentState = newState;

        switch (newState)
        {
            case TopBarState.MainScreen:
                Debug.Log("Menu changed to" + TopBarState.MainScreen.ToString());

				mainScreenLogic.Show3Dand2DObjects();

                break;

            case TopBarState.MapScreen:
                Debug.Log("Menu changed to" + TopBarState.MapScreen.ToString());

                // ShowMap is skipped when the previous state was Options.
                if(lastState != TopBarState.Options)
                    mapScreenLogic.ShowMap (false);

                break;

            case TopBarState.SquadScreen:
                Debug.Log("Menu changed to" + TopBarState.SquadScreen.ToString() + " - " + lastState);
                
                // Squad setup runs only when the previous state was not Options.
                if(lastState != TopBarState.Options)
                {
                    // Zombie and PvP missions hide the scroll list, and zombie also spawns the
                    // leaderboard that BackButton later removes. Other missions show the list,
                    // hide the main screen's 2D objects and reload squad data before showing it.
                    if (MenuProperties.nextMissionIsZombie)
                    {
                        GameObject.Find("SquadUI/ScrollBarText").transform.FindChild("ScrollBarList").gameObject.SetActive(false);
                        squadLogic.Show3Dand2DObjects();
                        Instantiate(Resources.Load("Leaderboard/LeaderboardManager") as GameObject, new Vector3(0,0, 970), Quaternion.identity);
                    }
                    else if (MenuProperties.currentLevelType == LevelType.PVPMode)
                    {
                        GameObject.Find("SquadUI/ScrollBarText").transform.FindChild("ScrollBarList").gameObject.SetActive(false);
                        squadLogic.Show3Dand2DObjects();
                    }
                    else
                    {
                        GameObject.Find("SquadUI/ScrollBarText").transform.FindChild("ScrollBarList").gameObject.SetActive(true);
                        mainScreenLogic.Hide2DObjects();
                        squadLogic.ReInitSquadMenuData();
                        squadLogic.Show3Dand2DObjects();
                    }
                    // At campaign progress 2 the tutorial starts. Writing the HaveTutorialNew key
                    // stops it from starting again while that key exists.
                    if (MenuProperties.campaignProgress == 2 && !PlayerPrefs.HasKey("HaveTutorialNew"))
                    { gameObject.GetComponent<TutorialNew>().StartNextTask(1.0f); TutorialNew.Tutorialing = true; PlayerPrefs.SetInt("HaveTutorialNew", 0); }
                    if(SquadLogic.GetInstance() != null) SquadLogic.GetInstance().ShowPush();
                }


                break;

            case TopBarState.Options:
                break;

            case TopBarState.Loading:
                Debug.Log("Menu changed to" + TopBarState.Loading.ToString());
                // Entering Loading immediately loads LevelLoadingScene.
                Application.LoadLevel("LevelLoadingScene");
                break;
			default:
                Debug.Log("no back button code for this state!");
                break;
        }
        }

	public TopBarState GetState(){
		return currentState;
	}
	public enum TopBarState{
		MainScreen,
		MapScreen,
		SquadScreen,
		Options,
		Loading,
        About,
	}
    public void OptionsButton()
    {
		// Options and About do nothing while the main screen is current.
		if((int)currentState == (int)TopBarLogic.TopBarState.MainScreen)
			return;
		
        if (currentState == TopBarState.MapScreen && mapScreenLogic != null)
            mapScreenLogic.CloseUniformTS();

        // showReset flips on every call that gets past the check above, so OnGUI's controls hide
        // and reappear as options opens and closes.
        if (showReset)
            showReset = false;
        else
            showReset = true;  
		
        // From About, control goes to AboutButton, which reopens the options panel.
        if(currentState == TopBarState.About)
        {
            AboutButton();
        }
        else
        {
            if (optionsLogic == null)
            {
                GameObject obj = Instantiate(Resources.Load("options/OptionsPrefab", typeof(GameObject))) as GameObject;
                optionsLogic = obj.GetComponent<OptionsLogic>();
                optionsLogic.topBar = this;
            
                // Saves the screen before switching, so that the closing branch can restore it
                // with SetState(lastState).
                lastState = this.currentState;
                SetState(TopBarState.Options);
            }
            else
            {
                SetState(lastState);

                optionsLogic.ResetToHiddenState();
                optionsLogic = null;
            }
        }
    }
    public void AboutButton()
    {
        if ((int)currentState == (int)TopBarLogic.TopBarState.MainScreen)
            return;

        // Opening About takes the place of the options panel. Closing About destroys it, loads a
        // fresh options panel and leaves the state at Options.
        if(aboutLogic == null)
        {
            GameObject obj = Instantiate(Resources.Load("About/AboutPrefab", typeof(GameObject))) as GameObject;
            aboutLogic = obj.GetComponent<AboutLogic>();

            SetState(TopBarState.About);

            optionsLogic.ResetToHiddenState();
            optionsLogic = null;
        }
        else
        {
            SetState(TopBarState.Options);

            Destroy(aboutLogic.gameObject);
            aboutLogic = null;

            GameObject obj = Instantiate(Resources.Load("options/OptionsPrefab", typeof(GameObject))) as GameObject;
            optionsLogic = obj.GetComponent<OptionsLogic>();
            optionsLogic.topBar = this;
        }
    }
	public void UpdateCurrency(){
		// Both labels are rewritten when either balance changes, and both use the
		// GetSpaceToCPAmount formatting.
		if(lastCPAmount != CommandPoints.GetCommandPoints() || lastMedalAmount != DogTags.GetDogTags())
		{
			lastCPAmount = CommandPoints.GetCommandPoints();
			lastMedalAmount = DogTags.GetDogTags();
			CPAmount.Text = Functions.GetSpaceToCPAmount(lastCPAmount.ToString ());
			MedalAmount.Text = Functions.GetSpaceToCPAmount(lastMedalAmount.ToString ());
		}
	}
    private void OnGUI()
    {
        // Immediate-mode controls appear only while showDebugButtons and showReset are both true.
        if (showDebugButtons && showReset)
        {
            // A Reset press sets canReset, which shows the Yes/No prompt; either answer clears it
            // again.
            if (!canReset)
            {
                if (GUI.Button(new Rect(Screen.width * 0.30f, Screen.height * 0.6f, Screen.width * 0.3f, Screen.height * 0.1f), "Reset"))
                {
                    canReset = true;
                }
            }
            else
            {
                GUI.Label(new Rect(Screen.width * 0.40f, Screen.height * 0.6f, Screen.width * 0.3f, Screen.height * 0.08f), "Reset?");
                if (GUI.Button(new Rect(Screen.width * 0.30f, Screen.height * 0.6f, Screen.width * 0.1f, Screen.height * 0.1f), "Yes"))
                {
                    // Yes clears the save data and the soldiers before the prompt closes.
                    SaveSystem.Reset();
                    SaveSystem.ResetSoldiers();
                    canReset = false;
                }
                if (GUI.Button(new Rect(Screen.width * 0.50f, Screen.height * 0.6f, Screen.width * 0.1f, Screen.height * 0.1f), "No"))
                {
                    canReset = false;
                }
            }
            // Sets campaignProgress to 25 and reloads MainMenuNew; "Unlock levels" does the same
            // with 31.
            if (GUI.Button(new Rect(Screen.width * 0.30f, Screen.height * 0.3f, Screen.width * 0.30f, Screen.height * 0.1f), "Unlock OP 1,2,3"))
            {
                MenuProperties.campaignProgress = 25;
                Application.LoadLevel("MainMenuNew");

            }
            if (GUI.Button(new Rect(Screen.width * 0.70f, Screen.height * 0.3f, Screen.width * 0.30f, Screen.height * 0.1f), "Unlock levels"))
            {
                MenuProperties.campaignProgress = 31;
                Application.LoadLevel("MainMenuNew");
            }

            // Raises progress by one without reloading or saving; "save" writes it out through
            // SaveSystem.
            if (GUI.Button(new Rect(Screen.width * 0.70f, Screen.height * 0.45f, Screen.width * 0.30f, Screen.height * 0.1f), "Increase"))
            {
                MenuProperties.campaignProgress++;
            }

            if (GUI.Button(new Rect(Screen.width * 0.70f, Screen.height * 0.6f, Screen.width * 0.30f, Screen.height * 0.1f), "save"))
            {
                SaveSystem.Save();
            }

            // Adds GameSettings.CpGUI command points; the Medal button adds GameSettings.MedalGUI
            // dog tags and reports them to TalkingData when enabled.
            if (GUI.Button(new Rect(Screen.width * 0.30f, Screen.height * 0.75f, Screen.width * 0.30f, Screen.height * 0.1f), "CP"))
            {
                CommandPoints.AddCommandPoints(GameSettings.CpGUI);
            }

            if (GUI.Button(new Rect(Screen.width * 0.70f, Screen.height * 0.75f, Screen.width * 0.30f, Screen.height * 0.1f), "Medal"))
            {
                DogTags.AddDogTags(GameSettings.MedalGUI);
                if (MM.useTalkingdata())
                {
                    TDGAVirtualCurrency.OnReward(GameSettings.MedalGUI, "MedalGUI");
                }
            }
        }
    }
    public bool IsRealMoneyMenuActive()
    {
        // Checks the same app-id branch that ShopButton uses to pick its menu field.
        if (MM.getAppid().Equals("9178"))
            return realMoneyMenu_New != null;
        else
            return realMoneyMenu != null;
    }
	public void AnimateIn(){
        // Activates the bar and hides the map's Sevenbuybuttom, then snaps to hidePos and tweens
        // down to orgPos in 0.3 s, ignoring time scale.
        mTransform.gameObject.active = true;
        mTransform.gameObject.SetActiveRecursively(true);
        mapScreenLogic.transform.GetComponent<MapScreenLogic>().Sevenbuybuttom.SetActive(false);
        mTransform.localPosition = hidePos;
        iTween.MoveTo(this.gameObject,iTween.Hash("position",orgPos,"time",.3f,"ignoretimescale",true, "islocal", true, "easetype","linear"));
	}
	public void AnimateOut(){
		// Starts from orgPos and tweens up to hidePos in 0.2 s, also ignoring time scale.
		mTransform.localPosition = orgPos;
        iTween.MoveTo(this.gameObject, iTween.Hash("position", hidePos, "time", .2f, "ignoretimescale", true, "islocal", true, "easetype", "linear"));
	}
    public void EventButton()
    {
        // Any About instance is destroyed first; if the state is still About, AboutButton then
        // returns to options before the event dialog opens.
        if (GameObject.Find("AboutPrefab(Clone)"))
            Destroy(GameObject.Find("AboutPrefab(Clone)"));  

        if ( currentState == TopBarState.About)
        {
            AboutButton();
        }
        Instantiate(Resources.Load("EventDlg/EventDlgPrefab"), new Vector3(0, 0, 40), Quaternion.identity);

        // Clearing this flag marks the everyday login as already shown.
        MenuProperties.showEverydayLogin = false;
    }
    public void CommunityButton()
    {
        MM.OpenCommunity();

        // Records the click together with the login count as a string.
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, "OpenCommunity", "" + MenuProperties.LoginCount);

        if (MM.useTalkingdata())
        {
            Dictionary<string, object> data1 = new Dictionary<string, object>();

            TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_CLICK")+"_OpenCommunity", data1);
        }
    }
    public void ShowCommunity()
    {
        
        // MM.ShowCommunity() returning 0 shows the button at 0.55 scale and -1 hides it with zero
        // scale; any other value leaves the scale unchanged.
        if (MM.ShowCommunity() == 0)
            communityButton.transform.localScale = (Vector3.one) * 0.55f;
        else if (MM.ShowCommunity() == -1)
            communityButton.transform.localScale = Vector3.zero;
    }
}
