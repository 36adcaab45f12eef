using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu properties. Holds values for main menu advancement. Persists between scene loads.
/// </summary>
public static class MenuProperties
{	
	/// <summary>
	/// Sizes the per-level arrays below. isUnlockAnimationShow gets one extra slot.
	/// </summary>
	public static readonly int MAXLEVELCOUNT = 35;
	/// <summary>
	/// The next level. Used to remember the last level played in campaign mode. Is for example shown if you continue campaign game from above of "Missions" button.
	/// </summary>
	public static int nextLevel = 0;
	/// <summary>
	/// If true, loaded levelSelector scene with load the levels from campaigns. All are open to played.
	/// </summary>
	public static bool levelSelector = false;
	/// <summary>
	/// The replay counter. Loading for example single mission doesn't make you able to go back to main menu with native collectables.
	/// </summary>
	public static int replayCounter = 0;
	/// <summary>
	/// The campaign progress. Used to determine if player has played enough to play campaign missions. This is the farhest level player has completed.
	/// </summary>
	public static int campaignProgress = 0;
	/// <summary>
	/// if true the single mission is player.
	/// </summary>
	public static bool isSingleMission = false;
	/// <summary>
	/// The level stars. Stores the values for each play count.
	/// </summary>
	public static int[] levelStars = new int[MAXLEVELCOUNT];
	/// <summary>
	/// The level play count.
	/// </summary>
	public static int[] levelPlayCount = new int[MAXLEVELCOUNT];

	/// <summary>
	/// The first time bonus collected. Stores the value if collectable is collected first time.
	/// </summary>
	public static bool [] isFirstTimeBonusCollected = new bool[MAXLEVELCOUNT];

	/// <summary>
	/// The menu stack. Used to navigate in menu. Commonly used to access the main menu.
	/// </summary>
	public static Stack menuStack = new Stack();
	
	/// <summary>
	/// if true the main menu is loaded.
	/// </summary>
	public static bool mainMenuLoaded = false;

	/// <summary>
	/// The selected chapter. Campaigns (obj. missions) game modes is divided into four chapters. This determines the selected one.
	/// </summary>
	public static int selectedChapter = 0;
	
	/// <summary>
	/// The chapter briefing state.
	/// </summary>
	public static int briefingState = 0;
	/// <summary>
	/// if true the first, bootcamp mission is completed.
	/// </summary>
	public static bool isTutorialAccomplished = false;
	/// <summary>
	/// if true campaign chapter intro is shown while.
	/// </summary>
	public static bool [] isChapterIntroShown = new bool[4];
	/// <summary>
	/// if true last chapter outro is shown.
	/// </summary>
	public static bool isOutroShown = false;
	
	/// <summary>
	/// If true last mission is fail.
	/// </summary>
	public static bool didLastMissionFail = false;
	/// <summary>
	/// The last difficult selection. Determine which is last difficult selection when normal, normal 1, normal 2, normal3
 	/// </summary>
	public static int lastDifficultSelection = 0;
	
	/// <summary>
	/// if true player has done rating (rate this game).
	/// </summary>
	public static bool isRatingDone = false;
	/// <summary>
	/// The level success required for rating. Latest mission which resulted successful victory.
	/// </summary>
	public static int levelSuccessForRating = 0;


    public static bool nextMissionIsZombie = false;
    public static LevelType currentLevelType = LevelType.None;

	/// <summary>
	/// The last free money time.
	/// </summary>
	public static long lastFreeMoneyTime = 0;
	/// <summary>
	/// The free money counter.
	/// </summary>
	public static int freeMoneyCounter = 0;
	
	/// <summary>
	/// if true free money online called.
	/// </summary>
	public static bool freeMoneyOnlineShown = false;
	
	/// <summary>
	/// if true next mission is tutorial.
	/// </summary>
	public static bool isNextMissionTutorial = false;
	/// <summary>
	/// The next level string.
	/// </summary>
	public static string nextLevelStr = string.Empty;
	
	/// <summary>
	/// if true first campaign & play case is completed and medal is received.
	/// </summary>
	public static bool isFirstCPAndMedalReceived = false;
	/// <summary>
	/// if true first c&p popup medal received is shown to player.
	/// </summary>
	public static bool isFirstCPAndMedalPopupShown = false;
	/// <summary>
	/// if true first time player has pressed shop cart button (plus icon).
	/// </summary>
	public static bool isFirstTimeShopCartButtonPressed = false;
	/// <summary>
	/// if true firt time player has done real money purchase (vip).
	/// </summary>
	public static bool isFirstTimeRealMenuPurchased = false;
	/// <summary>
	/// if true first time player has seen real money shopping menu.
	/// </summary>
	public static bool isFirstTimeRealMenuShown = false;
	/// <summary>
	/// if true first time player has bought something in-game.
	/// </summary>
	public static bool isFirstTimeInGameShopPurchased = false;
	/// <summary>
	/// if true first time player has entered difficulty selection.
	/// </summary>
	public static bool isFirstTimeDifficultySelection = false;
	/// <summary>
	/// if true first time player has done before game shop purchase.
	/// </summary>
	public static bool isFirstTimeBeforeGameShopPurchased = false;
	
	/// <summary>
	/// if true first share sheet facebook post completed.
	/// </summary>
	public static bool isFirstShareSheetFacebookPostDone = false;
	/// <summary>
	/// if true first share sheet twitter post done.
	/// </summary>
	public static bool isFirstShareSheetTwitterPostDone = false;

	/// <summary>
	/// The single mission total time.
	/// </summary>
	public static float singleMissionTotalTime = 0;
	/// <summary>
	/// The campaign total time.
	/// </summary>
	public static float campaignTotalTime = 0;
	/// <summary>
	/// The zombie total time.
	/// </summary>
	public static float zombieTotalTime = 0;
	/// <summary>
	/// The menu total time.
	/// </summary>
	public static float menuTotalTime = 0;
	
	/// <summary>
	/// The chapter change. Used for the profile medal type icons when chapter has changed.
	/// </summary>
	public static int chapterChange = 0;
	
	/// <summary>
	/// if true HQ section is opened after 3rd chapter blink effect.
	/// </summary>
	public static bool isHQButtonPressedAfterBlink = false;

	/// <summary>
	/// if true item is new. Items in the stash shows how new they are after released. Becomes false after shop is closed.
	/// Note! number of item names is not 256.
	/// </summary>
	public static bool[] isItemNew = new bool[256];

	/// <summary>
	/// if true unlock animation show. These are playable actions which create tension for player. Number of chapters isn't 256.
	/// </summary>
	public static bool [] isUnlockAnimationShow = new bool[MAXLEVELCOUNT + 1];
	
	/// <summary>
	/// The real money page to show, when real money menu is opened which ever button (shop cart or gem icon).
	/// </summary>
	public static RealMoneyMenuNew.RealMoneyState realMoneyPageToShow = RealMoneyMenuNew.RealMoneyState.MainPage;
	/// <summary>
	/// if true video recording is enabled.
	/// </summary>
	public static bool videoRecording = false;
	/// <summary>
	/// if true age verification shown. Age verification is an ESRB rating and required to show once.
	/// </summary>
	public static bool ageVerificationShown = false;
	/// <summary>
	/// The time player has last logged in. Used to determine how many times player has logged in. New login is triggered after halfhour of game launch.
	/// </summary>
	public static long lastLogin = 0;
	
	/// <summary>
	/// The login count.
	/// </summary>
	public static int LoginCount = 0;
	
	
	
	/// <summary>
	/// The last time player has played.
	/// </summary>
	public static long lastPlayTimeTick = 0;
	/// <summary>
	/// The play time, which is added after ticks are compared. Play time is minutes how long player has played.
	/// </summary>
	public static int PlayTime = 0;
	
	
	
	/// <summary>
	/// The vip end date. Time in ticks.
	/// </summary>
	public static long VipEndDate = 0;
	/// <summary>
	/// if true vip icon left is shown.
	/// </summary>
	public static bool VipIconLeft = false;
	
	
	
	/// <summary>
	/// The mission fail count.
	/// </summary>
	public static int MissionFailCount = 0;
	/// <summary>
	/// The mission suc count.
	/// </summary>
	public static int MissionSucCount = 0;
	
	/// <summary>
	/// if true special present is about to show.
	/// </summary>
	public static bool showSpecialPresent = false;
	/// <summary>
	/// if true everyday login is show.
	/// </summary>
	public static bool showEverydayLogin = false;
	
	/// <summary>
	/// The click soldier count.
	/// </summary>
	public static int ClickSoldierCount = 0;
	/// <summary>
	/// The ts uniform_ in map.
	/// </summary>
	public static int TsUniform_InMap = 2;	
	/// <summary>
	/// The AutoBuyItemNum.
	/// </summary>
	public static int AutoBuyItemNum = 1;
	/// <summary>
	/// The FailCountToShowRecommend.
	/// </summary>
	public static int FailCountToShowRecommend = 1;
	/// <summary>
	/// if true BShowFuli.
	/// </summary>
	public static bool bShowFuli = false;
	/// <summary>
	/// The ShowFuliEveryday.
	/// </summary>
	public static int showFuliEveryday = -1;
	/// <summary>
	/// The IsBuySpecial.
	/// </summary>
	public static int isBuySpecial = -1;
	/// <summary>
	/// The IsBuySpecialMachine.
	/// </summary>
	public static int isBuySpecialMachine = -1;	
	/// <summary>
	/// The IsBuySpecialFlamer.
	/// </summary>
	public static int isBuySpecialFlamer = -1;	
	/// <summary>
	/// The IsBuySpecialLegend.
	/// </summary>
	public static int isBuySpecialLegend = -1;	
	/// <summary>
	/// The AutoPayMoney.
	/// </summary>
	public static int AutoPayMoney = 30; 	
	/// <summary>
	/// The AdShowTime.
	/// </summary>
    public static float lastAdShowTime = 0f;
    
    public static readonly bool IABrelease = true;
    public static readonly bool ROWrelease = true;
    /// <summary>
	/// if true BootCamp map can buy the bazooka.
	/// </summary>
    public static bool canBuyBazookaInBootCamp = false;
    
    /// <summary>
    /// Debug target.
    /// </summary>
    public static int TrialType = 0;
    public static bool HaveShowSevenday = false;
    public static bool HaveShowGumi = false;
    public static bool HaveShowGalnovo = false;
	
	/// <summary>
	/// Sets the new items.
	/// </summary>
	public static void SetNewItems()
	{
	}
	
	public static void pushMenu()
	{
		// Pushes the current scene name so a later popMenu returns to it.
		menuStack.Push(Application.loadedLevelName);
	}

	public static void pushMenu(string menuName)
	{
		menuStack.Push(menuName);
	}
	
	public static void clearStack()
	{
		menuStack.Clear();
	}
	
	public static void popMenu(float z)
	{
		// Needs a LevelLoader-tagged object with LevelLoad and a non-empty stack. Stack.Pop throws
		// InvalidOperationException when the stack is empty.
		GameObject levelLoader = GameObject.FindGameObjectWithTag("LevelLoader");
		levelLoader.GetComponent<LevelLoad>().Load((string)menuStack.Pop(), z);
	}
	
	public static void popMenu()
	{
		// Loads the popped scene at once, without the loader object.
		Application.LoadLevel((string)menuStack.Pop());
	}
	
	public static void ResetLevelStars()
	{
		for(int i=0; i<MAXLEVELCOUNT; ++i)
		{
			levelStars[i]=0;
		}
		
	}

	public static int[] SaveLevelStars()
	{
		// Returns the live array, not a copy, so changes by the caller alter the stored stars.
		return levelStars;
	}
	
	public static void LoadLevelStars(int[] newLevelStars)
	{
		// Equal lengths adopt the new array itself. A longer one is cut to fit. A shorter one
		// overwrites only the leading slots, e.g. 30 saved values leave slots 30-34 as they were.
		if (levelStars.Length == newLevelStars.Length)
		{
			levelStars = newLevelStars;
		}
		else if (levelStars.Length < newLevelStars.Length)
		{
			for (int i=0; i<levelStars.Length; i++)
			{
				levelStars[i] = newLevelStars[i];
			}
		}
		else if (levelStars.Length > newLevelStars.Length)
		{
			for (int i=0; i<newLevelStars.Length; i++)
			{
				levelStars[i] = newLevelStars[i];
			}			
		}
	}

	public static void SetLevelStars(int levelNumber, int stars)
	{
	    // Stars only ever go up. An index past the end is ignored, and a negative one throws
	    // IndexOutOfRangeException.
	    if(levelNumber < levelStars.Length){
	            if(levelStars[levelNumber] < stars){
	                    levelStars[levelNumber] = stars;
	            }               
	    }
	}

	public static int GetLevelStars(int levelNumber)
	{
		// No bounds check, so an index outside the array throws.
		return levelStars[levelNumber];
	}	

	// player level completions

	public static int [] SaveLevelPlayCount()
	{
		return levelPlayCount;
	}
	
	public static void LoadLevelPlayCount(int[] newLevelPlayCount)
	{
		// Same merge rule as LoadLevelStars.
		if (levelPlayCount.Length == newLevelPlayCount.Length)
		{
			levelPlayCount = newLevelPlayCount;
		}
		else if (levelStars.Length < newLevelPlayCount.Length)
		{
			for (int i=0; i<levelStars.Length; i++)
			{
				levelPlayCount[i] = newLevelPlayCount[i];
			}
		}
		else if (levelStars.Length > newLevelPlayCount.Length)
		{
			for (int i=0; i<newLevelPlayCount.Length; i++)
			{
				levelPlayCount[i] = newLevelPlayCount[i];
			}			
		}
	}

	public static void AddLevelPlayCount(int levelNumber)
	{
	    if(levelNumber < levelStars.Length){
            levelPlayCount[levelNumber]++;
	    }
	}

	public static int GetLevelPlayCount(int levelNumber)
	{
		if(levelNumber < levelStars.Length){
	        return levelPlayCount[levelNumber];
	    }
	    // Indexes past the end read as 0 instead of throwing.
	    return 0;
	}

	public static void ResetFirstTimeBonusCollected()
	{
		for(int i=0; i<MAXLEVELCOUNT; ++i)
		{
			isFirstTimeBonusCollected[i]=false;
		}
	}
	
	public static bool[] SaveFirstTimeBonusCollected()
	{
		return isFirstTimeBonusCollected;
	}
	
	public static void LoadFirstTimeBonusCollected(bool[] newBonusArray)
	{
		// Same merge rule as LoadLevelStars.
		if (isFirstTimeBonusCollected.Length == newBonusArray.Length)
		{
			isFirstTimeBonusCollected = newBonusArray;
		}
		else if (isFirstTimeBonusCollected.Length < newBonusArray.Length)
		{
			for (int i=0; i<isFirstTimeBonusCollected.Length; i++)
			{
				isFirstTimeBonusCollected[i] = newBonusArray[i];
			}
		}
		else if (isFirstTimeBonusCollected.Length > newBonusArray.Length)
		{
			for (int i=0; i<newBonusArray.Length; i++)
			{
				isFirstTimeBonusCollected[i] = newBonusArray[i];
			}			
		}
	}

	public static bool[] SaveShownUnlockAnimations()
	{
		return isUnlockAnimationShow;
	}
	
	public static void LoadShownUnlockAnimations(bool[] array)
	{
		// Copies at most MAXLEVELCOUNT entries, so the extra last slot is never loaded. A short or
		// null array throws inside the try, and the swallowed exception leaves the remaining slots
		// unchanged.
		for(int i=0; i<MAXLEVELCOUNT ; ++i)
		{
			try
			{
				isUnlockAnimationShow[i] = array[i];
			}
			catch
			{}
		}
	}
	
	// for usage  before final save (so that words won't get mixed)
	public static void ResetShownUnlockAnimations()
	{
		// Clears only the first MAXLEVELCOUNT slots, so the extra slot keeps its value.
		for(int i=0; i<MAXLEVELCOUNT ; ++i)
		{
			isUnlockAnimationShow[i] = false;
		}
	}
	
	public static void ResetIsChapterIntroShown()
	{
		for(int i=0; i<isChapterIntroShown.Length ; ++i)
		{
			isChapterIntroShown[i] = false;
		}
	}
	
	/// <summary>
	/// Play counts, new-item flags and most first-time flags are not touched here.
	/// </summary>
	public static void Reset (){
		ResetLevelStars();
		ResetIsChapterIntroShown();
		ResetFirstTimeBonusCollected();
		ResetShownUnlockAnimations();
		nextLevel = 0;
		campaignProgress = 0;
		replayCounter = 0;
		isTutorialAccomplished = false;
		levelSuccessForRating = 0;
		isRatingDone = false;
		// Resets to 1, not to the field's initial 0.
		lastDifficultSelection = 1;
		lastFreeMoneyTime=0;
		freeMoneyCounter=0;
		// Order matters: the default true is set first so the device check below can override it.
		videoRecording=true;
		lastLogin=0;
		LoginCount=0;
		isHQButtonPressedAfterBlink = false;
        if (GameSettings.IsLowiPhoneGeneration())
		{
			videoRecording=false;
		}
	}
	
	public static bool isCarMission()
	{
		if(nextLevel == 9 || nextLevel == 12 || nextLevel == 29) // 10, 13 and 30th mission has car mission
		{
			return true;	
		}
		else
		{
			return false;
		}
	}
	
	
	/// <summary>
	/// Advances TsUniform_InMap by one per step, wrapping anything above 30 back by 30 (31 becomes
	/// 1). It stops at the first uniform with a cpPrice or medalPrice above 0 that the player
	/// lacks. If all 30 steps pass, it becomes -1.
	/// </summary>
	public static void ResetUniformTS()
	{
		for(int i=0; i<30; i++)
		{
			TsUniform_InMap++;
			if(TsUniform_InMap>30)
			{
				TsUniform_InMap -=30;	
			}
			
			// For values 1-30 this gives item values 19-48, e.g. 1 gives 19 and 30 gives 48.
			ItemBase.ItemName config = (ItemBase.ItemName)(19 + TsUniform_InMap - 1);
			ShopItem ShopItem = ShopInventory.GetItem(config);
			// Items missing from the shop, or free in both currencies, are passed over.
			if( ShopItem != null)
			{
				ShopItem.ShopPrice price = ShopInventory.GetItem(config).GetPrice();
				if( price.cpPrice > 0 || price.medalPrice > 0)
				{
					if(!PlayerInventory.DoesPlayerHave(config))
					{			
						return;
					}	
				}
			}
		}
		TsUniform_InMap = -1;
	}
}
