using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class BonusLevelTests : GameTest
{
	const string BonusData = "40:1|3|3|0|111|0|1000|0|500|0|开启时间 周一||20";

	// The map's bonus level button asks the server for the bonus data; the device passes the answer on.
	static void MapVisit(GameObject device, string answer)
	{
		Make("BonusLevel").AddComponent<BonusLevelManager>();
		Frames(1);
		device.SendMessage("ReceiveServerData", answer);
	}

	// The map's bonus level panel, with its buy button.
	static BuyBonusLevel BonusUnlockProp()
	{
		BuyBonusLevel buy = Billing.Child(Make("BonusUnlockProp").transform, "Panel").gameObject.AddComponent<BuyBonusLevel>();
		buy.Buy_Button = Billing.Child(buy.transform, "Buy").gameObject;
		return buy;
	}

	[Fact]
	public void TheServersBonusDataSetsThePlayCountsAndVipAddsTwo()
	{
		GameObject device = Billing.Scene();
		MapVisit(device, BonusData);
		Assert.Contains("sendMessageToSvr(40, )", Device.Calls);
		Assert.True(BonusLevelManager.bonusLevelData.isInit);
		Assert.Equal(3, BonusLevelManager.bonusLevelData.RemainNum);
		Assert.Equal(1000, BonusLevelManager.bonusLevelData.Output1Amount);
		Assert.Equal(20, BonusLevelManager.bonusLevelData.ResetNeed);

		MenuProperties.VipEndDate = DateTime.Now.AddDays(3).Ticks;
		PlayerPrefs.SetString("VipEndDate", MenuProperties.VipEndDate.ToString());
		MapVisit(device, BonusData);
		Assert.Equal(3 + BonusLevelManager.AddMaxUpper, BonusLevelManager.bonusLevelData.MaxNum);

		MapVisit(device, "40:1|3|three");
		Assert.False(BonusLevelManager.bonusLevelData.isInit);
	}

	[Fact]
	public void TheBonusLevelsUnlockOnlyWhenTheBillingAnswersPaid()
	{
		Billing.Scene();
		Billing.Child(Make("MapScreen").transform, "UI").gameObject.AddComponent<MapScreenLogic>().enabled = false;
		BuyBonusLevel buy = BonusUnlockProp();
		Frames(1);

		buy.StartGameTank();
		Frames(2);
		Assert.True(Scenes.PressPopupButton(TextManager.GetText("YES")));
		for (int i = 0; i < 30; i++) Runtime.Step(0.05f);
		Assert.False(ShopInventory.IsItemBought(ItemBase.ItemName.UnlockBonusLevel));
		Assert.True(buy.Buy_Button.activeSelf);

		Device.PayAnswer = Device.Paid;
		buy.BuyBonus();
		for (int i = 0; i < 30; i++) Runtime.Step(0.05f);
		Assert.True(ShopInventory.IsItemBought(ItemBase.ItemName.UnlockBonusLevel));
		Assert.False(buy.Buy_Button.activeSelf);
	}

	[Fact]
	public void AnUnlockedBonusLevelStartsWhenTheServerGrantsAPlayAndUsesOne()
	{
		HostRun.Lines("new AndroidToU3DMsg", "add AndroidToU3DMsg AndroidToU3DUIMsgCtrl", "frames 1");
		MapTests.OpenMap(3);
		MapVisit(GameObject.Find("AndroidToU3DMsg"), BonusData);
		BuyBonusLevel buy = BonusUnlockProp();
		Device.PayAnswer = Device.Paid;
		buy.BuyBonus();
		for (int i = 0; i < 30; i++) Runtime.Step(0.05f);

		buy.StartGameTank();
		Assert.False(GameObject.Find("MapScreen/UI").GetComponent<MapScreenLogic>().DifficultySection.activeSelf);
		HostRun.Lines("send AndroidToU3DMsg ReceiveServerData \"41:\"");
		Assert.Equal(3, BonusLevelManager.bonusLevelData.RemainNum);
		buy.StartGameTank();
		HostRun.Lines("send AndroidToU3DMsg ReceiveServerData \"41:1\"");
		Assert.Equal(2, BonusLevelManager.bonusLevelData.RemainNum);
	}

	[Fact]
	public void TheBonusDebriefPaysTheServersRewardsForAWinOnly()
	{
		GameObject device = Billing.Scene();
		MapVisit(device, BonusData);
		GameObject buttons = Make("InGameButtons", "InGameButtons");
		buttons.AddComponent<InGameButtonsNew>();
		Transform dialog = Billing.Child(buttons.transform, "ZombieDebriefDialog");
		Billing.Child(dialog, "BlackPlane").gameObject.AddComponent<MeshRenderer>();
		Transform scores = Billing.Child(Billing.Child(dialog, "FG"), "UpdateScores");
		BonusDebrief debrief = scores.gameObject.AddComponent<BonusDebrief>();
		debrief.counterAudio = scores.gameObject.AddComponent<AudioSource>();
		debrief.topic = Billing.Text(scores, "Topic");
		debrief.mainMission = Billing.Text(scores, "Main");
		debrief.bonusMission = Billing.Text(scores, "Bonus");
		debrief.cpAward = Billing.Text(scores, "Cp");
		debrief.levelSuccess = Billing.Child(scores, "Success").gameObject;
		debrief.levelFailure = Billing.Child(scores, "Failure").gameObject;
		debrief.stamp = Billing.Child(scores, "Stamp").gameObject;
		Frames(1);

		debrief.Launch_Bonus(false);
		Assert.Equal("0", debrief.cpAward.Text);
		Assert.Equal(0, CommandPoints.GetCommandPoints());

		LevelStatics.AddSuccessfulSecondaryMission();
		debrief.Launch_Bonus(true);
		Assert.Equal("1500", debrief.cpAward.Text);
		Assert.Equal(1500, CommandPoints.GetCommandPoints());
		Assert.True(debrief.levelSuccess.activeSelf);
	}
}
