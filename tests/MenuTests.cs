using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MenuTests : GameTest
{
	static TopBarLogic TopBar() { return GameObject.Find("TopBar").GetComponent<TopBarLogic>(); }

	[Fact]
	public void MainMenuCountsANewDaysLoginAndEndsAnExpiredVip()
	{
		MenuProperties.lastLogin = DateTime.Now.AddDays(-1).Ticks;
		MenuProperties.LoginCount = 4;
		MenuProperties.VipEndDate = DateTime.Now.AddDays(-1).Ticks;
		foreach (ItemBase.ItemName item in new[] { ItemBase.ItemName.Vip, ItemBase.ItemName.CPx2, ItemBase.ItemName.XPx2 })
		{
			PlayerInventory.IncreaseAmountByOne(item);
			ShopInventory.SetToSoldOut(item);
		}
		HostRun.Scene("MainMenuNew");
		Frames(2);

		Assert.Equal(5, MenuProperties.LoginCount);
		Assert.False(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Vip));
		Assert.False(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.CPx2));
		Assert.False(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.XPx2));
		Assert.False(ShopInventory.IsItemBought(ItemBase.ItemName.Vip));
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void AVipEndingTodayStaysAndASecondVisitTheSameDayIsNotCounted()
	{
		MenuProperties.lastLogin = DateTime.Now.AddDays(-1).Ticks;
		MenuProperties.VipEndDate = DateTime.Now.Ticks;
		PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.Vip);
		HostRun.Scene("MainMenuNew");
		Frames(2);
		Application.LoadLevel("MainMenuNew");
		Frames(1);
		HostRun.Scene("MainMenuNew");
		Frames(2);

		Assert.Equal(1, MenuProperties.LoginCount);
		Assert.True(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Vip));
	}

	[Fact]
	public void FirstVisitAfterTheBootCampGivesCommandPointsAndMedalsOnce()
	{
		MenuProperties.nextLevel = 1;
		MenuProperties.campaignProgress = 1;
		HostRun.Scene("MainMenuNew");
		Frames(30);
		Assert.True(Scenes.PressPopupButton(TextManager.GetText("OK")));
		Application.LoadLevel("MainMenuNew");
		Frames(1);
		HostRun.Scene("MainMenuNew");
		Frames(30);

		Assert.Equal(GameSettings.CpFirstTimeLogin, CommandPoints.GetCommandPoints());
		Assert.Equal(GameSettings.CpFirstTimeLogin, CommandPoints.GetPermanentCommandPoints());
		Assert.Equal(GameSettings.MedalFirstTimeLogin, DogTags.GetDogTags());
		Assert.False(Scenes.PressPopupButton(TextManager.GetText("OK")));
	}

	[Fact]
	public void BackOnTheMainScreenAsksBeforeLeavingTheGame()
	{
		HostRun.Scene("MainMenuNew");
		Frames(2);
		Input.PressKey(KeyCode.Escape);
		Frames(2);
		Assert.True(Scenes.PressPopupButton(TextManager.GetText("NO")));
		Frames(2);
		Assert.DoesNotContain("exitGame()", Device.Calls);

		Input.PressKey(KeyCode.Escape);
		Frames(2);
		Assert.True(Scenes.PressPopupButton(TextManager.GetText("YES")));
		Frames(2);
		Assert.Contains("exitGame()", Device.Calls);
	}

	[Theory]
	[InlineData(1, TopBarLogic.TopBarState.MainScreen)]
	[InlineData(0, TopBarLogic.TopBarState.MapScreen)]
	public void BackFromTheMapReturnsToTheMainScreenButNotWhileTheBootCampIsShown(int progress, TopBarLogic.TopBarState after)
	{
		MenuProperties.campaignProgress = progress;
		HostRun.Scene("MainMenuNew");
		HostRun.Lines("frames 2", "click MainScreen/2D/Forward", "frames 20");
		Assert.Equal(TopBarLogic.TopBarState.MapScreen, TopBar().GetState());
		Assert.False(TopBar().mainScreenLogic.gameObject.activeSelf);

		HostRun.Lines("key Escape", "frames 2");
		Assert.Equal(after, TopBar().GetState());
		Assert.Equal(after == TopBarLogic.TopBarState.MainScreen, TopBar().mainScreenLogic.gameObject.activeSelf);
	}

	[Fact]
	public void ChineseDeviceLoadsTheChineseTextsAndFont()
	{
		Application.systemLanguage = SystemLanguage.Chinese;
		Runtime.RegisterAsset("Languages/Chinese", new TextAsset("OK=好"));
		Runtime.RegisterAsset("Chinese/chinese", new TextAsset("font"));
		HostRun.Scene("MainMenuNew");
		HostRun.Lines("new Title", "add Title SpriteText", "add Title ChineseAssets", "frames 2");

		Assert.Equal("好", TextManager.GetText("OK"));
		Assert.Equal("font", GameObject.Find("Title").GetComponent<SpriteText>().font.text);
		Vector3 clickVolume = GameObject.Find("ClickVolume(Clone)").transform.localScale;
		Assert.Equal(new Vector3(GameSettings.audioEffectVolume, 1f, 0f), clickVolume);
	}
}
