// The mission ends (won, lost, extracted, aborted); a lost squad continues for real money or with a
// specialist on trial; the debrief counts the score, lights the stars, pays the command points, unlocks and
// saves the next level and revives a fallen soldier for 5 medals.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MissionEndTests : GameTest
{
	static InGameDebrief Debrief()
	{
		return Object.FindObjectOfType<InGameDebrief>();
	}

	static string Result()
	{
		return Debrief().missionSuccessText.GetComponent<SpriteText>().Text;
	}

	// The squad runs into a tank's kill zone and dies.
	static void KillSquad()
	{
		VehicleKillZone zone = MissionScene.Add<VehicleKillZone>(null, "KillZone");
		zone.isActive = true;
		Frames(1);
		foreach (GameObject soldier in GameObject.FindGameObjectsWithTag("Soldier")) zone.SendMessage("OnTriggerEnter", soldier.collider);
		Frames(100);
	}

	static LevelEndCheck StartMission(int level, int medals, int soldiers, bool instantEnd = true)
	{
		MissionScene.Save(level, 100, medals, soldiers, 2);
		LevelEndCheck levelEnd = MissionScene.Level(level, instantEnd);
		Frames(20);
		return levelEnd;
	}

	[Fact]
	public void WonMissionPaysScoreLightsStarsAndUnlocksAndSavesTheNextLevel()
	{
		StartMission(1, 0, 2);
		GameObject.FindWithTag("Enemy").GetComponent<CharacterEnemy>().isDead = true;
		Frames(200);

		Assert.Equal("MISSION_SUCCESS", Result());
		Assert.Equal("500", Debrief().missionTotalScoreText.GetComponent<SpriteText>().Text);
		Assert.Equal(600, CommandPoints.GetCommandPoints());
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, Debrief().bullet2.GetComponent<UIActionBtn>().controlState);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, Debrief().bullet3.GetComponent<UIActionBtn>().controlState);
		Assert.Equal(2, MenuProperties.levelStars[0]);
		Assert.Equal(2, MenuProperties.nextLevel);
		MenuProperties.nextLevel = 0;
		SaveSystem.Load();
		Assert.Equal(2, MenuProperties.nextLevel);
		Assert.True(MenuProperties.isFirstTimeBonusCollected[0]);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void ExtractionEndsOnlyWhenTheSquadReachesTheLandingZone()
	{
		LevelEndCheck level = StartMission(14, 0, 2, false);
		Frames(180);
		Assert.True(level.IsLandingZoneActivated());
		Assert.Equal(1, GameObject.Find("ObjectMarkers").transform.childCount);
		Assert.False(level.IsLevelEnded());

		level.SendMessage("OnTriggerEnter", GameObject.FindWithTag("Soldier").collider);
		Frames(80);
		Assert.Equal("MISSION_SUCCESS", Result());
		Assert.Equal(15, MenuProperties.nextLevel);
	}

	[Fact]
	public void LostSquadUnpaidContinueFailsTheMission()
	{
		StartMission(3, 0, 2);
		KillSquad();
		GameObject relive = GameObject.Find("RelivePrefab(Clone)");
		Assert.True(PauseGame.IsPaused());

		relive.transform.Find("BuyButton").GetComponent<UIActionBtn>().Click();
		Frames(240);
		Assert.Contains(Device.Calls, c => c.StartsWith("showPaySDK"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Soldier"));
		Assert.Equal("MISSION_FAILED", Result());
		Assert.True(MenuProperties.didLastMissionFail);
		Assert.Equal(3, MenuProperties.nextLevel);
		Assert.False(PauseGame.IsPaused());
	}

	[Fact]
	public void PaidContinueBringsTheSquadBack()
	{
		LevelEndCheck level = StartMission(3, 0, 2);
		KillSquad();
		Device.PayAnswer = Device.Paid;
		GameObject.Find("RelivePrefab(Clone)/BuyButton").GetComponent<UIActionBtn>().Click();
		Frames(40);

		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Soldier").Length);
		Assert.False(SoldierStorage.activeSoldiers[0].isDead);
		Assert.False(PauseGame.IsPaused());
		Assert.True(LevelStatics.isLevelGameOn);
		Frames(200);
		Assert.False(level.IsLevelEnded());
		Assert.False(Debrief());
	}

	[Fact]
	public void SpecialistTrialContinuesWithAFlamerOnceAndRefusingItFails()
	{
		StartMission(3, 0, 2);
		KillSquad();
		AndroidToU3DUIMsgCtrl.buySpeical = 0;
		GameObject.Find("RelivePrefab(Clone)/TrialButton").GetComponent<UIActionBtn>().Click();
		Frames(10);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Soldier").Length);
		Assert.True(GameObject.Find("Specialist_Flamethrower(Clone)"));
		Assert.Equal(2, MenuProperties.TrialType);
		Assert.True(LocalDataManager.readData<SpecialData>(null).isFlamerTrial);
		Assert.False(GameObject.Find("RelivePrefab(Clone)"));

		Frames(50);
		KillSquad();
		GameObject relive = GameObject.Find("RelivePrefab(Clone)");
		Assert.False(relive.transform.Find("flamerBG").gameObject.activeSelf);
		relive.transform.Find("CloseButton").GetComponent<UIActionBtn>().Click();
		Frames(240);
		Assert.Equal("MISSION_FAILED", Result());
	}

	[Fact]
	public void AbortFromTheHqStoreFailsTheMissionAndNoGoesOnPlaying()
	{
		LevelEndCheck level = StartMission(3, 0, 2);
		Scenes.PopupPrefab();
		InGameMenuNew menu = Object.FindObjectOfType<InGameMenuNew>();
		menu.transform.parent.GetComponent<InGameButtonsNew>().HQButton();
		menu.ShowAbortDialog();
		Frames(2);
		Assert.True(Scenes.PressPopupButton("NO"));
		Frames(30);
		Assert.False(level.IsLevelEnded());

		menu.ShowAbortDialog();
		Frames(2);
		Assert.True(Scenes.PressPopupButton("YES"));
		Frames(30);
		Assert.False(LevelStatics.isLevelGameOn);
		Assert.Equal("MISSION_FAILED", Result());
		Assert.Equal(3, MenuProperties.nextLevel);
	}

	[Fact]
	public void FallenSoldierIsRevivedForFiveMedalsOnlyWhenThePlayerHasThem()
	{
		StartMission(1, 7, 3);
		SoldierStorage.KillActiveSoldier(2);
		SoldierStorage.KillActiveSoldier(3);
		GameObject.FindWithTag("Enemy").GetComponent<CharacterEnemy>().isDead = true;
		Frames(150);
		Assert.Equal(2, SoldierStorage.GetDeadSoldierArray().Length);

		Debrief().soldier2Bar.Find("ButtonResurrect").GetComponent<UIActionBtn>().Click();
		Frames(2);
		Assert.Equal(2, DogTags.GetDogTags());
		Assert.Single(SoldierStorage.GetDeadSoldierArray());
		Assert.Equal(2, SoldierStorage.GetLivingSoldierCount());

		Debrief().soldier3Bar.Find("ButtonResurrect").GetComponent<UIActionBtn>().Click();
		Frames(2);
		Assert.Equal(2, DogTags.GetDogTags());
		Assert.Single(SoldierStorage.GetDeadSoldierArray());
		Assert.Contains(Device.Calls, c => c.StartsWith("showPaySDK"));
	}
}

// A campaign level as its scene holds it, and the saved game the menus leave when the mission starts.
public static class MissionScene
{
	public static void Save(int level, int commandPoints, int medals, int soldiers, int stars)
	{
		MenuProperties.nextLevel = MenuProperties.campaignProgress = level;
		for (int i = 0; i < level - 1; i++) MenuProperties.isFirstTimeBonusCollected[i] = true;
		CommandPoints.SetCommandPoints(commandPoints);
		DogTags.SetDogTags(medals);
		LevelStatics.SetLevelStars(stars);
		SoldierStorage.activeSoldiers = new SoldierStorage.SoldierData[soldiers];
		for (int i = 0; i < soldiers; i++)
		{
			SoldierStorage.activeSoldiers[i].id = i + 1;
			SoldierStorage.activeSoldiers[i].name = "Trooper" + (i + 1);
			SoldierStorage.SetDataValuesRelatedToRank(ref SoldierStorage.activeSoldiers[i]);
		}
	}

	public static T Add<T>(GameObject parent, string name, string tag = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	static List<KeyValuePair<string, GameObject>> prefabs = new List<KeyValuePair<string, GameObject>>();

	// A prefab is built inactive (no Awake runs on it) and registered once it is whole.
	static GameObject Prefab(string path, string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		prefabs.Add(new KeyValuePair<string, GameObject>(path, go));
		return go;
	}

	static UIActionBtn Button(GameObject parent, string name, MonoBehaviour target, string method)
	{
		UIActionBtn button = name == null ? parent.AddComponent<UIActionBtn>() : Add<UIActionBtn>(parent, name);
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		return button;
	}

	// Every Transform field of the script named like a text gets a SpriteText child.
	static void Texts(MonoBehaviour script, string suffix)
	{
		foreach (FieldInfo f in script.GetType().GetFields())
			if (f.FieldType == typeof(Transform) && f.Name.EndsWith(suffix) && f.GetValue(script) == null)
				f.SetValue(script, Add<SpriteText>(script.gameObject, f.Name).transform);
	}

	public static GameObject Soldier(string path, string name)
	{
		GameObject soldier = Prefab(path, name);
		soldier.tag = "Soldier";
		soldier.AddComponent<Animation>();
		soldier.AddComponent<Seeker>();
		soldier.AddComponent<CapsuleCollider>();
		soldier.AddComponent<AudioSource>();
		soldier.AddComponent<SoldierStatics>();
		GameObject hit = Prefab("Hit", "Hit");
		hit.AddComponent<ParticleEmitter>();
		hit.AddComponent<ParticleAnimator>();
		soldier.AddComponent<CharacterSoldier>().areaDamageHitPrefab = hit.transform;
		Add<ParticleEmitter>(soldier, "HealthUp").gameObject.AddComponent<HealthParticle>();
		Add<MeshRenderer>(soldier, "Cylinder002");
		return soldier;
	}

	public static LevelEndCheck Level(int levelNumber, bool instantEnd = true)
	{
		Application.SetStartLevel("Level" + levelNumber);
		Soldier("SoldierPrefabs/Soldier_Rookie", "Soldier_Rookie");
		Soldier("SoldierPrefabs/Specialist_Flamethrower", "Specialist_Flamethrower");
		Prefab("EventDlg/WaitIndicator", "WaitIndicator").AddComponent<WaitIndicator>();
		foreach (string path in new string[] { "Recommend/SuperPropPrefab", "Recommend/ValuePrefab", "Recommend/RookiePrefab", "Specialist/SpecialistTuisongGelin", "Specialist/SpecialistTuisongFlarm" })
			Prefab(path, "Recommend");
		Relive();
		DebriefPrefab();
		GameObject sound = Prefab("Sound", "Sound");
		GameObject crate = Prefab("CombinationDrop", "CombinationDrop");
		Add<BoxCollider>(crate, "SupplyCrate").isTrigger = true;
		crate.transform.Find("SupplyCrate").gameObject.AddComponent<AirdropItem>().effect = sound.transform;
		GameObject landingZone = Prefab("LandingZone", "LandingZone");
		Child(landingZone, "marker");

		Add<LevelSettings>(null, "Settings", "Settings").levelNumber = levelNumber;
		BoxCollider ground = Add<BoxCollider>(null, "Ground");
		ground.gameObject.layer = LayerMask.NameToLayer("Ground");
		ground.size = new Vector3(400, 1, 400);
		BoxCollider features = Add<BoxCollider>(null, "Features", "Features");
		features.size = new Vector3(400, 1, 400);
		features.gameObject.AddComponent<Map>();
		features.gameObject.AddComponent<Airsupport>().combinationDrop = crate;
		SoldierShoot shoot = features.gameObject.AddComponent<SoldierShoot>();
		shoot.airStrikeHitPositionIndicator = Prefab("Indicator", "Indicator").AddComponent<ParticleEmitter>().transform;
		shoot.specialWeaponMeterPrefab = Prefab("Meter", "Meter").AddComponent<GUITexture>().transform;
		AreaDamage bomb = Prefab("Bomb", "Bomb").AddComponent<AreaDamage>();
		bomb.damageType = CountAreaDamage.DamageType.SoldierAirStrike;
		bomb.explosionPrefab = bomb.explosionNosandPrefab = sound.transform;
		bomb.gameObject.AddComponent<AudioSource>();
		shoot.airStrikeAmmoPrefab = bomb.transform;
		features.gameObject.AddComponent<SoldierMove>();
		SpawnSoldiersToStart start = Add<SpawnSoldiersToStart>(null, "SoldierStartPoint", "SoldierStartPoint");
		SphereCollider end = Add<SphereCollider>(null, "LevelEnd", "LevelEnd");
		end.radius = 10;
		end.transform.position = new Vector3(50, 0, 50);
		LevelEndCheck level = end.gameObject.AddComponent<LevelEndCheck>();
		level.isInstantlyEnd = instantEnd;
		level.levelEndTime = 2;
		level.levelEndWinAudio = level.levelEndLoseAudio = sound;
		level.landingZonePrefab = landingZone.transform;
		GameObject enemy = Add<CapsuleCollider>(null, "Enemy", "Enemy").gameObject;
		enemy.AddComponent<Animation>();
		enemy.AddComponent<Seeker>();
		enemy.AddComponent<CharacterEnemy>();
		Add<BoxCollider>(null, "Radar", "EnemyDestructibleBuilding");
		Hud();
		Camera camera = Add<Camera>(null, "Main Camera", "MainCamera");
		camera.gameObject.AddComponent<CameraFollowTarget>().target = start.transform;
		camera.gameObject.AddComponent<CameraZoom>();
		DecalSystem decals = camera.gameObject.AddComponent<DecalSystem>();
		decals.explosionPrefab = decals.bloodStainPrefab = decals.charStainPrefab = Prefab("Decal", "Decal").transform;
		Add<Camera>(null, "Camera2D").orthographic = true;
		foreach (KeyValuePair<string, GameObject> prefab in prefabs) Runtime.RegisterAsset(prefab.Key, prefab.Value);
		prefabs.Clear();
		return level;
	}

	// The continue dialog: continue for real money (IngameReliveLogic) or try a specialist (SpecialTrial).
	static void Relive()
	{
		GameObject relive = Prefab("Relive/RelivePrefab", "RelivePrefab");
		IngameReliveLogic logic = relive.AddComponent<IngameReliveLogic>();
		logic.ReliveBox = relive;
		Child(relive, "flamerBG");
		Child(relive, "machineBG");
		SpecialTrial trial = relive.AddComponent<SpecialTrial>();
		Button(relive, "BuyButton", logic, "BuyRelive");
		Button(relive, "CloseButton", trial, "Close");
		Button(relive, "TrialButton", trial, "TrialSpecial");
	}

	static Transform Child(GameObject parent, string name)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent.transform;
		return t;
	}

	static void DebriefPrefab()
	{
		GameObject go = Prefab("Debriefs/InGameDebrief", "InGameDebrief");
		InGameDebrief debrief = go.AddComponent<InGameDebrief>();
		debrief.counterAudio = go.AddComponent<AudioSource>();
		debrief.currentDifficulty = Add<SpriteText>(go, "currentDifficulty").transform;
		debrief.combatActualQuote = Add<SpriteText>(go, "combatActualQuote").transform;
		Texts(debrief, "Text");
		foreach (Transform t in new Transform[] { debrief.currentDifficulty, debrief.mainMissionText, debrief.bonusMissionText, debrief.camoBonusText, debrief.missionTotalText })
			Add<MeshRenderer>(t.gameObject, "Bluefade");
		for (int i = 1; i <= 3; i++)
		{
			typeof(InGameDebrief).GetField("bullet" + i).SetValue(debrief, Add<ParticleSystem>(Button(go, "bullet" + i, null, null).gameObject, "ShowParticle").transform.parent);
			typeof(InGameDebrief).GetField("soldier" + i + "Bar").SetValue(debrief, Button(Button(go, "soldier" + i + "Bar", null, null).gameObject, "ButtonResurrect", debrief, "Resurrect" + i).transform.parent);
		}
		debrief.Success = Child(go, "Success");
		debrief.Failed = Child(go, "Failed");
		debrief.VIPTag = Child(go, "VIPTag").gameObject;
		debrief.ReplayButton = Child(go, "ReplayButton");
		debrief.Star = new Transform[] { Child(go, "Star0"), Child(go, "Star1"), Child(go, "Star2"), Child(go, "Star3") };
	}

	// The in-game HUD: HQ store (InGameMenuNew), map menu (InGameMapMenu), the extraction markers.
	static void Hud()
	{
		GameObject hud = new GameObject("InGameButtonsNew(Clone)");
		hud.tag = "InGameButtons";
		Add<MapMarkerSpawner>(hud, "ObjectMarkers").extractionMarkerPrefab = Prefab("Marker", "Marker").transform;

		InGameMenuNew menu = Add<InGameMenuNew>(hud, "InGameMenu");
		foreach (ItemBase.ItemName item in new ItemBase.ItemName[] { ItemBase.ItemName.AirStrike, ItemBase.ItemName.Bazooka, ItemBase.ItemName.Grenade, ItemBase.ItemName.Medipack, ItemBase.ItemName.Intelpack, ItemBase.ItemName.Paratrooper, ItemBase.ItemName.SpeedBoost })
		{
			string name = item.ToString().ToLower();
			InGameMenuItemButtonNew itemButton = Add<InGameMenuItemButtonNew>(menu.gameObject, item + "Button");
			itemButton.itemName = item;
			itemButton.InGameMenu = menu.transform;
			Button(itemButton.gameObject, null, itemButton, "OnClick");
			typeof(InGameMenuNew).GetField(name + "NumberText").SetValue(menu, Add<SpriteText>(itemButton.gameObject, "Number").transform);
			typeof(InGameMenuNew).GetField(name + "MinusButton").SetValue(menu, Button(menu.gameObject, item + "Minus", null, null).gameObject.AddComponent<MeshRenderer>().transform);
		}
		menu.buyButtonGO = Button(menu.gameObject, "BuyButton", menu, "BuySelectedItem").transform;
		Add<SpriteText>(menu.buyButtonGO.gameObject, "BuyText");
		menu.intelPackPurchased = Add<MeshRenderer>(menu.gameObject, "IntelPackPurchased").transform;
		Texts(menu, "Text");

		InGameMapMenu map = Add<InGameMapMenu>(hud, "MapMenu");
		map.intelPackText = Add<SpriteText>(Button(map.gameObject, "IntelPackButton", map, "IntelPackButton").gameObject, "IntelPackText").transform;
		Texts(map, "Text");
		Texts(map, "Price");
		Add<MeshRenderer>(map.firstMainObjectiveText.gameObject, "Indicator");
		Add<MeshRenderer>(map.firstBonusObjectiveText.gameObject, "Indicator");
		map.intelPackPurchased = Add<MeshRenderer>(map.gameObject, "IntelPackPurchased").transform;
		map.mapTextureTransform = Add<BoxCollider>(map.gameObject, "MapTexture").transform;
		map.mapTextureTransform.gameObject.AddComponent<MeshRenderer>();
		hud.AddComponent<InGameButtonsNew>().speedBoostCountText = Add<SpriteText>(hud, "SpeedBoostCount");
	}
}
