// The zombie leaderboard and the recharge ranking, filled from the server's messages as the device
// passes them to AndroidToU3DUIMsgCtrl; the nickname change with its length rule; the daily reward claim.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LeaderboardTests : GameTest
{
	// yesterday, day, sum ranks; yesterday, day, sum scores; reward claimable; day top; sum top; my name
	const string AllRanks = "26:4,2,7,1110,3000,4250,0,1|Ann|7015#2|Bob|3000#3|Cy|2500,1|Dan|9000#2|Eve|8000,Bob";

	GameObject device;
	LeaderboardManager board;
	SpriteText[] names = new SpriteText[3];

	void MakeBoard()
	{
		device = Make("AndroidToU3DMsg");
		device.AddComponent<AndroidToU3DUIMsgCtrl>();
		GameObject root = Make("LeaderboardManager(Clone)");
		root.SetActive(false);
		Child(root, "WaitIndicator");
		SpriteText nameText = Text(Child(Child(root, "NameField"), "Text"));
		nameText.transform.parent.gameObject.AddComponent<UITextField>();
		for (int i = 0; i < names.Length; i++) names[i] = Text(Child(root, "Name" + i));
		board = root.AddComponent<LeaderboardManager>();
		board.TopDailyRankingInfo = new List<LeaderboardManager.RanklistDatas>();	// a scene's serialized lists are never null
		board.TopWeekRankingInfo = new List<LeaderboardManager.RanklistDatas>();
		board.LeftPanel = Child(root, "LeftPanel");
		board.RightPanel = Child(root, "RightPanel");
		board.DailyRewardsList = Child(root, "DailyRewardsList");
		board.WeeklyRewardsList = Child(root, "WeeklyRewardsList");
		board.GetRewardsBtn = Button(root, "Reward", "ReceiveRewards");
		board.DailyTab = Button(root, "DailyTab", "DailyBtn");
		board.WeeklyTab = Button(root, "WeeklyTab", "WeeklyBtn");
		board.AyerRewardsInfo = Text(Child(root, "AyerInfo"));
		board.RankingMy = Text(Child(root, "MyRank"));
		board.RankingTextMy = Text(Child(root, "MyName"));
		board.RankingScoreMy = Text(Child(root, "MyScore"));
		board.RankingTexts = names;
		board.RankingScores = new SpriteText[] { Text(Child(root, "Score0")), Text(Child(root, "Score1")), Text(Child(root, "Score2")) };
		board.changeName = nameText;
		Button(root, "NameOk", "Test");
		root.SetActive(true);
		Frames(1);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static SpriteText Text(GameObject go)
	{
		return go.AddComponent<SpriteText>();
	}

	UIActionBtn Button(GameObject root, string name, string method)
	{
		UIActionBtn button = Child(root, name).AddComponent<UIActionBtn>();
		button.scriptWithMethodToInvoke = board;
		button.methodToInvoke = method;
		return button;
	}

	void Click(string name)
	{
		board.transform.Find(name).GetComponent<UIActionBtn>().Click();
		Frames(1);
	}

	// The server's answer: the zombie ranking runs until 2099, then all ranks.
	void ServerSendsRanks()
	{
		device.SendMessage("onGetAllActivityList", "73|2099-01-01 00:00:00|2016-02-25");
		device.SendMessage("ReceiveServerData", AllRanks);
		Frames(20);
	}

	[Fact]
	public void ServerRanksFillTheDailyBoardThenTheWeeklyOne()
	{
		MakeBoard();
		ServerSendsRanks();

		Assert.False(board.transform.Find("WaitIndicator").gameObject.activeSelf);
		Assert.Equal("2", board.RankingMy.Text);
		Assert.Equal("Bob", board.RankingTextMy.Text);
		Assert.Equal(new[] { "Ann", "Bob", "Cy" }, System.Array.ConvertAll(names, t => t.Text));
		Assert.Equal("玩家昨日排名：4", board.AyerRewardsInfo.Text);
		Assert.True(board.GetRewardsBtn.gameObject.activeSelf);

		Click("WeeklyTab");
		Assert.Equal("7", board.RankingMy.Text);
		Assert.Equal("4250", board.RankingScoreMy.Text);
		Assert.Equal(new[] { "Dan", "Eve", "Null" }, System.Array.ConvertAll(names, t => t.Text));
		Assert.Equal("玩家总排名：7", board.AyerRewardsInfo.Text);
		Assert.False(board.GetRewardsBtn.gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void NicknameOfOneToFiveCharactersGoesToTheServerOthersAreRefused()
	{
		MakeBoard();
		ServerSendsRanks();
		UITextField field = board.changeName.transform.parent.GetComponent<UITextField>();

		foreach (string refused in new[] { "  ", "Robert" })
		{
			field.Text = refused;
			Click("NameOk");
			Frames(25);
			Assert.Equal("Bob", field.Text);
		}
		Assert.Equal(new[] { "pushToast(输入字符不能为空)", "pushToast(输入字符不能超过5个)" }, Device.Calls.FindAll(c => c.StartsWith("pushToast")).ToArray());
		Assert.DoesNotContain(Device.Calls, c => c.StartsWith("sendMessageToSvr(28"));

		field.Text = " Rob ";
		Click("NameOk");
		Assert.Contains("sendMessageToSvr(28, Rob)", Device.Calls);
		device.SendMessage("onGetZombieUpdateName", "Rob");
		Assert.Equal("Rob", board.RankingTextMy.Text);
		Assert.Equal("Rob", names[1].Text);
		NoExceptions();
	}

	[Fact]
	public void YesterdaysRewardIsAskedForAndGrantedWhenTheServerConfirms()
	{
		Scenes.Camera2D();
		Scenes.PopupPrefab();
		MakeBoard();
		ServerSendsRanks();
		int medals = DogTags.GetDogTags();

		Click("Reward");
		Assert.Contains("sendMessageToSvr(29, 4)", Device.Calls);
		Assert.Equal(medals, DogTags.GetDogTags());

		device.SendMessage("onGetZombieCheckAward", "0|4");
		Assert.Equal(medals + 30, DogTags.GetDogTags());
		Assert.False(board.allRankListDatas.CanAward);
		Assert.False(board.GetRewardsBtn.gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void NoAnswerFromTheServerInFiveSecondsTellsThereIsNoNetwork()
	{
		Scenes.Camera2D();
		Scenes.PopupPrefab();
		MakeBoard();
		Frames(90);
		Assert.Empty(Object.FindObjectsOfType<PopupController>());

		Frames(20);
		PopupController popup = Object.FindObjectOfType<PopupController>();
		Assert.NotNull(popup);
		Assert.Equal(TextManager.GetText("POP_NONETWORKING"), popup.textGO.GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void RechargeListShowsTheAllTimeAndDayRanksTheServerSends()
	{
		device = Make("AndroidToU3DMsg");
		device.AddComponent<AndroidToU3DUIMsgCtrl>();
		GameObject root = Make("ChargeRankList");
		root.SetActive(false);
		SpriteText[] ids = new SpriteText[10], money = new SpriteText[10];
		for (int i = 0; i < 10; i++)
		{
			ids[i] = RankText(root, i, rankinfo.id);
			money[i] = RankText(root, i, rankinfo.money);
		}
		RechargeList list = root.AddComponent<RechargeList>();
		list.dayrankebtn = Child(root, "Day").AddComponent<UIActionBtn>().transform;
		list.allranlbtn = Child(root, "All").AddComponent<UIActionBtn>().transform;
		list.EndActivebtn = Child(root, "End").transform;
		list.PlayerInfo = new Transform[] { Text(Child(root, "MyOrder")).transform, Text(Child(root, "MyId")).transform, Text(Child(root, "MyMoney")).transform };
		root.SetActive(true);
		Frames(1);

		// the ranking ended on 2016-02-15: the all-time ranks are asked for
		Assert.True(list.IsNotActiveTime);
		Assert.Contains("sendMessageToSvr(9, )", Device.Calls);
		Assert.Equal("null", ids[0].Text);

		device.SendMessage("onGetTopTenAll", "Ann&6480#Bob&3280");
		device.SendMessage("onGetSelfRankAll", "-1&Me&30");
		Assert.Equal(new[] { "Ann", "Bob", "null" }, new[] { ids[0].Text, ids[1].Text, ids[2].Text });
		Assert.Equal("3280", money[1].Text);
		Assert.Equal(new[] { "未入榜", "Me", "30" }, System.Array.ConvertAll(list.PlayerInfo, t => t.GetComponent<SpriteText>().Text));

		device.SendMessage("onGetTopTenDay", "Dan&128");
		device.SendMessage("onGetSelfRankDay", "2&Me&128");
		Assert.Equal("Dan", ids[0].Text);
		Assert.Equal("2", list.PlayerInfo[0].GetComponent<SpriteText>().Text);
		NoExceptions();
	}

	// The code logs its own traces with Debug.LogError; only exceptions are faults.
	static void NoExceptions()
	{
		Assert.DoesNotContain(Runtime.Errors, e => e.Contains("Exception"));
	}

	static SpriteText RankText(GameObject root, int i, rankinfo kind)
	{
		GameObject go = Child(root, kind + "" + i);
		go.AddComponent<ranktext>().order = i + 1;
		go.GetComponent<ranktext>().RankEnmu = kind;
		return Text(go);
	}
}
