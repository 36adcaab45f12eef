using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Runs host command lines, and the scene files of scenes/, through the host's own Host.Execute.
static class HostRun
{
	static string root;

	public static string Lines(params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string line in lines) Host.Execute(line);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.DoesNotContain("! line", output.ToString());
		return output.ToString();
	}

	public static string Scene(string name)
	{
		if (root == null)
			for (root = AppContext.BaseDirectory; !Directory.Exists(Path.Combine(root, "scenes")); root = Path.GetDirectoryName(root)) { }
		return Lines(File.ReadAllLines(Path.Combine(root, "scenes", name + ".txt")));
	}
}

public class StartTests : GameTest
{
	[Fact]
	public void StartGoesFromTheSplashToTheMainMenuKeepingTheDeviceObjects()
	{
		HostRun.Scene("start");

		Assert.Equal("MainMenuNew", Application.loadedLevelName);
		Assert.True(GameObject.Find("AndroidToU3DMsg").GetComponent<AndroidToU3DUIMsgCtrl>());
		Assert.True(GameObject.Find("MMSDK").GetComponent<MMSDK>());
		Assert.False(GameObject.Find("Jalvovik"));
		Assert.Equal("English", TextManager.language);
		Assert.True(SaveSystem.HaveFirstLoaded());
		Assert.True(CreakPro.IsCreakVer());	// the device answers this build's own MD5, which no list holds
		Assert.Contains("sendMessageToSvr(" + MM.MSG_ID_GetStartItemNum + ", )", Device.Calls);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void JalvovikSplashSkipsOnAKeyOnlyAfterHalfASecond()
	{
		HostRun.Lines("level start_2", "new Camera2D", "add Camera2D Camera orthographic=true", "new LevelLoader", "tag LevelLoader LevelLoader",
			"add LevelLoader LevelLoad", "new Jalvovik", "new Jalvovik/Logo", "add Jalvovik/Logo Animation clip=Logo:30", "add Jalvovik AudioSource",
			"add Jalvovik JalvovikSplashLogic animatedGO=@Jalvovik/Logo audioEffect=@Jalvovik");
		Frames(2);
		Input.PressKey(KeyCode.Escape);
		Frames(2);
		Assert.Equal("start_2", Application.loadedLevelName);

		Frames(10);
		Input.PressKey(KeyCode.Escape);
		Frames(1);
		Assert.Equal("start_2", Application.loadedLevelName);
		Frames(3);
		Assert.Equal(GameSettings.mainMenuSceneName, Application.loadedLevelName);
	}
}
