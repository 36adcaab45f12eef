// The in-mission HQ store and quick buys paid with command points, and the map menu's intel pack.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class HqShopTests : GameTest
{
	InGameMenuNew menu;
	CharacterSoldier[] squad;

	void StartMission(int commandPoints)
	{
		MissionScene.Save(3, commandPoints, 0, 2, 1);
		MissionScene.Level(3);
		Scenes.PopupPrefab();
		Frames(20);
		menu = Object.FindObjectOfType<InGameMenuNew>();
		squad = Object.FindObjectsOfType<CharacterSoldier>();
		foreach (CharacterSoldier soldier in squad) soldier.hitPoints -= 10;
	}

	void Click(string path)
	{
		menu.transform.parent.Find(path).GetComponent<UIActionBtn>().Click();
		Frames(1);
	}

	static string[] Popups()
	{
		return Object.FindObjectsOfType<PopupController>().Select(p => p.textToShow).ToArray();
	}

	[Fact]
	public void BoughtCartIsPaidWithCommandPointsAndComesDownInASupplyCrate()
	{
		StartMission(2000);
		menu.transform.parent.GetComponent<InGameButtonsNew>().HQButton();
		Assert.True(PauseGame.IsPaused());
		Click("InGameMenu/MedipackButton");
		Click("InGameMenu/GrenadeButton");
		Click("InGameMenu/GrenadeButton");
		Assert.Equal("1 800", menu.totalPriceText.GetComponent<SpriteText>().Text);
		Assert.Equal("2", menu.grenadeNumberText.GetComponent<SpriteText>().Text);

		Click("InGameMenu/BuyButton");
		Assert.Equal(200, CommandPoints.GetCommandPoints());
		Assert.All(squad, s => Assert.True(s.IsFullHitPoints()));
		Assert.False(PauseGame.IsPaused());
		GameObject crate = GameObject.Find("CombinationDrop(Clone)/SupplyCrate");
		int grenades = PlayerInventory.GetAmount(ItemBase.ItemName.Grenade);

		crate.SendMessage("OnTriggerEnter", squad[0].collider);
		Frames(1);
		Assert.Equal(grenades + 2, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
		Assert.False(crate);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void CartCostingMoreThanHeldAndASecondMedipackAreRefused()
	{
		StartMission(2000);
		menu.transform.parent.GetComponent<InGameButtonsNew>().HQButton();
		Click("InGameMenu/MedipackButton");
		Click("InGameMenu/MedipackButton");
		Assert.Equal(new[] { "INGAME_SHOP_SORRY_MEDIPACK" }, Popups());
		Assert.Equal("1", menu.medipackNumberText.GetComponent<SpriteText>().Text);

		Frames(30);
		Click("InGameMenu/SpeedBoostButton");
		Assert.Contains("POPUP_NO_CP_BODY", Popups());
		Assert.Equal("", menu.speedboostNumberText.GetComponent<SpriteText>().Text);
		Assert.Equal("1 800", menu.totalPriceText.GetComponent<SpriteText>().Text);
		Assert.Equal(2000, CommandPoints.GetCommandPoints());
	}

	[Fact]
	public void QuickMedipackHealsOnlyAHurtSquadAndAsksForCommandPointsWhenShort()
	{
		StartMission(2000);
		menu.QuickBuyMedipack();
		Assert.Equal(200, CommandPoints.GetCommandPoints());
		Assert.All(squad, s => Assert.True(s.IsFullHitPoints()));

		menu.QuickBuyMedipack();
		Assert.Equal(200, CommandPoints.GetCommandPoints());

		squad[0].hitPoints -= 10;
		menu.QuickBuyMedipack();
		Frames(2);
		Assert.Equal(200, CommandPoints.GetCommandPoints());
		Assert.False(squad[0].IsFullHitPoints());
		Assert.Contains(Device.Calls, c => c.StartsWith("showPaySDK"));
	}

	[Fact]
	public void IntelPackFromTheMapMenuIsBoughtOnce()
	{
		StartMission(300);
		InGameMapMenu map = Object.FindObjectOfType<InGameMapMenu>();
		menu.transform.parent.GetComponent<InGameButtonsNew>().MapButton();
		Click("MapMenu/IntelPackButton");
		Assert.Equal(new[] { "POPUP_NO_CP_BODY" }, Popups());
		Assert.False(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Intelpack));

		CommandPoints.AddCommandPoints(500);
		Frames(30);
		Click("MapMenu/IntelPackButton");
		Assert.Equal(400, CommandPoints.GetCommandPoints());
		Assert.True(PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Intelpack));
		Assert.Equal("400", map.cpAmountText.GetComponent<SpriteText>().Text);
		Click("MapMenu/IntelPackButton");
		Assert.Equal(400, CommandPoints.GetCommandPoints());

		Assert.False(menu.IsAllowedBuy(ItemBase.ItemName.Intelpack, false));
	}
}
