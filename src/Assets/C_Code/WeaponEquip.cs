using UnityEngine;

// The weapon bought in the weapons shop (WeaponsManager.EquipWeapons) in the soldiers' hands in a mission: its model
// on the soldier and the bullets it fires. The bazooka fires SoldierShoot's bazooka rockets, the machine gun and the
// gatling the squad's machine gunner and gatling gunner bullets, the flame-thrower the flame of the flamethrower
// specialist, the rocket weapon a rocket from its launcher besides a normal bullet.
public static class WeaponEquip
{
	public static void SetWeaponProperty(CharacterSoldier soldier)
	{
		WeaponsManager.WeaponsType weapon = WeaponsManager.EquipWeapons;
		GameObject model = Resources.Load("Weapons/" + weapon.ToString()) as GameObject;
		if(model != null)
		{
			Transform weaponTransform = (Object.Instantiate(model) as GameObject).transform;
			Transform hand = soldier.transform.FindChild("root_bone/spine_bone/right_arm1_bone/right_arm2_bone/right_arm3_bone/Box001");
			weaponTransform.parent = (weapon == WeaponsManager.WeaponsType.WeaponsRocket || hand == null) ? soldier.transform : hand;
			weaponTransform.localPosition = Vector3.zero;
			weaponTransform.localRotation = Quaternion.identity;
		}
		
		if((weapon == WeaponsManager.WeaponsType.WeaponsRocket && soldier.GetComponentInChildren<RocketLauncher>() == null)
			|| (weapon == WeaponsManager.WeaponsType.WeaponsFlame && GetFlamePrefab() == null))
		{
			return;
		}
		soldier.bulletShooterType = (BulletStorage.BulletShooterType)((int)BulletStorage.BulletShooterType.WeaponsBazooka + (int)weapon - (int)WeaponsManager.WeaponsType.WeaponsBazooka);
	}
	
	public static Transform GetBullet(WeaponsManager.WeaponsType weapon, float destroyTime)
	{
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		BulletStorage bulletStorage = features.GetComponent<BulletStorage>();
		switch(weapon)
		{
		case WeaponsManager.WeaponsType.WeaponsBazooka:
			Transform bazookaPrefab = features.GetComponent<SoldierShoot>().bazookaPrefab;
			return Object.Instantiate(bazookaPrefab, bazookaPrefab.position, bazookaPrefab.rotation) as Transform;
		case WeaponsManager.WeaponsType.WeaponsFlame:
			Transform flamePrefab = GetFlamePrefab();
			if(flamePrefab != null)
			{
				Transform flame = Object.Instantiate(flamePrefab, flamePrefab.position, flamePrefab.rotation) as Transform;
				if(flame.particleEmitter != null)
				{
					flame.particleEmitter.emit = true;
				}
				Object.Destroy(flame.gameObject, destroyTime);
				return flame;
			}
			break;
		case WeaponsManager.WeaponsType.WeaponsMachine:
			return bulletStorage.GetBullet(BulletStorage.BulletShooterType.SoldierMachineGunner);
		case WeaponsManager.WeaponsType.WeaponsGatling:
			return bulletStorage.GetBullet(BulletStorage.BulletShooterType.SoldierGatlingGunner);
		}
		return bulletStorage.GetBullet(BulletStorage.BulletShooterType.SoldierNormal);
	}
	
	private static Transform GetFlamePrefab()
	{
		GameObject flamer = Resources.Load("SoldierPrefabs/Specialist_Flamethrower") as GameObject;
		if(flamer == null || flamer.GetComponent<CharacterSoldierFlamer>() == null)
		{
			return null;
		}
		return flamer.GetComponent<CharacterSoldierFlamer>().flamePrefab;
	}
}
