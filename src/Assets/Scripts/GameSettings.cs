/*
 * Holds the game's tuning numbers and runtime settings as static fields of one static class, so
 * any script can read or change them without an instance. Reward lookups map an enum value to one
 * of the point fields through a switch. The command point and XP lookups double that value when
 * the player's inventory holds the matching double item. Audio volumes switch between private
 * default and muted constants, and training and upgrade modifiers are copied in from callers. Four
 * screen rectangles registered by the UI decide which touch positions gameplay may act on.
 */
using System;
using UnityEngine;

public static class GameSettings
{
	public enum GameMode
	{
		Mission,
		SingleTesting
	}

	public enum EnemyTypes
	{
		Charge,
		Stand,
		Suicide,
		Sniper,
		Elite,
		Grenadier,
		Tank,
		Technical
	}

	public enum EnemyCancelShootingType
	{
		Character,
		Vehicle
	}

	/// <summary>
	/// Bundles the five training modifiers so a whole preset can be applied in one
	/// SetTrainingValues call; being a struct, each preset field below is copied on assignment and
	/// a callee receiving it cannot change the stored preset.
	/// </summary>
	public struct TrainingUpgradeValues
	{
		public float hitPoints;

		public float shootingHitDamage;

		public float shootingRange;

		public float rateOfFire;

		public float itemDropRate;

		public TrainingUpgradeValues(float hitPoints, float shootingHitDamage, float shootingRange, float rateOfFire, float itemDropRate)
		{
			this.hitPoints = hitPoints;
			this.shootingHitDamage = shootingHitDamage;
			this.shootingRange = shootingRange;
			this.rateOfFire = rateOfFire;
			this.itemDropRate = itemDropRate;
		}
	}

	/// <summary>
	/// Has no initializer, so it stays at default(DateTime), the minimum value, until some caller
	/// assigns it.
	/// </summary>
	public static DateTime DoubleRewardEndTime;

	public static string terrainName = "Terrain";

	/// <summary>
	/// Mutable value read by look-at updates; the two readonly fields below hold alternatives for
	/// low and high device tiers, and nothing in this class copies either of them into it.
	/// </summary>
	public static int updateLookAtSkipCount = 6;

	public static readonly int updateLookAtSkipCountLowIPhone = 8;

	public static readonly int updateLookAtSkipCountHighIPhone = 4;

	public static float characterGroundDistanceY = 0.15f;

	public static float noticeGrenadeDistance = 10f;

	/// <summary>
	/// Fields marked readonly are fixed once the type is initialized, while the plain static fields
	/// beside them can be retuned at runtime by other scripts.
	/// </summary>
	public static readonly int CpFirstTimeLogin = 200;

	public static readonly int MedalFirstTimeLogin = 10;

	public static readonly int DailyLogin = 288;

	public static readonly int CpUnlock10 = 5000;

	public static readonly int MedalUnlock10 = 50;

	public static readonly int CpUnlock20 = 5000;

	public static readonly int MedalUnlock20 = 50;

	public static readonly int CpGUI = 100;

	public static readonly int MedalGUI = 20;

	public static readonly int CpButtonBase = 7;

	public static readonly int LoginPrize = 5;

	public static readonly float ZombieCpValueRate = 0.005f;

	public static float enemyBulletHitForce = 6f;

	public static int enemyMaxShootCountEasy = -1;

	public static int enemyMaxShootCountHard = 1;

	public static float enemyShootingBulletSpeedFactorEasy = 0.9f;

	public static float enemyShootingBulletSpeedFactorHard = 1.1f;

	public static float enemyShootingRoundCooldownFactorHard = 0.4f;

	public static float enemyShootingDestroyBulletFactorHard = 1.25f;

	public static float enemyMaxShootingDistanceFactorHard = 1.25f;

	public static float enemyHitPointsFactorHard = 1.5f;

	public static float enemyAstarSpeedFactorHard = 1.25f;

	public static float bulletBuildingHitForceFactor = 1f;

	public static float bulletVehicleHitForceFactor = 1f;

	public static float flameMaxTime = 4f;

	public static float flameDamage = 1.8f;

	public static float flameDamageCooldown = 0.9f;

	public static float flameDamageFactorBuildings = 2f;

	public static float destroyTimeAfterDeathWaitMedi = 8f;

	public static int faceIdMax = 31;

	public static int faceIdCurrent = 1;

	public static float bloodDecalTimeFromDestroyCharacterTime = 0.12f;

	public static float charDecalTimeFromDestroyCharacterTime = 0f;

	public static float deathBlinkDurationTimeSoldierFactor = 0.75f;

	public static float deathBlinkDurationTimeWoundedFactor = 0.65f;

	public static float deathBlinkDurationFactor = 0.45f;

	public static float woundedDeadTime = 10f;

	public static float woundedStopAudioAndEffectTimeFactor = 0.5f;

	public static float clickHitAccuracy = 10000f;

	public static bool isJoystick = true;

	public static float cameraShakeTime = 0.75f;

	public static float cameraShakeX = 2f;

	public static float cameraShakeY = 2f;

	public static float cameraShakeZ = 0f;

	/// <summary>
	/// Negative command point values are penalties; GetCommandPointsValue never doubles them, so
	/// hitting a soldier stays at -25 even when the player owns CPx2.
	/// </summary>
	public static int civilianCommandPoints = -12;

	public static int soldierCommandPoints = -25;

	public static int civilianBuildingsCommandPoints = -25;

	public static int animalCommandPoints = -3;

	public static int hostageCommandPoints = -150;

	public static int enemyRookieCommandPoints = 10;

	public static int enemyCommandPoints = 12;

	public static int specialEnemyCommandPoints = 15;

	public static int superiorEnemyCommandPoints = 20;

	public static int enemyGeneralCommandPoints = 37;

	public static int enemySuiciedCommandPoints = 18;

	public static int enemyGrenadierCommandPoints = 18;

	public static int enemyFlamerCommandPoints = 18;

	public static int enemySniperCommandPoints = 25;

	public static int enemyJuggernautCommandPoints = 30;

	public static int enemyGatlingGunnerCommandPoints = 30;

	public static int enemyLightVehicleCommandPoints = 37;

	public static int enemyHeavyVehicleCommandPoints = 50;

	public static int enemyBTRCommandPoints = 42;

	public static int enemyVanCommandPoints = 42;

	public static int enemyMigCommandPoints = 62;

	public static int enemyBarrackCommandPoints = 25;

	public static int enemyTowerCommandPoints = 30;

	public static int enemyBunkerCommandPoints = 50;

	public static int enemyRadioTowerCommandPoints = 18;

	public static int enemyMissilesCommandPoints = 30;

	public static int enemyRadarCommandPoints = 30;

	public static int enemyNuclearMissileCommandPoints = 62;

	public static int enemyOiltankCommandPoints = 30;

	public static int enemyTrainContainerCommandPoints = 38;

	public static int enemyChemicalContainerCommandPoints = 30;

	public static int intelligenceCommandPoints = 62;

	public static int smallDogTagsIntelligenceCommandPoints = 10;

	public static int primaryMissionCommandPoints = 250;

	public static int secondaryMissionCommandPoints = 75;

	public static int cardCommandPoints = 12;

	public static int wmdCommandPoints = 125;

	public static int snowmanCommandPoints = 125;

	public static int dropIntelligenceCommandPoints = 12;

	public static int bootCampCommandPoints = 2625;

	public static int bootCampDogtags = 20;

	public static int difficultyBonusEasyCommandPoints = 25;

	public static int difficultyBonusMediumCommandPoints = 50;

	public static int difficultyBonusHardCommandPoints = 75;

	public static int murphyCombatQuotePosted = 125;

	public static readonly int firstTimeBonus = 250;

	/// <summary>
	/// Read only through GetZombiePointsValue, which applies no double-item bonus, unlike the
	/// command point and XP lookups.
	/// </summary>
	public static int zombiePointsChicken = 250;

	public static int zombiePointsNormal = 500;

	public static int zombiePointsVomit = 2500;

	public static int zombiePointsExplosive = 2500;

	public static int zombiePointsGiant = 7500;

	public static int enemyRookieXP = 50;

	public static int enemyXP = 100;

	public static int specialEnemyXP = 150;

	public static int superiorEnemyXP = 200;

	public static int enemyGeneralXP = 200;

	public static int enemySuicideXP = 150;

	public static int enemyGrenadierXP = 150;

	public static int enemyFlamerXP = 150;

	public static int enemySniperXP = 200;

	public static int enemyJuggernautXP = 250;

	public static int enemyGatlingGunnerXP = 250;

	public static int barrackXP = 250;

	public static int towerXP = 350;

	public static int bunkerXP = 500;

	public static int radioTowerXP = 500;

	public static int missilesXP = 500;

	public static int radarXP = 500;

	public static int nuclearMissileXP = 750;

	public static int oiltankXP = 500;

	public static int enemyLightVehicleXP = 300;

	public static int enemyHeavyVehicleXP = 500;

	public static int enemyBTRXP = 400;

	public static int enemyVanXP = 400;

	public static int levelEndXP = 2000;

	public static int migXP = 400;

	public static int trainContainerXP = 400;

	public static int chemicalContainerXP = 400;

	public static float multiplier1 = 1f;

	public static float multiplier2 = 2f;

	public static float multiplier3 = 4f;

	public static int multiplierStep1 = 16;

	public static int multiplierStep2 = 32;

	public static int multiplierStep3 = 48;

	public static int flamerMultiplierPointsDecrease = 1;

	public static int enemyMultiplierPointsDecrease = 4;

	public static int enemiesTargetMultiplierPointsDecrease = 1;

	public static int timeMultiplierPointsDecrease = 4;

	public static int civilianMultiplierPoints = 0;

	public static int soldierMultiplierPoints = -4;

	public static int civilianBuildingsMultiplierPoints = 0;

	public static int animalMultiplierPoints = 0;

	public static int hostageMultiplierPoints = 0;

	public static int enemyRookieMultiplierPoints = 4;

	public static int enemyMultiplierPoints = 4;

	public static int specialEnemyMultiplierPoints = 4;

	public static int superiorEnemyMultiplierPoints = 4;

	public static int enemyGeneralMultiplierPoints = 4;

	public static int enemySuiciedMultiplierPoints = 4;

	public static int enemyGrenadierMultiplierPoints = 4;

	public static int enemyFlamerMultiplierPoints = 4;

	public static int enemySniperMultiplierPoints = 4;

	public static int enemyJuggernautMultiplierPoints = 4;

	public static int enemyGatlingGunnerMultiplierPoints = 4;

	public static int enemyLightVehicleMultiplierPoints = 8;

	public static int enemyHeavyVehicleMultiplierPoints = 12;

	public static int enemyBTRMultiplierPoints = 8;

	public static int enemyVanMultiplierPoints = 8;

	public static int enemyMigMultiplierPoints = 4;

	public static int enemyBarrackMultiplierPoints = 8;

	public static int enemyTowerMultiplierPoints = 8;

	public static int enemyBunkerMultiplierPoints = 12;

	public static int enemyRadioTowerMultiplierPoints = 4;

	public static int enemyMissilesMultiplierPoints = 4;

	public static int enemyRadarMultiplierPoints = 4;

	public static int enemyNuclearMissileMultiplierPoints = 4;

	public static int enemyOiltankMultiplierPoints = 4;

	public static int enemyTrainContainerMultiplierPoints = 4;

	public static int enemyChemicalContainerMultiplierPoints = 4;

	public static readonly float notificationMissionStartVisibleTime = 6f;

	public static readonly float notificationMissionFailOrSuccessTime = 3.8f;

	public static readonly float notificationGoToExtractionTime = 3.6f;

	public static readonly float notificationObjectiveMetTime = 4.1f;

	public static readonly float notificationCommandPointsVisibleTime = 2.15f;

	public static readonly float notificationCollectableVisibleTime = 2.6f;

	public static readonly float notificationCommandPointsWithExtraTextVisibleFactor = 1.8f;

	public static float hpFromDrops = 0.5f;

	public static float hpFromMedic = 0.2f;

	public static float hpFromPack = 1f;

	public static float hpFromSpeedBoostDrops = 0f;

	public static float hpFromSpeedBoostPack = 0f;

	/// <summary>
	/// Written as a fraction of two float constants, evaluated at compile time to about 0.2667.
	/// </summary>
	public static float hpFromRepairBox = 8f / 30f;

	public static string hpRelatedToLevel = "11#30|21#30|31#30|41#30|51#30|61#30|71#30";

	public static float speedBoostTimeFromDrops = 20f;

	public static float speedBoostTimeFromPack = 40f;

	public static float waitTimeForSoldierSpawnToLevel = 7f;

	/// <summary>
	/// Unity's Color does not clamp its components, so the 1.6 channels are stored as given rather
	/// than capped at 1.
	/// </summary>
	public static Color blinkColor = new Color(1.6f, 1.6f, 1.6f, 1f);

	public static Color charredColor = new Color(0.1f, 0.1f, 0.1f, 1f);

	public static float upgradeMagazine = -0.25f;

	public static float upgradeScope = 0.25f;

	public static float upgradeHeavyBarrel = 0.25f;

	/// <summary>
	/// Static initializers run in textual order, so enemyBulletHitForce is already 6 here and the
	/// armor upgrades start at 6 and 12; they are copied once and do not follow later changes to
	/// enemyBulletHitForce.
	/// </summary>
	public static float upgradeLightArmor = enemyBulletHitForce;

	public static float upgradeHeavyArmor = enemyBulletHitForce * 2f;

	/// <summary>
	/// Current training modifiers, all 0 until SetTrainingValues copies a preset into them.
	/// </summary>
	public static float trainingHitPoints = 0f;

	public static float trainingShootingHitDamage = 0f;

	public static float trainingShootingRange = 0f;

	public static float trainingRateOfFire = 0f;

	public static float trainingItemDropRate = 0f;

	/// <summary>
	/// Filled by UpdateUpgradeAddedValues; upgradeAddedSpeed is not among the fields it writes, so
	/// it keeps whatever value other code gives it.
	/// </summary>
	public static float upgradeAddedHitPoints = 0f;

	public static float upgradeAddedShootingHitDamage = 0f;

	public static float upgradeAddedShootingRange = 0f;

	public static float upgradeAddedRateOfFire = 0f;

	public static float upgradeAddedAccuracy = 0f;

	public static float upgradeAddedSpeed = 0f;

	public static int resurrectionPriceInMedals = 5;

	private static int upgradeHitPointsLevel = 1;

	private static int upgradeShootingHitDamageLevel = 1;

	private static int upgradeShootingRangeLevel = 1;

	private static int upgradeRateOfFireLevel = 1;

	private static int upgradeItemDropRateLevel = 1;

	/// <summary>
	/// Touch-exclusion rectangles, zero-sized until the UI registers them through the Set methods;
	/// Rect.Contains uses half-open ranges, so an empty rectangle contains no point and every touch
	/// counts as allowable.
	/// </summary>
	private static Rect specialWeaponsZone = new Rect(0f, 0f, 0f, 0f);

	private static Rect mapButtonZone = new Rect(0f, 0f, 0f, 0f);

	private static Rect hqButtonZone = new Rect(0f, 0f, 0f, 0f);

	private static Rect hintButtonZone = new Rect(0f, 0f, 0f, 0f);

	public static readonly string bootCampSceneName = "boot_camp";

	public static readonly string mainMenuSceneName = "MainMenuNew";

	/// <summary>
	/// Built once from Application.persistentDataPath during type initialization, so the path is
	/// fixed for the rest of the session.
	/// </summary>
	public static readonly string shotFile = Application.persistentDataPath + "/Shot.jpg";

	/// <summary>
	/// Live volumes read by audio code; the Mute and SetToDefault methods overwrite them from the
	/// private constants below rather than remembering a chosen level, so restoring always returns
	/// to 0.7, 1 and 0.4.
	/// </summary>
	public static float audioEffectVolume = 0.7f;

	public static float audioMusicVolume = 1f;

	public static float audioMusicVolumeInGameMenu = 0.4f;

	private static readonly float defaultAudioEffectVolume = 0.7f;

	private static readonly float defaultAudioMusicVolume = 1f;

	private static readonly float defaultAudioMusicVolumeInGameMenu = 0.4f;

	private static readonly float mutedAudioEffectVolume = 0f;

	private static readonly float mutedAudioMusicVolume = 0f;

	private static readonly float mutedAudioMusicVolumeInGameMenu = 0f;

	public static readonly int NewYear_Cp = 88888;

	public static readonly int NewYear_GrenadeNum = 18;

	public static readonly int NewYear_BazookaNum = 18;

	public static readonly int NewYear_AirstrikeNum = 18;

	public static bool ZombieRankActivitisEnd = true;

	public static bool ZombieRankActivitisAllHide = true;

	public static bool ControlShow_WuShi = true;

	public static bool AddUpPay = false;

	public static bool OnlineGift = true;

	public static bool RechargeList = false;

	public static bool ZombieRank = false;

	public static int AutoGotoZombieReadyUI = -1;

	public static string ZombieRankStartTime = "2016-2-23";

	public static string ZombieRankEndTime = "2016-2-23";

	public static bool useSdkBuy = false;

	public static bool useSdk6 = true;

	public static float mainCameraShortClippinPlaneFar = 1f;

	/// <summary>
	/// Preset modifier sets for SetTrainingValues; each is ordered hit points, hit damage, range,
	/// rate of fire, item drop rate as in the constructor, so the boot camp preset gives +0.05 hit
	/// points and -0.05 rate of fire.
	/// </summary>
	public static TrainingUpgradeValues trainingDefaultValues = new TrainingUpgradeValues(0f, 0f, 0f, 0f, 0f);

	public static TrainingUpgradeValues trainingBootCampValues = new TrainingUpgradeValues(0.05f, 0f, 0f, -0.05f, 0f);

	public static TrainingUpgradeValues trainingInfantryValues = new TrainingUpgradeValues(0.05f, 0f, 0.05f, -0.05f, -0.05f);

	public static TrainingUpgradeValues trainingMarineValues = new TrainingUpgradeValues(0.1f, 0.05f, 0.05f, -0.05f, -0.05f);

	public static TrainingUpgradeValues trainingAirborneValues = new TrainingUpgradeValues(0.1f, 0.05f, 0.1f, -0.1f, -0.05f);

	public static TrainingUpgradeValues trainingRangerValues = new TrainingUpgradeValues(0.1f, 0.1f, 0.1f, -0.1f, -0.1f);

	public static TrainingUpgradeValues trainingSpecOpsValues = new TrainingUpgradeValues(0.15f, 0.1f, 0.1f, -0.15f, -0.15f);

	public static TrainingUpgradeValues trainingDeltaForceValues = new TrainingUpgradeValues(0.2f, 0.2f, 0.2f, -0.2f, -0.15f);

	public static string camoTextureName = "Uniforms/uniform_01";

	public static int camoCommandPointsBonusValue = 0;

	public static float camoArmorValue = 0f;

	public static float camoObserveShortRadiusFactor = 1f;

	public static float camoObserveLongRadiusFactor = 1f;

	public static float camoObserveDistanceFactor = 1f;

	public static float camoAddedSpeed = 0f;

	public static float camoAddedShootingHitDamage = 0f;

	public static float camoAddedAccuracy = 0f;

	/// <summary>
	/// Copies enemyBulletHitForce once at type initialization, as the armor upgrade fields do, so
	/// it stays 6 even if that field is changed later.
	/// </summary>
	public static float enemyBulletHitForceValueForStarsRelatedHPToSoldier = enemyBulletHitForce;

	/// <summary>
	/// Distinct z values for HUD layers, from 10000 for the command points bar down to 1000 for
	/// rank, so each layer keeps a fixed order relative to the others.
	/// </summary>
	public static float zValueForCommandPointsBar = 10000f;

	public static float zValueForNotificationMissionsText = 9500f;

	public static float zValueForNotificationCommandPoints = 9100f;

	public static float zValueForNotificationText = 9000f;

	public static float zValueForNotificationLifeTime = 8500f;

	public static float zValueForHealthBar = 2000f;

	public static float zValueForRank = 1000f;

	public static float airDropYValue = 40f;

	public static readonly int realMoneyMenuCommandPoints1 = 15000;

	public static readonly int realMoneyMenuCommandPoints2 = 50000;

	public static readonly int realMoneyMenuCommandPoints3 = 90000;

	public static readonly int realMoneyMenuCommandPoints4 = 221000;

	public static readonly int realMoneyMenuCommandPoints5 = 480000;

	public static readonly int realMoneyMenuMedals1 = 60;

	public static readonly int realMoneyMenuMedals2 = 198;

	public static readonly int realMoneyMenuMedals3 = 360;

	public static readonly int realMoneyMenuMedals4 = 888;

	public static readonly int realMoneyMenuMedals5 = 1998;

	public static readonly int realMoneyRookieCP = 15000;

	public static readonly int realMoneyRookieMedals = 60;

	public static readonly int realMoneyValueCP = 50000;

	public static readonly int realMoneyValueMedals = 300;

	public static readonly int realMoneySupportCP = 30000;

	public static readonly int realMoneySupportMedals = 200;

	public static readonly int VIP_Days = 30;

	public static readonly float LimitToShowMissionTimer = 300f;

	public static readonly float LimitToAnimateMissionTimer = 30f;

	public static int DoubleRewardsSDK = 1;

	public static void MuteAudioEffects()
	{
		audioEffectVolume = mutedAudioEffectVolume;
	}

	/// <summary>
	/// Zeroes both music levels, the in-game menu one included, so the menu level agrees with
	/// IsMusicMuted, which checks only audioMusicVolume.
	/// </summary>
	public static void MuteMusic()
	{
		audioMusicVolume = mutedAudioMusicVolume;
		audioMusicVolumeInGameMenu = mutedAudioMusicVolumeInGameMenu;
	}

	public static void SetAudioEffectsVolumeToDefault()
	{
		audioEffectVolume = defaultAudioEffectVolume;
	}

	public static void SetMusicVolumeToDefault()
	{
		audioMusicVolume = defaultAudioMusicVolume;
		audioMusicVolumeInGameMenu = defaultAudioMusicVolumeInGameMenu;
	}

	public static bool AreAudioEffectsMuted()
	{
		// Compares through Mathf.Approximately rather than ==, so only the muted constant or a
		// float indistinguishable from it reports true; 0.7 or any audible level reports false.
		return Mathf.Approximately(audioEffectVolume, mutedAudioEffectVolume);
	}

	public static bool IsMusicMuted()
	{
		return Mathf.Approximately(audioMusicVolume, mutedAudioMusicVolume);
	}

	/// <summary>
	/// Copies each of the five preset fields into the matching static training field; the preset
	/// arrives by value and is left untouched, so later edits to a preset need another call to take
	/// effect.
	/// </summary>
	public static void SetTrainingValues(TrainingUpgradeValues trainingValues)
	{
		trainingHitPoints = trainingValues.hitPoints;
		trainingShootingHitDamage = trainingValues.shootingHitDamage;
		trainingShootingRange = trainingValues.shootingRange;
		trainingRateOfFire = trainingValues.rateOfFire;
		trainingItemDropRate = trainingValues.itemDropRate;
	}

	/// <summary>
	/// Maps equipment names to stat slots: barrel sets range, armor sets hit points, scope sets
	/// accuracy, magazine sets rate of fire and bullets sets hit damage. The parameter order
	/// differs from the assignment order, so callers must pass arguments as barrel, armor, scope,
	/// magazine, bullets.
	/// </summary>
	public static void UpdateUpgradeAddedValues(float barrel, float armor, float scope, float magazine, float bullets)
	{
		upgradeAddedHitPoints = armor;
		upgradeAddedShootingHitDamage = bullets;
		upgradeAddedShootingRange = barrel;
		upgradeAddedRateOfFire = magazine;
		upgradeAddedAccuracy = scope;
	}

	/// <summary>
	/// Fixed lookup with no double-item bonus; any enum value without a case yields 0 points.
	/// </summary>
	public static int GetZombiePointsValue(ZombiePoints.ZombiePointsType zombiePointsType)
	{
		switch (zombiePointsType)
		{
		case ZombiePoints.ZombiePointsType.Chicken:
			return zombiePointsChicken;
		case ZombiePoints.ZombiePointsType.Normal:
			return zombiePointsNormal;
		case ZombiePoints.ZombiePointsType.Vomit:
			return zombiePointsVomit;
		case ZombiePoints.ZombiePointsType.Explosive:
			return zombiePointsExplosive;
		case ZombiePoints.ZombiePointsType.Giant:
			return zombiePointsGiant;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Takes the base value from GetPoints and doubles it only when the player owns CPx2 and the
	/// value is not negative. With CPx2 an Enemy kill gives 12 * 2 = 24, while a Hostage still
	/// gives -150. GetPoints runs twice, once for the sign test and once for the result.
	/// </summary>
	public static int GetCommandPointsValue(CommandPoints.CommandPointsType commandPointsType)
	{
		int num = 1;
		if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.CPx2) && GetPoints(commandPointsType) >= 0)
		{
			num = 2;
		}
		return GetPoints(commandPointsType) * num;
	}

	/// <summary>
	/// Plain mapping from command point type to the matching static field; an enum value without a
	/// case returns 0, which stays 0 in GetCommandPointsValue whether doubled or not.
	/// </summary>
	private static int GetPoints(CommandPoints.CommandPointsType commandPointsType)
	{
		switch (commandPointsType)
		{
		case CommandPoints.CommandPointsType.Civilian:
			return civilianCommandPoints;
		case CommandPoints.CommandPointsType.Soldier:
			return soldierCommandPoints;
		case CommandPoints.CommandPointsType.CivilianBuilding:
			return civilianBuildingsCommandPoints;
		case CommandPoints.CommandPointsType.Animal:
			return animalCommandPoints;
		case CommandPoints.CommandPointsType.Hostage:
			return hostageCommandPoints;
		case CommandPoints.CommandPointsType.EnemyRookie:
			return enemyRookieCommandPoints;
		case CommandPoints.CommandPointsType.Enemy:
			return enemyCommandPoints;
		case CommandPoints.CommandPointsType.SpecialEnemy:
			return specialEnemyCommandPoints;
		case CommandPoints.CommandPointsType.SuperiorEnemy:
			return superiorEnemyCommandPoints;
		case CommandPoints.CommandPointsType.EnemyGeneral:
			return enemyGeneralCommandPoints;
		case CommandPoints.CommandPointsType.EnemySuicide:
			return enemySuiciedCommandPoints;
		case CommandPoints.CommandPointsType.EnemyGrenadier:
			return enemyGrenadierCommandPoints;
		case CommandPoints.CommandPointsType.EnemyFlamer:
			return enemyFlamerCommandPoints;
		case CommandPoints.CommandPointsType.EnemySniper:
			return enemySniperCommandPoints;
		case CommandPoints.CommandPointsType.EnemyJuggernaut:
			return enemyJuggernautCommandPoints;
		case CommandPoints.CommandPointsType.EnemyGatlingGunner:
			return enemyGatlingGunnerCommandPoints;
		case CommandPoints.CommandPointsType.EnemyLightVehicle:
			return enemyLightVehicleCommandPoints;
		case CommandPoints.CommandPointsType.EnemyHeavyVehicle:
			return enemyHeavyVehicleCommandPoints;
		case CommandPoints.CommandPointsType.EnemyBTR:
			return enemyBTRCommandPoints;
		case CommandPoints.CommandPointsType.EnemyVan:
			return enemyVanCommandPoints;
		case CommandPoints.CommandPointsType.EnemyMig:
			return enemyMigCommandPoints;
		case CommandPoints.CommandPointsType.EnemyBarrack:
			return enemyBarrackCommandPoints;
		case CommandPoints.CommandPointsType.EnemyTower:
			return enemyTowerCommandPoints;
		case CommandPoints.CommandPointsType.EnemyBunker:
			return enemyBunkerCommandPoints;
		case CommandPoints.CommandPointsType.EnemyRadioTower:
			return enemyRadioTowerCommandPoints;
		case CommandPoints.CommandPointsType.EnemyMissiles:
			return enemyMissilesCommandPoints;
		case CommandPoints.CommandPointsType.EnemyRadar:
			return enemyRadarCommandPoints;
		case CommandPoints.CommandPointsType.EnemyNuclearMissile:
			return enemyNuclearMissileCommandPoints;
		case CommandPoints.CommandPointsType.EnemyOiltank:
			return enemyOiltankCommandPoints;
		case CommandPoints.CommandPointsType.EnemyTrainContainer:
			return enemyTrainContainerCommandPoints;
		case CommandPoints.CommandPointsType.EnemyChemicalContainer:
			return enemyChemicalContainerCommandPoints;
		case CommandPoints.CommandPointsType.Intelligence:
			return intelligenceCommandPoints;
		case CommandPoints.CommandPointsType.SmallDogTags:
			return smallDogTagsIntelligenceCommandPoints;
		case CommandPoints.CommandPointsType.PrimaryMission:
			return primaryMissionCommandPoints;
		case CommandPoints.CommandPointsType.SecondaryMission:
			return secondaryMissionCommandPoints;
		case CommandPoints.CommandPointsType.Card:
			return cardCommandPoints;
		case CommandPoints.CommandPointsType.WMD:
			return wmdCommandPoints;
		case CommandPoints.CommandPointsType.Snowman:
			return snowmanCommandPoints;
		case CommandPoints.CommandPointsType.DropIntelligence:
			return dropIntelligenceCommandPoints;
		case CommandPoints.CommandPointsType.BootCamp:
			return bootCampCommandPoints;
		case CommandPoints.CommandPointsType.DifficultyBonusEasy:
			return difficultyBonusEasyCommandPoints;
		case CommandPoints.CommandPointsType.DifficultyBonusMedium:
			return difficultyBonusMediumCommandPoints;
		case CommandPoints.CommandPointsType.DifficultyBonusHard:
			return difficultyBonusHardCommandPoints;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Unlike command points, the XPx2 factor applies to every type with no sign check. With XPx2,
	/// Tower gives 350 * 2 = 700 and LevelEnd gives 2000 * 2 = 4000. Types without a case return 0.
	/// </summary>
	public static int GetXPValue(SoldierStorage.XPType xpType)
	{
		int num = 1;
		if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.XPx2))
		{
			num = 2;
		}
		switch (xpType)
		{
		case SoldierStorage.XPType.EnemyRookie:
			return enemyRookieXP * num;
		case SoldierStorage.XPType.Enemy:
			return enemyXP * num;
		case SoldierStorage.XPType.SpecialEnemy:
			return specialEnemyXP * num;
		case SoldierStorage.XPType.SuperiorEnemy:
			return superiorEnemyXP * num;
		case SoldierStorage.XPType.EnemyGeneral:
			return enemyGeneralXP * num;
		case SoldierStorage.XPType.EnemySuicide:
			return enemySuicideXP * num;
		case SoldierStorage.XPType.EnemyGrenadier:
			return enemyGrenadierXP * num;
		case SoldierStorage.XPType.EnemyFlamer:
			return enemyFlamerXP * num;
		case SoldierStorage.XPType.EnemySniper:
			return enemySniperXP * num;
		case SoldierStorage.XPType.EnemyJuggernaut:
			return enemyJuggernautXP * num;
		case SoldierStorage.XPType.EnemyGatlingGunner:
			return enemyGatlingGunnerXP * num;
		case SoldierStorage.XPType.Barrack:
			return barrackXP * num;
		case SoldierStorage.XPType.Tower:
			return towerXP * num;
		case SoldierStorage.XPType.Bunker:
			return bunkerXP * num;
		case SoldierStorage.XPType.RadioTower:
			return radioTowerXP * num;
		case SoldierStorage.XPType.Missiles:
			return missilesXP * num;
		case SoldierStorage.XPType.Radar:
			return radarXP * num;
		case SoldierStorage.XPType.NuclearMissile:
			return nuclearMissileXP * num;
		case SoldierStorage.XPType.Oiltank:
			return oiltankXP * num;
		case SoldierStorage.XPType.LightVehicle:
			return enemyLightVehicleXP * num;
		case SoldierStorage.XPType.HeavyVehicle:
			return enemyHeavyVehicleXP * num;
		case SoldierStorage.XPType.BTR:
			return enemyBTRXP * num;
		case SoldierStorage.XPType.Van:
			return enemyVanXP * num;
		case SoldierStorage.XPType.LevelEnd:
			return levelEndXP * num;
		case SoldierStorage.XPType.Mig:
			return migXP * num;
		case SoldierStorage.XPType.TrainContainer:
			return trainContainerXP * num;
		case SoldierStorage.XPType.ChemicalContainer:
			return chemicalContainerXP * num;
		default:
			return 0;
		}
	}

	/// <summary>
	/// The setters store rectangles as given, and the queries below test raw x and y against them
	/// with no conversion, so callers on both sides must use the same screen coordinate space.
	/// </summary>
	public static void SetSpecialWeaponCancel(Rect newCancel)
	{
		specialWeaponsZone = newCancel;
	}

	public static void SetHintButtonCancel(Rect newCancel)
	{
		hintButtonZone = newCancel;
	}

	public static void SetMapButtonCancelZone(Rect cancelZone)
	{
		mapButtonZone = cancelZone;
	}

	public static void SetHQButtonCancelZone(Rect cancelZone)
	{
		hqButtonZone = cancelZone;
	}

	public static bool IsSpecialWeaponShootCancelPosition(float x, float y)
	{
		// True only for a point inside the special weapon rectangle; the other three zones are not
		// tested here.
		return specialWeaponsZone.Contains(new Vector2(x, y));
	}

	public static bool IsAllowableTouchPosition(float x, float y)
	{
		// A touch is allowable only when it falls outside all four zones, and with none registered
		// every position passes. Rect.Contains treats the max edges as exclusive, so a point
		// exactly on a zone's xMax or yMax edge is allowed.
		return !specialWeaponsZone.Contains(new Vector2(x, y)) && !hqButtonZone.Contains(new Vector2(x, y)) && !mapButtonZone.Contains(new Vector2(x, y)) && !hintButtonZone.Contains(new Vector2(x, y));
	}

	public static bool IsLowiPhoneGeneration()
	{
		// Always returns false, so callers never take a low-generation branch.
		return false;
	}

	/// <summary>
	/// Loads the matching shell-spray prefab from Resources on every call, and the as cast yields
	/// null if the asset is missing or is not a GameObject. Any other enum value creates and
	/// returns a new empty GameObject named BULLETSHELL in the active scene.
	/// </summary>
	public static GameObject GetBulletShell(BulletHit.BulletShellType bulletShellType)
	{
		switch (bulletShellType)
		{
		case BulletHit.BulletShellType.Small:
			return Resources.Load("Particles/Particle_Bulletshell_Spray_Small") as GameObject;
		case BulletHit.BulletShellType.Medium:
			return Resources.Load("Particles/Particle_Bulletshell_Spray_Medium") as GameObject;
		case BulletHit.BulletShellType.Large:
			return Resources.Load("Particles/Particle_Bulletshell_Spray_Large") as GameObject;
		default:
			return new GameObject("BULLETSHELL");
		}
	}
}
