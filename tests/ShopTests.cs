using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static SquadScene;

// The squad screen's shops: equipment upgrades (and the offers and trial around missions), weapons,
// the map's uniform offer and the mission item shop.
public class ShopTests : GameTest
{
	SquadLogic squad;

	SquadLogic Open(int medals, int cp = 0)
	{
		SquadScene.Start();
		squad = Squad();
		Frames(2);
		DogTags.SetDogTags(medals);
		CommandPoints.SetCommandPoints(cp);
		return squad;
	}

	static ProgressBarSize Bar(GameObject root, string path)
	{
		At(root, path).AddComponent<BoxCollider>();
		return Add<ProgressBarSize>(root, path);
	}

	// the upgrade selection prefab (SquadLogic.upgradeSelectionPrefab), opened by the squad's gun button
	UpgradeLogic OpenUpgrades()
	{
		GameObject p = new GameObject("Upgrades");
		p.SetActive(false);
		PointerSlider slider = Add<PointerSlider>(p, "Slider");
		foreach (string n in new string[] { "kuang", "fangdanyi", "jun-zhang", "xie-zi", "qiangtou_red", "qiangshen_red", "miaozhunjing_red", "zidan_red" }) At(p, "Gun/" + n);
		Add<gunShow>(p, "Gun").pointerSlider = slider;
		foreach (string n in new string[] { "shanghaizhi", "mingzhonglv", "danliang", "shecheng", "fangyu", "chushidengji", "yidongsudu" })
		{
			Itemcontrol row = Add<Itemcontrol>(p, "Values/" + n);
			row.CurrData = Add<SpriteText>(row.gameObject, "Curr").gameObject;
			row.TarData = Add<SpriteText>(row.gameObject, "Tar").gameObject;
			row.Progressbar = Add<UIProgressBar>(row.gameObject, "Bar").gameObject;
			row.MaxElePar = At(row.gameObject, "Max");
		}
		Add<UpgradeControl>(p, "Values").equiptotoptext = Add<SpriteText>(p, "ToTopPrice").gameObject;
		UpgradeLogic logic = Add<UpgradeLogic>(p, "Logic");
		Parts(logic, "itemInfo", "scrollList", "cpAmount", "medalAmount", "UpgradeToLevel", "itemName", "itemDesc", "UpgradedToFull", "rings",
			"progressBarGO", "buySectionGO", "Discount20", "Discount40", "Discount50", "AllToTopButton", "AllToTopButtonAnim");
		foreach (string n in new string[] { "Rank", "Rifle4", "Rifle3", "Rifle2", "Rifle", "Boot", "Armor" }) At(logic.itemInfo.gameObject, n);
		logic.barNow = Bar(logic.progressBarGO, "Now");
		logic.barNext = Bar(logic.progressBarGO, "Next");
		logic.PriceInfo = At(logic.buySectionGO, "PriceInfo");
		foreach (string n in new string[] { "TextOR", "BuyButtonCP", "BuyButtonMedals" }) At(logic.PriceInfo, n);
		logic.AllToTopButtonAnim.AddComponent<onebtnanim>();
		logic.scrollList.sceneItems = new GameObject[] { At(logic.scrollList.gameObject, "Armor"), At(logic.scrollList.gameObject, "Barrel") };
		foreach (GameObject item in logic.scrollList.sceneItems)
		{
			Bar(item, "BarCurrent");
			At(item, "Item/selection");
			UpgradeItemButton button = Add<UpgradeItemButton>(item, "Item/itemLogic");
			button.itemId = (PlayerUpgrades.Type)Enum.Parse(typeof(PlayerUpgrades.Type), item.name);
			button.logic = logic;
		}
		p.AddComponent<UpgradesSelectionUpdater>();
		Runtime.RegisterAsset("Upgrades", p);
		squad.upgradeSelectionPrefab = p.transform;
		squad.GunButton();
		Frames(40);
		return UnityEngine.Object.FindObjectOfType<UpgradeLogic>();
	}

	[Fact]
	public void UpgradeBoughtWithCommandPointsAndTooFewOffersATopUpThatUnpaidGrantsNothing()
	{
		Open(0, 4000);
		UpgradeLogic logic = OpenUpgrades();
		Assert.Equal("Armor", logic.itemName.Text);

		logic.BuySelectedCP();
		Assert.Equal(1, PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor));
		Assert.Equal(1000, CommandPoints.GetCommandPoints());
		Assert.Equal(PlayerUpgrades.GetValue(PlayerUpgrades.Type.Armor, 0), GameSettings.upgradeAddedHitPoints);

		Pay(logic.BuySelectedCP);
		Assert.True(TopUpOffered("cp3"));
		Assert.Equal(1, PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor));
		Assert.Equal(1000, CommandPoints.GetCommandPoints());
	}

	[Fact]
	public void ToTopForMedalsThenNothingIsLeftToBuy()
	{
		Open(150, 99999);
		UpgradeLogic logic = OpenUpgrades();

		logic.BuySelectedMedalsToTop();
		Frames(20);
		Assert.Equal(5, PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor));
		Assert.Equal(150 - int.Parse(EquipmentTopBuy.EquipPrice[PlayerUpgrades.Type.Armor]), DogTags.GetDogTags());
		Assert.True(logic.UpgradedToFull.activeSelf);

		logic.BuySelectedCP();
		logic.BuySelectedMedals();
		logic.BuySelectedMedalsToTop();
		Assert.Equal(5, PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor));
		Assert.Equal(99999, CommandPoints.GetCommandPoints());
		Assert.Equal(50, DogTags.GetDogTags());
		Assert.False(Device.Calls.Exists(c => c.StartsWith("showPaySDK")));
	}

	[Theory]
	[InlineData(120, 5)]
	[InlineData(30, 0)]
	public void ArmorOfferBeforeMissionSixSellsToTopOrTheMissionStartsAnyway(int medals, int armor)
	{
		MenuProperties.nextLevel = 6;
		MenuProperties.levelPlayCount[6] = 1;
		GameObject offer = new GameObject("EquipmentTopbuy");
		offer.SetActive(false);
		EquipmentTopBuy topBuy = offer.AddComponent<EquipmentTopBuy>();
		topBuy.Armorpanel = At(offer, "Armor");
		topBuy.Barrelpanel = At(offer, "Barrel");
		topBuy.Magazinepanel = At(offer, "Magazine");
		topBuy.Bootspanel = At(offer, "Boots");
		topBuy.Buytext = Add<SpriteText>(offer, "Price").gameObject;
		Runtime.RegisterAsset("Equipmentoptry/EquipmentTopbuy", offer);
		Open(medals).ForwardButton();
		Frames(1);

		Pay(UnityEngine.Object.FindObjectOfType<EquipmentTopBuy>().Buybutton);

		Assert.Equal(armor, PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor));
		Assert.Equal(armor == 5 ? 20 : 30, DogTags.GetDogTags());
		Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
	}

	[Fact]
	public void ArmorTrialAfterFailingMissionFiveIsTakenBackWhenTheMissionFailsAgain()
	{
		MenuProperties.nextLevel = 5;
		PlayerUpgrades.SetLevel(PlayerUpgrades.Type.Armor, 2);
		SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[0];
		GameObject trial = new GameObject("EquipmentToptry");
		trial.SetActive(false);
		trial.AddComponent<equipmenTopTry>();
		Runtime.RegisterAsset("Equipmentoptry/EquipmentToptry", trial);
		Runtime.RegisterAsset("Relive/RelivePrefab", new GameObject("Relive"));
		GameObject mission = new GameObject("Mission");
		mission.SetActive(false);
		Add<Camera>(mission, "Camera").tag = "MainCamera";
		Add<CameraFollowTarget>(mission, "Camera").target = Make("Soldier", "Soldier").transform;
		LevelEndCheck levelEnd = Add<LevelEndCheck>(mission, "LevelEnd");
		levelEnd.tag = "LevelEnd";
		levelEnd.enabled = false;
		mission.SetActive(true);

		levelEnd.ShowContinue(LevelEndCheck.FailType.FailType_Dead);
		UnityEngine.Object.FindObjectOfType<equipmenTopTry>().Okbutton();
		Frames(1);
		Assert.Equal(5, PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor));
		Assert.False(PauseGame.IsPaused());

		levelEnd.ShowContinue(LevelEndCheck.FailType.FailType_Dead);
		Assert.Equal(2, PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor));
		Assert.True(equipmenTopTry.GetArmoristryed());
		Assert.Null(UnityEngine.Object.FindObjectOfType<equipmenTopTry>());
	}

	// the weapons selection prefab (SquadLogic.weaponsSelectionPrefab) with the weapon models it loads
	WeaponsManager OpenWeapons()
	{
		GameObject p = new GameObject("Weapons");
		p.SetActive(false);
		WeaponsManager w = p.AddComponent<WeaponsManager>();
		Parts(w, "pointerSlider", "soldierA", "soldierB", "flamingBoxA", "flamingBoxB", "EquipButton", "AllReadySelected", "cpAmount", "medalAmount",
			"itemName", "itemDesc", "rings", "weaponProperty", "scrollList");
		w.DefaultWeaponA = At(w.soldierA.gameObject, "Hand/Default").transform;
		w.DefaultWeaponB = At(w.soldierB.gameObject, "Hand/Default").transform;
		At(p, "BuySection/WeaponGiftButton");
		w.PriceInfo = At(p, "BuySection/Price");
		foreach (string n in new string[] { "TextOR", "BuyButtonCP", "BuyButtonMedals" }) At(w.PriceInfo, n);
		w.weaponProperty.propertyBar = new PropertyBarItem[0];
		WeaponsManager.WeaponsType[] types = { WeaponsManager.WeaponsType.WeaponsRocket, WeaponsManager.WeaponsType.WeaponsFlame };
		w.scrollList.sceneItems = Array.ConvertAll(types, t => At(p, "List/" + t));
		foreach (WeaponsManager.WeaponsType t in types)
		{
			At(p, "List/" + t + "/Item/selection");
			Add<WeaponsItemButton>(p, "List/" + t + "/Item/itemLogic").weaponType = t;
			Runtime.RegisterAsset("Weapons/" + t, new GameObject(t.ToString()));
		}
		Runtime.RegisterAsset("WeaponsPrefab", p);
		squad.weaponsSelectionPrefab = p.transform;
		squad.WeaponsButton();
		Frames(40);
		return WeaponsManager.Instance;
	}

	[Fact]
	public void WeaponBoughtWithMedalsIsEquippedAndCanBeUnloaded()
	{
		Open(200);
		WeaponsManager weapons = OpenWeapons();
		Assert.Equal("150", weapons.medalAmount.Text);

		weapons.BuySelectedMedals();
		Assert.True(ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsRocket));
		Assert.Equal(50, DogTags.GetDogTags());
		Assert.Equal(WeaponsManager.WeaponsType.WeaponsRocket, WeaponsManager.EquipWeapons);
		Assert.True(weapons.AllReadySelected.activeSelf);

		weapons.UnloadWeapon();
		Assert.Equal(WeaponsManager.WeaponsType.None, WeaponsManager.EquipWeapons);
		Assert.True(weapons.EquipButton.activeSelf);
		weapons.EquipWeapon();
		Assert.Equal(WeaponsManager.WeaponsType.WeaponsRocket, WeaponsManager.EquipWeapons);
	}

	[Fact]
	public void WeaponGiftGivesTheFlamerAndTheShotgunForSixtyMedals()
	{
		Open(70);
		GameObject gift = new GameObject("WeaponsGiftPrefab");
		gift.SetActive(false);
		gift.AddComponent<RecommendLogic>().RecommendDlg = gift.transform;
		Runtime.RegisterAsset("WeaponsGiftPrefab", gift);
		WeaponsManager weapons = OpenWeapons();
		Assert.True(weapons.weaponsGiftButton.activeSelf);

		weapons.ShowWeaponGift();
		RecommendLogic.Instance.BuyWeaponGift();
		Frames(2);

		Assert.True(ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsFlame) && ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsShotgun));
		Assert.Equal(10, DogTags.GetDogTags());
		Assert.False(weapons.weaponsGiftButton.activeSelf);
		Assert.False(RecommendLogic.Instance);
	}

	[Theory]
	[InlineData(40, true)]
	[InlineData(20, false)]
	public void UniformOfferIsBoughtWithMedalsAndWornWithItsBonuses(int medals, bool bought)
	{
		MenuProperties.TsUniform_InMap = 5;
		SquadScene.Start();
		Frames(1);
		DogTags.SetDogTags(medals);
		GameObject root = new GameObject("UniformTsPrefab(Clone)");
		root.SetActive(false);
		UniformsTsLogic offer = Add<UniformsTsLogic>(root, "Logic");
		Parts(offer, "pointerSlider", "cpAmount", "medalAmount", "itemName", "itemDesc", "money", "Tuijian", "CpPrice", "MedalPrice", "BuyButton", "EquipedText");
		root.SetActive(true);
		Frames(10);

		Pay(offer.onBuy);

		Assert.Equal(bought, ShopInventory.IsItemBought(ItemBase.ItemName.Uniform05));
		Assert.Equal(bought ? 10 : 20, DogTags.GetDogTags());
		Assert.Equal(bought ? 50f : 0f, GameSettings.camoAddedSpeed);
		Assert.Equal(bought ? 4f : 0f, GameSettings.camoAddedShootingHitDamage);
		Assert.Equal(bought ? 10f : 0f, GameSettings.camoArmorValue);
		Assert.Equal(!bought, TopUpOffered("medal3"));
		Assert.Equal(bought, !root);
		// a uniform from 18 on, given as a gift, is worn too
		PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.uniform20);
		Assert.Equal("Uniforms/uniform_20", GameSettings.camoTextureName);
		Assert.Empty(Runtime.Errors);
	}

	// the mission item shop prefab (SquadLogic.itemSelectionPrefab), opened and closed by the squad's Items button
	[Fact]
	public void ItemsButtonOpensTheItemShopWhereTooFewMedalsOfferATopUpAndClosesIt()
	{
		Open(7);
		GameObject p = new GameObject("ItemShop");
		p.SetActive(false);
		ItemShopScript logic = Add<ItemShopScript>(p, "Logic");
		Parts(logic, "pointerSlider", "cpAmount", "ItemCount", "itemName", "itemDesc", "UpgradedToFull", "rings", "ItemAirStrike", "ItemBazooka", "ItemGrenade");
		logic.PriceInfo = At(p, "Logic/Buy/Price");
		At(logic.PriceInfo, "BuyButtonCP");
		Runtime.RegisterAsset("ItemShop", p);
		squad.itemSelectionPrefab = p.transform;
		squad.ItemButton();
		Frames(40);
		ItemShopScript shop = UnityEngine.Object.FindObjectOfType<ItemShopScript>();

		shop.SendMessage("onSelectBazooka");
		Frames(10);
		shop.BuySelectedMedal();
		Assert.Equal("Bazookas", shop.itemName.Text);
		Assert.Equal(1, PlayerInventory.getBazookaAmount());
		Assert.Equal(2, DogTags.GetDogTags());
		Assert.EndsWith(" 1", shop.ItemCount.Text);

		Pay(shop.BuySelectedMedal);
		Assert.True(TopUpOffered("medal3"));
		Assert.Equal(1, PlayerInventory.getBazookaAmount());
		Assert.Equal(2, DogTags.GetDogTags());

		squad.ItemButton();
		Frames(40);
		Assert.False(UnityEngine.Object.FindObjectOfType<ItemShopScript>());
		Assert.Empty(Runtime.Errors);
	}
}
