/*
 * Runs a shop screen with three panels for buying medals, redeeming medals for gold, and buying
 * gifts. ShopItemButton children call back into StartPurchase, StartRedeem or StartGift. A gift
 * first fills a detail panel through SetGiftInfo, and BuySelectGift later buys the item stored in
 * itemToBuy. Choosing a pay type writes MM.nPayType and re-filters every child item button;
 * OnDestroy sets it back to 0. While a scene whose name contains "Level" is loaded, the game is
 * kept paused until the close animation finishes and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RealMoneyMenuNewWeChat : MonoBehaviour {
    /// <summary>
    /// Item whose medal price BuyMedalCall puts into its success message.
    /// </summary>
    private ItemBase.ItemName lastTriedPurchase;

    /// <summary>
    /// Tab radio buttons. ChangePanelState and StartRedeem give the active tab state 0 and the
    /// other two state 1.
    /// </summary>
    public UIRadioBtn BuyMedal;
    public UIRadioBtn GoldRedeem;
    public UIRadioBtn BuyGift;

    public UIRadioBtn SMS_Btn;
    public UIRadioBtn WeChat_Btn;
    public UIRadioBtn Mi_Btn;

    public Transform BuyMedalPanel;
    public Transform GoldRedeemPanel;
    public Transform BuyGiftPanel;

    public ShopItemButton[] medalItems;
    public ShopItemButton[] goldItems;
    public ShopItemButton[] giftItems;

    public GameObject PayTypeSelect;
    private int currectGift;

    /// <summary>
    /// Gift chosen in StartGift and bought by BuySelectGift; it stays None until a gift is opened.
    /// </summary>
    private ItemBase.ItemName itemToBuy = ItemBase.ItemName.None;

    /// <summary>
    /// Gift icon materials, read at GiftIndex - 1, so gift 1 uses element 0.
    /// </summary>
    public Material[] matGift;
    public GameObject GiftInfo;


    public Transform GiftInfo_Icon;
    public GameObject Special;
    public SpriteText Special_text;
    /// <summary>
    /// Reward labels for gift indexes 1 to 5, which SetGiftInfo copies into Rewards. The labels for
    /// gifts 2 and 3 are built from GameSettings amounts when the component is constructed.
    /// </summary>
    private string[] Rewards_Gift1 = { "火箭筒30枚", "空中支援30个", "手榴弹30个" };
    private string[] Rewards_Gift2 = { GameSettings.realMoneyRookieCP + "金币", GameSettings.realMoneyRookieMedals + "奖牌" };
    private string[] Rewards_Gift3 = { GameSettings.realMoneyValueCP + "金币", GameSettings.realMoneyValueMedals + "奖牌" };
    private string[] Rewards_Gift4 = { "30000金币", "200奖牌" };
    private string[] Rewards_Gift5 = { string.Empty, "永久火焰枪兵", string.Empty };

    public SpriteText giftName;
    public SpriteText giftPrice;

    /// <summary>
    /// Reward text slots. SetGiftInfo writes the first three, so this array needs at least three
    /// entries.
    /// </summary>
    public SpriteText[] Rewards;
    private ShopItemButton ItemScript;

    /// <summary>
    /// Shows only the medal panel without touching the radio buttons, hides the gift details, and
    /// tints both BlackPlane backdrops half-transparent white.
    /// </summary>
    private void Awake()
    {
       
        ChangePanelState(0, false);
        GiftInfo.SetActive(false);

        transform.FindChild("BlackPlane").renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        GiftInfo.transform.FindChild("BlackPlane").renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    }

    /// <summary>
    /// Pay type codes. The Select methods write the same values 1, 2 and 4 to MM.nPayType as plain
    /// ints.
    /// </summary>
    public enum PayType
    {
        PayType_None = 0,
        PayType_SMS = 1,
        PayType_WeChat = 2,
        PayType_Mi = 4
    }

    void Start()
    {
        // For this one app id, the SMS pay type is preselected and the shop is moved to x = -7.
        // For any other app id, the pay-type selector is hidden.
        if (MM.getAppid() == "9178")
        {
            if (SMS_Btn != null)
            {
                SMS_Btn.SetState(0);
                SelectSms();
            }
            transform.FindChild("ShopWeChat").transform.position = new Vector3(-7, 0, 0);
        }
        else if (PayTypeSelect != null)
        {
            PayTypeSelect.SetActive(false);
        }
    }

    /// <summary>
    /// Re-pauses a level scene every frame in which it has come unpaused. Escape starts the close
    /// animation.
    /// </summary>
    void Update()
    {
        if (Application.loadedLevelName.Contains("Level") && !PauseGame.IsPaused())
        {
            PauseGame.Pause();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShopClose();
        }
    }

    /// <summary>
    /// Fills the detail panel with the RMB price and yuan suffix, the matGift icon, the passed
    /// name, and up to three reward lines. Slot i shows label i while the gift's list has one and
    /// is hidden otherwise; gift 2 has two labels, so slots 0 and 1 show and slot 2 hides.
    /// GiftIndex must lie in 1..matGift.Length for the icon lookup.
    /// </summary>
    public void SetGiftInfo(ItemBase.ItemName item, string name, int GiftIndex)
    {
        giftPrice.Text = "" + ShopInventory.GetItem(item).GetPrice().RMBPrice + "元";
        GiftInfo_Icon.renderer.material = matGift[GiftIndex - 1];
        giftName.Text = name;
        int maxNumber = 3;
        switch (GiftIndex)
        {
            case 1:
                int rewardCount = Rewards_Gift1.Length;
                for (int i = 0; i < maxNumber; i++)
                {
                    if (i < rewardCount)
                    {
                        Rewards[i].Text = Rewards_Gift1[i];
                        Rewards[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        Rewards[i].gameObject.SetActive(false);
                    }
                }
                break;
            case 2:
                rewardCount = Rewards_Gift2.Length;
                for (int i = 0; i < maxNumber; i++)
                {
                    if (i < rewardCount)
                    {
                        Rewards[i].Text = Rewards_Gift2[i];
                        Rewards[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        Rewards[i].gameObject.SetActive(false);
                    }
                }
                break;
            case 3:
                rewardCount = Rewards_Gift3.Length;
                for (int i = 0; i < maxNumber; i++)
                {
                    if (i < rewardCount)
                    {
                        Rewards[i].Text = Rewards_Gift3[i];
                        Rewards[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        Rewards[i].gameObject.SetActive(false);
                    }
                }
                break;
            case 4:
                rewardCount = Rewards_Gift4.Length;
                for (int i = 0; i < maxNumber; i++)
                {
                    if (i < rewardCount)
                    {
                        Rewards[i].Text = Rewards_Gift4[i];
                        Rewards[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        Rewards[i].gameObject.SetActive(false);
                    }
                }
                break;
            case 5:
                rewardCount = Rewards_Gift5.Length;
                for (int i = 0; i < maxNumber; i++)
                {
                    if (i < rewardCount)
                    {
                        Rewards[i].Text = Rewards_Gift5[i];
                        Rewards[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        Rewards[i].gameObject.SetActive(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Activates the panel for 0 (medal), 1 (gold) or 2 (gift); any other value hides all three.
    /// Radio states change only when force is set, so the tab handlers below leave them alone.
    /// </summary>
    public void ChangePanelState(int panel, bool force = false)
    {
        if (force)
        {
            switch (panel)
            {
                case 0:
                    BuyMedal.SetState(0);
                    GoldRedeem.SetState(1);
                    BuyGift.SetState(1);
                    break;
                case 1:
                    BuyMedal.SetState(1);
                    GoldRedeem.SetState(0);
                    BuyGift.SetState(1);
                    break;
                case 2:
                    BuyMedal.SetState(1);
                    GoldRedeem.SetState(1);
                    BuyGift.SetState(0);
                    break;
            }
        }

        BuyMedalPanel.gameObject.SetActive(panel == 0);
        GoldRedeemPanel.gameObject.SetActive(panel == 1);
        BuyGiftPanel.gameObject.SetActive(panel == 2);
    }

    void MedalBuyTab()
    {
        ChangePanelState(0, false);
    }

    void CoinRedeemTab()
    {
        ChangePanelState(1, false);
    }

    void GiftTab()
    {
        ChangePanelState(2, false);
    }

    void Test()
    {
        Debug.LogError("Test");
    }

    public void StartPurchase(ItemBase.ItemName item)
    {
        IAPagent.StartPurchase(ShopInventory.GetItem(item).GetDLClink(), ShopInventory.getPayTips(item, true), false);
    }

    /// <summary>
    /// Unsubscribes from MMSDK.BuySDKEvent first, so each subscription handles one result. On OK it
    /// shows a popup with the medal price of lastTriedPurchase after 0.1 s.
    /// </summary>
    void BuyMedalCall(PopupResult res, string purchaseProduct)
    {
        MMSDK.BuySDKEvent -= BuyMedalCall;

        if (res == PopupResult.OK)
        {
            string info = string.Format(TextManager.GetText("PurchaseSuccess"), ShopInventory.GetItem(lastTriedPurchase).GetPrice().medalPrice);
            StartCoroutine(WaitCelebratePop(0.1f, info));
        }
    }

    IEnumerator WaitCelebratePop(float time, string info)
    {
        yield return new WaitForSeconds(time);
        PopupFactory.CreateCustomPopup(TextManager.GetText("REAL_MONEY_STORE"), info, null);
    }

    /// <summary>
    /// If the medal count covers medalPrice, it spends that price, adds cpPrice to both command
    /// point totals, shows a popup and saves. For example, 200 medals and a price of 150 leave 50.
    /// If the count falls short, a toast shows and the medal tab opens with its radio states
    /// forced.
    /// </summary>
    public void StartRedeem(ItemBase.ItemName item)
    {
        Debug.LogError(item + "  " + ShopInventory.GetItem(item).GetPrice().medalPrice);

        if (DogTags.GetDogTags() >= ShopInventory.GetItem(item).GetPrice().medalPrice)
        {
            DogTags.ReduceDogTags(ShopInventory.GetItem(item).GetPrice().medalPrice);
            CommandPoints.AddCommandPoints(ShopInventory.GetItem(item).GetPrice().cpPrice);
            CommandPoints.AddPermanentCommandPoints(ShopInventory.GetItem(item).GetPrice().cpPrice);
            ShopInventory.doRebuyItem(true);

            string info = string.Format(TextManager.GetText("REDEEMSuccess"), ShopInventory.GetItem(item).GetPrice().cpPrice);
            PopupFactory.CreateCustomPopup(TextManager.GetText("REAL_MONEY_STORE"), info, null);
            SaveSystem.Save();
        }
        else
        {
            MM.showToast("您的奖牌数量不足,请充值!");
            BuyMedal.SetState(0);
            GoldRedeem.SetState(1);
            BuyGift.SetState(1);
            ChangePanelState(0, true);
        }
    }

    public void CloseInfo()
    {
        GiftInfo.SetActive(false);
    }

    /// <summary>
    /// Does nothing when a PlayerPrefs key "Purchase_Gift" plus the index already exists. Otherwise
    /// it stores the item for BuySelectGift and shows the details.
    /// </summary>
    public void StartGift(ItemBase.ItemName item, string name, int index, ShopItemButton itemScript)
    {
        if (!PlayerPrefs.HasKey("Purchase_Gift" + index))
        {
            itemToBuy = item;
            ItemScript = itemScript;
            currectGift = index;
            SetGiftInfo(item, name, index);
            GiftInfo.SetActive(true);
        }
    }

    /// <summary>
    /// StartGift must run first so that itemToBuy holds the chosen gift.
    /// </summary>
    public void BuySelectGift()
    {
        GiftInfo.SetActive(false);
        IAPagent.StartPurchase(ShopInventory.GetItem(itemToBuy).GetDLClink(), ShopInventory.getPayTips(itemToBuy, true), false);
    }

    /// <summary>
    /// Slides ShopWeChat to local y = -260 over 0.5 s. Because the tween ignores time scale it
    /// still runs while paused, then it calls AnimationEnd on this object.
    /// </summary>
    private void ShopClose()
    {
        iTween.MoveTo(transform.FindChild("ShopWeChat").gameObject, iTween.Hash("position", new Vector3(0.0f, -260.0f, 0.0f), "time", 0.5f, "isLocal", true, "ignoretimescale", true, "oncomplete", "AnimationEnd", "oncompletetarget", this.gameObject));

    }

    /// <summary>
    /// Unpauses only in level scenes, matching the check in Update, then destroys the shop, which
    /// triggers OnDestroy.
    /// </summary>
    void AnimationEnd()
    {
        if (Application.loadedLevelName.Contains("Level"))
        {
            PauseGame.Unpause();
        }

        Destroy(gameObject);

    }

    /// <summary>
    /// Refreshes the in-game counters and sets the next real money page to the main page; it does
    /// not close this menu.
    /// </summary>
    public void Close()
    {
        UpdateCPandMedalsOfInGameMenus();
        MenuProperties.realMoneyPageToShow = RealMoneyMenuNew.RealMoneyState.MainPage;
    }

    /// <summary>
    /// Refreshes whichever of the two in-game menus sits under the object tagged InGameButtons,
    /// skipping any that are missing.
    /// </summary>
    void UpdateCPandMedalsOfInGameMenus()
    {
        GameObject inGameButtonsGO = GameObject.FindGameObjectWithTag("InGameButtons");
        if (inGameButtonsGO != null)
        {
            InGameMapMenu inGameMapMenuInstance = inGameButtonsGO.GetComponentInChildren<InGameMapMenu>();
            if (inGameMapMenuInstance != null)
            {
                inGameMapMenuInstance.UpdateCPamount();
                inGameMapMenuInstance.UpdateMedalamount();
            }

            InGameMenuNew inGameMenuNewInstance = inGameButtonsGO.GetComponentInChildren<InGameMenuNew>();
            if (inGameMenuNewInstance != null)
            {
                inGameMenuNewInstance.UpdateCPamount();
                inGameMenuNewInstance.UpdateMedalamount();
            }
        }
    }

    /// <summary>
    /// Each pay type selector re-filters the items, because whether items above 30 are shown
    /// depends on the pay type.
    /// </summary>
    public void SelectSms()
    {
        MM.nPayType = 1;
        UpdateShopItem();
    }

    public void SelectWeChat()
    {
        MM.nPayType = 2;
        UpdateShopItem();
    }


    public void SelectMi()
    {
        MM.nPayType = 4;
        UpdateShopItem();
    }

    /// <summary>
    /// Includes inactive buttons, so items hidden earlier can be shown again.
    /// </summary>
    public void UpdateShopItem()
    {
        ShopItemButton[] items = gameObject.GetComponentsInChildren<ShopItemButton>(true);
        int count = items.Length;
        bool islargeBilling = MM.getGameLargeBilling();
        for (int i = 0; i < count; i++)
        {
            items[i].UpdateState(islargeBilling);
        }
    }

    void OnDestroy()
    {
        MM.nPayType = 0;
    }
}
