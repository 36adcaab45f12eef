/*
 * Estimates troop fire power, taken as damage dealt in a simulated 60 seconds weighted by range,
 * and strength, taken as health. Start reads stats from a base soldier and five special unit
 * prefabs, then precomputes maximum values for one to three men: the base soldier times the count
 * plus the best special unit. GetCurrentFirePower and GetCurrentStrength sum over
 * SoldierStorage.activeSoldiers plus each special unit type the player owns. The GetPotential
 * methods add an item, measure, then use the item and restore the soldier array. Start must have
 * run before GetMaxStrength or GetMaxFirePower return filled values.
 */
using UnityEngine;

// helper script for the golden star layout to calculate the max possible strength/damage output
public class CalcMaxProperties : MonoBehaviour {
	/// <summary>
	/// Prefab references; the unit transforms are read through CharacterBase, the five special
	/// units also through Health, and soldierBullet through BulletHit for the damage of one shot.
	/// </summary>
	public Transform baseSoldier;
	public Transform deltaForce;
	public Transform machineGunner;
	public Transform medic;
	public Transform airborne;
	public Transform grenadier;
	public Transform soldierBullet;

	struct SoldierPower {
		public float cooldown;
		public float range;
		public float damage;
		public float rounds;
		public float health;
		public float firePower;
		public float strength;
	};

	/// <summary>
	/// Index i holds the value for i+1 men; both arrays are filled in Start.
	/// </summary>
	float[] maxFirePower = new float[3];
	float[] maxStrength = new float[3];

	/// <summary>
	/// Linear blend weighted toward a, for example mix(10, 30, 0.75) = 7.5 + 7.5 = 15.
	/// </summary>
	float mix( float a, float b, float ratio ) {
		return a*ratio + b*(1f-ratio);
	}

	/// <summary>
	/// Steps through 60 seconds shot by shot, subtracting cooldown per shot and an extra 0.15 each
	/// time the magazine empties. With rounds 2, cooldown 1 and damage 10, 56 shots fit for 560
	/// damage, and a range of 1 gives mix(560, 1680, 0.75) = 840, since the blend equals
	/// damage*0.75*(1+range). Cooldown must be positive, or time never reaches zero and the loop
	/// does not end.
	/// </summary>
	float CalcFirePower( SoldierPower data ) {
		float time = 60f;
		float damage = 0f;
		int rounds = (int)data.rounds;
		while( time > 0 ) {
			damage += data.damage;
			rounds--;
			time -= data.cooldown;

			if( rounds <= 0 ) {
				rounds = (int)data.rounds;
				time -= 0.15f; // reload cooldown
			}
		}

		damage = mix( damage, damage*data.range*3f, 0.75f );

		return damage;
	}

	//팩트기반데이터 60초안에 몇발을 쏘았는지 총공격력을 기준으로 계산
	void Start () {
		// Slot 0 is the base soldier and slots 1 to 5 are the special units in field order.
		SoldierPower[] troop = new SoldierPower[6];

		// Only the base soldier takes its stats from SoldierStorage and gets full trainings and
		// upgrades; the special units use their raw prefab values.
		SoldierStorage.GetGeneralData( ref troop[0].rounds, ref troop[0].cooldown, ref troop[0].health );
		troop[0].range = baseSoldier.GetComponent<CharacterBase>().shootingDestroyBullet;
		troop[0].damage = soldierBullet.GetComponent<BulletHit>().hitForce;
		SetTrainingsAndUpgrades( ref troop[0] );

		troop[1].rounds = deltaForce.GetComponent<CharacterBase>().maxShootCount;
		troop[1].cooldown = deltaForce.GetComponent<CharacterBase>().shootingCooldown;
		troop[1].health = deltaForce.GetComponent<Health>().hitPoints;
		troop[1].range = deltaForce.GetComponent<CharacterBase>().shootingDestroyBullet;
		troop[1].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

		troop[2].rounds = machineGunner.GetComponent<CharacterBase>().maxShootCount;
		troop[2].cooldown = machineGunner.GetComponent<CharacterBase>().shootingCooldown;
		troop[2].health = machineGunner.GetComponent<Health>().hitPoints;
		troop[2].range = machineGunner.GetComponent<CharacterBase>().shootingDestroyBullet;
		troop[2].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

		troop[3].rounds = medic.GetComponent<CharacterBase>().maxShootCount;
		troop[3].cooldown = medic.GetComponent<CharacterBase>().shootingCooldown;
		troop[3].health = medic.GetComponent<Health>().hitPoints;
		troop[3].range = medic.GetComponent<CharacterBase>().shootingDestroyBullet;
		troop[3].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

		troop[4].rounds = airborne.GetComponent<CharacterBase>().maxShootCount;
		troop[4].cooldown = airborne.GetComponent<CharacterBase>().shootingCooldown;
		troop[4].health = airborne.GetComponent<Health>().hitPoints;
		troop[4].range = airborne.GetComponent<CharacterBase>().shootingDestroyBullet;
		troop[4].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

		troop[5].rounds = grenadier.GetComponent<CharacterBase>().maxShootCount;
		troop[5].cooldown = grenadier.GetComponent<CharacterBase>().shootingCooldown;
		troop[5].health = grenadier.GetComponent<Health>().hitPoints;
		troop[5].range = grenadier.GetComponent<CharacterBase>().shootingDestroyBullet;
		troop[5].damage = soldierBullet.GetComponent<BulletHit>().hitForce;

		for( int i = 0; i < troop.Length; i++ ) {
			troop[i].firePower = CalcFirePower( troop[i] );
			// Strength is plain health, with no training or armor applied here.
			troop[i].strength = troop[i].health;
		}

		float calcFirePower = 0f;
		float calcStrength = 0f;
		// Starts at 1 so the base soldier is left out; the best fire power and the best strength
		// are picked separately and can come from different units.
		for( int i = 1; i < troop.Length; i++ ) {
			if( calcFirePower < troop[i].firePower ) {
				calcFirePower = troop[i].firePower;
			}
			if( calcStrength < troop[i].strength ) {
				calcStrength = troop[i].strength;
			}
		}

		for( int i = 0; i < 3; i++ ) {
			// For example, a base fire power of 100 and a best special of 300 give 400, 500 and
			// 600 for one, two and three men.
			maxFirePower[i] = (troop[0].firePower*(i+1)) + calcFirePower;
			maxStrength[i] = (troop[0].health*(i+1)) + calcStrength;
		}
	}

	// 누적 각 병종들의 곁쇠 값
	public float GetCurrentFirePower() {
		// Active soldiers get both training and upgrade multipliers, while each owned special type
		// adds one unit with upgrade multipliers only. Every stat is multiplied by one plus its
		// value, cooldown included.
		float firePower = 0;
		var serverData = SoldierStorage.activeSoldiers;
		foreach( SoldierStorage.SoldierData sData in serverData ) {
			var unitPower = new SoldierPower();
			unitPower.health = sData.hp;
			unitPower.rounds = sData.shootingRound;
			unitPower.damage = soldierBullet.GetComponent<BulletHit>().hitForce * ( 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage) ) * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage) );
			unitPower.range = baseSoldier.GetComponent<CharacterBase>().shootingDestroyBullet * ( 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.ShootingRange) ) * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingRange) );
			unitPower.cooldown = sData.shootingCooldown * ( 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.RateOfFire) ) * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.RateOfFire) );
		
			firePower += CalcFirePower( unitPower );
		}

		// Any count above zero adds exactly one unit of that type, whatever the count.
		if( PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.deltaForce ) > 0 ) {
			var unitPower = new SoldierPower();
			unitPower.health = deltaForce.GetComponent<Health>().hitPoints;
			unitPower.rounds = deltaForce.GetComponent<CharacterBase>().maxShootCount;
			unitPower.damage = soldierBullet.GetComponent<BulletHit>().hitForce * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage) );
			unitPower.range = deltaForce.GetComponent<CharacterBase>().shootingDestroyBullet * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingRange) );
			unitPower.cooldown = deltaForce.GetComponent<CharacterBase>().shootingCooldown * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.RateOfFire) );
			firePower += CalcFirePower( unitPower );
		}

		if( PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.machineGunner ) > 0 ) {
			var unitPower = new SoldierPower();
			unitPower.health = machineGunner.GetComponent<Health>().hitPoints;
			unitPower.rounds = machineGunner.GetComponent<CharacterBase>().maxShootCount;
			unitPower.damage = soldierBullet.GetComponent<BulletHit>().hitForce * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage) );
			unitPower.range = machineGunner.GetComponent<CharacterBase>().shootingDestroyBullet * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingRange) );
			unitPower.cooldown = machineGunner.GetComponent<CharacterBase>().shootingCooldown * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.RateOfFire) );
			firePower += CalcFirePower( unitPower );
		}

		if( PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.medic ) > 0 ) {
			var unitPower = new SoldierPower();
			unitPower.health = medic.GetComponent<Health>().hitPoints;
			unitPower.rounds = medic.GetComponent<CharacterBase>().maxShootCount;
			unitPower.damage = soldierBullet.GetComponent<BulletHit>().hitForce * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage) );
			unitPower.range = medic.GetComponent<CharacterBase>().shootingDestroyBullet * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingRange) );
			unitPower.cooldown = medic.GetComponent<CharacterBase>().shootingCooldown * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.RateOfFire) );
			firePower += CalcFirePower( unitPower );
		}

		if( PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.airborne ) > 0 ) {
			var unitPower = new SoldierPower();
			unitPower.health = airborne.GetComponent<Health>().hitPoints;
			unitPower.rounds = airborne.GetComponent<CharacterBase>().maxShootCount;
			unitPower.damage = soldierBullet.GetComponent<BulletHit>().hitForce * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage) );
			unitPower.range = airborne.GetComponent<CharacterBase>().shootingDestroyBullet * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingRange) );
			unitPower.cooldown = airborne.GetComponent<CharacterBase>().shootingCooldown * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.RateOfFire) );
			firePower += CalcFirePower( unitPower );
		}

		if( PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.grenadier ) > 0 ) {
			var unitPower = new SoldierPower();
			unitPower.health = grenadier.GetComponent<Health>().hitPoints;
			unitPower.rounds = grenadier.GetComponent<CharacterBase>().maxShootCount;
			unitPower.damage = soldierBullet.GetComponent<BulletHit>().hitForce * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingDamage) );
			unitPower.range = grenadier.GetComponent<CharacterBase>().shootingDestroyBullet * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingRange) );
			unitPower.cooldown = grenadier.GetComponent<CharacterBase>().shootingCooldown * ( 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.RateOfFire) );
			firePower += CalcFirePower( unitPower );
		}
		return firePower;
	}

	public float GetPotentialFirePower( PlayerPurchasedStuff.ItemType type ) {
		if( type == PlayerPurchasedStuff.ItemType.empty ) {
			return 0;
		}

		float firePower;
		// The soldier array is copied before AddItem and reassigned after UseItem, so changes made
		// to that array during the measurement are undone.
		var currentServer = (SoldierStorage.SoldierData[])SoldierStorage.activeSoldiers.Clone();
		PlayerPurchasedStuff.AddItem( type );

		firePower = GetCurrentFirePower();

		PlayerPurchasedStuff.UseItem( type );
		SoldierStorage.activeSoldiers = currentServer;

		return firePower;
	}

	// 각 병종들의 누적 체력 값
	public float GetCurrentStrength() {
		float strength = 0;
		var serverData = SoldierStorage.activeSoldiers;
		foreach( SoldierStorage.SoldierData sData in serverData ) {
			// Each unit adds hp times one plus the HitPoints training, plus the DamageReduction
			// upgrade as a flat amount.
			strength += ( sData.hp * ( 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints) ) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction) );
		}

		if( PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.deltaForce ) > 0 ) {
			strength += ( deltaForce.GetComponent<Health>().hitPoints * ( 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints) ) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction) );
		}

		if( PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.machineGunner ) > 0 ) {
			strength += ( machineGunner.GetComponent<Health>().hitPoints * ( 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints) ) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction) );
		}

		if( PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.medic ) > 0 ) {
			strength += ( medic.GetComponent<Health>().hitPoints * ( 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints) ) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction) );
		}

		if( PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.airborne ) > 0 ) {
			strength += ( airborne.GetComponent<Health>().hitPoints * ( 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints) ) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction) );
		}

		if( PlayerPurchasedStuff.GetItemCount( PlayerPurchasedStuff.ItemType.grenadier ) > 0 ) {
			strength += ( grenadier.GetComponent<Health>().hitPoints * ( 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints) ) + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction) );
		}

		return strength;
	}

	void SetTrainingPackage( PlayerPurchasedStuff.ItemType type ) {
		// The type argument is ignored; this always sets the default training values.
		GameSettings.SetTrainingValues( GameSettings.trainingDefaultValues );
	}

	public float GetPontentialStength( PlayerPurchasedStuff.ItemType type ) {
		if( type == PlayerPurchasedStuff.ItemType.empty ) {
			return 0;
		}

		float strength;
		// Same snapshot, add, measure, use and restore order as GetPotentialFirePower.
		var currentServer = (SoldierStorage.SoldierData[])SoldierStorage.activeSoldiers.Clone();
		PlayerPurchasedStuff.AddItem( type );

		strength = GetCurrentStrength();

		PlayerPurchasedStuff.UseItem( type );
		SoldierStorage.activeSoldiers = currentServer;

		return strength;
	}

	// 팩트기반데이터: 최대 남은 체력과
	// 팩트기반데이터: 최대 60초안에 총 공격력 값
	public float GetMaxStrength( int men ) {
		// Clamps men to 1 to 3 so the index stays 0 to 2; for example, men = 5 reads index 2.
		if( men < 1 ) {
			men = 1;
		}
		if( men > 3 ) {
			men = 3;
		}
		return maxStrength[men-1];
	}
	
	/// <summary>
	/// Same clamping as GetMaxStrength.
	/// </summary>
	public float GetMaxFirePower( int men ) {
		if( men < 1 ) {
			men = 1;
		}
		if( men > 3 ) {
			men = 3;
		}
		return maxFirePower[men-1];
	}

	void SetTrainingsAndUpgrades( ref SoldierPower soldier ) {
		// Applies delta force training as fully bought, then equipment upgrades, each multiplying
		// its stat; for example, cooldown 0.5 with rateOfFire 0.2 and magazine 0.1 becomes 0.5 *
		// 1.2 * 1.1 = 0.66.
		float mult = 1f;
		// soldier data is always level 1 so all trainings are fully bought
		mult += GameSettings.trainingDeltaForceValues.rateOfFire;
		soldier.cooldown *= mult;
		mult = 1f;
		mult += GameSettings.trainingDeltaForceValues.shootingRange;
		soldier.range *= mult;
		mult = 1f;
		mult += GameSettings.trainingDeltaForceValues.shootingHitDamage;
		soldier.damage *= mult;
		mult = 1f;
		mult += GameSettings.trainingDeltaForceValues.hitPoints;
		soldier.health *= mult;

		mult = 1f;
		mult += GameSettings.upgradeMagazine;
		soldier.cooldown *= mult;
		mult = 1f;
		mult += GameSettings.upgradeScope;
		soldier.range *= mult;
		mult = 1f;
		mult += GameSettings.upgradeHeavyBarrel;
		soldier.damage *= mult;

		// Both armor upgrades add flat health rather than scaling it.
		float add = 0f;
		add += GameSettings.upgradeLightArmor;
		soldier.health += add;
		add = 0f;
		add += GameSettings.upgradeHeavyArmor;
		soldier.health += add;
	}
}
