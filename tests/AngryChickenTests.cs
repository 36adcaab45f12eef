// The angry chickens level. Waves of chickens charge the soldier from the spawn points, he shoots
// them, they peck him to death and the level goes to its debrief.
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class AngryChickenTests : GameTest
{
	static void Chicken(string name, AngryChicken.AngryChickenType type)
	{
		GameObject chicken = Mission.Make(name, Mission.Prefabs, "Animal");
		Mission.Touchable(chicken, "AnimalCollider", 2);
		chicken.AddComponent<Animation>().clips = Mission.Clips("idle", "walk", "run", "attack", "attack_idle", "lay_egg");
		chicken.AddComponent<Seeker>();
		chicken.AddComponent<BoxCollider>();
		chicken.AddComponent<AttackIndicator>();
		AngryChicken angry = chicken.AddComponent<AngryChicken>();
		angry.myTag = Blink.MyTags.Animal;
		angry.hitPoints = 1;
		angry.angryChickenType = type;
		angry.commandPointsType = CommandPoints.CommandPointsType.Animal;
		angry.dieEffect = Mission.Find("Prefabs/ChickenDie");
		angry.grenadePrefab = Mission.Find("Prefabs/TankAmmo");
	}

	[Fact]
	public void ChickensChargeTheSoldierWhoShootsThemUntilTheyPeckHimToDeath()
	{
		Mission.Begin("AngryChickens");
		GameObject die = Mission.Make("ChickenDie", Mission.Prefabs);
		die.AddComponent<AudioSource>();
		die.AddComponent<ParticleEmitter>();
		die.AddComponent<ParticleAnimator>();
		Chicken("Chicken", AngryChicken.AngryChickenType.Charge);
		Chicken("BomberChicken", AngryChicken.AngryChickenType.Bomber);
		CharacterSoldier soldier = Mission.Soldier("Soldier", Mission.Level, 3, Vector3.zero);
		for (int i = 0; i < 12; i++)
		{
			GameObject point = Mission.Make("AnimalSpawnPoint" + i, Mission.Level, "AnimalSpawnPoint");
			point.transform.position = Quaternion.Euler(0, i * 30, 0) * new Vector3(0, 0, 30);
			point.AddComponent<AnimalSpawnPoint>();
		}
		GameObject levelEnd = Mission.Make("LevelEnd", Mission.Level, "LevelEnd");
		levelEnd.AddComponent<LevelEndCheck>().enabled = false;
		AngryChickens level = levelEnd.AddComponent<AngryChickens>();
		level.soldier = soldier.transform;
		level.normalChicken = Mission.Find("Prefabs/Chicken");
		level.bomberChicken = Mission.Find("Prefabs/BomberChicken");
		Mission.Make("Start", Mission.Level, "SoldierStartPoint").AddComponent<SpawnSoldiersToStart>();
		Mission.Activate(soldier.transform);

		Frames(45);
		AngryChicken[] wave = Object.FindObjectsOfType<AngryChicken>();
		Assert.Equal(3, wave.Length);
		Frames(11);
		foreach (AngryChicken chicken in wave) Assert.True(chicken.transform.position.magnitude < 26);	// all run at the soldier
		AngryChicken target = wave[0];
		Mission.Tap(target.transform.position + new Vector3(0, 1, 0));
		for (int i = 0; i < 30 && !target.isDead; i++)
		{
			Frames(1);
			Mission.HitWithBullet(soldier.transform, target);
		}
		Assert.True(target.isDead);
		Assert.Equal(1, LevelStatics.GetCollateralDamageCount());
		Assert.Equal(GameSettings.animalCommandPoints, LevelStatics.GetCommandPoints());

		for (int i = 0; i < 200 && !soldier.isDead; i++) Frames(1);
		Assert.True(soldier.isDead);
		Frames(80);
		Assert.Equal("MenuAngryChickensDebrief", Application.loadedLevelName);
		Assert.Empty(Runtime.Errors);
	}
}
