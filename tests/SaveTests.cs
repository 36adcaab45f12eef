using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	readonly string prefs = Path.GetTempFileName();

	sealed class NextRun : GameTest { }

	// Quits the game and starts it again on the same PlayerPrefs file, as two host runs with the same --prefs.
	void Restart()
	{
		PlayerPrefs.FilePath = null;
		new NextRun();
		PlayerPrefs.FilePath = prefs;
		HostRun.Scene("start");
		HostRun.Scene("MainMenuNew");
		Frames(2);
	}

	public override void Dispose()
	{
		PlayerPrefs.FilePath = null;
		File.Delete(prefs);
	}

	[Fact]
	public void ASavedGameComesBackAfterARestart()
	{
		PlayerPrefs.FilePath = prefs;
		HostRun.Scene("start");
		HostRun.Scene("MainMenuNew");
		HostRun.Lines("frames 2", "click MapScreen/UI/SoldierTsButton", "send MMSDK onSendPresents \"1#30|2#3|8#7\"",
			"send AndroidToU3DMsg SetSpecialCharge \"1#9#11#31#21|2#8#10#30#30|3#10#15#50#30|4#10#15#50#50|5#15#20#50#80|6#20#30#70#100|7#30#40#150#120\"",
			"send MMSDK setHpRelatedToLevel \"11#50|21#60\"", "send AndroidToU3DMsg setShowFuli \"1\"", "frames 2");
		MenuProperties.campaignProgress = 9;
		MenuProperties.SetLevelStars(4, 2);
		GameSettings.audioMusicVolume = 0.25f;
		SoldierStorage.SetLivingSoldierList(new List<SoldierStorage.SoldierData> { new SoldierStorage.SoldierData { id = 1, name = "Rex", xp = 2500f } });
		SaveSystem.Save();
		SaveSystem.SaveSoldiers();

		Restart();

		Assert.Equal(GameSettings.DailyLogin, CommandPoints.GetCommandPoints());
		Assert.Equal(30, DogTags.GetDogTags());
		Assert.Equal(3, PlayerInventory.getGrenadeAmount());
		Assert.Equal(9, MenuProperties.campaignProgress);
		Assert.Equal(2, MenuProperties.GetLevelStars(4));
		Assert.Equal(1, MenuProperties.LoginCount);
		Assert.Equal(0.25f, GameSettings.audioMusicVolume);
		Assert.Equal("11#50|21#60", GameSettings.hpRelatedToLevel);
		Assert.True(MenuProperties.bShowFuli);
		Assert.True(SpecialData.GetInstance().IfBuySpecial(PlayerPurchasedStuff.ItemType.medic));
		Assert.Equal(9, SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.grenadier].oneDayPrice);
		Assert.Equal("Rex", SoldierStorage.GetLivingSoldier().name);
	}

	[Fact]
	public void AVipKeptOverARestartStillEndsOnItsDay()
	{
		PlayerPrefs.FilePath = prefs;
		HostRun.Scene("start");
		HostRun.Scene("MainMenuNew");
		HostRun.Lines("frames 2", "send MMSDK onSendPresents 5#30", "frames 2");
		Assert.True(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Vip));
		MenuProperties.VipEndDate = DateTime.Now.AddDays(-1).Ticks;
		MenuProperties.lastLogin = DateTime.Now.AddDays(-1).Ticks;
		SaveSystem.Save();

		Restart();

		Assert.False(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Vip));
		Assert.False(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.CPx2));
		Assert.False(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.XPx2));
	}
}
