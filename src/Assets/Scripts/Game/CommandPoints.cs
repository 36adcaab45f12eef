/*
 * Keeps the player's command point balances as static state shared by every caller. Each balance
 * call checks whether the loaded scene is the boot camp scene from GameSettings and, if so, works
 * on a separate boot camp balance instead of the campaign one. The campaign side also tracks a
 * running earned total and a permanent level. ResetCommandPointsToPermanentLevel copies that
 * permanent level back into both the balance and the earned total.
 */
using UnityEngine;

public static class CommandPoints
{
    private static int commandPoints = 0;
    private static int bootCampCommandPoints;
	public static long earnedCommandPoints;
	private static int permanentCommandPoints;
	
	public enum CommandPointsType
	{
		Civilian = 0,
		Soldier = 1,
		CivilianBuilding = 2,
		Animal = 3,
		Hostage = 4,
		Enemy = 5,
		SpecialEnemy = 6,
		EnemyLightVehicle = 7,
		EnemyHeavyVehicle = 8,
        EnemyBarrack = 9,
		EnemyTower = 10,
		EnemyBunker = 11,
		EnemyRadioTower = 12,
		Intelligence = 13,
		PrimaryMission = 14,
        Card = 15,
        WMD = 16,
		None = 17,
		DropIntelligence = 18,
		EnemyMissiles = 19,
		EnemyRookie = 20,
		Snowman = 21,
		EnemyGeneral = 22,
		EnemyJuggernaut = 23,
		BootCamp = 24,
		EnemySuicide = 25,
		EnemySniper = 26,
        DifficultyBonusEasy = 27,
        DifficultyBonusMedium = 28,
        DifficultyBonusHard = 29,
        SmallDogTags = 30,
        Zombie = 31,
        EnemyRadar = 32,
		EnemyOiltank = 33,
		EnemyGrenadier = 34,
        EnemyFlamer = 35,
        EnemyNuclearMissile = 36,
        EnemyBTR = 37,
        EnemyVan = 38,
        SecondaryMission = 39,
        EnemyMig = 40,
        EnemyTrainContainer = 41,
        EnemyChemicalContainer = 42,
        EnemyGatlingGunner = 43,
        SuperiorEnemy = 44
	}
	
	public static int GetCommandPoints()
	{
		if (Application.loadedLevelName == GameSettings.bootCampSceneName)
		{
			return bootCampCommandPoints;
		}
		else
		{
			return commandPoints;
		}
	}
	
	/// <summary>
	/// A negative amount subtracts. Both balances are floored at zero independently, so adding -150
	/// to a balance of 100 leaves 0 rather than -50. Outside boot camp the earned total moves by
	/// the same amount. Once the balance exceeds 500000, the war bonds achievement is checked
	/// against it on every call.
	/// </summary>
	public static void AddCommandPoints(int amount)
	{
		if (Application.loadedLevelName == GameSettings.bootCampSceneName)
		{
			bootCampCommandPoints += amount;
			if (bootCampCommandPoints < 0)
			{
				bootCampCommandPoints = 0;
			}
		}
		else
		{
			earnedCommandPoints += amount;
			if (earnedCommandPoints < 0)
			{
				earnedCommandPoints = 0;
			}
			commandPoints += amount;
			if (commandPoints < 0)
			{
				commandPoints = 0;
			}
			
			if (commandPoints > 500000)
			{
				AchievementAgent.CheckAgainstValue(AchievementAgent.AchievementType.WAR_BONDS, commandPoints);
			}
		}
	}
	
	/// <summary>
	/// Unlike AddCommandPoints, this always changes the campaign balance whatever the scene, leaves
	/// the earned total alone and applies no floor at zero.
	/// </summary>
	public static void RefundCommandPoints(int amount)
	{
		commandPoints += amount;
	}
	
	/// <summary>
	/// Spends from the active balance and floors it at zero. It never touches the earned total, so
	/// spending does not lower earnings.
	/// </summary>
	public static void ReduceCommandPoints(int amount)
	{
		if (Application.loadedLevelName == GameSettings.bootCampSceneName)
		{
			bootCampCommandPoints -= amount;
			if (bootCampCommandPoints < 0)
			{
				bootCampCommandPoints = 0;
			}
		}
		else
		{
			commandPoints -= amount;
			if (commandPoints < 0)
			{
				commandPoints = 0;
			}
		}
	}
	
	public static bool IsEnough(int amount)
	{
		if (Application.loadedLevelName == GameSettings.bootCampSceneName)
		{
			if (bootCampCommandPoints >= amount)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			if (commandPoints >= amount)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
	
	/// <summary>
	/// Overwrites only the campaign balance, with no clamping and no scene check.
	/// </summary>
	public static void SetCommandPoints(int amount)
	{
		commandPoints = amount;
	}

	public static int GetPermanentCommandPoints()
	{
		return permanentCommandPoints;
	}
	
	public static void AddPermanentCommandPoints(int amount)
	{
		permanentCommandPoints += amount;
	}
	
	public static void SetPermanentCommandPoints(int amount)
	{
		permanentCommandPoints = amount;
	}
	
	public static void ResetCommandPointsToPermanentLevel()
	{
		earnedCommandPoints = permanentCommandPoints;
		commandPoints = permanentCommandPoints;
	}
	
	public static void ResetBootCampCommandPoints()
	{
		bootCampCommandPoints = 0;
	}
}
