/*
 * Takes string messages through one-argument handler methods, turns them into static game
 * settings, PlayerPrefs entries and inventory rewards, and relays ranking data to listeners
 * through the static event OnRecivedata together with an integer type code. Awake sets up the game
 * subsystems, loads saved data and, in the editor only, feeds sample strings to several handlers.
 * RechargeList subscribes to that event in Awake and leaves it in OnDestroy. It handles codes 8 to
 * 12 by parsing them into dictionaries and writing them into ten text slots. ranktext components
 * mark those slots with a 1-based position and a kind, which OrganizeAllRankText collects.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net.Sockets;
using System.Collections.Generic;


public class AndroidToU3DUIMsgCtrl : MonoBehaviour {

	/// <summary>
	/// Handlers receive the payload and an integer type code: 8 to 12 for the recharge rankings, 21
	/// to 29 for zombie rankings and the reward check, and whatever number ReceiveServerData parses
	/// from its prefix.
	/// </summary>
	public   delegate void SeverCallback (string data, int type);// 声明一个委托

	/// <summary>
	/// Static, so one subscriber list is shared by every instance. The forwarding handlers below
	/// invoke it directly, so at least one subscriber must be attached before they run; only
	/// ReceiveServerData checks it for null first.
	/// </summary>
	public static event SeverCallback OnRecivedata;	// 关联委托的事件（为了防止外界发情直接赋值，必须加上event关键字）
    public static int buySpeical = 0;
    /// <summary>
    /// Defaults to "true"; OnGetChannelTag puts it back to "true" whenever it gets null or an empty
    /// string.
    /// </summary>
    public static string ChannelTag = "true";
    /// <summary>
    /// Keyed by the first '*' field of each record parsed in OnGetAllActivityType; a repeated key
    /// overwrites the earlier entry, and no shown code removes entries.
    /// </summary>
    public static Dictionary<string, Activity> AllActivityType = new Dictionary<string, Activity>();
    /// <summary>
    /// Cached copy of the skin price string, kept in step with the PlayerPrefs key
    /// "ServerSkinPrice" by OnGetSkinPrice.
    /// </summary>
    public static string ServerSkinPrice = string.Empty;
	// Use this for initialization
	
	void Awake()
	{
		// Runs in Awake, so all of this finishes before any Start method, including this class's
		// own Start.
		PlayerUpgrades.LoadUpgrades();
		TextManager.LoadLanguage (LanguageDetect.getLanguageFileFromAutoDetect ());
		IAPagent.Init();
		NewButtonAgent.Init ();
		PlayerPurchasedStuff.Start ();

		// Video recording is switched off on devices that GameSettings reports as a low iPhone
		// generation.
		if (GameSettings.IsLowiPhoneGeneration()) {
			MenuProperties.videoRecording = false;
		}

		SaveSystem.Load();
		SaveSystem.LoadSoldiers();

		// SpecialData.instance is assigned before SpecialistBuy.InitSoldier runs on the next line.
		SpecialData.instance = LocalDataManager.readData<SpecialData>(null);
		SpecialistBuy.InitSoldier ();

		// First parse with null; OnGetEquipmentPrice later parses the stored PlayerPrefs string
		// again.
		EquipmentTopBuy.AnalyPriceString (null);

        // ************新武器金币武器修改，提前重置
        equipmenTopTry.ResetArmorCurrLevel();

        // An empty string makes OnGetSkinPrice fall back to the stored PlayerPrefs value, so
        // ServerSkinPrice starts from the last saved price.
        OnGetSkinPrice(string.Empty);

        // Editor-only sample payloads, so these handler paths run without any outside caller.
        if (Application.isEditor)
        {
            // Records are separated by '#' and fields by '|': id, end time, start time. The empty
            // records at both ends match no id.
            string str = "#73|2016-05-6 23:59:59|2016-02-25#";
            onGetAllActivityList(str);//测试排行榜

            OnGetZombieUnlockBullet("1|2|3|4");//测试僵尸商店

            // Anything other than exactly "true" sets GameSettings.useSdkBuy to false.
            OnUseSdkBuyItem("false"); //禁用SDK充值

            // Only the field after '|' is parsed, so the empty first field does not matter.
            OnControlDoubleRewards("|2016-06-28 20:40:20");
            // Records are separated by '$' and fields by '*', a key followed by seven values. The
            // trailing '$' leaves an empty record that is skipped, and the first record builds an
            // Activity whose seven fields are all empty strings.
            OnGetAllActivityType("78*******$89*a*d*http://www.baidu.com*b*h*l*k$76*1*2*3*4*5*6*7$");
        }

    }

    void Start()
	{
		// Keeps this object, and with it every handler, alive across scene loads.
		DontDestroyOnLoad (this.gameObject);
		// Parses whatever time string OnGetSeventBuyactivityTime last stored; the value is empty
		// if nothing was ever stored.
		Sevendaybuy.AnalyTimeString (PlayerPrefs.GetString ("buyactivitytime"));
        // An empty string resets ChannelTag to "true".
        OnGetChannelTag(string.Empty);

        // Passes an empty string straight to PlayerUpgrades.ParseSeverEquipmentPrice.
        OnGetAllEquipmentPrice(string.Empty);
        Sevendaybuy.totalloginnum ();//七日登陆检定
	}

	// Update is called once per frame
	void Update () {

    }

    /// <summary>
    /// Code 8: RechargeList parses this as the daily top-ten list.
    /// </summary>
    private void onGetTopTenDay(string data)
    { 
        Debug.Log("U3D已经得到数据：" + data);
        OnRecivedata(data, 8);
    }
    /// <summary>
    /// Code 9: RechargeList parses this as the all-time top-ten list.
    /// </summary>
    private void onGetTopTenAll(string data)
    {
        Debug.Log("U3D已经得到数据：" + data);
        OnRecivedata(data, 9);
    }
    /// <summary>
    /// Code 10: RechargeList parses this as the player's own daily entry.
    /// </summary>
    private void onGetSelfRankDay(string data)
    {
        Debug.Log("U3D已经得到数据：" + data);
        OnRecivedata(data, 10);
    }
    /// <summary>
    /// Code 11: RechargeList parses this as the player's own all-time entry.
    /// </summary>
    private void onGetSelfRankAll(string data)
    {
        Debug.Log("U3D已经得到数据：" + data);
        OnRecivedata(data, 11);
    }
    /// <summary>
    /// Code 12: RechargeList stores this through AnalySelf15DayRank.
    /// </summary>
    private void onGetSelf15Rank(string data)
    { 
        Debug.Log("U3D已经得到数据：" + data);
        OnRecivedata(data, 12);
    }
    /////////*************僵尸
    private void onGetDaily5Rank(string data)
    {//获取每日前5
        // Codes 21 to 28 are only forwarded. RechargeList has no case for them, so they reach its
        // default branch there.
        Debug.Log("U3D已经得到数据：" + data);
        OnRecivedata(data, 21);
    }
    private void onGetTotal5Rank(string data)
    {//获取总排行
        Debug.Log("U3D已经得到数据：" + data);
        OnRecivedata(data, 22);
    }
    private void onGetSelfDailyRank(string data)
    {//获取自己的每日排行
        Debug.Log("U3D已经得到数据：" + data);
        OnRecivedata(data, 23);
    }
    private void onGetSelfTotalRank(string data)
    {//获取自己的总排行
        Debug.Log("U3D已经得到数据：" + data);
        OnRecivedata(data, 24);
    }
    private void onGetSelfAyerRank(string data)
    {//获取昨日的姓名及积分
        Debug.Log("U3D已经得到数据：" + data);
        OnRecivedata(data, 25);
    }

    private void onGetAllZombieScoreRank(string data)
    {//获取所有得分的排行
        Debug.Log("U3D获取所有僵尸积分排行数据 &&&&&&&&&&&：" + data);
        OnRecivedata(data, 26);
    }
    private void onGetZombieSubmitPoint(string data)
    {//提交积分
        Debug.Log("U3D提交僵尸排行积分回调 &&&&&&&&&&&：" + data);
        OnRecivedata(data, 27);
    } 
    private void onGetZombieUpdateName(string data)
    {//提交昵称
        Debug.Log("U3D提交僵尸排行昵称回调 &&&&&&&&&&&：" + data);
        OnRecivedata(data, 28);
    }

    private void onGetAllActivityList(string list)
    {
        // Resets every flag to the state with no zombie ranking before the scan, so a list without
        // id "73" leaves ZombieRank false and ZombieRankActivitisAllHide true.
        GameSettings.ZombieRankActivitisEnd = true;
        GameSettings.ZombieRankActivitisAllHide = true;
        GameSettings.OnlineGift = true;//万圣节在线大礼
        GameSettings.RechargeList = false;//"充值排行";
        GameSettings.ZombieRank = false;//"僵尸排行";
        // Leading or trailing '#' produce empty records; their first field is "", which never
        // equals "73".
        string[] all = list.Split('#');
        for (int i = 0; i < all.Length; i++)
        {
            string[] SingleActivity = all[i].Split('|');
            // Only id "73" is used. Field 1 is the end time and field 2 the start time, so
            // "73|A|B" stores B verbatim as the start and A reformatted as yyyy-MM-dd as the end.
            if (SingleActivity[0].Equals("73"))
            {
                GameSettings.ZombieRank = true;
                GameSettings.ZombieRankActivitisAllHide = false;
                GameSettings.ZombieRankStartTime = SingleActivity[2];
                // DateTime.Parse throws FormatException if the end time cannot be parsed, which
                // stops the whole scan.
                GameSettings.ZombieRankEndTime = DateTime.Parse(SingleActivity[1]).ToString("yyyy-MM-dd");

                // The editor compares against the local clock; on device the date comes from
                // MM.getSystemDate.
                if (Application.isEditor)
                {
                    // A negative day difference means the end time is still ahead, so the ranking
                    // has not ended and the stored reward key is deleted.
                    if ((DateTime.Now - DateTime.Parse(SingleActivity[1])).TotalDays < 0)
                    {
                        GameSettings.ZombieRankActivitisEnd = false;
                        if (PlayerPrefs.HasKey("ZombieWeeklyRank_Reward"))//调试时
                        {
                            PlayerPrefs.DeleteKey("ZombieWeeklyRank_Reward");
                        }
                    }
                }
                else
                {
                    if ((MM.getSystemDate() - DateTime.Parse(SingleActivity[1])).TotalDays < 0)
                    {
                        GameSettings.ZombieRankActivitisEnd = false;
                        if (PlayerPrefs.HasKey("ZombieWeeklyRank_Reward"))//非调试时
                        {
                            PlayerPrefs.DeleteKey("ZombieWeeklyRank_Reward");
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The data is "status|rank", and status "0" is the success case; every other status only logs
    /// an error.
    /// </summary>
    private void onGetZombieCheckAward(string data)
    {//校验奖励
        Debug.Log("U3D校验日排行奖励 &&&&&&&&&&&：" + data);
        string[] strList = data.Split('|');
        if (strList[0].Equals("0") )
        { 
            Debug.LogError("1111111111111领奖成功" + strList[1]);
            OnRecivedata(data, 29);
           
            // int.Parse throws if the second field is missing or not an integer.
            int rank = int.Parse(strList[1]);//服务器排行

            int medals = 0;
            int grenade = 0;
            int bazooka = 0;
            int airstrike = 0;

            // Tiers: rank 1 gives 100 medals and 10 of each item; ranks 2 to 3 give 50 and 5;
            // ranks 4 to 10 give 30 and 3; ranks 11 to 100 give 10 and 1. Any other rank leaves
            // all four at zero. For example, rank 7 gives 30 medals and 3 of each item.
            if (rank == 1)
            {
                medals = 100;
                grenade = 10;
                bazooka = 10;
                airstrike = 10;
            }
            else if (rank > 1 && rank <= 3)
            {
                medals = 50;
                grenade = 5;
                bazooka = 5;
                airstrike = 5;
            }
            else if (rank > 3 && rank <= 10)
            {
                medals = 30;
                grenade = 3;
                bazooka = 3;
                airstrike = 3;
            }
            else if (rank > 10 && rank <= 100)
            {
                medals = 10;
                grenade = 1;
                bazooka = 1;
                airstrike = 1;
            } 
            // Builds the popup text from the localized purchase-success format, removes "奖牌" from
            // it, then appends one line per reward with its count. Zero counts are still listed.
            string alll = string.Format(TextManager.GetText("PurchaseSuccess"), TextManager.GetText("REAL_MONEY_GIFT"));
            alll = alll.Replace("奖牌", string.Empty);
            alll = alll + "\n奖牌 X" + medals;
            alll = alll + "\n手榴弹 X" + grenade;
            alll = alll + "\n火箭筒 X" + bazooka;
            alll = alll + "\n空中支援 X" + airstrike;
            PopupFactory.CreateCustomPopup("奖励", alll);

            // Only positive amounts are added, so ranks outside 1 to 100 add nothing even though
            // the popup is shown.
            if (medals > 0)
            {//添加奖牌
                DogTags.AddDogTags(medals);
            }
            if (grenade > 0 )
            {//添加手雷
                PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, grenade);
            }
            if (bazooka > 0)
            {//添加火箭筒
                PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, bazooka);
            }
            if (airstrike > 0 )
            {//添加空军
                PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, airstrike);
            } 
            // Saves right after the inventory changes so the rewards persist.
            SaveSystem.Save();
            // Sends rank and amounts as a '|' separated list of key=value pairs.
            Statistics.sendSuc(Statistics.Event_MainID_ZombieMatch_GetPrize, Statistics.Event_SubID_ZombieMatch_Daily, "Rank=" + rank + "|DogTags=" + medals + "|Grenade=" + grenade + "|Bazooka=" + bazooka + "|AirStrike=" + airstrike);
            // The TalkingData report is sent only when MM.useTalkingdata returns true. Its keys
            // are localized text; medals go in as an int and the rest as strings.
            if (MM.useTalkingdata())
            {
                TDGAVirtualCurrency.OnReward(medals, "僵尸排行榜奖励");
                var para = new Dictionary<string, object>();
                para.Add(TextManager.GetText("STATISTICS_ROLE_LEVEL"), "" + rank);
                para.Add(TextManager.GetText("MEDALS"), medals);
                para.Add(TextManager.GetText("GRENADE"), "" + grenade);
                para.Add(TextManager.GetText("BAZOOKA"), "" + bazooka);
                para.Add(TextManager.GetText("AIRSTRIKE"), "" + airstrike);
                TalkingDataGA.OnEvent("ZombieMatch_GetPrize_Daily", para);
            }
        }
        else
        { 
            Debug.LogError("服务器校验失败");
        }
    }


	private void Getappmdk5key(string data)
	{
		// Stored upper-cased under the key held in CreakPro.APPSelfMD5.
		PlayerPrefs.SetString (CreakPro.APPSelfMD5, data.ToUpper());
		Debug.Log ("XXXXXXX U3D已经得到MD5值并存储到本地：" + PlayerPrefs.GetString (CreakPro.APPSelfMD5));
	}

	private void setShowFuli(string data)
	{
		// "0" hides and "1" shows, each followed by a save; null or any other value changes
		// nothing and does not save.
		if (data != null) 
		{
			if (data.Equals("0"))
			{
				MenuProperties.bShowFuli = false;
				SaveSystem.Save();
			}
			else if (data.Equals("1"))
			{
				MenuProperties.bShowFuli = true;
				SaveSystem.Save();
			}
		}
	}

	private void setAutoPay(string money)
	{
		// "0" maps to 6, "1" to 18 and "2" to 30. Any other value keeps the previous amount, but
		// the save still runs.
		if (money.Equals ("0")) 
		{
			MenuProperties.AutoPayMoney = 6;
		}
		else if (money.Equals ("1"))
		{
			MenuProperties.AutoPayMoney = 18;
		}
		else if (money.Equals ("2"))
		{
			MenuProperties.AutoPayMoney = 30;
		}

		SaveSystem.Save ();
	}

	private void SetSpecialCharge(string charge)
	{
		SpecialistBuy.AnalyzeStr (charge);
	}
    //*************** 装备价格
    private void OnGetEquipmentPrice(string price)
    {
        // Every branch ends by parsing the stored "EquipmentPrice" string. The store is replaced
        // only when the new string differs and is longer than 10 characters. For example, a
        // 3-character string keeps the old value, while a new 20-character string is stored and
        // then parsed.
        if (price == null)
        {
            EquipmentTopBuy.AnalyPriceString(PlayerPrefs.GetString("EquipmentPrice"));
        }
        else
        {
            if (price == PlayerPrefs.GetString("EquipmentPrice"))
            {
                EquipmentTopBuy.AnalyPriceString(PlayerPrefs.GetString("EquipmentPrice"));
            }
            else
            {
                if (price.Length > 10)
                {
                    PlayerPrefs.SetString("EquipmentPrice", price);
                    EquipmentTopBuy.AnalyPriceString(PlayerPrefs.GetString("EquipmentPrice"));
                }
                else
                {
                    EquipmentTopBuy.AnalyPriceString(PlayerPrefs.GetString("EquipmentPrice"));
                }
            }
        }
    }
	//*************** 解析出收到的数据

	private void ReceiveServerData(string data)
	{
		//&& OnRecivedata 为真 说明数据不为空 关联事件不为空
		if(OnRecivedata != null && !string.IsNullOrEmpty(data))
		{
			Debug.Log ("newLevel:" + data);
			// The data is "type:payload". The integer before the first ':' becomes the type code
			// and only the text between the first and second ':' is forwarded, so "9:a&1#b&2"
			// fires OnRecivedata("a&1#b&2", 9). A non-integer prefix makes int.Parse throw.
			string[] dataList = data.Split(':');
			int srcType = int.Parse (dataList [0]);
			OnRecivedata(dataList [1], srcType);
		}
	}

    private void OnGetSeventBuyactivityTime(string time)
    {
        Debug.Log("unity:OnGetSeventBuyactivityTime" + time);
        // Same rule as OnGetEquipmentPrice, applied to the "buyactivitytime" key and
        // Sevendaybuy.AnalyTimeString.
        if (time == null)
        {
            Sevendaybuy.AnalyTimeString(PlayerPrefs.GetString("buyactivitytime"));
        }
        else
        {
            if (time == PlayerPrefs.GetString("buyactivitytime"))
            {
                Sevendaybuy.AnalyTimeString(PlayerPrefs.GetString("buyactivitytime"));
            }
            else
            {
                if (time.Length > 10)
                {
                    PlayerPrefs.SetString("buyactivitytime", time);
                    Sevendaybuy.AnalyTimeString(PlayerPrefs.GetString("buyactivitytime"));
                }
                else
                {
                    Sevendaybuy.AnalyTimeString(PlayerPrefs.GetString("buyactivitytime"));
                }
            }
        }
    } 

    private void OnGetChannelTag(string time)
    {
        // Null or empty resets the tag to "true"; any other string is taken as given.
        if (time == null || time == string.Empty)//第一次时。
        {
            ChannelTag = "true";
        }
        else
        {
            ChannelTag = time;
        }
    } 
   
    private void OnGetAllActivityType(string str)
    {
        // Records are separated by '$' and fields by '*'.
        string[] allactivity = str.Split('$');
        for (int i = 0; i < allactivity.Length; i++)
        {
            string[] singleactivity = allactivity[i].Split('*');
            // An empty key is skipped, which covers the empty record left by a trailing '$'.
            if (!string.IsNullOrEmpty(singleactivity[0]))
            {
                // A record with fewer than eight fields throws IndexOutOfRangeException here. It
                // is logged and skipped, and earlier records stay stored.
                try
                {
                    // Field 1 is the start, field 2 the end, and fields 3 to 7 are g1 to g5.
                    AllActivityType[singleactivity[0]] = new Activity(singleactivity[1], singleactivity[2], singleactivity[3], singleactivity[4], singleactivity[5], singleactivity[6], singleactivity[7]);
                }
                catch
                {
                    UnityEngine.Debug.LogError("活动信息解析错误 All:" + str + " > " + allactivity[i]);
                }
            }          
        }
        // Logs every stored entry, including ones kept from earlier calls, showing g1 to g4.
        foreach (KeyValuePair<string, Activity> ats in AllActivityType)
        {
            Debug.Log("AllActivityType:>" + ats.Key+":"+ats.Value.Getg1()+","+ats.Value.Getg2()+","+ats.Value.Getg3()+","+ats.Value.Getg4());
        } 
    }

    private void OnGetSkinPrice(string prices)
    {
        // A non-empty price updates both the cache and PlayerPrefs. Otherwise the cache is
        // reloaded from PlayerPrefs, and Unity's GetString returns an empty string when the key is
        // missing.
        if (!string.IsNullOrEmpty(prices))
        {
            ServerSkinPrice = prices;
            PlayerPrefs.SetString("ServerSkinPrice",prices);
        }
        else
        {
            ServerSkinPrice = PlayerPrefs.GetString("ServerSkinPrice");
        }
    }

    private void OnGetAllEquipmentPrice(string prices)
    {
        PlayerUpgrades.ParseSeverEquipmentPrice(prices);
    }

    private void OnGetZombieUnlockBullet(string data)
    {
        Debuger.LogError("  GetZombieUnlockBullet( "+ data + " )");
        // Only non-empty data overwrites "ZombieUnlockBulletData", so an empty message keeps the
        // last stored value.
        if (!string.IsNullOrEmpty(data))
        {
            PlayerPrefs.SetString("ZombieUnlockBulletData", data);
        }
    }

    private void OnUseSdkBuyItem(string data)
    {
        Debuger.LogError("  OnUseSdkBuyItem( " + data + ")");
        // Only the exact string "true" enables SDK buying; every other string disables it.
        if (data.Equals("true"))
        {
            GameSettings.useSdkBuy = true;
        }
        else 
        {
            GameSettings.useSdkBuy = false;
        }
    }

    private void OnControlGiftShow(string data)
    {
        Debuger.LogError("  OnControlGiftShow( " + data + ")");
        // Empty or null data leaves SpecialPresentManager.ControlShow unchanged.
        if (!string.IsNullOrEmpty(data))
        {
            SpecialPresentManager.ControlShow = data;
        }
    }

    private void OnControlDoubleRewards(string data)
    {
        UnityEngine.Debug.Log("  OnControlDoubleRewards( " + data + ")");
        // Any non-empty data sets the multiplier to 2. The end time must be the second '|' field,
        // and without a '|' the index throws.
        if (!string.IsNullOrEmpty(data))
        {
            string[] serverData = data.Split('|');
            GameSettings.DoubleRewardsSDK = 2;
            GameSettings.DoubleRewardEndTime = System.DateTime.Parse(serverData[1]);
        }
    }
}

/// <summary>
/// Holds the start date, end date and five strings g1 to g5 of one activity record. Fields are set
/// only by the constructor and read only through getters.
/// </summary>
public class Activity
{
    private string startDate;
    private string endDate;
    private string G1;
    private string G2;
    private string G3;
    private string G4;
    private string G5;

    /// <summary>
    /// The argument order matches fields 1 to 7 of a '*'-separated record in OnGetAllActivityType.
    /// </summary>
    public Activity(string startTime, string endTime, string g1, string g2, string g3, string g4,string g5)
    {
        startDate = startTime;
        endDate = endTime;
        G1 = g1;
        G2 = g2;
        G3 = g3;
        G4 = g4;
        G5 = g5;

    }

    public string Getg1() {
        return G1;
    }
    public string Getg2()
    {
        return G2;
    }
    public string Getg3()
    {
        return G3;
    }
    public string Getg4()
    {
        return G4;
    }
    public string Getg5()
    {
        return G5;
    }

    public string GetStartDate()
    {
        return startDate;
    }
    public string GetEndDate()
    {
        return endDate;
    }

}

/// <summary>
/// One ranking row. order is filled only for the player's own entries; top-list rows leave it null.
/// </summary>
public class Rankinfo
{
     public string order;
     public string ID;
     public string money; 
}
//*******************rank列表
public class RechargeList : MonoBehaviour {
    /// <summary>
    /// Keyed by 0-based position in the received list. Dictionary.Add throws on a key that already
    /// exists, so a list must be cleared before the same type is parsed again; DayRankBtn and
    /// AllRankBtn clear it before requesting.
    /// </summary>
    private Dictionary<int, Rankinfo> RankToptenDay = new Dictionary<int, Rankinfo>();
    private Dictionary<int, Rankinfo> RankToptenAll = new Dictionary<int, Rankinfo>();
    /// <summary>
    /// Ten name and amount slots, filled by OrganizeAllRankText from ranktext positions 1 to 10
    /// into indexes 0 to 9.
    /// </summary>
    private Transform[] IDs = new Transform[10];
    private Transform[] Moneys = new Transform[10];
     
    public Transform dayrankebtn;
    public Transform allranlbtn;
    public Transform EndActivebtn;

    private UIActionBtn dayrankebtnUI;
    private UIActionBtn allranlbtnUI;
    private Rankinfo SelfRankDay;
    private Rankinfo SelfRankAll;
    public Transform[] PlayerInfo;

    /// <summary>
    /// Set once the server date passes the cutoff in CheckActiveIsEnabel. After that, DayRankBtn
    /// and AllRankBtn do nothing.
    /// </summary>
    public bool IsNotActiveTime = false;

	// Use this for initialization
	void Awake () 
    {
        // Slots must be collected first, because ShowSeverDate_Clear at the end writes to all ten
        // of them.
        OrganizeAllRankText();
        // The subscription is made before the coroutine sends any request, so replies for codes 8
        // to 12 reach OnGetrankdata.
        AndroidToU3DUIMsgCtrl.OnRecivedata += this.OnGetrankdata;
        dayrankebtnUI =dayrankebtn.GetComponent<UIActionBtn>();
        allranlbtnUI = allranlbtn.GetComponent<UIActionBtn>();
        EndActivebtn.gameObject.SetActive(false);
        StartCoroutine(CheckActiveIsEnabel());
        ShowSeverDate_Clear();
	}

    void OnDestroy()
    {
        // Unsubscribes so the static event stops calling into a destroyed instance.
        AndroidToU3DUIMsgCtrl.OnRecivedata -= this.OnGetrankdata;
    }
	
	void Start () {
	
	}

    void Update()
    {
    }
    /// <summary>
    /// 检查活动是否到期 
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckActiveIsEnabel()
    {
        // Fixed cutoff; a server date later than this counts as the activity having ended.
        DateTime Severdate = new DateTime(2016, 2, 15); //这是一个时间段所以查看第二天才为正确
        // With no network reachability the coroutine does nothing, and the buttons keep their
        // prefab states.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            Debug.Log("服务器时间：" + MM.getSystemDate());
            Debug.Log("目标时间" + Severdate);
                for (int i = 0; i <= 2; i++)
                {
                    // After the cutoff: select the all-time tab, request codes 12, 9 and 11, show
                    // the end button and hide the daily tab. Otherwise select the daily tab and
                    // request 12, 8 and 10.
                    if (MM.getSystemDate() > Severdate)
                    {
                        IsNotActiveTime = true;
                        allranlbtnUI.SetControlState(UIButton.CONTROL_STATE.ACTIVE);//活动到期  自动打开总排行。
                        dayrankebtnUI.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                        MM.GetSeverRankDate(12);

                        MM.GetSeverRankDate(9);
                        MM.GetSeverRankDate(11);

                        EndActivebtn.gameObject.SetActive(true);
                        dayrankebtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        allranlbtnUI.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                        dayrankebtnUI.SetControlState(UIButton.CONTROL_STATE.ACTIVE);//默认还活动是打开日排行。  
                        MM.GetSeverRankDate(12);

                        MM.GetSeverRankDate(8);//重新获取日排行
                        MM.GetSeverRankDate(10);

                        EndActivebtn.gameObject.SetActive(false);
                        dayrankebtn.gameObject.SetActive(true);

                    }
                    yield break;
                }
                yield return new WaitForSeconds(1.5f);//休息1.5秒再继续   
            }
    }
    /// <summary>
    /// Codes 8 and 9 fill and show a top list, 10 and 11 fill and show the player's own row, and 12
    /// stores values for ChargeRankAward.
    /// </summary>
    private void OnGetrankdata(string data, int type)
    {
        Debug.Log("U3D事件传递数据成功:" + type + ":" + data);
        switch (type)
        {
            case 8://前十日
                AnalyRankDate(data, type);
                ShowSeverDateDay();
                break;
            case 9://前十总
                Debug.Log("接收前十排行");
                AnalyRankDate(data, type);
                ShowSeverDateAll();
                break;
            case 10://自己日
                AnalySelfRankdate(data, type);
                ShowPlayerRankInfo(10);
                break;
            case 11://自己总
                AnalySelfRankdate(data, type);
                ShowPlayerRankInfo(11);
                break;
            case 12://自己上15日
                AnalySelf15DayRank(data, type);
                break;
            default:
                Debug.Log("错误的通信信息ID");
                break;
        } 

    }

    private void AnalySelf15DayRank(string data, int type)
    {
        // Outside Android the received data is replaced by this fixed sample.
        string ss = "-1;1;1";  
        if (Application.platform == RuntimePlatform.Android) 
        {
            ss = data;
        }
        if (ss != null)
        {
            // Splits on ';' and stores each integer at the same index of
            // ChargeRankAward.getServerRank, so "-1;1;1" writes -1, 1 and 1 to indexes 0 to 2.
            string[] s = ss.Split(';');
            for (int i = 0; i < s.Length; i++)
            {
                ChargeRankAward.getServerRank[i] = int.Parse(s[i]);
                Debug.Log("ChargeRankAward:" + ChargeRankAward.getServerRank[i]);
            }
        }
    }
    private void  AnalySelfRankdate(string data, int type)
    {
        // Outside Android this fixed sample is parsed instead.
        string ssese = "11&大神&1000";
        if (Application.platform == RuntimePlatform.Android)
        {
            ssese = data;
        }
        if (ssese != null)
        {
            // The format is "order&name&amount", so the sample gives order "11". Fewer than three
            // fields throws.
            string[] serlist = ssese.Split('&');
            Rankinfo rankdate = new Rankinfo();
            rankdate.order = serlist[0];
            rankdate.ID = serlist[1];
            rankdate.money = serlist[2];
            // Code 10 replaces the daily entry and 11 the all-time entry; any other code builds
            // the row and discards it.
            if (type == 10)
            {
                SelfRankDay = rankdate;
            }
            else if(type==11)
            {
                SelfRankAll = rankdate;
            }
        }
    }
    /// <summary>
    /// 解析出单次排行信息
    /// </summary>
    /// <param name="data"></param>
    /// <param name="type"></param>
    private void AnalyRankDate(string data, int type)
    {
        // Outside Android this fixed sample is parsed instead.
        string ss = "大神&1000#小鸟&11135#二笔&2323#发撒大大大&555#达大厦&5656#创新创效&50#的无尽空间&50"; 
        if (Application.platform == RuntimePlatform.Android) 
        {
            ss = data;
        }
        if (ss != null)
        { 
            // Entries are separated by '#' and each one is "name&amount". Its position becomes the
            // dictionary key.
            string[] seserver = ss.Split('#'); 
            for (int i = 0; i < seserver.Length;i++ )
            {    
                string[] part = seserver[i].Split('&');
                Rankinfo rankdate = new Rankinfo();
                rankdate.ID = part[0];
                rankdate.money = part[1];
               
                if (type == 8)
                {
                    RankToptenDay.Add(i, rankdate);
                    Debug.LogError("RankToptenDay:" + RankToptenDay[i].ID);
                }
                else if (type == 9)
                {
                    RankToptenAll.Add(i, rankdate);
                    Debug.LogError("RankToptenAll:" + RankToptenAll[i].ID);
                } 
            }
        }
        else
        {
            Debug.Log("接收到的数据为空");
        }
    }

    private void OrganizeAllRankText()
    {
        // Collects every ranktext in the loaded scenes. Ones marked id go to IDs and ones marked
        // money go to Moneys, at index order - 1, so order must be between 1 and 10 or indexing
        // throws.
        ranktext[] ranktexts = GameObject.FindObjectsOfType<ranktext>();
        Debug.Log(ranktexts.Length);
        for (int i = 0; i < ranktexts.Length; i++)
        {
           if(ranktexts[i].transform.GetComponent<ranktext>().RankEnmu==rankinfo.id)
           {
               IDs[ranktexts[i].transform.GetComponent<ranktext>().order-1] = ranktexts[i].transform;
           }
           if(ranktexts[i].transform.GetComponent<ranktext>().RankEnmu==rankinfo.money)
           {
               Moneys[ranktexts[i].transform.GetComponent<ranktext>().order - 1] = ranktexts[i].transform;
           }
        }
    }

    /// <summary>
    /// Writes rows in key order and returns on the eleventh, so at most ten slots are filled.
    /// </summary>
    private void ShowSeverDateDay() 
    {
        for (int i = 0; i < RankToptenDay.Count; i++)
        {
            if (RankToptenDay[i] != null)
            {
                if (i >= 10)
                {
                    return;
                }
                IDs[i].transform.GetComponent<SpriteText>().Text = RankToptenDay[i].ID;
                Moneys[i].transform.GetComponent<SpriteText>().Text = RankToptenDay[i].money;
            }
        }
    }
    /// <summary>
    /// Code 10 shows the daily row and 11 the all-time row. With no row parsed yet, every
    /// PlayerInfo slot shows "--".
    /// </summary>
    private void ShowPlayerRankInfo(int type)
    {
        if (type == 10)
        {
            if (SelfRankDay == null)
            {
                foreach (Transform t in PlayerInfo)
                {
                    Debug.Log(t.name);
                    t.GetComponent<SpriteText>().Text = "--";
                }
                return;
            }
            PlayerInfo[0].GetComponent<SpriteText>().Text = SelfRankDay.order;
            // An order of "-1" replaces the rank text with the label 未入榜, while the name and
            // amount are still shown.
            if (SelfRankDay.order == "-1")
            {
                PlayerInfo[0].GetComponent<SpriteText>().Text = "未入榜";
            }
            PlayerInfo[1].GetComponent<SpriteText>().Text = SelfRankDay.ID;
            PlayerInfo[2].GetComponent<SpriteText>().Text = SelfRankDay.money;
        }
        else if (type == 11)
        {
            
            
            if (SelfRankAll == null)
            {
                foreach (Transform t in PlayerInfo)
                {
                    t.GetComponent<SpriteText>().Text = "--";
                }
                return;
            }
            PlayerInfo[0].GetComponent<SpriteText>().Text = SelfRankAll.order;
            if (SelfRankAll.order == "-1")
            {
                PlayerInfo[0].GetComponent<SpriteText>().Text = "未入榜";
            }
            PlayerInfo[1].GetComponent<SpriteText>().Text = SelfRankAll.ID;
            PlayerInfo[2].GetComponent<SpriteText>().Text = SelfRankAll.money;
        }
    }
    private void ShowSeverDateAll()
    {
        Debug.Log("显示前十总排行");
        Debug.Log("IDs:" + IDs.Length);
        Debug.Log("Moneys:" + Moneys.Length);
        // Same as ShowSeverDateDay, but for the all-time list.
        for (int i = 0; i < RankToptenAll.Count; i++)
        {
            if (RankToptenAll[i] != null)
            {
                if (i >= 10)
                {
                    return;
                }
                IDs[i].transform.GetComponent<SpriteText>().Text = RankToptenAll[i].ID;
                Moneys[i].transform.GetComponent<SpriteText>().Text = RankToptenAll[i].money;
            }
        }
    }

    /// <summary>
    /// Resets all ten slots to "null" and "0". Every IDs and Moneys entry must have been assigned,
    /// or this throws.
    /// </summary>
    private void ShowSeverDate_Clear()
    {
        Debug.Log("填空排行榜显示");
        for (int i = 0; i < IDs.Length; i++)
        {
            IDs[i].transform.GetComponent<SpriteText>().Text ="null";
            Moneys[i].transform.GetComponent<SpriteText>().Text = "0";
        }
    }

    public void ActiveDetail()
    {
        // Spawns the prefab at a fixed position with no rotation; nothing here keeps a reference
        // to it.
        GameObject.Instantiate(Resources.Load("RankList/ChargeRankRule", typeof(GameObject)),new Vector3(0,0,28.1f),Quaternion.identity);
    }

    public void activeAward()
    {
        GameObject.Instantiate(Resources.Load("RankList/ChargeRankList", typeof(GameObject)), new Vector3(0f, 0f, 30f), Quaternion.identity);
    }

    /// <summary>
    /// 点击日排行
    /// </summary>
    public void DayRankBtn()
    {
        // The tab is locked once the cutoff has passed.
        if (IsNotActiveTime==true)
        {
            return;
        }
        else
        {
            // Online: clears the old list and slots, switches the tab states, then asks for codes
            // 8 and 10. Offline: shows a two-button popup whose second button checks the network.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Debug.Log("按下日排行按钮");
                RankToptenDay.Clear();
                ShowSeverDate_Clear();
                allranlbtnUI.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                dayrankebtnUI.SetControlState(UIButton.CONTROL_STATE.ACTIVE);

                MM.GetSeverRankDate(8);//重新获取日排行
                MM.GetSeverRankDate(10);
            }
            else
            {
                PopupFactory.CreateTwoButton(PopupController.PopupImage.Nothing, TextManager.GetText("POPUP_CHECKNET_TITLE"), TextManager.GetText("POPUP_CHECKNET_BODY"), TextManager.GetText("NO"), TextManager.GetText("YES"), PopupController.ButtonActionType.Close, PopupController.ButtonActionType.CheckNet);
            }
        }
    }
    /// <summary>
    /// 按下总排行
    /// </summary>
    public void AllRankBtn()
    {
        if (IsNotActiveTime==true)
        {
            return;
        }
        else
        {
            // Same flow as DayRankBtn, but for the all-time list and codes 9 and 11.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Debug.Log("按下总排行按钮");
                RankToptenAll.Clear();
                ShowSeverDate_Clear();
                dayrankebtnUI.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                allranlbtnUI.SetControlState(UIButton.CONTROL_STATE.ACTIVE);

                MM.GetSeverRankDate(9);//重新获取总排行
                MM.GetSeverRankDate(11);
            }
            else
            {
                PopupFactory.CreateTwoButton(PopupController.PopupImage.Nothing, TextManager.GetText("POPUP_CHECKNET_TITLE"), TextManager.GetText("POPUP_CHECKNET_BODY"), TextManager.GetText("NO"), TextManager.GetText("YES"), PopupController.ButtonActionType.Close, PopupController.ButtonActionType.CheckNet);
            }
        }
    }
    /// <summary> 
    /// 前往参与
    /// </summary>
    public void Goshop()
    {
        Debug.Log("前往参与");
        // Calls ShopButton on the TopBarLogic of the object named "TopBar" when that object
        // exists.
        if (GameObject.Find("TopBar") != null)
        {
            GameObject.Find("TopBar").GetComponent<TopBarLogic>().ShopButton();
        }
    }
    /// <summary>
    /// 前往领奖
    /// </summary>
    public void GoGetAward()
    {
        Debug.Log("前往领奖");
        // Spawns the award prefab at a fixed depth with no rotation.
        GameObject.Instantiate(Resources.Load("RankList/ChargeRankGetAward", typeof(GameObject)), new Vector3(0, 0, 15f), Quaternion.identity);
    }
}
/// <summary>
/// Marks one text slot for RechargeList. order is its 1-based row, and RankEnmu chooses between the
/// name and amount columns; the default none makes OrganizeAllRankText ignore it.
/// </summary>
public class ranktext : MonoBehaviour
{
    public int order;
    public rankinfo RankEnmu = rankinfo.none;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
