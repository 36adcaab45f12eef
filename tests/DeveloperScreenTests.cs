using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DeveloperScreenTests : GameTest
{
	const string Sheet = "1400000000,2014-05-13\n<items>\nname,pricecp(int),consumable(bool),maxamount(int),pricemedals(int),locked(bool),damage(float)\n"
		+ "grenade,500,no,10,5,no,80.5\nbazooka,800,yes,5,8,no,200\nairstrike,1500,yes,3,15,no,500.5\n,,,\n<soldiers>\nname,max(int),default(int)\nhealth,100,0\nmovementspeed,0,7\n"
		+ ",,,\n<upgrades>\nname,rank1(float),rank2(float)\nbarrel,0.1,0.2\narmor,5,10\n";

	// A tap on the GUI rectangle's centre (GUI space has its origin top left, the screen bottom left).
	static void Tap(float x, float y, float w, float h)
	{
		Input.Tap(x + w / 2, Screen.height - (y + h / 2));
		Frames(1);
	}

	static void Downloader()
	{
		GameObject downloader = Make("downloader");
		downloader.SetActive(false);
		downloader.AddComponent<TextDownloader>();
		Runtime.RegisterAsset("Downloader/downloader", downloader);
	}

	// a server on this machine answering the values sheet; WWW.Redirect points the sheet's address at it
	static HttpListener Serve(string body)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(address);
		server.Start();
		Task.Run(() =>
		{
			try
			{
				while (true)
				{
					HttpListenerContext c = server.GetContext();
					byte[] b = Encoding.UTF8.GetBytes(body);
					c.Response.OutputStream.Write(b, 0, b.Length);
					c.Response.Close();
				}
			}
			catch (System.Exception) { }
		});
		WWW.Redirect["https://docs.google.com/"] = address;
		return server;
	}

	[Fact]
	public void SheetScreensShowTheDownloadedValuesAndApplyTheChosenUpgradeRanks()
	{
		Downloader();
		using (Serve(Sheet))
		{
			Make("CSV").AddComponent<CSVdownloadTest>();
			for (int i = 0; i < 300 && !CSVvalueGetter.IsFetchAndParseDone(); i++) { Frames(1); Thread.Sleep(10); }
			Frames(1);
		}
		Assert.Contains("label: Price of grenade is: 500", GUI.Drawn);
		Assert.Contains("label: Bazooka is consumable: True", GUI.Drawn);
		Assert.Contains("label: Airstrike damage is: 500.5", GUI.Drawn);
		Assert.Contains("label: Default speed of Soldier is: 7", GUI.Drawn);

		Object.Destroy(GameObject.Find("CSV"));
		Make("Upgrades").AddComponent<UpgradeValueTest>();
		Frames(1);
		Tap(10 + 2 * 95, 150, 80, 60);
		Tap(10 + 1 * 95, 230, 80, 60);
		Tap(10, 10, 150, 100);
		Assert.Equal(0.2f, GameSettings.upgradeAddedShootingRange);
		Assert.Equal(5f, GameSettings.upgradeAddedHitPoints);
		Assert.Contains("label: Barrel rank 2 bonus: 0.2", GUI.Drawn);
	}

	[Fact]
	public void SheetScreensWaitWhenTheServerCannotBeReached()
	{
		Downloader();
		Make("Upgrades").AddComponent<UpgradeValueTest>();
		Frames(3);
		Tap(10, 10, 150, 100);
		Assert.Contains(Runtime.LogLines, line => line.StartsWith("CSV download failed"));
		Assert.Equal(new[] { "label: Still parsing/fetching!" }, GUI.Drawn);
		Assert.False(CSVvalueGetter.IsFetchAndParseDone());
	}

	[Fact]
	public void SaveTestingLoadsBackWhatItSaved()
	{
		Make("Screen").AddComponent<SaveSystemTesting>();
		Frames(1);
		Tap(200, 380, 80, 20);
		Assert.Equal(0, SaveSystemStaticTesting.myLoadIntValue);

		Tap(20, 380, 80, 20);
		Tap(200, 380, 80, 20);
		Frames(1);
		Assert.Contains("box: LoadValue Int is 1337", GUI.Drawn);
		Assert.Contains("box: LoadValue String is huominen", GUI.Drawn);
		Assert.True(SaveSystemStaticTesting.GetBoolValue());
	}

	[Fact]
	public void MenuResetUnlocksTenMissionsWithTheirRewardsAndGoesBack()
	{
		TextManager.LoadLanguage("English");
		CommandPoints.SetCommandPoints(123);
		MenuProperties.levelStars[15] = 3;
		MenuProperties.pushMenu("MainMenuNew");
		Make("Screen").AddComponent<MenuReset>();
		Frames(1);
		Assert.Contains("label: Reset the game?", GUI.Drawn);

		Tap(Screen.width * 0.27f, Screen.height * 0.7f, 0.15f * Screen.width, 0.1f * Screen.height);

		Assert.Equal(11, MenuProperties.campaignProgress);
		Assert.Equal(new[] { 2, 2, 0, 0 }, new[] { MenuProperties.levelStars[0], MenuProperties.levelStars[9], MenuProperties.levelStars[10], MenuProperties.levelStars[15] });
		Assert.Equal(GameSettings.CpUnlock10, CommandPoints.GetCommandPoints());
		Assert.Equal(GameSettings.MedalUnlock10, DogTags.GetDogTags());
		Assert.True(PlayerPrefs.HasKey("SaveGame"));
		Frames(1);
		Assert.Equal("MainMenuNew", Application.loadedLevelName);
	}

	[Fact]
	public void NotificationTestingShowsCriticalMessagesOneAtATime()
	{
		Make("Camera", "MainCamera").AddComponent<Camera>();
		Make("Screen").AddComponent<NotificationTesting>().testType = NotificationTesting.TestType.ShowOneAtTheTime;
		Frames(80);
		Assert.Equal("Soldiers died", GameObject.Find("missionnegativeez").GetComponent<SpriteText>().Text);
		Frames(10);
		Assert.Equal("Mission failed", GameObject.Find("missionnegativeez").GetComponent<SpriteText>().Text);
	}
}
