// Pausing a mission. The HUD (InGameButtonsNew, put in the level by InGameButtonsInit) pauses the game
// through PauseGame while one of its menus shows: the HQ store in a mission, the zombie pause menu in zombie and
// bonus levels. The older PauseMenu pauses, sells the airdrops for command points and resumes.
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PauseTests : GameTest
{
	GameObject hud;
	InGameButtonsNew buttons;

	static GameObject Child(GameObject parent, string name, string tag = null)
	{
		GameObject go = Make(name, tag);
		go.transform.parent = parent.transform;
		return go;
	}

	// A menu of the HUD with a text, button and renderer for each of its Transform fields.
	static T Menu<T>(GameObject hudPrefab, string name) where T : MonoBehaviour
	{
		GameObject menu = Child(hudPrefab, name);
		T script = menu.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields())
			if (f.FieldType == typeof(Transform))
			{
				GameObject part = Child(menu, f.Name);
				part.AddComponent<SpriteText>();
				part.AddComponent<UIActionBtn>();
				part.AddComponent<MeshRenderer>();
				if (f.Name == "buyButtonGO") Child(part, "BuyText").AddComponent<SpriteText>();
				f.SetValue(script, part.transform);
			}
		return script;
	}

	static void Button(GameObject parent, string name, MonoBehaviour target, string method)
	{
		UIButton button = Child(parent, name).AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
	}

	// The HUD prefab: HQ and map buttons (the HQ one with its reminder highlight), the mission timer, the map
	// markers, the HQ store (InGameMenuNew, also the quick buys) and, for zombie and bonus levels, the zombie pause menu.
	static GameObject HudPrefab(bool zombie)
	{
		GameObject root = Make("InGameButtonsNew", "InGameButtons");
		root.SetActive(false);
		InGameButtonsNew script = root.AddComponent<InGameButtonsNew>();
		Button(root, "HqButton", script, "HQButton");
		Button(root, "MapButton", script, "MapButton");
		Child(root.transform.Find("HqButton").gameObject, "Highlight").AddComponent<MeshRenderer>().gameObject.AddComponent<HQReminder>();
		script.buttons = new Transform[] { root.transform.Find("HqButton"), root.transform.Find("MapButton") };
		script.missionTimerText = Child(root, "MissionTimer").AddComponent<SpriteText>();
		Child(root, "ObjectMarkers");
		InGameMenuNew store = Menu<InGameMenuNew>(root, "InGameMenu");
		Button(store.gameObject, "BackButton", store, "CloseHqButton");
		if (zombie)
		{
			ZombiePauseMenuNew zombieMenu = Menu<ZombiePauseMenuNew>(root, "ZombiePauseMenu");
			Button(zombieMenu.gameObject, "BackButton", zombieMenu, "BackButton");
		}
		Runtime.RegisterAsset("InGameButtonsNew", root);
		return root;
	}

	// Mission 7 (destroy the missiles in 300 seconds) with one soldier, or a zombie level, and the HUD.
	void Level(bool zombie)
	{
		GameObject level = Make("Level");
		level.SetActive(false);
		Child(level, "Settings", "Settings").AddComponent<LevelSettings>().levelNumber = 7;
		GameObject features = Child(level, "Features", "Features");
		features.AddComponent<Paratroopers>();
		features.AddComponent<Airsupport>().AirsupportMedpack = Child(level, "Medpack");
		features.AddComponent<SoldierMove>();
		features.AddComponent<Map>();
		GameObject levelEnd = Child(level, "LevelEnd", "LevelEnd");
		if (zombie) levelEnd.AddComponent<ZombieEndCheck>();
		else
		{
			LevelEndCheck levelEndCheck = levelEnd.AddComponent<LevelEndCheck>();
			levelEndCheck.primaryBuildingTargets = new GameObject[] { Child(level, "Missile") };
			levelEndCheck.levelEndLoseAudio = Child(level, "LevelEndLoseAudio");
		}
		GameObject soldier = Child(level, "Soldier", "Soldier");
		soldier.AddComponent<Animation>();
		soldier.AddComponent<Seeker>();
		soldier.AddComponent<CapsuleCollider>();
		soldier.AddComponent<CharacterSoldier>();
		Child(level, "SoldierStartPoint", "SoldierStartPoint").AddComponent<SpawnSoldiersToStart>();
		Child(level, "InGameButtonsInit").AddComponent<InGameButtonsInit>().buttons = HudPrefab(zombie);
		level.SetActive(true);
		Frames(2);
		hud = GameObject.Find("InGameButtonsNew(Clone)");
		buttons = hud.GetComponent<InGameButtonsNew>();
	}

	void Click(string path)
	{
		hud.transform.Find(path).GetComponent<UIButton>().Click();
		Frames(1);
	}

	float Y(string path)
	{
		return hud.transform.Find(path).position.y;
	}

	[Fact]
	public void HqButtonPausesTheMissionUntilTheMenuIsClosed()
	{
		TextManager.LoadLanguage("English");
		CommandPoints.SetCommandPoints(2500);
		Level(false);
		Frames(40);
		SpriteText timer = hud.transform.Find("MissionTimer").GetComponent<SpriteText>();
		string shown = timer.Text;
		Assert.StartsWith("4:5", shown);

		Click("HqButton");
		Frames(40);
		Assert.Equal(InGameButtonsNew.InGameButtonState.PauseMenu, buttons.GetCurrentState());
		Assert.True(PauseGame.IsPaused());
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(shown, timer.Text);
		Assert.Equal(-250f, Y("HqButton"));
		Assert.Equal(0f, Y("InGameMenu"), 2);
		Assert.Equal("2 500", hud.transform.Find("InGameMenu/cpAmountText").GetComponent<SpriteText>().Text);

		Click("InGameMenu/BackButton");
		Frames(20);
		Assert.Equal(InGameButtonsNew.InGameButtonState.ButtonsOnly, buttons.GetCurrentState());
		Assert.False(PauseGame.IsPaused());
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(shown, timer.Text);
		Assert.Equal(0f, Y("HqButton"));
		Assert.Equal(-250f, Y("InGameMenu"), 2);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void HqReminderEndsWhenTheHqButtonIsPressedAfterItBlinked()
	{
		Level(false);
		Renderer highlight = hud.transform.Find("HqButton/Highlight").renderer;
		Click("HqButton");
		Click("InGameMenu/BackButton");
		Assert.False(MenuProperties.isHQButtonPressedAfterBlink);

		Frames(620);
		Assert.True(highlight.enabled);
		Click("HqButton");
		Frames(1);
		Assert.True(MenuProperties.isHQButtonPressedAfterBlink);
		Assert.Null(hud.transform.Find("HqButton/Highlight"));
	}

	[Fact]
	public void AbortFromThePauseMenuResumesTimeAndEndsTheMission()
	{
		TextManager.LoadLanguage("English");
		Scenes.Camera2D();
		Scenes.PopupPrefab();
		float start = Time.time;
		Level(false);
		Frames(20);
		Click("HqButton");
		hud.GetComponentInChildren<InGameMenuNew>().ShowAbortDialog();
		Frames(1);
		Assert.True(Scenes.PressPopupButton(TextManager.GetText("YES")));
		float aborted = Time.time;
		Frames(1);
		Assert.Equal(InGameButtonsNew.InGameButtonState.ShowNothing, buttons.GetCurrentState());
		Assert.False(PauseGame.IsPaused());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(LevelStatics.isLevelGameOn);
		Assert.Equal(-250f, Y("HqButton"));
		Assert.Empty(Runtime.Errors);
		Frames(20);
		Assert.InRange(MenuProperties.campaignTotalTime, 0f, aborted - start);
	}

	// Zombie and bonus levels (the bonus HUD is a copy of the zombie one) pause with the zombie pause menu, not the HQ store.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ZombieAndBonusHudsPauseWithTheZombiePauseMenu(bool bonus)
	{
		TextManager.LoadLanguage("English");
		if (bonus) MenuProperties.currentLevelType = LevelType.BonusMode;
		else MenuProperties.nextMissionIsZombie = true;
		Level(true);
		Click("HqButton");
		Frames(20);
		Assert.Equal(InGameButtonsNew.InGameButtonState.ZombiePauseMenu, buttons.GetCurrentState());
		Assert.True(PauseGame.IsPaused());
		Assert.Equal(0f, Y("ZombiePauseMenu"), 2);
		Assert.Equal(-250f, Y("InGameMenu"), 2);

		Click("ZombiePauseMenu/BackButton");
		Frames(20);
		Assert.False(PauseGame.IsPaused());
		Assert.Equal(-250f, Y("ZombiePauseMenu"), 2);
		Assert.Equal(0f, Y("HqButton"));
		Assert.Empty(Runtime.Errors);
	}

	// The older pause menu: it pauses, sells a medipack drop for command points (none when they are too few) and resumes.
	[Fact]
	public void PauseMenuSellsAMedipackDropAndResumesTheGame()
	{
		Level(false);
		PauseMenu pauseMenu = Make("PauseMenu").AddComponent<PauseMenu>();
		Frames(2);
		pauseMenu.ShowPauseMenu();
		Assert.True(pauseMenu.IsMenuShowing());
		Assert.True(PauseGame.IsPaused());
		Assert.True(pauseMenu.paratroopersUsable);

		int price = UseCommandPoints.getPrice(ItemBase.ItemName.Medipack);
		CommandPoints.SetCommandPoints(price - 1);
		pauseMenu.BuyMedipack();
		Assert.Null(GameObject.Find("Medpack(Clone)"));
		CommandPoints.SetCommandPoints(price);
		pauseMenu.BuyMedipack();
		Assert.NotNull(GameObject.Find("Medpack(Clone)"));
		Assert.Equal(0, CommandPoints.GetCommandPoints());

		pauseMenu.HidePauseMenu();
		Assert.False(pauseMenu.IsMenuShowing());
		Assert.False(PauseGame.IsPaused());
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Runtime.Errors);
	}
}
