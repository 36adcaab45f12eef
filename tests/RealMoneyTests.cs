using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Scene parts of the real-money store and the menus around it, for the store, bonus and event tests.
public static class Billing
{
	/// <summary>The kept device message object (language, save, purchase records), the 2D camera, the popup
	/// prefab and the purchase's wait indicator prefab.</summary>
	public static GameObject Scene()
	{
		GameObject device = new GameObject("AndroidToU3DMsg");
		device.AddComponent<AndroidToU3DUIMsgCtrl>();
		Scenes.Camera2D();
		Scenes.PopupPrefab();
		GameObject wait = new GameObject("WaitIndicator");
		wait.SetActive(false);
		wait.AddComponent<WaitIndicator>();
		Runtime.RegisterAsset("EventDlg/WaitIndicator", wait);
		return device;
	}

	/// <summary>The main menu's top bar.</summary>
	public static TopBarLogic TopBar()
	{
		GameObject go = new GameObject("TopBar");
		go.SetActive(false);
		go.tag = "TopBar";
		new GameObject("CommunityButton").transform.parent = Child(go.transform, "TopLeft");
		TopBarLogic topBar = go.AddComponent<TopBarLogic>();
		topBar.CPAmount = Child(go.transform, "CP").gameObject.AddComponent<SpriteText>();
		topBar.MedalAmount = Child(go.transform, "Medals").gameObject.AddComponent<SpriteText>();
		topBar.showDebugButtons = false;
		go.SetActive(true);
		return topBar;
	}

	/// <summary>The store prefab: each part a text with an icon, under a button of its own; a CP pack 1 button.</summary>
	public static void StorePrefab()
	{
		GameObject root = new GameObject("RealMoneyMenuNew");
		root.SetActive(false);
		RealMoneyMenuNew menu = root.AddComponent<RealMoneyMenuNew>();
		foreach (FieldInfo f in typeof(RealMoneyMenuNew).GetFields())
			if (f.FieldType == typeof(Transform))
			{
				Transform button = Child(root.transform, f.Name + "Button");
				button.gameObject.AddComponent<UIActionBtn>();
				Transform part = Child(button, f.Name);
				part.gameObject.AddComponent<SpriteText>();
				Child(part, "Icon").gameObject.AddComponent<MeshRenderer>();
				f.SetValue(menu, part);
			}
		RealMoneyItemButton cp1 = Child(menu.cpPage, "Cp1").gameObject.AddComponent<RealMoneyItemButton>();
		cp1.itemId = ItemBase.ItemName.CpPackage1;
		cp1.logic = menu;
		Runtime.RegisterAsset("RealMoney/RealMoneyMenuNew", root);
	}

	public static Transform Child(Transform parent, string name)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

	public static SpriteText Text(Transform parent, string name)
	{
		return Child(parent, name).gameObject.AddComponent<SpriteText>();
	}
}

public class RealMoneyTests : GameTest
{
	static void Settle()
	{
		for (int i = 0; i < 30; i++) Runtime.Step(0.05f);
	}

	[Fact]
	public void StoreGrantsACpPackOnlyWhenTheBillingAnswersPaid()
	{
		Billing.Scene();
		TopBarLogic topBar = Billing.TopBar();
		Billing.StorePrefab();
		Frames(1);
		topBar.ShopButton();
		Frames(5);
		GameObject store = GameObject.Find("RealMoneyMenuNew(Clone)");
		RealMoneyItemButton cp1 = store.GetComponentInChildren<RealMoneyItemButton>();

		cp1.Click();
		Settle();
		Assert.Equal(0, CommandPoints.GetCommandPoints());
		Assert.Equal(0, PlayerPrefs.GetInt("All_top_up", 0));
		Assert.Contains(TalkingDataGA.Calls, c => c.Contains(TextManager.GetText("PURCHASE_FAILED_ERROR")));
		Assert.False(IAPagent.IsPurchaseHappening());
		Assert.Equal(1f, Time.timeScale);

		Device.PayAnswer = Device.Paid;
		cp1.Click();
		Settle();
		Assert.Equal(GameSettings.realMoneyMenuCommandPoints1, CommandPoints.GetCommandPoints());
		Assert.Equal(6, PlayerPrefs.GetInt("All_top_up"));
		Assert.Equal("15 000", store.GetComponent<RealMoneyMenuNew>().cpCount.GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void TooFewMedalsTopUpWithAMedalPackThenTheItemIsBought()
	{
		Billing.Scene();
		int price = ShopInventory.GetItem(ItemBase.ItemName.ItemPack).GetPrice().medalPrice;
		int grenades = PlayerInventory.GetAmount(ItemBase.ItemName.Grenade);
		RecommendLogic offer = Make("SuperPropPrefab").AddComponent<RecommendLogic>();
		offer.RecommendDlg = offer.transform;
		Frames(1);

		offer.BuySuperProp();
		Settle();
		Assert.Contains("showPaySDK(MMSDK, paycode, , 3000, medal3", string.Join(";", Device.Calls));
		Assert.Equal(0, DogTags.GetDogTags());
		Assert.Equal(grenades, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
		Assert.False(ShopInventory.isAutoPay());

		Device.PayAnswer = Device.Paid;
		offer.BuySuperProp();
		Settle();
		Assert.Equal(GameSettings.realMoneyMenuMedals3 - price, DogTags.GetDogTags());
		Assert.Equal(grenades + 8, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
	}

	[Fact]
	public void PaidUpsellOffersGrantVipAndTheSpecialPresent()
	{
		Billing.Scene();
		GameObject map = Make("MapUI");
		map.SetActive(false);
		VIPManager vip = Billing.Child(map.transform, "Vip").gameObject.AddComponent<VIPManager>();
		vip.vipTime = Billing.Text(vip.transform, "Days");
		SpecialPresentManager gifts = Billing.Child(map.transform, "Gifts").gameObject.AddComponent<SpecialPresentManager>();
		gifts.SpecialPresent = Billing.Child(gifts.transform, "SpecialPresent").gameObject;
		gifts.RookiePack = Billing.Child(gifts.transform, "RookiePack").gameObject;
		gifts.ValuePack = Billing.Child(gifts.transform, "ValuePack").gameObject;
		gifts.FuliPack = Billing.Child(gifts.transform, "FuliPack").gameObject;
		Billing.Child(gifts.transform, "SupportPackButton");
		gifts.curve = AnimationCurve.Linear(0, 1, 1, 1);
		map.SetActive(true);
		Frames(1);
		Assert.Equal(" ", vip.vipTime.Text);
		Assert.True(gifts.SpecialPresent.activeSelf);
		Device.PayAnswer = Device.Paid;

		Make("VIPPrefab").AddComponent<RecommendLogic>().buyVIP();
		Settle();
		Assert.Equal(GameSettings.VIP_Days + "天", vip.vipTime.Text);
		Assert.True(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.CPx2) && PlayerInventory.DoesPlayerHave(ItemBase.ItemName.XPx2));
		Assert.Equal(BonusLevelManager.AddMaxUpper, BonusLevelManager.bonusLevelData.RemainNum);

		Make("SpecialPresentPrefab").AddComponent<RecommendLogic>().BuySpecialPresent();
		Settle();
		Assert.Equal(5000, CommandPoints.GetCommandPoints());
		Assert.False(gifts.SpecialPresent.activeSelf);
		Assert.True(gifts.RookiePack.activeSelf);
	}

	[Fact]
	public void DoubleRewardsFromTheServerDoubleAPaidPackUntilTheirEnd()
	{
		GameObject device = Billing.Scene();
		device.SendMessage("OnControlDoubleRewards", "|" + DateTime.Now.AddDays(2).ToString("yyyy-MM-dd HH:mm:ss"));
		DoubleRewardsShow badge = Make("DoubleRewards").AddComponent<DoubleRewardsShow>();
		badge.CountdownText = new SpriteText[] { Billing.Text(badge.transform, "Countdown") };
		Frames(2);
		Assert.StartsWith("47:59:", badge.CountdownText[0].Text);

		Device.PayAnswer = Device.Paid;
		Make("ValuePrefab").AddComponent<RecommendLogic>().BuyValue();
		Settle();
		Assert.Equal(2 * GameSettings.realMoneyValueCP, CommandPoints.GetCommandPoints());

		device.SendMessage("OnControlDoubleRewards", "|" + DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"));
		DoubleRewardsShow ended = Make("DoubleRewards2").AddComponent<DoubleRewardsShow>();
		ended.CountdownText = new SpriteText[0];
		Frames(2);
		Assert.Equal(1, GameSettings.DoubleRewardsSDK);
		Assert.Equal(Vector3.zero, ended.transform.localScale);
	}

	[Fact]
	public void CumulativeRechargeRewardsAReachedTierAndSendsAShortPlayerToTheStore()
	{
		Billing.Scene();
		TopBarLogic topBar = Billing.TopBar();
		Billing.StorePrefab();
		PlayerPrefs.SetInt("All_top_up", 6);
		GameObject panel = Make("AddUpPay");
		panel.SetActive(false);
		UIScrollList list = Billing.Child(panel.transform, "List").gameObject.AddComponent<UIScrollList>();
		AddUpPayItem[] tiers = new AddUpPayItem[2];
		for (int n = 1; n <= 2; n++)
		{
			Transform item = Billing.Child(Billing.Child(list.transform, "ItemContainer" + n), "Item");
			foreach (string name in new string[] { "Btn_HaveReceiveIcon", "Btn_PayIcon", "Btn_ReceiveIcon" }) Billing.Child(item, name);
			Transform icons = Billing.Child(item, "IconsProps");
			foreach (string name in new string[] { "CpLogoButton", "MedalsButton", "GrenadeButton", "BazookaButton", "AirStrikeButton" }) Billing.Child(icons, name);
			Billing.Text(item, "RealPrice");
			Billing.Text(item, "currentRealPrice");
			tiers[n - 1] = Billing.Child(item, "Logic").gameObject.AddComponent<AddUpPayItem>();
		}
		list.sceneItems = new GameObject[] { list.transform.GetChild(0).gameObject, list.transform.GetChild(1).gameObject };
		panel.AddComponent<AddUpPay>();
		panel.SetActive(true);
		Frames(2);
		Assert.Equal(6, tiers[0].addUpPayValue);
		Assert.Equal(Vector3.zero, tiers[0].transform.parent.Find("Btn_PayIcon").localScale);

		tiers[0].Click_Get();
		Assert.Equal(5000, CommandPoints.GetCommandPoints());
		Assert.Equal(20, DogTags.GetDogTags());
		Assert.NotEqual(Vector3.zero, tiers[0].transform.parent.Find("Btn_HaveReceiveIcon").localScale);
		Assert.Equal(Vector3.zero, tiers[0].transform.parent.Find("Btn_ReceiveIcon").localScale);

		tiers[1].Click_Get();
		Frames(2);
		Assert.Equal(5000, CommandPoints.GetCommandPoints());
		Assert.NotNull(GameObject.Find("RealMoneyMenuNew(Clone)"));
	}
}
