// Pickups in a level: dog tags (medals), intel, Murphy's combat quotes, WMDs, enemy drops, airdrops
// with ammunition, supply crates and snowmen.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PickupTests : GameTest
{
	static T Pickup<T>(string name, GameObject parent = null) where T : Component
	{
		T pickup = MissionScene.Add<BoxCollider>(parent, name).gameObject.AddComponent<T>();
		typeof(T).GetField("effect").SetValue(pickup, Make("Effect").transform);
		return pickup;
	}

	static Collider[] Squad()
	{
		return GameObject.FindGameObjectsWithTag("Soldier").Select(s => s.collider).ToArray();
	}

	[Fact]
	public void DogTagIntelAndQuoteAreCollectedByTheSquadOnlyOnce()
	{
		MissionScene.Save(3, 0, 0, 1, 1);
		MissionScene.Level(3);
		Pickup<DogTag>("DogTag").dogTagID = 2;
		Pickup<Intel>("IntelTable").intelID = 4;
		Pickup<Intel>("DogTagSmall", Make("SmallTags")).intelType = Intel.IntelType.DogTagSmall;
		Pickup<MurphyCombatQuote>("Quote");
		Frames(2);
		foreach (string name in new[] { "DogTag", "IntelTable", "SmallTags/DogTagSmall", "Quote" })
			GameObject.Find(name).SendMessage("OnTriggerEnter", Squad()[0]);
		Frames(1);

		Assert.Equal(1, DogTags.GetDogTags());
		Assert.Equal(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Intelligence) + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.SmallDogTags), CommandPoints.GetCommandPoints());
		Assert.True(DogTags.IsCollectedDogTag(3, 2));
		Assert.True(Intels.IsCollectedIntel(4));
		Assert.True(MurphyCombatQuotes.IsCollectedMurphyCombatQuote(3));
		Assert.False(GameObject.Find("SmallTags"));

		DogTag again = Pickup<DogTag>("DogTag");
		again.dogTagID = 2;
		Pickup<DogTag>("OtherDogTag").dogTagID = 3;
		Pickup<MurphyCombatQuote>("Quote");
		Frames(2);
		Assert.False(again);
		Assert.False(GameObject.Find("Quote"));
		Assert.True(GameObject.Find("OtherDogTag"));
	}

	[Fact]
	public void EnemyDropsHealSpeedUpArmAndPayTheSquad()
	{
		MissionScene.Save(3, 0, 0, 2, 1);
		MissionScene.Level(3);
		Frames(20);
		CharacterSoldier[] squad = Object.FindObjectsOfType<CharacterSoldier>();
		foreach (CharacterSoldier soldier in squad) soldier.hitPoints = soldier.GetOriginalHitPoints() * 0.25f;
		int grenades = PlayerInventory.GetAmount(ItemBase.ItemName.Grenade_Temp);
		foreach (DropTypes.DropType type in new[] { DropTypes.DropType.HealthPack, DropTypes.DropType.SpeedBoost, DropTypes.DropType.Grenade, DropTypes.DropType.Intel })
		{
			Drop drop = Pickup<Drop>(type + "Drop");
			drop.dropType = type;
			Frames(1);
			drop.SendMessage("OnTriggerEnter", Squad()[1]);
			Frames(1);
			Assert.False(drop);
		}
		Frames(20);

		Assert.All(squad, s => Assert.Equal(s.GetOriginalHitPoints() * 0.75f, s.hitPoints, 3));
		Assert.All(squad, s => Assert.True(s.GetSpeedBoostCooldownCounter() > 18));
		Assert.Equal("18", Object.FindObjectOfType<InGameButtonsNew>().speedBoostCountText.Text);
		Assert.Equal(grenades + 1, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade_Temp));
		Assert.Equal(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DropIntelligence), CommandPoints.GetCommandPoints());
	}

	[Fact]
	public void DropsComeFromABagWithTheGameRates()
	{
		Make("Features", "Features").AddComponent<DropTypes>();
		Frames(1);
		int[] counts = new int[12];
		for (int i = 0; i < 900; i++) counts[(int)DropManager.GetRandomDrop()]++;
		Assert.Equal(new[] { 800, 10, 20, 10, 30, 0, 0, 0, 0, 0, 0, 30 }, counts);
	}

	[Fact]
	public void AirdropLandsAndItsAmmunitionArmsTheSquad()
	{
		MissionScene.Save(3, 0, 0, 2, 1);
		MissionScene.Level(3);
		GameObject crate = Make("GrenadeCrate");
		crate.SetActive(false);
		crate.AddComponent<BoxCollider>().isTrigger = true;
		crate.AddComponent<MeshRenderer>();
		Ammunition ammunition = crate.AddComponent<Ammunition>();
		ammunition.effectPrefab = Make("Effect").AddComponent<ParticleEmitter>().transform;
		ammunition.effectPrefab.gameObject.AddComponent<ParticleAnimator>();
		MissionScene.Add<ParticleEmitter>(crate, "Sparkle");
		GameObject airdrop = Make("AirdropGrenade");
		airdrop.SetActive(false);
		airdrop.AddComponent<Rigidbody>();
		Airdrop drop = airdrop.AddComponent<Airdrop>();
		drop.parachutePrefab = Make("Parachute").AddComponent<Animation>().gameObject;
		drop.collectibleItemPrefab = crate;
		drop.puffPrefab = Make("Puff").transform;
		Runtime.RegisterAsset("Crate", crate);
		Runtime.RegisterAsset("Airdrop", airdrop);
		Airsupport airsupport = Object.FindObjectOfType<Airsupport>();
		airsupport.AirsupportGrenade = airdrop;
		Frames(20);
		int grenades = PlayerInventory.GetAmount(ItemBase.ItemName.Grenade_Temp);

		airsupport.CallGranadeDrop(false, Vector3.zero, 0);
		Frames(2);
		GameObject landed = GameObject.Find("AirdropGrenade(Clone)");
		landed.SendMessage("OnCollisionEnter", new Collision { collider = GameObject.Find("Ground").collider });
		Frames(80);
		Assert.False(landed);
		GameObject item = GameObject.Find("GrenadeCrate(Clone)");
		Assert.True(item.transform.Find("Sparkle").particleEmitter.emit);

		item.SendMessage("OnTriggerEnter", Squad()[0]);
		item.SendMessage("OnTriggerEnter", Squad()[1]);
		Assert.Equal(grenades + ammunition.ammunitionCount, PlayerInventory.GetAmount(ItemBase.ItemName.Grenade_Temp));
		Frames(100);
		Assert.False(item);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void SnowmanShotDownPaysCommandPointsOnce()
	{
		Make("Settings", "Settings").AddComponent<LevelSettings>();
		Make("Pathfinding").AddComponent<AstarPath>();
		Snowman snowman = MissionScene.Add<BoxCollider>(null, "Snowman", "Snowman").gameObject.AddComponent<Snowman>();
		snowman.snowmanID = 5;
		snowman.gameObject.AddComponent<Health>().hitPoints = 20;
		Frames(1);

		snowman.HitSnowman(15, CountAreaDamage.DamageType.Bullet);
		Assert.Equal(0, CommandPoints.GetCommandPoints());
		snowman.HitSnowman(15, CountAreaDamage.DamageType.Bullet);
		snowman.HitSnowman(15, CountAreaDamage.DamageType.Bullet);
		Frames(1);
		Assert.Equal(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Snowman), CommandPoints.GetCommandPoints());
		Assert.True(Snowmans.IsCollectedSnowman(5));
		Assert.False(snowman);

		Snowman again = MissionScene.Add<Snowman>(null, "Snowman");
		again.snowmanID = 5;
		Frames(2);
		Assert.False(again);
	}

	[Fact]
	public void WmdPickedUpBySoldierGivesCommandPointsAndIsCollected()
	{
		GameObject effect = Make("WmdEffect");
		GameObject wmd = Make("Wmd");
		wmd.AddComponent<BoxCollider>().isTrigger = true;
		WMD pickup = wmd.AddComponent<WMD>();
		pickup.wmdID = 7;
		pickup.effect = effect.transform;
		GameObject soldier = Make("Soldier", "Soldier");
		Collider soldierCollider = soldier.AddComponent<BoxCollider>();
		Frames(1);
		int before = CommandPoints.GetCommandPoints();

		wmd.SendMessage("OnTriggerEnter", soldierCollider);
		Frames(1);

		Assert.Equal(before + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.WMD), CommandPoints.GetCommandPoints());
		Assert.True(WMDs.IsCollectedWmd(7));
		Assert.False(wmd);
	}

	[Fact]
	public void WmdIgnoresAnythingButASoldier()
	{
		GameObject wmd = Make("Wmd");
		wmd.AddComponent<BoxCollider>();
		wmd.AddComponent<WMD>().wmdID = 3;
		Collider enemy = Make("Enemy", "Enemy").AddComponent<BoxCollider>();
		Frames(1);

		wmd.SendMessage("OnTriggerEnter", enemy);
		Frames(1);

		Assert.False(WMDs.IsCollectedWmd(3));
		Assert.True(wmd);
	}
}
