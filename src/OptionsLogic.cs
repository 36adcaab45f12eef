/*
 * Drives an options panel: it localizes its labels, fills a kill-ranked soldier list and a
 * statistics list, and slides the left and right panels and a dark backdrop in and out with
 * iTween. Start anchors the panels, records their visible local positions, hides everything
 * without animation, then a short real-time coroutine animates it all back in. Only one of the two
 * lists is visible at a time; each swap moves one list out, the other in, and the selection arrow
 * between the two tab buttons. A swap is locked until a show tween calls SwapCanBeDone, so taps
 * during an animation are ignored. Button handlers toggle audio settings, open pages and popups,
 * or hide and destroy the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionsLogic : MonoBehaviour
{
	public Transform leftSide;
	public Vector3 anchorOffset;
	public Transform rightSide;
	
	public Transform arrow;
	
	public Transform optionsText;
	public Transform aboutText;
	public Transform topSoldiersText;
	public Transform statisticsText;
	
	public Transform soldiersButton;
	public Transform statisticsButton;
	
	public Transform topSoldierElements;
	public Transform topSoldiersScrollList;
	public Transform EmptyTopSoldersItemPrefab;
	
	public Transform statisticsElements;
	public Transform statisticsScrollList;
	public Transform EmptyStatisticsItemPrefab;
	
	public Transform audioMuteIcon;
	public Transform musicMuteIcon;
	
	public Transform redeemText;
	public Transform redeemPrefab;
	
	public TopBarLogic topBar;
	
	/// <summary>
	/// Offsets are added to hide and subtracted to show. Each hide must be paired with one show, or
	/// the element drifts by another offset.
	/// </summary>
	private readonly Vector3 hidePosition = new Vector3(0f, -350f, 0f);
	private readonly Vector3 hidePositionTopSoldier = new Vector3(0f, -350f, 0f);
	private readonly Vector3 hidePositionStatistics = new Vector3(350f, 0f, 0f);
	private readonly float hideDuration = 0.75f;
	private readonly float showDuration = 0.75f;
	private readonly float topSoldierSwapDuration = 0.5f;
	
	/// <summary>
	/// Stays false until a show tween finishes and calls SwapCanBeDone. This blocks swaps during
	/// the opening animation and while a swap is running.
	/// </summary>
	private bool canWeSwapTopSoldier;
	private bool isTopSoldiersShowing = true;
	
	/// <summary>
	/// Vertical gap between the soldiers tab button and the arrow, measured once in Start.
	/// MoveArrow reuses it so the arrow keeps the same gap under whichever tab it moves to.
	/// </summary>
	private float arrowOffsetY;
	
	private UIScrollList uiTopSoldiersScrollList;
	private UIScrollList uiStatisticsScrollList;
	
	private bool areSoundsMuted;
	private bool isMusicMuted;
	
	private Transform blackBackGroundPart;
	private float blackBackGroundStartAlpha;
	
	/// <summary>
	/// Org fields hold the visible local positions captured in Start. Hide fields hold the same
	/// positions shifted sideways, left by 200 and right by 300.
	/// </summary>
	private Vector3 leftSidePosOrg;
	private Vector3 leftSidePosHide;
	
	private Vector3 rightSidePosOrg;
	private Vector3 rightSidePosHide;
	
	private string noMissionsCompleted = TextManager.GetText("OPTIONS_TOP_SOLDIERS_NO_MISSIONS_YET");
	private readonly string killsString = TextManager.GetText("OPTIONS_TOP_SOLDIERS_KILLS");
	/// <summary>
	/// Passed as the count argument to SoldierStorage.GetTopSoldiers.
	/// </summary>
	private readonly int NUM_OF_TOP_SOLDIERS = 1337;
    
	private void Start()
	{
		// Step order matters here. Anchoring must come before the local positions are captured, so
		// the stored originals are the anchored ones. The backdrop must be found before
		// HideAllElements, which uses it.
		LocalizaAndStyleTexts();

		//Init the myUI reference components
		uiTopSoldiersScrollList = topSoldiersScrollList.GetComponent<UIScrollList>();
		InitTopSoldiersList();
		
		uiStatisticsScrollList = statisticsScrollList.GetComponent<UIScrollList>();
		InitStatisticsList();		
		
		CalculateAnchorPoints();
		
		arrowOffsetY = soldiersButton.position.y - arrow.position.y;
		
		// isTopSoldiersShowing starts true, so on first open the statistics list is pushed out of
		// view and the soldier list stays put.
		if(isTopSoldiersShowing)
		{
			HideStatisticsElements(false);
		}
		else
		{
			HideTopSoldiersElements(false);
		}
		
		areSoundsMuted = GameSettings.AreAudioEffectsMuted();
		isMusicMuted = GameSettings.IsMusicMuted();
		UpdateSoundMuteIcon(areSoundsMuted);
		UpdateMusicMuteIcon(isMusicMuted);
		
		blackBackGroundPart = transform.Find("BlackPlane");
		// Reading renderer.material gives this object its own material instance, which OnDestroy
		// releases.
		blackBackGroundStartAlpha = blackBackGroundPart.renderer.material.color.a;
		
		rightSidePosHide = rightSidePosOrg = rightSide.localPosition;
		rightSidePosHide.x += 300f;
		
		leftSidePosHide = leftSidePosOrg = leftSide.localPosition;
		leftSidePosHide.x -= 200f;
		
		// Hides instantly right after the visible positions are stored, so ShowAfterStart can
		// animate from hidden to those positions.
		HideAllElements(false);
		
		StartCoroutine(ShowAfterStart());
	}
	
	private void Update()
	{
	}
	
	private IEnumerator ShowAfterStart()
	{
		// Waits about 0.1 seconds of real time, unaffected by Time.timeScale. It yields once per
		// frame until the time passes.
		float endTime = Time.realtimeSinceStartup + 0.1f;
        while(Time.realtimeSinceStartup < endTime)
		{
            yield return 0;
        }

		ShowAllElements(true);
	}
	
	private void CalculateAnchorPoints()
	{
		//optins button pos + anchorOffset
		
		Vector3 newPos;
		GameObject optionsButton = GameObject.Find("OptionsButton");
		// When no OptionsButton exists in the scene, fixed coordinates are used instead. Example:
		// a button at (10, 20, 0) with anchorOffset (5, 0, 0) puts leftSide at (15, 20, 0) and
		// rightSide at (87, 30, 0).
		if(optionsButton != null)
		{
			newPos = optionsButton.transform.position;
		}
		else
		{
			//default hardcoded values - set by artist
			newPos = new Vector3(-80f, 90f, 0f);
		}
		
		leftSide.position = newPos + anchorOffset;
		rightSide.position = leftSide.position + new Vector3(72f, 10f, 0f);
	}
	
	private void LocalizaAndStyleTexts()
	{
		// With the Chinese language file the title is shown plain; otherwise it is wrapped as
		// "+OPTIONS+".
		if (LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseFile)
		{
			optionsText.GetComponent<SpriteText>().Text = TextManager.GetText("OPTIONS").ToUpper();
		}
		else
		{
			optionsText.GetComponent<SpriteText>().Text = "+" + TextManager.GetText("OPTIONS").ToUpper() + "+";
		}

		aboutText.GetComponent<SpriteText>().Text = TextManager.GetText("OPTIONS_ABOUT").ToUpper();
		topSoldiersText.GetComponent<SpriteText>().Text = TextManager.GetText("OPTIONS_TOP_SOLDIERS").ToUpper();
		statisticsText.GetComponent<SpriteText>().Text = TextManager.GetText("OPTIONS_STATISTICS").ToUpper();
		
		redeemText.GetComponent<SpriteText>().Text = TextManager.GetText("CODE_REDEEM").ToUpper();
	}
	
	/// <summary>
	/// Merges the stored top soldiers and the active soldiers into one array, sorts it by kills,
	/// and adds one prefab row per soldier to the scroll list. When both sources are empty, a
	/// single placeholder row is added instead.
	/// </summary>
	private void InitTopSoldiersList()
	{
		List<SoldierStorage.SoldierData> sortedSoldiersList = new List<SoldierStorage.SoldierData>();
		
		//Add alive & KIA
		if(SoldierStorage.GetTopSoldiers(NUM_OF_TOP_SOLDIERS) != null && SoldierStorage.GetTopSoldiers(NUM_OF_TOP_SOLDIERS).Length > 0)
		{
			sortedSoldiersList.AddRange(SoldierStorage.GetTopSoldiers(NUM_OF_TOP_SOLDIERS));
		}
		
		if(SoldierStorage.activeSoldiers != null && SoldierStorage.activeSoldiers.Length > 0)
		{
			sortedSoldiersList.AddRange(SoldierStorage.activeSoldiers);
		}
		
		//List that contains alive & KIA
		SoldierStorage.SoldierData[] soldiers = sortedSoldiersList.ToArray();
		
		if(soldiers.Length < 1)
		{
			//No records yet
			
			if(noMissionsCompleted.Length < 1)
			{
				noMissionsCompleted = "FALLBACK: No missions played yet!";	
			}
			
			Transform tempNoMissionsCompletedItem = Instantiate(EmptyTopSoldersItemPrefab) as Transform;
			
			tempNoMissionsCompletedItem.Find("Name").GetComponent<SpriteText>().Text = string.Empty;
			tempNoMissionsCompletedItem.Find("NoSoldiers").GetComponent<SpriteText>().Text = noMissionsCompleted;
			tempNoMissionsCompletedItem.Find("Kills").GetComponent<SpriteText>().Text = string.Empty;
            // Scaling the tombstone to zero hides it without removing it from the prefab.
            tempNoMissionsCompletedItem.Find("Tombstone").localScale = Vector3.zero;
			
			uiTopSoldiersScrollList.AddItem(tempNoMissionsCompletedItem.gameObject);
			
			//Remove both list arrows and render them useless
			Destroy(topSoldiersScrollList.GetComponent<ListArrows>());
			Destroy(topSoldiersScrollList.parent.Find("DownArrow").gameObject);
			Destroy(topSoldiersScrollList.parent.Find("UpArrow").gameObject);
		}
		else
		{ 
			//Sort by kills
			Array.Sort(soldiers, 
					   delegate(SoldierStorage.SoldierData soldier1, 
						   		SoldierStorage.SoldierData soldier2) 
					   		{ 
								// This sorts ascending by killCount, and Reverse then makes it
								// descending. Example: kills 3, 10, 7 sort to 3, 7, 10 and reverse
								// to 10, 7, 3, ranked "1." to "3.". Array.Sort is not stable, so
								// the order among equal kill counts is not fixed.
								return soldier1.killCount.CompareTo(soldier2.killCount);
							}
						);
			
			Array.Reverse(soldiers);
			
			//Remove both list arrows and render them useless if there are fewer than 14 soldiers
			if(soldiers.Length < 14)
			{
				Destroy(topSoldiersScrollList.GetComponent<ListArrows>());
				Destroy(topSoldiersScrollList.parent.Find("DownArrow").gameObject);
				Destroy(topSoldiersScrollList.parent.Find("UpArrow").gameObject);
			}
		
			
			//For each soldier in sorted list
			for(int i = 0; i < soldiers.Length; i++)
			{
				Transform tempItem = Instantiate(EmptyTopSoldersItemPrefab) as Transform;
	
				//Set name container to empty just in case
				tempItem.Find("NoSoldiers").GetComponent<SpriteText>().Text = string.Empty;
                
				//Set name
				tempItem.Find("Name").GetComponent<SpriteText>().Text = (i + 1) + ". " + soldiers[i].name.ToUpper();
				
				//Set kills
				tempItem.Find("Kills").GetComponent<SpriteText>().Text = soldiers[i].killCount + " " + killsString.ToUpper();
				
				//Show tombstone only for dead soldiers
				    if(!soldiers[i].isDead)
					{
						tempItem.Find("Tombstone").localScale = Vector3.zero;
					}
				
				uiTopSoldiersScrollList.AddItem(tempItem.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Adds a statistics row with a label and a value. The other overload adds a coloured label
	/// with an empty value, which InitStatisticsList uses for section headers and blank spacer
	/// rows.
	/// </summary>
	private void AddSingleListItem(string name, string value)
	{
		Transform tempItem = Instantiate(EmptyStatisticsItemPrefab) as Transform;
		
		tempItem.Find("Name").GetComponent<SpriteText>().Text = name.ToUpper();
		tempItem.Find("Value").GetComponent<SpriteText>().Text = value;
		
		uiStatisticsScrollList.AddItem(tempItem.gameObject);
	}
	
	private void AddSingleListItem(string text, Color color)
	{
		Transform tempItem = Instantiate(EmptyStatisticsItemPrefab) as Transform;

		tempItem.Find("Name").GetComponent<SpriteText>().Text = text.ToUpper();
		tempItem.Find("Name").GetComponent<SpriteText>().Color = color;
		tempItem.Find("Value").GetComponent<SpriteText>().Text = string.Empty;
		
		uiStatisticsScrollList.AddItem(tempItem.gameObject);
	}
	
	
	
	/// <summary>
	/// Rows appear in the order these calls are made. There are three white-headed sections, each
	/// followed by a grey blank spacer, and pairs of spacers separate the sections.
	/// </summary>
	private void InitStatisticsList()
	{
		AddSingleListItem(TextManager.GetText("STATISTICS_BAD"), Color.white);
		AddSingleListItem(" ", Color.grey);
		
		AddSingleListItem(TextManager.GetText("STATISTICS_SOLDIERS_KIA"), PermanentStatistics.soldierKillCount.ToString());
		AddSingleListItem(TextManager.GetText("STATISTICS_HOSTAGES_KIA"), PermanentStatistics.hostageKillCount.ToString());

		AddSingleListItem(TextManager.GetText("STATISTICS_ANIMALS"), PermanentStatistics.animalKillCount.ToString());
		AddSingleListItem(TextManager.GetText("STATISTICS_CIVILIANS"), PermanentStatistics.civilianKillCount.ToString());

        AddSingleListItem(" ", Color.grey);
		AddSingleListItem(" ", Color.grey);

		AddSingleListItem(TextManager.GetText("STATISTICS_GOOD"), Color.white);
		AddSingleListItem(" ", Color.grey);

		AddSingleListItem(TextManager.GetText("STATISTICS_ROOKIES"), PermanentStatistics.enemyRookieKillCount.ToString());
		AddSingleListItem(TextManager.GetText("STATISTICS_ENEMY_TOTAL"), PermanentStatistics.enemyKillCount.ToString());
		AddSingleListItem(TextManager.GetText("STATISTICS_SPECIALS"), PermanentStatistics.specialEnemyKillCount.ToString());

        AddSingleListItem(TextManager.GetText("STATISTICS_SUPERIOR"), PermanentStatistics.superiorEnemyKillCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_GENERALS"), PermanentStatistics.enemyGeneralKillCount.ToString());
		AddSingleListItem(TextManager.GetText("STATISTICS_SUICIDERS"), PermanentStatistics.enemySuicideKillCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_SNIPERS"), PermanentStatistics.enemySniperKillCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_GRENADIERS"), PermanentStatistics.enemyGrenadierKillCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_FLAMERS"), PermanentStatistics.enemyFlamerKillCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_GATLING_GUN"), PermanentStatistics.enemyGatlingGunnerKillCount.ToString());

        AddSingleListItem(TextManager.GetText("STATISTICS_LIGHT_VEHICLES"), PermanentStatistics.enemyLightVehicleDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_HEAVY_VEHICLES"), PermanentStatistics.enemyHeavyVehicleDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_ARMORED_PERSONNELL_CARRIER"), PermanentStatistics.enemyBTRDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_VANS"), PermanentStatistics.enemyVanDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_FIGHTER_JETS"), PermanentStatistics.enemyMigDestroyedCount.ToString());

        AddSingleListItem(TextManager.GetText("STATISTICS_TOWERS"), PermanentStatistics.enemyTowerDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_BARRACKS"), PermanentStatistics.enemyBarrackDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_BUNKERS"), PermanentStatistics.enemyBunkerDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_RADIOS"), PermanentStatistics.enemyRadioTowerDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_MISSILES"), PermanentStatistics.enemyMissilesDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_RADARS"), PermanentStatistics.enemyRadarDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_OILS"), PermanentStatistics.enemyOiltankDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_TRAIN_CONTAINERS"), PermanentStatistics.enemyTrainContainerDestroyedCount.ToString());
        AddSingleListItem(TextManager.GetText("STATISTICS_CHEMICAL_CONTAINERS"), PermanentStatistics.enemyChemicalContainerDestroyedCount.ToString());
		
		AddSingleListItem(" ", Color.grey);
		AddSingleListItem(" ", Color.grey);

		AddSingleListItem(TextManager.GetText("STATISTICS_NEUTRAL"), Color.white);
		AddSingleListItem(" ", Color.grey);

		// The distance is scaled by 0.001 and shown with two decimals. For example, 2500 is shown
		// as "2.50".
		AddSingleListItem(TextManager.GetText("STATISTICS_WALKED"), (PermanentStatistics.walkingDistance * 0.001).ToString("0.00"));
		
		float temp = 0f;
		// The guard avoids dividing by zero when nothing was fired, and then 0.00 is shown.
		// Multiplying by 100f first makes the division floating point. Example: 150 hits from 600
		// shots gives 100 * 150 / 600 = 25, shown as "25.00".
		if (PermanentStatistics.bulletsShot > 0)
		{
			temp = 100f * PermanentStatistics.bulletsHitToEnemies / PermanentStatistics.bulletsShot;
		}
		AddSingleListItem(TextManager.GetText("STATISTICS_PERCENTAGE"), temp.ToString("0.00"));
		
		AddSingleListItem(TextManager.GetText("STATISTICS_EARNED"), (CommandPoints.earnedCommandPoints - CommandPoints.GetPermanentCommandPoints()).ToString());	
		
		//Dog tags
		AddSingleListItem(TextManager.GetText("REAL_MONEY_MEDALS"), DogTags.GetCollectedDogTagsCount() + "/" + DogTags.GetMaxCollectableDogTagsCount()); //Collected/Max
		AddSingleListItem(TextManager.GetText("STATISTICS_DOG_TAGS"), PermanentStatistics.smallDogTagsGatheredCount.ToString());
		
		//Quote collectibles
		AddSingleListItem(TextManager.GetText("INGAME_DEBRIEF_COMBAT_QUOTE"), MurphyCombatQuotes.GetCollectedAmountAsString());
	}
	
	/// <summary>
	/// The caller has already checked canWeSwapTopSoldier. The flag is cleared here, and the show
	/// tween's oncomplete sets it again.
	/// </summary>
	private void SwapBetweenTopAndStaticstis()
	{
		isTopSoldiersShowing = !isTopSoldiersShowing;
		
		canWeSwapTopSoldier = false;
		
		if(isTopSoldiersShowing)
		{
			ShowTopSoldiersElements(true);
			HideStatisticsElements(true);
			
			//move arrow
			MoveArrow(soldiersButton.position);
		}
		else
		{
			ShowStatisticsElements(true);
			HideTopSoldiersElements(true);
			
			//move arrow
			MoveArrow(statisticsButton.position);
		}
	}
	
	private void HideTopSoldiersElements(bool useAnimation)
	{
		if(useAnimation)
		{
			// The tween target is the current position plus the offset, so a hide started during
			// an unfinished show lands at a shifted place.
			iTween.MoveTo(topSoldierElements.gameObject, 
						iTween.Hash("position", (topSoldierElements.position + hidePositionTopSoldier), 
							"time", hideDuration, 
							"ignoretimescale", true)
						  );
		}
		else
		{
			topSoldierElements.position += hidePositionTopSoldier;
		}
	}
	
	private void ShowTopSoldiersElements(bool useAnimation)
	{
		if(useAnimation)
		{
			iTween.MoveTo(topSoldierElements.gameObject, 
						iTween.Hash("position", (topSoldierElements.position - hidePositionTopSoldier),
							"time", hideDuration,
							"ignoretimescale", true,
							"oncomplete", "SwapCanBeDone",
							"oncompletetarget", gameObject)
						  );
		}
		else
		{
			topSoldierElements.position -= hidePositionTopSoldier;
		}
		
	}
	
	private void HideStatisticsElements(bool useAnimation)
	{
		if(useAnimation)
		{
			iTween.MoveTo(statisticsElements.gameObject, 
						iTween.Hash("position", (statisticsElements.position + hidePositionStatistics), 
							"time", hideDuration, 
							"ignoretimescale", true)
						  );
		}
		else
		{
			statisticsElements.position += hidePositionStatistics;
		}
	}
	
	private void ShowStatisticsElements(bool useAnimation)
	{
		if(useAnimation)
		{
			iTween.MoveTo(statisticsElements.gameObject, 
						iTween.Hash("position", (statisticsElements.position - hidePositionStatistics), 
							"time", hideDuration, 
							"ignoretimescale", true,
							"oncomplete", "SwapCanBeDone",
							"oncompletetarget", gameObject)
						  );
		}
		else
		{
			statisticsElements.position -= hidePositionStatistics;
		}
	}
	
	/// <summary>
	/// Example: with arrowOffsetY 15 and the statistics button at y -10, the arrow moves to y -25,
	/// keeping its gap below the button.
	/// </summary>
	private void MoveArrow(Vector3 newPos)
	{
		iTween.MoveTo(arrow.gameObject, 
					iTween.Hash("position", (newPos + new Vector3(0f, -arrowOffsetY, 0f)),
					"time", topSoldierSwapDuration, 
					"ignoretimescale", true)
					);
	}
	
	/// <summary>
	/// The animated path tweens the panels to their stored local hide positions over half of
	/// hideDuration and fades the backdrop alpha to 0 over the full duration. The instant path
	/// shifts the world positions by hidePosition and sets the alpha directly.
	/// </summary>
	private void HideAllElements(bool useAnimation)
	{
		if(useAnimation)
		{
			iTween.MoveTo(leftSide.gameObject, 
						iTween.Hash("position", leftSidePosHide,
							"time", hideDuration/2, 
							"ignoretimescale", true,
							"islocal", true,
							"easyType", "linear")
						  );
			
			iTween.MoveTo(rightSide.gameObject, 
						iTween.Hash("position", rightSidePosHide,
							"time", hideDuration/2, 
							"ignoretimescale", true,
							"islocal", true,
							"easyType", "linear")
						  );
			
			iTween.FadeTo(blackBackGroundPart.gameObject, 
						iTween.Hash("alpha", 0f,
							"time", hideDuration,
							"ignoretimescale", true)
						  );
		}
		else
		{
			leftSide.position += hidePosition;
			rightSide.position += hidePosition;
			
			Color originalColor = blackBackGroundPart.renderer.material.color;
			blackBackGroundPart.renderer.material.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
		}
	}
	
	private void ShowAllElements(bool useAnimation)
	{
		if(useAnimation)
		{
            // Snaps each panel to its hide position before tweening, so the slide always starts
            // from the same place whatever its current position.
            leftSide.localPosition = leftSidePosHide;
			iTween.MoveTo(leftSide.gameObject, 
						iTween.Hash("position", leftSidePosOrg,
							"time", showDuration, 
							"ignoretimescale", true,
							"islocal", true)
						  );
			
            rightSide.localPosition = rightSidePosHide;
			iTween.MoveTo(rightSide.gameObject, 
						iTween.Hash("position", rightSidePosOrg,
							"time", showDuration, 
							"ignoretimescale", true,
							"islocal", true)
						  );
			
			// Only the backdrop fade has an oncomplete, so swapping is unlocked once the fade
			// reaches the starting alpha captured in Start.
			iTween.FadeTo(blackBackGroundPart.gameObject, 
						iTween.Hash("alpha", blackBackGroundStartAlpha,
							"time", showDuration,
							"ignoretimescale", true,
							"oncomplete", "SwapCanBeDone",
							"oncompletetarget", gameObject)
						  );
		}
		else
		{
			leftSide.position -= hidePosition;
			rightSide.position -= hidePosition;
			
			Color originalColor = blackBackGroundPart.renderer.material.color;
			blackBackGroundPart.renderer.material.color = new Color(originalColor.r, originalColor.g, originalColor.b, blackBackGroundStartAlpha);
		}
	}
	
	public void SwapCanBeDone()
	{
		canWeSwapTopSoldier = true;
	}
	
	public void CreditsButton()
	{
		// Resets the squad UI without animation before the Credits scene is loaded.
		GameObject.Find("SquadUI").GetComponent<SquadLogic>().ResetToHiddenState(false);
		Application.LoadLevel("Credits");
	}
    
    public void RestoreButton()
    {
        IAPagent.RestorePurchasedPermanents();
    }

	public void EulaButton()
	{
		Application.OpenURL(TextManager.GetText("ZALRIZO_EULA_LINK"));
	}
	
	public void AboutButton()
	{
		topBar.AboutButton();
	}
	
	public void FacebookButton()
	{
		Application.OpenURL("http://social.example/studio");
	}
	
	
	private void UpdateMusicMuteIcon(bool showMute)
	{
		musicMuteIcon.renderer.enabled = showMute;
	}
	
	public void MusicMuteButton()
	{
		isMusicMuted = !isMusicMuted;

		UpdateMusicMuteIcon(isMusicMuted);

		// Unmuting restores the default music volume, not any earlier custom value. Any
		// MenuMusicAgent on a "MenuMusic"-tagged object is then told to refresh, so playing music
		// reflects the change at once.
		if(isMusicMuted)
		{
			GameSettings.MuteMusic();
		}
		else
		{
			GameSettings.SetMusicVolumeToDefault();
		}
		
		GameObject tempGO = GameObject.FindGameObjectWithTag("MenuMusic");
		if(tempGO != null)
		{	
			MenuMusicAgent tempAgent = tempGO.GetComponent<MenuMusicAgent>();
			
			if(tempAgent != null)
			{
				tempAgent.UpdateMusicVolume();
			}
		}
	}
	
	public void PrivacyButton()
	{
		Application.OpenURL(TextManager.GetText("ZALRIZO_PP_LINK"));
	}
	
	public void ReportButton()
	{
		Application.OpenURL("http://studio.example/faq.php");
	}

	
	/// <summary>
	/// The icon is visible exactly while its sound category is muted.
	/// </summary>
	private void UpdateSoundMuteIcon(bool showMute)
	{
		audioMuteIcon.renderer.enabled = showMute;
	}
	
	public void SoundMuteButton()
	{
		areSoundsMuted = !areSoundsMuted;
		
		UpdateSoundMuteIcon(areSoundsMuted);
		
		// As with music, unmuting returns effects to their default volume.
		if(areSoundsMuted)
		{
			GameSettings.MuteAudioEffects();
		}
		else
		{
			GameSettings.SetAudioEffectsVolumeToDefault();
		}
	}
	
	public void TosButton()
	{
		Application.OpenURL(TextManager.GetText("ZALRIZO_TOS_LINK"));
	}
	
	public void SoldiersButton()
	{
		// Acts only when statistics are showing and no animation is running. StatisticsButton is
		// the mirror case.
		if(!isTopSoldiersShowing && canWeSwapTopSoldier)
		{
			SwapBetweenTopAndStaticstis();
		}
	}
	
	public void StatisticsButton()
	{
		if(isTopSoldiersShowing && canWeSwapTopSoldier)
		{
			SwapBetweenTopAndStaticstis();
		}
	}
	
	public void ResetButton()
	{
		// The left button, NO, just closes the popup; the right button, YES, triggers the reset
		// action.
		PopupFactory.CreateTwoButton(PopupController.PopupImage.Basic,
									 TextManager.GetText("RESET_QUESTION"),
									 TextManager.GetText("RESET_WARNING"),
									 TextManager.GetText("NO"),
									 TextManager.GetText("YES"),
									 PopupController.ButtonActionType.Close,
									 PopupController.ButtonActionType.Reset);
	}
	
	public void RecordButton()
	{
	}
	
	/// <summary>
	/// Starts the animated hide, then destroys the whole panel after hideDuration plus 0.25
	/// seconds, 1.0 seconds of real time with the values here. That is after the 0.75-second
	/// backdrop fade has finished.
	/// </summary>
	public void ResetToHiddenState()
	{
		HideAllElements(true);
		StartCoroutine(DestroyAfterDelay(hideDuration + 0.25f));
	}
	
	public IEnumerator DestroyAfterDelay(float delay)
	{
		float endTime = Time.realtimeSinceStartup + delay;
		while(Time.realtimeSinceStartup < endTime)
		{
			yield return 0;
		}
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Releases the material instance made when Start read renderer.material. Each reference is
	/// checked in turn because the backdrop may be missing if Start never ran or it was already
	/// destroyed.
	/// </summary>
	private void OnDestroy()
	{
		if(blackBackGroundPart != null)
		{
			if(blackBackGroundPart.renderer != null)
			{
				if(blackBackGroundPart.renderer.material != null)
				{
					Destroy(blackBackGroundPart.renderer.material);
				}
			}
		}
	}
	
	
	public void RedeemButton()
	{
		// Creates a redeem dialog from the prefab at a fixed position with no rotation. The
		// options panel is left as it is.
		Instantiate(redeemPrefab, new Vector3(0, 0, 43), Quaternion.identity);
	}
}
