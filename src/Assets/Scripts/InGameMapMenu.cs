/*
 * Drives the in-game map screen. On Start it reads the level number from the tagged settings
 * object, loads that level's map texture, fills the legend and mission labels, and shows the intel
 * pack's CP price. The panel is hidden and shown by sliding it by hidePos. The map overlay, held
 * by the Map component on the Features object, is switched off while the panel moves and placed
 * over the map texture again after an animated show finishes. The close, intel pack, info, options
 * and real-money buttons share one real-time cooldown stamp, which is set after a failed purchase
 * or an info popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class InGameMapMenu : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds of the slide tweens used for both hiding and showing the panel.
    /// </summary>
    private const float elementsHideTime = 0.35f;

    public Transform missionNumberText;
    public Transform missionNameText;
    public Transform mapTextureTransform;
    public Transform mainObjectiveText;
    public Transform firstMainObjectiveText;
    public Transform bonusObjectiveText;
    public Transform firstBonusObjectiveText;
    public Transform legendText;
    public Transform enemyVehicleText;
    public Transform enemyBuildingText;
    public Transform enemySoldierText;
    public Transform yourTeamText;
    public Transform prisonerText;
    public Transform extractionText;
    public Transform collectibleText;
    public Transform intelPackText;
    public Transform intelPackPurchased;
    public Transform intelPackPrice;

	public Texture2D vehicleTexture;
	public Texture2D buildingTexture;
	public Texture2D soldierTexture;
	public Texture2D prisonerTexture;
	public Texture2D extractionTexture;

    public Transform cpAmountText;
    public Transform medalAmountText;

    public Transform backHighLight;
    /// <summary>
    /// Guards StartBackAnimation and StopBackAnimation so that only one fade loop runs at a time.
    /// </summary>
    private bool isBackHighLightOn = false;

    Color disableColor = new Color(0.5f, 0.5f, 0.5f, 1);
    /// <summary>
    /// Starting colour of the back highlight; its zero alpha lets the first fade run from invisible
    /// to opaque.
    /// </summary>
    Color highLightColor = new Color(1f, 1f, 1f, 0f);

    private bool isBootCampLevel = false;
    /// <summary>
    /// Stays -1 when no settings object or LevelSettings is found; later methods treat a negative
    /// value as no level, and levels below 1 skip objective setup.
    /// </summary>
    private int levelNumber = -1;
    private LevelEndCheck levelEndCheck;

    private PrimaryMissions.LevelEndModes[] levelEndModes;
    private SecondaryMissions.SecondaryLevelEndModes[] secondaryLevelEndModes;

    private readonly float mapErrorCooldown = 1f;
    /// <summary>
    /// Real-time stamp before which the map buttons ignore clicks; it is compared with
    /// Time.realtimeSinceStartup, which keeps advancing while the game is paused.
    /// </summary>
    private float nextPossibleMapActionTime = 0f;

    private GameObject features;
    /// <summary>
    /// Added on hide and subtracted on show, so calls must alternate: two hides in a row leave the
    /// panel 500 units down.
    /// </summary>
    private readonly Vector3 hidePos = new Vector3(0f, -250f, 0f);

    Camera renderCam;

    OptionsLiteLogic optionsLiteLogic = null;
    RealMoneyMenuNew realMoneyMenu = null;

    void Start()
    {
        GameObject settings = GameObject.FindGameObjectWithTag("Settings");
        if (settings != null)
        {
            LevelSettings levelSettings = settings.GetComponent<LevelSettings>();
            if (levelSettings != null)
            {
                levelNumber = (int)levelSettings.levelNumber;

                levelEndModes = PrimaryMissions.GetLevelPrimaryMissions(levelNumber);
                secondaryLevelEndModes = SecondaryMissions.GetLevelSecondaryMissions(levelNumber);
            }
        }

        // LoadMapTexture must run before LocalizeTexts and UpdatePrimaryAndBonus because it sets
        // isBootCampLevel, which both of them read.
        LoadMapTexture();
        LocalizeTexts();
        UpdatePrimaryAndBonus();
        UpdateSingleItemPrice(intelPackPrice, ItemBase.ItemName.Intelpack);

        features = GameObject.FindGameObjectWithTag("Features");
        renderCam = CameraSelector.GetOrtho();
    }
    void Update()
    {
    }

    private void LoadMapTexture()
    {
        // Levels 4 and 12 leave the material's texture untouched, and because this return comes
        // first, isBootCampLevel is not set for them.
        if (levelNumber == 4 || levelNumber == 12)
        {
            return;
        }

        Texture2D tempTexture;
        if (Application.loadedLevelName == GameSettings.bootCampSceneName)
        {
            isBootCampLevel = true;
            tempTexture = Resources.Load("Maps/map_bootcamp", typeof(Texture2D)) as Texture2D;
            // In boot camp the intel pack button is disabled and greyed, matching the boot camp
            // early return in IntelPackButton.
            intelPackText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            intelPackText.parent.GetComponent<UIActionBtn>().Color = disableColor;
            
            GameObject realMoneyButton = transform.FindChild("TopBar/RealMoneyButtonParent/RealMoneyButton").gameObject;
            if (realMoneyButton != null)
            {
                Destroy(realMoneyButton);
            }
        }
        else if (levelNumber > -1)
        {
            // For example, level 3 loads "Maps/map_level3".
            tempTexture = Resources.Load("Maps/map_level" + levelNumber, typeof(Texture2D)) as Texture2D;
        }
        else
        {
            // With no level number, the material's own texture is read and written back, so the
            // map keeps the image it already has.
            tempTexture = (Texture2D)mapTextureTransform.renderer.material.GetTexture("_MainTex");
        }

        mapTextureTransform.renderer.material.SetTexture("_MainTex", tempTexture);
    }

    void UpdatePrimaryAndBonus()
    {
        // levelNumber is at least 1 only when Start found LevelSettings, so past this check both
        // mission arrays have been assigned.
        if (levelNumber < 1)
        {
            return;
        }

        if (isBootCampLevel)
        {
            firstMainObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_SCREEN_TUTORIAL_COMPLETE");
            firstBonusObjectiveText.GetComponent<SpriteText>().Text = String.Empty;
            firstBonusObjectiveText.Find("Indicator").renderer.enabled = false;
            return;
        }

        string[] mains = PrimaryMissions.GetLevelPrimaryMissionTexts(levelNumber);
        if (mains.Length > 0)
        {
            firstMainObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText(mains[0]).ToUpper();
            // The first primary end mode decides whether the objective's indicator marker stays
            // visible; this indexes levelEndModes whenever there is at least one primary text.
            if (!PrimaryMissions.DoWeShowMarker(levelEndModes[0]))
            {
                firstMainObjectiveText.Find("Indicator").renderer.enabled = false;
            }
        }

        string[] secondaries = SecondaryMissions.GetLevelSecondaryMissionTexts(levelNumber);
        if (secondaries.Length > 0)
        {
            // A NONE bonus mode blanks both the bonus heading and its first line, even when a
            // bonus text exists.
            if (secondaryLevelEndModes[0] == SecondaryMissions.SecondaryLevelEndModes.NONE)
            {
                firstBonusObjectiveText.GetComponent<SpriteText>().Text = String.Empty;
                bonusObjectiveText.GetComponent<SpriteText>().Text = String.Empty;
            }
            else
            {
                firstBonusObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText(secondaries[0]).ToUpper();
                firstBonusObjectiveText.Find("Indicator").renderer.enabled = false;
            }
        }
        else
        {
            firstBonusObjectiveText.GetComponent<SpriteText>().Text = String.Empty;
            bonusObjectiveText.GetComponent<SpriteText>().Text = String.Empty;
        }

        if (secondaryLevelEndModes.Length > 0)
        {
            switch (secondaryLevelEndModes[0])
            {
                case SecondaryMissions.SecondaryLevelEndModes.NONE:
                    firstBonusObjectiveText.Find("Indicator").renderer.enabled = false;
                    break;
                default:
                    break;
            }
        }
    }

    void UpdatePrimaryAndBonusIfCompleted()
    {
        // The LevelEndCheck is looked up once and cached; if the tagged object is not found, the
        // lookup repeats on the next call.
        if (levelEndCheck == null)
        {
            GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
            if (levelEnd != null)
            {
                levelEndCheck = levelEnd.transform.GetComponent<LevelEndCheck>();
            }
        }
        if (levelEndCheck != null)
        {
            // A completed objective is dimmed by setting its label alpha to 0.5, and an
            // extraction-point primary is never dimmed here; repeated calls just set the same
            // alpha again.
            if (levelEndModes != null && levelEndModes.Length > 0
                && levelEndModes[0] != PrimaryMissions.LevelEndModes.GoToExtractionPoint 
                && levelEndCheck.IsLevelEndModeCompleted(levelEndModes[0])
                && firstMainObjectiveText != null)
            {
                // dim
                Color labelColor = firstMainObjectiveText.GetComponent<SpriteText>().Color;
                labelColor.a = 0.5f;
                firstMainObjectiveText.GetComponent<SpriteText>().Color = labelColor;
            }

            if (secondaryLevelEndModes != null && secondaryLevelEndModes.Length > 0
                && levelEndCheck.IsSecondaryLevelEndModeCompleted(secondaryLevelEndModes[0])
                && firstBonusObjectiveText != null)
            {
                // dim
                Color labelColor = firstBonusObjectiveText.GetComponent<SpriteText>().Color;
                labelColor.a = 0.5f;
                firstBonusObjectiveText.GetComponent<SpriteText>().Color = labelColor;
            }
        }
    }

    void LocalizeTexts()
    {
        mainObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_MAIN_MISSION").ToUpper();
        bonusObjectiveText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_DEBRIEF_BONUS_MISSION").ToUpper();
        legendText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_LEGEND").ToUpper();
        enemyVehicleText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_VEHICLE").ToUpper();
        enemyBuildingText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_BUILDING").ToUpper();
        enemySoldierText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_ENEMY").ToUpper();
        yourTeamText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_YOUR_TEAM").ToUpper();
        // Bodyguard levels reuse the prisoner legend entry with the journalist text.
        if (PrimaryMissions.IsLevelEndMode(levelNumber, PrimaryMissions.LevelEndModes.Bodyguard))
        {
            prisonerText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_JOURNALIST").ToUpper();
        }
        else
        {
            prisonerText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_PRISONER").ToUpper();
        }
        extractionText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_EXTRACTION").ToUpper();
        collectibleText.GetComponent<SpriteText>().Text = TextManager.GetText("MAP_EXPLANATION_COLLECTABLES").ToUpper();
        intelPackText.GetComponent<SpriteText>().Text = TextManager.GetText("INTEL_PACK").ToUpper();

        if (isBootCampLevel)
        {
            missionNumberText.GetComponent<SpriteText>().Text = String.Empty;
            missionNameText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_0_TITLE").ToUpper();
        }
        else if (levelNumber > -1)
        {
            // Eight levels per chapter: level 10 gives CHAPTER_2 and mission 2 (10 / 8 + 1 = 2, 10
            // % 8 = 2), while level 8 gives CHAPTER_2 and mission 0.
            missionNumberText.GetComponent<SpriteText>().Text = TextManager.GetText("CHAPTER_" + (levelNumber / 8 + 1).ToString()).ToUpper() + ": " +
                TextManager.GetText("MISSION").ToUpper() + " " + (levelNumber % 8).ToString();
            missionNameText.GetComponent<SpriteText>().Text = TextManager.GetText("LEVEL_" + levelNumber + "_TITLE").ToUpper();
        }
    }

    void UpdateSingleItemPrice(Transform priceTransform, ItemBase.ItemName checkItem)
    {
        SpriteText spriteText = priceTransform.GetComponent<SpriteText>();
        // Only the CP part of the shop price is shown, formatted by Functions.GetSpaceToCPAmount.
        ShopItem.ShopPrice tempPrice = ShopInventory.GetItem(checkItem).GetPrice();
        spriteText.Text = Functions.GetSpaceToCPAmount(tempPrice.cpPrice.ToString());
    }

    private void HideIndicators()
    {
        // we need to hide the indicators when moving the panel
        if (features != null)
        {
            features.transform.GetComponent<Map>().DeactivateMap();
        }
    }

    public void ShowIndicators()
    {
        // The collider is enabled only while its bounds are read and is disabled again right
        // after.
        mapTextureTransform.collider.enabled = true;
        // Each edge's world y is reflected across the camera's vertical centre (screen-bottom y
        // plus screen-top y, minus the edge) before projecting, so the screen y counts from the
        // top. Example: a view spanning world y -100 to 100 with the top edge at 50 gives 0 - 50 =
        // -50, which projects 50 units above the bottom, the same distance the edge lies below the
        // top.
        Vector3 topLeft = renderCam.WorldToScreenPoint(new Vector3(mapTextureTransform.position.x - mapTextureTransform.collider.bounds.size.x * 0.5f,
            Mathf.Abs(renderCam.ScreenToWorldPoint(Vector3.zero).y + renderCam.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y) - (mapTextureTransform.position.y + mapTextureTransform.collider.bounds.size.y * 0.5f),
            mapTextureTransform.position.z));
        Vector3 bottomRight = renderCam.WorldToScreenPoint(new Vector3(mapTextureTransform.position.x + mapTextureTransform.collider.bounds.size.x * 0.5f,
            Mathf.Abs(renderCam.ScreenToWorldPoint(Vector3.zero).y + renderCam.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y) - (mapTextureTransform.position.y - mapTextureTransform.collider.bounds.size.y * 0.5f),
            mapTextureTransform.position.z));
        mapTextureTransform.collider.enabled = false;

        if (features != null)
        {
            // The rectangle is passed as left, top, width and height in screen pixels;
            // bottomRight's reflected y is the larger one, so the height comes out positive.
            features.transform.GetComponent<Map>().ActivateMap(topLeft.x, topLeft.y, bottomRight.x - topLeft.x, bottomRight.y - topLeft.y);
        }
    }

    public void HideAllElements(bool useAnimation)
    {
        if (useAnimation)
        {
            // ignoretimescale lets the slide run even while the time scale is zero.
            iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + hidePos, "time", elementsHideTime, "ignoretimescale", true));
        }
        else
        {
            transform.position += hidePos;
        }

        // An open options overlay is dismissed together with the panel.
        if (optionsLiteLogic != null)
        {
            HideOptionsLite();
        }

        HideIndicators();
    }
    
    public void ShowAllElements(bool useAnimation)
    {
        if (useAnimation)
        {
            // The animated show defers to a coroutine, and ShowIndicators is called only when its
            // tween completes; a show without animation does not call ShowIndicators here.
            StartCoroutine(StartShowElements());
        }
        else
        {
            transform.position -= hidePos;
        }

        // The counters, the purchased icon and the objective dimming are refreshed at once on
        // every show, not after the slide.
        UpdateCPamount();
        UpdateMedalamount();
        ShowIntelPackPurchasedIconIfNeeded();
        UpdatePrimaryAndBonusIfCompleted();
    }

    IEnumerator StartShowElements()
    {
        // Waits 0.1 s of real time, so the delay also runs out while the game is paused.
        float endTime = Time.realtimeSinceStartup + 0.1f;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return 0;
        }
        // On completion iTween sends ShowIndicators by name to this object, so the overlay
        // rectangle is measured with the panel at its final position.
        iTween.MoveTo(gameObject, iTween.Hash("position", transform.position - hidePos, "time", elementsHideTime, "ignoretimescale", true, "oncomplete", "ShowIndicators", "oncompletetarget", transform.gameObject));
    }

    public void UpdateCPamount()
    {
        cpAmountText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(CommandPoints.GetCommandPoints().ToString());
    }

    public void UpdateMedalamount()
    {
        medalAmountText.GetComponent<SpriteText>().Text = DogTags.GetDogTags().ToString();
    }

    public void CloseMapButton()
    {
        // Clicks inside the cooldown window are ignored.
        if (Time.realtimeSinceStartup < nextPossibleMapActionTime)
        {
            return;
        }

        if (isBootCampLevel)
        {
            StopBackAnimation();
        }

        if (optionsLiteLogic != null)
        {
            HideOptionsLite();
        }

        // Closing asks the parent's InGameButtonsNew to switch to the buttons-only state.
        this.transform.parent.GetComponent<InGameButtonsNew>().ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
    }

    void ShowIntelPackPurchasedIconIfNeeded()
    {
        // Once the intel pack is owned, the purchased icon is shown and the buy button is disabled
        // and greyed.
        if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Intelpack))
        {
            intelPackPurchased.renderer.enabled = true;
            intelPackText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            intelPackText.parent.GetComponent<UIActionBtn>().Color = disableColor;
        }
        else
        {
            intelPackPurchased.renderer.enabled = false;
        }
    }

    public void IntelPackButton()
    {
        // Boot camp never buys here; the button there is already disabled in LoadMapTexture.
        if (Time.realtimeSinceStartup < nextPossibleMapActionTime 
            || isBootCampLevel)
        {
            return;
        }

        // On success: reveal all enemies on the map, add one intel pack to the inventory, mark it
        // sold out in the shop, report the purchase to the level-end object, then refresh the CP
        // label and the purchased icon.
        if (UseCommandPoints.buyItem(ItemBase.ItemName.Intelpack, true))
        {
            if (features != null)
            {
                features.transform.GetComponent<Map>().SetShowAllEnemies();
            }
            PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.Intelpack);
            ShopInventory.SetToSoldOut(ItemBase.ItemName.Intelpack);

            GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
            if (levelEnd != null)
            {
                levelEnd.GetComponent<LevelEndCheck>().AddInGameBoughtToFlurry(ItemBase.ItemName.Intelpack.ToString().ToUpper());
            }

            UpdateCPamount();
            ShowIntelPackPurchasedIconIfNeeded();
        }
        else
        {
            // Only a failed purchase starts the one-second cooldown, so taps during the next
            // second are ignored.
            ShowNotEnoughCPPopup();
            nextPossibleMapActionTime = Time.realtimeSinceStartup + mapErrorCooldown;
        }
    }

    public void IntelPackInfoButton()
    {
        if (Time.realtimeSinceStartup < nextPossibleMapActionTime)
        {
            return;
        }
        // The cooldown is set before the popup opens, so a second tap within one second does
        // nothing.
        nextPossibleMapActionTime = Time.realtimeSinceStartup + mapErrorCooldown;

        PopupFactory.CreateSingleButton(PopupController.PopupImage.IntelPack, TextManager.GetText("INTEL_PACK"), TextManager.GetText("INGAME_SHOP_INTEL_PACK_DESCRIPTION"), TextManager.GetText("OK"));
    }

    void ShowNotEnoughCPPopup()
    {
        if (isBootCampLevel)
        {
            return;
        }

        // Records the CP page as the real-money page to show before opening the popup, whose Yes
        // button opens the real-money menu.
        MenuProperties.realMoneyPageToShow = RealMoneyMenuNew.RealMoneyState.CpPage;
        PopupFactory.CreateTwoButton(PopupController.PopupImage.CommandPoint, TextManager.GetText("POPUP_NO_CP_TITLE"),
                        TextManager.GetText("POPUP_NO_CP_BODY"), TextManager.GetText("NO"), TextManager.GetText("YES"),
                        PopupController.ButtonActionType.Close, PopupController.ButtonActionType.OpenRealMoneyMenu);
    }

    public void StartBackAnimation()
    {
        // The flag keeps a second call from starting another fade loop on top of the running one.
        if (isBackHighLightOn == false)
        {
            isBackHighLightOn = true;

            backHighLight.renderer.enabled = true;
            backHighLight.renderer.material.color = highLightColor;
            HighLightAnimation(backHighLight);
        }
    }

    public void StopBackAnimation()
    {
        if (isBackHighLightOn == true)
        {
            isBackHighLightOn = false;

            backHighLight.renderer.enabled = false;

            // Destroying the highlight's iTween component ends the current fade, so its oncomplete
            // never fires and the fade chain stops.
            if (backHighLight.GetComponent<iTween>() != null)
            {
                Destroy(backHighLight.GetComponent<iTween>());
            }
        }
    }

    public void OpenOptions()
    {
        if (Time.realtimeSinceStartup < nextPossibleMapActionTime)
        {
            return;
        }

        // Works as a toggle: the first call spawns the options prefab and makes the map inactive,
        // and the next call hides it.
        if (optionsLiteLogic == null)
        {
            GameObject optionsLite = (GameObject)Instantiate(Resources.Load("options/OptionsLitePrefab", typeof(GameObject)));
            optionsLiteLogic = optionsLite.GetComponent<OptionsLiteLogic>();

            if (features != null)
            {
                features.GetComponent<Map>().SetMapInactive();
            }
        }
        else
        {
            HideOptionsLite();
        }
    }

    void HideOptionsLite()
    {
        // Every caller checks optionsLiteLogic for null first; clearing it here lets OpenOptions
        // spawn a fresh instance next time.
        optionsLiteLogic.ResetToHiddenState();
        optionsLiteLogic = null;

        if (features != null)
        {
            features.GetComponent<Map>().SetMapActive();
        }
    }

    public void OpenRealMoney()
    {
        if (Time.realtimeSinceStartup < nextPossibleMapActionTime)
        {
            return;
        }

        ShowRealMoneyMenu();
    }

    #region RealMoney Menu
    void ShowRealMoneyMenu()
    {
        if (optionsLiteLogic != null)
        {
            HideOptionsLite();
        }

        // Works as a toggle: it spawns the real-money prefab when none is held, and otherwise
        // closes the held menu and drops the reference.
        if (realMoneyMenu == null)
        {
            string realMoneyPrefabPath = "RealMoney/RealMoneyMenuNew";
            // On lower-end iPhones the path becomes "RealMoney/RealMoneyMenuNewLow".
            if (GameSettings.IsLowiPhoneGeneration())
            {
                realMoneyPrefabPath += "Low";
            }

            GameObject realMoneyReference = (GameObject)Instantiate(Resources.Load(realMoneyPrefabPath, typeof(GameObject)), new Vector3(0, 0, -1470), Quaternion.identity);
            realMoneyMenu = realMoneyReference.GetComponent<RealMoneyMenuNew>();

        }
        else
        {
            realMoneyMenu.Close();
            realMoneyMenu = null;
        }
    }
    #endregion

    private void HighLightAnimation(Transform highLight)
    {
        // Fades to full alpha over 0.5 s, then iTween calls HighLightAnimation2 on this object,
        // which fades back to 0 and calls this method again. The pulse repeats until
        // StopBackAnimation removes the tween, and because the callbacks are matched by name,
        // renaming either method breaks the loop.
        iTween.FadeTo(highLight.gameObject, iTween.Hash("alpha", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeInSine, "ignoretimescale", true, "looptype", iTween.LoopType.none,
            "oncomplete", "HighLightAnimation2", "oncompletetarget", gameObject, "oncompleteparams", highLight));
    }

    private void HighLightAnimation2(Transform highLight)
    {
        iTween.FadeTo(highLight.gameObject, iTween.Hash("alpha", 0, "time", 0.5f, "easetype", iTween.EaseType.easeInSine, "ignoretimescale", true, "looptype", iTween.LoopType.none,
            "oncomplete", "HighLightAnimation", "oncompletetarget", gameObject, "oncompleteparams", highLight));
    }
}
