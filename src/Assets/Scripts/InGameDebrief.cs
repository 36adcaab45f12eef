/*
 * Runs the end-of-mission debrief screen. It tallies command points for the mission, animates the
 * tally and the rank bullets, shows soldier bars with resurrect and promotion effects, and then
 * sends the player to the next scene. Awake counts the play, picks the success or failure banner
 * and may spawn an offer popup. Start computes the scores, credits the whole total at once,
 * advances campaign progress on success and saves. The numbers on screen come from the temp
 * fields, which DoScoreUpdate moves toward the final scores on a repeating invoke, while Update
 * turns each star on once its temp value is above zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class InGameDebrief : MonoBehaviour {

	/// <summary>
	/// Duration of the slide-in tween in ShowAllElements; the slide-out in HideAllElements is
	/// instant.
	/// </summary>
	private const float elementHideTime = 0.35f;
	public Transform bullet1;
	public Transform bullet2;
	public Transform bullet3;
	public Transform currentDifficulty;
	public Transform missionSuccessText;
	public Transform mainMissionText;
	public Transform bonusMissionText;
	public Transform levelSuccessText;
	public Transform camoBonusText;
	public Transform missionTotalText;
	public Transform mainMissionScoreText;
	public Transform bonusMissionScoreText;
	public Transform levelSuccessScoreText;
	public Transform camoBonusScoreText;
	public Transform missionTotalScoreText;
	public Transform combatQuotesText;
	public Transform combatActualQuote;
	public Transform soldier1Bar;
	public Transform soldier2Bar;
	public Transform soldier3Bar;
	public Transform promoteRankParticle;
	public AudioClip bulletSound;
	public AudioClip promotionEffectAudio;
	public AudioSource counterAudio;
	public AudioClip resurrectSound;
	public AudioClip socialSound;
	public Transform ReplayButton;

	/// <summary>
	/// Roster taken from SoldierStorage.activeSoldiers in Start, before CleanSoldiers moves those
	/// soldiers to the living pool; indexes 0 to 2 match soldier1Bar to soldier3Bar and resurrect
	/// numbers 1 to 3.
	/// </summary>
	private SoldierStorage.SoldierData[] soldierDatas;
	/// <summary>
	/// Ranks at level start, read in parallel with soldierDatas, so a bar can show the old rank and
	/// queue a promotion when it differs from the rank of the current XP.
	/// </summary>
	private SoldierStorage.SoldierRanks[] oldRanks;
	/// <summary>
	/// 1-based slot chosen by Resurrect1 to Resurrect3, kept in a field because
	/// ResurrectSelectedSoldier may run later, from the popup or from the shop's rebuy callback.
	/// </summary>
	private int resurrectSoldierNumber;
	private int mainMissionScore;
	private int bonusMissionScore;
	private int levelSuccessScore;
	private int camoBonusScore;
	private int missionTotalScore;
	/// <summary>
	/// Displayed values of the count-up; each climbs from 0 to its matching final score, and Update
	/// lights a star once its value is above zero.
	/// </summary>
	private int tempMainMissionScore;
	private int tempBonusMissionScore;
	private int tempLevelSuccessScore;
	private int tempCamoBonusScore;
	private int tempMissionTotalScore;
	/// <summary>
	/// Number of bullets UpdateBullets has lit so far; lighting stops once this equals the level's
	/// star count.
	/// </summary>
	private int bulletCounter;
	private bool isBulletShowStarted;
	private bool isCountAnimationDone;
	/// <summary>
	/// Per-tick count-up step bounds as fractions of the target, so a 1000 point score grows by 30
	/// to 59 points each tick.
	/// </summary>
	private readonly float lowIntFactor = 0.03f;
	private readonly float highIntFactor = 0.06f;
	/// <summary>
	/// Seconds between DoScoreUpdate ticks, also reused as the delay before the promotion sound.
	/// </summary>
	private readonly float scoreUpdateDelay = 0.05f;
	/// <summary>
	/// All bullets appear within this one second, because the interval is divided by the star
	/// count.
	/// </summary>
	private readonly float bulletsShowTimeFrame = 1f;
	/// <summary>
	/// Level number from the scene's LevelSettings, used for the combat quote lookup and for
	/// storing stars at index levelNumber - 1.
	/// </summary>
	private int levelNumber;

	/// <summary>
	/// Bars whose rank changed, mapped to the new rank to show once counting ends; Dictionary.Add
	/// throws on a key already present, so each bar can be queued once until DoPromotionEffects
	/// clears the map.
	/// </summary>
	private Dictionary<Transform, SoldierStorage.SoldierRanks> promoDict = new Dictionary<Transform, SoldierStorage.SoldierRanks>();

	public Transform Success;
	public Transform Failed;

	public Transform[] Star;
	/// <summary>
	/// The level just played, copied from MenuProperties.nextLevel in Start before that value is
	/// advanced; AgainChallenge uses it to replay the same level.
	/// </summary>
	private int level;

	private readonly string facebookImageURL = "http://studio.example/game/images/screenshot_7.jpg";
	private readonly string tinyTroopersURL = "https://www.facebook.com/example";
	private readonly string quoteStr = "\"";

	public GameObject VIPTag;

	private void Awake()
	{
		// nextLevel still names the level just played here, because Start advances it later.
		MenuProperties.AddLevelPlayCount(MenuProperties.nextLevel);

		Init();
		// Runs in Awake, before Start's CalculateScores marks the first-time bonus as collected,
		// so ShowTuisong can still tell a first clear from a repeat.
		ShowTuisong();

		// VipEndDate is read as ticks and cut to its date part, so the tag shows only up to the
		// midnight that begins the end day, not until the stored time of day.
		if (System.DateTime.Now <= new System.DateTime(MenuProperties.VipEndDate).Date)
		{
			VIPTag.SetActive(true);
		}
		else
		{
			VIPTag.SetActive(false);
		}
	}

	private void Update(){
		// Stars follow the animated values, not the final ones, so each appears when its line
		// starts counting; a line whose final score is zero never shows its star.
		Star[0].gameObject.SetActive(tempMainMissionScore > 0);
		Star[1].gameObject.SetActive(tempBonusMissionScore > 0);
		Star[2].gameObject.SetActive(tempLevelSuccessScore > 0);
		Star[3].gameObject.SetActive(tempCamoBonusScore > 0);
	}

	private void Init()
	{
		if (LevelStatics.isMissionPlayedSuccessfully)
		{
			Success.gameObject.SetActive (true);
			Failed.gameObject.SetActive (false);
		}
		else
		{
			Success.gameObject.SetActive (false);
			Failed.gameObject.SetActive (true);
		}
	}

	private void GotoStrengthen()
	{
		// About 40 percent of calls clear gotoEquip and the rest clear gotoSpecial.
		if (UnityEngine.Random.value > 0.6f)
		{
			LevelEnd.gotoEquip = 0;
		}
		else
		{
			LevelEnd.gotoSpecial = 0;	
		}
		
		ForwardButtonClicked();
		// ForwardButtonClicked only starts StartLevelLoad, which waits 0.2 s before reading
		// LevelStatics, so whatever this reset changes is already in effect when the scene is
		// chosen.
		LevelStatics.ResetLevelStatics();

		if (MM.useTalkingdata())
		{
			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add("变强", MenuProperties.nextLevel);
			TalkingDataGA.OnEvent("变强", p);
		}
	}

	private void AgainChallenge()
	{
		// The roster is rebuilt before the reset below, using SoldierStorage and the level field.
		UpdateSoldier();
		// Stars are read before ResetLevelStatics and written back after it, so the replay keeps
		// the chosen difficulty.
		int star = LevelStatics.GetLevelStars();
		
		MenuProperties.nextLevelStr = "Level" + level;
		MenuProperties.nextLevel = level;
		LevelStatics.ResetLevelStatics();
		LevelStatics.SetLevelStars(star);
		
		Application.LoadLevel("LevelLoadingScene");
	}

	private void NextLevel()
	{
		// For these levels isSelectNextLevel is left unchanged; 9, 17 and 25 are values the
		// multiple-of-eight step in Start can land on.
		if (MenuProperties.nextLevel == 9 || MenuProperties.nextLevel == 17 || MenuProperties.nextLevel == 25 || MenuProperties.nextLevel == 33)
		{
			ForwardButtonClicked();
		}
		else
		{
			LevelStatics.isSelectNextLevel = true;
			ForwardButtonClicked();
		}
	}

	/// <summary>
	/// Fills SoldierStorage.activeSoldiers with as many soldiers as the replayed level needs,
	/// taking living soldiers first and creating rookies for any shortfall.
	/// </summary>
	private void UpdateSoldier()
	{		
		var soldierCount = SoldierStorage.GetLivingSoldierCount();
		var activeCount = 0;
		
		// level is 1-based, so level 1 reads index 0.
		activeCount = SoldiersGlobalData.soldierCountInLevel[level - 1];

		// New ids continue after the recruited count, so with 12 recruited the first rookie gets
		// id 13.
		var newId = SoldierStorage.GetRectruitedSoldierCount() + 1;
		SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[activeCount];

		if (activeCount <= soldierCount)
		{
			for (int i = 0; i < activeCount; i++)
			{
				SoldierStorage.activeSoldiers[i] = SoldierStorage.GetLivingSoldier();
			}
		}
		else
		{
			// i is declared outside the loops so the rookie loop keeps writing after the last
			// living soldier; with 1 living and 3 needed, slots 1 and 2 get rookies.
			int i = 0;
			for (; i < soldierCount; i++)
			{
				SoldierStorage.activeSoldiers[i] = SoldierStorage.GetLivingSoldier();
			}
			for (int j = 0; j < activeCount - soldierCount; j++)
			{
				SoldierStorage.SoldierData rookie = new SoldierStorage.SoldierData();
				rookie.xp = SoldierStorage.GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel());
				// The name index is zero-based, one below the id.
				rookie.name = NamePool.getName(newId - 1);
				rookie.id = newId;
				// Face ids cycle through 1 to faceIdMax, so with faceIdMax 8 the id 10 gets face
				// 2.
				rookie.faceId = (newId - 1) % GameSettings.faceIdMax + 1;
				newId++;

				// Derives the rank-dependent fields from the XP set above, so xp must be assigned
				// first.
				SoldierStorage.SetDataValuesRelatedToRank(ref rookie);
				SoldierStorage.activeSoldiers[i] = rookie;
				i++;
			}
		}
	}

	private void ShowTuisong()
	{
		// Logged before the armor branch resets TrialType to 0, so the trial type is still set
		// when the statistics are sent.
		StatisticsTuisong();
		// An armor trial ends with the armor purchase popup and skips the random offers below.
		if (MenuProperties.TrialType == 3)
		{
			equipmenTopTry.ResetArmorCurrLevel();
			equipmenTopTry.saveArmortryed();
			MenuProperties.TrialType = 0;
			// Every popup spawned in this method is placed at z = -100.
			GameObject tu = (GameObject)GameObject.Instantiate(Resources.Load("Equipmentoptry/EquipmentTopbuy"), new Vector3(0, 0, -100.0f), Quaternion.identity);
			if (tu != null)
			{
				tu.transform.GetComponent<EquipmentTopBuy>().ShowEquipmentTopbuyItem(PlayerUpgrades.Type.Armor);
			}
			return;

		}

		if (LevelStatics.isMissionPlayedSuccessfully)
		{
			// A first clear only logs, and offers come on repeat clears from level 3 on; the
			// nextLevel > 0 check keeps the index from being -1.
			if (MenuProperties.nextLevel > 0 && !MenuProperties.isFirstTimeBonusCollected[MenuProperties.nextLevel - 1]
			    && LevelStatics.isMissionPlayedSuccessfully)
			{
				Debug.Log(MenuProperties.nextLevel + " first  Success      *******************");
			}
			else//普通物资弹窗
			{
				if (MenuProperties.nextLevel >= 3)
				{
					// 30 percent value pack, 30 percent rookie pack, 40 percent nothing.
					float TuiValue = UnityEngine.Random.value;
					if (TuiValue < 0.3)
					{
						GameObject.Instantiate(Resources.Load("Recommend/ValuePrefab"), new Vector3(0, 0, -100.0f), Quaternion.identity);
					}
					else if (TuiValue < 0.6)
					{
						GameObject.Instantiate(Resources.Load("Recommend/RookiePrefab"), new Vector3(0, 0, -100.0f), Quaternion.identity);
					}
				}
			}
		}
		else 
		{
			if (MenuProperties.nextLevel >= 3)//大于2关弹窗
			{
				// 40 percent super prop, 30 percent gatling specialist, 30 percent flamer; if that
				// specialist was already bought, its band shows nothing.
				float TuiValue = UnityEngine.Random.value;
				if (TuiValue < 0.4)
				{
					GameObject.Instantiate(Resources.Load("Recommend/SuperPropPrefab"), new Vector3(0, 0, -100.0f), Quaternion.identity);
				}
				else if (TuiValue < 0.7)
				{
					if (!SpecialData.GetInstance().IfBuySpecial(PlayerPurchasedStuff.ItemType.gatlingGunner))
					{
						GameObject.Instantiate(Resources.Load("Specialist/SpecialistTuisongGelin"), new Vector3(0, 0, -100.0f), Quaternion.identity);
					}
				}
				else if (TuiValue < 1)
				{
					if (!SpecialData.GetInstance().IfBuySpecial(PlayerPurchasedStuff.ItemType.flamer))
					{
						GameObject.Instantiate(Resources.Load("Specialist/SpecialistTuisongFlarm"), new Vector3(0, 0, -100.0f), Quaternion.identity);
					}
				}
			}
		}
	}

	private void Start()
	{
		if (!MenuProperties.videoRecording)
		{
			// SetActiveRecursively(false) hides the replay button and its children when video
			// recording is off.
			ReplayButton.gameObject.SetActiveRecursively(false);
		}

		// levelNumber must be set before UpdateAllText, which looks up the combat quote by it.
		levelNumber = GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelNumber;

		UpdateAllText();
		// Scores are computed while MenuProperties.nextLevel still names the level just played;
		// the campaign step further down changes it.
		CalculateScores();

		// Taken before CleanSoldiers below moves the active soldiers to living storage.
		soldierDatas = SoldierStorage.activeSoldiers;

		if (this.GetComponent<Test>() != null)
		{
			this.GetComponent<Test>().CreateSoldier();
		}
		
		oldRanks = LevelStatics.GetSoldierRanksInLevelStart();

		SetAllBulletsToDisabled();
		counterAudio.volume = GameSettings.audioEffectVolume;

		PlayerPurchasedStuff.clearSpendables();
		// The panel jumps 250 units down now, and ShowAfterStart tweens it back after 0.1 s, so
		// the hide and show offsets must stay paired.
		HideAllElements(false);
		StartCoroutine(ShowAfterStart());
		CleanSoldiers();

		// The full total is credited here at once; the count-up is display only, and skipping it
		// with ForceTempScoreUpdate does not change what is paid.
		AddScoreToPlayer(missionTotalScore);

		PlayerInventory.ResetMissionItemsToDefault();

		ShopInventory.Restock();

		level = MenuProperties.nextLevel;
		if (LevelStatics.isMissionPlayedSuccessfully)
		{
			// Stars are stored at levelNumber - 1, a zero-based index.
			MenuProperties.SetLevelStars(levelNumber - 1, LevelStatics.GetLevelStars());
			
			// Only a clear of the furthest reached level advances the campaign, so progress 5 with
			// level 5 cleared makes both 6; replaying an earlier level only points
			// LevelStatics.nextLevel at the following one.
			if (MenuProperties.campaignProgress <= MenuProperties.nextLevel)
			{
				MenuProperties.nextLevel++;
				MenuProperties.campaignProgress++;
				LevelStatics.nextLevel = MenuProperties.nextLevel;
			}
			else
			{
				LevelStatics.nextLevel = MenuProperties.nextLevel + 1;
			}
			// Runs in both branches: when progress is a multiple of eight, one more level is
			// stepped over, so clearing level 7 at progress 7 gives 8 and then 9.
			if (MenuProperties.campaignProgress % 8 == 0 )
			{
				MenuProperties.nextLevel++;
				MenuProperties.campaignProgress++;
			}
			// Caps both counters at 31.
			if (MenuProperties.nextLevel > 31)
			{
				MenuProperties.nextLevel = 31;
				MenuProperties.campaignProgress = 31;
			}

			onLevelUnlock(MenuProperties.nextLevel);
			MenuProperties.levelSuccessForRating++;

			// levelType becomes 2 from progress 7, 3 from 14 and 4 from 21; below 7 it keeps
			// whatever value it had.
			if (MM.IsAllow())
			{
				if (MenuProperties.campaignProgress >= 21)
				{
					MM.levelType = 4;
				}
				else if (MenuProperties.campaignProgress >= 14)
				{
					MM.levelType = 3;
				}
				else if (MenuProperties.campaignProgress >= 7)
				{
					MM.levelType = 2;
				}
				
				MM.onEvent("qianbao", MM.getQianBaoID(), MM.levelType + "", "0", string.Empty);
			}
		}

		BuyNotificator.EndOfLevel();

		// Saved last so the credited points, stars, progress and soldier moves above all persist.
		SaveSystem.Save();
		SaveSystem.SaveSoldiers();
	}

	#region Count and Scoring

	private void DoScoreUpdate()
	{		
		// The && chain stops at the first updater that returns true, so only one line advances per
		// tick, in the order main, bonus, level success, camo; all four must return false before
		// counting is done.
		if (!UpdateMainMissionScoreText() && !UpdateBonusMissionScoreText() && !UpdateLevelSuccessScoreText() && !UpdateCamoBonusScoreText())
		{
			if (counterAudio.isPlaying)
			{
				counterAudio.Stop();
			}
			
			// Nothing in this class cancels the repeating invoke, so this block runs on every
			// later tick too; DoPromotionEffects then returns early because promoDict is empty.
			isCountAnimationDone = true;
			
			DoPromotionEffects();
		}
		// The total is refreshed on every tick, whichever line is counting.
		if (!UpdateMissionTotalScoreText())
		{
			
		}
	}
	
	private IEnumerator ShowAfterStart()
	{
		yield return new WaitForSeconds(0.1f);
		ShowAllElements(true);
		// Counting starts only once the panel begins to slide back in.
		InvokeRepeating("DoScoreUpdate", scoreUpdateDelay, scoreUpdateDelay);
		
		if (LevelStatics.isMissionPlayedSuccessfully)
		{
			counterAudio.Play();
		}
		
		// Bullets are skipped for zero stars; otherwise they are spread over one second, e.g.
		// about 0.33 s apart for three stars, and the flag keeps the invoke from being started
		// twice.
		if (!isBulletShowStarted && LevelStatics.GetLevelStars() > 0)
		{
			InvokeRepeating("UpdateBullets", 0.1f, bulletsShowTimeFrame / (LevelStatics.GetLevelStars()));
			isBulletShowStarted = true;
		}
	}
	
	private void UpdateAllText()
	{
		if (LevelStatics.isMissionPlayedSuccessfully)
		{
			missionSuccessText.GetComponent<SpriteText>().Text = TextManager.GetText("MISSION_SUCCESS").ToUpper();
		}
		else
		{
			missionSuccessText.GetComponent<SpriteText>().Text = TextManager.GetText("MISSION_FAILED").ToUpper();
		}

		currentDifficulty.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_Current_Difficulty").ToUpper();
		// Header fades are set to half alpha, while the mission total's fade is fully transparent.
		currentDifficulty.Find("Bluefade").renderer.material.color = new Vector4(1, 1, 1, 0.5f);

		mainMissionText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_MAIN_MISSION").ToUpper();
		mainMissionText.Find("Bluefade").renderer.material.color = new Vector4(1, 1, 1, 0.5f);

		bonusMissionText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_BONUS_MISSION").ToUpper();
		bonusMissionText.Find("Bluefade").renderer.material.color = new Vector4(1, 1, 1, 0.5f);

		levelSuccessText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_LEVEL_SUCCESS").ToUpper();
		
		camoBonusText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_CAMO_BONUS").ToUpper();
		camoBonusText.Find("Bluefade").renderer.material.color = new Vector4(1, 1, 1, 0.5f);

		missionTotalText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_MISSION_TOTAL").ToUpper();
		missionTotalText.Find("Bluefade").renderer.material.color = new Vector4(1, 1, 1, 0.0f);

		if (MurphyCombatQuotes.IsCollectedMurphyCombatQuote(levelNumber))
		{
			combatQuotesText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_COMBAT_QUOTE").ToUpper();
			
			combatActualQuote.GetComponent<SpriteText>().Text = MurphyCombatQuotes.GetLevelMurphyCombatQuoteText(levelNumber).ToUpper();
		}
		else
		{
			combatQuotesText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_COMBAT_QUOTE").ToUpper();
			
			combatActualQuote.GetComponent<SpriteText>().Text = TextManager.GetText("MURPHY_COMBAT_QUOTE_NOT_COLLECTED").ToUpper();
			combatActualQuote.GetComponent<SpriteText>().Color = new Color(0.65f, 0.65f, 0.65f, 1.0f);
			
			// The placeholder is moved to the header's x so the two line up.
			combatActualQuote.position = new Vector3(combatQuotesText.position.x, combatActualQuote.position.y, combatActualQuote.position.z);
		}
		
		// With the Chinese language file, the children of each header move down by characterSize /
		// 2.65, e.g. 2 units for a character size of 5.3; the current difficulty header stays in
		// place.
		if (LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseFile)
		{
			Vector3 pos = Vector3.zero;
			
			for (int i=0; i<mainMissionText.childCount; i++)
			{
				pos = mainMissionText.GetChild(i).transform.localPosition;
				pos.y = pos.y - (mainMissionText.GetComponent<SpriteText>().characterSize / 2.65f);
				mainMissionText.GetChild(i).transform.localPosition = pos;
			}
			
			for (int i=0; i<bonusMissionText.childCount; i++)
			{
				pos = bonusMissionText.GetChild(i).transform.localPosition;
				pos.y = pos.y - (bonusMissionText.GetComponent<SpriteText>().characterSize / 2.65f);
				bonusMissionText.GetChild(i).transform.localPosition = pos;
			}
			
			for (int i=0; i<levelSuccessText.childCount; i++)
			{
				pos = levelSuccessText.GetChild(i).transform.localPosition;
				pos.y = pos.y - (levelSuccessText.GetComponent<SpriteText>().characterSize / 2.65f);
				levelSuccessText.GetChild(i).transform.localPosition = pos;
			}
			
			for (int i=0; i<camoBonusText.childCount; i++)
			{
				pos = camoBonusText.GetChild(i).transform.localPosition;
				pos.y = pos.y - (camoBonusText.GetComponent<SpriteText>().characterSize / 2.65f);
				camoBonusText.GetChild(i).transform.localPosition = pos;
			}
			
			for (int i=0; i<missionTotalText.childCount; i++)
			{
				pos = missionTotalText.GetChild(i).transform.localPosition;
				pos.y = pos.y - (missionTotalText.GetComponent<SpriteText>().characterSize / 2.65f);
				missionTotalText.GetChild(i).transform.localPosition = pos;
			}
			
			for (int i=0; i<combatQuotesText.childCount; i++)
			{
				pos = combatQuotesText.GetChild(i).transform.localPosition;
				pos.y = pos.y - (combatQuotesText.GetComponent<SpriteText>().characterSize / 2.65f);
				combatQuotesText.GetChild(i).transform.localPosition = pos;
			}
		}
	}
	
	private void UpdateBars()
	{
		// With no roster, placeholder bars are drawn.
		if (soldierDatas == null)
		{
			UpdateSoldierBar(soldier1Bar, SoldierStorage.SoldierRanks.Rookie, SoldierStorage.SoldierRanks.Rookie, "TEST GUY", true);
			UpdateSoldierBar(soldier2Bar, SoldierStorage.SoldierRanks.Lieutenant, SoldierStorage.SoldierRanks.Captain, "America", false);
			UpdateSoldierBar(soldier3Bar, SoldierStorage.SoldierRanks.General, SoldierStorage.SoldierRanks.General, "Lee", false);
		}
		else
		{
			// Only rosters of one to three soldiers are drawn, and unused bars are collapsed by
			// scaling them to zero; any other length leaves all bars as they are.
			switch (soldierDatas.Length)
			{
				case 1:
					UpdateSoldierBar(soldier1Bar, oldRanks[0], SoldierStorage.GetRank(soldierDatas[0].xp), soldierDatas[0].name, soldierDatas[0].isDead);
					soldier2Bar.localScale = Vector3.zero;
					soldier3Bar.localScale = Vector3.zero;
					break;
				case 2:
					UpdateSoldierBar(soldier1Bar, oldRanks[0], SoldierStorage.GetRank(soldierDatas[0].xp), soldierDatas[0].name, soldierDatas[0].isDead);
					UpdateSoldierBar(soldier2Bar, oldRanks[1], SoldierStorage.GetRank(soldierDatas[1].xp), soldierDatas[1].name, soldierDatas[1].isDead);
					soldier3Bar.localScale = Vector3.zero;
					break;
				case 3:
					UpdateSoldierBar(soldier1Bar, oldRanks[0], SoldierStorage.GetRank(soldierDatas[0].xp), soldierDatas[0].name, soldierDatas[0].isDead);
					UpdateSoldierBar(soldier2Bar, oldRanks[1], SoldierStorage.GetRank(soldierDatas[1].xp), soldierDatas[1].name, soldierDatas[1].isDead);
					UpdateSoldierBar(soldier3Bar, oldRanks[2], SoldierStorage.GetRank(soldierDatas[2].xp), soldierDatas[2].name, soldierDatas[2].isDead);
					break;
			}
		}
	}
	
	private void UpdateSoldierBar(Transform bar, SoldierStorage.SoldierRanks oldRank, SoldierStorage.SoldierRanks newRank, string name, bool isDead)
	{
		// The bar first shows the old rank, and DoPromotionEffects later swaps in the new one.
		bar.Find("Rank").renderer.material.SetTexture("_MainTex", RankTextureFetcher.GetTexture(oldRank, false));
		
		bar.Find("SoldierNameText").GetComponent<SpriteText>().Text = name;
		
		if (isDead == false)
		{
			// Hiding is done by scaling to zero, and a glow left by an earlier call is removed.
			bar.Find("KIAicon").localScale = Vector3.zero;
			bar.Find("ButtonResurrect").localScale = Vector3.zero;
			
			if (bar.Find("redGlow") != null)
			{
				Destroy(bar.Find("redGlow").gameObject);
			}
		}
		else
		{
			// Faded red glow on resurrect button
			GameObject redGlow = Instantiate(Resources.Load("Menu/RedGlow", typeof(GameObject))) as GameObject;
			redGlow.name = "redGlow";
			redGlow.transform.parent = bar.Find("ButtonResurrect");
			redGlow.transform.localPosition = new Vector3(0, 0, 4.0f);
			
			Hashtable hash = new Hashtable();
			hash.Add("alpha", 0f);
			hash.Add("time", 1f);
			hash.Add("easetype", iTween.EaseType.easeInSine);
			hash.Add("ignoretimescale", true );
			// Alpha fades to 0 and back over one second each way, in a loop that ignores time
			// scale.
			hash.Add("looptype", iTween.LoopType.pingPong);
			
			iTween.FadeTo(redGlow, hash);

			redGlow.transform.localScale = new Vector3(14, 10, 20);
		}
		
		// Only a changed rank queues a promotion effect.
		if (oldRank != newRank)
		{
			AddPromotionEffectToList(bar, newRank);
		}
	}
	
	private void AddPromotionEffectToList(Transform bar, SoldierStorage.SoldierRanks newRank)
	{
		promoDict.Add(bar, newRank);
	}
	
	private void DoPromotionEffects()
	{
		if (promoDict.Count < 1)
		{
			return;
		}
		
		foreach (KeyValuePair<Transform, SoldierStorage.SoldierRanks> bar in promoDict)
		{
			Transform rankIconTransform = bar.Key.Find("Rank");
			// The particle is spawned 2 units toward negative z from the rank icon and keeps the
			// prefab's own rotation.
			Instantiate(promoteRankParticle, rankIconTransform.position + new Vector3(0, 0, -2.0f), promoteRankParticle.rotation);
			rankIconTransform.renderer.material.SetTexture("_MainTex", RankTextureFetcher.GetTexture(bar.Value, false));
		}
		
		promoDict.Clear();
		// After the clear, later DoScoreUpdate ticks return at the top, so the effects and the
		// sound play once for each queued batch.
		StartCoroutine(WaitToPlayPromotionEffectAudio());
	}
	
	private void UpdateBullets()
	{
		// On failure no bullet lights and bulletCounter stays 0.
		if (LevelStatics.isMissionPlayedSuccessfully)
		{
			int count = LevelStatics.GetLevelStars();
			// Stops at the star count; with more than three stars the counter still climbs, but
			// there is no fourth bullet to light.
			if (bulletCounter == count)
			{
				return;
			}
			
			StartCoroutine("PlayBulletSound");
			
			if (bulletCounter == 0)
			{
				bullet1.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
				bullet1.Find("ShowParticle").GetComponent<ParticleSystem>().Play();
			}
			else if (bulletCounter == 1)
			{
				bullet2.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
				bullet2.Find("ShowParticle").GetComponent<ParticleSystem>().Play();
			}
			else if (bulletCounter == 2)
			{
				bullet3.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
				bullet3.Find("ShowParticle").GetComponent<ParticleSystem>().Play();
			}
			
			bulletCounter++;
		}
	}
	
	private void SetAllBulletsToDisabled()
	{
		bullet1.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		bullet2.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		bullet3.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}

	private IEnumerator PlayBulletSound()
	{
		// The zero-second wait moves the clip to the coroutine's next step instead of playing it
		// inside the invoke.
		yield return new WaitForSeconds(0.0f);
		
		if (bulletSound != null)
		{
			AudioSource.PlayClipAtPoint(bulletSound, Vector3.zero, GameSettings.audioEffectVolume);
		}
	}
	
	private IEnumerator WaitToPlayPromotionEffectAudio()
	{
		yield return new WaitForSeconds(scoreUpdateDelay);
		
		if (promotionEffectAudio != null)
		{
			AudioSource.PlayClipAtPoint(promotionEffectAudio, Vector3.zero, GameSettings.audioEffectVolume);
		}
	}
	
	private IEnumerator PlayResurrectSound()
	{
		yield return new WaitForSeconds(0.3f);

		if (resurrectSound != null)
		{
			AudioSource.PlayClipAtPoint(resurrectSound, Vector3.zero, GameSettings.audioEffectVolume);
		}
	}
	
	private IEnumerator PlaySocialSound()
	{
		yield return new WaitForSeconds(0.1f);
		
		if (socialSound != null)
		{
			AudioSource.PlayClipAtPoint(socialSound, Vector3.zero, GameSettings.audioEffectVolume);
		}
	}
	
	private void CalculateScores()
	{
		// Primary and secondary scores are the value per mission times the number of completed
		// missions, e.g. 2 primaries worth 100 each give 200; CPx2 does not double these two.
		mainMissionScore = GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.PrimaryMission) * LevelStatics.GetSuccessfulPrimaryMissionCount();
		bonusMissionScore = GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.SecondaryMission) * LevelStatics.GetSuccessfulSecondaryMissionCount();

		// The first-time bonus is paid on the first successful clear only; the flag is set here,
		// so every later clear of that level gets 0.
		if (MenuProperties.nextLevel > 0 && !MenuProperties.isFirstTimeBonusCollected[MenuProperties.nextLevel - 1]
			&& LevelStatics.isMissionPlayedSuccessfully)
		{
			MenuProperties.isFirstTimeBonusCollected[MenuProperties.nextLevel - 1] = true;
			levelSuccessScore = GameSettings.firstTimeBonus;
			if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.CPx2))
			{
				levelSuccessScore = levelSuccessScore * 2;
			}
		}
		
		// The camo bonus is paid on any success; on failure it and the level success score stay at
		// their default 0.
		if (LevelStatics.isMissionPlayedSuccessfully)
		{
			camoBonusScore = GameSettings.camoCommandPointsBonusValue;
			if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.CPx2))
			{
				camoBonusScore = camoBonusScore * 2;
			}
		}

		
		missionTotalScore = mainMissionScore + bonusMissionScore + levelSuccessScore + camoBonusScore;
	}
	
	private void AddScoreToPlayer(int amount)
	{
		CommandPoints.AddCommandPoints(amount);
	}
	
	private void ForceTempScoreUpdate()
	{
		// Jumps all four lines to their finals; the total catches up on the next DoScoreUpdate
		// tick, which also sets isCountAnimationDone and runs the promotion effects.
		tempMainMissionScore = mainMissionScore;
		mainMissionScoreText.GetComponent<SpriteText>().Text = mainMissionScore.ToString().GetSpaceToCPAmount();
		
		tempBonusMissionScore = bonusMissionScore;
		bonusMissionScoreText.GetComponent<SpriteText>().Text = bonusMissionScore.ToString().GetSpaceToCPAmount();

		tempCamoBonusScore = camoBonusScore;
		camoBonusScoreText.GetComponent<SpriteText>().Text = camoBonusScore.ToString().GetSpaceToCPAmount();

		tempLevelSuccessScore = levelSuccessScore;
		levelSuccessScoreText.GetComponent<SpriteText>().Text = levelSuccessScore.ToString().GetSpaceToCPAmount();
		
		// Three calls light every remaining bullet at once; each call returns early once
		// bulletCounter reaches the star count.
		UpdateBullets();
		UpdateBullets();
		UpdateBullets();
	}
	
	private int CalculateNextTempValue(int startValue, int minRandomAdd, int maxRandomAdd, int maxValue)
	{
		// Random.Range with int arguments excludes the max, so the step is minRandomAdd to
		// maxRandomAdd - 1, and the clamp below makes the last step land exactly on maxValue.
		int value = startValue + UnityEngine.Random.Range(minRandomAdd, maxRandomAdd);
		
		if (value > maxValue)
		{
			value = maxValue;
		}
		
		return value;
	}
	
	private bool UpdateMainMissionScoreText()
	{	
		// Returns true while still counting; the bonus, level success and camo updaters follow the
		// same pattern.
		if (mainMissionScore == tempMainMissionScore)
		{
			return false;
		}
		
		tempMainMissionScore = CalculateNextTempValue(tempMainMissionScore, (int)(lowIntFactor * mainMissionScore), (int)(highIntFactor * mainMissionScore), mainMissionScore);
		
		mainMissionScoreText.GetComponent<SpriteText>().Text = tempMainMissionScore.ToString().GetSpaceToCPAmount();
		
		return true;
	}
	
	private bool UpdateBonusMissionScoreText()
	{		
		if (bonusMissionScore == tempBonusMissionScore)
		{
			return false;
		}

		tempBonusMissionScore = CalculateNextTempValue(tempBonusMissionScore, (int)(lowIntFactor * bonusMissionScore), (int)(highIntFactor * bonusMissionScore), bonusMissionScore);
		
		bonusMissionScoreText.GetComponent<SpriteText>().Text = tempBonusMissionScore.ToString().GetSpaceToCPAmount();
		
		return true;
	}
	
	private bool UpdateLevelSuccessScoreText()
	{		
		if (levelSuccessScore == tempLevelSuccessScore)
		{
			return false;
		}
		
		tempLevelSuccessScore = CalculateNextTempValue(tempLevelSuccessScore, (int)(lowIntFactor * levelSuccessScore), (int)(highIntFactor * levelSuccessScore), levelSuccessScore);
		
		levelSuccessScoreText.GetComponent<SpriteText>().Text = tempLevelSuccessScore.ToString().GetSpaceToCPAmount();
		
		return true;
	}
	
	private bool UpdateCamoBonusScoreText()
	{		
		if (camoBonusScore == tempCamoBonusScore)
		{
			return false;
		}

		tempCamoBonusScore = CalculateNextTempValue(tempCamoBonusScore, (int)(lowIntFactor * camoBonusScore), (int)(highIntFactor * camoBonusScore), camoBonusScore);
		
		camoBonusScoreText.GetComponent<SpriteText>().Text = tempCamoBonusScore.ToString().GetSpaceToCPAmount();
		
		return true;
	}
	
	private bool UpdateMissionTotalScoreText()
	{
		if (missionTotalScore == tempMissionTotalScore)
		{
			return false;
		}
		
		// The total is the sum of the current line values, so it rises with them and stops once it
		// equals missionTotalScore; it uses the game-specific number format.
		tempMissionTotalScore = tempMainMissionScore + tempBonusMissionScore + tempLevelSuccessScore + tempCamoBonusScore;
		
		missionTotalScoreText.GetComponent<SpriteText>().Text = tempMissionTotalScore.ToString().GetSpaceToCPAmountGame();
		
		return true;
	}
	
	#endregion
	
	private void CleanSoldiers()
	{
		SoldierStorage.MoveActiveSoldiersToLiving();
	}
	
	private void HideAllElements(bool useAnimation)
	{
		// Only the non-animated path moves anything; passing true does nothing.
		if (useAnimation == true)
		{
		}
		else
		{
			transform.position += hidePos;
		}
	}
	
	private void ShowAllElements(bool useAnimation)
	{
		if (useAnimation == true)
		{
			Hashtable hash = new Hashtable();
			// The target is the current position minus hidePos, read at call time, so every show
			// must follow exactly one hide or the panel ends up off its layout.
			hash.Add("position", transform.position - hidePos);
			hash.Add("time", elementHideTime);
			hash.Add("ignoretimescale", true );
			
			iTween.MoveTo(gameObject, hash);
		}
		else
		{
			transform.position -= hidePos;
		}
	}
	
	private void LoadBriefing()
	{
		MenuProperties.nextLevelStr = GameSettings.mainMenuSceneName;
		Application.LoadLevel("LevelLoadingScene");
	}
	
	private void LoadChapterIntro(int number)
	{
		string newLevelName = "chapter" + number + "_intro";
		MenuProperties.nextLevelStr = newLevelName;
		Application.LoadLevel("LevelLoadingScene");
	}

	private readonly Vector3 hidePos = new Vector3(0, -250, 0);
	private readonly float murphyShowTime = 1.5f;

	private IEnumerator StartLevelLoad()
	{
		// Waits 0.2 s of real time, unaffected by time scale, before choosing the scene.
		float endTime = Time.realtimeSinceStartup + 0.2f;
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return 0;
		}

		// The choice depends on the loaded scene's name: clearing Level7, Level15 or Level23 shows
		// the intro for chapter 2, 3 or 4, and Level31 loads chapter5_intro as the outro; each
		// flag makes it show only once.
		string currentLevelName = Application.loadedLevelName;
		
		// 2nd chapter
		if (LevelStatics.isMissionPlayedSuccessfully
		    && !MenuProperties.isChapterIntroShown[1]
		    && currentLevelName == "Level7")
		{
			MenuProperties.chapterChange = 2;
			MenuProperties.isChapterIntroShown[1] = true;
			LoadChapterIntro(2);
		}
		// 3rd chapter
		else if (LevelStatics.isMissionPlayedSuccessfully
		         && !MenuProperties.isChapterIntroShown[2]
		         && currentLevelName == "Level15")
		{
			MenuProperties.chapterChange = 3;
			MenuProperties.isChapterIntroShown[2] = true;
			LoadChapterIntro(3);
		}
		// 4th chapter
		else if (LevelStatics.isMissionPlayedSuccessfully
		         && !MenuProperties.isChapterIntroShown[3]
		         && currentLevelName == "Level23")
		{
			MenuProperties.chapterChange = 4;
			MenuProperties.isChapterIntroShown[3] = true;
			LoadChapterIntro(4);
		}
		// outro
		else if (LevelStatics.isMissionPlayedSuccessfully
		         && !MenuProperties.isOutroShown
		         && currentLevelName == "Level31")
		{
			MenuProperties.isOutroShown = true;
			LoadChapterIntro(5);
		}
		// default
		else
		{
			// Every other case goes to the main menu scene through LevelLoadingScene.
			LoadBriefing();
		}
	}
	
	public void EveryPlayButton()
	{
		Debug.Log("Play last Recording");
		Everyplay.SharedInstance.PlayLastRecording();
	}
	
	public void ForwardButtonClicked()
	{
		// Skipping the count finishes it, so stars and bullets are in their final state before
		// leaving.
		if (!isCountAnimationDone)
		{
			ForceTempScoreUpdate();
		}
		
		StartCoroutine(StartLevelLoad());

		// Soldiers still dead when leaving are logged as a declined revive; the level code is
		// nextLevel * 10 + stars, e.g. 122 for level 12 at two stars, and by now Start may have
		// moved nextLevel past the level played.
		foreach (SoldierStorage.SoldierData soldier in soldierDatas)
		{
			if (soldier.isDead == true)
			{
				int currentLevel = MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars();
				Statistics.sendSuc(Statistics.Event_MainID_ReliveGiveUp, Statistics.Event_Null, currentLevel + "|" + SoldierStorage.GetRank(soldier.xp) + "|" + soldier.name);

				if (MM.useTalkingdata())
				{
					// Errors while building or sending the analytics event are caught and dropped,
					// so they cannot abort the button handler.
					try
					{
						Dictionary<string, object> p = new Dictionary<string, object>();
						p.Add(TextManager.GetText("STATISTICS_ROLENAME"), soldier.name);
						p.Add(TextManager.GetText("STATISTICS_ROLE_LEVEL"), SoldierStorage.GetRank(soldier.xp).ToString());
						p.Add(TextManager.GetText("STATISTICS_MISSION"), TextManager.GetText("STATISTICS_MISSION") + MenuProperties.nextLevel + TextManager.GetText("STATISTICS_DIFFICULT") + LevelStatics.GetLevelStars());
						TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_RELIVE_GIVEUP"), p);
					}
					catch (Exception e)
					{
						
					}
				}
			}
		}
	}

	public void PopupCall(PopupResult result)
	{//为回到关卡总结调用场景切换需要检查一下是否阵亡，执行相应的埋点
		Debug.Log("复活选择 》 " + result) ;
		// Only an OK result acts, with the same steps as ForwardButtonClicked; any other result is
		// ignored.
		if (result == PopupResult.OK)
		{
			if (!isCountAnimationDone)
			{
				ForceTempScoreUpdate();
			}
			
			StartCoroutine(StartLevelLoad());


			foreach (SoldierStorage.SoldierData soldier in soldierDatas)
			{
				if (soldier.isDead == true)
				{
					int currentLevel = MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars();
					Statistics.sendSuc(Statistics.Event_MainID_ReliveGiveUp, Statistics.Event_Null, currentLevel + "|" + SoldierStorage.GetRank(soldier.xp) + "|" + soldier.name);

					if (MM.useTalkingdata())
					{
						try
						{
							Dictionary<string, object> p = new Dictionary<string, object>();
							p.Add(TextManager.GetText("STATISTICS_ROLENAME"), soldier.name);
							p.Add(TextManager.GetText("STATISTICS_ROLE_LEVEL"), SoldierStorage.GetRank(soldier.xp).ToString());
							p.Add(TextManager.GetText("STATISTICS_MISSION"), TextManager.GetText("STATISTICS_MISSION") + MenuProperties.nextLevel + TextManager.GetText("STATISTICS_DIFFICULT") + LevelStatics.GetLevelStars());
							TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_RELIVE_GIVEUP"), p);
						}
						catch (Exception e)
						{
							
						}
					}
				}
			}
			
		}
	}

	public void Resurrect1()
	{
		Resurrect(1);
	}
	
	public void Resurrect2()
	{
		Resurrect(2);
	}
	
	public void Resurrect3()
	{
		Resurrect(3);
	}
	
	private void Resurrect(int soldierNumber)
	{
		resurrectSoldierNumber = soldierNumber;
		
		string settingValue = "1";
		
		// A reply of "1" shows a confirmation with the medal price, the soldier's name and the
		// player's dog tags; any other reply revives at once.
		settingValue = MM.sendMessage(MM.MSG_ID_IsShowReliveFeeTips, string.Empty);
		if (settingValue.Equals("1"))
		{
			PopupFactory.CreateTwoButton(PopupController.PopupImage.Revive
			                             ,TextManager.GetText("INGAME_DEBRIEF_RESURRECT_TOPIC")
				,string.Format(TextManager.GetText("INGAME_DEBRIEF_RESURRECT_QUESTION"), GameSettings.resurrectionPriceInMedals, soldierDatas[soldierNumber - 1].name, DogTags.GetDogTags())
				,TextManager.GetText("NO")
				,TextManager.GetText("YES")
				,PopupController.ButtonActionType.Close
				,PopupController.ButtonActionType.ResurrectSoldier);
		}
		else 
		{
			ResurrectSelectedSoldier();
		}
	}
	
	public void ResurrectSelectedSoldier()
	{
		// When the player lacks the medals, the method registers itself by name with the shop's
		// rebuy flow, so the string must match this method's name; the log reads 0|price|level
		// code|1|1.
		if (DogTags.GetDogTags() < GameSettings.resurrectionPriceInMedals)
		{

			int currentLevel = MenuProperties.nextLevel;
			int star = LevelStatics.GetLevelStars();
			string resurrectBuyLog = "0|" + GameSettings.resurrectionPriceInMedals + "|" + ((currentLevel * 10) + star) + "|1|1";
			
			ShopInventory.setRebuyItem(ItemBase.ItemName.Relive, 
			                           this, 
			                           "ResurrectSelectedSoldier",
			                           resurrectBuyLog,
			                           true, null, 0);
		}
		else 
		{
			ShopInventory.resetRebuy();// 因为这里进行了购买成功操作，而没有选择商店界面，需要调用resetRebuy()。
			//扣
			DogTags.ReduceDogTags(GameSettings.resurrectionPriceInMedals);
			if(MM.useTalkingdata()){ TDGAItem.OnPurchase("复活角色", 1, GameSettings.resurrectionPriceInMedals); }
			
			bool resurrected = true;
			
			// resurrectSoldierNumber is 1-based, so slot n maps to soldierDatas[n - 1] and to the
			// matching soldier bar.
			if (resurrectSoldierNumber == 1)
			{
				soldierDatas[0].isDead = false;
				SoldierStorage.ResurrectEvacuatedSoldier(soldierDatas[0].id);
				RemoveKiaAndResurrectionButtonWithAnimation(soldier1Bar);
			}
			else if (resurrectSoldierNumber == 2)
			{
				soldierDatas[1].isDead = false;
				SoldierStorage.ResurrectEvacuatedSoldier(soldierDatas[1].id);
				RemoveKiaAndResurrectionButtonWithAnimation(soldier2Bar);
			}
			else if (resurrectSoldierNumber == 3)
			{
				soldierDatas[2].isDead = false;
				SoldierStorage.ResurrectEvacuatedSoldier(soldierDatas[2].id);
				RemoveKiaAndResurrectionButtonWithAnimation(soldier3Bar);
			}
			else
			{
				resurrected = false;
			}
			
			if (this.GetComponent<Test>())
			{
				this.GetComponent<Test>().ResurrectSoldier(resurrectSoldierNumber);
			}
			
			// Saved right after the revive so the spent medals and the living soldier persist even
			// if the player leaves next.
			SaveSystem.Save();
			SaveSystem.SaveSoldiers();
			
			if (resurrected == true)
			{
				int currentLevel2 = MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars();
				Statistics.sendSuc(Statistics.Event_MainID_Relive, Statistics.Event_Null, currentLevel2 + "|" + SoldierStorage.GetRank(soldierDatas[resurrectSoldierNumber - 1].xp) + "|" + soldierDatas[resurrectSoldierNumber - 1].name);

				if (MM.useTalkingdata())
				{
					try
					{
						Dictionary<string, object> p = new Dictionary<string, object>();
						p.Add(TextManager.GetText("STATISTICS_ROLENAME"), soldierDatas[resurrectSoldierNumber - 1].name);
						p.Add(TextManager.GetText("STATISTICS_ROLE_LEVEL"), SoldierStorage.GetRank(soldierDatas[resurrectSoldierNumber - 1].xp).ToString());
						p.Add(TextManager.GetText("STATISTICS_MISSION"), TextManager.GetText("STATISTICS_MISSION") + MenuProperties.nextLevel + TextManager.GetText("STATISTICS_DIFFICULT") + LevelStatics.GetLevelStars());
						TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_RELIVE"), p);
					}
					catch (Exception e)
					{
						
					}
				}
			}
		}
	}
	
	private void RemoveKiaAndResurrectionButtonWithAnimation(Transform soldierBar)
	{
		Transform redGlow = soldierBar.Find("ButtonResurrect/redGlow");
		if (redGlow != null)
		{
			Destroy(redGlow.gameObject);
		}
		
		Transform kiaBar = soldierBar.Find("KIAicon");
		Transform button = soldierBar.Find("ButtonResurrect");
		
		if (kiaBar != null)
		{
			// The KIA icon grows to three times its size and fades out over 0.7 s after a 0.3 s
			// delay; the resurrect sound also waits 0.3 s, so it starts with the animation.
			iTween.ScaleTo(kiaBar.gameObject, iTween.Hash("scale", 3.0f * kiaBar.localScale, "time", 0.7f, "delay", 0.3f));
			iTween.FadeTo(kiaBar.gameObject, iTween.Hash("alpha", 0f, "time", 0.7f, "delay", 0.3f));
		}
		
		if (button != null)
		{
			// Disabled first, so the revive cannot be pressed again while the button fades.
			button.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			FadeSprite.Do(button.GetComponent<UIActionBtn>(), EZAnimation.ANIM_MODE.By, Color.white, Color.clear, EZAnimation.GetInterpolator((EZAnimation.EASING_TYPE)27), 0.7f, 0.3f, null, null);
		}
		
		StartCoroutine("PlayResurrectSound");
	}
	
	public void ShareButton()
	{
	}

	private void onLevelUnlock(int lv)
	{
		// Reports the unlocked level with the login count, and sets the analytics account level
		// when TalkingData is in use.
		Statistics.sendSuc(Statistics.Event_MainID_LevelUnlock, "" + lv, "" + MenuProperties.LoginCount);
		
		if (MM.useTalkingdata()) 
		{		
			TDGAAccount tdAccount = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
			tdAccount.SetLevel(lv);
		}
	}

	private readonly int TsCount = 4;
	private ItemBase.ItemName TsItemName = ItemBase.ItemName.RookiePack;

	private int getRandomTs()
	{
		// The reply is a list of weights separated by '#'; more than four fields are required and
		// the first four are parsed, while a short reply or any parse error gives every weight 10.
		string settingValue = MM.sendMessage(MM.MSG_ID_GetEndTS, string.Empty);
		string[] tt = settingValue.Split('#');
		int[] tsArray = new int[TsCount];
		
		if (tt.Length > TsCount)
		{
			try
			{
				for (int i = 0; i < TsCount; i++)
				{
					tsArray[i] = int.Parse(tt[i]);
				}
			}
			catch
			{
				for (int i = 0; i < TsCount; i++)
				{
					tsArray[i] = 10;
				}
			}
		}
		else
		{
			for (int i = 0; i < TsCount; i++)
			{
				tsArray[i] = 10;
			}
		}
		
		// Owning ZombieUnlock sets the fourth weight to zero.
		if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.ZombieUnlock))
		{
			tsArray[3] = 0;
		}
		
		int total = 0;
		for (int i = 0; i < TsCount; i++)
		{
			total += tsArray[i];
		}
		
		// Random.Range with ints excludes total, so dice runs from 1 to total - 1; each weight is
		// subtracted until dice fits, so with weights 10,10,10,10 a dice of 15 passes index 0 with
		// 5 left and returns 1.
		int dice = UnityEngine.Random.Range(1, total);
		
		for (int i = 0; i < TsCount; i++)
		{
			if (dice > tsArray[i])
			{
				dice -= tsArray[i];
			}
			else
			{
				return i;
			}
		}
		
		return 0;
	}

	private void ShowTS()
	{
	}
	
	public void onTsRookie()
	{
		BuyTs(ItemBase.ItemName.RookiePack);
	}
	
	public void onTsValue()
	{
		BuyTs(ItemBase.ItemName.ValuePack);
	}
	
	public void onTsVip()
	{
		BuyTs(ItemBase.ItemName.Vip);
	}
	
	public void onTsZombie()
	{
		BuyTs(ItemBase.ItemName.ZombieUnlock);
	}
	
	private void BuyTs(ItemBase.ItemName name)
	{
		// The item is kept in TsItemName so doBuyTs, whether run now or from the popup's buy
		// action, buys the same item; a reply of "1" from MM asks for confirmation first.
		TsItemName = name;
		
		string settingValue = MM.sendMessage(MM.MSG_ID_IsShowEndTsRechargeBox, string.Empty);
		if (settingValue.Equals("1"))
		{
			PopupFactory.CreateTwoButton(PopupController.PopupImage.Basic, string.Empty,
			                             ShopInventory.getPayTips(TsItemName, true),
			                             TextManager.GetText("NO"),
			                             TextManager.GetText("YES"),
			                             PopupController.ButtonActionType.Close,
			                             PopupController.ButtonActionType.BuyTsInDebriefs);
		}
		else
		{
			doBuyTs();
		}
	}
	
	public void doBuyTs()
	{
		// Starts the store purchase with the item's link and the same pay tips shown in the
		// confirmation.
		IAPagent.StartPurchase(ShopInventory.GetItem(TsItemName).GetDLClink(),
		                       ShopInventory.getPayTips(TsItemName, true), false);
	}
	
	public void onBuySuc()// IAP success on buying TS.
	{
	}
	
	private void StatisticsTuisong()
	{
		string subID = string.Empty;
		// Only trial types 1, 2 and 3 are reported, and any other type returns without sending; it
		// is called from Awake, so nextLevel in the level code is still the level just played.
		switch (MenuProperties.TrialType)
		{
		case 1:
			subID = Statistics.Event_SubID_Trial_Machine;
			break;
		case 2:		
			subID = Statistics.Event_SubID_Trial_Flamer;
			break;
		case 3:
			subID = Statistics.Event_SubID_Trial_Armor;
			break;
		default:
			return;
		}
		
		int currentLevel = MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars();
		Statistics.sendSuc(Statistics.Event_MainID_Trial, subID , "" + currentLevel);

		if (MM.useTalkingdata())
		{
			try
			{
				Dictionary<string, object> p = new Dictionary<string, object>();
				p.Add(TextManager.GetText("STATISTICS_MISSION"), TextManager.GetText("STATISTICS_MISSION") + MenuProperties.nextLevel + TextManager.GetText("STATISTICS_DIFFICULT") + LevelStatics.GetLevelStars());
				TalkingDataGA.OnEvent(subID, p);
			}
			catch (Exception e)
			{
				
			}
		}
	}
}
