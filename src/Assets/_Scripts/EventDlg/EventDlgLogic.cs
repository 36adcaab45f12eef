/*
 * Runs a daily sign-in dialog whose progress lives in PlayerPrefs: a claim count under the key
 * held by Loginednum, and the last claim time under the key held by Loginetime. Start restores the
 * per-day claimed marks. It then picks the claim or already-claimed buttons by comparing today's
 * local date with the stored one. A claim goes through LingQuButton to SevenDaysAward, which
 * grants a fixed reward for each of the first seven claims. From the eighth claim on, it starts
 * WaitForSeverTime, which reads the server time from MM; CheckSeverDate then grants the claim only
 * when the server and local dates agree.
 */
using System;
using System.Collections;
using UnityEngine;

public class EventDlgLogic : MonoBehaviour
{
    /// <summary>
    /// Claimed-day marks, indexed from 0. LogingTag and Start index up to 7, so at least eight
    /// entries are needed.
    /// </summary>
    public Transform[] Yilingqu;
	
    /// <summary>
    /// Reward amounts for the daily claims. FirstNum to FifthNum feed the first five cases of
    /// SevenDaysAward.
    /// </summary>
    [Header ("第一天 奖励数量")]
    public int FirstNum;
    public int SecondNum;
    public int ThirdNum;
    public int FourthNum;
    public int FifthNum;
    public int SixthNum;
    public int SeventhNum;
    public int SeventhPlusNum;
    /// <summary>
    /// In-memory copy of the stored claim count. SevenDaysAward reloads it from PlayerPrefs before
    /// use, and CheckSeverDate increments it as it stores the new value.
    /// </summary>
    public int LoginedCount;
    private int[] DailyLogintag = new int[8];
    public Transform LingquButtom, YiLingquButtom;//领取按钮，已领取按钮
    public Transform red;
    public Transform WaitLog;
    public Transform BaoXiang;
    /// <summary>
    /// These hold PlayerPrefs key names, not values: Loginednum names the stored claim count and
    /// Loginetime the stored last-claim time.
    /// </summary>
    private string Loginednum = "Loginednum";
    private string Loginetime = "Loginetime";

    /// <summary>
    /// DateTime(0) means no server time has been read. WaitForSeverTime resets to it before
    /// polling, and CheckSeverDate does nothing while it holds.
    /// </summary>
    private DateTime Severdate = new DateTime(0);
    public delegate void SeverCallback(string data,int type);

    bool isgetSevertime = false;
    /// <summary>
    /// Set by CheckSeverDate and cleared when offline. LingQuButton reads it after a claim from the
    /// eighth onward to choose which buttons to show.
    /// </summary>
    bool isallowsigned = false;

    public static event SeverCallback OnRecivedata; 

    void Start()
    {
        // Restores the claimed marks before the buttons are chosen, so the dialog opens showing
        // the saved progress.
        LogingTag();
        WaitLog.gameObject.SetActive(false);

        
        Debug.Log("获取服务器时间成功:" + MM.getSystemDate());
        Debug.Log("本地时间:" + DateTime.Now);

        // An empty stored time means no claim was ever made, so claiming is offered straight away.
        if ((PlayerPrefs.GetString(Loginetime) == string.Empty))
        {
            Debug.Log("初次安装");
            LingquButtom.gameObject.SetActive(true);
            YiLingquButtom.gameObject.SetActive(false);
            red.gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("Loginetime:" + PlayerPrefs.GetString(Loginetime));

            // Only dates are compared, so a claim made at any hour blocks further claims until the
            // next local midnight. A stored date later than today also counts as already claimed.
            if (DateTime.Now.Date <= DateTime.Parse(PlayerPrefs.GetString(Loginetime)).Date)
            {
                Debug.Log("已经签到过");
                LingquButtom.gameObject.SetActive(false);
                YiLingquButtom.gameObject.SetActive(true);
                red.gameObject.SetActive(false);
            }
            else
            {
                Debug.Log("新的一天，可以签到");
                LingquButtom.gameObject.SetActive(true);
                YiLingquButtom.gameObject.SetActive(false);
                red.gameObject.SetActive(true);

                // With eight or more stored claims, the eighth mark is hidden on a new day so that
                // slot reads as claimable again.
                if (PlayerPrefs.GetInt(Loginednum) >= 8)
                {
                    Yilingqu[7].transform.gameObject.SetActive(false);
                }

            }


        }

    }

    void Update()
    {

    }

    private void CloseButton()
    {
        Destroy(gameObject);
    }

    //显示已领取奖品的标记
    void LogingTag()
    {
        // Example: with a stored count of 3, marks 0, 1 and 2 are shown and 3 to 7 are hidden. Any
        // count of 8 or more shows all eight.
        for (int i = 0; i < 8; i++)
        {
            if (i < PlayerPrefs.GetInt(Loginednum))
            {
                Yilingqu[i].transform.gameObject.SetActive(true);
            }
            else
            {
                Yilingqu[i].transform.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// The time argument is not read; the only wait is the fixed 1.5 seconds below.
    /// </summary>
    IEnumerator WaitForSeverTime(float time)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Debug.Log("3秒开始");
            WaitLog.gameObject.SetActive(true);
            Severdate = new DateTime(0);
            int a = 0;
            // The three checks (a = 0, 1, 2) run back to back in one frame, because there is no
            // yield inside the loop. StartCoroutine runs a coroutine up to its first yield at
            // once, so an already known server time is handled before SevenDaysAward returns.
            while (a <= 2)
            {
                if (MM.getSystemDate() > new DateTime(0))
                {
                    Debug.Log("获取服务器时间成功:" + MM.getSystemDate());
                    Severdate = MM.getSystemDate();
                    WaitLog.gameObject.SetActive(false);
                    CheckSeverDate();
                    yield break;
                }
                a = a + 1;
            }
            // Reached only when no check found a server time. The busy indicator stays up for 1.5
            // seconds and is then hidden without granting anything.
            yield return new WaitForSeconds(1.5f);//提高防错率
            WaitLog.gameObject.SetActive(false);
        }
        else
        {
            // Offline, no claim is granted and the popup offers a network check; this runs
            // synchronously inside StartCoroutine.
            isallowsigned = false;
            PopupFactory.CreateTwoButton(PopupController.PopupImage.Nothing, TextManager.GetText("POPUP_CHECKNET_TITLE"), TextManager.GetText("POPUP_CHECKNET_BODY"), TextManager.GetText("NO"), TextManager.GetText("YES"), PopupController.ButtonActionType.Close, PopupController.ButtonActionType.CheckNet);
        }

    }

    //判断服务器时间是否符合签到状态
    void CheckSeverDate()
    {
        if (Severdate != new DateTime(0))
        {
            Debug.Log("localDate:" + DateTime.Now.Date);
            Debug.Log("Severdate:" + Severdate);

            // Grants only when the local calendar date equals the server's, so a device clock set
            // to another day is refused with a popup.
            if (DateTime.Now.Date == Severdate.Date)
            {
                isallowsigned = true;
                Instantiate(BaoXiang, transform.position, Quaternion.identity);
                LogingTag();
                // The += both updates LoginedCount and stores the new value. The stored time is
                // the current date at midnight, which Start parses back for its date comparison.
                PlayerPrefs.SetInt(Loginednum, LoginedCount += 1);
                PlayerPrefs.SetString(Loginetime, DateTime.Now.Date.ToString());
                SaveSystem.Save();
                // Refreshing after the count is stored is what makes the new claim's mark appear.
                LogingTag();
                Debug.Log("允许签到");
            }
            else
            {
                isallowsigned = false;
                PopupFactory.CreateSingleButton(PopupController.PopupImage.Basic, TextManager.GetText("GETAWARD_TIP"), TextManager.GetText("GETAWARD_SETTIME"), "确定");
                Debug.Log("不允许签到");
            }
        }
    }

    public void LingQuButton()
    {
        // The count is read before SevenDaysAward changes it. Below 7 the reward is granted
        // synchronously, so the buttons can switch to claimed at once.
        int countBeforeAward = PlayerPrefs.GetInt(Loginednum);
        SevenDaysAward();
        if (countBeforeAward < 7)
        {
            Debug.Log("七天内登陆");
            LingquButtom.gameObject.SetActive(false);
            YiLingquButtom.gameObject.SetActive(true);
            red.gameObject.SetActive(false);
        }
        else if (isallowsigned)
        {
            // From the eighth claim on, isallowsigned holds CheckSeverDate's result only if the
            // server time was found in the coroutine's first step. Offline it has just been
            // cleared; otherwise it keeps whatever value it had before the click.
            Debug.Log("七天后签到");
            LingquButtom.gameObject.SetActive(false);
            YiLingquButtom.gameObject.SetActive(true);
            red.gameObject.SetActive(false);
        }
        else
        {
            LingquButtom.gameObject.SetActive(true);
            YiLingquButtom.gameObject.SetActive(false);
            red.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Passed as the callback for every reward popup in this class, and does nothing for any
    /// result.
    /// </summary>
    public void PopupCall(PopupResult result)
    {
        if (result == PopupResult.OK)
        {
        }
    }

    //七天内登陆奖励
    void SevenDaysAward()
    {
        // The saved count picks the reward: 0 to 6 select the seven fixed rewards, and anything
        // else goes to the server-time check.
        LoginedCount = PlayerPrefs.GetInt(Loginednum);

        switch (LoginedCount)
        {
            // Each case grants its reward, shows its popup, increments and stores the count,
            // stores the current time, saves and refreshes the marks. Example: a saved count of 2
            // grants ThirdNum command points and leaves the count at 3.
            case 0:
                CommandPoints.AddCommandPoints(FirstNum);
                CommandPoints.AddPermanentCommandPoints(FirstNum);
                PopupManager.CreatePopup(PopupManager.PopImage.CpIcon, "金币 X2000", true,new PopupCallMethod(PopupCall));
                PlayerPrefs.SetInt(Loginednum, LoginedCount += 1);
                Debug.Log("LoginedCount" + LoginedCount);
                // Here the full timestamp is stored; Start only compares its date part.
                PlayerPrefs.SetString(Loginetime, DateTime.Now.ToString());

                SaveSystem.Save();
                LogingTag();
                break;
            case 1:
                PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, SecondNum);
                PopupManager.CreatePopup(PopupManager.PopImage.GrenadeIcon, "手榴弹 X2", true, new PopupCallMethod(PopupCall));
                PlayerPrefs.SetInt(Loginednum, LoginedCount += 1);
                Debug.Log("LoginedCount" + LoginedCount);
                PlayerPrefs.SetString(Loginetime, DateTime.Now.ToString());

                SaveSystem.Save();
                LogingTag();
                break;
            case 2:
                CommandPoints.AddCommandPoints(ThirdNum);
                CommandPoints.AddPermanentCommandPoints(ThirdNum);
                PopupManager.CreatePopup(PopupManager.PopImage.CpIcon, "金币 X5000", true, new PopupCallMethod(PopupCall));
                PlayerPrefs.SetInt(Loginednum, LoginedCount += 1);
                PlayerPrefs.SetString(Loginetime, DateTime.Now.ToString());

                SaveSystem.Save();
                LogingTag();
                break;
            case 3:
                PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, FourthNum);
                PlayerPrefs.SetInt(Loginednum, LoginedCount += 1);
                PopupManager.CreatePopup(PopupManager.PopImage.BazookaIcon, "火箭炮 X2", true, new PopupCallMethod(PopupCall));
                PlayerPrefs.SetString(Loginetime, DateTime.Now.ToString());

                SaveSystem.Save();
                LogingTag();
                break;
            case 4:
                PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, FifthNum);
                PlayerPrefs.SetInt(Loginednum, LoginedCount += 1);
                PopupManager.CreatePopup(PopupManager.PopImage.AirstrikeIcon, "空中支援 X2", true, new PopupCallMethod(PopupCall));
                PlayerPrefs.SetString(Loginetime, DateTime.Now.ToString());

                SaveSystem.Save();
                LogingTag();
              
                break;
            case 5:
                SpecialistsLogic.UnLockSpecified();
                    
                PlayerPrefs.SetInt(Loginednum, LoginedCount += 1);
                PopupManager.CreatePopup(PopupManager.PopImage.Specialist_Paratrooper, "空降兵", true, new PopupCallMethod(PopupCall));
                PlayerPrefs.SetString(Loginetime, DateTime.Now.ToString());

                SaveSystem.Save();
                LogingTag();
                break;
            case 6:
                UniformsScript.GetSpecifiedUniforms(Uniforms.UniformTypes.UNIFORM02);
                Uniforms.SetUniform(Uniforms.UniformTypes.UNIFORM02);
                PlayerPrefs.SetInt(Loginednum, LoginedCount += 1);

                PopupManager.CreatePopup(PopupManager.PopImage.Uniform02, "樱花皮肤", true, new PopupCallMethod(PopupCall));
                PlayerPrefs.SetString(Loginetime, DateTime.Now.ToString());
                SaveSystem.Save();
                LogingTag();
                break;
            // Seven or more claims, or a negative stored count, go to the server-time check, which
            // does the granting itself through CheckSeverDate.
            default:
                StartCoroutine(WaitForSeverTime(3));
                break;
        }


        // Refreshes item counts on the squad screen only when it exists, since the grenade,
        // bazooka and airstrike rewards change them.
        GameObject list = GameObject.Find("SquadUI");
        if (list != null)
        {
            list.GetComponent<SquadLogic>().UpdateItemAmount();
        }

    }

    public void Clear()
    {
        // Switches the tab control found under ActivityContainer/VerticalTableBtn to the sign-in
        // tab.
        transform.FindChild("ActivityContainer/VerticalTableBtn").GetComponent<VerticalTableManager>().SwitchTab(TabPanelType.SignInTab);
    }

    //七天后登陆奖励
    public void SevenPlusAward()
    {
        // Unity's integer Random.Range excludes its upper bound, so randun is 1 to 278. The
        // branches split those 278 values as 4, 27, 40, 40, 67 and 100. For example, 150 falls in
        // 112 to 178 and gives two grenades.
        int randun = UnityEngine.Random.Range(1, 279);
        if (randun >= 1 && randun <= 4)
        {
            DogTags.AddDogTags(GameSettings.LoginPrize);
            DogTags.AddPermanentDogTags(GameSettings.LoginPrize);
            PopupManager.CreatePopup(PopupManager.PopImage.MedalIcon, "奖章 X" + GameSettings.LoginPrize, true, new PopupCallMethod(PopupCall));

            // The medal reward is also reported to TalkingData as a virtual-currency reward when
            // MM enables it.
            if (MM.useTalkingdata())
            {
                TDGAVirtualCurrency.OnReward(GameSettings.LoginPrize, "签到奖励");
            }
        }
        else if (randun >= 5 && randun <= 31)
        {
            PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 1);
            PopupManager.CreatePopup(PopupManager.PopImage.AirstrikeIcon, "空中支援 X1", true, new PopupCallMethod(PopupCall));
        }
        else if (randun >= 32 && randun <= 71)
        {
            PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 1);
            PopupManager.CreatePopup(PopupManager.PopImage.BazookaIcon, "火箭筒 X1", true, new PopupCallMethod(PopupCall));
                
        }
        else if (randun >= 72 && randun <= 111)
        {
            CommandPoints.AddCommandPoints(3000);
            CommandPoints.AddPermanentCommandPoints(3000);
            PopupManager.CreatePopup(PopupManager.PopImage.CpIcon, "金币 X3000", true, new PopupCallMethod(PopupCall));

        }
        else if (randun >= 112 && randun <= 178)
        {
            PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 2);
            PopupManager.CreatePopup(PopupManager.PopImage.GrenadeIcon, "手榴弹 X2", true, new PopupCallMethod(PopupCall));
        }
        else if (randun >= 179 && randun <= 278)
        {
            CommandPoints.AddCommandPoints(2000);
            CommandPoints.AddPermanentCommandPoints(2000);
            PopupManager.CreatePopup(PopupManager.PopImage.CpIcon, "金币 X2000", true, new PopupCallMethod(PopupCall));

        }
    }
}
