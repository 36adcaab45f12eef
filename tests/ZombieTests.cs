// Zombie mode. A zombie level as its scene holds it (LevelSettings, the ZombieEndCheck tagged LevelEnd,
// the level's EnemyWaves, soldiers, the zombie HUD with its pause menu and debrief); the waves, the score from
// zombie drops, the squad's death, the debrief refusing the score submit behind CreakPro, pause, swap points, air drops.
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ZombieTests : GameTest
{
	GameObject level, hitFx, dropFx, rookie, crate;
	ZombieEndCheck endCheck;
	InGameButtonsNew hud;
	ZombieDebrief debrief;
	float airDropCooldown = 30;

	public ZombieTests()
	{
		MenuProperties.nextMissionIsZombie = true;	// as the map's forward button leaves it
		Application.SetStartLevel("Level8");
		Camera gui = Make("Camera2D").AddComponent<Camera>();	// a level's GUI camera; the main camera follows the squad
		gui.orthographic = true;
		gui.orthographicSize = 320;
		Scenes.PopupPrefab();
		new GameObject("AndroidToU3DMsg").AddComponent<AndroidToU3DUIMsgCtrl>();
		new GameObject("CreakPro").AddComponent<CreakPro>();	// the first scene's licence check: the device answers this build's MD5
		MakePrefabs();
	}

	static GameObject Prefab(string name, string tag = null)
	{
		GameObject go = Make(name, tag);
		go.SetActive(false);
		return go;
	}

	static GameObject Asset(GameObject go)
	{
		Runtime.RegisterAsset("zombie/" + go.name, go);
		return go;
	}

	static void AddClip(GameObject go, string clip)
	{
		go.AddComponent<Animation>().clips = new AnimationClip[] { AnimationClip.Create(clip, 1f) };
	}

	static T Character<T>(GameObject go, float hitPoints) where T : CharacterBase
	{
		go.AddComponent<Seeker>();
		go.AddComponent<CapsuleCollider>();
		go.AddComponent<AudioSource>();
		T character = go.AddComponent<T>();
		character.hitPoints = hitPoints;
		return character;
	}

	void MakePrefabs()
	{
		hitFx = Prefab("HitFx");
		hitFx.AddComponent<ParticleEmitter>();
		hitFx.AddComponent<ParticleAnimator>();
		hitFx.AddComponent<AudioSource>();
		Asset(hitFx);
		dropFx = Asset(Prefab("DropFx"));

		GameObject zombieDrop = Prefab("ZombieDrop");
		zombieDrop.AddComponent<SphereCollider>().isTrigger = true;
		zombieDrop.AddComponent<MeshRenderer>();
		Drop drop = zombieDrop.AddComponent<Drop>();
		drop.dropType = DropTypes.DropType.ZombieDropNormal;
		drop.effect = dropFx.transform;
		Asset(zombieDrop);

		GameObject zombie = Prefab("Zombie", "Enemy");
		new GameObject("Barrel").transform.parent = zombie.transform;
		zombie.transform.Find("Barrel").gameObject.AddComponent<AudioSource>();
		zombie.AddComponent<Animation>();
		CharacterEnemyCharge charge = Character<CharacterEnemyCharge>(zombie, 1);
		charge.isZombie = true;
		charge.myTag = Blink.MyTags.Enemy;
		charge.zombieDrop = zombieDrop.transform;
		charge.areaDamageHitPrefab = hitFx.transform;
		Asset(zombie);

		GameObject chicken = Prefab("ZombieChicken", "Animal");
		AddClip(chicken, "run");
		chicken.AddComponent<Seeker>();
		chicken.AddComponent<CapsuleCollider>();
		ZombieChicken bomber = chicken.AddComponent<ZombieChicken>();
		bomber.isActive = bomber.isZombie = true;
		bomber.myTag = Blink.MyTags.Animal;
		Asset(chicken);

		rookie = Prefab("Rookie", "Soldier");
		AddClip(rookie, "cheer");
		Character<CharacterSoldier>(rookie, 4).myTag = Blink.MyTags.Soldier;
		Asset(rookie);

		GameObject parachute = Prefab("Parachute");
		parachute.AddComponent<Animation>();
		GameObject grenades = Prefab("GrenadeBox");
		new GameObject("Glow").transform.parent = grenades.transform;
		grenades.AddComponent<SphereCollider>().isTrigger = true;
		grenades.AddComponent<Ammunition>().effectPrefab = dropFx.transform;
		crate = Prefab("Crate");
		Airdrop airdrop = crate.AddComponent<Airdrop>();
		airdrop.parachutePrefab = Asset(parachute);
		airdrop.collectibleItemPrefab = Asset(grenades);
		Asset(crate);
	}

	T Part<T>(string path, Vector3 position = default(Vector3)) where T : Component
	{
		Transform parent = level.transform;
		string[] names = path.Split('/');
		foreach (string name in names)
		{
			Transform child = parent.Find(name);
			if (child == null)
			{
				child = new GameObject(name).transform;
				child.parent = parent;
			}
			parent = child;
		}
		parent.position = position;
		return parent.GetComponent<T>() ?? parent.gameObject.AddComponent<T>();
	}

	Transform Label(string path)
	{
		return Part<SpriteText>(path).transform;
	}

	CharacterSoldier Soldier(string name, Vector3 position, float hitPoints)
	{
		GameObject go = Part<Transform>(name, position).gameObject;
		go.tag = "Soldier";
		go.AddComponent<Animation>();
		CharacterSoldier soldier = Character<CharacterSoldier>(go, hitPoints);
		soldier.myTag = Blink.MyTags.Soldier;
		soldier.areaDamageHitPrefab = hitFx.transform;
		return soldier;
	}

	// The zombie level: the squad (hit points each), two waves (a zombie; a zombie and a zombie chicken), a swap
	// point, an air drop point, the HUD.
	CharacterSoldier[] MakeLevel(params float[] squad)
	{
		level = Make("Level");
		level.SetActive(false);
		Part<Camera>("MainCamera").tag = "MainCamera";
		Part<LevelSettings>("Settings").levelNumber = 8;
		Part<Transform>("Settings").tag = "Settings";
		GameObject features = Part<SoldierMove>("Features").gameObject;
		features.tag = "Features";
		features.AddComponent<Map>();
		GameObject areaAudio = Prefab("AreaAudio", "SoldiersAreaDamageAudio");
		areaAudio.AddComponent<AudioSource>();
		features.AddComponent<CountAreaDamage>().soldiersAreaDamageAudio = Asset(areaAudio).transform;
		Airsupport airsupport = features.AddComponent<Airsupport>();
		airsupport.AirsupportBazooka = airsupport.AirsupportGrenade = airsupport.AirsupportMedpack = airsupport.airsupportAirStrike = airsupport.airsupportSpeedBoost = crate;
		Part<LevelLoad>("LevelLoader").tag = "LevelLoader";
		Part<SpawnSoldiersToStart>("SoldierStartPoint").tag = "SoldierStartPoint";

		CharacterSoldier[] soldiers = new CharacterSoldier[squad.Length];
		for (int i = 0; i < squad.Length; i++) soldiers[i] = Soldier("Soldier" + i, new Vector3(0, 0, -20 * i), squad[i]);
		Part<CameraFollowTarget>("MainCamera").target = soldiers[0].transform;

		Part<EnemySpawnPoint>("Spawn1", new Vector3(30, 0, 30)).enemy = ((GameObject)Runtime.LoadAsset("zombie/Zombie")).transform;
		Part<EnemySpawnPoint>("Spawn2", new Vector3(15, 0, 0)).enemy = ((GameObject)Runtime.LoadAsset("zombie/ZombieChicken")).transform;
		Part<EnemyWave>("Wave1").spawnPoints = new Transform[] { level.transform.Find("Spawn1") };
		Part<EnemyWave>("Wave2").spawnPoints = new Transform[] { level.transform.Find("Spawn1"), level.transform.Find("Spawn2") };
		Part<SphereCollider>("Swap1", new Vector3(-40, 0, 0)).radius = 4;
		SwapPoint swap = Part<SwapPoint>("Swap1", new Vector3(-40, 0, 0));
		swap.newSoldierPrefab = rookie.transform;
		endCheck = Part<ZombieEndCheck>("LevelEnd");
		endCheck.tag = "LevelEnd";
		endCheck.waves = new Transform[] { level.transform.Find("Wave1"), level.transform.Find("Wave2") };
		endCheck.timeBetweenWaves = 2;
		endCheck.swapPoints = new SwapPoint[] { swap };
		endCheck.airDropPoints = new Transform[] { Part<Transform>("DropPoint", new Vector3(5, 0, -10)) };
		endCheck.airDropCooldown = airDropCooldown;

		hud = Part<InGameButtonsNew>("HUD");
		hud.tag = "InGameButtons";
		GameObject marker = Asset(Prefab("Marker"));
		MapMarkerSpawnerZombie markers = Part<MapMarkerSpawnerZombie>("HUD/ObjectMarkers");
		markers.airDropMarkerPrefab = markers.soldierMarkerPrefab = marker.transform;
		ZombiePauseMenuNew pause = Part<ZombiePauseMenuNew>("HUD/Pause");
		pause.pauseText = Label("HUD/Pause/PauseText");
		pause.waveText = Label("HUD/Pause/Wave");
		pause.scoreText = Label("HUD/Pause/ScoreText");
		pause.scoreAmountText = Label("HUD/Pause/Score");
		pause.highScoreText = Label("HUD/Pause/HighText");
		pause.highScoreAmountText = Label("HUD/Pause/HighScore");
		pause.abortText = Label("HUD/Pause/AbortText");
		pause.replayText = Label("HUD/Pause/ReplayText");
		Part<MeshRenderer>("HUD/ZombieDebriefDialog/BlackPlane");
		const string fg = "HUD/ZombieDebriefDialog/FG/";
		debrief = Part<ZombieDebrief>(fg + "UpdateScores");
		debrief.counterAudio = Part<AudioSource>(fg + "UpdateScores");
		debrief.score = Label(fg + "Score");
		debrief.highScore = Label(fg + "HighScore");
		debrief.newHighScoreText = Part<MeshRenderer>(fg + "NewHighScore").transform;
		debrief.crossImage = Part<MeshRenderer>(fg + "Cross").transform;
		debrief.ScoreTexts = debrief.scoreText = Label(fg + "Message");
		debrief.waveText = Label(fg + "Wave");
		debrief.cpAward = Part<SpriteText>(fg + "CpAward");
		debrief.objectRoot = level.transform.Find("HUD/ZombieDebriefDialog");
		level.SetActive(true);
		Frames(1);
		return soldiers;
	}

	static string Text(Component c)
	{
		return c.GetComponent<SpriteText>().Text;
	}

	// A soldier's bullet hits the target.
	static void Shoot(GameObject target)
	{
		GameObject bullet = Make("Bullet");
		bullet.AddComponent<SphereCollider>().isTrigger = true;
		bullet.AddComponent<MeshRenderer>();
		BulletHit hit = bullet.AddComponent<BulletHit>();
		hit.hitForce = 5;
		hit.bulletPrefab = bullet.transform;
		Frames(1);
		bullet.SendMessage("OnTriggerEnter", target.collider);
		Frames(1);
	}

	static int Count<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().Length;
	}

	[Fact]
	public void WavesComeTheSquadScoresFromZombieDropsAndTheDebriefEndsTheGameWhenTheSquadIsDead()
	{
		AndroidToU3DMsg().SendMessage("onGetAllActivityList", "73|2099-01-01 00:00:00|2016-02-25");
		CharacterSoldier soldier = MakeLevel(0.3f)[0];
		int cp = CommandPoints.GetCommandPoints();
		Frames(30);
		Assert.Equal(0, Count<CharacterEnemyCharge>());

		Frames(20);
		GameObject zombie = Object.FindObjectOfType<CharacterEnemyCharge>().gameObject;
		Shoot(zombie);
		Assert.Equal("DeadEnemy", zombie.tag);
		GameObject.Find("ZombieDrop(Clone)").SendMessage("OnTriggerEnter", soldier.collider);
		long score = GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Normal);
		Assert.Equal(score, ZombieScore.GetScore());
		Assert.Equal(1, endCheck.GetZombieWaveNumber());

		// the next wave 2 s after the last zombie died: a zombie and a zombie chicken, which runs at the squad and blows up
		Frames(60);
		Assert.Equal(2, endCheck.GetZombieWaveNumber());
		Frames(80);
		Assert.True(soldier.isDead);
		Assert.False(LevelStatics.isLevelGameOn);
		Assert.Equal(Vector3.zero, debrief.transform.parent.parent.localPosition);
		Assert.Equal(score.ToString(), Text(debrief.score));
		Assert.Equal(score.ToString(), Text(debrief.highScore));
		Assert.Equal("2", Text(debrief.waveText));
		Assert.Equal(TextManager.GetText("ZOMBIE_SCORE_MESSAGE_HIGH"), Text(debrief.scoreText));
		Assert.Equal(score, ZombieScore.highScore[0]);
		Assert.Equal(cp + (int)(score * GameSettings.ZombieCpValueRate), CommandPoints.GetCommandPoints());
		Assert.True(CreakPro.IsCreakVer());	// this build's MD5 is in neither list and the licence server refuses
		Assert.Contains("pushToast(请您在正规渠道下载应用继续游戏！)", Device.Calls);
		Assert.DoesNotContain(Device.Calls, c => c.StartsWith("sendMessageToSvr(27"));
		Assert.DoesNotContain(Runtime.Errors, e => e.Contains("Exception"));
	}

	static GameObject AndroidToU3DMsg()
	{
		return GameObject.Find("AndroidToU3DMsg");
	}

	[Fact]
	public void AScoreUnderTheHighScoreKeepsTheHighScore()
	{
		ZombieScore.highScore[0] = 2000;
		AndroidToU3DMsg().SendMessage("onGetAllActivityList", "73|2099-01-01 00:00:00|2016-02-25");
		CharacterSoldier soldier = MakeLevel(5)[0];
		Frames(20);
		ZombieScore.AddScore(1000);

		Shoot(soldier.gameObject);
		Frames(20);

		Assert.Equal(TextManager.GetText("ZOMBIE_SCORE_MESSAGE1"), Text(debrief.scoreText));
		Assert.False(debrief.crossImage.renderer.enabled);
		Assert.Equal(2000, ZombieScore.highScore[0]);
	}

	[Theory]
	[InlineData("ABORT_WARNING", "MainMenuNew")]
	[InlineData("REPLAY", "Level8")]
	public void PauseMenuShowsTheGameAndItsYesLeavesOrReplaysTheLevel(string topic, string loaded)
	{
		MakeLevel(5);
		Frames(10);
		ZombieScore.AddScore(700);

		hud.HQButton();
		Frames(1);
		Assert.Equal(InGameButtonsNew.InGameButtonState.ZombiePauseMenu, hud.GetCurrentState());
		Assert.True(PauseGame.IsPaused());
		Assert.Equal("700", Text(level.transform.Find("HUD/Pause/Score")));
		Assert.Equal("0", Text(level.transform.Find("HUD/Pause/Wave")));

		ZombiePauseMenuNew pause = level.GetComponentInChildren<ZombiePauseMenuNew>();
		if (topic == "REPLAY") pause.ReplayZombie(); else pause.AbortZombie();
		Frames(1);
		Assert.Equal(TextManager.GetText(topic), Text(Object.FindObjectOfType<PopupController>().topicGO));
		Assert.True(Scenes.PressPopupButton(TextManager.GetText("YES")));
		Frames(2);

		Assert.Equal(loaded, Application.loadedLevelName);
		Assert.False(PauseGame.IsPaused());
		Assert.Equal(topic == "REPLAY" ? 0 : 700, ZombieScore.GetScore());
	}

	[Fact]
	public void DeadSoldiersReplacementWaitsAtASwapPointAndJoinsWhenALivingSoldierComes()
	{
		CharacterSoldier[] squad = MakeLevel(5, 5);
		Frames(10);

		Shoot(squad[0].gameObject);
		Frames(10);
		CharacterSoldier waiting = GameObject.Find("Rookie(Clone)").GetComponent<CharacterSoldier>();
		Assert.Equal("Untagged", waiting.tag);
		Assert.True(LevelStatics.isLevelGameOn);

		level.transform.Find("Swap1").SendMessage("OnTriggerEnter", squad[1].collider);
		Frames(25);
		Assert.Equal("Soldier", waiting.tag);
		Assert.Equal(2, waiting.hitPoints);
		Assert.DoesNotContain(Runtime.Errors, e => e.Contains("Exception"));
	}

	[Fact]
	public void AirDropFallsOnTheDropPointAgainOnlyAfterItsCrateWasPickedUp()
	{
		airDropCooldown = 1;
		CharacterSoldier soldier = MakeLevel(5)[0];
		Frames(30);
		Assert.Equal(1, Count<Ammunition>());
		Assert.Equal(new Vector3(5, GameSettings.airDropYValue, -10), GameObject.Find("Crate(Clone)").transform.position);

		Frames(60);
		Assert.Equal(1, Count<Ammunition>());

		Object.FindObjectOfType<Ammunition>().SendMessage("OnTriggerEnter", soldier.collider);
		Frames(1);
		Assert.Equal(0, Count<Ammunition>());
		Frames(30);
		Assert.Equal(1, Count<Ammunition>());
	}
}
