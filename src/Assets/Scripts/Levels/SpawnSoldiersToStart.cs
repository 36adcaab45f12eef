using UnityEngine;
using System.Collections;

// Puts the squad into the level at its start (on the object tagged "SoldierStartPoint"): the active soldiers of the
// saved state and the specialists in the squad's slots, each with its face, hit points, trainings, stars related
// hit points, upgrades and uniform, brought in by boat, helicopter or parachute or placed at once (the soldiers'
// vehicle in driving missions). The static helpers set up soldiers that come later (respawn, paratroopers, trials).
[AddComponentMenu("Troopers/Levels/SpawnSoldiersToStart")]
public class SpawnSoldiersToStart : MonoBehaviour
{
	public enum ComeToFieldType
	{
		Instantly,
		Boat,
		Helicopter,
		Parachute,
		InstantlyVehicle
	}
	
	public ComeToFieldType comeToFieldType = ComeToFieldType.Instantly;
	public Transform comeToFieldPrefab;
	public GameObject cameraInStart;
	public float parachuteHeight = 60.0f;
	
	private static readonly float formationSpacing = 2.5f;
	private static readonly PlayerPurchasedStuff.ItemType[] specialistTypes = {
		PlayerPurchasedStuff.ItemType.machineGunner, PlayerPurchasedStuff.ItemType.deltaForce, PlayerPurchasedStuff.ItemType.medic,
		PlayerPurchasedStuff.ItemType.airborne, PlayerPurchasedStuff.ItemType.grenadier, PlayerPurchasedStuff.ItemType.flamer,
		PlayerPurchasedStuff.ItemType.gatlingGunner };
	private static readonly string[] specialistPrefabs = {
		"SoldierPrefabs/Specialist_MachineGunner", "SoldierPrefabs/Specialist_DeltaForce", "SoldierPrefabs/Specialist_Medic",
		"SoldierPrefabs/Specialist_Paratrooper", "SoldierPrefabs/Specialist_Grenadier", "SoldierPrefabs/Specialist_Flamethrower",
		"SoldierPrefabs/Specialist_GatlingGunner" };
	private static readonly string[] specialistRanks = { "machine_gunner", "delta_force", "medic", "airborne", "grenadier", "flamer", "gatling_gunner" };
	private static readonly string[] specialistNames = { "DeltaForce", "MachineGunner", "Medic", "Airborne", "Grenadier", "Flamethrower", "GatlingGunner" };
	
	private Transform myTransform;
	private Transform comeToField;
	private Transform firstSoldier;
	private CameraFollowTargetInStart cameraFollowTargetInStart;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	void Start()
	{
		if(comeToFieldType != ComeToFieldType.InstantlyVehicle)
		{
			if(comeToFieldType == ComeToFieldType.Boat || comeToFieldType == ComeToFieldType.Helicopter)
			{
				comeToField = Instantiate(comeToFieldPrefab, myTransform.position, myTransform.rotation) as Transform;
			}
			SpawnSquad();
		}
		else
		{
			GameObject soldierVehicle = GameObject.FindGameObjectWithTag("SoldierVehicle");
			if(soldierVehicle != null)
			{
				firstSoldier = soldierVehicle.transform;
			}
		}
		
		if(firstSoldier != null && Camera.main != null && Camera.main.GetComponent<CameraFollowTarget>() != null)
		{
			Camera.main.GetComponent<CameraFollowTarget>().SetTarget(firstSoldier);
		}
		
		GameObject cameraInStartObject = GameObject.FindGameObjectWithTag("CameraInStart");
		if(cameraInStartObject == null && cameraInStart != null && Camera.main != null)
		{
			cameraInStartObject = Instantiate(cameraInStart, Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
			cameraInStartObject.GetComponent<CameraFollowTargetInStart>().SetValues(30.0f, 1.0f, 0.0f, 25.0f, 6.0f, 3.0f, comeToFieldType == ComeToFieldType.InstantlyVehicle);
		}
		if(cameraInStartObject != null)
		{
			cameraFollowTargetInStart = cameraInStartObject.GetComponent<CameraFollowTargetInStart>();
		}
		
		GameObject cinematicCameraStart = GameObject.FindGameObjectWithTag("CinematicCameraStart");
		if(cinematicCameraStart != null && cinematicCameraStart.GetComponent<AnimatedCameraEvent>() != null)
		{
			cinematicCameraStart.GetComponent<AnimatedCameraEvent>().ActivateStartEvent(this, Camera.main != null ? Camera.main.transform : null);
		}
		else if(comeToFieldType == ComeToFieldType.Instantly || comeToFieldType == ComeToFieldType.InstantlyVehicle)
		{
			EndInstantStart();
		}
	}
	
	private void SpawnSquad()
	{
		int index = 0;
		SoldierStorage.SoldierData[] soldierData = SoldierStorage.activeSoldiers;
		GameObject soldierPrefab = Resources.Load("SoldierPrefabs/Soldier_Rookie", typeof(GameObject)) as GameObject;
		for(int i = 0; soldierData != null && soldierPrefab != null && i < soldierData.Length && i < 5; i++)
		{
			Transform soldier = (Instantiate(soldierPrefab, GetSpawnPosition(index), myTransform.rotation) as GameObject).transform;
			index++;
			
			Transform mesh = soldier.Find("Cylinder002");
			if(mesh != null)
			{
				for(int j = 0; j < mesh.renderer.materials.Length; j++)
				{
					if(mesh.renderer.materials[j].name.Contains("soldier_face"))
					{
						mesh.renderer.materials[j].mainTexture = Resources.Load("SoldierFace/soldier_face" + soldierData[i].faceId, typeof(Texture2D)) as Texture2D;
					}
				}
			}
			Health health = soldier.GetComponent<Health>();
			if(health != null)
			{
				health.SetHitPoints(soldierData[i].hp);
			}
			SetTrainingsToSoldier(soldier);
			SetStarsRelatedSettingsToSoldier(soldier, SoldierStorage.GetRank(soldierData[i].xp).ToString());
			SetUpgradesToSoldier(soldier);
			SetUniformValuesToSoldier(soldier);
			
			SoldierStatics soldierStatics = soldier.GetComponent<SoldierStatics>();
			if(soldierStatics != null)
			{
				soldierStatics.SetName(soldierData[i].name);
				soldierStatics.SetID(soldierData[i].id);
				soldierStatics.SetXP(soldierData[i].xp);
				soldierStatics.SetRank(SoldierStorage.GetRank(soldierData[i].xp));
			}
			PlaceSoldier(soldier);
		}
		
		for(int i = 0; i < specialistTypes.Length; i++)
		{
			if(PlayerPurchasedStuff.GetItemCount(specialistTypes[i]) <= 0 || !IsInSquad(specialistTypes[i]))
			{
				continue;
			}
			GameObject specialistPrefab = Resources.Load(specialistPrefabs[i], typeof(GameObject)) as GameObject;
			if(specialistPrefab == null)
			{
				continue;
			}
			Transform specialist = (Instantiate(specialistPrefab, myTransform.position, myTransform.rotation) as GameObject).transform;
			SetSpecialistSoldierData(specialist, index, myTransform.position, myTransform.rotation);
			specialist.position = GetSpawnPosition(index);
			index++;
			SetStarsRelatedSettingsToSoldier(specialist, specialistRanks[i]);
			SetUpgradesToSoldier(specialist);
			PlaceSoldier(specialist);
		}
	}
	
	private bool IsInSquad(PlayerPurchasedStuff.ItemType type)
	{
		SpecialData specialData = SpecialData.GetInstance();
		for(int i = 0; specialData != null && i < 3; i++)
		{
			if(specialData.spGroove[i].type == type)
			{
				return true;
			}
		}
		return false;
	}
	
	private static Vector3 GetFormationOffset(int index)
	{
		int column = index % 3;
		return new Vector3((column == 0) ? 0 : ((column == 1) ? formationSpacing : -formationSpacing), 0, -(index / 3) * formationSpacing);
	}
	
	private Vector3 GetSpawnPosition(int index)
	{
		Vector3 position = myTransform.position + myTransform.rotation * GetFormationOffset(index);
		RaycastHit hit;
		if(Physics.Raycast(position + new Vector3(0, 100, 0), Vector3.down, out hit, 1000, 1 << LayerMask.NameToLayer("Ground")))
		{
			position = hit.point + new Vector3(0, GameSettings.characterGroundDistanceY, 0);
		}
		return position;
	}
	
	private void PlaceSoldier(Transform soldier)
	{
		if(firstSoldier == null)
		{
			firstSoldier = soldier;
		}
		
		switch(comeToFieldType)
		{
		case ComeToFieldType.Boat:
			soldier.parent = comeToField;
			break;
		case ComeToFieldType.Parachute:
			soldier.position += new Vector3(0, parachuteHeight, 0);
			Transform parachute = Instantiate(comeToFieldPrefab, soldier.position, soldier.rotation) as Transform;
			parachute.parent = soldier;
			SoldierStartLevelParachute soldierStartLevelParachute = parachute.GetComponent<SoldierStartLevelParachute>();
			soldierStartLevelParachute.SetSoldierToCameraTarget(soldier);
			soldierStartLevelParachute.SetSoldierCharacterBase(soldier.GetComponent<CharacterBase>());
			soldierStartLevelParachute.SetSoldierStartPointToDestroy(gameObject);
			if(soldier.rigidbody == null)
			{
				soldier.gameObject.AddComponent<Rigidbody>();
			}
			soldier.rigidbody.useGravity = true;
			soldier.rigidbody.isKinematic = false;
			soldier.rigidbody.freezeRotation = true;
			break;
		}
	}
	
	private void EndInstantStart()
	{
		if(cameraFollowTargetInStart != null)
		{
			cameraFollowTargetInStart.EndFollow(0.5f);
		}
		else
		{
			LevelStatics.isLevelGameOn = true;
		}
	}
	
	public void StopCinematicCamera()
	{
		if(comeToFieldType == ComeToFieldType.Helicopter && comeToField != null && comeToField.GetComponentInChildren<Helicopter>() != null)
		{
			comeToField.GetComponentInChildren<Helicopter>().StartHelicopter();
		}
		else if(comeToFieldType == ComeToFieldType.Instantly || comeToFieldType == ComeToFieldType.InstantlyVehicle)
		{
			EndInstantStart();
		}
	}
	
	public void SetMainCameraTarget(Transform soldier)
	{
		if(Camera.main != null && Camera.main.GetComponent<CameraFollowTarget>() != null)
		{
			Camera.main.GetComponent<CameraFollowTarget>().SetTarget(soldier);
		}
		if(cameraFollowTargetInStart != null)
		{
			cameraFollowTargetInStart.SetTarget(soldier);
			cameraFollowTargetInStart.EndFollow();
		}
	}
	
	public static void EmemyResetTarget()
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for(int i = 0; i < enemies.Length; i++)
		{
			CharacterEnemy characterEnemy = enemies[i].GetComponent<CharacterEnemy>();
			if(characterEnemy != null && characterEnemy.isObserveTargetSearched())
			{
				characterEnemy.FindObserveTargets();
			}
			if(enemies[i].GetComponent<CharacterEnemyCharge>() != null)
			{
				enemies[i].GetComponent<CharacterEnemyCharge>().GetSoldierTransforms();
			}
			if(enemies[i].GetComponent<CharacterEnemyFlamer>() != null)
			{
				enemies[i].GetComponent<CharacterEnemyFlamer>().GetSoldierTransforms();
			}
		}
		
		GameObject[] guards = GameObject.FindGameObjectsWithTag("EnemyGuard");
		for(int i = 0; i < guards.Length; i++)
		{
			if(guards[i].GetComponent<CharacterEnemyGuard>() != null)
			{
				guards[i].GetComponent<CharacterEnemyGuard>().FindObserveTargets();
			}
		}
		
		string[] turretTags = { "TankTurret", "TechnicalTurret" };
		for(int t = 0; t < turretTags.Length; t++)
		{
			GameObject[] turrets = GameObject.FindGameObjectsWithTag(turretTags[t]);
			for(int i = 0; i < turrets.Length; i++)
			{
				if(turrets[i].GetComponent<TurretBase>() != null)
				{
					turrets[i].GetComponent<TurretBase>().FindObserveTargets();
				}
			}
		}
		
		GameObject[] movingBarracks = GameObject.FindGameObjectsWithTag("MovingBarrack");
		for(int i = 0; i < movingBarracks.Length; i++)
		{
			if(movingBarracks[i].GetComponent<MovingBarrack>() != null)
			{
				movingBarracks[i].GetComponent<MovingBarrack>().FindObserveTargets();
			}
		}
		
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
		for(int i = 0; i < civilians.Length; i++)
		{
			CharacterCivilian characterCivilian = civilians[i].GetComponent<CharacterCivilian>();
			for(int j = 0; characterCivilian != null && j < soldiers.Length; j++)
			{
				characterCivilian.AddObserveTarget(soldiers[j]);
			}
		}
	}
	
	public static void SetSpecialistSoldierData(Transform specialist, int index, Vector3 position, Quaternion rotation)
	{
		specialist.position = position + rotation * GetFormationOffset(index);
		specialist.rotation = rotation;
		
		SoldierStatics soldierStatics = specialist.GetComponent<SoldierStatics>();
		if(soldierStatics != null)
		{
			soldierStatics.SetID(-1);
		}
		for(int i = 0; i < specialistNames.Length; i++)
		{
			if(specialist.name.Contains(specialistNames[i]))
			{
				SoldierStorage.specialistData[i].alive = true;
			}
		}
	}
	
	public static void SetStarsRelatedSettingsToSoldier(Transform soldier, string rankOrSpecialist)
	{
		Health health = soldier.GetComponent<Health>();
		if(health != null)
		{
			health.SetHitPoints(health.GetOriginalHitPoints() + SoldierStorage.GetHpIncreaseRelatedToStars(rankOrSpecialist, LevelStatics.GetLevelStars()));
		}
	}
	
	public static void SetTrainingsToSoldier(Transform soldier)
	{
		Health health = soldier.GetComponent<Health>();
		if(health != null)
		{
			health.SetHitPoints(health.GetOriginalHitPoints() * (1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.HitPoints)));
		}
		CharacterBase character = soldier.GetComponent<CharacterBase>();
		if(character != null)
		{
			character.shootingDestroyBullet *= 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.ShootingRange);
			character.shootingCooldown *= 1 + PlayerPurchasedStuff.GetTrainingValue(PlayerPurchasedStuff.UpgradeType.RateOfFire);
		}
	}
	
	public static void SetUpgradesToSoldier(Transform soldier)
	{
		Health health = soldier.GetComponent<Health>();
		if(health != null)
		{
			health.SetHitPoints(health.GetOriginalHitPoints() + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.DamageReduction));
		}
		CharacterBase character = soldier.GetComponent<CharacterBase>();
		if(character != null)
		{
			character.shootingDestroyBullet *= 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.ShootingRange);
			character.shootingCooldown *= 1 + PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.RateOfFire);
			character.speedMoveFactor += PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.Speed);
		}
	}
	
	public static void SetUniformValuesToSoldier(Transform soldier)
	{
		Health health = soldier.GetComponent<Health>();
		if(health != null)
		{
			health.SetHitPoints(health.GetOriginalHitPoints() + GameSettings.camoArmorValue);
		}
		CharacterBase character = soldier.GetComponent<CharacterBase>();
		if(character != null)
		{
			character.astarSpeed += GameSettings.camoAddedSpeed;
		}
	}
}
