/*
 * Runs a seven-day gift event whose state is static, shared by every instance and by
 * Sevendaybuyitem. AnalyTimeString sets the event window, and totalloginnum counts distinct
 * calendar days in PlayerPrefs under "totalloginednum". buyaward opens the gift for the current
 * day and may spawn the event dialog. Each day's state is a string in sevendaybuytag, persisted as
 * the '#'-joined "lingqutag" preference: "0" not yet open, "1" claimed, "2" open, "3" missed.
 * Awake loads these states and marks missed days; Sevendaybuyitem shows them and, on a claim,
 * calls a Prop* reward method and then LingQuButton.
 */
using UnityEngine;
using System;



public class Sevendaybuy:MonoBehaviour
{
    /// <summary>
    /// Both stay DateTime.MinValue until AnalyTimeString runs. Until then the window checks in
    /// LingQuButton and buyaward fail, and nothing happens.
    /// </summary>
    public static DateTime starttime;
    public static DateTime endtime;

    private DateTime dt1;
    private DateTime dt2;
    /// <summary>
    /// Indexed by day minus one. Awake replaces it with the split of the stored string; splitting
    /// the default seed yields eight entries, seven "0" and a trailing empty one.
    /// </summary>
    public static string[] sevendaybuytag = new string[8];

    /// <summary>
    /// Set in Start and read by the Prop* methods, which give larger rewards while it is true.
    /// </summary>
    public static bool isVIP = false;
    /// <summary>
    /// Set just before the shop is opened from this dialog.
    /// </summary>
    public static bool isseventfawardbtn = false;

    void Awake()
    {
        // On first run, seeds seven "0" states so the split below has an entry for each day.
        if (PlayerPrefs.GetString("lingqutag") == string.Empty)
        {
            PlayerPrefs.SetString("lingqutag", "0#0#0#0#0#0#0#");
        }

        sevendaybuytag = PlayerPrefs.GetString("lingqutag").Split('#');
        // Must follow the split, because it rewrites entries of sevendaybuytag.
        missfag();
        Debug.Log("lingqutag:" + PlayerPrefs.GetString("lingqutag"));
        Debug.Log("unity:buyactivitytime" + PlayerPrefs.GetString("buyactivitytime"));
    }
    void Start()
    {
        
        // VipEndDate is used as a tick count. The player counts as VIP while the current time is
        // not past the midnight that starts that date.
        DateTime dt = new DateTime(MenuProperties.VipEndDate);
        if (DateTime.Now <= dt.Date)
        {
            isVIP = true;
        }
        else
        {
            isVIP = false;
        }
        Debug.Log("登陆次数：" + PlayerPrefs.GetInt("totalloginednum"));
    }

    public void exit()
    {
        Destroy(gameObject);
    }


    //计算玩家累计登陆次数
    public static void totalloginnum()
    {
        // A missing last-login time is replaced by a fixed past timestamp, so the first call
        // always counts as a new day.
        if (PlayerPrefs.GetString("LastLogindata") == string.Empty)
        {
            PlayerPrefs.SetString("LastLogindata", "1999-01-01 00:00:00");
        }
        DateTime dt = DateTime.Parse(PlayerPrefs.GetString("LastLogindata"));

        Debug.Log("unity:buyactivitytime" + PlayerPrefs.GetString("buyactivitytime"));

        // Counting stops once the total passes 7: a stored 7 can still become 8 on a new day,
        // after which this check fails and the count stays at 8.
        if (PlayerPrefs.GetInt("totalloginednum", 0) <= 7)
        {
            // Only the calendar date matters, so several calls on one day add at most one. A later
            // stored date adds none.
            if (DateTime.Now.Date > dt.Date)
            {
                PlayerPrefs.SetString("LastLogindata", DateTime.Now.ToString());
                PlayerPrefs.SetInt("totalloginednum", PlayerPrefs.GetInt("totalloginednum", 0) + 1);

                Debug.Log("上次登陆时间：" + PlayerPrefs.GetString("LastLogindata"));
                Debug.Log("登陆次数：" + PlayerPrefs.GetInt("totalloginednum"));
            }
            else
            {
                Debug.Log("上次登陆时间：" + PlayerPrefs.GetString("LastLogindata"));
                Debug.Log("登陆次数：" + PlayerPrefs.GetInt("totalloginednum"));
            }
        }
    }

    void missfag()
    {
        // Marks each day before today that never opened as missed. Example: with a total of 3, i
        // runs over 1 and 2, so indices 0 and 1 become "3" if still "0", while today's index 2 is
        // left alone.
        for (int i = 1; i < Sevendaybuy.sevendaybuytag.Length; i++)
        {
            if (i < PlayerPrefs.GetInt("totalloginednum") && Sevendaybuy.sevendaybuytag[i - 1] == "0")
            {
                Sevendaybuy.saveEverytag(i - 1, "3");//错过
            }
        }
    }

    //领取按钮
    public static void LingQuButton(int day)
    {
        // Outside the event window nothing is marked, and the day keeps its current state.
        if (DateTime.Now > starttime && DateTime.Now < endtime)
        {
            Debug.Log("登陆天数<7:" + PlayerPrefs.GetInt("totalloginednum"));

            // day is 1-based and the tag array 0-based.
            saveEverytag(day-1,"1");//领取过的天数标记
        }

    }

    //解析活动时间
    public static void AnalyTimeString(string time)
    {
        Debug.Log("awaketime");
        // Fallback start#end pair, used when no window string is given.
        string timetep = "2016-05-11 00:00:00#2016-07-31 23:59:59";
        if (time == null || time == string.Empty) time = timetep;
        // Expects "start#end"; each half is parsed with DateTime.Parse in the current culture.
        string[] times = time.Split('#');
        if (times.Length == 0)
            return;
        Sevendaybuy.starttime = DateTime.Parse(times[0]);
        Sevendaybuy.endtime = DateTime.Parse(times[1]);
        Debug.Log("starttime:" + Sevendaybuy.starttime);
        Debug.Log("endtime:" + Sevendaybuy.endtime);
    }

    public static void saveEverytag(int day,string tag)
    {
        // Replaces one entry in memory, then rebuilds the whole stored string by appending '#'
        // after every entry. This matches the format Awake splits.
        sevendaybuytag[day] = tag;
        string tagtemp = string.Empty;
        for (int i = 0; i < sevendaybuytag.Length; i++)
        {
            tagtemp = tagtemp + sevendaybuytag[i] + '#';
        }
        PlayerPrefs.SetString("lingqutag", tagtemp);
        Debug.Log("领取标记:" + PlayerPrefs.GetString("lingqutag"));
    }

    //触发活动奖品
    public static void buyaward()
    {
        if (DateTime.Now > starttime && DateTime.Now < endtime)
        {
            Debug.Log("在七天活动时间内:" + DateTime.Now);
            Debug.Log("登陆次数：" + PlayerPrefs.GetInt("totalloginednum"));
            // Only the first seven counted days can open a gift, since the count stops at 8.
            if (PlayerPrefs.GetInt("totalloginednum") <= 7)
            {
                Debug.Log("登陆天数<7:" + PlayerPrefs.GetInt("totalloginednum"));

                // The day index is the login total minus one. Example: a total of 3 opens index 2,
                // the third card. A claimed day ("1") is left as is; any other state becomes "2".
                if (sevendaybuytag[PlayerPrefs.GetInt("totalloginednum", 1) - 1] != "1")
                {
                    saveEverytag(PlayerPrefs.GetInt("totalloginednum", 1) - 1,"2");//设置标记，开启领取

                    // The dialog is spawned only when the top bar is on the map screen and none of
                    // the listed overlays is open. Either way the open state is already stored and
                    // shows whenever the dialog's cards next start.
                    if (GameObject.FindGameObjectWithTag("TopBar") != null && GameObject.FindGameObjectWithTag("TopBar").GetComponent<TopBarLogic>().GetState() == TopBarLogic.TopBarState.MapScreen && GameObject.Find("RealMoneyMenuNew(Clone)") == null && GameObject.Find("LuckyGuess(Clone)") == null && GameObject.Find("BonusUnlockPrefabNew(Clone)") == null)
                    {

                        // Loaded from Resources by path; its Sevendaybuyitem cards read
                        // sevendaybuytag when they start.
                        GameObject.Instantiate(Resources.Load("EventDlg/Sevendaybuy"));
                    }

                }
                else
                {
                    Debug.Log("当天已经领取过了：" + PlayerPrefs.GetString("lingqutag"));
                }
            }
        }
    }

    public static void PropGift(int giftnum)
    {
        // Each of the three items gets giftnum, or twice that for VIP. Example: giftnum 20 gives
        // 20 of each, or 40 for VIP.
        if (isVIP)
        {
            PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, giftnum * 2);

            PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, giftnum * 2);

            PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, giftnum * 2);
        }
        else
        {
            PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, giftnum);

            PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, giftnum);

            PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, giftnum);
        }

        // The base success text is built from localised strings, and a fixed word is stripped from
        // it before the item lines are appended.
        string tempmsg = string.Format(TextManager.GetText("PurchaseSuccess"), TextManager.GetText("REAL_MONEY_GIFT"));
        tempmsg = tempmsg.Replace("奖牌", string.Empty);
        // Only 10, 20 and 30 add item lines; any other amount still grants items but shows only
        // the base text.
        switch (giftnum)
        {
            case 10:
                if (isVIP)
                {
                    tempmsg += "\nVIP翻倍\n火箭筒20枚\n手榴弹20个\n空中支援20个";
                }
                else
                {
                    tempmsg += "\n火箭筒10枚\n手榴弹10个\n空中支援10个";
                }
                break;
            case 20:
                if (isVIP)
                {
                    tempmsg += "\nVIP翻倍\n火箭筒40枚\n手榴弹40个\n空中支援40个";
                }
                else
                {
                    tempmsg += "\n火箭筒20枚\n手榴弹20个\n空中支援20个";
                }
                break;
            case 30:
                if (isVIP)
                {
                    tempmsg += "\nVIP翻倍\n火箭筒60枚\n手榴弹60个\n空中支援60个";
                }
                else
                {
                    tempmsg += "\n火箭筒30枚\n手榴弹30个\n空中支援30个";
                }
                break;
        }

        // The popup, squad item refresh and save all follow the grant, so the shown counts and
        // saved data include the reward.
        PopupFactory.CreateCustomPopup(TextManager.GetText("GETAWARD_TITLE"), tempmsg, null);
        if (SquadLogic.GetInstance() != null)
        {
            SquadLogic.GetInstance().UpdateItemAmount();
        }
        SaveSystem.Save();
    }

    public static void PropSkin(int day)
    {

        string tempmsg = string.Format(TextManager.GetText("PurchaseSuccess"), TextManager.GetText("REAL_MONEY_GIFT"));
        tempmsg = tempmsg.Replace("奖牌", string.Empty);
        // Day 4 gives Uniform08, with medals replacing it if already owned. VIP gets 200 medals if
        // owned, otherwise the uniform plus 100; non-VIP gets 100 medals if owned, otherwise the
        // uniform alone.
        if (day == 4)
        {
            if (isVIP)
            {
                if (ShopInventory.IsItemBought(ItemBase.ItemName.Uniform08))
                {
                    DogTags.AddDogTags(200);
                    tempmsg += "\nVIP双倍\n200奖牌";
                }
                else
                {
                    ShopInventory.BuyItem(ItemBase.ItemName.Uniform08);
                    DogTags.AddDogTags(100);
                    tempmsg += "\nVIP双倍\n城市迷彩服\n100奖牌";
                }
            }
            else//不是VIP
            {
                if (ShopInventory.IsItemBought(ItemBase.ItemName.Uniform08))
                {
                    DogTags.AddDogTags(100);
                    tempmsg += "\n您已拥有，给予等价奖牌\n100奖牌";
                }
                else
                {
                    ShopInventory.BuyItem(ItemBase.ItemName.Uniform08);
                    tempmsg += "\n城市迷彩服";
                }
            }
        }
        else if (day == 6)
        {
            // Day 6 follows the same pattern with Uniform06 and 600, 300 and 300 medals. Any other
            // day grants nothing but still shows the popup and saves.
            if (isVIP)
            {
                if (ShopInventory.IsItemBought(ItemBase.ItemName.Uniform06))
                {
                    DogTags.AddDogTags(600);
                    tempmsg += "\nVIP双倍\n600奖牌";
                }
                else
                {
                    ShopInventory.BuyItem(ItemBase.ItemName.Uniform06);
                    DogTags.AddDogTags(300);
                    tempmsg += "\nVIP双倍\n三角洲战斗服\n300奖牌";
                }
            }
            else//不是VIP
            {
                if (ShopInventory.IsItemBought(ItemBase.ItemName.Uniform06))
                {
                    DogTags.AddDogTags(300);
                    tempmsg += "\n您已拥有，给予等价奖牌\n300奖牌";
                }
                else
                {
                    ShopInventory.BuyItem(ItemBase.ItemName.Uniform06);
                    tempmsg += "\n三角洲战斗服";
                }
            }
        }

        PopupFactory.CreateCustomPopup(TextManager.GetText("GETAWARD_TITLE"), tempmsg, null);
        if (SquadLogic.GetInstance() != null)
        {
            SquadLogic.GetInstance().UpdateItemAmount();
        }
        SaveSystem.Save();
    }

    public static void PropSpecialForever(int day)
    {
        string tempmsg = string.Format(TextManager.GetText("PurchaseSuccess"), TextManager.GetText("REAL_MONEY_GIFT"));
        tempmsg = tempmsg.Replace("奖牌", string.Empty);
        // Day 2 gives a permanent medic unless it is already permanent, in which case medals
        // replace it. VIP gets 300 medals or the unit plus 150; non-VIP gets 150 medals or the
        // unit alone.
        if (day == 2)
        {
            if (isVIP)
            {
                if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].isForver)
                {
                    DogTags.AddDogTags(300);
                    tempmsg += "\nVIP双倍\n300奖牌";
                }
                else
                {
                    SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.medic);
                    DogTags.AddDogTags(150);
                    tempmsg += "\nVIP双倍\n永久医疗兵\n150奖牌";
                }
            }
            else//不是VIP
            {
                if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].isForver)
                {
                    DogTags.AddDogTags(150);
                    tempmsg += "\n您已拥有，给予等价奖牌\n150奖牌";
                }
                else
                {
                    SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.medic);
                    tempmsg += "\n永久医疗兵";
                }
            }
        }
        else if (day == 7)
        {
            // Day 7 works the same way for deltaForce, with 800, 400 and 400 medals; other days
            // grant nothing.
            if (isVIP)
            {
                if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.deltaForce].isForver)
                {
                    DogTags.AddDogTags(800);
                    tempmsg += "\nVIP双倍\n800奖牌";
                }
                else
                {
                    SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.deltaForce);
                    DogTags.AddDogTags(400);
                    tempmsg += "\nVIP双倍\n永久三角洲特种部队\n400奖牌";
                }
            }
            else//不是VIP
            {
                if (SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.deltaForce].isForver)
                {
                    DogTags.AddDogTags(400);
                    tempmsg += "\n您已拥有，给予等价奖牌\n400奖牌";
                }
                else
                {
                    SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.deltaForce);
                    tempmsg += "\n永久三角洲特种部队";
                }
            }
        }

        PopupFactory.CreateCustomPopup(TextManager.GetText("GETAWARD_TITLE"), tempmsg, null);
        if (SquadLogic.GetInstance() != null)
        {
            SquadLogic.GetInstance().UpdateItemAmount();
        }
        SaveSystem.Save();
    }

    public void OpenShopGift()
    {
        // Set first so the shop opens on the specials page in either scene.
        MenuProperties.realMoneyPageToShow = RealMoneyMenuNew.RealMoneyState.SpecialsPage;

        if (Application.loadedLevelName == GameSettings.mainMenuSceneName)
        {
            if (GameObject.Find("TopBar") != null)
            {
                // Destroy takes effect at the end of the frame, so the lines after it still run.
                Destroy(this.gameObject);
                isseventfawardbtn = true;
                GameObject.Find("TopBar").GetComponent<TopBarLogic>().ShopButton();
            }

        }
        else
        {
            // Outside the main menu scene, the in-game menu's real-money screen opens instead, if
            // the InGameButtons object exists.
            GameObject buttons = GameObject.FindGameObjectWithTag("InGameButtons");
            if (buttons != null)
            {
                buttons.transform.Find("InGameMenu").GetComponent<InGameMenuNew>().OpenRealMoney();
            }
        }
    }
}
