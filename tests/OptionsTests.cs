using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Soldier = SoldierStorage.SoldierData;

public class OptionsTests : GameTest
{
	static Transform Part(Transform parent, string name, System.Type component = null)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		if (component != null) t.gameObject.AddComponent(component);
		return t;
	}

	// an inactive list row prefab with the given texts
	static Transform Row(string name, params string[] texts)
	{
		GameObject row = Make(name);
		row.SetActive(false);
		foreach (string text in texts) Part(row.transform, text, typeof(SpriteText));
		Runtime.RegisterAsset("rows/" + name, row);
		return row.transform;
	}

	static string Text(GameObject item, string part) { return item.transform.Find(part).GetComponent<SpriteText>().Text; }

	// the options prefab as TopBarLogic instantiates it (the language is loaded by then)
	static OptionsLogic Options()
	{
		TextManager.LoadLanguage("English");
		GameObject root = Make("Options");
		root.SetActive(false);
		Part(root.transform, "BlackPlane", typeof(MeshRenderer));
		Transform left = Part(root.transform, "Left"), right = Part(root.transform, "Right");
		Transform top = Part(right, "Top");
		Part(top, "UpArrow");
		Part(top, "DownArrow");
		OptionsLogic o = root.AddComponent<OptionsLogic>();
		o.leftSide = left;
		o.rightSide = right;
		o.arrow = Part(right, "Arrow");
		o.soldiersButton = Part(right, "SoldiersButton");
		o.statisticsButton = Part(right, "StatisticsButton");
		o.optionsText = Part(left, "OptionsText", typeof(SpriteText));
		o.aboutText = Part(left, "AboutText", typeof(SpriteText));
		o.redeemText = Part(left, "RedeemText", typeof(SpriteText));
		o.topSoldiersText = Part(right, "TopSoldiersText", typeof(SpriteText));
		o.statisticsText = Part(right, "StatisticsText", typeof(SpriteText));
		o.audioMuteIcon = Part(left, "AudioMute", typeof(MeshRenderer));
		o.musicMuteIcon = Part(left, "MusicMute", typeof(MeshRenderer));
		o.topSoldierElements = top;
		o.topSoldiersScrollList = Part(top, "List", typeof(UIScrollList));
		o.topSoldiersScrollList.gameObject.AddComponent<ListArrows>();
		o.statisticsElements = Part(right, "Stats");
		o.statisticsScrollList = Part(o.statisticsElements, "List", typeof(UIScrollList));
		o.EmptyTopSoldersItemPrefab = Row("TopItem", "Name", "NoSoldiers", "Kills");
		Part(o.EmptyTopSoldersItemPrefab, "Tombstone");
		o.EmptyStatisticsItemPrefab = Row("StatItem", "Name", "Value");
		root.SetActive(true);
		return o;
	}

	[Fact]
	public void MuteButtonsSilenceMusicAndSoundsAndUnmuteToTheDefaults()
	{
		GameObject music = Make("MenuMusic", "MenuMusic");
		music.AddComponent<AudioSource>().volume = 0.8f;
		music.AddComponent<MenuMusicAgent>();
		GameObject sound = Make("Sound");
		sound.AddComponent<AudioSource>().volume = 0.5f;
		sound.AddComponent<AudioEffectVolume>();
		OptionsLogic options = Options();
		Frames(120);
		Assert.Equal(0.8f, music.audio.volume, 3);
		Assert.Equal(0.35f, sound.audio.volume, 3);

		options.MusicMuteButton();
		options.SoundMuteButton();
		GameObject click = Make("Click");
		click.AddComponent<AudioSource>().clip = AudioClip.Create("click", 0.2f);
		click.AddComponent<AudioButtonVolume>();
		Frames(1);

		Assert.True(GameSettings.IsMusicMuted() && GameSettings.AreAudioEffectsMuted());
		Assert.Equal(0f, music.audio.volume);
		Assert.Equal(0f, sound.audio.volume);
		Assert.Equal(0f, click.audio.volume);
		Assert.True(options.musicMuteIcon.renderer.enabled && options.audioMuteIcon.renderer.enabled);
		Frames(10);
		Assert.False(click);

		options.MusicMuteButton();
		options.SoundMuteButton();
		Frames(1);

		Assert.Equal(0.8f, music.audio.volume, 3);
		Assert.Equal(0.35f, sound.audio.volume, 3);
		Assert.False(options.musicMuteIcon.renderer.enabled || options.audioMuteIcon.renderer.enabled);
	}

	[Fact]
	public void MenuMusicFadesOutForTheCreditsAndBackInAtTheMenu()
	{
		Application.SetStartLevel("MainMenuNew");
		GameObject music = Make("MenuMusic", "MenuMusic");
		music.AddComponent<AudioSource>().volume = 0.8f;
		music.audio.clip = AudioClip.Create("menu", 60f);
		music.AddComponent<MenuMusicAgent>();
		Frames(100);
		Application.LoadLevel("Credits");
		Frames(100);
		Assert.Equal(0f, music.audio.volume);
		Assert.False(music.audio.isPlaying);

		Application.LoadLevel("MainMenuNew");
		Frames(100);
		Assert.Equal(0.8f, music.audio.volume, 3);
		Assert.True(music.audio.isPlaying);
	}

	[Fact]
	public void TopSoldiersAreListedByKillsAndStatisticsSwapInOnceShown()
	{
		SoldierStorage.SetLivingSoldierList(new System.Collections.Generic.List<Soldier> { new Soldier { name = "Ann", killCount = 3 } });
		SoldierStorage.SetDeadSoldierList(new System.Collections.Generic.List<Soldier> { new Soldier { name = "Bob", killCount = 9, isDead = true } });
		PermanentStatistics.enemyKillCount = 12;
		OptionsLogic options = Options();
		Frames(1);
		Vector3 hidden = options.statisticsElements.localPosition;
		options.StatisticsButton();
		Frames(30);
		Assert.Equal(hidden, options.statisticsElements.localPosition);

		GameObject[] top = options.topSoldiersScrollList.GetComponent<UIScrollList>().sceneItems;
		Assert.Equal(new[] { "1. BOB", "2. ANN" }, System.Array.ConvertAll(top, item => Text(item, "Name")));
		Assert.Equal("9 KILLS", Text(top[0], "Kills"));
		Assert.Equal(Vector3.one, top[0].transform.Find("Tombstone").localScale);
		Assert.Equal(Vector3.zero, top[1].transform.Find("Tombstone").localScale);
		GameObject[] stats = options.statisticsScrollList.GetComponent<UIScrollList>().sceneItems;
		Assert.Contains(stats, item => Text(item, "Name") == "ENEMIES" && Text(item, "Value") == "12");

		options.StatisticsButton();
		Frames(30);
		Assert.Equal(hidden - new Vector3(350f, 0f, 0f), options.statisticsElements.localPosition);
	}

	[Fact]
	public void ResetAsksFirstAndOnlyYesWipesTheGameAndReloadsTheMenu()
	{
		Scenes.Camera2D();
		Scenes.PopupPrefab();
		Make("LevelLoader", "LevelLoader").AddComponent<LevelLoad>();
		CommandPoints.SetCommandPoints(900);
		OptionsLogic options = Options();
		Frames(30);

		options.ResetButton();
		Frames(10);
		Assert.True(Scenes.PressPopupButton("No"));
		Frames(10);
		Assert.Equal(900, CommandPoints.GetCommandPoints());
		Assert.NotEqual("MainMenuNew", Application.loadedLevelName);

		options.ResetButton();
		Frames(10);
		Assert.True(Scenes.PressPopupButton("Yes"));
		Frames(1);
		Assert.Equal(0, CommandPoints.GetCommandPoints());
		Assert.Equal("MainMenuNew", Application.loadedLevelName);
	}

	[Fact]
	public void InGameOptionsSitByTheirAnchorAndMuteTheLevelsMusic()
	{
		TextManager.LoadLanguage("English");
		GameObject music = Make("Music");
		music.AddComponent<AudioSource>().volume = 0.5f;
		music.AddComponent<AudioMusicVolume>();
		GameObject root = Make("OptionsLite");
		root.SetActive(false);
		OptionsLiteLogic lite = root.AddComponent<OptionsLiteLogic>();
		lite.anchorOffset = new Vector3(10f, 0f, 0f);
		lite.optionsPart = Part(root.transform, "Part");
		lite.optionsText = Part(lite.optionsPart, "OptionsText", typeof(SpriteText));
		lite.audioMuteIcon = Part(lite.optionsPart, "AudioMute", typeof(MeshRenderer));
		lite.musicMuteIcon = Part(lite.optionsPart, "MusicMute", typeof(MeshRenderer));
		lite.blackBackGroundPart = Part(root.transform, "Black", typeof(MeshRenderer));
		root.SetActive(true);
		Frames(30);
		Assert.Equal(new Vector3(-70f, 90f, 0f), root.transform.position);
		Assert.Equal("+OPTIONS+", lite.optionsText.GetComponent<SpriteText>().Text);

		lite.MusicMuteButton();
		Frames(1);
		Assert.Equal(0f, music.audio.volume);
		Assert.True(lite.musicMuteIcon.renderer.enabled);
		lite.MusicMuteButton();
		Frames(1);
		Assert.Equal(0.5f, music.audio.volume, 3);

		lite.ResetToHiddenState();
		Frames(30);
		Assert.False(root);
	}
}
