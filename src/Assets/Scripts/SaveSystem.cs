using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

// Saves the game's static state as a SerializableDictionary (XML) in PlayerPrefs: the game under "SaveGame", the soldiers under "SaveSoldiers".
public static class SaveSystem
{
	private const string gameKey = "SaveGame";
	private const string soldiersKey = "SaveSoldiers";

	private static readonly string[] menuFields = { "nextLevel", "campaignProgress", "isChapterIntroShown", "isOutroShown", "isTutorialAccomplished",
		"lastDifficultSelection", "isRatingDone", "levelSuccessForRating", "lastFreeMoneyTime", "freeMoneyCounter", "isFirstCPAndMedalReceived",
		"isFirstCPAndMedalPopupShown", "isFirstTimeShopCartButtonPressed", "isFirstTimeRealMenuPurchased", "isFirstTimeRealMenuShown",
		"isFirstTimeInGameShopPurchased", "isFirstTimeDifficultySelection", "isFirstTimeBeforeGameShopPurchased", "isFirstShareSheetFacebookPostDone",
		"isFirstShareSheetTwitterPostDone", "singleMissionTotalTime", "campaignTotalTime", "zombieTotalTime", "menuTotalTime", "chapterChange",
		"isHQButtonPressedAfterBlink", "videoRecording", "ageVerificationShown", "lastLogin", "LoginCount", "lastPlayTimeTick", "PlayTime",
		"VipEndDate", "VipIconLeft", "MissionFailCount", "MissionSucCount", "ClickSoldierCount", "TsUniform_InMap", "showFuliEveryday",
		"isBuySpecialLegend", "AutoPayMoney", "bShowFuli" };
	private static readonly string[] settingsFields = { "audioEffectVolume", "audioMusicVolume", "audioMusicVolumeInGameMenu", "hpRelatedToLevel" };

	private static bool firstLoaded = false;
	private static SerializableDictionary<string, object> data;

	public static bool HaveFirstLoaded()
	{
		return firstLoaded;
	}

	public static void Save()
	{
		data = new SerializableDictionary<string, object>();
		SaveFields(typeof(MenuProperties), menuFields);
		data["levelStars"] = MenuProperties.SaveLevelStars();
		data["levelPlayCount"] = MenuProperties.SaveLevelPlayCount();
		data["firstTimeBonusCollected"] = MenuProperties.SaveFirstTimeBonusCollected();
		data["shownUnlockAnimations"] = MenuProperties.SaveShownUnlockAnimations();
		SaveFields(typeof(GameSettings), settingsFields);

		data["commandPoints"] = CommandPoints.GetCommandPoints();
		data["permanentCommandPoints"] = CommandPoints.GetPermanentCommandPoints();
		data["earnedCommandPoints"] = CommandPoints.earnedCommandPoints;
		data["dogTags"] = DogTags.GetDogTags();
		data["permanentDogTags"] = DogTags.GetPermanentDogTags();
		bool[][] collectedDogTags = DogTags.GetAllIsCollectedDogTag();
		for (int i = 0; i < collectedDogTags.Length; i++)
		{
			data["collectedDogTags" + i] = collectedDogTags[i];
		}
		data["collectedWmds"] = WMDs.GetAllIsCollectedWmd();
		data["collectedIntels"] = Intels.GetAllIsCollectedIntel();
		data["collectedSnowmans"] = Snowmans.GetAllIsCollectedSnowman();
		data["collectedMurphyCombatQuotes"] = MurphyCombatQuotes.GetAllIsCollectedMurphyCombatQuote();
		data["facebookMurphyCombatQuotes"] = MurphyCombatQuotes.GetAllIsPostedFacebookMurphyCombatQuote();
		data["twitterMurphyCombatQuotes"] = MurphyCombatQuotes.GetAllIsPostedTwitterMurphyCombatQuote();

		data["permanents"] = PlayerInventory.SavePermanents();
		data["packState"] = PlayerInventory.SavePackState();
		data["bonusLevel"] = PlayerInventory.SaveBonusLevel();
		data["uniforms"] = PlayerInventory.SaveUniforms();
		data["weapons"] = PlayerInventory.SaveWeapons();
		data["specialistUnlocks"] = PlayerInventory.SaveSpecialistUnlocks();
		data["zombieLevels"] = PlayerInventory.SaveZombieLevels();
		data["airStrikes"] = PlayerInventory.getAirStrikeAmount();
		data["bazookas"] = PlayerInventory.getBazookaAmount();
		data["grenades"] = PlayerInventory.getGrenadeAmount();
		ShopItem[] shopItems = ShopInventory.GetAllItems();
		ItemBase.ItemName[] shopNames = new ItemBase.ItemName[shopItems.Length];
		int[] shopAmounts = new int[shopItems.Length];
		for (int i = 0; i < shopItems.Length; i++)
		{
			shopNames[i] = shopItems[i].GetItemName();
			shopAmounts[i] = shopItems[i].GetAmount();
		}
		data["shopItems"] = shopNames;
		data["shopAmounts"] = shopAmounts;

		data["purchasedStuff"] = PlayerPurchasedStuff.GetPlayerPurchasedStuffAsIntArray();
		data["specialistStorage"] = PlayerPurchasedStuff.SaveSpecialistFromStorage();
		data["uniform"] = Uniforms.GetUniform();
		data["upgradeLevels"] = PlayerUpgrades.GetAllUpgradeLevels();
		data["showedNewItems"] = NewButtonAgent.GetShowedItemsArray();
		data["buyNotificator"] = BuyNotificator.Save();
		data["buyNotificatorSpecialists"] = BuyNotificator.SaveSpecialist();
		data["achievements"] = AchievementAgent.GetData();
		data["zombieHighScores"] = ZombieScore.highScore;
		SaveFields(typeof(PermanentStatistics), null);

		data["testInt"] = SaveSystemStaticTesting.mySaveIntValue;
		data["testString"] = SaveSystemStaticTesting.mySaveStringValue;
		data["testFloat"] = SaveSystemStaticTesting.mySaveFloatValue;
		data["testBool"] = SaveSystemStaticTesting.mySaveBoolValue;
		Write(gameKey);
	}

	public static void Load()
	{
		firstLoaded = true;
		if (!Read(gameKey))
		{
			return;
		}
		LoadFields(typeof(MenuProperties), menuFields);
		MenuProperties.LoadLevelStars((int[])data["levelStars"]);
		MenuProperties.LoadLevelPlayCount((int[])data["levelPlayCount"]);
		MenuProperties.LoadFirstTimeBonusCollected((bool[])data["firstTimeBonusCollected"]);
		MenuProperties.LoadShownUnlockAnimations((bool[])data["shownUnlockAnimations"]);
		LoadFields(typeof(GameSettings), settingsFields);

		CommandPoints.SetCommandPoints((int)data["commandPoints"]);
		CommandPoints.SetPermanentCommandPoints((int)data["permanentCommandPoints"]);
		CommandPoints.earnedCommandPoints = (long)data["earnedCommandPoints"];
		DogTags.SetDogTags((int)data["dogTags"]);
		DogTags.SetPermanentDogTags((int)data["permanentDogTags"]);
		bool[][] collectedDogTags = new bool[MenuProperties.MAXLEVELCOUNT][];
		for (int i = 0; i < collectedDogTags.Length; i++)
		{
			collectedDogTags[i] = (bool[])data["collectedDogTags" + i];
		}
		DogTags.SetAllIsCollectedDogTag(collectedDogTags);
		WMDs.SetAllIsCollectedWmd((bool[])data["collectedWmds"]);
		Intels.SetAllIsCollectedIntel((bool[])data["collectedIntels"]);
		Snowmans.SetAllIsCollectedSnowman((bool[])data["collectedSnowmans"]);
		MurphyCombatQuotes.SetAllIsCollectedMurphyCombatQuote((bool[])data["collectedMurphyCombatQuotes"]);
		MurphyCombatQuotes.SetAllIsPostedFacebookMurphyCombatQuote((bool[])data["facebookMurphyCombatQuotes"]);
		MurphyCombatQuotes.SetAllIsPostedTwitterMurphyCombatQuote((bool[])data["twitterMurphyCombatQuotes"]);

		PlayerInventory.LoadPermanents((bool[])data["permanents"]);
		PlayerInventory.LoadSavePackState((bool[])data["packState"]);
		PlayerInventory.LoadSaveBonusLevel((bool[])data["bonusLevel"]);
		PlayerInventory.LoadUniforms((bool[])data["uniforms"]);
		PlayerInventory.LoadWeapons((bool[])data["weapons"]);
		PlayerInventory.LoadSpecialistUnlocks((bool[])data["specialistUnlocks"]);
		PlayerInventory.LoadZombieLevels((bool[])data["zombieLevels"]);
		PlayerInventory.setAirStrikeAmount((int)data["airStrikes"]);
		PlayerInventory.setBazookaAmount((int)data["bazookas"]);
		PlayerInventory.setGrenadeAmount((int)data["grenades"]);
		ItemBase.ItemName[] shopNames = (ItemBase.ItemName[])data["shopItems"];
		int[] shopAmounts = (int[])data["shopAmounts"];
		foreach (ShopItem shopItem in ShopInventory.GetAllItems())
		{
			int index = Array.IndexOf(shopNames, shopItem.GetItemName());
			if (index >= 0)
			{
				shopItem.SetAmountToZero();
				shopItem.IncreaseAmount(shopAmounts[index]);
			}
		}

		// the purchases are added to the item table, so the saved items start from zero
		PlayerPurchasedStuff.Start();
		int[] purchasedStuff = (int[])data["purchasedStuff"];
		for (int i = 0; i < purchasedStuff.Length; i += 2)
		{
			PlayerPurchasedStuff.ClearSpecialType((PlayerPurchasedStuff.ItemType)purchasedStuff[i]);
		}
		PlayerPurchasedStuff.SetPlayerPurchasedStuffViaIntArray(purchasedStuff);
		PlayerPurchasedStuff.LoadSpecialistFromStorage((int)data["specialistStorage"]);
		Uniforms.SetUniform((int)data["uniform"]);
		PlayerUpgrades.SetAllUpgradeLevels((int[])data["upgradeLevels"]);
		NewButtonAgent.SetShowedItemsViaArray((ItemBase.ItemName[])data["showedNewItems"]);
		BuyNotificator.Load((int[])data["buyNotificator"]);
		BuyNotificator.LoadSpecialist((bool[])data["buyNotificatorSpecialists"]);
		AchievementAgent.SetData((int[])data["achievements"]);
		ZombieScore.highScore = (long[])data["zombieHighScores"];
		LoadFields(typeof(PermanentStatistics), null);

		SaveSystemStaticTesting.myLoadIntValue = (int)data["testInt"];
		SaveSystemStaticTesting.myLoadStringValue = (string)data["testString"];
		SaveSystemStaticTesting.myLoadFloatValue = (float)data["testFloat"];
		SaveSystemStaticTesting.SetBoolValue((bool)data["testBool"]);
	}

	// A new game: the progress and the things earned in it are cleared and saved; real-money purchases stay.
	public static void Reset()
	{
		MenuProperties.Reset();
		CommandPoints.SetCommandPoints(0);
		CommandPoints.SetPermanentCommandPoints(0);
		CommandPoints.earnedCommandPoints = 0;
		DogTags.SetDogTags(0);
		DogTags.SetPermanentDogTags(0);
		DogTags.ResetIsCollectedDogTag();
		WMDs.ResetIsCollectedWmd();
		Intels.ResetIsCollectedIntel();
		Snowmans.ResetIsCollectedSnowman();
		MurphyCombatQuotes.ResetIsCollectedMurphyCombatQuote();
		MurphyCombatQuotes.ResetIsPostedFacebookMurphyCombatQuote();
		MurphyCombatQuotes.ResetIsPostedTwitterMurphyCombatQuote();
		PlayerInventory.ResetItems();
		PlayerInventory.ResetUniforms();
		PlayerInventory.ResetSpecialistUnlocks();
		PlayerInventory.ResetZombieLevels();
		ShopInventory.Restock();
		PlayerPurchasedStuff.ClearAll();
		PlayerUpgrades.ResetAllUpgradeLevels();
		PlayerUpgrades.UpdateValues();
		BuyNotificator.Reset();
		AchievementAgent.ResetData();
		ZombieScore.ResetHighScores();
		foreach (FieldInfo field in Fields(typeof(PermanentStatistics), null))
		{
			field.SetValue(null, Convert.ChangeType(0, field.FieldType));
		}
		Save();
	}

	public static void SaveSoldiers()
	{
		data = new SerializableDictionary<string, object>();
		data["activeSoldiers"] = SoldierStorage.activeSoldiers;
		data["livingSoldiers"] = SoldierStorage.GetLivingSoldierArray();
		data["deadSoldiers"] = SoldierStorage.GetDeadSoldierArray();
		Write(soldiersKey);
	}

	public static void LoadSoldiers()
	{
		if (!Read(soldiersKey))
		{
			return;
		}
		SoldierStorage.activeSoldiers = (SoldierStorage.SoldierData[])data["activeSoldiers"];
		SoldierStorage.SetLivingSoldierListViaArray((SoldierStorage.SoldierData[])data["livingSoldiers"]);
		SoldierStorage.SetDeadSoldierListViaArray((SoldierStorage.SoldierData[])data["deadSoldiers"]);
	}

	public static void ResetSoldiers()
	{
		SoldierStorage.SetLivingSoldierList(new List<SoldierStorage.SoldierData>());
		SoldierStorage.SetDeadSoldierList(new List<SoldierStorage.SoldierData>());
		SoldierStorage.EmptyActiveSoldiers();
		SaveSoldiers();
	}

	private static void SaveFields(Type type, string[] names)
	{
		foreach (FieldInfo field in Fields(type, names))
		{
			data[type.Name + "." + field.Name] = field.GetValue(null);
		}
	}

	private static void LoadFields(Type type, string[] names)
	{
		foreach (FieldInfo field in Fields(type, names))
		{
			field.SetValue(null, data[type.Name + "." + field.Name]);
		}
	}

	// names == null: every public field of the type
	private static FieldInfo[] Fields(Type type, string[] names)
	{
		return names == null ? type.GetFields() : Array.ConvertAll(names, name => type.GetField(name));
	}

	private static void Write(string key)
	{
		StringWriter text = new StringWriter();
		using (XmlWriter writer = XmlWriter.Create(text))
		{
			new XmlSerializer(typeof(SerializableDictionary<string, object>)).Serialize(writer, data);
		}
		PlayerPrefs.SetString(key, text.ToString());
	}

	private static bool Read(string key)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return false;
		}
		data = (SerializableDictionary<string, object>)new XmlSerializer(typeof(SerializableDictionary<string, object>)).Deserialize(new StringReader(PlayerPrefs.GetString(key)));
		return true;
	}
}
