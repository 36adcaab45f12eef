using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static SquadScene;

// Specialists: rented for medals on the squad screen's specialist selection, employed into a slot.
public class SpecialistTests : GameTest
{
	const PlayerPurchasedStuff.ItemType Grenadier = PlayerPurchasedStuff.ItemType.grenadier;
	SquadLogic squad;
	SpecialistsLogic logic;

	// the specialist selection prefab (SquadLogic.specialistSelectionPrefab), opened by the squad's armor button
	SpecialistBuy Open(int medals)
	{
		MenuProperties.campaignProgress = 2;
		SquadScene.Start();
		squad = Squad();
		Frames(2);
		DogTags.SetDogTags(medals);
		GameObject p = new GameObject("Specialists");
		p.SetActive(false);
		foreach (string d in new string[] { "OneDay", "SevenDay", "ThirtyDay", "BuySection/ForeverDay" }) Add<SpriteText>(p, d + "/price");
		At(p, "BuySection/RightSide/Equip");
		At(p, "BuySection/RightSide/Uninstall");
		foreach (string n in new string[] { "ishave", "time", "alwayhave" }) Add<SpriteText>(p, "BuySection/RightSide/" + n);
		logic = Add<SpecialistsLogic>(p, "Logic");
		GameObject l = logic.gameObject;
		Parts(logic, "pointerSlider", "priceInfo", "itemDesc", "itemName", "cpAmount", "medalAmount", "unlockStuff", "rings", "scrollList");
		logic.typeImages = new Transform[7];
		logic.soliderInfo = new Transform[7];
		logic.scrollList.sceneItems = new GameObject[7];
		foreach (PlayerPurchasedStuff.ItemType t in logic.typeImage.Keys)
		{
			int i = logic.typeImage[t];
			logic.typeImages[i] = Add<Animation>(l, "Images/" + t).transform;
			logic.typeImages[i].gameObject.AddComponent<CharacterSoldier>();
			logic.soliderInfo[i] = At(l, "Info/" + t).transform;
			GameObject item = logic.scrollList.sceneItems[i] = At(logic.scrollList.gameObject, t.ToString());
			At(item, "Item/selection");
			At(item, "Item/Lock");
			SpecialistItemButton button = Add<SpecialistItemButton>(item, "Item/itemLogic");
			button.itemId = t;
			button.logic = logic;
		}
		Add<SpecialistBuy>(p, "SpecialistBuy").sp = logic;
		p.AddComponent<SpecialistsSelectionUpdater>();
		Runtime.RegisterAsset("Specialists", p);
		squad.specialistSelectionPrefab = p.transform;
		squad.ArmorButton();
		Frames(40);
		logic = UnityEngine.Object.FindObjectOfType<SpecialistsLogic>();
		return UnityEngine.Object.FindObjectOfType<SpecialistBuy>();
	}

	static GameObject Part(SpecialistBuy buy, string path)
	{
		return buy.transform.root.Find(path).gameObject;
	}

	[Theory]
	[InlineData("OneDayBuy", 8, 1)]
	[InlineData("SevenDayBuy", 10, 7)]
	[InlineData("ThirtyDayBuy", 30, 30)]
	[InlineData("ForeverDayBuy", 20, 9999)]
	public void RentalsChargeTheirMedalsAndLastTheirDays(string button, int price, int days)
	{
		SpecialistBuy buy = Open(100);
		Assert.Equal(Grenadier, logic.selectedItem);

		buy.SendMessage(button);
		Frames(1);

		SpecialistBuy.SpecialistData data = SpecialData.GetInstance().spDic[Grenadier];
		Assert.Equal(100 - price, DogTags.GetDogTags());
		Assert.True(data.isBuy);
		Assert.Equal(days, (data.abortTime - data.employTime).Days);
		Assert.Equal(days == 9999, data.isForver);
		Assert.Equal(days < 5000 ? "当前剩余租期" + days + "天" : "", Part(buy, "BuySection/RightSide/time").GetComponent<SpriteText>().Text);
		Assert.True(Part(buy, "BuySection/RightSide/Equip").activeSelf);
	}

	[Fact]
	public void EmployPutsTheRentedSpecialistIntoTheSlotAndUnemployTakesItOut()
	{
		SpecialistBuy buy = Open(100);
		buy.SendMessage("OneDayBuy");
		Frames(1);

		buy.SendMessage("employSpecialSoldier");
		Frames(40);
		Assert.Equal(Grenadier, SpecialData.GetInstance().spGroove[0].type);
		Assert.Equal(Grenadier, SpecialData.GetInstance().GetEquipSpecialist());
		Assert.True(squad.changeInfo[0].activeSelf);
		Assert.False(buy);

		buy = Open(0);
		Assert.True(Part(buy, "BuySection/RightSide/Uninstall").activeSelf);
		buy.SendMessage("UpdateSpecialSoldier");
		Assert.Equal(PlayerPurchasedStuff.ItemType.empty, SpecialData.GetInstance().spGroove[0].type);
		Assert.Equal(PlayerPurchasedStuff.ItemType.empty, SpecialData.GetInstance().GetEquipSpecialist());
		Assert.True(squad.unlockInfo[0].activeSelf);
	}

	[Fact]
	public void ASpecialistNotRentedIsLockedAndCannotBeEmployed()
	{
		SpecialistBuy buy = Open(100);
		Transform item = logic.scrollList.sceneItems[logic.typeImage[PlayerPurchasedStuff.ItemType.medic]].transform;
		item.Find("Item/itemLogic").GetComponent<SpecialistItemButton>().Click();
		Frames(1);
		Assert.Equal(PlayerPurchasedStuff.ItemType.medic, logic.selectedItem);
		Assert.Equal(Vector3.one, item.Find("Item/Lock").localScale);
		Assert.False(Part(buy, "BuySection/RightSide/Equip").activeSelf);

		buy.SendMessage("employSpecialSoldier");
		Frames(1);

		Assert.Equal(PlayerPurchasedStuff.ItemType.empty, SpecialData.GetInstance().spGroove[0].type);
		Assert.False(SpecialData.GetInstance().spDic[PlayerPurchasedStuff.ItemType.medic].isUse);
		Assert.Equal(100, DogTags.GetDogTags());
	}

	[Fact]
	public void ARentalPastItsDateEndsWhenTheGameStartsAndAForeverOneStays()
	{
		SpecialData saved = new SpecialData();
		saved.spDic[Grenadier] = new SpecialistBuy.SpecialistData(8, 10, 30, 20, true, DateTime.Now.AddDays(-2), DateTime.Now.AddDays(-1), true, false);
		saved.spDic[PlayerPurchasedStuff.ItemType.medic] = new SpecialistBuy.SpecialistData(10, 15, 50, 30, true, DateTime.Now, DateTime.Now.AddDays(9999), false, true);
		saved.SetSpecial(Grenadier, 0);
		LocalDataManager.saveData(saved);
		SpecialData.instance = null;

		SquadScene.Start();

		SpecialData data = SpecialData.GetInstance();
		Assert.NotSame(saved, data);
		Assert.False(data.spDic[Grenadier].isBuy || data.spDic[Grenadier].isUse);
		Assert.Equal(PlayerPurchasedStuff.ItemType.empty, data.GetEquipSpecialist());
		Assert.True(data.spDic[PlayerPurchasedStuff.ItemType.medic].isBuy && data.spDic[PlayerPurchasedStuff.ItemType.medic].isForver);
	}
}
