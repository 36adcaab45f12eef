using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MapTests : GameTest
{
	static MapScreenLogic Map() { return GameObject.Find("MapScreen/UI").GetComponent<MapScreenLogic>(); }

	internal static void OpenMap(int progress)
	{
		MenuProperties.campaignProgress = progress;
		HostRun.Scene("MainMenuNew");
		HostRun.Lines("frames 2", "click MainScreen/2D/Forward", "frames 20");
	}

	[Fact]
	public void MissionAndDifficultyPickedOnTheMapAreLoadedThroughTheLoadingScene()
	{
		OpenMap(3);
		HostRun.Lines("touch 591 542", "frames 2", "click MapScreen/UI/Side/Difficulty/Hard", "frames 2",
			"click MapScreen/UI/Side/NonLocked/ArrowForward", "frames 2");
		Assert.Equal(3, LevelStatics.GetLevelStars());
		Assert.Equal(2, MenuProperties.lastDifficultSelection);
		Assert.Equal(TopBarLogic.TopBarState.SquadScreen, GameObject.Find("TopBar").GetComponent<TopBarLogic>().GetState());

		HostRun.Lines("click SquadUI/2D/Forward", "frames 2");
		Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
		HostRun.Scene("LevelLoadingScene");
		Frames(40);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Empty(Runtime.Errors);
	}

	[Theory]
	[InlineData(3, "WORLD_LOCKED", 0)]
	[InlineData(9, "MAIN_OBJECTIVES", 9)]
	public void ASecondWorldOpensOnlyAfterTheFirstIsDone(int progress, string title, int mission)
	{
		OpenMap(progress);
		Map().mapSlide.GetComponent<MapSlider>().ChangeSlideToRight();
		Frames(2);

		Assert.Equal(TextManager.GetText(title), Map().missionObjectiveTitle.Text);
		Assert.Equal(mission, MenuProperties.nextLevel);
		Assert.Equal(mission != 0, GameObject.Find("MapScreen/UI/Side/NonLocked/ArrowForward") != null);
	}

	[Fact]
	public void TheSeventhMissionWaitsForSevenStarsOfItsWorld()
	{
		for (int level = 1; level < 7; level++) MenuProperties.SetLevelStars(level, 1);
		OpenMap(8);
		HostRun.Lines("touch 868 542", "frames 2");
		Assert.Equal(7, MenuProperties.nextLevel);
		Assert.True(Map().missionLock.activeSelf);
		Assert.False(Map().missionNormal.activeSelf);
		Assert.Equal("6/7", GameObject.Find("MapScreen/UI/Side/MissionLock/BulletsNeeded").GetComponent<SpriteText>().Text);

		MenuProperties.SetLevelStars(1, 2);
		HostRun.Lines("touch 868 542", "frames 2");
		Assert.False(Map().missionLock.activeSelf);
		Assert.True(Map().missionNormal.activeSelf);
	}

	[Fact]
	public void BootCampGoesThroughTheLoadingScreen()
	{
		OpenMap(0);
		HostRun.Lines("click MapScreen/UI/Side/NonLocked/ArrowForward", "frames 2");
		Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
		HostRun.Lines("new Tip", "add Tip SpriteText", "new Loading", "add Loading LoadingScreenLogic tipObject=@Tip", "frames 40");

		Assert.Equal(GameSettings.bootCampSceneName, Application.loadedLevelName);
	}

	[Fact]
	public void ALevelLoadedByNumberWaitsInTheLoadingSceneFirst()
	{
		HostRun.Lines("levels start MainMenuNew LevelLoadingScene boot_camp Level1 Level2");
		LoadLevelWithLoadScreen.Level(5);
		Frames(1);
		Assert.Equal("LevelLoadingScene", Application.loadedLevelName);
		HostRun.Scene("LevelLoadingScene");
		Frames(40);

		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(5, Application.loadedLevel);
	}
}
