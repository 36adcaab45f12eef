/*
 * Wraps calls into the current Android activity through Unity's Java bridge and exposes static
 * helpers for purchases, event reporting, ads, server messages, device queries and several
 * dialogs. Each helper fetches the activity lazily the first time it runs on Android, by setting
 * the shared init flag and calling Init. On other platforms a helper returns a fixed default
 * instead of calling out. Purchase prices come from two index-aligned tables. Server requests go
 * through sendMessage, which first makes sure an MMSDK receiver exists for replies; in the editor
 * it fakes some replies instead.
 */
using UnityEngine;
using System;
public class MM : MonoBehaviour
{
    /// <summary>
    /// These IDs are const, so sendMessage can use them as switch labels. The static IDs further
    /// down are not const and can be reassigned at runtime.
    /// </summary>
    public const int MSG_ID_GetTopTenDay = 8;
    public const int MSG_ID_GetTopTenAll = 9;
    public const int MSG_ID_GetPlayerSelfRankDay = 10;
    public const int MSG_ID_GetPlayerSelfRankAll = 11;
    public const int MSG_ID_GetPlayer15DayRank = 12;
    public const int MSG_ID_SendPayMoneyToSever = 13;

    public const int MSG_ID_DailyRanking = 21;
    public const int MSG_ID_TotalRanking = 22;
    public const int MSG_ID_PlayerDailyRanking = 23;
    public const int MSG_ID_PlayerTotalRanking = 24;
    public const int MSG_ID_PlayerAyerRanking = 25;
    public const int MSG_ID_AllRankingData = 26;
    public const int MSG_ID_ZombieSubmitPoint = 27;
    public const int MSG_ID_ZombieUpdateName = 28;
    public const int MSG_ID_ZombieCheckAward = 29;

	public const int MSG_ID_FailCountToRecommend = 30;
    public const int MSG_ID_IsGetItemAtOnce = 31;
    public const int MSG_ID_GetAPPMD5KEY = 35;

    public const int MSG_ID_GetBonusModeData = 40;
    public const int MSG_ID_GoBonusModeGame = 41;
    public const int MSG_ID_ResetBonusModeCount = 42;
    public const int MSG_ID_OutputBonusModeGame = 43;
    public const int MSG_ID_ShowJinLiAds = 44;

	public static int MSG_ID_GetStartItemNum = 2;
	public static int MSG_ID_UpdateAllActivitis = 3;
	public static int MSG_ID_GetUniformTS = 4;
	public static int MSG_ID_GetEndTS = 5;
	public static int MSG_ID_IsShowEndTsRechargeBox = 6;
	public static int MSG_ID_IsShowReliveFeeTips = 7;
	
	/// <summary>
	/// Sent to the activity only for the one app id checked in Buy.
	/// </summary>
	public static int nPayType = 0;//点击付费方式
	public static int levelType = 0;//是否为大关卡

    /// <summary>
    /// Index-aligned with MMPayCodeRmb: the price for a name sits at the same index, so any new
    /// product must be added at the same position in both arrays.
    /// </summary>
    public static string[] chargeCodeName = {"cp1","cp2","cp3","cp4","cp5",//金币5组价格档位   
								"medal1","medal2","medal3","medal4","medal5",//勋章5组价格档位
								"rookie","value","sunlock","SuperVip","ZombieSunlock",//前期款、超值优惠、战役解锁、高级VIP卡、僵尸模式解锁
		                        "special","ReliveInGame",//特价优惠、游戏内原地复活
							    "ItemPack","SpecialistPack_Flamer","SpecialistPack_MachineGunner","Grenades_Sdk","Bazooka_Sdk","AirStrike_Sdk",
							    "LegendPackage",//礼包
							    "GuessAllBuy",
							    "UnlockBonusLevel",//解锁大固定关
							    "SupportPacks"//支援包
	};					
	/// <summary>
	/// Holds 27 values, one for each of the 27 names in chargeCodeName.
	/// </summary>
	private static int[] MMPayCodeRmb = { 		   
								600,1800,3000,6800,12800, 
								600,1800,3000,6800,12800,
								600,3000,3000,800,1000,
							    100,200,
							    3000,3000,2000,200,200,200,
							    6800,1500,1200,
							    1500
	};						
    
    /// <summary>
    /// Assigned only by Init on Android, so every caller checks the platform before it uses
    /// currActivity.
    /// </summary>
    private static AndroidJavaClass unityClass;
    private static AndroidJavaObject currActivity;

    private static string appid = string.Empty;

    public static string productType;

    /// <summary>
    /// Shared by all helpers; it is set before Init runs, so the activity is fetched once per run.
    /// </summary>
    private static bool init = false;
    /// <summary>
    /// Holds Time.time of the last toast shown on Android and drives the one-second throttle in
    /// showToast.
    /// </summary>
    private static float toastTime = 0;

    public static bool isshowAds=false;
    public static int ShowAdsNum=0;


    /// <summary>
    /// Gets the UnityPlayer class and stores its static currentActivity for all later calls.
    /// </summary>
    private static void Init()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    /// <summary>
    /// Remembers the product in productType and asks the activity to show payment with the price
    /// from getBuyRmb, naming MMSDK.paycode as the method to report back to. Outside Android and
    /// the editor nothing happens.
    /// </summary>
    public static void Buy(string productID, string tips, bool isMoneyShort)
    {
        Debug.Log("MM.Buy(" + productID + "," + tips + "," + isMoneyShort + ")    " + getAppid() + "——>" + nPayType);
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            // The money-short flag is cleared unless canStationary is true or the app id is one of
            // two specific values.
            if (!IAPagent.canStationary && !getAppid().Equals("9156") && !getAppid().Equals("9157"))
                isMoneyShort = false;
            productType = productID;
            // For this app id, nPayType is passed as an extra final argument; for all other ids
            // the same call is made without it.
            if (getAppid().Equals("9178"))
            {
                currActivity.Call<int>("showPaySDK", "MMSDK", "paycode", string.Empty, getBuyRmb(productID), productID, tips, isMoneyShort,nPayType);
            }else
            currActivity.Call<int>("showPaySDK", "MMSDK", "paycode", string.Empty,getBuyRmb(productID),productID,tips,isMoneyShort);
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            
        }
    }

    public static string getGamePackageName()
    {
        string name = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            name = currActivity.Call<string>("getGamePackageName");
        }
        return name;
    }

    public static bool getGameLargeBilling()
    {
        bool name = true;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            name = currActivity.Call<bool>("getLargePay", string.Empty);
        }
        return name;
    }

    public static string getAPKVersionName()
    {
        string vname = "1.0";
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            vname = currActivity.Call<string>("getVserionName", string.Empty);
        }
        return vname;
    }

    /// <summary>
    /// Searches the names linearly and returns the price at the matching index: "cp3" is index 2
    /// and gives 3000, "medal1" gives 600, and an unknown key gives 0.
    /// </summary>
    public static int getBuyRmb(string key)
    {
        for (int i = 0; i < chargeCodeName.Length; i++)
        {
            if (chargeCodeName[i].Equals(key))
            {
                return MMPayCodeRmb[i];
            }
        }
        return 0;
    }

    public static void onExitEvent()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            currActivity.Call<int>("onExitEvent", "exit");
        }
    }
    public static void onEvent(string eventId, string subevent, string param, string sucflag, string parames = "")
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            int I = currActivity.Call<int>("onEvent", eventId, subevent, param, sucflag, parames);
            Debug.Log(string.Format("{0}={1}", eventId, I));
        }
    }
    /// <summary>
    /// Toasts within one second of the last one are dropped: after a toast at 10.2 seconds, a call
    /// at 10.9 returns because 0.7 is less than 1.
    /// </summary>
    public static void showToast(string uid)
    {
        if (Time.time - toastTime < 1)
            return;
        Debug.Log("Toast <" + uid + ">");
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            int I = currActivity.Call<int>("pushToast", uid);
            // The timestamp is updated only after a real Android toast, so other platforms never
            // throttle.
            toastTime = Time.time;
        }
    }

    /// <summary>
    /// Every call asks the activity again; it returns an empty string off Android, so app id
    /// comparisons are false there.
    /// </summary>
    public static string getAppid()
    {
        string vname = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            vname = currActivity.Call<string>("getAppid", string.Empty);
        }
        return vname;
    }

    public static string getQianBaoID()
    {
        string vname = "1";
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            vname = currActivity.Call<string>("getUserId", string.Empty);
        }
        return vname;
    }

    public static int geIMSI()
    {
        int vname = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            vname = currActivity.Call<int>("getImsi", string.Empty);
        }
        return vname;
    }


    public static int ExitGame()
    {
        int vname = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            vname = currActivity.Call<int>("exitGame", string.Empty);
        }
        return vname;
    }

    public static void sendCode(string code)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            currActivity.Call("sendChangeCode", code);
        }
    }

    /// <summary>
    /// 360登陆
    /// </summary>
    /// <returns></returns>
    public static void DoSdkLogin_360()
    {

        Debug.Log("doSdkLogin_360");
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            int vname = currActivity.Call<int>("doSdkLogin_360", "MMSDK","LoginResult");
        }
    }

    public static bool useTalkingdata()
    {
        Debug.Log("useTalkingdata");
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            bool vname = currActivity.Call<bool>("useTalkingdata");
            return vname;
        }
        return false;
    }

	#region 广告

	public static string ShowJinliAds(int MsgID,string Msg)
	{
        Debug.Log("ShowJinliAds:"+MsgID+":"+Msg);
		if (Application.platform == RuntimePlatform.Android) {
			
			if (!init) {
				init = true;
				Init ();
			}
			// Creates the MMSDK receiver before the native call so that any reply sent by name has
			// a target.
			GameObject mmsdk = GameObject.Find("MMSDK");
			if (!mmsdk) {
				mmsdk=new GameObject("MMSDK");
				mmsdk.AddComponent<MMSDK>();
			}
			
			string result = currActivity.Call<string>("Jinli_ShowInterstitialAd",MsgID,Msg);
			return result;
		}
		return string.Empty;
	}

	public static string LoadInterstitialAd(int MsgID,string Msg)
	{
        Debug.Log("LoadInterstitialAd:"+MsgID+":"+Msg);
		if (Application.platform == RuntimePlatform.Android) {
			
			if (!init) {
				init = true;
				Init ();
			}
			GameObject mmsdk = GameObject.Find("MMSDK");
			if (!mmsdk) {
				mmsdk=new GameObject("MMSDK");
				mmsdk.AddComponent<MMSDK>();
			}
			
			string result = currActivity.Call<string>("Jinli_LoadInterstitialAd",MsgID,Msg);
			return result;
		}
		return string.Empty;
	}

    /// <summary>
    /// On Android this sends the ID and text to the activity and returns its string reply. In the
    /// editor it instead creates an AndroidToU3DMsg object and sends canned replies for a few IDs.
    /// </summary>
    public static string sendMessage(int MsgID,string Msg)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            GameObject mmsdk = GameObject.Find("MMSDK");
            if (!mmsdk)
            {
                mmsdk = new GameObject("MMSDK");
                mmsdk.AddComponent<MMSDK>();
            }

            string result = currActivity.Call<string>("sendMessageToSvr", MsgID, Msg);
            return result;
        }
        else if (Application.isEditor)
        {
            if (GameObject.Find("AndroidToU3DMsg") == null)
            {
                GameObject AndroidToU3DMsg = new GameObject("AndroidToU3DMsg");
                AndroidToU3DMsg.AddComponent<AndroidToU3DUIMsgCtrl>();
            }
            switch (MsgID)
            {
                case MM.MSG_ID_GetBonusModeData:
                    // Canned replies use the form "id:field|field|...", which is the format
                    // ReceiveServerData is given here.
                    GameObject.Find("AndroidToU3DMsg").SendMessage("ReceiveServerData", MM.MSG_ID_GetBonusModeData + ":2|-2|3|0|111|0|1000|0|500|0|开启时间 坦克急袭（周一、五） 水上突围（周二、四） 鹰击长空（周六、日）||20");
                    break;
                case MM.MSG_ID_ResetBonusModeCount:
                    GameObject.Find("AndroidToU3DMsg").SendMessage("ReceiveServerData", MM.MSG_ID_ResetBonusModeCount + ":" + 3 + "|" + 3 + "|" + MM.MSG_ID_GetPlayerSelfRankDay);
                    break;
                case MM.MSG_ID_GoBonusModeGame:
                    GameObject.Find("AndroidToU3DMsg").SendMessage("ReceiveServerData", MM.MSG_ID_GoBonusModeGame + ":" + 1 + "|" + 3);
                    break;
                case MM.MSG_ID_OutputBonusModeGame:
                    GameObject.Find("AndroidToU3DMsg").SendMessage("ReceiveServerData", MM.MSG_ID_OutputBonusModeGame + ":" + 0 + "|" + 1000 + "|" + 0 + "|" + 500 + "|" + 0);
                    break;
                case MM.MSG_ID_ZombieCheckAward:
                    // The fake award reply is "0|" followed by the caller's Msg.
                    GameObject.Find("AndroidToU3DMsg").SendMessage("onGetZombieCheckAward", 0 + "|" + Msg);
                    break;
                default:
                    break;
            }
        }

        // The editor path and other platforms return an empty string, so isGetItemAtOnce reads
        // them as false.
        return string.Empty;
    }
	#endregion

    /// <summary>
    /// The activity reports milliseconds since the Unix epoch; for example, 86,400,000 becomes one
    /// day after the epoch, converted to local time.
    /// </summary>
    public static DateTime getSystemDate()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            long systemDate = currActivity.Call<long>("getSystemDate");
            if (systemDate != 0)
            {
                DateTime basedTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                DateTime time = basedTime.AddMilliseconds(systemDate).ToLocalTime();
                return time;
            }
        }
        // A zero reply, or any platform other than Android, yields the epoch itself in UTC.
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }

    public static void OpenNetSet()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            currActivity.Call("OpenNetSet");
        }
    }

    /// <summary>
    /// Only the two top-ten IDs are forwarded; any other ID is only logged.
    /// </summary>
    public static void GetSeverRankDate(int MSG_ID)
    {
        Debug.Log(Time.time + "调用Android层代码**********************:" + MSG_ID);
        switch (MSG_ID)
        {
            case MSG_ID_GetTopTenDay:
                {
                    Debug.Log("调用Android层代码");
                    sendMessage(MSG_ID_GetTopTenDay, string.Empty);
                }
                break;
            case MSG_ID_GetTopTenAll:
                {
                    Debug.Log("调用Android层代码");
                    sendMessage(MSG_ID_GetTopTenAll, string.Empty);
                }
                break;
        }
    }

    public static void GetAppMD5KEY()
    {
        sendMessage(MSG_ID_GetAPPMD5KEY, string.Empty);
    }

    /// <summary>
    /// MSG_ID is only logged; the request always goes out as MSG_ID_SendPayMoneyToSever with rmb as
    /// its text.
    /// </summary>
    public static void SendDataToSever( int MSG_ID,string rmb)
    {
        Debug.Log("SendDataToSever_" + MSG_ID + "_" + rmb);
        sendMessage(MSG_ID_SendPayMoneyToSever, rmb);
    }
    #region 实名认证

    /// <summary>
    /// Returns -1 off Android; the error log line is written on every platform and every call, as
    /// in the two helpers below.
    /// </summary>
    public static int OpenName()
    {
        int data = -1;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            data = currActivity.Call<int>("RealName", string.Empty);
        }
        Debug.LogError("RealName");
        return data;
    }
    public static int OpenXieYi()
    {
        int data=-1;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            data = currActivity.Call<int>("Disclaimer", string.Empty);
        }
        Debug.LogError("Disclaimer");
        return data;
    }
    public static int OpenJianHu()
    {
        int data=-1;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            data = currActivity.Call<int>("Jiazhang", string.Empty);
        }
        Debug.LogError("Jiazhang");
        return data;
    }


    public static void SendDataToSever_Name(string name)
    {
        sendMessage(MSG_ID_ZombieUpdateName, name);
    }

    public static void SendDataToSever_Score(string score)
    {
        sendMessage(MSG_ID_ZombieSubmitPoint, score);
    }
    #endregion

    /// <summary>
    /// True only when the reply is exactly "1".
    /// </summary>
    public static bool isGetItemAtOnce()
    {
        return sendMessage(MSG_ID_IsGetItemAtOnce, string.Empty).Equals("1");
    }

    /// <summary>
    /// Defaults to "1" off Android, while ShowCommunity below defaults to 0.
    /// </summary>
    public static string OpenCommunity()
    {
        string data= "1";
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            data = currActivity.Call<string>("ShowCommunity", string.Empty);
        }
        return data;
    }

    public static int ShowCommunity()
    {
        int data = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            data = currActivity.Call<int>("GetCommunityState", string.Empty);
        }
        return data;
    }

    /// <summary>
    /// Defaults to true off Android, unlike useTalkingdata, which defaults to false.
    /// </summary>
    public static bool useUnityExit()
    {
        Debug.Log("useUnityExit");
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!init)
            {
                init = true;
                Init();
            }
            bool vname = currActivity.Call<bool>("GetExitState", string.Empty);
            return vname;
        }
        return true;
    }

    /// <summary>
    /// Compares the app id with a single value, so it is always false off Android, where the id is
    /// empty.
    /// </summary>
    public static bool IsQianBao()
    {
        return getAppid() == "9171";
    }

    /// <summary>
    /// True only when IsQianBao holds and the system date falls inside a fixed inclusive window;
    /// off Android getSystemDate returns the epoch, so the result is false.
    /// </summary>
    public static bool IsAllow()
    {
        if (IsQianBao() &&  getSystemDate()>=new DateTime(2015,05,11) && getSystemDate()<=new DateTime(2015,05,13,23,59,59))
        {
            return true;
        }
        return false;
    }
}
