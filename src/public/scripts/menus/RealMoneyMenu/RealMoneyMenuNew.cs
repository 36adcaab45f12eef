/*
 * Drives an in-game real-money store menu with a main page of two featured offers and three
 * sub-pages for CP packs, medal packs and special items, all built from transforms assigned in the
 * Inspector. Start picks the featured offers, fills in localized titles, CP and medal contents and
 * store prices, and marks items already bought. It then pushes every page out of view and slides
 * the whole menu back in after a short real-time delay. Pages are shown and hidden by shifting
 * their positions by a fixed offset, so each hide must be balanced by one show, and ChangeStateTo
 * keeps currentState in step with the visible page. Each frame, Update watches IAPagent for a
 * running purchase, shows a waiting animation meanwhile, and refreshes the bought marks and the CP
 * and medal totals once the purchase ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RealMoneyMenuNew : MonoBehaviour
{
    /// <summary>
    /// Identifies which page is in view. MainPage has the value 0, so a fresh component starts with
    /// currentState on the main page, which is the one page Start leaves in place.
    /// </summary>
    public enum RealMoneyState
    {
        MainPage = 0,
        CpPage = 1,
        MedalsPage = 2,
        SpecialsPage = 3,
    }

    /// <summary>
    /// Root transforms of the four pages. ChangeStateTo moves them by the hide offsets rather than
    /// deactivating them.
    /// </summary>
    public Transform mainPage;
    public Transform cpPage;
    public Transform medalsPage;
    public Transform specialsPage;
    public Transform purchaseAnimationGo;

    public Transform storeTopic;

    /// <summary>
    /// Featured offer blocks on the main page. FillRandomMainPageEntries fills their text, and each
    /// GetIt transform carries the UIActionBtn that CheckForBoughtIcon disables once the offer is
    /// bought.
    /// </summary>
    public Transform firstBlockTopic;
    public Transform firstBlockDescription;
    public Transform firstBlockGetIt;

    public Transform secondBlockTopic;
    public Transform secondBlockDescription;
    public Transform secondBlockGetIt;

    public Transform commandPointsMainPage;
    public Transform medalsMainPage;
    public Transform specialsMainPage;

    public Transform commandPointsCpPage;
    public Transform cpPack1;
    public Transform cpPack2;
    public Transform cpPack3;
    public Transform cpPack4;
    public Transform cpPack5;

    public Transform medalsMedalsPage;
    public Transform medalsPack1;
    public Transform medalsPack2;
    public Transform medalsPack3;
    public Transform medalsPack4;
    public Transform medalsPack5;

    public Transform specialsSpecialsPage;
    public Transform rookiePackSpecialsPage;
    public Transform supportPackSpecialsPage;
    public Transform valuePackSpecialsPage;
    public Transform specialistUnlockSpecialsPage;
    public Transform specialistUnlockDescriptionSpecialsPage;
    public Transform cpDoubleDescriptionSpecialsPage;
    public Transform VIPDoubleDescriptionSpecialsPage;
    public Transform xpDoubleDescriptionSpecialsPage;
    public Transform zombieUnlockSpecialsPage;
    public Transform zombieUnlockDescriptionSpecialsPage;

    /// <summary>
    /// Labels for the CP content of each offer, written by AdjustCPandMedals. For the zombie and
    /// VIP offers, FillRandomMainPageEntries hides the featured block's label and its first child.
    /// </summary>
    public Transform firstBlockPackCp;
    public Transform secondBlockPackCp;

    public Transform cpPackCp1;
    public Transform cpPackCp2;
    public Transform cpPackCp3;
    public Transform cpPackCp4;
    public Transform cpPackCp5;

    public Transform rookiePackCpSpecialsPage;
    public Transform supportPackCpSpecialsPage;
    public Transform valuePackCpSpecialsPage;


    /// <summary>
    /// Medal content labels, written as plain numbers without the CP spacing format.
    /// </summary>
    public Transform firstBlockMedals;
    public Transform secondBlockMedals;

    public Transform medalsPackMedals1;
    public Transform medalsPackMedals2;
    public Transform medalsPackMedals3;
    public Transform medalsPackMedals4;
    public Transform medalsPackMedals5;

    public Transform rookiePackMedalsSpecialsPage;
    public Transform supportPackMedalsSpecialsPage;
    public Transform valuePackMedalsSpecialsPage;


    /// <summary>
    /// Store price labels. AdjustRealPrices fills them from IAPagent, or with priceErrorString when
    /// the product list could not be fetched.
    /// </summary>
    public Transform firstBlockPrice;
    public Transform secondBlockPrice;

    public Transform cpPackPrice1;
    public Transform cpPackPrice2;
    public Transform cpPackPrice3;
    public Transform cpPackPrice4;
    public Transform cpPackPrice5;

    public Transform medalsPackPrice1;
    public Transform medalsPackPrice2;
    public Transform medalsPackPrice3;
    public Transform medalsPackPrice4;
    public Transform medalsPackPrice5;

    public Transform rookiePackPriceSpecialsPage;
    public Transform supportPackPriceSpecialsPage;
    public Transform valuePackPriceSpecialsPage;
    public Transform specialistPriceSpecialsPage;
    public Transform cpDoublePriceSpecialsPage;
    public Transform xpDoublePriceSpecialsPage;
    public Transform vipDoublePriceSpecialsPage;
    public Transform zombieUnlockPriceSpecialsPage;

    /// <summary>
    /// Bought markers whose renderers CheckForBoughtIcon switches on or off. On the specials page,
    /// the parent of each marker carries the button that gets disabled.
    /// </summary>
    public Transform firstBlockPurchased;
    public Transform secondBlockPurchased;
    public Transform specialistPurchasedSpecialsPage;
    public Transform cpDoublePurchasedSpecialsPage;
    public Transform xpDoublePurchasedSpecialsPage;
    public Transform vipDoublePurchasedSpecialsPage;
    public Transform zombieUnlockPurchasedSpecialsPage;

    public Transform firstBlockIcon;
    public Transform secondBlockIcon;

    /// <summary>
    /// Icon materials that FillRandomMainPageEntries assigns to the featured blocks according to
    /// the chosen item.
    /// </summary>
    public Material rookiePackMaterial;
    public Material supportPackMaterial;
    public Material valuePackMaterial;
    public Material CPx2Material;
    public Material XPx2Material;
    public Material VipMaterial;
    public Material specialistUnlockMaterial;
    public Material zombieUnlockMaterial;

    /// <summary>
    /// Header totals of command points and dog tags. Update compares their text with the current
    /// totals to detect changes made elsewhere.
    /// </summary>
    public Transform cpCount;
    public Transform medalCount;

    /// <summary>
    /// Written into every price label when IAPagent reports that the product list fetch failed.
    /// </summary>
    private const string priceErrorString = "---";

    /// <summary>
    /// Only ChangeStateTo writes this. BackAction reads it to choose between returning to the main
    /// page and closing the menu.
    /// </summary>
    private RealMoneyState currentState;

    /// <summary>
    /// Set on every frame in which a purchase is in progress and cleared after the refresh. This
    /// makes the refresh run at least once after the purchase flow ends, even when the totals did
    /// not change.
    /// </summary>
    private bool shouldWeDoAfterPurchaseCheck;

    /// <summary>
    /// Item of the most recent StartPurchase call. Until one happens it holds the enum's default
    /// value, and Update's refresh rechecks the bought state of this item only.
    /// </summary>
    private ItemBase.ItemName lastTriedPurchase;

    /// <summary>
    /// Adding an offset moves a transform 300 units down, and subtracting it brings the transform
    /// back. hidePos is used for the whole menu and the others for single pages. Because the moves
    /// are relative to the current position, two hides in a row leave a transform 600 units down.
    /// </summary>
    private readonly Vector3 hidePos = new Vector3(0, -300, 0);
    private readonly Vector3 hidePosMain = new Vector3(0, -300, 0);
    private readonly Vector3 hidePosCp = new Vector3(0, -300, 0);
    private readonly Vector3 hidePosMedal = new Vector3(0, -300, 0);
    private readonly Vector3 hidePosSpecials = new Vector3(0, -300, 0);

    /// <summary>
    /// Lets the animation object be switched only when its state changes, not on every frame.
    /// </summary>
    private bool showingPurchaseAnimation;

    /// <summary>
    /// Tween durations in seconds. Close waits menuHideTime plus 0.1 s before destroying the menu
    /// so the hide tween can finish.
    /// </summary>
    private readonly float menuHideTime = 0.35f;
    private readonly float menuShowTime = 0.35f;

    private readonly Color disableColor = new Color(0.2f, 0.2f, 0.2f, 1);

    /// <summary>
    /// Object tagged Features that holds the in-game Map. Start looks it up; when no such object
    /// exists it stays null and the map calls are skipped.
    /// </summary>
    private GameObject features;

    // set default items to visible here
    private ItemBase.ItemName firstItem = ItemBase.ItemName.Armor1;
    private ItemBase.ItemName secondItem = ItemBase.ItemName.Armor1;

    /// <summary>
    /// Scroll lists found among the children in Awake. The compact layout edits the first two.
    /// </summary>
    public UIScrollList[] lists;

    /// <summary>
    /// True keeps all list items; false switches Awake to a three-item layout.
    /// </summary>
    private bool ShowLarge = true;
    
    private void Awake()
    {
        lists = transform.GetComponentsInChildren<UIScrollList>();

        // GetComponentsInChildren returns an empty array rather than null when nothing is found.
        // The compact branch therefore also needs at least two lists with at least three scene
        // items each, or the indexing throws.
        if (lists != null)
        {
            // An exception from MM.getGameLargeBilling is logged and swallowed, so ShowLarge stays
            // true and the full layout is kept.
            try{
            ShowLarge = MM.getGameLargeBilling();
            }catch{
                Debug.LogError("************************      ");
            }
            if (!ShowLarge)
            {
                lists[0].itemSpacing = 15;
                lists[0].extraEndSpacing = 13;
                
                // Keeps the first three scene items as the list contents and deactivates the rest.
                // For example, a list of five keeps items 0 to 2 and deactivates items 3 and 4.
                // Spacing is set to 15, with 13 extra at the end, for the shorter layout.
                GameObject[] objs = lists[0].sceneItems;

                lists[0].sceneItems = new GameObject[3];
                lists[0].sceneItems[0] = objs[0];
                lists[0].sceneItems[1] = objs[1];
                lists[0].sceneItems[2] = objs[2];
                for (int i = 3; i < objs.Length; i++)
                {
                    objs[i].SetActive(false);
                }
                
                lists[1].itemSpacing = 15;
                lists[1].extraEndSpacing = 13;
                
                objs = lists[1].sceneItems;

                lists[1].sceneItems = new GameObject[3];
                lists[1].sceneItems[0] = objs[0];
                lists[1].sceneItems[1] = objs[1];
                lists[1].sceneItems[2] = objs[2];
                for (int i = 3; i < objs.Length; i++)
                {
                    objs[i].SetActive(false);
                }
            }
        }
        // Without useSdk6, three price groups are hidden by scaling to zero the parents of the
        // first CP pack price, the first medal pack price and the rookie pack price.
        // FillRandomMainPageEntries likewise offers the rookie pack only when useSdk6 is set.
        if(!GameSettings.useSdk6){
            cpPackPrice1.parent.localScale = Vector3.zero;
            medalsPackPrice1.parent.localScale = Vector3.zero;
            rookiePackPriceSpecialsPage.parent.localScale = Vector3.zero;
        }
    }
    
    void Start()
    {
        // Logs a Flurry event only while MenuProperties.isFirstTimeRealMenuShown is still false,
        // tagging it with the next level number, for instance Level_5.
        if (!MenuProperties.isFirstTimeRealMenuShown)
        {
            MenuProperties.isFirstTimeRealMenuShown = true;

            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("FIRST_TIME_SHOWN", "Level_" + MenuProperties.nextLevel);
            FlurryAgent.LogEventWithParameters("Real_Money_Menu_v2", args);
            
        }

        // Order matters here. This call sets firstItem and secondItem, which AdjustCPandMedals,
        // AdjustRealPrices and CheckForBoughtIcons all read.
        FillRandomMainPageEntries();

        LocalizeTexts();

        AdjustCPandMedals();
        AdjustRealPrices();

        UpdateCPandMedals();

        // check if the player has already bought and item of this screen
        CheckForBoughtIcons();

        // Moves the three sub-pages and then the whole menu down by their offsets. The main page
        // stays put, so after ShowAfterStart lifts the menu back, the main page is the one in
        // view. features is still unset at this point, so HideAllElements skips its map call.
        HideCpPage(false);
        HideMedalsPage(false);
        HideSpecialsPage(false);
        HideAllElements(false);

        features = GameObject.FindGameObjectWithTag("Features");

        // The waiting animation starts inactive. ShowPurchaseAnimation turns it on while a
        // purchase runs.
        purchaseAnimationGo.gameObject.SetActiveRecursively(false);

        StartCoroutine(ShowAfterStart());
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.CPx2);
            ShopInventory.SetToMax(ItemBase.ItemName.CPx2);
            PlayerPurchasedStuff.UseItem(PlayerPurchasedStuff.ItemType.cp2);

            Debug.LogError("测试取消 CPx2 购买");
        }
        // While IAPagent reports a purchase in progress, Escape is ignored and the waiting
        // animation stays up. The flag makes the refresh below run on the first frame after the
        // purchase ends.
        if (IAPagent.IsPurchaseHappening())
        {
            ShowPurchaseAnimation();
            shouldWeDoAfterPurchaseCheck = true;
        }
        else
        {
            // Escape acts like the back button: from a sub-page it returns to the main page, and
            // from the main page it closes the menu.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                BackAction();
            }
            HidePurchaseAnimation();

            // Refreshes when a purchase has just ended or when the header text no longer matches
            // CommandPoints or DogTags, so totals changed elsewhere also show up. Only
            // lastTriedPurchase has its bought mark rechecked.
            if (shouldWeDoAfterPurchaseCheck ||
                (!cpCount.GetComponent<SpriteText>().Text.Equals(CommandPoints.GetCommandPoints().ToString()) ||
                !medalCount.GetComponent<SpriteText>().Text.Equals(DogTags.GetDogTags().ToString())))
            {
                CheckForBoughtIcon(lastTriedPurchase);
                UpdateCPandMedals();
                shouldWeDoAfterPurchaseCheck = false;
            }
        }
    }
    void HidePurchaseAnimation()
    {
        if (showingPurchaseAnimation)
        {
            purchaseAnimationGo.gameObject.SetActiveRecursively(false);
            showingPurchaseAnimation = false;
        }
    }
    void ShowPurchaseAnimation()
    {
        // The animation is shown only when IAPagent.canStationary is set. Otherwise a purchase
        // runs without it, and HidePurchaseAnimation has nothing to undo.
        if (!showingPurchaseAnimation && IAPagent.canStationary)
        {
            purchaseAnimationGo.gameObject.SetActiveRecursively(true);
            showingPurchaseAnimation = true;
        }
    }
    /// <summary>
    /// Waits 0.1 s of real time, which keeps counting when Time.timeScale is zero, then brings the
    /// whole menu up without a tween.
    /// </summary>
    IEnumerator ShowAfterStart()
    {
        float endTime = Time.realtimeSinceStartup + 0.1f;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return 0;
        }
        ShowAllElements(false);
    }
    /// <summary>
    /// Lifts the whole menu by hidePos and hides the in-game map. With animation, the move is a
    /// tween that ignores time scale and calls ShowSubSectionIfNeeded when it completes. Without
    /// animation, the move is immediate and a requested sub-page opens at once through
    /// ChangeStateTo, which itself tweens.
    /// </summary>
    void ShowAllElements(bool useAnimation)
    {
        if (useAnimation)
        {
            iTween.MoveTo(gameObject, iTween.Hash(
                "position", transform.position - hidePos,
                "time", menuShowTime,
                "ignoretimescale", true,
                "oncomplete", "ShowSubSectionIfNeeded",
                "oncompletetarget", transform.gameObject));
        }
        else
        {
            transform.position -= hidePos;
            // MenuProperties.realMoneyPageToShow lets the caller open the store directly on a
            // sub-page. Close resets it to MainPage.
            if (MenuProperties.realMoneyPageToShow != RealMoneyState.MainPage)
            {
                ChangeStateTo(MenuProperties.realMoneyPageToShow);
            }
        }

        HideIngameMapStuff();
    }
    /// <summary>
    /// Runs as the iTween completion callback. It reports a disabled store or a failed product list
    /// with a popup instead of opening a sub-page, checking them in that order so that at most one
    /// popup appears.
    /// </summary>
    void ShowSubSectionIfNeeded()
    {
        if (!IAPagent.ArePurchasesAllowed())
        {
            StartCoroutine(ShowPurchasesNotAllowedPopup());
            return;
        }

        if (!IAPagent.DidProductListFetchSucceed())
        {
            StartCoroutine(ShowProductListFailedPopup());
            return;
        }

        if (MenuProperties.realMoneyPageToShow != RealMoneyState.MainPage)
        {
            StartCoroutine(ShowSubSection());
        }
    }
    /// <summary>
    /// Waits 0.2 s of real time after the menu tween before switching to the requested sub-page.
    /// </summary>
    IEnumerator ShowSubSection()
    {
        float endTime = Time.realtimeSinceStartup + 0.2f;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return 0;
        }
        ChangeStateTo(MenuProperties.realMoneyPageToShow);
    }
    /// <summary>
    /// Both popups follow the same 0.2 s real-time delay and use localized title, message and
    /// button text.
    /// </summary>
    IEnumerator ShowPurchasesNotAllowedPopup()
    {
        float endTime = Time.realtimeSinceStartup + 0.2f;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return 0;
        }
        PopupFactory.CreateSingleButton(
            PopupController.PopupImage.Basic,
            TextManager.GetText("REAL_MONEY_STORE"),
            TextManager.GetText("IAP_PURCHASE_NOT_ALLOWED"),
            TextManager.GetText("OK"));
    }
    IEnumerator ShowProductListFailedPopup()
    {
        float endTime = Time.realtimeSinceStartup + 0.2f;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return 0;
        }
        PopupFactory.CreateSingleButton(
            PopupController.PopupImage.Basic,
            TextManager.GetText("REAL_MONEY_STORE"),
            TextManager.GetText("IAP_CANNOT_FETCH_PRODUCT_LIST"),
           TextManager.GetText("OK"));
    }
    /// <summary>
    /// The inverse of ShowAllElements: moves the menu down by hidePos and reactivates the in-game
    /// map. No completion callback is set, so Close schedules the destruction itself.
    /// </summary>
    void HideAllElements(bool useAnimation)
    {
        if (useAnimation)
        {
            iTween.MoveTo(gameObject, iTween.Hash(
                "position", transform.position + hidePos,
                "time", menuHideTime,
                "ignoretimescale", true));
        }
        else
        {
            transform.position += hidePos;
        }

        ShowIngameMapStuff();
    }

    /// <summary>
    /// Each page's show and hide below adds or subtracts its offset from the current position,
    /// either tweened or instant. A show has to follow a hide, or the page ends up 300 units above
    /// its layout position.
    /// </summary>
    void ShowMainPage(bool useAnimation)
    {
        if (useAnimation)
        {
            iTween.MoveTo(mainPage.gameObject, iTween.Hash(
                "position", mainPage.position - hidePosMain,
                "time", menuShowTime,
                "ignoretimescale", true));
        }
        else
        {
            mainPage.position -= hidePosMain;
        }
    }
    void HideIngameMapStuff()
    {
        // The Features object must carry a Map component, because the GetComponent result is used
        // without a check.
        if(features!=null)
        {
            features.transform.GetComponent<Map>().SetMapInactive();
        }
    }
    void ShowIngameMapStuff()
    {
        if(features!=null)
        {
            features.transform.GetComponent<Map>().SetMapActive();
        }

    }
    void HideMainPage(bool useAnimation)
    {
        if (useAnimation)
        {
            iTween.MoveTo(mainPage.gameObject, iTween.Hash(
                "position", mainPage.position + hidePosMain,
                "time", menuHideTime,
                "ignoretimescale", true));
        }
        else
        {
            mainPage.position += hidePosMain;
        }
    }
    void ShowCpPage(bool useAnimation)
    {
        if (useAnimation)
        {
            iTween.MoveTo(cpPage.gameObject, iTween.Hash(
                "position", cpPage.position - hidePosCp,
                "time", menuShowTime,
                "ignoretimescale", true));
        }
        else
        {
            cpPage.position -= hidePosCp;
        }
    }
    void HideCpPage(bool useAnimation)
    {
        if (useAnimation)
        {
            iTween.MoveTo(cpPage.gameObject, iTween.Hash(
                "position", cpPage.position + hidePosCp,
                "time", menuHideTime,
                "ignoretimescale", true));
        }
        else
        {
            cpPage.position += hidePosCp;
        }
    }
    void ShowMedalsPage(bool useAnimation)
    {
        if (useAnimation)
        {
            iTween.MoveTo(medalsPage.gameObject, iTween.Hash(
                "position", medalsPage.position - hidePosMedal,
                "time", menuShowTime,
                "ignoretimescale", true));
        }
        else
        {
            medalsPage.position -= hidePosMedal;
        }
    }
    void HideMedalsPage(bool useAnimation)
    {
        if (useAnimation)
        {
            iTween.MoveTo(medalsPage.gameObject, iTween.Hash(
                "position", medalsPage.position + hidePosMedal,
                "time", menuHideTime,
                "ignoretimescale", true));
        }
        else
        {
            medalsPage.position += hidePosMedal;
        }
    }
    void ShowSpecialsPage(bool useAnimation)
    {
        if (useAnimation)
        {
            iTween.MoveTo(specialsPage.gameObject, iTween.Hash(
                "position", specialsPage.position - hidePosSpecials,
                "time", menuShowTime,
                "ignoretimescale", true));
        }
        else
        {
            specialsPage.position -= hidePosSpecials;
        }
    }
    void HideSpecialsPage(bool useAnimation)
    {
        if (useAnimation)
        {
            iTween.MoveTo(specialsPage.gameObject, iTween.Hash(
                "position", specialsPage.position + hidePosSpecials,
                "time", menuHideTime,
                "ignoretimescale", true));
        }
        else
        {
            specialsPage.position += hidePosSpecials;
        }
    }

    /// <summary>
    /// Hides the page recorded in currentState and shows newState, both with tweens, then records
    /// newState. Both tweens start in the same frame, so the outgoing page slides down while the
    /// incoming one slides up.
    /// </summary>
    void ChangeStateTo(RealMoneyState newState)
    {
        switch (currentState)
        {
            case RealMoneyState.CpPage:
                HideCpPage(true);
                break;
            case RealMoneyState.MainPage:
                HideMainPage(true);
                break;
            case RealMoneyState.MedalsPage:
                HideMedalsPage(true);
                break;
            case RealMoneyState.SpecialsPage:
                HideSpecialsPage(true);
                break;
        }

        switch (newState)
        {
            case RealMoneyState.CpPage:
                ShowCpPage(true);
                break;
            case RealMoneyState.MainPage:
                ShowMainPage(true);
                break;
            case RealMoneyState.MedalsPage:
                ShowMedalsPage(true);
                break;
            case RealMoneyState.SpecialsPage:
                ShowSpecialsPage(true);
                break;
        }

        currentState = newState;
    }
    /// <summary>
    /// The debug line reads the item's RMB price from ShopInventory before the checks. If purchases
    /// are not allowed or the product list was not fetched, the matching popup is shown and nothing
    /// is bought.
    /// </summary>
    public void StartPurchase(ItemBase.ItemName itemToBuy)
    {
        Debug.Log("Buy Item :   " + itemToBuy + "  RMB : " + ShopInventory.GetItem(itemToBuy).GetPrice().RMBPrice);
        if (!IAPagent.ArePurchasesAllowed())
        {
            StartCoroutine(ShowPurchasesNotAllowedPopup());
            return;
        }

        if (!IAPagent.DidProductListFetchSucceed())
        {
            StartCoroutine(ShowProductListFailedPopup());
            return;
        }

        // Recorded before the store flow starts so that Update can recheck this item's bought
        // state once IAPagent reports the purchase finished.
        lastTriedPurchase = ShopInventory.GetItem(itemToBuy).GetItemName();

        // Passes the item's DLC link and the pay tip text from ShopInventory.getPayTips; the final
        // argument is false here.
        IAPagent.StartPurchase(ShopInventory.GetItem(itemToBuy).GetDLClink(),
                               ShopInventory.getPayTips(lastTriedPurchase, true),
                               false);
    }
    /// <summary>
    /// Forwards to IAPagent.RestorePurchasedPermanents. Any resulting change in the totals is
    /// picked up by Update's comparison of the header text.
    /// </summary>
    public void StartRestore()
    {
        IAPagent.RestorePurchasedPermanents();
    }

    /// <summary>
    /// Picks the first featured offer at random from a candidate list and always uses ValuePack for
    /// the second, then sets each block's title, description, icon material and icon scale.
    /// SupportPacks is always added, so the list is never empty.
    /// </summary>
    void FillRandomMainPageEntries()
    {
        List<ItemBase.ItemName> firstEntryList = new List<ItemBase.ItemName>();
        if(GameSettings.useSdk6) firstEntryList.Add(ItemBase.ItemName.RookiePack);

        firstEntryList.Add(ItemBase.ItemName.SupportPacks);
        
        if(!PlayerInventory.DoesPlayerHave(ItemBase.ItemName.ZombieUnlock)) firstEntryList.Add(ItemBase.ItemName.ZombieUnlock);
        if(!PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Vip)) firstEntryList.Add(ItemBase.ItemName.Vip);

        secondItem=ItemBase.ItemName.ValuePack;

        // Random.Range with integers excludes its upper bound. Example: with useSdk6 set, Vip
        // owned and ZombieUnlock not owned, the list is RookiePack, SupportPacks, ZombieUnlock,
        // and the index drawn is 0, 1 or 2.
        if(firstEntryList.Count == 1)
        {
            firstItem = firstEntryList[0];
        }
        else
        {
            int randomIndex = Random.Range(0, firstEntryList.Count);
            firstItem = firstEntryList[randomIndex];
        }

        // Pack offers hide the description and the bought mark. Unlock and VIP offers write a
        // description and hide the CP and medal labels together with their first child. The icon
        // scale differs per item.
        switch (firstItem)
        {
            case ItemBase.ItemName.RookiePack:
                firstBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_ROOKIE").ToUpper();
                firstBlockDescription.renderer.enabled = false;
                firstBlockIcon.renderer.material = rookiePackMaterial;
                firstBlockIcon.localScale = new Vector3(18, 14.1732283f, 1);
                firstBlockPurchased.renderer.enabled = false;
                break;
            case ItemBase.ItemName.ValuePack:
                firstBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_VALUE").ToUpper();
                firstBlockDescription.renderer.enabled = false;
                firstBlockIcon.renderer.material = valuePackMaterial;
                firstBlockIcon.localScale = new Vector3(18, 18, 1);
                firstBlockPurchased.renderer.enabled = false;
                break;
            case ItemBase.ItemName.UnlockSpecialists:
                firstBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_TOPIC_UNLOCK").ToUpper();
                firstBlockDescription.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_TAG_UNLOCK").ToUpper();
                firstBlockIcon.renderer.material = specialistUnlockMaterial;
                firstBlockIcon.localScale = new Vector3(18, 11.3924051f, 1);
                firstBlockPackCp.renderer.enabled = false;
                firstBlockPackCp.GetChild(0).renderer.enabled = false;
                firstBlockMedals.renderer.enabled = false;
                firstBlockMedals.GetChild(0).renderer.enabled = false;
                break;
            case ItemBase.ItemName.ZombieUnlock:
                // Only the zombie offer moves the price label, to local position (-23, 37, 0).
                firstBlockPrice.localPosition = new Vector3(-23, 37, 0);
                firstBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_ZUNLOCK").ToUpper();
                firstBlockDescription.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_DESCRIPTION_ZUNLOCK").ToUpper();
                firstBlockIcon.renderer.material = zombieUnlockMaterial;
                firstBlockIcon.localScale = new Vector3(15, 17.5f, 1);
                firstBlockPackCp.renderer.enabled = false;
                firstBlockPackCp.GetChild(0).renderer.enabled = false;
                firstBlockMedals.renderer.enabled = false;
                firstBlockMedals.GetChild(0).renderer.enabled = false;
                break;
            case ItemBase.ItemName.Vip:
                firstBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_VIP_DOUBLER").ToUpper();
                firstBlockDescription.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_DESCRIPTION_VIP").ToUpper();
                firstBlockIcon.renderer.material = VipMaterial;
                firstBlockIcon.localScale = new Vector3(15, 17f, 1);
                firstBlockPackCp.renderer.enabled = false;
                firstBlockPackCp.GetChild(0).renderer.enabled = false;
                firstBlockMedals.renderer.enabled = false;
                firstBlockMedals.GetChild(0).renderer.enabled = false;
                break;
            case ItemBase.ItemName.SupportPacks:
                firstBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_Support").ToUpper();
                firstBlockDescription.renderer.enabled = false;
                firstBlockIcon.renderer.material = supportPackMaterial;
                firstBlockIcon.localScale = new Vector3(18, 14.1732283f, 1);
                // Only the SupportPacks case of the first block repositions the icon, to (-30, 1,
                // 0).
                firstBlockIcon.localPosition = new Vector3(-30, 1, 0);
                firstBlockPurchased.renderer.enabled = false;
                break;
        }

        // secondItem was set to ValuePack just above, so the ValuePack case is the one that
        // applies here.
        switch (secondItem)
        {
            case ItemBase.ItemName.RookiePack:
                secondBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_ROOKIE").ToUpper();
                secondBlockDescription.renderer.enabled = false;
                secondBlockIcon.renderer.material = rookiePackMaterial;
                secondBlockIcon.localScale = new Vector3(18, 14.1732283f, 1);
                secondBlockPurchased.renderer.enabled = false;
                break;
            case ItemBase.ItemName.ValuePack:
                secondBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_VALUE").ToUpper();
                secondBlockDescription.renderer.enabled = false;
                secondBlockIcon.renderer.material = valuePackMaterial;
                secondBlockIcon.localScale = new Vector3(18, 18, 1);
                secondBlockPurchased.renderer.enabled = false;
                break;
            case ItemBase.ItemName.UnlockSpecialists:
                secondBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_TOPIC_UNLOCK").ToUpper();
                secondBlockDescription.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_TAG_UNLOCK").ToUpper();
                secondBlockIcon.renderer.material = specialistUnlockMaterial;
                secondBlockIcon.localScale = new Vector3(18, 11.3924051f, 1);
                secondBlockPackCp.renderer.enabled = false;
                secondBlockPackCp.GetChild(0).renderer.enabled = false;
                secondBlockMedals.renderer.enabled = false;
                secondBlockMedals.GetChild(0).renderer.enabled = false;
                break;
            case ItemBase.ItemName.ZombieUnlock:
                secondBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_ZUNLOCK").ToUpper();
                secondBlockDescription.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_DESCRIPTION_ZUNLOCK").ToUpper();
                secondBlockIcon.renderer.material = zombieUnlockMaterial;
                secondBlockIcon.localScale = new Vector3(18, 18, 1);
                secondBlockPackCp.renderer.enabled = false;
                secondBlockPackCp.GetChild(0).renderer.enabled = false;
                secondBlockMedals.renderer.enabled = false;
                secondBlockMedals.GetChild(0).renderer.enabled = false;
                break;
            case ItemBase.ItemName.Vip:
                firstBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_VIP_DOUBLER").ToUpper();
                firstBlockDescription.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_DESCRIPTION_VIP").ToUpper();
                firstBlockIcon.renderer.material = VipMaterial;
                firstBlockIcon.localScale = new Vector3(18, 7.964602f, 1);
                firstBlockPackCp.renderer.enabled = false;
                firstBlockPackCp.GetChild(0).renderer.enabled = false;
                firstBlockMedals.renderer.enabled = false;
                firstBlockMedals.GetChild(0).renderer.enabled = false;
                break;
            case ItemBase.ItemName.SupportPacks:
                secondBlockTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_Support").ToUpper();
                secondBlockDescription.renderer.enabled = false;
                secondBlockIcon.renderer.material = supportPackMaterial;
                secondBlockIcon.localScale = new Vector3(18, 14.1732283f, 1);
                secondBlockPurchased.renderer.enabled = false;
                break;
        }
    }
    /// <summary>
    /// Sets every static label from TextManager keys, upper-cased. The titles and descriptions of
    /// the featured blocks are set in FillRandomMainPageEntries instead.
    /// </summary>
    void LocalizeTexts()
    {
        storeTopic.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_STORE").ToUpper();

        commandPointsMainPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_CP").ToUpper();
        medalsMainPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MEDALS").ToUpper();
        specialsMainPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_SPECIALS").ToUpper();

        commandPointsCpPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_CP").ToUpper();
        cpPack1.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_CP1").ToUpper();
        cpPack2.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_CP2").ToUpper();
        cpPack3.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_CP3").ToUpper();
        cpPack4.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_CP4").ToUpper();
        cpPack5.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_CP5").ToUpper();

        medalsMedalsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MEDALS").ToUpper();
        medalsPack1.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MEDAL1").ToUpper();
        medalsPack2.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MEDAL2").ToUpper();
        medalsPack3.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MEDAL3").ToUpper();
        medalsPack4.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MEDAL4").ToUpper();
        medalsPack5.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_MEDAL5").ToUpper();

        specialsSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_SPECIALS").ToUpper();
        rookiePackSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_ROOKIE").ToUpper();
        supportPackSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_Support").ToUpper();
        valuePackSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_VALUE").ToUpper();
        specialistUnlockSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_TOPIC_UNLOCK").ToUpper();
        specialistUnlockDescriptionSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_DESCRIPTION_UNLOCK").ToUpper();
        cpDoubleDescriptionSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_DESCRIPTION_CP_DOUBLER").ToUpper();
        VIPDoubleDescriptionSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_DESCRIPTION_VIP").ToUpper();
        xpDoubleDescriptionSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_DESCRIPTION_EXP_DOUBLER").ToUpper();
        zombieUnlockSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_ZUNLOCK").ToUpper();
        zombieUnlockDescriptionSpecialsPage.GetComponent<SpriteText>().Text = TextManager.GetText("REAL_MONEY_DESCRIPTION_ZUNLOCK").ToUpper();
    }
    /// <summary>
    /// CP amounts are formatted through Functions.GetSpaceToCPAmount, while medal amounts are plain
    /// numbers. The featured blocks and special packs read cpPrice and medalPrice from
    /// ShopInventory's price for the item. The five CP packs and five medal packs read fixed
    /// amounts from GameSettings.
    /// </summary>
    void AdjustCPandMedals()
    {
        firstBlockPackCp.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(ShopInventory.GetItem(firstItem).GetPrice().cpPrice.ToString());
        secondBlockPackCp.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(ShopInventory.GetItem(secondItem).GetPrice().cpPrice.ToString());

        cpPackCp1.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(GameSettings.realMoneyMenuCommandPoints1.ToString());
        cpPackCp2.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(GameSettings.realMoneyMenuCommandPoints2.ToString());
        cpPackCp3.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(GameSettings.realMoneyMenuCommandPoints3.ToString());
        cpPackCp4.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(GameSettings.realMoneyMenuCommandPoints4.ToString());
        cpPackCp5.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(GameSettings.realMoneyMenuCommandPoints5.ToString());

        rookiePackCpSpecialsPage.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(ShopInventory.GetItem(ItemBase.ItemName.RookiePack).GetPrice().cpPrice.ToString());
        supportPackCpSpecialsPage.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(ShopInventory.GetItem(ItemBase.ItemName.SupportPacks).GetPrice().cpPrice.ToString());
        valuePackCpSpecialsPage.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(ShopInventory.GetItem(ItemBase.ItemName.ValuePack).GetPrice().cpPrice.ToString());

        firstBlockMedals.GetComponent<SpriteText>().Text = ShopInventory.GetItem(firstItem).GetPrice().medalPrice.ToString();
        secondBlockMedals.GetComponent<SpriteText>().Text = ShopInventory.GetItem(secondItem).GetPrice().medalPrice.ToString();

        medalsPackMedals1.GetComponent<SpriteText>().Text = GameSettings.realMoneyMenuMedals1.ToString();
        medalsPackMedals2.GetComponent<SpriteText>().Text = GameSettings.realMoneyMenuMedals2.ToString();
        medalsPackMedals3.GetComponent<SpriteText>().Text = GameSettings.realMoneyMenuMedals3.ToString();
        medalsPackMedals4.GetComponent<SpriteText>().Text = GameSettings.realMoneyMenuMedals4.ToString();
        medalsPackMedals5.GetComponent<SpriteText>().Text = GameSettings.realMoneyMenuMedals5.ToString();

        rookiePackMedalsSpecialsPage.GetComponent<SpriteText>().Text = ShopInventory.GetItem(ItemBase.ItemName.RookiePack).GetPrice().medalPrice.ToString();
        supportPackMedalsSpecialsPage.GetComponent<SpriteText>().Text = ShopInventory.GetItem(ItemBase.ItemName.SupportPacks).GetPrice().medalPrice.ToString();
        valuePackMedalsSpecialsPage.GetComponent<SpriteText>().Text = ShopInventory.GetItem(ItemBase.ItemName.ValuePack).GetPrice().medalPrice.ToString();
    }
    /// <summary>
    /// When the product list fetch succeeded, fills every price label from IAPagent.GetPrice.
    /// Otherwise it writes priceErrorString into all of them, so no label keeps its layout text.
    /// </summary>
    void AdjustRealPrices()
    {
        if (!IAPagent.DidProductListFetchSucceed())
        {
            firstBlockPrice.GetComponent<SpriteText>().Text = priceErrorString;
            secondBlockPrice.GetComponent<SpriteText>().Text = priceErrorString;

            cpPackPrice1.GetComponent<SpriteText>().Text = priceErrorString;
            cpPackPrice2.GetComponent<SpriteText>().Text = priceErrorString;
            cpPackPrice3.GetComponent<SpriteText>().Text = priceErrorString;
            cpPackPrice4.GetComponent<SpriteText>().Text = priceErrorString;
            cpPackPrice5.GetComponent<SpriteText>().Text = priceErrorString;

            medalsPackPrice1.GetComponent<SpriteText>().Text = priceErrorString;
            medalsPackPrice2.GetComponent<SpriteText>().Text = priceErrorString;
            medalsPackPrice3.GetComponent<SpriteText>().Text = priceErrorString;
            medalsPackPrice4.GetComponent<SpriteText>().Text = priceErrorString;
            medalsPackPrice5.GetComponent<SpriteText>().Text = priceErrorString;

            rookiePackPriceSpecialsPage.GetComponent<SpriteText>().Text = priceErrorString;
            supportPackPriceSpecialsPage.GetComponent<SpriteText>().Text = priceErrorString;
            valuePackPriceSpecialsPage.GetComponent<SpriteText>().Text = priceErrorString;
            specialistPriceSpecialsPage.GetComponent<SpriteText>().Text = priceErrorString;
            cpDoublePriceSpecialsPage.GetComponent<SpriteText>().Text = priceErrorString;
            xpDoublePriceSpecialsPage.GetComponent<SpriteText>().Text = priceErrorString;
            vipDoublePriceSpecialsPage.GetComponent<SpriteText>().Text = priceErrorString;
            zombieUnlockPriceSpecialsPage.GetComponent<SpriteText>().Text = priceErrorString;
        }
        else
        {
            firstBlockPrice.GetComponent<SpriteText>().Text = IAPagent.GetPrice(firstItem);
            secondBlockPrice.GetComponent<SpriteText>().Text = IAPagent.GetPrice(secondItem);

            cpPackPrice1.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.CpPackage1);
            cpPackPrice2.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.CpPackage2);
            cpPackPrice3.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.CpPackage3);
            cpPackPrice4.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.CpPackage4);
            cpPackPrice5.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.CpPackage5);

            medalsPackPrice1.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.MedalsPackage1);
            medalsPackPrice2.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.MedalsPackage2);
            medalsPackPrice3.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.MedalsPackage3);
            medalsPackPrice4.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.MedalsPackage4);
            medalsPackPrice5.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.MedalsPackage5);

            rookiePackPriceSpecialsPage.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.RookiePack);
            supportPackPriceSpecialsPage.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.SupportPacks);
            valuePackPriceSpecialsPage.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.ValuePack);
            specialistPriceSpecialsPage.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.UnlockSpecialists);
            cpDoublePriceSpecialsPage.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.CPx2);
            xpDoublePriceSpecialsPage.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.XPx2);
            vipDoublePriceSpecialsPage.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.Vip);
            zombieUnlockPriceSpecialsPage.GetComponent<SpriteText>().Text = IAPagent.GetPrice(ItemBase.ItemName.ZombieUnlock);
        }
    }
    /// <summary>
    /// Writes the current totals into the header. Update compares these texts with the totals to
    /// decide when to refresh.
    /// </summary>
    void UpdateCPandMedals()
    {
        cpCount.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(CommandPoints.GetCommandPoints().ToString());
        medalCount.GetComponent<SpriteText>().Text = DogTags.GetDogTags().ToString();
    }

    /// <summary>
    /// Shows or hides the bought mark for itemToCheck in any featured block holding it and, for the
    /// specials-page items, on that page. A bought item's button is disabled, but it is never
    /// re-enabled here when the item is not bought. Items outside the switch, such as the packs,
    /// affect only the featured blocks.
    /// </summary>
    void CheckForBoughtIcon(ItemBase.ItemName itemToCheck)
    {
        bool shouldCheckIcon = ShopInventory.IsItemBought(itemToCheck);

        if (firstItem == itemToCheck)
        {
            firstBlockPurchased.renderer.enabled = shouldCheckIcon;
            if (shouldCheckIcon)
            {
                firstBlockGetIt.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
        }

        if (secondItem == itemToCheck)
        {
            secondBlockPurchased.renderer.enabled = shouldCheckIcon;
            if (shouldCheckIcon)
            {
                secondBlockGetIt.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
        }

        switch (itemToCheck)
        {
            case ItemBase.ItemName.CPx2:
                cpDoublePurchasedSpecialsPage.renderer.enabled = shouldCheckIcon;
                if (shouldCheckIcon)
                {
                    cpDoublePurchasedSpecialsPage.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }
                break;
            case ItemBase.ItemName.XPx2:
                xpDoublePurchasedSpecialsPage.renderer.enabled = shouldCheckIcon;
                if (shouldCheckIcon)
                {
                    xpDoublePurchasedSpecialsPage.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }
                break;
            case ItemBase.ItemName.Vip:
                vipDoublePurchasedSpecialsPage.renderer.enabled = shouldCheckIcon;
                if (shouldCheckIcon)
                {
                    vipDoublePurchasedSpecialsPage.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }
                break;
            case ItemBase.ItemName.UnlockSpecialists:
                specialistPurchasedSpecialsPage.renderer.enabled = shouldCheckIcon;
                if (shouldCheckIcon)
                {
                    specialistPurchasedSpecialsPage.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }
                break;
            case ItemBase.ItemName.ZombieUnlock:
                // ZombieUnlock also counts as bought when all four zombie worlds are open through
                // stars or single-world items, even if ShopInventory does not report it as bought.
                bool hasallzombieunlock = IsZombieLevelOpen(0) && IsZombieLevelOpen(1) && IsZombieLevelOpen(2)&& IsZombieLevelOpen(3);
                Debug.Log("IsZombieLevelOpen()> 1 = " + IsZombieLevelOpen(0) + ";2 = " + IsZombieLevelOpen(1) + ";3 = " + IsZombieLevelOpen(2)+";4 = "+IsZombieLevelOpen(3));
                zombieUnlockPurchasedSpecialsPage.renderer.enabled = shouldCheckIcon || hasallzombieunlock;
                if (shouldCheckIcon||hasallzombieunlock)
                {
                    zombieUnlockPurchasedSpecialsPage.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
                }
                break;
        }
    }

    /// <summary>
    /// A world is open if the player owns ZombieUnlock, has at least that world's star threshold
    /// across its eight levels, or owns the single-world item for it, checked in that order.
    /// Example: world 1 needs 14 stars, so with 15 stars across levels 8 to 15 it returns true
    /// without checking ZombieLevel2.
    /// </summary>
    public bool IsZombieLevelOpen(int world)
    {
        int bulletCount = GetZombieBulletCount(world);

         if (PlayerInventory.GetAmount(ItemBase.ItemName.ZombieUnlock) > 0)
        {
            return true;
        }
        if (GetBulletAmountInWorld(world) >= bulletCount)
        {
            return true;
        } 
        switch (world)
        {
            case 0:
                if (PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel1) > 0)
                    return true;
                break;
            case 1:
                if (PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel2) > 0)
                    return true;
                break;
            case 2:
                if (PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel3) > 0)
                    return true;
                break;
            case 3:
                if (PlayerInventory.GetAmount(ItemBase.ItemName.ZombieLevel4) > 0)
                    return true;
                break;
        }
        return false;
    }

    /// <summary>
    /// Star thresholds per world are 3, 14, 21 and 21 for worlds 0 to 3. Any other index gets 99.
    /// </summary>
    private int GetZombieBulletCount(int world)
    {
        int result = 99;
        switch (world)
        {
            case 0:
                result = 3;
                break;
            case 1:
                result = 14;
                break;
            case 2:
                result = 21;
                break;
            case 3:
                result = 21;
                break;
        }
        return result;
    }

    /// <summary>
    /// Sums MenuProperties.GetLevelStars over a world's eight levels, at indices world*8 to
    /// world*8+7. For example, world 2 covers levels 16 to 23.
    /// </summary>
    private int GetBulletAmountInWorld(int world)
    {
        int levelStart = world * 8;
        int counter = 0;
        for (int i = levelStart; i < levelStart + 8; i++)
        {
            counter += MenuProperties.GetLevelStars(i);
        }
        return counter;
    }

    void CheckForBoughtIcons()
    {
        // check all item that have icons on this screen
        CheckForBoughtIcon(ItemBase.ItemName.CPx2);
        CheckForBoughtIcon(ItemBase.ItemName.XPx2);
        CheckForBoughtIcon(ItemBase.ItemName.Vip);
        CheckForBoughtIcon(ItemBase.ItemName.UnlockSpecialists);
        CheckForBoughtIcon(ItemBase.ItemName.ZombieUnlock);
    }

    /// <summary>
    /// Pushes updated totals to the in-game menus and resets the requested page so the next store
    /// opens on the main page. It then tweens the menu away and destroys it after menuHideTime plus
    /// 0.1 s, which is 0.45 s in all.
    /// </summary>
    public void Close()
    {
        UpdateCPandMedalsOfInGameMenus();
        MenuProperties.realMoneyPageToShow = RealMoneyState.MainPage;
        HideAllElements(true);
        StartCoroutine(RemoveAfterDelay(menuHideTime + 0.1f));
    }

    /// <summary>
    /// Looks under the object tagged InGameButtons for either in-game menu type and updates
    /// whichever are present. Nothing happens if no object has the tag.
    /// </summary>
    void UpdateCPandMedalsOfInGameMenus()
    {
        GameObject inGameButtons = GameObject.FindGameObjectWithTag("InGameButtons");
        if (inGameButtons != null)
        {
            InGameMapMenu inGameMapMenu = inGameButtons.GetComponentInChildren<InGameMapMenu>();
            if (inGameMapMenu != null)
            {
                inGameMapMenu.UpdateCPamount();
                inGameMapMenu.UpdateMedalamount();
            }

            InGameMenuNew inGameMenu = inGameButtons.GetComponentInChildren<InGameMenuNew>();
            if (inGameMenu != null)
            {
                inGameMenu.UpdateCPamount();
                inGameMenu.UpdateMedalamount();
            }
        }
    }

    /// <summary>
    /// Counts real time rather than scaled time, so the destruction still happens when
    /// Time.timeScale is zero, matching the tweens that ignore time scale.
    /// </summary>
    IEnumerator RemoveAfterDelay(float delay)
    {
        float endTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return 0;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Each forward action reports a button-click statistic with its shop section id, then switches
    /// pages through ChangeStateTo.
    /// </summary>
    public void CpForward()
    {
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, Statistics.Event_SubID_Shop_CP, string.Empty);
        ChangeStateTo(RealMoneyState.CpPage);
    }
    public void MedalForward()
    {
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, Statistics.Event_SubID_Shop_Medals, string.Empty);
        ChangeStateTo(RealMoneyState.MedalsPage);
    }
    public void SpecialsForward()
    {
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, Statistics.Event_SubID_Shop_Pack, string.Empty);
        ChangeStateTo(RealMoneyState.SpecialsPage);
    }
    /// <summary>
    /// Also reached from Update when Escape is pressed and no purchase is running.
    /// </summary>
    public void BackAction()
    {
        switch (currentState)
        {
            case RealMoneyState.CpPage:
            case RealMoneyState.MedalsPage:
            case RealMoneyState.SpecialsPage:
                ChangeStateTo(RealMoneyState.MainPage);
                break;
            case RealMoneyState.MainPage:
                Close();
                break;
        }
    }

    /// <summary>
    /// Buys whatever firstItem FillRandomMainPageEntries chose, not only a rookie pack. It reports
    /// the item to Statistics and, when MM.useTalkingdata allows, to TalkingData under localized
    /// event keys.
    /// </summary>
    public void RookieButton()
    {
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, Statistics.Event_SubID_Shop_FirstTS, firstItem.ToString());
        StartPurchase(firstItem);
        if (MM.useTalkingdata())
        {
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            tmpDic.Add(TextManager.GetText("STATISTICS_TS"), firstItem.ToString());
            TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_CLICK_FIRST_TS"), tmpDic);
        }
    }
    /// <summary>
    /// Buys secondItem, which FillRandomMainPageEntries sets to ValuePack, and reports it the same
    /// way as RookieButton but under the second-slot keys.
    /// </summary>
    public void SpecialistButton()
    {
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, Statistics.Event_SubID_Shop_SecondTS, secondItem.ToString());
        StartPurchase(secondItem);
        if (MM.useTalkingdata())
        {
            Dictionary<string, object> tmpDic = new Dictionary<string, object>();
            tmpDic.Add(TextManager.GetText("STATISTICS_TS"), secondItem.ToString());
            TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_CLICK_SECOND_TS"), tmpDic);
        }
    }
}
