/*
 * Drives the zombie leaderboard screen. Awake asks for the player's ranking data, and replies come
 * through AndroidToU3DUIMsgCtrl.OnRecivedata into OnGetrankdata, which parses them into
 * AllRankListDatas and two top-five lists. Nothing is drawn until a top-rank reply arrives; its
 * constructor feeds the embedded day and sum lists back into OnGetrankdata, so both lists are
 * filled before RefreshPanelData picks a tab. AnimationPanel then fills the panels and slides them
 * in. A 5 second coroutine shows a no-network popup unless a reply cancels it first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardManager : MonoBehaviour
{
    [System.Serializable]
    public class AllRankListDatas
    {
        public string Name;//我自己的名字
        public int PlayerRankDay;//我自己的排行
        public int PlayerRankSum;//我自己的排行
        public int PlayerRankAyer;//我自己的排行
        public int PlayerScoreDay;//我自己的得分
        public int PlayerScoreSum;//我自己的得分
        public int PlayerScoreAyer;//我自己的得分
        public bool CanAward;//我自己的昨日排行能否领取
        /// <summary>
        /// Expects at least ten comma-separated fields. Fields 0–2 are the yesterday, day and sum
        /// ranks, 3–5 the matching scores, 6 the claim flag, 7 and 8 the day and sum top lists, and
        /// 9 the name. The editor sample gives ranks 15, 23 and 2, scores 1110, 3000 and 4250, and
        /// a "0" in field 6, which makes CanAward true. Names and lists must contain no comma, or
        /// every later index shifts. Fewer fields or a non-numeric rank throws.
        /// </summary>
        public AllRankListDatas(string data, LeaderboardManager script)
        {
            string[] subdata = data.Split(',');
            Name = subdata[9];
            PlayerRankDay = int.Parse(subdata[1]);
            PlayerRankSum = int.Parse(subdata[2]);
            PlayerRankAyer = int.Parse(subdata[0]);
            PlayerScoreDay = int.Parse(subdata[4]);
            PlayerScoreSum = int.Parse(subdata[5]);
            PlayerScoreAyer = int.Parse(subdata[3]);
            CanAward = subdata[6].Equals("0") ? true : false;
            // Routes the embedded lists through the same handler as a server reply, which also
            // cancels the timeout and sets ReceiveServerData.
            script.OnGetrankdata(subdata[7], (int)DataBaseType.DATABASETYPE_Get_DayRank);
            script.OnGetrankdata(subdata[8], (int)DataBaseType.DATABASETYPE_Get_SumRank);
        }
    }
    /// <summary>
    /// One top-list entry. Score stays a string and is shown as received; Ranking is stored, but
    /// ReadAndWriteRank places entries by their list position.
    /// </summary>
    [System.Serializable]
    public class RanklistDatas
    {
        public int Ranking;//排名
        public string NameID;//玩家昵称
        public string Score;//分数
        public RanklistDatas(int rank,string name, string score)
        {
            Ranking = rank;
            NameID = name;
            Score = score;
        }
    }

    /// <summary>
    /// Stays null until the first top-rank reply; the name and daily-gift reply branches read it as
    /// already set.
    /// </summary>
    public AllRankListDatas allRankListDatas;//当前页面排行的数组

    public List<RanklistDatas> TopDailyRankingInfo;//前五名的日排行集合
    public List<RanklistDatas> TopWeekRankingInfo;//前五名的周排行集合
    /// <summary>
    /// Set by a reply of any type; ForwardButton refuses to move on until it is true.
    /// </summary>
    public bool ReceiveServerData = false;//请求是否已收到服务器返回的信息

    public UnityEngine.Transform itemSelectionPrefab;

    /// <summary>
    /// True while the slide-in tween runs; both tab buttons ignore clicks until AnimationEnd clears
    /// it.
    /// </summary>
    bool isMove=false;
    Vector3 OriginalRightPos;
    Vector3 OriginalLeftPos;
    /// <summary>
    /// The left panel is pushed 250 units left and the right panel 250 units right, then both are
    /// tweened back to their saved local positions.
    /// </summary>
    readonly Vector3 hide2DPos = new Vector3(250, 0, 0);
    /// <summary>
    /// Length of both slide-in tweens, in seconds.
    /// </summary>
    readonly float hideDuration = 0.75f;
    readonly float showDuration = 0.75f;

    public UIActionBtn GetRewardsBtn;//领取昨日排名奖励
    public SpriteText AyerRewardsInfo;//昨日排行奖励信息
    public panelType currentType;

    public UIActionBtn DailyTab;
    public UIActionBtn WeeklyTab;

    //五名最厉害玩家
    public SpriteText RankingTextMy;
    public SpriteText RankingScoreMy;
    public SpriteText RankingMy;
    public SpriteText[] RankingTexts;
    public SpriteText[] RankingScores;

    public GameObject LeftPanel;
    public GameObject RightPanel;

    public GameObject DailyRewardsList;
    public GameObject WeeklyRewardsList;

    public SpriteText changeName;
    GameObject WaitIndicatorObj;

    /// <summary>
    /// Makes RefreshPanelData do nothing until the top-rank reply has built allRankListDatas.
    /// </summary>
    bool AlreadyReceive=false;//用于标记是否已收到数据

    void Awake()
    {
        // Save the layout positions before moving the panels to their hidden offsets, because the
        // tweens use them as targets.
        OriginalRightPos = RightPanel.transform.localPosition;
        OriginalLeftPos = LeftPanel.transform.localPosition;
        LeftPanel.transform.localPosition = OriginalLeftPos - hide2DPos;
        RightPanel.transform.localPosition = OriginalRightPos + hide2DPos;

        // Removed again in OnDestroy, so the static event stops reaching this panel once it is
        // gone.
        AndroidToU3DUIMsgCtrl.OnRecivedata += OnGetrankdata;

        WaitIndicatorObj = transform.FindChild("WaitIndicator").gameObject;
        WaitIndicatorObj.transform.localPosition = new Vector3(0, 0, -10f);
        // Stays visible until any reply arrives or the timeout popup finds TopBar.
        WaitIndicatorObj.SetActive(true);
        ReceiveServerData = false;

        MM.GetSeverRankDate((int)DataBaseType.DATABASETYPE_Get_TopRank);

        // Started by name so that OnGetrankdata can cancel it with
        // StopCoroutine("SendServerRequest"); Unity's string overload stops only coroutines that
        // were started by string.
        StartCoroutine("SendServerRequest");

        if (Application.isEditor)
        {
            // In the editor, a canned reply stands in for the device bridge after half a second.
            StartCoroutine(ReceiveServerRequest());
        }
    }
    void Start()
    {
        // On a normal launch no reply has arrived yet, so this returns at once; the top-rank reply
        // calls RefreshPanelData again.
        RefreshPanelData();
    }

    //测试代码
    System.Collections.IEnumerator ReceiveServerRequest()
    {
        yield return new WaitForSeconds(0.5f);
        if (Application.isEditor)
        {
            // Same layout as a real top-rank reply: ranks, scores, the claim flag, two
            // '#'-separated lists of rank|name|score entries, then the name.
            string datas = "15,23,2,1110,3000,4250,0,1|测试玩家1|7015200#2|测试玩家2|7013100#3|测试玩家3|7011320#4|测试玩家4|7010280#5|测试玩家5|7009860,1|测试玩家6|50100730#2|测试玩家7|50100640#3|测试玩家8|50100550#4|测试玩家9|50100470#5|测试玩家10|40100400,测试玩家";
            OnGetrankdata(datas, (int)DataBaseType.DATABASETYPE_Get_TopRank);
        }
    }

    //5s之后没收到返回的数据则弹出提示窗
    System.Collections.IEnumerator SendServerRequest()
    {
        // Reached only if no reply cancelled the coroutine within five seconds.
        yield return new WaitForSeconds(5);
        Debug.Log(TextManager.GetText("POP_NONETWORKING"));
        PopupFactory.CreateCustomPopup(string.Empty, TextManager.GetText("POP_NONETWORKING"), PopupCall);
    }

    void PopupCall(PopupResult res)
    {
        // Leaves the screen through TopBar's back button; if TopBar is missing, the wait indicator
        // also stays on.
        GameObject go = GameObject.Find("TopBar");
        if (go)
        {
            go.GetComponent<TopBarLogic>().BackButton();
            if (WaitIndicatorObj)
            {
                WaitIndicatorObj.SetActive(false);
            }
        }
    }

    //读取排行所需数据，填充是日排行还是周排行页面
    private void ReadAndWriteRank()
    {
        // The editable field is the parent of changeName, so the name goes into the UITextField
        // rather than the SpriteText.
        changeName.transform.parent.GetComponent<UITextField>().Text = allRankListDatas.Name;
        if (currentType == panelType.DailyPanel)
        {
            // -1 means the player has no rank. The claim button appears only for a real yesterday
            // rank whose CanAward flag is set.
            if (allRankListDatas.PlayerRankAyer == -1)
            {
                AyerRewardsInfo.Text = "玩家昨日排名：未上榜";
                GetRewardsBtn.gameObject.SetActive(false);
            }
            else
            {
                AyerRewardsInfo.Text = "玩家昨日排名：" + allRankListDatas.PlayerRankAyer;
                if (allRankListDatas.CanAward)
                {
                    GetRewardsBtn.gameObject.SetActive(true);
                }
                else
                {
                    GetRewardsBtn.gameObject.SetActive(false);
                }
            }

            if (allRankListDatas.PlayerRankDay == -1)
            {
                RankingMy.Text = "未上榜";
                // The position is the same in both branches, so the rank text sits in one place
                // whether it shows a number or the unranked text.
                RankingMy.transform.localPosition = new Vector3(-156, -51, -10f);
                RankingTextMy.Text = allRankListDatas.Name;
                RankingScoreMy.Text = allRankListDatas.PlayerScoreDay.ToString();
            }
            else
            {
                RankingMy.Text = allRankListDatas.PlayerRankDay.ToString();
                RankingMy.transform.localPosition = new Vector3(-156, -51, -10f);
                RankingTextMy.Text = allRankListDatas.Name;
                RankingScoreMy.Text = allRankListDatas.PlayerScoreDay.ToString();
            }

            // Slots past the end of the received list show "Null" and "0". With three entries and
            // five slots, slots 3 and 4 get these placeholders. RankingScores must be at least as
            // long as RankingTexts.
            for (int i = 0; i < RankingTexts.Length; i++)
            {
                if (TopDailyRankingInfo.Count > i)
                {
                    RankingTexts[i].Text = TopDailyRankingInfo[i].NameID;
                    RankingScores[i].Text = TopDailyRankingInfo[i].Score;
                }
                else
                {
                    RankingTexts[i].Text = "Null";
                    RankingScores[i].Text = "0";
                }
            }
        }
        else if(currentType == panelType.WeeklyPanel)
        {
            if (allRankListDatas.PlayerRankSum == -1)
            {
                AyerRewardsInfo.Text = "玩家总排名：未上榜";
            }
            else
            {
                AyerRewardsInfo.Text = "玩家总排名：" + allRankListDatas.PlayerRankSum;
            }
            // Hidden first, then shown only if the activity has ended, is not fully hidden, the
            // player has a sum rank and no weekly reward key is saved locally.
            GetRewardsBtn.gameObject.SetActive(false);
            if (GameSettings.ZombieRankActivitisEnd && !GameSettings.ZombieRankActivitisAllHide && allRankListDatas.PlayerRankSum != -1 && !PlayerPrefs.HasKey("ZombieWeeklyRank_Reward"))
            {
                GetRewardsBtn.gameObject.SetActive(true);
            }
            
            if (allRankListDatas.PlayerRankSum == -1)
            {
                RankingMy.Text = "未上榜";
                RankingMy.transform.localPosition = new Vector3(-156, -51, -10f);
                RankingTextMy.Text = allRankListDatas.Name;
                RankingScoreMy.Text = allRankListDatas.PlayerScoreSum.ToString();
            }
            else
            {
                RankingMy.Text = allRankListDatas.PlayerRankSum.ToString();
                RankingMy.transform.localPosition = new Vector3(-156, -51, -10f);
                RankingTextMy.Text = allRankListDatas.Name;
                RankingScoreMy.Text = allRankListDatas.PlayerScoreSum.ToString();
            }

            for (int i = 0; i < RankingTexts.Length; i++)
            {
                if (TopWeekRankingInfo.Count > i)
                {
                    RankingTexts[i].Text = TopWeekRankingInfo[i].NameID;
                    RankingScores[i].Text = TopWeekRankingInfo[i].Score;
                }
                else
                {
                    RankingTexts[i].Text = "Null";
                    RankingScores[i].Text = "0";
                }
            }
        }
    }

	void Update()
	{
	}

    public void DailyBtn()
    {
        // Once the activity has ended the daily tab is closed, and RefreshPanelData goes to
        // WeeklyBtn instead.
        if (GameSettings.ZombieRankActivitisEnd)
        {
            MM.showToast("活动已结束，尽请期待");
            return;
        }
        if (isMove)
        {
            return;
        }

        // The selected tab is disabled, so clicking it again cannot restart the animation.
        DailyTab.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        WeeklyTab.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        AnimationPanel(panelType.DailyPanel);
    }

    public void WeeklyBtn()
    {
        if (isMove)
        {
            return;
        }

        DailyTab.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        WeeklyTab.SetControlState(UIButton.CONTROL_STATE.DISABLED);
        AnimationPanel(panelType.WeeklyPanel);
    }

    public void AnimationPanel(panelType type)
    {
        currentType = type;
        // Snaps both panels back to their hidden offsets, so every tab switch replays the slide-in
        // from the same start.
        LeftPanel.transform.localPosition = OriginalLeftPos - hide2DPos;
        RightPanel.transform.localPosition = OriginalRightPos + hide2DPos;

        switch (type)
        {
            case panelType.DailyPanel:
                DailyRewardsList.SetActive(true);
                WeeklyRewardsList.SetActive(false);
                break;
            case panelType.WeeklyPanel:
                DailyRewardsList.SetActive(false);
                WeeklyRewardsList.SetActive(true);
                break;
        }
        // Data is written before the tween starts, so the panels slide in already filled.
        ReadAndWriteRank();

        isMove = true;
        // Only the left tween reports completion. Both tweens use hideDuration, so AnimationEnd,
        // called by name on this gameObject, marks the end of both. If AnimationEnd were renamed,
        // isMove would stay true and both tabs would stop responding.
        iTween.MoveTo(LeftPanel, iTween.Hash("position", OriginalLeftPos, "time", hideDuration, "ignoretimescale", true, "isLocal", true, "oncomplete", "AnimationEnd", "oncompletetarget", gameObject));
        iTween.MoveTo(RightPanel, iTween.Hash("position", OriginalRightPos, "time", hideDuration, "ignoretimescale", true, "isLocal", true));
    }

    void AnimationEnd()
    {
        isMove = false;
    }

    public void ForwardButton()
    {
        // Any reply, even one that only cancelled the timeout, is enough to allow moving forward.
        if (ReceiveServerData)
        {
            GameObject.Find("SquadUI").GetComponent<SquadLogic>().ForwardButton();
        }
        else
        {
            MM.showToast("正在更新数据中·····");
        }
    }

    public void ItemButton()
    {
        GameObject.Find("SquadUI").GetComponent<SquadLogic>().ItemButton();
    }

    public void GunButton()
    {
        GameObject.Find("SquadUI").GetComponent<SquadLogic>().GunButton();
    }

    public void RulesDetails()
    {
        // Opens the event dialog through TopBar, then looks it up by its clone name; if that
        // lookup finds nothing, no tab is switched.
        GameObject.Find("TopBar").GetComponent<TopBarLogic>().EventButton();
        GameObject eventObj = GameObject.Find("EventDlgPrefab(Clone)");
        if (eventObj)
        {
            eventObj.transform.FindChild("ActivityContainer/VerticalTableBtn").GetComponent<VerticalTableManager>().SwitchTab(TabPanelType.ActivityTab);
            eventObj.transform.FindChild("ActivityContainer/VerticalTableBtn").GetComponent<VerticalTableManager>().ShowPanel(TabPanelType.ZombieRankPanel);
        }
    }

    //领取排行奖励物品
    public void ReceiveRewards()
    {
        Debug.LogError(currentType);
        if(currentType == panelType.DailyPanel)
        {
            // The daily reward is handled by the server. Yesterday's rank is sent, and the reply
            // comes back to OnGetrankdata as DATABASETYPE_Send_GiftRank_Day.
            MM.sendMessage((int)DataBase_Send_Type.DATABASETYPE_Send_GiftRank_Day, allRankListDatas.PlayerRankAyer.ToString());
        }
        else if(currentType == panelType.WeeklyPanel)
        {
            // The saved key blocks a second weekly claim on this device and stops ReadAndWriteRank
            // from showing the button again. Rank 1 gives 1000 dog tags, ranks 2–3 give 600 and
            // ranks 4–10 give 400, each with 20 of each item. Ranks 11–100 give 200 and 10 of each
            // item. Any other rank, including -1, grants nothing and leaves the key unset.
            if (!PlayerPrefs.HasKey("ZombieWeeklyRank_Reward") && allRankListDatas != null)
            {
                Debug.Log(allRankListDatas.PlayerRankSum);
                if (allRankListDatas.PlayerRankSum == 1)
                {
                    DogTags.AddDogTags(1000);
                    DogTags.AddPermanentDogTags(1000);
                    PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 20);
                    PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 20);
                    PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 20);
                    // The localized purchase-success text has one word removed, and one line is
                    // appended for each granted reward.
                    string text = string.Format(TextManager.GetText("PurchaseSuccess"), TextManager.GetText("REAL_MONEY_GIFT"));
                    text = text.Replace("奖牌", string.Empty) + "\n奖牌 X" + 1000 + "\n手榴弹 X" + 20 + "\n火箭筒 X" + 20 + "\n空中支援 X" + 20;
                    PopupFactory.CreateCustomPopup("奖励", text);
                    // Stores the claimed rank, although only the key's presence is checked here
                    // and in ReadAndWriteRank.
                    PlayerPrefs.SetString("ZombieWeeklyRank_Reward", allRankListDatas.PlayerRankSum.ToString());
                    SaveSystem.Save();
                    GetRewardsBtn.gameObject.SetActive(false);
                }
                else if (allRankListDatas.PlayerRankSum > 1 && allRankListDatas.PlayerRankSum <= 3)
                {
                    DogTags.AddDogTags(600);
                    DogTags.AddPermanentDogTags(600);
                    PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 20);
                    PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 20);
                    PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 20);
                    string text = string.Format(TextManager.GetText("PurchaseSuccess"), TextManager.GetText("REAL_MONEY_GIFT"));
                    text = text.Replace("奖牌", string.Empty) + "\n奖牌 X" + 600 + "\n手榴弹 X" + 20 + "\n火箭筒 X" + 20 + "\n空中支援 X" + 20;
                    PopupFactory.CreateCustomPopup("奖励", text);
                    PlayerPrefs.SetString("ZombieWeeklyRank_Reward", allRankListDatas.PlayerRankSum.ToString());
                    SaveSystem.Save();
                    GetRewardsBtn.gameObject.SetActive(false);
                }
                else if (allRankListDatas.PlayerRankSum > 3 && allRankListDatas.PlayerRankSum <= 10)
                {
                    DogTags.AddDogTags(400);
                    DogTags.AddPermanentDogTags(400);
                    PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 20);
                    PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 20);
                    PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 20);
                    string text = string.Format(TextManager.GetText("PurchaseSuccess"), TextManager.GetText("REAL_MONEY_GIFT"));
                    text = text.Replace("奖牌", string.Empty) + "\n奖牌 X" + 400 + "\n手榴弹 X" + 20 + "\n火箭筒 X" + 20 + "\n空中支援 X" + 20;
                    PopupFactory.CreateCustomPopup("奖励", text);
                    PlayerPrefs.SetString("ZombieWeeklyRank_Reward", allRankListDatas.PlayerRankSum.ToString());
                    SaveSystem.Save();
                    GetRewardsBtn.gameObject.SetActive(false);
                }
                else if (allRankListDatas.PlayerRankSum > 10 && allRankListDatas.PlayerRankSum <= 100)
                {
                    DogTags.AddDogTags(200);
                    DogTags.AddPermanentDogTags(200);
                    PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 10);
                    PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 10);
                    PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 10);
                    string text = string.Format(TextManager.GetText("PurchaseSuccess"), TextManager.GetText("REAL_MONEY_GIFT"));
                    text = text.Replace("奖牌", string.Empty) + "\n奖牌 X" + 200 + "\n手榴弹 X" + 10 + "\n火箭筒 X" + 10 + "\n空中支援 X" + 10;
                    PopupFactory.CreateCustomPopup("奖励", text);
                    PlayerPrefs.SetString("ZombieWeeklyRank_Reward", allRankListDatas.PlayerRankSum.ToString());
                    SaveSystem.Save();
                    GetRewardsBtn.gameObject.SetActive(false);

                    // Only the 11–100 tier reports the claim to Statistics, and to TalkingData
                    // when MM.useTalkingdata() is true.
                    Statistics.sendSuc(Statistics.Event_MainID_ZombieMatch_GetPrize, Statistics.Event_SubID_ZombieMatch_Weekly, "Medal=200");
                    if (MM.useTalkingdata())
                    {
                        TDGAVirtualCurrency.OnReward(200d, "僵尸排行榜奖励");
                        Dictionary<string, object> eventData = new Dictionary<string, object>();
                        eventData.Add(TextManager.GetText("MEDALS"), string.Empty + 200);
                        TalkingDataGA.OnEvent("ZombieMatch_GetPrize_Weekly", eventData);
                    }
                }
            }
        }
    }

    public void Test()
    {
        Debug.Log("1111111111" + changeName.text);
        // The nickname is checked after trimming and must be 1 to 5 characters. For example, "
        // abc " trims to "abc" and is sent. A 6-character name shows a toast and resets the field
        // to the current name. The server's answer arrives as DATABASETYPE_Set_Name.
        if (string.IsNullOrEmpty(changeName.text.Trim()) || changeName.text.Trim().Length > 5)
        {
            Debug.Log("填写的名称<" + changeName.text + ">不符合规则");
            if (string.IsNullOrEmpty(changeName.text.Trim()))
            {
                MM.showToast("输入字符不能为空");
            }
            else if ( changeName.text.Trim().Length > 5)
            {
                MM.showToast("输入字符不能超过5个");
            }

            changeName.transform.parent.GetComponent<UITextField>().Text = allRankListDatas.Name;
        }
        else
        {
            MM.SendDataToSever_Name(changeName.text.Trim());
        }
    }

    //接收到服务器返回的信息
    private void OnGetrankdata(string data, int type)
    {
        // A reply of any type cancels the timeout, hides the indicator and marks data as received
        // before the type selects what else happens.
        StopCoroutine("SendServerRequest");//停止掉请求服务器超时的协程
        if (WaitIndicatorObj)
        {
            WaitIndicatorObj.SetActive(false);
        }
        ReceiveServerData = true;

        switch (type)
        {
            //日排行
            case (int)DataBaseType.DATABASETYPE_Get_DayRank:
				// Cleared first, so an empty string leaves the list empty and every slot shows
				// placeholders.
				TopDailyRankingInfo.Clear();
                if (!string.IsNullOrEmpty(data))
                {
                    // Entries are separated by '#' and fields by '|'. "1|A|900#2|B|800" gives two
                    // entries, with ranks 1 and 2. A non-numeric rank, or an entry with fewer than
                    // three fields, throws.
                    string[] topFiveRank = data.Split('#');
                    for (int i = 0; i < topFiveRank.Length; i++)
                    {
                        string[] detail = topFiveRank[i].Split('|');
                        int Rank = int.Parse(detail[0]);
                        TopDailyRankingInfo.Add(new RanklistDatas(Rank, detail[1], detail[2]));
                    }
                }
                break;
            //总排行
            case (int)DataBaseType.DATABASETYPE_Get_SumRank:
                TopWeekRankingInfo.Clear();
                if (!string.IsNullOrEmpty(data))
                {
                    string[] topFiveRank = data.Split('#');
                    for (int i = 0; i < topFiveRank.Length; i++)
                    {
                        string[] detail = topFiveRank[i].Split('|');
                        int Rank = int.Parse(detail[0]);
                        TopWeekRankingInfo.Add(new RanklistDatas(Rank, detail[1], detail[2]));
                    }
                }
                break;
            case (int)DataBaseType.DATABASETYPE_Get_AwardConditions:
                break;
            case (int)DataBaseType.DATABASETYPE_Get_AwardHaveGet:
                break;
            case (int)DataBaseType.DATABASETYPE_Get_TopRank:
                // The constructor fills both top lists through this same method before
                // AlreadyReceive is set and the panel is drawn.
                allRankListDatas = new AllRankListDatas(data, this);
                AlreadyReceive = true;
                RefreshPanelData();
                break;
            case (int)DataBaseType.DATABASETYPE_Set_Name:
                allRankListDatas.Name = data;
                // A top-five rank maps to list index rank-1, so the player's own row in the top
                // list is renamed as well. This needs the list to hold at least that many entries.
                if (allRankListDatas.PlayerRankDay > 0 && allRankListDatas.PlayerRankDay <= 5)
                {
                    TopDailyRankingInfo[allRankListDatas.PlayerRankDay-1].NameID = data;
                }
                if (allRankListDatas.PlayerRankSum > 0 && allRankListDatas.PlayerRankSum <= 5)
                {
                    TopWeekRankingInfo[allRankListDatas.PlayerRankSum-1].NameID = data;
                }
                ReadAndWriteRank();
                break;
            case (int)DataBaseType.DATABASETYPE_SetRoomDayRank:
                break;
            case (int)DataBaseType.DATABASETYPE_SetRoomSumRank:
                break;
            case (int)DataBaseType.DATABASETYPE_Send_GiftRank_Day:
                string[] backdate = data.Split('|');
                // A first field of "0" closes the daily claim; the redraw then hides the button if
                // the daily tab is showing.
                if (backdate[0].Equals("0"))
                {
                    allRankListDatas.CanAward = false;
                }
                ReadAndWriteRank();
                break;
            default:
                Debug.LogError("No Found The Type '" + type + "'");
                break;
        }
    }

    private void RefreshPanelData()
    {
        if (!AlreadyReceive)
        {
            return;
        }
        // Once the activity has ended only the weekly tab can open, so the panel starts there.
        if (GameSettings.ZombieRankActivitisEnd)
        {
            WeeklyBtn();
        }
        else
        {
            DailyBtn();
        }
    }

    void OnDestroy()
    {
        // Matches the subscription in Awake.
        AndroidToU3DUIMsgCtrl.OnRecivedata -= OnGetrankdata;
    }
}
