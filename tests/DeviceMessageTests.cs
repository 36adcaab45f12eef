using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DeviceMessageTests : GameTest
{
	const string SpecialistPrices = "1#9#11#31#21|2#8#10#30#30|3#10#15#50#30|4#10#15#50#50|5#15#20#50#80|6#20#30#70#100|7#30#40#150#120";

	static void KeptObjects()
	{
		HostRun.Lines("new AndroidToU3DMsg", "add AndroidToU3DMsg AndroidToU3DUIMsgCtrl", "new MMSDK", "add MMSDK MMSDK", "frames 1");
	}

	[Fact]
	public void ServerPushesPricesRulesAndStartItems()
	{
		KeptObjects();
		HostRun.Lines("send MMSDK onGetGameItemNum \"1|2|3\"", "send MMSDK setRelivePrice \"12\"", "send MMSDK setAutoBuyItemNum \"5\"",
			"send MMSDK setHpRelatedToLevel \"150#180\"", "send AndroidToU3DMsg setAutoPay \"1\"", "send AndroidToU3DMsg OnUseSdkBuyItem \"true\"",
			"send AndroidToU3DMsg SetSpecialCharge \"" + SpecialistPrices + "\"", "send AndroidToU3DMsg OnGetEquipmentPrice \"90#90#70#70#50#50#50\"",
			"send AndroidToU3DMsg onGetAllActivityList \"73|2099-01-01 23:59:59|2016-02-25#\"");

		Assert.Equal("1|2|3", LevelStatics.MissionStartItem);
		Assert.Equal(12, GameSettings.resurrectionPriceInMedals);
		Assert.Equal(5, MenuProperties.AutoBuyItemNum);
		Assert.Equal("150#180", GameSettings.hpRelatedToLevel);
		Assert.Equal(18, MenuProperties.AutoPayMoney);
		Assert.True(GameSettings.useSdkBuy);
		Assert.Equal(9, SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.grenadier].oneDayPrice);
		Assert.Equal(9, LocalDataManager.readData<SpecialData>().spDic[PlayerPurchasedStuff.ItemType.grenadier].oneDayPrice);
		Assert.Equal("90", EquipmentTopBuy.EquipPrice[PlayerUpgrades.Type.Barrel]);
		Assert.True(GameSettings.ZombieRank);
		Assert.False(GameSettings.ZombieRankActivitisEnd);

		// the ranking runs to its end time, also on its last day
		PlayerPrefs.SetInt("ZombieWeeklyRank_Reward", 1);
		HostRun.Lines("send AndroidToU3DMsg onGetAllActivityList \"73|" + System.DateTime.Now.AddHours(2).ToString("yyyy-MM-dd HH:mm:ss") + "|2016-02-25#\"");
		Assert.False(GameSettings.ZombieRankActivitisEnd);
		Assert.False(PlayerPrefs.HasKey("ZombieWeeklyRank_Reward"));
	}

	[Fact]
	public void ValuesOutOfTheirRangeAreIgnored()
	{
		KeptObjects();
		int price = GameSettings.resurrectionPriceInMedals, items = MenuProperties.AutoBuyItemNum, pay = MenuProperties.AutoPayMoney;
		string hp = GameSettings.hpRelatedToLevel;
		HostRun.Lines("send MMSDK setRelivePrice \"101\"", "send MMSDK setAutoBuyItemNum \"20\"", "send MMSDK setHpRelatedToLevel \"150\"",
			"send AndroidToU3DMsg setAutoPay \"3\"", "send AndroidToU3DMsg OnGetEquipmentPrice \"1#2\"");

		Assert.Equal(price, GameSettings.resurrectionPriceInMedals);
		Assert.Equal(items, MenuProperties.AutoBuyItemNum);
		Assert.Equal(hp, GameSettings.hpRelatedToLevel);
		Assert.Equal(pay, MenuProperties.AutoPayMoney);
		Assert.Equal("100", EquipmentTopBuy.EquipPrice[PlayerUpgrades.Type.Barrel]);
	}

	[Fact]
	public void AServerRequestIsAnsweredThroughReceiveServerData()
	{
		KeptObjects();
		HostRun.Scene("MainMenuNew");
		Frames(2);
		DogTags.AddDogTags(50);
		BonusLevelManager.bonusLevelData.ResetNeed = 20;
		MapScreenLogic map = GameObject.Find("MapScreen/UI").GetComponent<MapScreenLogic>();
		map.RequestResetCount();
		Assert.Contains("sendMessageToSvr(42, )", Device.Calls);

		HostRun.Lines("send AndroidToU3DMsg ReceiveServerData \"41:1|3\"", "send AndroidToU3DMsg ReceiveServerData \"42:3|5|25\"",
			"send AndroidToU3DMsg ReceiveServerData \"42:1|1|1\"");

		Assert.Equal(30, DogTags.GetDogTags());
		Assert.Equal(3, BonusLevelManager.bonusLevelData.RemainNum);
		Assert.Equal(5, BonusLevelManager.bonusLevelData.MaxNum);
		Assert.Equal(25, BonusLevelManager.bonusLevelData.ResetNeed);
	}
}
