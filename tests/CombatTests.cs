// Combat in a mission. The battle music plays, a tapped enemy is shot until it dies and pays command
// points with the multiplier, enemies shoot back, the squad's humvee spreads its shots, a grenade dragged
// from the HUD, a tank's shell, an explosive barrel and area damage hurt what they reach.
using UnityEngine;
using UnityEngine.StandIn;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// A mission scene as the levels hold it (also used by the boot camp and angry chickens tests): the prefabs
// the scripts instantiate, the follow camera, the ground, the settings and the "Features" object.
// Nothing is simulated: the tests deliver the hits (OnTriggerEnter) as the physics would.
internal static class Mission
{
	public static GameObject Prefabs, Level;
	public static Camera Camera;

	public static GameObject Begin(string level)
	{
		Application.SetStartLevel(level);
		TextManager.LoadLanguage("English");
		Prefabs = new GameObject("Prefabs");
		Prefabs.SetActive(false);
		Level = new GameObject("Level");
		Level.SetActive(false);
		Bullet("Bullet");
		Make("Hit", Prefabs).AddComponent<ParticleEmitter>().gameObject.AddComponent<ParticleAnimator>();
		Make("Indicator", Prefabs).AddComponent<ParticleEmitter>();
		Make("Meter", Prefabs).AddComponent<GUITexture>();
		Make("Decal", Prefabs).AddComponent<MeshRenderer>();
		Make("Audio", Prefabs).AddComponent<AudioSource>();
		Make("Explosion", Prefabs).AddComponent<AudioSource>().gameObject.AddComponent<ParticleEmitter>();
		Shell("TankAmmo", 6, CountAreaDamage.DamageType.TankAmmo);
		Shell("Bazooka", 30, CountAreaDamage.DamageType.Bazooka);
		Shell("Grenade", 10, CountAreaDamage.DamageType.Grenade);

		GameObject camera = Make("Main Camera", Level, "MainCamera");
		Camera = camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 60, -60);
		camera.transform.eulerAngles = new Vector3(45, 0, 0);
		DecalSystem decals = camera.AddComponent<DecalSystem>();
		decals.explosionMax = decals.bloodStainMax = decals.charStainMax = 1;
		decals.explosionPrefab = decals.bloodStainPrefab = decals.charStainPrefab = Find("Prefabs/Decal");
		GameObject ground = Make("LevelGround", Level, "Terrain");
		ground.layer = LayerMask.NameToLayer("Ground");
		BoxCollider groundCollider = ground.AddComponent<BoxCollider>();
		groundCollider.size = new Vector3(400, 1, 400);
		groundCollider.center = new Vector3(0, -0.5f, 0);
		Make("Astar", Level).AddComponent<AstarPath>();
		Make("Settings", Level, "Settings").AddComponent<LevelSettings>();

		GameObject features = Make("Features", Level, "Features");
		features.AddComponent<SoldierMove>();
		SoldierShoot shoot = features.AddComponent<SoldierShoot>();
		shoot.airStrikeHitPositionIndicator = Find("Prefabs/Indicator");
		shoot.specialWeaponMeterPrefab = Find("Prefabs/Meter");
		shoot.bazookaPrefab = Find("Prefabs/Bazooka");
		shoot.grenadePrefab = Find("Prefabs/Grenade");
		BulletStorage bullets = features.AddComponent<BulletStorage>();
		bullets.soldierNormalBullet = bullets.soldierMachineGunnerBullet = bullets.soldierGatlingGunnerBullet
			= bullets.enemyNormalBullet = bullets.enemyJuggernautBullet = Find("Prefabs/Bullet").gameObject;
		features.AddComponent<Map>();
		features.AddComponent<CountAreaDamage>().soldiersAreaDamageAudio = Find("Prefabs/Audio");
		return features;
	}

	// The follow camera, held still over the start (no damping), then the scene comes alive.
	public static void Activate(Transform cameraTarget, GameObject boundsTest = null)
	{
		CameraFollowTarget follow = Camera.gameObject.AddComponent<CameraFollowTarget>();
		follow.target = cameraTarget;
		follow.distance = 60;
		follow.moveDamping = follow.heightDamping = 0;
		follow.levelBoundsTestCollider = boundsTest;
		Level.SetActive(true);
	}

	public static GameObject Make(string path, GameObject root, string tag = null)
	{
		return Scenes.At(root, path, tag);
	}

	public static Transform Find(string path)
	{
		return Runtime.FindByPath(path).transform;
	}

	static void Bullet(string name)
	{
		GameObject bullet = Make(name, Prefabs);
		Make(name + "/Mesh", Prefabs).AddComponent<MeshRenderer>();
		bullet.AddComponent<BoxCollider>().isTrigger = true;
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<BulletHit>().bulletPrefab = bullet.transform.Find("Mesh");
	}

	static void Shell(string name, float damage, CountAreaDamage.DamageType type)
	{
		GameObject shell = Make(name, Prefabs);
		shell.AddComponent<SphereCollider>().isTrigger = true;
		shell.AddComponent<Rigidbody>();
		AreaDamage area = shell.AddComponent<AreaDamage>();
		area.damage = damage;
		area.damageType = type;
		area.explosionPrefab = area.explosionNosandPrefab = Find("Prefabs/Explosion");
	}

	public static CharacterSoldier Soldier(string path, GameObject root, float hitPoints, Vector3 position)
	{
		GameObject soldier = Character(path, root, "Soldier", "Soldiers", position);
		soldier.GetComponent<Animation>().clips = Clips("idle", "move", "shoot", "take_cover", "take_cover_idle", "take_cover_get_up", "die", "cheer");
		CharacterSoldier character = soldier.AddComponent<CharacterSoldier>();
		character.myTag = Blink.MyTags.Soldier;
		character.hitPoints = hitPoints;
		character.shootingCooldown = 0.3f;
		character.areaDamageHitPrefab = Find("Prefabs/Hit");
		return character;
	}

	public static CharacterEnemyNormal Enemy(string name, float hitPoints, Vector3 position, float yaw)
	{
		GameObject enemy = Character(name, Level, "Enemy", null, position);
		enemy.transform.eulerAngles = new Vector3(0, yaw, 0);
		Touchable(enemy, "EnemyCollider", 3);
		enemy.AddComponent<AttackIndicator>();
		CharacterEnemyNormal character = enemy.AddComponent<CharacterEnemyNormal>();
		character.myTag = Blink.MyTags.Enemy;
		character.hitPoints = hitPoints;
		character.commandPointsType = CommandPoints.CommandPointsType.Enemy;
		character.bulletShooterType = BulletStorage.BulletShooterType.EnemyNormal;
		character.possibilityOfWounding = 0;
		character.areaDamageHitPrefab = Find("Prefabs/Hit");
		return character;
	}

	static GameObject Character(string path, GameObject root, string tag, string layer, Vector3 position)
	{
		GameObject character = Make(path, root, tag);
		if (layer != null) character.layer = LayerMask.NameToLayer(layer);
		character.transform.position = position;
		Make(path + "/Barrel", root).AddComponent<AudioSource>();
		character.AddComponent<Animation>();
		character.AddComponent<AudioSource>();
		character.AddComponent<Seeker>();
		CapsuleCollider capsule = character.AddComponent<CapsuleCollider>();
		capsule.height = 2;
		capsule.center = new Vector3(0, 1, 0);
		return character;
	}

	// A tank whose turret fires one shell (AreaDamage) at a soldier in reach.
	public static GameObject Tank(Vector3 position)
	{
		GameObject tank = Make("Tank", Level, "Tank");
		tank.transform.position = position;
		Make("Tank/tank_turret/weapon", Level).AddComponent<AudioSource>();
		Find("Level/Tank/tank_turret/weapon").localPosition = new Vector3(0, 2, 2);
		Make("Tank/Highlight", Level).AddComponent<ParticleEmitter>();
		tank.AddComponent<Animation>();
		tank.AddComponent<BoxCollider>().size = new Vector3(4, 3, 6);
		tank.AddComponent<Tank>().hitPoints = 20;
		TankTurret turret = Find("Level/Tank/tank_turret").gameObject.AddComponent<TankTurret>();
		turret.ammoPrefab = Find("Prefabs/TankAmmo");
		turret.shootDelay = 0.5f;
		return tank;
	}

	// The child collider a tap hits (on the layer SoldierShoot's ray looks at).
	public static void Touchable(GameObject owner, string tag, float size)
	{
		GameObject touch = new GameObject("TouchRaycastCollider");
		touch.transform.parent = owner.transform;
		touch.transform.localPosition = Vector3.zero;
		touch.tag = tag;
		touch.layer = LayerMask.NameToLayer("RaycastColliders");
		BoxCollider box = touch.AddComponent<BoxCollider>();
		box.size = new Vector3(size, size, size);
		box.center = new Vector3(0, size / 2, 0);
	}

	public static AnimationClip[] Clips(params string[] names)
	{
		return System.Array.ConvertAll(names, n => AnimationClip.Create(n, 0.5f));
	}

	public static void Tap(Vector3 worldPoint)
	{
		Vector3 screen = Camera.WorldToScreenPoint(worldPoint);
		Input.Tap(screen.x, screen.y);
	}

	// A finger drags the HUD's special weapon button to the world point and lifts there.
	public static void Drag(AutoSpriteControlBase button, Vector3 worldPoint)
	{
		Vector3 screen = Camera.WorldToScreenPoint(worldPoint);
		button.Drag(screen.x, screen.y);
	}

	// The physics' part: the first bullet in flight from this shooter enters the target's collider.
	public static bool HitWithBullet(Transform shooter, Component target)
	{
		foreach (BulletHit bullet in Object.FindObjectsOfType<BulletHit>())
			if (bullet.isMoving && bullet.shooter == shooter && !bullet.isCollided)
			{
				bullet.SendMessage("OnTriggerEnter", target.collider);
				return true;
			}
		return false;
	}

	// A shell or bazooka rocket reaches its target and goes off there.
	public static void Explode(string shellName, Component target)
	{
		Transform shell = GameObject.Find(shellName).transform;
		shell.position = target.transform.position + new Vector3(0, 1, 0);
		shell.SendMessage("OnTriggerEnter", target.collider);
	}
}

public class CombatTests : GameTest
{
	CharacterSoldier MakeLevel()
	{
		Mission.Begin("Level1");
		Mission.Make("LevelEnd", Mission.Level, "LevelEnd").AddComponent<LevelEndCheck>();
		Mission.Make("Start", Mission.Level, "SoldierStartPoint").AddComponent<SpawnSoldiersToStart>();
		return Mission.Soldier("Soldier", Mission.Level, 10, Vector3.zero);
	}

	void KillByTapping(CharacterSoldier soldier, CharacterEnemy enemy)
	{
		Frames(21);
		Mission.Tap(enemy.transform.position + new Vector3(0, 1, 0));
		for (int i = 0; i < 100 && !enemy.isDead; i++)
		{
			Frames(1);
			Mission.HitWithBullet(soldier.transform, enemy);
		}
	}

	[Fact]
	public void TappedEnemiesAreShotDeadAndPayWithTheMultiplierThatHitsFromEnemiesLower()
	{
		CharacterSoldier soldier = MakeLevel();
		CharacterEnemy[] enemies = new CharacterEnemy[6];
		for (int i = 0; i < enemies.Length; i++)
			enemies[i] = Mission.Enemy("Enemy" + i, 2, new Vector3(i * 8 - 24, 0, 40), 180);
		CharacterEnemyNormal gunner = Mission.Enemy("Gunner", 3, new Vector3(20, 0, 15), 233);
		gunner.isObserving = gunner.isAutoShootingOn = true;
		gunner.enemyBehaveType = CharacterEnemyNormal.EnemyBehaveType.Stand;
		Mission.Make("Music", Mission.Prefabs).AddComponent<AudioSource>();
		AudioMusicManager music = Mission.Make("MusicManager", Mission.Level).AddComponent<AudioMusicManager>();
		music.music = Mission.Find("Prefabs/Music");
		music.audio = AudioClip.Create("battle", 60);
		Mission.Activate(soldier.transform);
		Frames(3);
		Assert.True(GameObject.Find("Music(Clone)").audio.isPlaying);

		KillByTapping(soldier, enemies[0]);
		Assert.True(enemies[0].isDead);
		Assert.Equal(12, CommandPoints.GetCommandPoints());
		for (int i = 1; i < 5; i++) KillByTapping(soldier, enemies[i]);
		Assert.Equal(2f, LevelStatics.GetMultiplier());
		Assert.Equal(4 * 12 + 24, LevelStatics.GetCommandPoints());

		// the gunner has seen the squad and shoots back: each hit costs multiplier points
		for (int hits = 0; hits < 2; hits++)
			for (int i = 0; i < 100 && !Mission.HitWithBullet(gunner.transform, soldier); i++) Frames(1);
		Assert.Equal(8f, soldier.hitPoints);
		Assert.Equal(12, LevelStatics.GetMultiplierPoints());
		KillByTapping(soldier, enemies[5]);
		Assert.Equal(1f, LevelStatics.GetMultiplier());
		Assert.Equal(4 * 12 + 24 + 12, LevelStatics.GetCommandPoints());

		// a dead enemy's touch collider is gone: tapping it again is a move order, not a shot
		Frames(21);
		Mission.Tap(enemies[0].transform.position + new Vector3(0, 1, 0));
		Frames(3);
		Assert.True(soldier.isMoving);
		Assert.Equal(enemies[5].transform, soldier.shootingTarget);
		Assert.Empty(Runtime.Errors);
	}

	// a driving mission: the squad's humvee fires its round of five at an enemy, each shot turned off the aim by
	// the shuffle bag's angle (up to 7 degrees either way)
	[Fact]
	public void TheSquadsHumveeSpreadsItsShotsAroundTheTarget()
	{
		GameObject features = Mission.Begin("Level9");
		Mission.Find("Level/Settings").GetComponent<LevelSettings>().levelNumber = 9;
		Mission.Make("LevelEnd", Mission.Level, "LevelEnd").AddComponent<LevelEndCheck>();
		features.GetComponent<BulletStorage>().soldierHumveeBullet = Mission.Find("Prefabs/Bullet").gameObject;
		CharacterEnemy enemy = Mission.Enemy("Enemy", 20, new Vector3(0, 0, 40), 180);
		GameObject humvee = Mission.Make("Humvee", Mission.Level, "SoldierVehicle");
		humvee.AddComponent<AudioSource>();
		Mission.Make("Humvee/humvee/humvee_turret/humvee_gun/barrel", Mission.Level).AddComponent<AudioSource>();
		SoldierTechnical technical = humvee.AddComponent<SoldierTechnical>();
		technical.useTrigger = true;
		technical.shootingCooldown = 0.1f;
		technical.shootingTarget = enemy.transform;
		technical.isShooting = true;
		Mission.Activate(humvee.transform);
		LevelStatics.isLevelGameOn = true;
		Frames(20);

		List<float> yaws = new List<float>();
		foreach (BulletHit bullet in Object.FindObjectsOfType<BulletHit>())
			if (bullet.isMoving && bullet.shooter == humvee.transform) yaws.Add(Mathf.Round(bullet.transform.eulerAngles.y));
		Assert.Equal(5, yaws.Count);
		Assert.True(yaws.Distinct().Count() > 1);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void AGrenadeDraggedFromTheHudButtonIsThrownAndHurtsTheEnemy()
	{
		CharacterSoldier soldier = MakeLevel();
		CharacterEnemy enemy = Mission.Enemy("Enemy", 20, new Vector3(0, 0, 30), 180);
		CharacterEnemy aside = Mission.Enemy("Aside", 20, new Vector3(6.5f, 0, 30), 180);
		UIButton button = Mission.Make("InGameButtonsNew(Clone)/GrenadeButton", Mission.Level).AddComponent<UIButton>();
		button.gameObject.AddComponent<InGameButtonSpecialDrag>().ammoType = Ammunition.AmmunitionType.Grenade;
		PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 2);
		Mission.Activate(soldier.transform);
		Frames(21);

		Mission.Drag(button, enemy.transform.position + new Vector3(0, 1, 0));
		Frames(6);
		Assert.Equal(1, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade));
		Mission.Explode("Grenade(Clone)", enemy);
		Assert.Equal(10f, enemy.hitPoints);
		// 6 from the blast, halfway through the falloff (full damage up to 4, none from 8): half the damage
		Assert.Equal(15f, aside.hitPoints);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void TankShellAndExplodingBarrelHurtOnlyWhatIsInReach()
	{
		CharacterSoldier soldier = MakeLevel();
		GameObject barrel = Mission.Make("Barrel", Mission.Level, "ExplosiveBarrel");
		barrel.transform.position = new Vector3(5, 0, 30);
		Mission.Touchable(barrel, "ExplosiveBarrelTouchCollider", 2);
		barrel.AddComponent<MeshRenderer>();
		barrel.AddComponent<AudioSource>();
		barrel.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		barrel.AddComponent<AttackIndicator>();
		ExplosiveBarrel explosive = barrel.AddComponent<ExplosiveBarrel>();
		explosive.myTag = Blink.MyTags.ExplosiveBarrel;
		explosive.hitPoints = 1;
		CharacterEnemy near = Mission.Enemy("Near", 5, new Vector3(7, 0, 30), 180);
		CharacterEnemy far = Mission.Enemy("Far", 5, new Vector3(30, 0, 60), 180);
		Mission.Tank(new Vector3(-25, 0, 20));
		Mission.Activate(soldier.transform);
		Frames(3);

		Mission.Tap(barrel.transform.position + new Vector3(0, 1, 0));
		for (int i = 0; i < 100 && !Mission.HitWithBullet(soldier.transform, explosive); i++) Frames(1);
		Frames(10);
		Assert.True(near.isDead);
		Assert.Equal(5f, far.hitPoints);
		Assert.Equal(10f, soldier.hitPoints);
		Assert.Equal(12, LevelStatics.GetCommandPoints());

		for (int i = 0; i < 100 && GameObject.Find("TankAmmo(Clone)") == null; i++) Frames(1);
		Mission.Explode("TankAmmo(Clone)", soldier);
		Assert.Equal(4f, soldier.hitPoints);
		Assert.Equal(5f, far.hitPoints);
		Assert.Empty(Runtime.Errors);
	}
}
