// The boot camp. Its tasks advance at each tutorial point, the landing zone ends it (achievement,
// tutorial accomplished, campaign progress, save) and losing every soldier fails it.
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class BootCampTests : GameTest
{
	BootCamp bootCamp;
	GameObject hud;

	static GameObject Make(string path, string tag = null) { return Mission.Make(path, Mission.Level, tag); }

	// The boot_camp scene: its course of tutorial points, a target board, the tank, the gates, the HUD with
	// the HQ store and the map, the soldier brought in by BootCampSpawnSoldiersToStart and the intro camera.
	void MakeBootCamp(float soldierHitPoints)
	{
		GameObject features = Mission.Begin(GameSettings.bootCampSceneName);
		GameObject prefabs = Mission.Prefabs;
		Mission.Make("TextBox/TextBackground", prefabs).AddComponent<MeshRenderer>();
		Mission.Make("TextBox/Text", prefabs).AddComponent<SpriteText>();
		TutorialHand hand = Mission.Make("Hand", prefabs).AddComponent<TutorialHand>();
		hand.hand = Mission.Make("Hand/HandParent/Hand", prefabs).AddComponent<MeshRenderer>().transform;
		hand.handShadow = Mission.Make("Hand/ShadowParent/Shadow", prefabs).AddComponent<MeshRenderer>().transform;
		hand.touchParticle = Mission.Find("Prefabs/Indicator");
		Mission.Make("LandingZone/rings", prefabs).AddComponent<ParticleSystem>();
		Mission.Make("LandingZone/marker", prefabs);
		Mission.Make("Marker", prefabs);
		Mission.Make("BoundsTest", prefabs);
		Mission.Make("Drop/Crate", prefabs).AddComponent<BoxCollider>().isTrigger = true;
		Mission.Make("Drop/Crate", prefabs).AddComponent<AirdropItem>().effect = Mission.Find("Prefabs/Explosion");
		Mission.Make("CameraInStart", prefabs, "CameraInStart").AddComponent<Camera>();
		Mission.Make("CameraInStart", prefabs).AddComponent<CameraFollowTargetInStart>();
		Mission.Soldier("Soldier", prefabs, soldierHitPoints, Vector3.zero);
		features.AddComponent<Airsupport>().combinationDrop = Mission.Find("Prefabs/Drop").gameObject;

		Mission.Camera.gameObject.AddComponent<CameraZoom>();
		Camera ui = Make("UICamera", "UICamera").AddComponent<Camera>();
		ui.orthographic = true;
		Make("ShootingTargetSpecial");
		Make("Start/Spot");
		BootCampSpawnSoldiersToStart start = Make("Start").AddComponent<BootCampSpawnSoldiersToStart>();
		start.levelStartSoldier = Mission.Find("Prefabs/Soldier");
		start.cameraInStart = Mission.Find("Prefabs/CameraInStart").gameObject;
		MakeHud();

		GameObject board = Make("Target_board_enemy_rail/Target_board_enemy2");
		board.transform.position = new Vector3(10, 0, 40);
		Mission.Touchable(board, "TargetBoardCollider", 3);
		board.transform.Find("TouchRaycastCollider").collider.enabled = false;
		Make("Target_board_enemy_rail/Target_board_enemy2/Highlight").AddComponent<ParticleEmitter>();
		board.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		board.AddComponent<AttackIndicator>();
		TargetBoard targetBoard = board.AddComponent<TargetBoard>();
		targetBoard.myTag = Blink.MyTags.TargetBoard;
		targetBoard.hitPoints = 1;
		GameObject tank = Mission.Tank(new Vector3(-20, 0, 25));
		GameObject levelEnd = Make("LevelEnd", "LevelEnd");
		levelEnd.transform.position = new Vector3(15, 0, -10);
		levelEnd.AddComponent<BoxCollider>().isTrigger = true;
		levelEnd.AddComponent<LevelEndCheck>().enabled = false;	// kept from the missions' end object: a dying soldier reports to it
		bootCamp = levelEnd.AddComponent<BootCamp>();
		foreach (string name in new string[] { "Move", "Good1", "Shooting", "Good2", "DuckCover", "BuyBazookas", "Map" })
		{
			GameObject point = Make("TutorialPoint_" + name);
			point.AddComponent<BoxCollider>().isTrigger = true;
			point.AddComponent<TutorialPoint>();
			typeof(BootCamp).GetField("tutorialPoint" + name).SetValue(bootCamp, point.transform);
		}
		foreach (string name in new string[] { "DuckCover", "Map", "Extraction" })
		{
			Make("Gate" + name).AddComponent<AudioSource>().gameObject.AddComponent<GateManager>();
			typeof(BootCamp).GetField("to" + name + "Gate").SetValue(bootCamp, Mission.Find("Level/Gate" + name));
		}
		bootCamp.soldierDummyShooting = new Transform[0];
		bootCamp.levelEndWinAudio = bootCamp.levelEndLoseAudio = Mission.Find("Prefabs/Audio").gameObject;
		bootCamp.landingZonePrefab = Mission.Find("Prefabs/LandingZone");
		bootCamp.shootingTargets = new Transform[] { board.transform };
		bootCamp.shootBazookaTargets = new Transform[] { tank.transform };
		bootCamp.tutorialTextBox = Mission.Find("Prefabs/TextBox").gameObject;
		bootCamp.tutorialHand = Mission.Find("Prefabs/Hand").gameObject;
		Mission.Activate(start.transform, Mission.Find("Prefabs/BoundsTest").gameObject);
	}

	// The in-game HUD "InGameButtonsNew(Clone)": the special weapon buttons with the bazooka's quick buy and the HQ store.
	void MakeHud()
	{
		hud = Make("InGameButtonsNew(Clone)", "InGameButtons");
		Make("InGameButtonsNew(Clone)/SpecialWeaponsButtons/BazookaButton").AddComponent<UIButton>();
		Make("InGameButtonsNew(Clone)/SpecialWeaponsButtons/BazookaButton").AddComponent<InGameButtonSpecialDrag>().ammoType = Ammunition.AmmunitionType.Bazooka;
		Mission.Make("InGameButtonsNew(Clone)/ObjectMarkers", Mission.Level).AddComponent<MapMarkerSpawner>().extractionMarkerPrefab = Mission.Find("Prefabs/Marker");
		InGameMenuNew hq = Make("InGameButtonsNew(Clone)/HQ").AddComponent<InGameMenuNew>();
		foreach (string item in new string[] { "airstrike", "bazooka", "grenade", "medipack", "intelpack", "paratrooper", "speedboost" })
		{
			Make("InGameButtonsNew(Clone)/HQ/" + item).AddComponent<UIActionBtn>();
			typeof(InGameMenuNew).GetField(item + "NumberText").SetValue(hq, Text("HQ/" + item + "/Number"));
		}
		hq.hqStoreText = hq.ammunitionText = hq.suppliesText = hq.totalText = hq.buyText = hq.abortText = Text("HQ/Texts");
		hq.totalPriceText = hq.cpAmountText = hq.medalAmountText = Text("HQ/Amounts");
		hq.bazookaHighLight = hq.buyHighLight = hq.backHighLight = Make("InGameButtonsNew(Clone)/HQ/HighLight").AddComponent<MeshRenderer>().transform;
		Make("InGameButtonsNew(Clone)/HQ/TopBar/RealMoneyButtonParent/RealMoneyButton");
		GameObject hint = Make("InGameButtonsNew(Clone)/SpecialWeaponsButtons/BazookaButton/Hint");
		UIActionBtn quickBuy = hint.AddComponent<UIActionBtn>();
		quickBuy.scriptWithMethodToInvoke = hq;
		quickBuy.methodToInvoke = "QuickBuyBazooka";
		hint.SetActive(false);

		InGameButtonsNew buttons = hud.AddComponent<InGameButtonsNew>();
		buttons.bazookaButton = Mission.Find("Level/InGameButtonsNew(Clone)/SpecialWeaponsButtons/BazookaButton");
		buttons.mapButton = Make("InGameButtonsNew(Clone)/MapButton").transform;
	}

	static Transform Text(string path)
	{
		GameObject text = Make("InGameButtonsNew(Clone)/" + path);
		if (text.GetComponent<SpriteText>() == null) text.AddComponent<SpriteText>();
		return text.transform;
	}

	GameObject Soldier { get { return GameObject.FindWithTag("Soldier"); } }

	string Task { get { return bootCamp.GetTutorialTask().ToString(); } }

	void Enter(string point)
	{
		Mission.Find("Level/TutorialPoint_" + point).SendMessage("OnTriggerEnter", Soldier.collider);
		Frames(12);
	}

	// From the start through the move, shooting and duck-cover tasks to the tank's one shell at the squad in cover.
	void RunToTheTank(float soldierHitPoints)
	{
		MakeBootCamp(soldierHitPoints);
		Frames(100);
		Assert.True(LevelStatics.isLevelGameOn);
		Enter("Good1");
		Assert.Equal("Move", Task);	// a point not yet active lets the squad pass

		Enter("Move");
		Enter("Good1");
		Enter("Shooting");
		Assert.Equal("Shooting", Task);
		GameObject board = GameObject.Find("Target_board_enemy2");
		Mission.Tap(board.transform.position + new Vector3(0, 1, 0));
		for (int i = 0; i < 100 && !Mission.HitWithBullet(Soldier.transform, board.GetComponent<TargetBoard>()); i++) Frames(1);
		Frames(2);
		Assert.Equal("GoToGood2", Task);
		Assert.Equal(12, CommandPoints.GetCommandPoints());

		Enter("Good2");
		Enter("DuckCover");
		Assert.Equal("DuckCover", Task);
		Input.Swipe(480, 400, 480, 200);
		Frames(3);
		Assert.Equal("GoToBuyBazookas", Task);
		Assert.True(Soldier.GetComponent<CharacterSoldier>().isCover);
		for (int i = 0; i < 100 && GameObject.Find("TankAmmo(Clone)") == null; i++) Frames(1);
		Mission.Explode("TankAmmo(Clone)", Soldier.transform);
	}

	[Fact]
	public void TasksAdvanceAtEachPointAndTheLandingZoneEndsAndSavesTheTraining()
	{
		RunToTheTank(10);
		Assert.Equal(9.4f, Soldier.GetComponent<CharacterSoldier>().hitPoints, 3);	// in cover a tenth of the hit

		Enter("BuyBazookas");
		Assert.Equal("CollectBazookas", Task);	// the device doesn't hand items over at once: the bazookas come by air
		hud.transform.Find("SpecialWeaponsButtons/BazookaButton/Hint").GetComponent<UIActionBtn>().Click();
		Frames(2);
		Assert.Equal(GameSettings.bootCampDogtags - 5, DogTags.GetDogTags());
		GameObject.Find("Crate").SendMessage("OnTriggerEnter", Soldier.collider);
		Assert.Equal("ThrowBazookas", Task);

		Mission.Drag(hud.transform.Find("SpecialWeaponsButtons/BazookaButton").GetComponent<UIButton>(), new Vector3(-20, 1.5f, 25));
		Frames(6);
		Mission.Explode("Bazooka(Clone)", GameObject.Find("Tank").transform);
		Frames(2);
		Assert.Equal("GoToMap", Task);

		Enter("Map");
		Assert.True(bootCamp.IsLandingZoneActive());
		hud.GetComponent<InGameButtonsNew>().MapButton();
		Assert.Equal("GoToExtraction", Task);
		hud.GetComponent<InGameButtonsNew>().ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);

		bootCamp.SendMessage("OnTriggerEnter", Soldier.collider);
		Assert.True(MenuProperties.isTutorialAccomplished);
		Frames(220);
		Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
		Assert.Equal("chapter1_intro", MenuProperties.nextLevelStr);
		MenuProperties.campaignProgress = 0;
		MenuProperties.isTutorialAccomplished = false;
		SaveSystem.Load();	// what the end saved
		Assert.Equal(1, MenuProperties.campaignProgress);
		Assert.Equal(1, MenuProperties.nextLevel);
		Assert.True(MenuProperties.isTutorialAccomplished);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void LosingEverySoldierFailsTheTrainingAndGoesBackToTheMenu()
	{
		RunToTheTank(0.5f);
		Assert.True(GameObject.FindWithTag("Soldier").GetComponent<CharacterSoldier>().isDead);
		Frames(120);
		Assert.False(LevelStatics.isLevelGameOn);
		Frames(220);
		Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
		Assert.Equal("MainMenuNew", MenuProperties.nextLevelStr);
		Assert.False(MenuProperties.isTutorialAccomplished);
		Assert.Equal(0, MenuProperties.campaignProgress);
		Assert.Empty(Runtime.Errors);
	}
}
