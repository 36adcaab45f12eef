using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Soldier = SoldierStorage.SoldierData;

public class CreditsTests : GameTest
{
	static GameObject Item(string name)
	{
		GameObject item = Make(name);
		item.SetActive(false);
		new GameObject("TextGO").AddComponent<SpriteText>().transform.parent = item.transform;
		Runtime.RegisterAsset("items/" + name, item);
		return item;
	}

	[Fact]
	public void CreditsListTheFileAndTheFallenScrollAndGoBackWithTheMusicFading()
	{
		TextManager.LoadLanguage("English");
		Application.SetStartLevel("Credits");
		SoldierStorage.SetDeadSoldierList(new List<Soldier> { new Soldier { name = "Bob", killCount = 4, isDead = true } });
		SoldierStorage.SetLivingSoldierList(new List<Soldier> { new Soldier { name = "Cid", killCount = 9 } });
		Make("LevelLoader", "LevelLoader").AddComponent<LevelLoad>();
		GameObject music = Make("CreditsMusic");
		music.AddComponent<AudioSource>().volume = 0.5f;
		music.audio.clip = AudioClip.Create("credits", 120f);
		music.AddComponent<CreditsAudioFadeOut>();
		GameObject scene = Make("Credits");
		scene.SetActive(false);
		CreditsController credits = scene.AddComponent<CreditsController>();
		credits.scrollList = Make("List");
		UIScrollList list = credits.scrollList.AddComponent<UIScrollList>();
		credits.EmptyCreditsTitleItemGO = Item("Title");
		credits.EmptyCreditsNameItemGO = Item("Name");
		credits.creditsMusic = music;
		credits.autoScrollSpeed = 10f;
		scene.SetActive(true);
		Frames(40);

		List<string> lines = new List<string>();
		foreach (GameObject item in list.sceneItems) lines.Add(item.transform.Find("TextGO").GetComponent<SpriteText>().Text);
		Assert.Equal(new[] { "Tiny Troopers 2", "Published by the studio", " ", "Design and programming", "The studio team" }, lines.GetRange(0, 5));
		int fallen = lines.IndexOf("Killed in action");
		Assert.Equal(new[] { "Thanks for playing!", " ", " ", "Killed in action", " ", "Bob" }, lines.GetRange(fallen - 3, 6));
		Assert.Equal(fallen + 3 + 8, lines.Count);
		Assert.True(list.ScrollPosition > -1f);
		Assert.True(music.audio.isPlaying);

		scene.SendMessage("BackButton");
		Frames(1);
		Assert.Equal("MainMenuNew", Application.loadedLevelName);
		Frames(5);
		Assert.True(music.audio.volume < 0.5f);
		Frames(30);
		Assert.False(music);
	}

	static ChapterIntro Intro(int chapter)
	{
		TextManager.LoadLanguage("English");
		Camera camera = Make("Camera", "MainCamera").AddComponent<Camera>();
		Make("LevelLoader", "LevelLoader").AddComponent<LevelLoad>();
		GameObject border = Make("Border");
		border.AddComponent<GUITexture>();
		GameObject text = Make("Text");
		foreach (string part in new[] { "Header", "Name" })
		{
			Transform t = new GameObject(part).transform;
			t.parent = text.transform.Find("Text1") ?? new GameObject("Text1").transform;
			t.parent.parent = text.transform;
			t.gameObject.AddComponent<SpriteText>();
		}
		GameObject intro = Make("Intro");
		intro.SetActive(false);
		ChapterIntro c = intro.AddComponent<ChapterIntro>();
		c.chapterIntroNumber = chapter;
		c.border = border.transform;
		c.backgroundImage = Make("Background").AddComponent<BoxCollider>().transform;
		Animation fade = Make("Fade").AddComponent<Animation>();
		fade.AddClip(AnimationClip.Create("chapter_intro_fade", 8f), "chapter_intro_fade");
		c.blackFade = fade.transform;
		intro.SetActive(true);
		return c;
	}

	[Fact]
	public void ChapterIntroNamesTheChapterAndGoesToTheMenuWhenTheFadeEnds()
	{
		Application.SetStartLevel("chapter2_intro");
		FlurryAgent.Init();
		MenuProperties.campaignTotalTime = 600;
		MenuProperties.menuTotalTime = 4000;
		Intro(2);
		Frames(2);
		Assert.Equal("CHAPTER 2", GameObject.Find("Header").GetComponent<SpriteText>().Text);
		// each time is sent in its own half-hour bucket, the menu's not in the campaign's
		Assert.Contains("logEvent(Menu_Time, TIME_IN_HOURS_AFTER_OPERATION_1=1.0 - 1.5, False)", FlurryAndroid.Calls);
		Assert.Equal("JUNGLE FEVER", GameObject.Find("Name").GetComponent<SpriteText>().Text);
		Frames(150);
		Assert.Equal("chapter2_intro", Application.loadedLevelName);
		Frames(15);
		Assert.Equal("MainMenuNew", Application.loadedLevelName);
	}

	[Fact]
	public void LastChapterIntroTappedGoesToTheCreditsButNotBeforeOneSecond()
	{
		Application.SetStartLevel("chapter5_intro");
		Intro(5);
		Frames(1);
		Input.Tap(100f, 100f);
		Frames(10);
		Assert.Equal("chapter5_intro", Application.loadedLevelName);
		Frames(12);
		Assert.Equal("Credits", Application.loadedLevelName);
	}
}
