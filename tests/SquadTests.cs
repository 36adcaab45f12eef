using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The squad screen of MainMenuNew and the kept objects of the start scene, as the scenes hold them;
// the shop tests open their selections from it.
public static class SquadScene
{
	public static GameObject At(GameObject root, string path)
	{
		return Scenes.At(root, path);
	}

	public static T Add<T>(GameObject root, string path) where T : Component
	{
		return At(root, path).AddComponent<T>();
	}

	static GameObject[] Three(GameObject root, string name)
	{
		return new GameObject[] { At(root, name + 1), At(root, name + 2), At(root, name + 3) };
	}

	// the device messages (language, save), the billing SDK, the popup and wait indicator prefabs
	public static void Start()
	{
		new GameObject("AndroidToU3DMsg").AddComponent<AndroidToU3DUIMsgCtrl>();
		new GameObject("MMSDK").AddComponent<MMSDK>();
		Scenes.Camera2D();
		new GameObject("Camera3D").AddComponent<Camera>();
		Scenes.PopupPrefab();
		GameObject wait = new GameObject("WaitIndicator");
		wait.SetActive(false);
		wait.AddComponent<WaitIndicator>();
		Runtime.RegisterAsset("EventDlg/WaitIndicator", wait);
	}

	// gives each named field of the script a new child named after it: a GameObject, a Transform or a component
	public static void Parts(Component script, params string[] fields)
	{
		foreach (string name in fields)
		{
			FieldInfo f = script.GetType().GetField(name);
			GameObject go = At(script.gameObject, name);
			f.SetValue(script, f.FieldType == typeof(GameObject) ? go : f.FieldType == typeof(Transform) ? go.transform : (object)go.AddComponent(f.FieldType));
		}
	}

	public static SquadLogic Squad()
	{
		GameObject menu = new GameObject("Menu");
		menu.SetActive(false);
		GameObject bar = At(menu, "TopBar");
		bar.tag = "TopBar";
		At(bar, "TopLeft/CommunityButton");
		TopBarLogic top = bar.AddComponent<TopBarLogic>();
		Parts(top, "CPAmount", "MedalAmount", "plusHilight", "plusParticles");
		top.flashInterval = 1e5f;
		top.showDebugButtons = false;
		SquadLogic squad = Add<SquadLogic>(menu, "Squad");
		top.squadLogic = squad;
		squad.topBar = bar;
		squad.camera3D = GameObject.Find("Camera3D").camera;
		Parts(squad, "twoDeeElements", "threeDeeElements", "backBG", "SpecialistButton", "specialBuyGelin", "specialBuyFlamer", "specialBuyMachine",
			"specialLegend", "weaponGiftBuy", "weaponsRocketGift", "specialistGift", "leaderIcon", "ItemAmount_Grenade", "ItemAmount_Airstrike", "weaponsSelectionPrefab",
			"soldiersParent1", "soldiersParent2", "soldiersParent3", "soldiersParent4", "soldiersParent5", "soldiersParent6");
		squad.SpecialistButton.gameObject.AddComponent<NewBadge>();
		for (int i = 1; i <= 6; i++) Add<MeshRenderer>(squad.gameObject, "soldiersParent" + i + "/BlobShadow");
		squad.lockInfo = Three(squad.gameObject, "Lock");
		squad.unlockInfo = Three(squad.gameObject, "Unlock");
		squad.changeInfo = Three(squad.gameObject, "Change");
		squad.lockBt = Three(squad.gameObject, "LockBt");
		squad.unlockBt = Three(squad.gameObject, "UnlockBt");
		squad.changeBt = Three(squad.gameObject, "ChangeBt");
		At(menu, "SpecialIcon").AddComponent<ChangeSpecialIcon>();
		menu.SetActive(true);
		top.SetStatePlain(TopBarLogic.TopBarState.SquadScreen);
		return squad;
	}

	// the billing SDK answers what the device stand-in is set to; the purchase ends a second later
	public static void Pay(Action buy)
	{
		buy();
		for (int i = 0; i < 30; i++) Runtime.Step(0.05f);
	}

	public static bool TopUpOffered(string product)
	{
		return Device.Calls.Exists(c => c.StartsWith("showPaySDK(") && c.Contains(", " + product + ", "));
	}
}

public class SquadTests : GameTest
{
	SquadLogic Open(int medals)
	{
		SquadScene.Start();
		SquadLogic squad = SquadScene.Squad();
		Frames(2);
		DogTags.SetDogTags(medals);
		return squad;
	}

	[Fact]
	public void GrenadeAndAirstrikeAreBoughtWithMedals()
	{
		SquadLogic squad = Open(20);

		squad.BuyGrenade();
		squad.BuyAirstrike();
		Frames(1);

		Assert.Equal(20 - 2 - 10, DogTags.GetDogTags());
		Assert.Equal(1, PlayerInventory.getGrenadeAmount());
		Assert.Equal("1", squad.ItemAmount_Airstrike.Text);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TooFewMedalsOffersATopUpThatOnlyAPaidAnswerGrants(bool paid)
	{
		SquadLogic squad = Open(4);
		if (paid) Device.PayAnswer = Device.Paid;

		SquadScene.Pay(squad.BuyAirstrike);

		Assert.True(SquadScene.TopUpOffered("medal3"));
		Assert.False(IAPagent.IsPurchaseHappening());
		int granted = paid ? ShopInventory.GetItem(ItemBase.ItemName.MedalsPackage3).GetPrice().medalPrice * GameSettings.DoubleRewardsSDK : 0;
		Assert.Equal(paid ? 4 + granted - 10 : 4, DogTags.GetDogTags());
		Assert.Equal(paid ? 1 : 0, PlayerInventory.getAirStrikeAmount());
	}

	[Fact]
	public void SecondSlotOpensAtProgressFourAndThirdForEightyMedals()
	{
		SquadLogic squad = Open(100);
		Frames(20);
		squad.UnlockGroove2();
		Assert.True(Device.Calls.Exists(c => c.StartsWith("pushToast")));
		Assert.True(squad.lockInfo[1].activeSelf);

		MenuProperties.campaignProgress = 4;
		squad.UnlockGroove2();
		squad.UnlockGroove3();

		Assert.True(squad.unlockInfo[1].activeSelf && squad.unlockInfo[2].activeSelf);
		Assert.True(SpecialData.GetInstance().spGroove[2].isBuy);
		Assert.Equal(20, DogTags.GetDogTags());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ForwardGoesToTheGameAndAVipTakesTemporaryItems(bool vip)
	{
		MenuProperties.nextLevel = 1;
		if (vip) MenuProperties.VipEndDate = DateTime.Now.AddDays(3).Ticks;
		SquadLogic squad = Open(0);

		squad.ForwardButton();
		Frames(1);

		Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
		Assert.Equal(vip ? 2 : 0, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade_Temp));
		Assert.Equal(vip ? 2 : 0, PlayerInventory.GetAmount(ItemBase.ItemName.AirStrike_Temp));
	}
}
