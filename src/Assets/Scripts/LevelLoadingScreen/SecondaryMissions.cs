/*
 * Holds a fixed table of secondary objectives for each level and answers lookups on it by level
 * number. A static dictionary maps each level number to a struct of objective modes and matching
 * text ids, with no time limit. The texts lookup falls back to an empty array for unknown levels,
 * while the modes lookup indexes the table directly. DoWeShowMarker decides marker visibility from
 * a single mode. DoesContain is a plain membership test over a mode array.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SecondaryMissions 
{
	/// <summary>
	/// This is a separate enum from the primary one, so its values are a different type even where
	/// the names match. NONE is its default value.
	/// </summary>
	public enum SecondaryLevelEndModes { NONE, KillAllEnemies, DestroyAllEnemyBuildings, DestroyAllEnemyVehicles,
		DestroyBuildings, DestroyVehicles, CollectAllDogTags };  
	
	/// <summary>
	/// Parallel arrays like the primary settings. The NONE entries, however, hold one mode and zero
	/// texts, so the two arrays need not have the same length.
	/// </summary>
	private struct LevelSecondarySettings
	{
		public SecondaryLevelEndModes[] secondaryLevelEndModes;
		public string[] levelSecondaryEndTexts;
		
		public LevelSecondarySettings( SecondaryLevelEndModes[] secondaryLevelEndModes, string[] levelSecondaryEndTexts )
		{
			this.secondaryLevelEndModes = secondaryLevelEndModes;
			this.levelSecondaryEndTexts = levelSecondaryEndTexts;
		}
	}
	
	/// <summary>
	/// Keys 1 to 35 each appear once, in order, and Add throws on a repeated key while the class
	/// initializes. Levels 1, 6, 8, 16, 24 and 32 use {NONE} with an empty text array.
	/// </summary>
	private static Dictionary<int, LevelSecondarySettings> secondaryLevelEndModes = new Dictionary<int, LevelSecondarySettings>
	{
		// 1) Basic training
		{ 1, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.NONE },
			new string[]{  } )},
		// 2) Desert shield 
		{ 2, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_GUARD_TOWER" } ) },
		// 3) Outpost
		{ 3, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.KillAllEnemies },
			new string[]{ "OBJECTIVE_KILL_ENEMY_INFANTRY" } )},
		// 4) Countryside race
		{ 4, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.KillAllEnemies },
			new string[]{ "OBJECTIVE_KILL_ENEMY_INFANTRY" } )},
		// 5) Prisoner exchange
		{ 5, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyAllEnemyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_ENEMY_BUILDINGS" } )},
		// 6) Defend the cities
		{ 6, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.NONE },
			new string[]{  } )},
		// 7) Missile attack
		{ 7, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.KillAllEnemies },
			new string[]{ "OBJECTIVE_KILL_ENEMY_INFANTRY" } )},
		// 8) Refinery park infection
		{ 8, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.NONE },
			new string[]{  } )},
		// 9) Ambush
		{ 9, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_GUARD_TOWER" } )},
		// 10) Retreat
		{ 10, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_FUEL_TANKS" } )},
		// 11) Site Visit
		{ 11, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_RADAR"} )},
		// 12) Jailbreak
		{ 12, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyVehicles },
			new string[]{ "OBJECTIVE_DESTROY_TANK" } )},
			
		// 13) City of enemies
		{ 13, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.CollectAllDogTags },
			new string[]{ "OBJECTIVE_COLLECT_ALL_DOG_TAGS"} )},
		// 14) We own the night
		{ 14, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.KillAllEnemies },
			new string[]{ "OBJECTIVE_KILL_ENEMY_INFANTRY" } )},
		// 15) Drug bust
		{ 15, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyAllEnemyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_ENEMY_BUILDINGS" } )},
		// 16) Standing Dead
		{ 16, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.NONE },
			new string[]{  } )},
		// 17) Touchdown
		{ 17, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.CollectAllDogTags },
			new string[]{ "OBJECTIVE_COLLECT_ALL_DOG_TAGS"} )},
		// 18) Kill the pirates
		{ 18, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyVehicles },
			new string[]{ "OBJECTIVE_DESTROY_ALL_TANKS" } )},
		// 19) The lighthouse rescue
		{ 19, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.KillAllEnemies },
			new string[]{ "OBJECTIVE_KILL_ENEMY_INFANTRY" } )},
		// 20) Return to the mainland
		{ 20, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_RADIO_TOWERS" } )},
		// 21) Dragon's Nest
		{ 21, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.CollectAllDogTags },
			new string[]{ "OBJECTIVE_COLLECT_ALL_DOG_TAGS"} )},
		// 22) Night raid
		{ 22, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyAllEnemyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_ENEMY_BUILDINGS" } )},
		// 23) The Secret Weapon?
		{ 23, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_FUEL_TANKS" } )},
		// 24) The crazy scientist
		{ 24, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.NONE },
			new string[]{  } )},
		// 25) Last man standing...
		{ 25, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyAllEnemyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_ENEMY_BUILDINGS" } )},
			
		// 26) Laying to waste
		{ 26, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyVehicles },
			new string[]{ "OBJECTIVE_DESTROY_ALL_TANKS" } )},
		// 27) Covering the convoy
		{ 27, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.CollectAllDogTags },
			new string[]{ "OBJECTIVE_COLLECT_ALL_DOG_TAGS"} )},
		// 28) Stolen base
		{ 28, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.KillAllEnemies },
			new string[]{ "OBJECTIVE_KILL_ENEMY_INFANTRY" } )},
		// 29) To the West!
		{ 29, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyVehicles },
			new string[]{ "OBJECTIVE_TANK_CARS" } )},
		// 30) The nightly raid
		{ 30, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_RADAR" } )},
		// 31) Poison in the atmosphere?
		{ 31, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.CollectAllDogTags },
			new string[]{ "OBJECTIVE_COLLECT_ALL_DOG_TAGS"} )},
		// 32) Zombies at the ice station...  
		{ 32, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.NONE },
			new string[]{  } )},
			
		// 33) Glory Road
		{ 33, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyVehicles },
			new string[]{ "OBJECTIVE_TANK_CARS" } )},
		// 34) The last escape
		{ 34, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_KILL_DRUG_LORD" } )},
		// 35) The last and the only secret
		{ 35, new LevelSecondarySettings( new SecondaryLevelEndModes[]{ SecondaryLevelEndModes.DestroyBuildings },
			new string[]{"OBJECTIVE_DESTROY_ALL_MISSILE_BATTERIES"} )}
	};
	
	/// <summary>
	/// Scans the whole array without stopping at the first match and returns true if any element
	/// equals mode. An empty array gives false. For {KillAllEnemies} and KillAllEnemies the result
	/// is true.
	/// </summary>
	static bool DoesContain(SecondaryLevelEndModes[] array, SecondaryLevelEndModes mode)
	{
		bool answer = false;
		foreach(SecondaryLevelEndModes tempMode in array)
		{
			if(tempMode == mode)
			{
				answer = true;
			}
		}
		return answer;
	}
	
	/// <summary>
	/// Known levels get the stored array itself, so writes by a caller change the table, and
	/// unknown levels get a new empty array. For a NONE level such as 6 the result is empty even
	/// though its modes array holds one element.
	/// </summary>
	public static string[] GetLevelSecondaryMissionTexts( int levelNumber )
	{
		if( secondaryLevelEndModes.ContainsKey( levelNumber ) )
		{
			return secondaryLevelEndModes[levelNumber].levelSecondaryEndTexts;
		}
		return new string[0];
	}
	
	/// <summary>
	/// Unlike the other lookups, this has no ContainsKey check: the level number must be in the
	/// table, or the dictionary indexer throws KeyNotFoundException. For level 6 the result is
	/// {NONE}, not an empty array.
	/// </summary>
	public static SecondaryLevelEndModes[] GetLevelSecondaryMissions( int levelNumber )
	{
		return secondaryLevelEndModes[levelNumber].secondaryLevelEndModes;
	}
	
	/// <summary>
	/// Only CollectAllDogTags and KillAllEnemies hide the marker. Every other mode, NONE included,
	/// shows it.
	/// </summary>
	public static bool DoWeShowMarker( SecondaryLevelEndModes secondaryEndMode )
	{
		bool doWeShowMarker = true;
		
		if( secondaryEndMode == SecondaryLevelEndModes.CollectAllDogTags || secondaryEndMode == SecondaryLevelEndModes.KillAllEnemies )
		{
			doWeShowMarker = false;
		}
		return doWeShowMarker;
	}
}
