/*
 * Holds a fixed table of primary objectives for each level and answers lookups on it by level
 * number. A static dictionary, built when the class initializes, maps each level number to a
 * settings struct. The struct holds the objective modes, matching text ids and a time limit. Every
 * public lookup checks the key first and falls back to an empty array, false or the no-limit
 * value, so unknown level numbers do not throw here. DoWeShowMarker works from a single mode and
 * needs no level number.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PrimaryMissions 
{
	/// <summary>
	/// NONE is the first member, so it is the default value of any field of this type.
	/// DoWeShowMarker treats NONE, like every mode it does not test, as showing a marker.
	/// </summary>
	public enum LevelEndModes { NONE, KillAllEnemies, DestroyAllEnemyBuildings, DestroyAllEnemyVehicles, 
		Eliminate, DestroyBuildings, DestroyVehicles, Resque, Bodyguard, Delay, DelayWithTarget, Driving,
		GoToExtractionPoint, Zombie };
		
	/// <summary>
	/// Marks a level with no time limit. IsTimeLimitMission tests strictly greater than this, so
	/// any stored value above -1, even 0 or -0.5, counts as a time limit.
	/// </summary>
	private static readonly float noTimeLimit = -1f;

	/// <summary>
	/// levelEndModes and levelEndTexts are parallel arrays, and every table entry gives each
	/// exactly one element. Reading the struct from the dictionary copies it, but the arrays inside
	/// stay shared references.
	/// </summary>
	private struct LevelPrimarySettings
	{
		public LevelEndModes[] levelEndModes;
		public string[] levelEndTexts;
		public float levelTimeLimit;
		
		public LevelPrimarySettings( LevelEndModes[] levelEndModes, string[] levelEndTexts, float levelTimeLimit )
		{
			this.levelEndModes = levelEndModes;
			this.levelEndTexts = levelEndTexts;
			this.levelTimeLimit = levelTimeLimit;
		}
	}

	/// <summary>
	/// Lookup goes only by the integer key, not by the label in the comment above each entry: the
	/// Driving entry labelled 4 sits under key 9, and the DestroyVehicles entry labelled 9 sits
	/// under key 4. Keys 1 to 35 each appear once. The initializer calls Add, so a repeated key
	/// would throw while the class initializes. Only keys 7, 15 and 23 carry a limit, 300.
	/// </summary>
	private static Dictionary<int, LevelPrimarySettings> levelEndModes = new Dictionary<int, LevelPrimarySettings>
	{
		// 1) Basic training
		{ 1, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.KillAllEnemies },
			new string[]{ "OBJECTIVE_KILL_ENEMY_INFANTRY" }, noTimeLimit ) },
		// 2) Desert shield
		{ 2, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyBuildings }, 
			new string[]{ "OBJECTIVE_DESTROY_RADIO_TOWER" }, noTimeLimit ) },
		// 3) Outpost
		{ 3, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyAllEnemyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_ENEMY_BUILDINGS" }, noTimeLimit ) },
		// 4) Countryside race
		{ 9, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Driving },
			new string[]{ "OBJECTIVE_SURVIVE" }, noTimeLimit ) },
		// 5) Prisoner exchange
		{ 5, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Resque },
			new string[]{ "OBJECTIVE_RESCUE_PRISONERS" }, noTimeLimit ) },

		// 6) Defend the cities
		{ 6, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Delay },
			new string[]{ "OBJECTIVE_SURVIVE" }, noTimeLimit ) },
		// 7) Missile attack
		{ 7, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_NUCLEAR_MISSILES" }, 300f ) },
		// 8) Refinery park infection
		{ 8, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Zombie }, 
			new string[]{ "OBJECTIVE_ZOMBIE_1" }, noTimeLimit ) },
		// 9) Ambush
		{ 4, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyVehicles },
			new string[]{ "OBJECTIVE_DESTROY_ALL_TECHNICALS" }, noTimeLimit ) },
		// 10) Retreat
		{ 10, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Bodyguard },
			new string[]{ "OBJECTIVE_PROTECT_JOURNALISTS" }, noTimeLimit ) },
		// 11) Site Visit
		{ 11, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_FUEL_TANKS" }, noTimeLimit ) },
		// 12) Jailbreak
		{ 12, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Driving },
			new string[]{ "OBJECTIVE_SURVIVE" }, noTimeLimit ) },
			
		// 13) City of enemies
		{ 13, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DelayWithTarget },
			new string[]{ "OBJECTIVE_PROTECT_HELICOPTER" }, noTimeLimit ) },
		// 14) We own the night
		{ 14, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.GoToExtractionPoint },
			new string[]{ "OBJECTIVE_ESCAPE" }, noTimeLimit ) },
		// 15) Drug bust
		{ 15, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Eliminate },
			new string[]{ "OBJECTIVE_KILL_DRUG_LORD" }, 300f ) },
		// 16) Standing Dead
		{ 16, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Zombie }, 
			new string[]{ "OBJECTIVE_ZOMBIE_2" }, noTimeLimit ) },
		// 17) Touchdown
		{ 17, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_MISSILE_BATTERIES" }, noTimeLimit ) },
		// 18) Kill the pirates
		{ 18, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Eliminate },
			new string[]{ "OBJECTIVE_ELIMINATE_TARGET_ENEMIES" }, noTimeLimit ) },
		// 19) The lighthouse rescue
		{ 19, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Resque },
			new string[]{ "OBJECTIVE_RESCUE_PRISONERS" }, noTimeLimit ) },
		// 20) Return to the main land
		{ 20, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.GoToExtractionPoint },
			new string[]{ "OBJECTIVE_ESCAPE" }, noTimeLimit ) },
		// 21) Dragon's Nest
		{ 21, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Delay },
			new string[]{ "OBJECTIVE_SURVIVE" }, noTimeLimit ) },
		// 22) Night raid
		{ 22, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyAllEnemyVehicles },
			new string[]{ "OBJECTIVE_DESTROY_ALL_ENEMY_VEHICLES" }, noTimeLimit ) },
		// 23) The Secret Weapon?
		{ 23, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyVehicles },
			new string[]{ "OBJECTIVE_DESTROY_ALL_MIGS" }, 300f ) },
		// 24) The crazy scientist
		{ 24, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Zombie }, 
			new string[]{ "OBJECTIVE_ZOMBIE_3" }, noTimeLimit ) },
		// 25) Last man standing...
		{ 25, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_BARRACKS" }, noTimeLimit ) },
			
		// 26) Laying to waste
		{ 26, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyAllEnemyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_ENEMY_BUILDINGS" }, noTimeLimit ) },
		// 27) Covering the convoy
		{ 27, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Delay },
			new string[]{ "OBJECTIVE_SURVIVE" }, noTimeLimit ) },
		// 28) Stolen base
		{ 28, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.GoToExtractionPoint },
			new string[]{ "OBJECTIVE_ESCAPE" }, noTimeLimit ) },
		// 29) To the West!
		{ 29, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Driving },
			new string[]{ "OBJECTIVE_SURVIVE" }, noTimeLimit ) },
		// 30) The nightly raid
		{ 30, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_DESTROY_ALL_MISSILE_BATTERIES" }, noTimeLimit ) },
		// 31) Poison in the atmosphere?
		{ 31, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.DestroyBuildings },
			new string[]{ "OBJECTIVE_CHEMICAL_TANKS" }, noTimeLimit ) },
		// 32) Zombies at the ice station...  
		{ 32, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Zombie }, 
			new string[]{ "OBJECTIVE_ZOMBIE_4" }, noTimeLimit ) },
			
		// 33) Glory Road
		{ 33, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Driving },
			new string[]{ "OBJECTIVE_SURVIVE" }, noTimeLimit ) },
		// 34) The last escape
		{ 34, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Driving },
			new string[]{ "OBJECTIVE_SURVIVE" }, noTimeLimit ) },
		// 35) The last and the only secret
		{ 35, new LevelPrimarySettings( new LevelEndModes[]{ LevelEndModes.Driving },
			new string[]{ "OBJECTIVE_SURVIVE" }, noTimeLimit ) }
	};
	
	/// <summary>
	/// For known levels this returns the stored array itself, not a copy, so a caller that writes
	/// into it changes the table for every later call.
	/// </summary>
	public static LevelEndModes[] GetLevelPrimaryMissions( int levelNumber )
	{
		if( levelEndModes.ContainsKey( levelNumber ) )
		{
			return levelEndModes[levelNumber].levelEndModes;
		}
		
		// Unknown levels get a new zero-length array, so callers can loop over the result without
		// a null check.
		LevelEndModes[] tempMissions = new LevelEndModes[0];
		
		return tempMissions;
	}
	
	/// <summary>
	/// This is the same lookup as GetLevelPrimaryMissions, but for text ids, and index i here pairs
	/// with index i there. It also returns the stored array by reference.
	/// </summary>
	public static string[] GetLevelPrimaryMissionTexts( int levelNumber )
	{
		if( levelEndModes.ContainsKey( levelNumber ) )
		{
			return levelEndModes[levelNumber].levelEndTexts;
		}
		string[] tempMissions = new string[0];
		return tempMissions;
	}	
	
	/// <summary>
	/// Scans the level's modes and returns true at the first element equal to levelEndMode. Level 9
	/// holds {Driving}, so asking for Driving gives true and any other mode gives false. An unknown
	/// level gives false without scanning.
	/// </summary>
	public static bool IsLevelEndMode( int levelNumber, LevelEndModes levelEndMode )
	{
		if( levelEndModes.ContainsKey( levelNumber ) )
		{
			for( int i=0; i < levelEndModes[levelNumber].levelEndModes.Length; i++ )
			{
				if( levelEndModes[levelNumber].levelEndModes[i] == levelEndMode )
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Level 7 stores 300, and 300 &gt; -1, so it returns true. Level 1 stores -1, and -1 &gt; -1
	/// is false. Unknown levels give false.
	/// </summary>
	public static bool IsTimeLimitMission( int levelNumber )
	{
		if( levelEndModes.ContainsKey( levelNumber ) )
		{
			if( levelEndModes[levelNumber].levelTimeLimit > noTimeLimit )
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the raw stored value, so callers get -1 both for levels without a limit and for
	/// unknown level numbers, and must treat it as a sentinel rather than a duration.
	/// </summary>
	public static float GetLevelTimeLimit( int levelNumber )
	{
		if( levelEndModes.ContainsKey( levelNumber ) )
		{
			return levelEndModes[levelNumber].levelTimeLimit;
		}
		
		return noTimeLimit;
	}

	/// <summary>
	/// Visibility depends on the mode alone. The four modes tested below hide the marker, and every
	/// other mode, NONE included, shows it.
	/// </summary>
	public static bool DoWeShowMarker( LevelEndModes levelEndMode )
	{
		bool doWeShowMarker = true;
		
		if( levelEndMode == LevelEndModes.Delay || levelEndMode == LevelEndModes.DelayWithTarget ||
			levelEndMode == LevelEndModes.Driving || levelEndMode == LevelEndModes.KillAllEnemies )
		{
			doWeShowMarker = false;
		}
		return doWeShowMarker;
	}
}
