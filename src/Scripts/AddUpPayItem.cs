/*
 * Shows one tier of a cumulative-recharge reward list and lets the player claim it. Each instance
 * takes its tier from the number in its grandparent's "ItemContainer" name and maps it to a
 * threshold key in RechargeRewards. It then compares that threshold with the "All_top_up"
 * PlayerPrefs total. Awake picks the tier, finds the card's child objects and lays out the reward
 * icons. The first Update then calls RefreshBtns to pick which button is shown. Click_Get grants
 * the rewards, writes an "addUpPay_<threshold>" key, refreshes the buttons, scrolls the list
 * through AddUpPay and saves; RefreshBtns reads that key to show the claimed state.
 */
using UnityEngine;
using System.Collections.Generic;
public class AddUpPayItem : MonoBehaviour
{
    /// <summary>
    /// Reward bundle for one tier. A count of 0 means that reward is not given: Click_Get adds no
    /// text or popup icon for it, and IsExist hides its icon. ItemName.None means the tier has no
    /// uniform.
    /// </summary>
    public class ParametDara
    {
        public int CpLogoCount;
        public int MedalsCount;
        public int GrenadeCount;
        public int BazookaCount;
        public int AirStrikeCount;
        public ItemBase.ItemName Uniform;

        public ParametDara(int Cp, int Medals, int Grenade, int Bazooka, int AirStrike, ItemBase.ItemName uniform)
        {
            CpLogoCount = Cp;    //在该档位下 金币数值
            MedalsCount = Medals; //在该档位下 奖牌数值
            GrenadeCount = Grenade;  //在该档位下 手雷数值
            BazookaCount = Bazooka;  //在该档位下 火箭炮数值
            AirStrikeCount = AirStrike;  //在该档位下 空袭数值
            Uniform = uniform;  //在该档位下 达标服装
        }
    }
    /// <summary>
    /// Keys are thresholds compared against the "All_top_up" total. Click_Get and
    /// RefreshIcon_Rewards index this with addUpPayValue, so it must hold one of these keys or the
    /// lookup throws. For example, key 15 grants 20000 coins, 60 medals, 5 each of grenade, bazooka
    /// and air strike, and Uniform02.
    /// </summary>
    public Dictionary<int, ParametDara> RechargeRewards = new Dictionary<int, ParametDara>()
    {
        {6,new ParametDara( 5000, 20, 0, 0, 0, ItemBase.ItemName.None)}, //充值6元奖励
        {8,new ParametDara(10000, 40, 0, 0, 0, ItemBase.ItemName.None)}, //充值8元奖励
        {15,new ParametDara(20000, 60, 5, 5, 5, ItemBase.ItemName.Uniform02)}, //充值15元奖励
        {20,new ParametDara(30000, 80, 10, 10, 10, ItemBase.ItemName.Uniform14)}, //充值20元奖励
        {28,new ParametDara(40000, 100, 15, 15, 15, ItemBase.ItemName.Uniform05)}, //充值28元奖励
        {35,new ParametDara(50000, 120, 20, 20, 20, ItemBase.ItemName.Uniform16)}, //充值35元奖励
        {50,new ParametDara(80000, 150, 30, 30, 30, ItemBase.ItemName.Uniform07)}, //充值50元奖励
        {100,new ParametDara(200000, 200, 40, 40, 40, ItemBase.ItemName.None)}, //充值100元奖励
        {200,new ParametDara(400000, 300, 80, 80, 80, ItemBase.ItemName.None)}, //充值200元奖励
        {300,new ParametDara(800000, 400, 100, 100, 100, ItemBase.ItemName.Uniform17)} //充值300元奖励
    };
    /// <summary>
    /// Awake replaces this with the key whose position matches the container number. 10 itself is
    /// not a key, so a container number with no matching entry leaves a value that the dictionary
    /// lookups reject.
    /// </summary>
    public int addUpPayValue = 10;

    /// <summary>
    /// Found under the parent in Awake. The three Btn_ objects are shown and hidden by scale in
    /// RefreshBtns, not by activation. Text_RealPrice is also the template that IsExist clones for
    /// count labels.
    /// </summary>
    Transform Btn_HaveReceiveIcon, Btn_PayIcon, Btn_ReceiveIcon, Text_RealPrice;
    /// <summary>
    /// Awake fills slots 0–4 in the same order as the indexes IsExist receives, and slot 5 with the
    /// currentRealPrice label.
    /// </summary>
    public Transform[] Icon_Rewards = new Transform[7];
    public Transform Icon_CpLogoButton, Icon_MedalsButton, Icon_GrenadeButton, Icon_BazookaButton, Icon_AirStrikeButton;

    /// <summary>
    /// Only the total is checked here. Whether the tier was already claimed is reflected by
    /// RefreshBtns, which hides the receive button once the "addUpPay_" key exists. When the total
    /// is short, this falls through to opening the shop, like Click_GoPay.
    /// </summary>
    public void Click_Get()
    {
        if (PlayerPrefs.GetInt("All_top_up", 0) >= addUpPayValue)
        {
            Debug.Log(" 领取奖励 ");
            string strKey = "addUpPay_" + addUpPayValue;
            // RefreshBtns only tests HasKey on this entry, so the stored time serves as a presence
            // marker for "claimed".
            PlayerPrefs.SetString(strKey, System.DateTime.Now.ToString());
            ParametDara NewData = RechargeRewards[addUpPayValue];

            // Coins and medals are each added to both the spendable and the permanent tallies.
            CommandPoints.AddCommandPoints(NewData.CpLogoCount);
            CommandPoints.AddPermanentCommandPoints(NewData.CpLogoCount);

            DogTags.AddDogTags(NewData.MedalsCount);
            DogTags.AddPermanentDogTags(NewData.MedalsCount);

            PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, NewData.GrenadeCount);
            PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, NewData.BazookaCount);
            PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, NewData.AirStrikeCount);
            // Granting through BuyItem makes the uniform count as bought in ShopInventory.
            if (NewData.Uniform != ItemBase.ItemName.None) ShopInventory.BuyItem(NewData.Uniform);

            // Filled in step with strText: each reward that is granted adds one label and one
            // matching popup icon.
            List<PopupManager.PopImage> pimg = new List<PopupManager.PopImage>(); //提醒图片

            string strText = string.Format(TextManager.GetText("PurchaseSuccess"), TextManager.GetText("REAL_MONEY_GIFT"));
            strText = string.Empty;
            // Each positive count appends a label followed by "、". For tier 6 this builds "金币
            // X5000、奖牌 X20、" with CpIcon and MedalIcon.
            if (NewData.CpLogoCount > 0) { strText += "金币 X" + NewData.CpLogoCount + "、"; pimg.Add(PopupManager.PopImage.CpIcon); }
            if (NewData.MedalsCount > 0) { strText += "奖牌 X" + NewData.MedalsCount + "、"; pimg.Add(PopupManager.PopImage.MedalIcon); }
            if (NewData.GrenadeCount > 0) { strText += "手榴弹 X" + NewData.GrenadeCount + "、"; pimg.Add(PopupManager.PopImage.GrenadeIcon); }
            if (NewData.BazookaCount > 0) { strText += "火箭筒 X" + NewData.BazookaCount + "、"; pimg.Add(PopupManager.PopImage.BazookaIcon); }
            if (NewData.AirStrikeCount > 0) { strText += "空中支援 X" + NewData.AirStrikeCount + "、"; pimg.Add(PopupManager.PopImage.AirstrikeIcon); }
            

            if (NewData.Uniform != ItemBase.ItemName.None)
            {
                // Only uniforms named in a case add text and an icon; Uniform17 also resets
                // NewYearIconManager when its instance exists.
                switch (NewData.Uniform)
                {
                    case ItemBase.ItemName.Uniform15:
                        break;
                    case ItemBase.ItemName.Uniform02:
                        strText += "樱花皮肤、";
                        pimg.Add(PopupManager.PopImage.Uniform02);
                        break;
                    case ItemBase.ItemName.Uniform05:
                        strText += "米国队长皮肤、";
                        pimg.Add(PopupManager.PopImage.Uniform05);
                        break;
                    case ItemBase.ItemName.Uniform07:
                        strText += "龙的传人皮肤、";
                        pimg.Add(PopupManager.PopImage.Uniform07);
                        break;
                    case ItemBase.ItemName.Uniform14:
                        strText += "老兵皮肤、";
                        pimg.Add(PopupManager.PopImage.Uniform14);
                        break;
                    case ItemBase.ItemName.Uniform16:
                        strText += "反恐战斗服皮肤、";
                        pimg.Add(PopupManager.PopImage.Uniform16);
                        break;
                    case ItemBase.ItemName.Uniform17:
                        strText += "狮王皮肤、";
                        pimg.Add(PopupManager.PopImage.Uniform17);

                        //20150108 新年活动特殊更换图标
                        if (NewYearIconManager.Instance != null)
                        {
                            NewYearIconManager.reset();
                        }
                        break;
                }
            }
            // Drops the trailing "、" left by the last appended item, turning "金币 X5000、奖牌 X20、"
            // into "金币 X5000、奖牌 X20".
            strText = strText.Remove(strText.Length - 1);

            PopupManager.CreatePopup(pimg, strText, true);

            //20141231 TalkingData:累计充值奖励
            if (MM.useTalkingdata())
            {
                // Only the medal count is reported, and only when MM.useTalkingdata() returns
                // true.
                TDGAVirtualCurrency.OnReward(NewData.MedalsCount, "累计充值奖励");
            }
            // Order matters. Refreshing first switches this card to the claimed button, then the
            // AddUpPay component on the root scrolls the list using this card's container name,
            // and Save persists the new key and rewards.
            RefreshBtns();
            transform.root.GetComponent<AddUpPay>().MoveScrollList(transform.parent.parent.name);
            SaveSystem.Save();
        }
        else
        {
            Debug.Log(" 果断充值 ");
            // The shop is opened only when an object named "TopBar" exists; otherwise nothing
            // happens beyond the log.
            GameObject topBar = GameObject.Find("TopBar");
            if (topBar != null)
            {
                topBar.GetComponent<TopBarLogic>().ShopButton();
            }
        }
    }

    public void Click_GoPay()
    {
        Debug.Log(" 果断充值 ");
        GameObject topBar = GameObject.Find("TopBar");
        if (topBar != null)
        {
            topBar.GetComponent<TopBarLogic>().ShopButton();
        }
    }
    void Awake()
    {
        // The grandparent is expected to be named "ItemContainer" plus a number, e.g.
        // "ItemContainer3" gives 3. Any other suffix makes int.Parse throw.
        int Today = int.Parse(transform.parent.parent.name.Replace("ItemContainer", string.Empty));
        int Today2 = 1;
        // Today2 counts entries from 1 in enumeration order. The entry at position Today supplies
        // the threshold, so Today 3 selects the third entry enumerated; in the listing order above
        // that is 15.
        foreach (KeyValuePair<int, ParametDara> XXXD in RechargeRewards)
        {
            if (Today == Today2) addUpPayValue = XXXD.Key;
            Today2 += 1;
        }
        Btn_HaveReceiveIcon = transform.parent.FindChild("Btn_HaveReceiveIcon");
        Btn_PayIcon = transform.parent.FindChild("Btn_PayIcon");
        Btn_ReceiveIcon = transform.parent.FindChild("Btn_ReceiveIcon");
        Text_RealPrice = transform.parent.FindChild("RealPrice");
        // Temporary label; RefreshBtns rewrites it with the progress text on the first Update.
        Text_RealPrice.GetComponent<SpriteText>().Text = addUpPayValue.ToString() + " 元";
        // Each chained assignment fills both the array slot used by IsExist and the named field.
        Icon_Rewards[0] = Icon_CpLogoButton = transform.parent.FindChild("IconsProps/CpLogoButton");
        Icon_Rewards[1] = Icon_MedalsButton = transform.parent.FindChild("IconsProps/MedalsButton");
        Icon_Rewards[2] = Icon_GrenadeButton = transform.parent.FindChild("IconsProps/GrenadeButton");
        Icon_Rewards[3] = Icon_BazookaButton = transform.parent.FindChild("IconsProps/BazookaButton");
        Icon_Rewards[4] = Icon_AirStrikeButton = transform.parent.FindChild("IconsProps/AirStrikeButton");
        Icon_Rewards[5] = transform.parent.FindChild("currentRealPrice");
        // Mathf.Clamp(0, 0, addUpPayValue) evaluates to 0 for any positive threshold, so this
        // label reads "0 元".
        Icon_Rewards[5].GetComponent<SpriteText>().Text = Mathf.Clamp(0, 0, addUpPayValue).ToString() + " 元";
        // Runs after the icons are found, because IsExist reads Icon_Rewards and clones
        // Text_RealPrice.
        RefreshIcon_Rewards();
    }

    /// <summary>
    /// Makes RefreshBtns run once, on the first frame after Awake has located the buttons and the
    /// price label.
    /// </summary>
    bool init = false;
    void Update()
    {
        if (!init)
        {
            init = true;
            RefreshBtns();
        }
    }

    /// <summary>
    /// Display scale for the three state buttons; a button is hidden by scaling it to zero.
    /// </summary>
    Vector3 BtnOriginalSize = Vector3.one * .37f;
    Vector3 IconOriginalSize = Vector3.one;

    /// <summary>
    /// Shows or hides the five counted reward icons for this tier. A uniform reward gets no icon
    /// handling here.
    /// </summary>
    void RefreshIcon_Rewards()
    {
        ParametDara NewData = RechargeRewards[addUpPayValue];
        IsExist(NewData.CpLogoCount, 0);
        IsExist(NewData.MedalsCount, 1);
        IsExist(NewData.GrenadeCount, 2);
        IsExist(NewData.BazookaCount, 3);
        IsExist(NewData.AirStrikeCount, 4);

        if (NewData.Uniform != ItemBase.ItemName.None)
        {
        }
    }

    /// <summary>
    /// For a positive value, restores the icon's scale and adds a clone of the price label 5 units
    /// below it at 0.75 scale, showing the count. The clone is named "IconTextCount&lt;index&gt;".
    /// A value of 0 or less collapses the icon to zero scale. Returns whether the icon is shown.
    /// </summary>
    private bool IsExist(int value, int index)
    {
        if (value > 0)
        {
            Icon_Rewards[index].localScale = IconOriginalSize;
            GameObject newPrice = (GameObject)Instantiate(Text_RealPrice.gameObject);
            // Every label goes under the parent of slot 0, which is the IconsProps container that
            // all five icons share, so the icon's localPosition applies directly.
            newPrice.transform.parent = Icon_Rewards[0].parent;
            newPrice.transform.localPosition = Icon_Rewards[index].localPosition + new Vector3(0, -5, 0);
            newPrice.transform.localScale = new Vector3(.75f, .75f, .75f);
            newPrice.GetComponent<SpriteText>().Text = value.ToString();
            newPrice.name = "IconTextCount" + index;
        }
        else
            Icon_Rewards[index].localScale = Vector3.zero;
        return value > 0;
    }

    public void RefreshBtns()
    {
        // The total is stored as an int and read into a float, so comparing it with the int
        // threshold is exact for these amounts.
        float CurrentTotalCharge = PlayerPrefs.GetInt("All_top_up", 0);
        string color1 = "[#FF0000]";
        string color2 = "[#3CFF00]";
        string color3 = "[#F7F2E7]";
        // When the threshold is met, the whole text is green. Otherwise only the current total is
        // red and the rest is light. For a total of 12 and a threshold of 15 the text is
        // "[#FF0000]12 元[#F7F2E7] / 15 元".
        if (CurrentTotalCharge >= addUpPayValue)
            Text_RealPrice.GetComponent<SpriteText>().Text = color2 + CurrentTotalCharge + " 元 / " + addUpPayValue + " 元";
        else
            Text_RealPrice.GetComponent<SpriteText>().Text = color1 + CurrentTotalCharge + " 元" + color3 + " / " + addUpPayValue + " 元";
        // Exactly one of the three buttons is visible. Claimed takes priority over reached, and
        // reached takes priority over not reached.
        if (PlayerPrefs.HasKey("addUpPay_" + addUpPayValue))
        {
            Btn_HaveReceiveIcon.localScale = BtnOriginalSize;
            Btn_PayIcon.localScale = Vector3.zero;
            Btn_ReceiveIcon.localScale = Vector3.zero;
        }
        else if (CurrentTotalCharge >= addUpPayValue)
        {
            Btn_HaveReceiveIcon.localScale = Vector3.zero;
            Btn_PayIcon.localScale = Vector3.zero;
            Btn_ReceiveIcon.localScale = BtnOriginalSize;
        }
        else
        {
            Btn_HaveReceiveIcon.localScale = Vector3.zero;
            Btn_PayIcon.localScale = BtnOriginalSize;
            Btn_ReceiveIcon.localScale = Vector3.zero;
        }
    }
}
