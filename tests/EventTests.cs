using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class EventTests : GameTest
{
	// The events dialog prefab with its daily sign-in panel, and the treasure box prefab of the 8th day on.
	static void EventDialogPrefab()
	{
		GameObject box = Make("BaoXiang");
		box.SetActive(false);
		box.AddComponent<BaoXiang>();
		Runtime.RegisterAsset("Events/BaoXiang", box);
		GameObject root = Make("EventDlg", "EventDlg");
		root.SetActive(false);
		EventDlgLogic signIn = root.AddComponent<EventDlgLogic>();
		signIn.Yilingqu = new Transform[8];
		for (int i = 0; i < 8; i++) signIn.Yilingqu[i] = Billing.Child(root.transform, "Day" + (i + 1));
		signIn.FirstNum = 2000;
		signIn.SecondNum = 2;
		signIn.LingquButtom = Billing.Child(root.transform, "Claim");
		signIn.YiLingquButtom = Billing.Child(root.transform, "Claimed");
		signIn.red = Billing.Child(root.transform, "Red");
		signIn.WaitLog = Billing.Child(root.transform, "Wait");
		signIn.BaoXiang = box.transform;
		Runtime.RegisterAsset("EventDlg/EventDlgPrefab", root);
	}

	static EventDlgLogic Open(TopBarLogic topBar)
	{
		topBar.EventButton();
		Frames(1);
		return GameObject.Find("EventDlg(Clone)").GetComponent<EventDlgLogic>();
	}

	static void Close(EventDlgLogic dialog)
	{
		dialog.SendMessage("CloseButton");
		Frames(1);
	}

	[Fact]
	public void TheDailySignInGivesTheDaysRewardOncePerDay()
	{
		Billing.Scene();
		TopBarLogic topBar = Billing.TopBar();
		EventDialogPrefab();
		int grenades = PlayerInventory.GetAmount(ItemBase.ItemName.Grenade);
		EventDlgLogic dialog = Open(topBar);
		Assert.True(dialog.LingquButtom.gameObject.activeSelf);

		dialog.LingQuButton();
		Assert.Equal(2000, CommandPoints.GetCommandPoints());
		Assert.False(dialog.LingquButtom.gameObject.activeSelf);
		Assert.True(dialog.Yilingqu[0].gameObject.activeSelf);
		Close(dialog);
		dialog = Open(topBar);
		Assert.False(dialog.LingquButtom.gameObject.activeSelf);
		Close(dialog);

		PlayerPrefs.SetString("Loginetime", DateTime.Now.AddDays(-1).ToString());
		dialog = Open(topBar);
		Assert.True(dialog.LingquButtom.gameObject.activeSelf);
		dialog.LingQuButton();
		Assert.Equal(grenades + 2, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
		Assert.Equal(2, PlayerPrefs.GetInt("Loginednum"));
		Close(dialog);

		// the seventh day's reward also closes the day
		PlayerPrefs.SetInt("Loginednum", 6);
		PlayerPrefs.SetString("Loginetime", DateTime.Now.AddDays(-1).ToString());
		dialog = Open(topBar);
		dialog.LingQuButton();
		Assert.Equal(7, PlayerPrefs.GetInt("Loginednum"));
		Assert.False(dialog.LingquButtom.gameObject.activeSelf);
	}

	[Fact]
	public void AfterSevenDaysTheSignInOpensATreasureBoxOfARandomReward()
	{
		Billing.Scene();
		TopBarLogic topBar = Billing.TopBar();
		EventDialogPrefab();
		PlayerPrefs.SetInt("Loginednum", 7);
		PlayerPrefs.SetString("Loginetime", DateTime.Now.AddDays(-1).ToString());
		EventDlgLogic dialog = Open(topBar);

		dialog.LingQuButton();
		Frames(1);
		Assert.Equal(8, PlayerPrefs.GetInt("Loginednum"));
		Assert.False(dialog.LingquButtom.gameObject.activeSelf);
		GameObject box = GameObject.Find("BaoXiang(Clone)");
		PopupController[] before = UnityEngine.Object.FindObjectsOfType<PopupController>();
		box.GetComponent<BaoXiang>().BaoXiaoEvent();
		Frames(1);
		Assert.False(box);
		Assert.Equal(before.Length + 1, UnityEngine.Object.FindObjectsOfType<PopupController>().Length);
	}

	[Fact]
	public void APurchaseInTheSevenDayEventOpensTheDaysGiftWhichIsClaimedOnce()
	{
		GameObject device = Billing.Scene();
		device.SendMessage("OnGetSeventBuyactivityTime", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss") + "#" + DateTime.Now.AddDays(6).ToString("yyyy-MM-dd HH:mm:ss"));
		Billing.TopBar().SetStatePlain(TopBarLogic.TopBarState.MapScreen);
		GameObject prefab = Make("Sevendaybuy");
		prefab.SetActive(false);
		prefab.AddComponent<Sevendaybuy>();
		Sevendaybuyitem day1 = Billing.Child(prefab.transform, "Day1").gameObject.AddComponent<Sevendaybuyitem>();
		day1.day = 1;
		foreach (string part in new string[] { "buttonhui", "button", "YilingquTag", "DayTag" })
			typeof(Sevendaybuyitem).GetField(part).SetValue(day1, Billing.Child(day1.transform, part).gameObject);
		Runtime.RegisterAsset("EventDlg/Sevendaybuy", prefab);
		Frames(1);
		Device.PayAnswer = Device.Paid;
		Make("ValuePrefab").AddComponent<RecommendLogic>().BuyValue();
		for (int i = 0; i < 30; i++) Runtime.Step(0.05f);

		GameObject dialog = GameObject.Find("Sevendaybuy(Clone)");
		day1 = dialog.GetComponentInChildren<Sevendaybuyitem>();
		Assert.True(day1.button.activeSelf);
		int bazookas = PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka);
		day1.SendMessage("lingqubtn");
		Assert.Equal(bazookas + 10, PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka));
		Assert.False(day1.button.activeSelf);
		Assert.True(day1.YilingquTag.activeSelf);
		dialog.GetComponent<Sevendaybuy>().exit();
		Frames(1);

		Make("ValuePrefab").AddComponent<RecommendLogic>().BuyValue();
		for (int i = 0; i < 30; i++) Runtime.Step(0.05f);
		Assert.Null(GameObject.Find("Sevendaybuy(Clone)"));
		Assert.StartsWith("1#", PlayerPrefs.GetString("lingqutag"));
	}

	[Fact]
	public void TheOnlineGiftGoesToTheStoreUntilAPurchaseThenIsReceivedOnce()
	{
		Billing.Scene();
		Billing.TopBar();
		Billing.StorePrefab();
		Transform container = Billing.Child(Make("EventDlg").transform, "ActivityContainer");
		Billing.Text(Billing.Child(container, "AddUpPayPanel"), "ActiveTimeText");
		Func<OnlineGiftPanel> open = () =>
		{
			GameObject go = Billing.Child(container, "OnlineGiftPanel").gameObject;
			go.SetActive(false);
			OnlineGiftPanel panel = go.AddComponent<OnlineGiftPanel>();
			panel.Btn_ReceiveIcon = Billing.Child(go.transform, "Receive").gameObject;
			panel.Btn_GoShopIcon = Billing.Child(go.transform, "GoShop").gameObject;
			panel.Btn_HaveReceiveIcon = Billing.Child(go.transform, "Received").gameObject;
			Billing.Text(go.transform, "ActiveTimeText");
			Billing.Text(go.transform, "ActiveDescription");
			go.SetActive(true);
			Frames(1);
			return panel;
		};
		OnlineGiftPanel gift = open();
		Assert.True(gift.Btn_GoShopIcon.activeSelf && !gift.Btn_ReceiveIcon.activeSelf);
		Application.SetStartLevel(GameSettings.mainMenuSceneName);
		gift.GoShop();
		Frames(1);
		Assert.NotNull(GameObject.Find("RealMoneyMenuNew(Clone)"));

		PlayerPrefs.SetInt("All_top_up", 6);
		gift = open();
		Assert.True(gift.Btn_ReceiveIcon.activeSelf);
		gift.ReceiveRewards();
		Assert.Equal(5000, CommandPoints.GetCommandPoints());
		gift = open();
		Assert.True(gift.Btn_HaveReceiveIcon.activeSelf && !gift.Btn_ReceiveIcon.activeSelf);
	}

	[Fact]
	public void TheLuckyDrawTurnsACardForFreeOrForMedalsAndGivesItsReward()
	{
		Billing.Scene();
		PlayerPrefs.SetInt("FreeClickGuessCount", 1);
		GameObject effects = Make("Flash");
		effects.SetActive(false);
		GameObject root = Make("LuckyGuess");
		root.SetActive(false);
		GuessManager guess = root.AddComponent<GuessManager>();
		HostRun.Lines("set LuckyGuess GuessManager.guessItems Name:cp500/Worth:1/Probability:1/showObj:cpicon");	// as the prefab holds it
		GuessCard[] cards = new GuessCard[2];
		for (int i = 0; i < 2; i++)
		{
			GuessCard card = cards[i] = Billing.Child(root.transform, "Card" + i).gameObject.AddComponent<GuessCard>();
			card.guessManager = guess;
			card.id = i;
			card.item = Billing.Child(card.transform, "Item");
			card.itemIcon = Billing.Child(card.item, "Icon").gameObject.AddComponent<MeshRenderer>();
			card.text = Billing.Text(card.item, "Text");
			card.openEffects = Billing.Child(card.transform, "Open").gameObject;
			card.closeEffects = Billing.Child(card.transform, "Closed").gameObject;
			card.finishEffects = effects;
		}
		root.SetActive(true);
		Frames(1);

		cards[0].SendMessage("ClickGuess");
		Frames(60);
		Assert.Equal("金币 X500", cards[1].text.Text);
		Assert.True(Scenes.PressPopupButton(TextManager.GetText("OK")));
		Frames(2);
		Assert.Equal(500, CommandPoints.GetCommandPoints());
		Assert.Equal(0, PlayerPrefs.GetInt("FreeClickGuessCount"));
		Assert.Equal(-1, guess.HaveSingleGuessID);

		DogTags.AddDogTags(25);
		cards[1].SendMessage("ClickGuess");
		Assert.Equal(5, DogTags.GetDogTags());
		Assert.Equal(1, guess.HaveSingleGuessID);
	}
}
