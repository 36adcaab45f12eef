/*
 * Drives one modal popup. Start destroys the button objects the chosen PopupType does not use and
 * writes the labels. It reads the dark overlay's starting alpha, hides everything at once, and
 * after a real-time wait animates the popup in while switching the in-game map off. A button click
 * runs DoButtonAction, which for most actions starts HideAndRemoveAfterDelay once (guarded by
 * isRemoveStarted) and does scene-specific work. The click handler then reports OK or Close to
 * popupCallmethod if one is set. Hiding sets fadeAway so Update lowers every cached alpha, turns
 * the map back on, and destroys the object after elementsHideTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupController : MonoBehaviour
{

  /// <summary>
  /// Set as soon as a hide-and-remove coroutine is started; the cases in DoButtonAction check it so
  /// repeated clicks do not start a second fade and Destroy.
  /// </summary>
  bool isRemoveStarted = false;

  /// <summary>
  /// Set in Start when the loaded scene is the boot camp scene; AbortMission uses it to pick the
  /// boot camp reset path instead of the normal mission abort.
  /// </summary>
  private bool isBootCampLevel = false;

  /// <summary>
  /// Seconds. Used both as the real-time delay before the popup appears and as the length of the
  /// grow and overlay tweens.
  /// </summary>
  const float elementsShowTime = 0.3F;
  /// <summary>
  /// Seconds. Used as the length of the shrink and fade tweens and as the delay before Destroy, so
  /// removal happens as the tween ends.
  /// </summary>
  const float elementsHideTime = 0.15F;

  [HideInInspector]public float popupWidth = 40;
  [HideInInspector]public float popupHeight = 20;

  [HideInInspector]public string topicText = "Topic";
  [HideInInspector]public string textToShow = "Text";
  /// <summary>
  /// Passed to Application.OpenURL by the OpenUrl action, only on the first click.
  /// </summary>
  [HideInInspector]public string urlToOpen = "http";
  [HideInInspector]public PopupType ourType;
  [HideInInspector]public PopupImage ourImage;
  /// <summary>
  /// Added to popupPart.position for an instant hide and subtracted for an instant show, so those
  /// two calls must stay paired or the offset piles up; the animated show resets localPosition to
  /// zero instead.
  /// </summary>
  readonly Vector3 hidePos = new Vector3(0, -250, 0);
  public Transform button1;
  public Transform button2;
  public Transform button3;
  /// <summary>
  /// In a two-button popup, Start destroys either the plain or the highlight object of each slot,
  /// so code touching these later must allow for a destroyed object.
  /// </summary>
  public Transform button1Highlight;
  public Transform button2Highlight;
  public Transform topicGO;
  public Transform textGO;
  public Transform background;
  public Transform popupImage;
  public Transform borderGenerator;

  /// <summary>
  /// Read from the BlackPlane material in Start, before the instant hide sets that alpha to 0; the
  /// animated and instant shows restore the overlay to this value.
  /// </summary>
  float blackBackGroundStartAlpha;
  Transform popupPart;
  Transform blackBackGroundPart;
  /// <summary>
  /// Object tagged Features whose Map component is switched off while the popup shows and back on
  /// when it hides; when no such object exists it is null and the map calls are skipped.
  /// </summary>
  GameObject features;

  public ButtonActionType button1Action;
  public ButtonActionType button2Action;
  public ButtonActionType button3Action;
  [HideInInspector]public string button1Text;
  [HideInInspector]public string button2Text;
  [HideInInspector]public string button3Text;

  /// <summary>
  /// When set, each click handler passes it a PopupResult after the button action. In a two-button
  /// popup it also makes HighlightID, not the label text, decide which button is highlighted.
  /// </summary>
  public PopupCallMethod popupCallmethod;
  /// <summary>
  /// Read only for TwoButtonChoice with a callback: 0 keeps both plain buttons, 1 highlights the
  /// second slot, 2 highlights the first. With any other value nothing is destroyed and no label is
  /// written.
  /// </summary>
  public int HighlightID = 0;

  public bool isPropAward = false;

  //Alpha fading
  private bool fadeAway = false;
  /// <summary>
  /// These three arrays are filled in Start after the Destroy calls. Unity performs Destroy only at
  /// the end of the frame, so they can hold components that are gone afterwards, which is why
  /// Update null-checks each entry.
  /// </summary>
  private MeshRenderer[] meshRenderers;
  private UIActionBtn[] buttons;
  private SpriteText[] texts;

  private float timeScaleOriginal;

  // methods
  void Start()
  {
    //using switches
    switch (ourType)
	  {
		  // Keeps only button1, centres it low on the popup and forces its action to Close,
		  // overriding whatever the inspector set.
		  case PopupType.OneButtonCloseNotification:
            Destroy(button2.gameObject);
            Destroy(button3.gameObject);
            Destroy(button1Highlight.gameObject);
            Destroy(button2Highlight.gameObject);
            button1.localPosition = new Vector3(0, -45, 1);
            button1.FindChild("Text").GetComponent<SpriteText>().Text = button1Text;
            button1Action = ButtonActionType.Close;
			  break;

        case PopupType.TwoButtonChoice:
            Destroy(button3.gameObject);
            // Without a callback the highlight follows the text: a label equal to the localized
            // YES or INGAME_SHOP_BUY string keeps the highlight variant, and any other label keeps
            // the plain one.
            if (popupCallmethod == null)
            {
                if (button1Text == global::TextManager.GetText("YES") || button1Text == global::TextManager.GetText("INGAME_SHOP_BUY"))
                {
                    Destroy(button1.gameObject);
                    button1Highlight.FindChild("Text").GetComponent<SpriteText>().Text = button1Text;
                }
                else
                {
                    Destroy(button1Highlight.gameObject);
                    button1.FindChild("Text").GetComponent<SpriteText>().Text = button1Text;
                }

                if (button2Text == global::TextManager.GetText("YES") || button2Text == global::TextManager.GetText("INGAME_SHOP_BUY"))
                {
                    Destroy(button2.gameObject);
                    button2Highlight.FindChild("Text").GetComponent<SpriteText>().Text = button2Text;
                }
                else
                {
                    Destroy(button2Highlight.gameObject);
                    button2.FindChild("Text").GetComponent<SpriteText>().Text = button2Text;
                }
            } else 
            {
                // With a callback the label text is ignored, and HighlightID alone chooses which
                // variant of each slot survives.
                if (HighlightID == 0)
                {
                    Destroy(button1Highlight.gameObject);
                    button1.FindChild("Text").GetComponent<SpriteText>().Text = button1Text;
                    Destroy(button2Highlight.gameObject);
                    button2.FindChild("Text").GetComponent<SpriteText>().Text = button2Text;
                }
                else if (HighlightID == 1)
                {
                    Destroy(button1Highlight.gameObject);
                    button1.FindChild("Text").GetComponent<SpriteText>().Text = button1Text;
                    Destroy(button2.gameObject);
                    button2Highlight.FindChild("Text").GetComponent<SpriteText>().Text = button2Text;
                }
                else if (HighlightID == 2)
                {
                    Destroy(button1.gameObject);
                    button1Highlight.FindChild("Text").GetComponent<SpriteText>().Text = button1Text;
                    Destroy(button2Highlight.gameObject);
                    button2.FindChild("Text").GetComponent<SpriteText>().Text = button2Text;
                }
            }

            break;

        // All three buttons keep their plain objects. The highlight objects are not destroyed
        // here, and only the three labels are written.
        case PopupType.ThreeButtonChoice:
            button1.FindChild("Text").GetComponent<SpriteText>().Text = button1Text;
            button2.FindChild("Text").GetComponent<SpriteText>().Text = button2Text;
            button3.FindChild("Text").GetComponent<SpriteText>().Text = button3Text;
            break;

	  }
    //Alpha fading
    meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
    // Gathered once so Update can fade every part of the popup without searching the hierarchy
    // each frame.
    buttons = gameObject.GetComponentsInChildren<UIActionBtn>();
    texts = gameObject.GetComponentsInChildren<SpriteText>();

	  if(Application.loadedLevelName == GameSettings.bootCampSceneName) isBootCampLevel = true;

	  popupPart = transform.Find("Popup");
	  blackBackGroundPart = transform.Find("BlackPlane");
	  topicGO.GetComponent<SpriteText>().Text = topicText;
	  textGO.GetComponent<SpriteText>().Text = textToShow;

	  // With no topic, the body text moves up to the topic's position so no empty gap is left
	  // above it.
	  if(topicText == string.Empty)
	  {
		textGO.transform.position = topicGO.transform.position;
	  }

	  // Places the popup 2 units along z from the camera returned by CameraSelector.GetOrtho, so
	  // it sits in that camera's view.
	  transform.position = CameraSelector.GetOrtho().transform.position + new Vector3(0,0,2);

	  // Must run before HideAllElements(false), which sets this alpha to 0; with the order swapped
	  // the stored value would be 0 and the overlay would never reappear.
	  blackBackGroundStartAlpha = transform.Find("BlackPlane").renderer.material.color.a;

	  features = GameObject.FindGameObjectWithTag("Features");

	  // Instant hide: pushes the panel off by hidePos and clears the overlay alpha so nothing
	  // flashes before the text is set. It also calls ShowIngameMapStuff, but the coroutine's show
	  // switches the map off again.
	  HideAllElements(false);

	  //lots of waiting until text are set :{

	  StartCoroutine(ShowAfterStart(elementsShowTime));

  }

  /// <summary>
  /// Polls Time.realtimeSinceStartup every frame rather than using WaitForSeconds, so the delay
  /// elapses even while Time.timeScale is 0.
  /// </summary>
  IEnumerator ShowAfterStart(float waitTime)
  {
	  var endTime = Time.realtimeSinceStartup + waitTime;

	  while (Time.realtimeSinceStartup < endTime)
	  {
		  yield return 0;
	  }

	  ShowAllElements(true);
  }

  /// <summary>
  /// Starts the animated hide at once, waits waitTime real seconds the same way, then calls Remove;
  /// it is always started with elementsHideTime so the object disappears as the shrink tween ends.
  /// </summary>
  IEnumerator HideAndRemoveAfterDelay(float waitTime)
  {
	  HideAllElements(true);

	  var endTime = Time.realtimeSinceStartup + waitTime;

	  while (Time.realtimeSinceStartup < endTime)
	  {
		  yield return 0;
	  }

	  Remove();
  }

  /// <summary>
  /// Both paths switch the map back on. The animated path also enables the per-frame alpha fade in
  /// Update, so callers that want it must pass true.
  /// </summary>
  public void HideAllElements(bool useAnimation)
  {
	  if(useAnimation)
	  {
      fadeAway = true;
      
      float someSmallerFloat = 0.8F;
		  // Resets the panel to its local origin first, so an offset left by an earlier instant
		  // hide does not remain during the shrink.
		  popupPart.localPosition = Vector3.zero;
      // Shrinks the panel to 0.8 with an easeInExpo curve over elementsHideTime; ignoretimescale
      // keeps the tween running while the game is paused.
      iTween.ScaleTo(popupPart.gameObject, iTween.Hash("scale", new Vector3(someSmallerFloat, someSmallerFloat, 1), "easeType", "easeInExpo", "time", elementsHideTime, "ignoretimescale", true));
      iTween.FadeTo(blackBackGroundPart.gameObject, iTween.Hash("alpha", 0f, "time", elementsHideTime, "ignoretimescale", true));
	  }
	  else
	  {
		  popupPart.position += hidePos;
		  Color tmpPosition = blackBackGroundPart.renderer.material.color;
		  blackBackGroundPart.renderer.material.color = new Color(tmpPosition.r,tmpPosition.g,tmpPosition.b,0);
	  }

	  ShowIngameMapStuff();
  }

    /// <summary>
    /// The animated path starts the panel at half scale at local origin and grows it to 1 while the
    /// overlay fades back to its start alpha. For example, after Start's instant hide the panel
    /// sits 250 units low, and the localPosition reset clears that offset.
    /// </summary>
    public void ShowAllElements(bool useAnimation)
    {

        if (useAnimation)
        {
            float someSmallerFloat = 0.5F;
            popupPart.localScale = new Vector3(someSmallerFloat, someSmallerFloat, 1);
            popupPart.localPosition = Vector3.zero;

            iTween.ScaleTo(popupPart.gameObject, iTween.Hash("scale", Vector3.one, "time", elementsShowTime, "ignoretimescale", true));
            iTween.FadeTo(blackBackGroundPart.gameObject, iTween.Hash("alpha", blackBackGroundStartAlpha, "time", elementsShowTime, "ignoretimescale", true));
        }
        else
        {
            popupPart.position -= hidePos;
            Color tmpPosition = blackBackGroundPart.renderer.material.color;
            blackBackGroundPart.renderer.material.color = new Color(tmpPosition.r, tmpPosition.g, tmpPosition.b, blackBackGroundStartAlpha);
        }

        HideIngameMapStuff();
    }

    public void Remove()
    {
        Destroy(gameObject);
    }

    private void HideIngameMapStuff()
    {
        // Turns the map off while the popup is visible; GetComponent<Map>() on the Features object
        // is not null-checked.
        if(features != null) features.transform.GetComponent<Map>().SetMapInactive();
    }

    private void ShowIngameMapStuff()
    {
        if(features != null) features.transform.GetComponent<Map>().SetMapActive();
    }

    /// <summary>
    /// Places the buttons in one row at y = -bottom. For example, with width 40 and bottom 20 in a
    /// two-button popup, slot 1 goes to (10,-20,0) and slot 2 to (-10,-20,0); three buttons use
    /// +width/3, 0 and -width/3. Destroyed variants compare equal to null in Unity, so the null
    /// checks skip them.
    /// </summary>
    private void DoButtonSeparation(float width, float bottom)
    {
        switch (ourType)
        {
            case PopupType.OneButtonCloseNotification:
                button1.localPosition = new Vector3(0, -bottom, 0);
                break;

            case PopupType.TwoButtonChoice:
                if (button1 != null) button1.localPosition = new Vector3(width / 4, -bottom, 0);
                if (button1Highlight != null) button1Highlight.localPosition = new Vector3(width / 4, -bottom, 0);
                if (button2 != null) button2.localPosition = new Vector3(-width / 4, -bottom, 0);
                if (button2Highlight != null) button2Highlight.localPosition = new Vector3(-width / 4, -bottom, 0);
                break;

            case PopupType.ThreeButtonChoice:
                button1.localPosition = new Vector3(width / 3, -bottom, 0);
                button2.localPosition = new Vector3(0, -bottom, 0);
                button3.localPosition = new Vector3(-width / 3, -bottom, 0);
                break;
        }
    }

    //---------------BUTTON FUNCTIONS-------------------

  // basically buttons, 3 of them
  // variables for action and variables for texts
  public void Button1Click()
  {
      // The action runs before the callback, so a Close has already started fading when the
      // callback is invoked.
      DoButtonAction(button1Action);

      if (popupCallmethod != null)
      {
          PopupResult popupResult;
          // Uses the same label test as Start's highlight choice: a localized YES or
          // INGAME_SHOP_BUY label reports OK, and any other label, for example a localized No,
          // reports Close.
          if (button1Text == TextManager.GetText("YES") || button1Text == TextManager.GetText("INGAME_SHOP_BUY"))
          {
              popupResult = PopupResult.OK;
          }
          else
          {
              popupResult = PopupResult.Close;
          }
          popupCallmethod(popupResult);
      }
  }

    public void Button2Click()
    {
        DoButtonAction(button2Action);

        if (popupCallmethod != null)
        {
            PopupResult popupResult;
            if (button2Text == TextManager.GetText("YES") || button2Text == TextManager.GetText("INGAME_SHOP_BUY"))
            {
                popupResult = PopupResult.OK;
            }
            else
            {
                popupResult = PopupResult.Close;
            }
            popupCallmethod(popupResult);
        }
    }

    /// <summary>
    /// The third button always reports Close, whatever its label.
    /// </summary>
    public void Button3Click()
    {
        DoButtonAction(button3Action);

        if (popupCallmethod != null)
        {
            popupCallmethod(PopupResult.Close);
        }
    }

    /// <summary>
    /// Most cases start HideAndRemoveAfterDelay only if isRemoveStarted is still false and then set
    /// it. Close, ResurrectSoldier, the profile and the squad-opening cases, and BuyTsInDebriefs
    /// run the rest of their work on every click. Reset and CheckNet never start the hide.
    /// </summary>
    void DoButtonAction(ButtonActionType ba)
    {
        switch (ba)
        {
            case ButtonActionType.Close:
                if (!isRemoveStarted)
                {
                    StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                    isRemoveStarted = true;
                }

                // Runs on every Close click, outside the guard, resetting the real-money page
                // shown next to its main page.
                MenuProperties.realMoneyPageToShow = RealMoneyMenuNew.RealMoneyState.MainPage;
                break;

            case ButtonActionType.OpenRealMoneyMenu:
                if (!isRemoveStarted)
                {
                    StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                    isRemoveStarted = true;
                    // In the main menu the shop opens through the TopBar object; in any other
                    // scene it opens through the InGameMenu child of the object tagged
                    // InGameButtons. A missing object is skipped silently.
                    if (Application.loadedLevelName == GameSettings.mainMenuSceneName)
                    {
                        if(GameObject.Find("TopBar") != null) 
                        {
                          GameObject.Find("TopBar").GetComponent<TopBarLogic>().ShopButton();
                        }
                    }
                    else
                    {
                        var ingameButtons = GameObject.FindGameObjectWithTag("InGameButtons");
                        if (ingameButtons != null) 
                        {
                          ingameButtons.transform.Find("InGameMenu").GetComponent<InGameMenuNew>().OpenRealMoney();
                        }
                    }
                }
              break;

          case ButtonActionType.OpenUrl:
                if (!isRemoveStarted)
                {
                    StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                    isRemoveStarted = true;

                    Application.OpenURL(urlToOpen);
                }
                break;

          case ButtonActionType.AbortMission:

                if (!isRemoveStarted)
                {
                    // Unpauses first. The boot camp branch removes the tutorial hand, resets boot
                    // camp statics, points, dog tags, mission items and spendables, and then loads
                    // the main menu scene.
                    PauseGame.Unpause();

                    if (isBootCampLevel)
                    {
                        GameObject tutorialHand = GameObject.FindGameObjectWithTag("TutorialHand");
                        if (tutorialHand != null) Destroy(tutorialHand);

                        LevelStatics.ResetLevelStatics();
                        CommandPoints.ResetBootCampCommandPoints();
                        DogTags.ResetBootCampDogTags();
                        PlayerInventory.ResetMissionItemsToDefault();
                        PlayerPurchasedStuff.clearSpendables();
                        GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().LoadAs2D(GameSettings.mainMenuSceneName);
                    }
                    else
                    {
                      // Outside boot camp the mission is marked failed. A zombie mission saves,
                      // abandons through ZombieEndCheck and then loads the main menu.
                      MenuProperties.didLastMissionFail = true;
                        if (MenuProperties.nextMissionIsZombie)
                        {
                            SaveSystem.Save();
                            GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<ZombieEndCheck>().AbandonMission();
                            GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().LoadAs2D(GameSettings.mainMenuSceneName);

                            PlayerInventory.ResetMissionItemsToDefault();
                            PlayerPurchasedStuff.clearSpendables();
                        }
                        else
                        {
                            // In a normal mission the soldier vehicle, if found, is marked dead
                            // before LevelEndCheck.AbortMission runs. The popup fades, mission
                            // items are reset, the shop restocks and the in-game buttons are
                            // hidden.
                            GameObject troop = GameObject.FindGameObjectWithTag("SoldierVehicle");
                            if (troop != null)
                            {
                                SoldierTechnical soldierTechnicalComponent = troop.GetComponent<SoldierTechnical>();
                                if (soldierTechnicalComponent != null)
                                {
                                    soldierTechnicalComponent.isDead = true;
                                }
                            }

                            if (!isRemoveStarted)
                            {
                                StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                                isRemoveStarted = true;
                            }

                            PlayerInventory.ResetMissionItemsToDefault();
                            ShopInventory.Restock();

                            var ingameButtons = GameObject.FindGameObjectWithTag("InGameButtons");
                            if (ingameButtons != null)
                            {
                                var ingameButtonScript = ingameButtons.GetComponentInChildren<InGameButtonsNew>();
                                if (ingameButtonScript != null) ingameButtonScript.ChangeStateTo(InGameButtonsNew.InGameButtonState.ShowNothing);
                            }

                            GameObject.FindGameObjectWithTag("LevelEnd").GetComponent<LevelEndCheck>().AbortMission();
                        }
                    }
                }
            break;

          case ButtonActionType.ZombieReplay:
                if (!isRemoveStarted)
                {
                    //Zombie Mission Stuff
                    GameObject ZombieScoreObj = GameObject.Find("UpdateScores");
                    if (ZombieScoreObj != null)
                    {
                        ZombieDebrief ZombieDebriefScript = ZombieScoreObj.GetComponent<ZombieDebrief>();
                        if (ZombieDebriefScript != null)
                        {
                            ZombieDebriefScript.Replay();
                            StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                        }
                    }

                    var ingameButtons = GameObject.FindGameObjectWithTag("InGameButtons");
                    if (ingameButtons != null)
                    {
                        var ingameButtonScript = ingameButtons.GetComponentInChildren<InGameButtonsNew>();
                        if (ingameButtonScript != null) ingameButtonScript.ChangeStateTo(InGameButtonsNew.InGameButtonState.ShowNothing);
                    }
                }
            break;

            case ButtonActionType.ResurrectSoldier:
                if (!isRemoveStarted)
                {
                    StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                    isRemoveStarted = true;
                }
                // Found by the default name Unity gives an instantiated prefab clone; the
                // resurrect call runs on every click, not only the first.
                GameObject InGameDebriefObj = GameObject.Find("InGameDebrief(Clone)");
                if(InGameDebriefObj != null)
                {
                    InGameDebriefObj.GetComponent<InGameDebrief>().ResurrectSelectedSoldier();
                }
                break;

            // These two cases only start the close. Any profile effect has to come from
            // popupCallmethod, which the click handler invokes afterwards.
            case ButtonActionType.DeleteProfile:
                if (!isRemoveStarted)
                {
                    StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                    isRemoveStarted = true;
                }
            break;

            case ButtonActionType.OverWriteProfile:
                if (!isRemoveStarted)
                {
                    StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                    isRemoveStarted = true;
                }
                break;

            // Clears saved data and soldiers, then loads the main menu scene directly without
            // fading the popup.
            case ButtonActionType.Reset:
                SaveSystem.Reset();
                SaveSystem.ResetSoldiers();
                GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().LoadAs2D(GameSettings.mainMenuSceneName);
            break;

            case ButtonActionType.OpenUpgrades:
              if (!isRemoveStarted)
              {
                StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                isRemoveStarted = true;
              }
              // Each squad case fades the popup and then calls the matching SquadLogic button on
              // the SquadUI object: guns, uniforms, or armor for specialists.
              GameObject squadUpgrades = GameObject.Find("SquadUI");
              if (squadUpgrades != null) squadUpgrades.GetComponent<SquadLogic>().GunButton();
              break;

            case ButtonActionType.OpenUniforms:
              if (!isRemoveStarted)
              {
                StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                isRemoveStarted = true;
              }
              GameObject squadUniforms = GameObject.Find("SquadUI");
              if (squadUniforms != null) squadUniforms.GetComponent<SquadLogic>().UniformButton();
            break;

            case ButtonActionType.OpenSpeacialists:
              if (!isRemoveStarted)
              {
              StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
              isRemoveStarted = true;
              }
              GameObject squadSpecialists = GameObject.Find("SquadUI");
              if (squadSpecialists != null) squadSpecialists.GetComponent<SquadLogic>().ArmorButton();
            break;

            // Calls MM.OpenNetSet and leaves the popup open.
            case ButtonActionType.CheckNet:
                MM.OpenNetSet();
            break;

            case ButtonActionType.BuyTsInDebriefs:
                if (!isRemoveStarted)
                {
                    StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
                    isRemoveStarted = true;
                }
                // The empty catch swallows any exception from the lookup or call, for example when
                // no debrief object is found and Find returns null.
                try { GameObject.Find("InGameDebrief(Clone)").GetComponent<InGameDebrief>().doBuyTs(); } catch { }
            break;
        }
    }

    /// <summary>
    /// Text starts right of the image: x = -xPos + image width (localScale.x*4) + 4. With xPos 20
    /// and an image scale of 5, x = -20 + 20 + 4 = 4, and maxWidth = 40 - 20 - 5 = 15.
    /// </summary>
    void PositionTexts(float xPos, float yPos) 
    {
        topicGO.localPosition = new Vector3(-xPos + popupImage.localScale.x * 4 + 4, yPos - 5, 0);
        textGO.localPosition = new Vector3(-xPos + popupImage.localScale.x * 4 + 4, yPos - 15, 0);
        textGO.GetComponent<SpriteText>().maxWidth = (xPos * 2) - (popupImage.localScale.x * 4) - 5;
    }
    /// <summary>
    /// Same layout as PositionTexts with wider left margins (20 and 23). The body sits 48 units
    /// below yPos to leave room for the award image.
    /// </summary>
    void PositionTextsAward(float xPos, float yPos)
    {
        topicGO.localPosition = new Vector3(-xPos + popupImage.localScale.x * 4 + 20, yPos - 5, 0);
        textGO.localPosition = new Vector3(-xPos + popupImage.localScale.x * 4 + 23, yPos - 48, 0);
        textGO.GetComponent<SpriteText>().maxWidth = (xPos * 2) - (popupImage.localScale.x * 4) - 5;
    }
    /// <summary>
    /// PopupImage.Nothing destroys the image object. Any other value loads
    /// "Notifications/PopupImages/" plus the lower-cased enum name, so MedalAward loads
    /// ".../medalaward"; a missing asset gives a null texture.
    /// </summary>
    public void UpdateImage(float xPos, float yPos)
    {
        if (ourImage == PopupImage.Nothing) 
        {
            Destroy(popupImage.gameObject);
        }
        else {
            // Puts the image's centre half its scaled size in from the top-left corner (-xPos,
            // yPos), plus a 1-unit margin.
            popupImage.localPosition = new Vector3(-xPos + popupImage.localScale.x * 2 + 1, yPos - (popupImage.localScale.y * 2) - 1, 0);
            popupImage.renderer.material.mainTexture = Resources.Load("Notifications/PopupImages/" + ourImage.ToString().ToLower(), typeof(Texture2D)) as Texture2D;
        }
    }

    // show/hide all the stuff on screen
    // these might be animations

    void Update()
    {
        if (fadeAway)
        {
            // 40/6 is about 6.67 alpha per second; at 60 fps that is about 0.11 per frame. An
            // alpha of 1 reaches 0 in about 0.15 s, matching elementsHideTime.
            var alphaDiff = 40.0f / 6 * Time.deltaTime;
            var length = meshRenderers.Length;
            for (int i = 0; i < length; i++)
            {
                // Setting material.color writes _Color, so materials without that property are
                // skipped; the null check drops renderers destroyed since Start.
                if (meshRenderers[i] != null && meshRenderers[i].material.HasProperty("_Color"))
                {
                    Color tmpColor = meshRenderers[i].material.color;
                    tmpColor.a -= alphaDiff;
                    meshRenderers[i].material.color = tmpColor;
                }
            }

            length = buttons.Length;
            for (int j = 0; j < length; j++)
            {
                // A UnityEngine.Object tests false once destroyed, so buttons removed in Start are
                // skipped here.
                if (buttons[j])
                {
                    var tmp = buttons[j].color;
                    tmp.a -= alphaDiff;
                    buttons[j].SetColor(tmp);
                } 
            }

            length = texts.Length;
            for (int j = 0; j < length; j++)
            {
                if (texts[j])
                {
                    var tmp = texts[j].color;
                    tmp.a -= alphaDiff;
                    texts[j].SetColor(tmp);
                }
            }
        }
    }

    /// <summary>
    /// Reading renderer.material makes a per-object material instance that is not freed with the
    /// GameObject. This includes the instance created when UpdateImage sets mainTexture, so it is
    /// destroyed explicitly here.
    /// </summary>
    void OnDestroy()
    {
        if (popupImage != null)
        {
            if (popupImage.renderer != null)
            {
                if (popupImage.renderer.material != null)
                {
                    Destroy(popupImage.renderer.material);
                }
            }
        }
    }

  // enums
  public enum PopupType
  {
    /// <summary>
    /// Chooses in Start which buttons survive and in DoButtonSeparation how they are laid out.
    /// </summary>
    OneButtonCloseNotification,
    TwoButtonChoice,
    ThreeButtonChoice,
    TwoButtonSDKChoice
  }

    public enum ButtonActionType
    {
      /// <summary>
      /// Each value has its own case in DoButtonAction; a button's action is chosen per slot
      /// through button1Action, button2Action and button3Action.
      /// </summary>
      Close,
      OpenUrl,
      OpenRealMoneyMenu,
      AbortMission,
      ZombieReplay,
      ResurrectSoldier,
      OpenUpgrades,
      OpenUniforms,
      OpenSpeacialists,
      DeleteProfile,
      OverWriteProfile,
      Reset,
      CheckNet,
      BuyTsInDebriefs
    }

  public enum PopupImage
  {
    /// <summary>
    /// Apart from Nothing, each name is lower-cased to form a texture file name under
    /// Notifications/PopupImages, so renaming a value means renaming its asset too.
    /// </summary>
    Nothing,
    Airborne,
    AirStrike,
    Basic,
    Bazooka,
    CommandPoint,
    Congratulations,
    Grenade,
    IntelPack,
    Medal,
    Medipack,
    Specialist,
    SpeedBoost,
    Uniform,
    Upgrade,
    Zombie,
    Revive,
    CommandPointAward,
    GrenadeAward,
    BazookaAward,
    AirStrikeAward,
    SpecialistAward,
    UNIFORM15Award,
    UNIFORM02Award,
    MedalAward
  }

}
