/*
 * Holds per-level state in static fields, chiefly counters of what the player killed, destroyed or
 * collected and a combo-style points multiplier. AddCommandPoints and AddZombiePoints are the
 * entry points that gameplay calls: each bumps a counter, updates the running totals, forwards the
 * amount to CommandPoints or ZombieScore and spawns floating text through the ShowCommandPoints
 * component that SetScripts finds. The multiplier is derived from multiplierPoints by
 * SetMultiplier and scales later positive command-point awards. ResetLevelStatics should run
 * before a level, then SetScripts, and SetLevelStars before SetSoldierRanksInLevelStart, whose
 * bonus-item lookup reads the star value. The Get*CP methods rebuild point totals from counters
 * and GameSettings base values for summaries.
 */
using UnityEngine;

public static class LevelStatics
{
    /// <summary>
    /// Cleared to null by ResetLevelStatics; nothing in this class assigns it otherwise.
    /// </summary>
    public static Camera myMainCamera;
    public static bool isLevelGameOn;
    public static bool isLevelStarted;

    //The game mode, check the enumerator in GameSettings.cs
    public static GameSettings.GameMode gameMode = GameSettings.GameMode.SingleTesting;
    /// <summary>
    /// Parsed by SetSoldierRanksInLevelStart as '|'-separated entries of five '#'-separated
    /// integers: level, stars, grenades, bazookas, air strikes. It survives ResetLevelStatics.
    /// </summary>
    public static string MissionStartItem = string.Empty;

    /// <summary>
    /// Running sum of the command points actually awarded this level, after multiplier scaling, so
    /// it can differ from GetAllSummedCP, which uses unscaled base values.
    /// </summary>
    private static int tempCommandPoints;
    /// <summary>
    /// Running sum of zombie points this level; no multiplier is applied to these.
    /// </summary>
    private static int tempZombiePoints;
    private static int levelStars;
    /// <summary>
    /// Each counter below is incremented once per matching AddCommandPoints call and zeroed by
    /// ResetLevelStatics; the getters and the category sums read them.
    /// </summary>
    private static int civilianKillCount;
    private static int soldierKillCount;
    private static int civilianBuildingsDestroyCount;
    private static int animalKillCount;
    private static int hostageKillCount;
    private static int enemyRookieKillCount;
    private static int enemyKillCount;
    private static int specialEnemyKillCount;
    private static int superiorEnemyKillCount;
    private static int enemyGeneralKillCount;
    private static int enemySuicideKillCount;
    private static int enemyGrenadierKillCount;
    private static int enemyFlamerKillCount;
    private static int enemySniperKillCount;
    private static int enemyJuggernautKillCount;
    private static int enemyGatlingGunnerKillCount;
    private static int enemyLightVehicleDestroyedCount;
    private static int enemyHeavyVehicleDestroyedCount;
    private static int enemyBTRDestroyedCount;
    private static int enemyVanDestroyedCount;
    private static int enemyMigDestroyedCount;
    private static int enemyBarrackDestroyedCount;
    private static int enemyTowerDestroyedCount;
    private static int enemyBunkerDestroyedCount;
    private static int enemyRadioTowerDestroyedCount;
    private static int enemyMissilesDestroyedCount;
    private static int enemyRadarDestroyedCount;
    private static int enemyNuclearMissileDestroyedCount;
    private static int enemyOiltankDestroyedCount;
    private static int enemyTrainContainerDestroyedCount;
    private static int enemyChemicalContainerDestroyedCount;
    private static int intelligenceGatheredCount;
    private static int smallDogTagsGatheredCount;
    private static int cardGatheredCount;
    private static int wmdGatheredCount;
    private static int snowmanGatheredCount;
    private static int dropIntelligenceGatheredCount;

    /// <summary>
    /// Incremented only by AddZombiePoints, one counter per ZombiePointsType.
    /// </summary>
    private static int zombieChickenKillCount;
    private static int zombieNormalKillCount;
    private static int zombieVomitKillCount;
    private static int zombieExplosiveKillCount;
    private static int zombieGiantKillCount;

    /// <summary>
    /// Found by tag in SetScripts; ResetLevelStatics does not clear it or showCommandPoints, so
    /// they persist until SetScripts runs again.
    /// </summary>
    private static GameObject features;
    private static ShowCommandPoints showCommandPoints;

    public static bool isMissionPlayedSuccessfully;

    /// <summary>
    /// Snapshot of each active soldier's rank when the level starts, in the same index order as
    /// SoldierStorage.activeSoldiers.
    /// </summary>
    private static SoldierStorage.SoldierRanks[] soldierRanksInLevelStart;
    /// <summary>
    /// Ids checked by IsSoldierSaved; replaced wholesale by SetSavedSoldierIds, not merged.
    /// </summary>
    private static int[] savedSoldierIds;

    /// <summary>
    /// Current score factor, always one of GameSettings.multiplier1, multiplier2 or multiplier3
    /// once SetMultiplier has run; starts at 1.
    /// </summary>
    private static float multiplier = 1f;
    /// <summary>
    /// Accumulator that drives the multiplier tier; SetMultiplier keeps it within 0 and
    /// GameSettings.multiplierStep3.
    /// </summary>
    private static int multiplierPoints;
    /// <summary>
    /// Looked up lazily by the "Multiplier" tag; stays null and is retried on each award while no
    /// such object exists.
    /// </summary>
    private static Multiplier multiplierScript;

    /// <summary>
    /// Incremented by the AddSuccessful*Mission methods and zeroed only by ResetLevelStatics.
    /// </summary>
    private static int successfulPrimaryMissionCount = 0;
    private static int successfulSecondaryMissionCount = 0;

    /// <summary>
    /// Only zeroed here; no method in this class reads or writes it otherwise.
    /// </summary>
    public static float mainCameraClippinPlanesFar;

    public static bool isSelectNextLevel;
    /// <summary>
    /// Separate from MenuProperties.nextLevel, which is the value SetSoldierRanksInLevelStart
    /// compares against.
    /// </summary>
    public static int nextLevel;

    /// <summary>
    /// Zeroes every counter and multiplier value for a fresh level. gameMode, MissionStartItem,
    /// isSelectNextLevel, nextLevel, features and showCommandPoints are left as they were.
    /// </summary>
    public static void ResetLevelStatics()
    {
        myMainCamera = null;
        isLevelGameOn = false;
        isLevelStarted = false;
        tempCommandPoints = 0;
        tempZombiePoints = 0;
        levelStars = 0;

        civilianKillCount = 0; soldierKillCount = 0; civilianBuildingsDestroyCount = 0; animalKillCount = 0; hostageKillCount = 0;
        enemyRookieKillCount = 0; enemyKillCount = 0; specialEnemyKillCount = 0; superiorEnemyKillCount = 0; enemyGeneralKillCount = 0; enemySuicideKillCount = 0; enemyGrenadierKillCount = 0;
        enemyFlamerKillCount = 0; enemySniperKillCount = 0; enemyJuggernautKillCount = 0; enemyGatlingGunnerKillCount = 0;
        enemyLightVehicleDestroyedCount = 0; enemyHeavyVehicleDestroyedCount = 0; enemyBTRDestroyedCount = 0; enemyVanDestroyedCount = 0; enemyMigDestroyedCount = 0;
        enemyBarrackDestroyedCount = 0; enemyTowerDestroyedCount = 0; enemyBunkerDestroyedCount = 0; enemyRadioTowerDestroyedCount = 0; enemyMissilesDestroyedCount = 0;
        enemyRadarDestroyedCount = 0; enemyNuclearMissileDestroyedCount = 0; enemyOiltankDestroyedCount = 0; enemyTrainContainerDestroyedCount = 0; enemyChemicalContainerDestroyedCount = 0;
        intelligenceGatheredCount = 0; smallDogTagsGatheredCount = 0; cardGatheredCount = 0; wmdGatheredCount = 0; snowmanGatheredCount = 0; dropIntelligenceGatheredCount = 0;
        zombieChickenKillCount = 0; zombieNormalKillCount = 0; zombieVomitKillCount = 0; zombieExplosiveKillCount = 0; zombieGiantKillCount = 0;

        isMissionPlayedSuccessfully = false;
        // Empty arrays rather than null, so IsSoldierSaved loops zero times and returns false
        // right after a reset.
        soldierRanksInLevelStart = new SoldierStorage.SoldierRanks[0];
        savedSoldierIds = new int[0];

        multiplier = 1f;
        multiplierPoints = 0;
        successfulPrimaryMissionCount = 0;
        successfulSecondaryMissionCount = 0;
        // Dropping the cached Multiplier component forces a fresh tag lookup on the next award,
        // since the old scene object may be gone.
        multiplierScript = null;

        mainCameraClippinPlanesFar = 0.0f;
    }

    /// <summary>
    /// Must run after the scene is loaded; without a "Features" object showCommandPoints keeps its
    /// old value, and if that is null no floating point text appears.
    /// </summary>
    public static void SetScripts()
    {
        features = GameObject.FindGameObjectWithTag("Features");
        if (features != null)
        {
            showCommandPoints = features.GetComponent<ShowCommandPoints>();
        }
    }

    public static int GetLevelStars()
    {
        return levelStars;
    }

    /// <summary>
    /// Call before SetSoldierRanksInLevelStart, because the start-item lookup matches entries
    /// against this value.
    /// </summary>
    public static void SetLevelStars(int stars)
    {
        levelStars = stars;
    }

    public static int GetCommandPoints()
    {
        return tempCommandPoints;
    }

    /// <summary>
    /// Bumps the counter for the given type, adds that type's multiplier points, recomputes the
    /// multiplier, then scales and banks the amount. Because SetMultiplier runs before scaling, an
    /// award that pushes multiplierPoints into a higher tier is itself paid at the new rate.
    /// </summary>
    public static void AddCommandPoints(int amount, Vector3 position, float yIncrement, CommandPoints.CommandPointsType commandPointsType)
    {
        // showText controls the floating number; showMultiplier controls whether the Multiplier UI
        // is refreshed, and it is set only by the enemy cases.
        bool showText = true;
        bool showMultiplier = false;
        // Civilian, soldier, civilian-building, animal and hostage cases add multiplier points but
        // leave showMultiplier false, so the UI is not refreshed for them even though the
        // multiplier itself is recomputed.
        switch (commandPointsType)
        {
            case CommandPoints.CommandPointsType.Civilian:
			civilianKillCount++;
			multiplierPoints += GameSettings.civilianMultiplierPoints;
                break;
            case CommandPoints.CommandPointsType.Soldier:
			soldierKillCount++;
			multiplierPoints += GameSettings.soldierMultiplierPoints;
                break;
            case CommandPoints.CommandPointsType.CivilianBuilding:
			civilianBuildingsDestroyCount++;
			multiplierPoints += GameSettings.civilianBuildingsMultiplierPoints;
                break;
            case CommandPoints.CommandPointsType.Animal:
			animalKillCount++;
			multiplierPoints += GameSettings.animalMultiplierPoints;
                break;
            case CommandPoints.CommandPointsType.Hostage:
			hostageKillCount++;
			multiplierPoints += GameSettings.hostageMultiplierPoints;
                break;
            // Every enemy case from EnemyRookie to EnemyChemicalContainer follows one pattern:
            // count, add its GameSettings multiplier points, and flag a UI refresh.
            case CommandPoints.CommandPointsType.EnemyRookie:
			enemyRookieKillCount++;
			multiplierPoints += GameSettings.enemyRookieMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.Enemy:
			enemyKillCount++;
			multiplierPoints += GameSettings.enemyMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.SpecialEnemy:
			specialEnemyKillCount++;
			multiplierPoints += GameSettings.specialEnemyMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.SuperiorEnemy:
			superiorEnemyKillCount++;
			multiplierPoints += GameSettings.superiorEnemyMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyGeneral:
			enemyGeneralKillCount++;
			multiplierPoints += GameSettings.enemyGeneralMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemySuicide:
			enemySuicideKillCount++;
			multiplierPoints += GameSettings.enemySuiciedMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyGrenadier:
			enemyGrenadierKillCount++;
			multiplierPoints += GameSettings.enemyGrenadierMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyFlamer:
			enemyFlamerKillCount++;
			multiplierPoints += GameSettings.enemyFlamerMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemySniper:
			enemySniperKillCount++;
			multiplierPoints += GameSettings.enemySniperMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyJuggernaut:
			enemyJuggernautKillCount++;
			multiplierPoints += GameSettings.enemyJuggernautMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyGatlingGunner:
			enemyGatlingGunnerKillCount++;
			multiplierPoints += GameSettings.enemyGatlingGunnerMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyLightVehicle:
			enemyLightVehicleDestroyedCount++;
			multiplierPoints += GameSettings.enemyLightVehicleMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyHeavyVehicle:
			enemyHeavyVehicleDestroyedCount++;
			multiplierPoints += GameSettings.enemyHeavyVehicleMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyBTR:
			enemyBTRDestroyedCount++;
			multiplierPoints += GameSettings.enemyBTRMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyVan:
			enemyVanDestroyedCount++;
			multiplierPoints += GameSettings.enemyVanMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyMig:
			enemyMigDestroyedCount++;
			multiplierPoints += GameSettings.enemyMigMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyBarrack:
			enemyBarrackDestroyedCount++;
			multiplierPoints += GameSettings.enemyBarrackMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyTower:
			enemyTowerDestroyedCount++;
			multiplierPoints += GameSettings.enemyTowerMultiplierPoints;
			showMultiplier = true;
			// Only enemy towers also report progress to the achievement system.
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.MOBA_MASTER);
                break;
            case CommandPoints.CommandPointsType.EnemyBunker:
			enemyBunkerDestroyedCount++;
			multiplierPoints += GameSettings.enemyBunkerMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyRadioTower:
			enemyRadioTowerDestroyedCount++;
			multiplierPoints += GameSettings.enemyRadioTowerMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyMissiles:
			enemyMissilesDestroyedCount++;
			multiplierPoints += GameSettings.enemyMissilesMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyRadar:
			enemyRadarDestroyedCount++;
			multiplierPoints += GameSettings.enemyRadarMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyNuclearMissile:
			enemyNuclearMissileDestroyedCount++;
			multiplierPoints += GameSettings.enemyNuclearMissileMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyOiltank:
			enemyOiltankDestroyedCount++;
			multiplierPoints += GameSettings.enemyOiltankMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyTrainContainer:
			enemyTrainContainerDestroyedCount++;
			multiplierPoints += GameSettings.enemyTrainContainerMultiplierPoints;
			showMultiplier = true;
                break;
            case CommandPoints.CommandPointsType.EnemyChemicalContainer:
			enemyChemicalContainerDestroyedCount++;
			multiplierPoints += GameSettings.enemyChemicalContainerMultiplierPoints;
			showMultiplier = true;
                break;
            // Collectible types only count; they add no multiplier points, though the current
            // multiplier still scales their amount.
            case CommandPoints.CommandPointsType.Intelligence:
			intelligenceGatheredCount++;
                break;
            case CommandPoints.CommandPointsType.SmallDogTags:
			smallDogTagsGatheredCount++;
                break;
            // Mission and difficulty-bonus awards change totals without any floating text.
            case CommandPoints.CommandPointsType.PrimaryMission:
                showText = false;
                break;
            case CommandPoints.CommandPointsType.SecondaryMission:
                showText = false;
                break;
            case CommandPoints.CommandPointsType.DifficultyBonusEasy:
                showText = false;
                break;
            case CommandPoints.CommandPointsType.DifficultyBonusMedium:
                showText = false;
                break;
            case CommandPoints.CommandPointsType.DifficultyBonusHard:
                showText = false;
                break;
            case CommandPoints.CommandPointsType.Card:
			cardGatheredCount++;
                break;
            case CommandPoints.CommandPointsType.WMD:
			wmdGatheredCount++;
                break;
            case CommandPoints.CommandPointsType.Snowman:
			snowmanGatheredCount++;
                break;
            case CommandPoints.CommandPointsType.DropIntelligence:
			dropIntelligenceGatheredCount++;
                break;
            // BootCamp shows floating text but touches no counter or multiplier points.
            case CommandPoints.CommandPointsType.BootCamp:
                break;
            // Unlisted types still add their points but never show text.
            default:
                showText = false;
                break;
        }

        // Lazy lookup so a Multiplier object that appears after level start is still found; the
        // search repeats on every call while none exists.
        if (multiplierScript == null)
        {
            var go = GameObject.FindGameObjectWithTag("Multiplier");
            if (go != null)
            {
                multiplierScript = go.GetComponent<Multiplier>();
            }
        }

        // Runs for every type, so negative multiplier points from collateral types can lower the
        // tier even without a UI refresh.
        SetMultiplier();

        if (multiplierScript != null && showMultiplier)
        {
            multiplierScript.MultiplierUpdated();
        }

        // Only non-negative amounts are scaled, so penalties are never magnified. The int cast
        // truncates toward zero: 15 points at a multiplier of 1.5 gives 22.5, banked as 22.
        amount = (int)(amount * ((amount < 0) ? 1f : multiplier));

        // The scaled amount goes both to the level total and to CommandPoints, keeping them in
        // step.
        tempCommandPoints += amount;
        CommandPoints.AddCommandPoints(amount);

        // Needs SetScripts to have found ShowCommandPoints; otherwise the award is silent but
        // still counted.
        if (showText && showCommandPoints != null)
        {
            showCommandPoints.InstantiateCommandPointsText(amount, position, yIncrement, commandPointsType);
        }
    }

    /// <summary>
    /// Clamps multiplierPoints to 0..multiplierStep3, then picks a tier. If step1 were 10 and step2
    /// 20, points of 10 would give multiplier1, 15 would give multiplier2 and 25 would give
    /// multiplier3.
    /// </summary>
    private static void SetMultiplier()
    {
        // The clamp is stored back, so excess points beyond step3 are discarded and a later
        // decrease starts from the cap.
        if (multiplierPoints < 0)
        {
            multiplierPoints = 0;
        }
        if (multiplierPoints > GameSettings.multiplierStep3)
        {
            multiplierPoints = GameSettings.multiplierStep3;
        }

        // Boundaries are exclusive at the low end: a value exactly at step1 stays at multiplier1,
        // and one exactly at step2 still gets multiplier2.
        float tempMultiplier = GameSettings.multiplier1;
        if (multiplierPoints > GameSettings.multiplierStep1 && multiplierPoints <= GameSettings.multiplierStep2)
        {
            tempMultiplier = GameSettings.multiplier2;
        }
        else if (multiplierPoints > GameSettings.multiplierStep2)
        {
            tempMultiplier = GameSettings.multiplier3;
        }
        multiplier = tempMultiplier;
    }

    public static float GetMultiplier()
    {
        return multiplier;
    }

    public static int GetMultiplierPoints()
    {
        return multiplierPoints;
    }

    /// <summary>
    /// Lowers multiplierPoints, re-derives the tier, and always refreshes the Multiplier UI when
    /// one can be found, unlike AddCommandPoints which refreshes only for enemy types.
    /// </summary>
    public static void DecreaseMultiplierPoints(int decreaseValue)
    {
        // A decrease larger than the current points is absorbed by SetMultiplier's clamp to zero,
        // so the value never goes negative.
        multiplierPoints -= decreaseValue;
        SetMultiplier();

        if (multiplierScript == null)
        {
            var go = GameObject.FindGameObjectWithTag("Multiplier");
            if (go != null)
            {
                multiplierScript = go.GetComponent<Multiplier>();
            }
        }

        if (multiplierScript != null)
        {
            multiplierScript.MultiplierUpdated();
        }
    }

    /// <summary>
    /// Counts the zombie type and adds the raw amount to the level total and ZombieScore; no
    /// multiplier applies. Unknown types still add points but show no text.
    /// </summary>
    public static void AddZombiePoints(int amount, Vector3 position, float yIncrement, ZombiePoints.ZombiePointsType zombiePointsType)
    {
        bool showScore = true;
        switch (zombiePointsType)
        {
            case ZombiePoints.ZombiePointsType.Chicken:
                zombieChickenKillCount++;
                break;
            case ZombiePoints.ZombiePointsType.Normal:
                zombieNormalKillCount++;
                break;
            case ZombiePoints.ZombiePointsType.Vomit:
                zombieVomitKillCount++;
                break;
            case ZombiePoints.ZombiePointsType.Explosive:
                zombieExplosiveKillCount++;
                break;
            case ZombiePoints.ZombiePointsType.Giant:
                zombieGiantKillCount++;
                break;
            default:
                showScore = false;
                break;
        }

        // Points are added before the text check, so a missing ShowCommandPoints never loses
        // score.
        tempZombiePoints += amount;
        ZombieScore.AddScore(amount);

        if (showScore && showCommandPoints != null)
        {
            // Zombie text reuses the command-point text path, tagged with
            // CommandPointsType.Zombie.
            showCommandPoints.InstantiateCommandPointsText(amount, position, yIncrement, CommandPoints.CommandPointsType.Zombie);
        }
    }

    /// <summary>
    /// Adds exactly one dog tag per call, and reports a reward of 1 through
    /// TDGAVirtualCurrency.OnReward only when MM.useTalkingdata() returns true.
    /// </summary>
    public static void AddDogTag(Vector3 position, float yIncrement)
    {
        DogTags.AddDogTags(1);
        if (MM.useTalkingdata())
        {
            TDGAVirtualCurrency.OnReward(1, "�ؿ�ʰȡ");
        }
    }

    /// <summary>
    /// Sums all eleven enemy infantry counters, rookie to superior enemy.
    /// </summary>
    public static int GetEnemyInfantryKillCount()
    {
        return enemyRookieKillCount + enemyKillCount + specialEnemyKillCount + enemyGeneralKillCount + enemyJuggernautKillCount + enemyGatlingGunnerKillCount + enemySuicideKillCount + enemyGrenadierKillCount + enemyFlamerKillCount + enemySniperKillCount + superiorEnemyKillCount;
    }

    /// <summary>
    /// Rebuilds infantry points as count times each type's GameSettings base value. The live
    /// multiplier is not involved, so with 3 rookies at base value v this returns 3v whatever was
    /// actually awarded.
    /// </summary>
    public static int GetEnemyInfantryKillCP()
    {
        return GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyRookie) * enemyRookieKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Enemy) * enemyKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.SpecialEnemy) * specialEnemyKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyGeneral) * enemyGeneralKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyJuggernaut) * enemyJuggernautKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyGatlingGunner) * enemyGatlingGunnerKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemySuicide) * enemySuicideKillCount 
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyGrenadier) * enemyGrenadierKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyFlamer) * enemyFlamerKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemySniper) * enemySniperKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.SuperiorEnemy) * superiorEnemyKillCount;
    }

    /// <summary>
    /// Train containers are grouped with vehicles here, while chemical containers fall under
    /// buildings.
    /// </summary>
    public static int GetEnemyVechileDestroyedCount()
    {
        return enemyLightVehicleDestroyedCount + enemyHeavyVehicleDestroyedCount + enemyBTRDestroyedCount + enemyVanDestroyedCount + enemyMigDestroyedCount + enemyTrainContainerDestroyedCount;
    }

    public static int GetEnemyVechileDestroyedCP()
    {
        return GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyLightVehicle) * enemyLightVehicleDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyHeavyVehicle) * enemyHeavyVehicleDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyBTR) * enemyBTRDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyVan) * enemyVanDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyMig) * enemyMigDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyTrainContainer) * enemyTrainContainerDestroyedCount;
    }

    /// <summary>
    /// Nine structure counters, including chemical containers.
    /// </summary>
    public static int GetEnemyBuildingDestroyedCount()
    {
        return enemyBarrackDestroyedCount + enemyTowerDestroyedCount + enemyBunkerDestroyedCount + enemyRadioTowerDestroyedCount + enemyMissilesDestroyedCount
            + enemyRadarDestroyedCount + enemyNuclearMissileDestroyedCount + enemyOiltankDestroyedCount + enemyChemicalContainerDestroyedCount;
    }

    public static int GetEnemyBuildingDestroyedCP()
    {
        return GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyBarrack) * enemyBarrackDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyTower) * enemyTowerDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyBunker) * enemyBunkerDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyRadioTower) * enemyRadioTowerDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyMissiles) * enemyMissilesDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyRadar) * enemyRadarDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyNuclearMissile) * enemyNuclearMissileDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyOiltank) * enemyOiltankDestroyedCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.EnemyChemicalContainer) * enemyChemicalContainerDestroyedCount;
    }

    public static int GetCollateralDamageCount()
    {
        return civilianKillCount + hostageKillCount + animalKillCount + civilianBuildingsDestroyCount + hostageKillCount;
    }

    public static int GetCollateralDamageCP()
    {
        return GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Civilian) * civilianKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Hostage) * hostageKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Animal) * animalKillCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.CivilianBuilding) * civilianBuildingsDestroyCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Hostage) * hostageKillCount;
    }

    /// <summary>
    /// Cards and snowmen are not part of this collected total, nor of its CP counterpart below.
    /// </summary>
    public static int GetCollectedCount()
    {
        return intelligenceGatheredCount + dropIntelligenceGatheredCount + wmdGatheredCount + smallDogTagsGatheredCount;
    }
    public static int GetCollectedIntelligenceCP()
    {
        return GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Intelligence) * intelligenceGatheredCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DropIntelligence) * dropIntelligenceGatheredCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.WMD) * wmdGatheredCount
            + GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.SmallDogTags) * smallDogTagsGatheredCount;
    }

    /// <summary>
    /// Adds the five category CP sums; soldier kills, cards, snowmen, missions, difficulty bonuses
    /// and zombie points fall outside every category and so are excluded.
    /// </summary>
    public static int GetAllSummedCP()
    {
        return GetEnemyInfantryKillCP() + GetEnemyVechileDestroyedCP() + GetEnemyBuildingDestroyedCP() + GetCollateralDamageCP() + GetCollectedIntelligenceCP();
    }

    public static int GetCivilianKillCount()
    {
        return civilianKillCount;
    }

    public static int GetSoldierKillCount()
    {
        return soldierKillCount;
    }

    public static int GetCivilianBuildingDestroyedCount()
    {
        return civilianBuildingsDestroyCount;
    }

    public static int GetAnimalKillCount()
    {
        return animalKillCount;
    }

    public static int GetHostageKillCount()
    {
        return hostageKillCount;
    }

    public static int GetEnemyRookieKillCount()
    {
        return enemyRookieKillCount;
    }

    public static int GetEnemyKillCount()
    {
        return enemyKillCount;
    }

    public static int GetSpecialEnemyKillCount()
    {
        return specialEnemyKillCount;
    }

    public static int GetSuperiorEnemyKillCount()
    {
        return superiorEnemyKillCount;
    }

    public static int GetEnemyGeneralKillCount()
    {
        return enemyGeneralKillCount;
    }

    public static int GetEnemySuicideKillCount()
    {
        return enemySuicideKillCount;
    }

    public static int GetEnemyGrenadierKillCount()
    {
        return enemyGrenadierKillCount;
    }

    public static int GetEnemyFlamerKillCount()
    {
        return enemyFlamerKillCount;
    }

    public static int GetEnemySniperKillCount()
    {
        return enemySniperKillCount;
    }

    public static int GetEnemyJuggernautKillCount()
    {
        return enemyJuggernautKillCount;
    }

    public static int GetEnemyGatlingGunnerKillCount()
    {
        return enemyGatlingGunnerKillCount;
    }

    public static int GetEnemyLightVehicleDestroyedCount()
    {
        return enemyLightVehicleDestroyedCount;
    }

    public static int GetEnemyHeavyVehicleDestroyedCount()
    {
        return enemyHeavyVehicleDestroyedCount;
    }

    public static int GetBTRDestroyedCount()
    {
        return enemyBTRDestroyedCount;
    }

    public static int GetVanDestroyedCount()
    {
        return enemyVanDestroyedCount;
    }

    public static int GetMigDestroyedCount()
    {
        return enemyMigDestroyedCount;
    }

    public static int GetEnemyBarrackDestroyedCount()
    {
        return enemyBarrackDestroyedCount;
    }

    public static int GetEnemyTowerDestroyedCount()
    {
        return enemyTowerDestroyedCount;
    }

    public static int GetEnemyBunkerDestroyedCount()
    {
        return enemyBunkerDestroyedCount;
    }

    public static int GetEnemyRadioTowerCount()
    {
        return enemyRadioTowerDestroyedCount;
    }

    public static int GetEnemyMissilesCount()
    {
        return enemyMissilesDestroyedCount;
    }

    public static int GetEnemyRadarCount()
    {
        return enemyRadarDestroyedCount;
    }

    public static int GetEnemyNuclearMissileCount()
    {
        return enemyNuclearMissileDestroyedCount;
    }

    public static int GetEnemyOiltankCount()
    {
        return enemyOiltankDestroyedCount;
    }

    public static int GetEnemyTrainContainerCount()
    {
        return enemyTrainContainerDestroyedCount;
    }

    public static int GetEnemyChemicalContainerCount()
    {
        return enemyChemicalContainerDestroyedCount;
    }

    public static int GetIntelligenceGatheredCount()
    {
        return intelligenceGatheredCount;
    }

    public static int GetSmallDogDagsIntelligenceGatheredCount()
    {
        return smallDogTagsGatheredCount;
    }

    public static int GetCardGatheredCount()
    {
        return cardGatheredCount;
    }

    public static int GetWMDGatheredCount()
    {
        return wmdGatheredCount;
    }

    public static int GetSnowmanGatheredCount()
    {
        return snowmanGatheredCount;
    }

    public static int GetDropIntelligenceGatheredCount()
    {
        return dropIntelligenceGatheredCount;
    }

    /// <summary>
    /// Snapshots the active soldiers' ranks, then grants temporary grenades, bazookas and air
    /// strikes from the first MissionStartItem entry whose level and stars match
    /// MenuProperties.nextLevel and GetLevelStars().
    /// </summary>
    public static void SetSoldierRanksInLevelStart()
    {
        // Returning early here also skips the start-item grant, so items depend on activeSoldiers
        // being set.
        if (SoldierStorage.activeSoldiers == null)
        {
            Debug.Log("activeSoldiers 数组为空");
            return;
        }

        // Ranks come from each soldier's xp via SoldierStorage.GetRank, one per active soldier.
        soldierRanksInLevelStart = new SoldierStorage.SoldierRanks[SoldierStorage.activeSoldiers.Length];
        for (int i = 0; i < soldierRanksInLevelStart.Length; i++)
        {
            soldierRanksInLevelStart[i] = SoldierStorage.GetRank(SoldierStorage.activeSoldiers[i].xp);
        }
        // Strings of two characters or fewer, including the empty default, are treated as having
        // no entries.
        if (MissionStartItem.Length>2)
        {
            // For "3#2#1#0#2|5#1#2#2#2" with next level 5 and 1 star, the first entry fails the
            // match and the second adds 2 of each temporary item.
            var ItemArray =MissionStartItem.Split('|');
            int Count = ItemArray.Length;
            for (int i = 0; i < Count; i++)
            {
                var info= ItemArray[i].Split('#');
                // Entries without exactly five fields are skipped instead of throwing.
                if (info.Length==5)
                {
                    // A non-numeric field throws inside int.Parse and that entry is skipped. All
                    // three amounts are parsed before any AddAmount, so a bad amount grants
                    // nothing for that entry.
                    try
                    {
                        int level= int.Parse(info[0]);
                        int star = int.Parse(info[1]);
                        if (MenuProperties.nextLevel==level&&LevelStatics.GetLevelStars()==star)
                        {
                            int grenade = int.Parse(info[2]);
                            int bozooka = int.Parse(info[3]);
                            int airbomb = int.Parse(info[4]);
                            PlayerInventory.AddAmount(ItemBase.ItemName.Grenade_Temp, grenade);
                            PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp, bozooka);
                            PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike_Temp, airbomb);
                            // Stops at the first match, so a later duplicate level-and-stars entry
                            // is ignored.
                            break;
                        }
                    }
                    catch
	                    {
	                    }

                    }
                }
            }
    }

    public static SoldierStorage.SoldierRanks[] GetSoldierRanksInLevelStart()
    {
        return soldierRanksInLevelStart;
    }

    /// <summary>
    /// Stores the caller's array reference as is; later changes to that array show up in
    /// IsSoldierSaved.
    /// </summary>
    public static void SetSavedSoldierIds(int[] ids)
    {
        savedSoldierIds = ids;
    }

    /// <summary>
    /// Linear scan; an empty array always gives false.
    /// </summary>
    public static bool IsSoldierSaved(int id)
    {
        for (int i = 0; i < savedSoldierIds.Length; i++)
        {
            if (id == savedSoldierIds[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Arguments are positional ints, so their order must match IncreaseOldValues exactly; a swap
    /// would silently credit one statistic to another.
    /// </summary>
    public static void AddStatisticsToPermanent()
    {
        PermanentStatistics.IncreaseOldValues(
            civilianKillCount, //civilian
            soldierKillCount, //soldier
            civilianBuildingsDestroyCount, //civilianBuildings
            animalKillCount, //animal
            hostageKillCount, //hostage
            enemyRookieKillCount, //rookie
            enemyKillCount, //kampfers
            specialEnemyKillCount, //veteran
            enemyGeneralKillCount, //general
            enemySuicideKillCount, //bomber
            enemySniperKillCount, //sniper
            enemyJuggernautKillCount, //juggernaut
            enemyLightVehicleDestroyedCount,
            enemyHeavyVehicleDestroyedCount,
            enemyBarrackDestroyedCount,
            enemyTowerDestroyedCount,
            enemyBunkerDestroyedCount,
            enemyRadioTowerDestroyedCount,
            enemyMissilesDestroyedCount,
            enemyRadarDestroyedCount,
            enemyOiltankDestroyedCount,
            intelligenceGatheredCount,
            smallDogTagsGatheredCount,
            cardGatheredCount,
            wmdGatheredCount,
            snowmanGatheredCount,
            dropIntelligenceGatheredCount,
            enemyGrenadierKillCount,
            enemyFlamerKillCount,
            enemyBTRDestroyedCount,
            enemyVanDestroyedCount,
            enemyMigDestroyedCount,
            enemyTrainContainerDestroyedCount,
            enemyChemicalContainerDestroyedCount,
            enemyGatlingGunnerKillCount,
            superiorEnemyKillCount
            );
    }

    /// <summary>
    /// Only counted here; it adds no command points itself.
    /// </summary>
    public static void AddSuccessfulPrimaryMission()
    {
        successfulPrimaryMissionCount++;
    }

    public static int GetSuccessfulPrimaryMissionCount()
    {
        return successfulPrimaryMissionCount;
    }

    public static void AddSuccessfulSecondaryMission()
    {
        successfulSecondaryMissionCount++;
    }

    public static int GetSuccessfulSecondaryMissionCount()
    {
        return successfulSecondaryMissionCount;
    }
}
