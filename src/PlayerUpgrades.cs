/*
 * Keeps per-category upgrade levels and per-level bonus values in static tables, turns them into
 * gameplay bonuses, and loads equipment prices. LoadUpgrades fills the value table from
 * UpgradeValues. Levels are set through SetLevel, SetAllUpgradeLevels or IncreaseLevel, and
 * UpdateValues then copies the value for each current level into GameSettings.
 * ParseSeverEquipmentPrice reads a price string from its argument, from PlayerPrefs or from a
 * built-in default, fills equipprice and pushes each price to the matching ShopInventory item. The
 * loops over categories start at 1, so the None row is never set by them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerUpgrades
{
	public class PlayerUpgradesSeverData
	{
		public string[] Armor1price = new string[2];

		public Dictionary<ItemBase.ItemName, string[]> equipprice = new Dictionary<ItemBase.ItemName, string[]>();
	}

	public enum Type
	{
		None,
		Barrel,
		Armor,
		Scope,
		Magazine,
		Muzzle,
		Boots,
		Rank,
		COUNT
	}

	public const int VALUE_COUNT = 5;

	/// <summary>
	/// Bonus value per Type row and level column: column n holds the value for level n+1, which
	/// UpdateValue reads back.
	/// </summary>
	private static float[,] values = new float[8, 5];

	/// <summary>
	/// Current level per Type row; the second dimension has a single column, so every access uses
	/// column 0.
	/// </summary>
	private static int[,] level = new int[8, 1];

	/// <summary>
	/// Filled by ParseSeverEquipmentPrice: each item name maps to its split price entry, whose
	/// first and second numbers are handed to ShopItem.SetPrice.
	/// </summary>
	public static Dictionary<ItemBase.ItemName, string[]> equipprice = new Dictionary<ItemBase.ItemName, string[]>();

	public static Dictionary<Type, PlayerUpgradesSeverData> PlayerUpgradesPrice = new Dictionary<Type, PlayerUpgradesSeverData>();

	public static int GetLevel(Type type)
	{
		return level[(int)type, 0];
	}

	public static void SetLevel(Type type, int value)
	{
		level[(int)type, 0] = value;
	}

	/// <summary>
	/// Clamps index into 0..4 before reading, so -3 reads column 0 and 9 reads column 4; type
	/// itself is not checked.
	/// </summary>
	public static float GetValue(Type type, int index)
	{
		index = ((index >= 0) ? index : 0);
		index = ((index >= 5) ? 4 : index);
		return values[(int)type, index];
	}

	private static void SetValue(Type type, int index, float value)
	{
		index = ((index >= 0) ? index : 0);
		index = ((index >= 5) ? 4 : index);
		values[(int)type, index] = value;
	}

	/// <summary>
	/// Gives every category from Barrel to Rank a level from 0 to 8, because Random.Range with int
	/// bounds excludes the upper bound.
	/// </summary>
	private static void RandomizeLevels()
	{
		for (int i = 1; i < 8; i++)
		{
			SetLevel((Type)i, UnityEngine.Random.Range(0, 9));
		}
	}

	private static void LoadLevels()
	{
	}

	/// <summary>
	/// Column i of each row comes from the item at that category's base id plus i. These bases
	/// match the ones in GetItemBase, so a level's value and its shop item line up.
	/// </summary>
	private static void ReadUpgradeValues()
	{
		for (int i = 0; i < 5; i++)
		{
			SetValue(Type.Armor, i, UpgradeValues.GetUpgradeValue((ItemBase.ItemName)(54 + i)));
			SetValue(Type.Barrel, i, UpgradeValues.GetUpgradeValue((ItemBase.ItemName)(49 + i)));
			SetValue(Type.Boots, i, UpgradeValues.GetUpgradeValue((ItemBase.ItemName)(74 + i)));
			SetValue(Type.Magazine, i, UpgradeValues.GetUpgradeValue((ItemBase.ItemName)(64 + i)));
			SetValue(Type.Muzzle, i, UpgradeValues.GetUpgradeValue((ItemBase.ItemName)(69 + i)));
			SetValue(Type.Rank, i, UpgradeValues.GetUpgradeValue((ItemBase.ItemName)(79 + i)));
			SetValue(Type.Scope, i, UpgradeValues.GetUpgradeValue((ItemBase.ItemName)(59 + i)));
		}
	}

	public static void IncreaseLevel(Type type)
	{
		SetLevel(type, level[(int)type, 0] + 1);
	}

	/// <summary>
	/// Adds 5 minus the current level, which always leaves the level at exactly 5, whatever it was
	/// before.
	/// </summary>
	public static void IncreaseLevelTop(Type type)
	{
		SetLevel(type, level[(int)type, 0] + 5 - level[(int)type, 0]);
	}

	/// <summary>
	/// The value table starts as all zeros, so every bonus reads 0 until this has run.
	/// </summary>
	public static void LoadUpgrades()
	{
		ReadUpgradeValues();
		LoadLevels();
	}

	/// <summary>
	/// Maps a category and a zero-based level index to an item id with the same bases as
	/// ReadUpgradeValues, e.g. Scope with index 2 gives item 61. The index is not range-checked,
	/// and None or COUNT fall through to the default item.
	/// </summary>
	public static ItemBase.ItemName GetItemBase(Type type, int index)
	{
		switch (type)
		{
		case Type.Armor:
			return (ItemBase.ItemName)(54 + index);
		case Type.Barrel:
			return (ItemBase.ItemName)(49 + index);
		case Type.Boots:
			return (ItemBase.ItemName)(74 + index);
		case Type.Magazine:
			return (ItemBase.ItemName)(64 + index);
		case Type.Muzzle:
			return (ItemBase.ItemName)(69 + index);
		case Type.Rank:
			return (ItemBase.ItemName)(79 + index);
		case Type.Scope:
			return (ItemBase.ItemName)(59 + index);
		default:
			return ItemBase.ItemName.AirborneSoldier;
		}
	}

	/// <summary>
	/// Level L reads column L-1, so level 3 reads column 2. Level 0 or below yields 0, and levels
	/// above 5 read column 4 through GetValue's clamp.
	/// </summary>
	private static float UpdateValue(Type type)
	{
		int levelIndex = GetLevel(type) - 1;
		if (levelIndex < 0)
		{
			levelIndex = 0;
			return 0f;
		}
		return GetValue(type, levelIndex);
	}

	/// <summary>
	/// Only six categories feed GameSettings; Rank levels and values are kept but are not copied
	/// here.
	/// </summary>
	public static void UpdateValues()
	{
		GameSettings.upgradeAddedHitPoints = UpdateValue(Type.Armor);
		GameSettings.upgradeAddedRateOfFire = UpdateValue(Type.Magazine);
		GameSettings.upgradeAddedAccuracy = UpdateValue(Type.Scope);
		GameSettings.upgradeAddedShootingHitDamage = UpdateValue(Type.Barrel);
		GameSettings.upgradeAddedShootingRange = UpdateValue(Type.Muzzle);
		GameSettings.upgradeAddedSpeed = UpdateValue(Type.Boots);
	}

	/// <summary>
	/// levels[0] goes to Barrel and levels[6] to Rank, following Type order. A shorter array zeroes
	/// the remaining categories and extra entries are ignored, e.g. {2,1} sets Barrel to 2, Armor
	/// to 1 and the rest to 0. Bonuses are refreshed at the end.
	/// </summary>
	public static void SetAllUpgradeLevels(int[] levels)
	{
		int count = levels.Length;
		for (int i = 1; i < 8; i++)
		{
			if (i - 1 < count)
			{
				SetLevel((Type)i, levels[i - 1]);
			}
			else
			{
				SetLevel((Type)i, 0);
			}
		}
		UpdateValues();
	}

	/// <summary>
	/// Does not call UpdateValues, so GameSettings keeps the previous bonuses until something calls
	/// it.
	/// </summary>
	public static void ResetAllUpgradeLevels()
	{
		for (int i = 1; i < 8; i++)
		{
			SetLevel((Type)i, 0);
		}
	}

	/// <summary>
	/// Returns seven levels in Type order from Barrel to Rank, the same layout that
	/// SetAllUpgradeLevels accepts.
	/// </summary>
	public static int[] GetAllUpgradeLevels()
	{
		int[] array = new int[7];
		for (int i = 1; i < 8; i++)
		{
			array[i - 1] = GetLevel((Type)i);
		}
		return array;
	}

	public static void PrintValues()
	{
		for (int i = 0; i < 5; i++)
		{
			Debug.Log("Armor level " + (i + 1).ToString() + " value " + GetValue(Type.Armor, i));
			Debug.Log("Barrel level " + (i + 1).ToString() + " value " + GetValue(Type.Barrel, i));
			Debug.Log("Boots level " + (i + 1).ToString() + " value " + GetValue(Type.Boots, i));
			Debug.Log("Magazine level " + (i + 1).ToString() + " value " + GetValue(Type.Magazine, i));
			Debug.Log("Muzzle level " + (i + 1).ToString() + " value " + GetValue(Type.Muzzle, i));
			Debug.Log("Rank level " + (i + 1).ToString() + " value " + GetValue(Type.Rank, i));
			Debug.Log("Scope level " + (i + 1).ToString() + " value " + GetValue(Type.Scope, i));
		}
	}

	public static int getMaxCount()
	{
		int count = 0;
		for (int i = 0; i < 7; i++)
		{
			if (GetLevel((Type)(1 + i)) == 5)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The price string has seven '#'-separated sections, each holding up to five '|'-separated
	/// 'first:second' entries; these become the two ints passed to ShopItem.SetPrice, e.g. "3000:0"
	/// gives 3000 and 0.
	/// </summary>
	public static void ParseSeverEquipmentPrice(string price)
	{
		string defaultPrice = "3000:0|5000:0|7000:0|12000:0|0:100#2000:0|3000:0|5000:0|10000:0|0:100#2000:0|3000:0|5000:0|10000:0|0:100#2000:0|3000:0|5000:0|10000:0|0:100#1000:0|3000:0|5000:0|10000:0|0:40#1000:0|3000:0|5000:0|10000:0|0:40#2000:0|3000:0|5000:0|10000:0|0:100";
		string[] typePrices = new string[7];
		string[] levelPrices = new string[5];
		string[] cpAndMedals = new string[2];
		// Null or empty input falls back to the string last saved in PlayerPrefs, or to the
		// default if nothing is saved. Input under 200 characters is replaced by the default
		// without being saved, and only longer input is stored for later calls.
		if (price == null || price == string.Empty)
		{
			string savedPrice = string.Empty;
			savedPrice = PlayerPrefs.GetString("GetAllEquipmentPrice");
			if (savedPrice == string.Empty)
			{
				price = defaultPrice;
			}
			else
			{
				price = PlayerPrefs.GetString("GetAllEquipmentPrice");
			}
		}
		else if (price.Length < 200)
		{
			price = defaultPrice;
		}
		else
		{
			PlayerPrefs.SetString("GetAllEquipmentPrice", price);
		}
		typePrices = price.Split('#');
		// Cleared first so that repeated calls can Add the same keys without Dictionary throwing
		// on duplicates.
		equipprice.Clear();
		for (int typeIndex = 0; typeIndex < typePrices.Length; typeIndex++)
		{
			levelPrices = typePrices[typeIndex].Split('|');
			for (int levelIndex = 0; levelIndex < levelPrices.Length; levelIndex++)
			{
				cpAndMedals = levelPrices[levelIndex].Split(':');
				// Section order is Armor, Barrel, Magazine, Muzzle, Boots, Rank, Scope, which
				// differs from the Type enum order; sections past the seventh and entries past the
				// fifth match no case and are skipped.
				switch (typeIndex)
				{
				case 0:
					switch (levelIndex)
					{
					case 0:
						equipprice.Add(ItemBase.ItemName.Armor1, cpAndMedals);
						break;
					case 1:
						equipprice.Add(ItemBase.ItemName.Armor2, cpAndMedals);
						break;
					case 2:
						equipprice.Add(ItemBase.ItemName.Armor3, cpAndMedals);
						break;
					case 3:
						equipprice.Add(ItemBase.ItemName.Armor4, cpAndMedals);
						break;
					case 4:
						equipprice.Add(ItemBase.ItemName.Armor5, cpAndMedals);
						break;
					}
					break;
				case 1:
					switch (levelIndex)
					{
					case 0:
						equipprice.Add(ItemBase.ItemName.Barrel1, cpAndMedals);
						break;
					case 1:
						equipprice.Add(ItemBase.ItemName.Barrel2, cpAndMedals);
						break;
					case 2:
						equipprice.Add(ItemBase.ItemName.Barrel3, cpAndMedals);
						break;
					case 3:
						equipprice.Add(ItemBase.ItemName.Barrel4, cpAndMedals);
						break;
					case 4:
						equipprice.Add(ItemBase.ItemName.Barrel5, cpAndMedals);
						break;
					}
					break;
				case 2:
					switch (levelIndex)
					{
					case 0:
						equipprice.Add(ItemBase.ItemName.Magazine1, cpAndMedals);
						break;
					case 1:
						equipprice.Add(ItemBase.ItemName.Magazine2, cpAndMedals);
						break;
					case 2:
						equipprice.Add(ItemBase.ItemName.Magazine3, cpAndMedals);
						break;
					case 3:
						equipprice.Add(ItemBase.ItemName.Magazine4, cpAndMedals);
						break;
					case 4:
						equipprice.Add(ItemBase.ItemName.Magazine5, cpAndMedals);
						break;
					}
					break;
				case 3:
					switch (levelIndex)
					{
					case 0:
						equipprice.Add(ItemBase.ItemName.Muzzle1, cpAndMedals);
						break;
					case 1:
						equipprice.Add(ItemBase.ItemName.Muzzle2, cpAndMedals);
						break;
					case 2:
						equipprice.Add(ItemBase.ItemName.Muzzle3, cpAndMedals);
						break;
					case 3:
						equipprice.Add(ItemBase.ItemName.Muzzle4, cpAndMedals);
						break;
					case 4:
						equipprice.Add(ItemBase.ItemName.Muzzle5, cpAndMedals);
						break;
					}
					break;
				case 4:
					switch (levelIndex)
					{
					case 0:
						equipprice.Add(ItemBase.ItemName.Boots1, cpAndMedals);
						break;
					case 1:
						equipprice.Add(ItemBase.ItemName.Boots2, cpAndMedals);
						break;
					case 2:
						equipprice.Add(ItemBase.ItemName.Boots3, cpAndMedals);
						break;
					case 3:
						equipprice.Add(ItemBase.ItemName.Boots4, cpAndMedals);
						break;
					case 4:
						equipprice.Add(ItemBase.ItemName.Boots5, cpAndMedals);
						break;
					}
					break;
				case 5:
					switch (levelIndex)
					{
					case 0:
						equipprice.Add(ItemBase.ItemName.Rank1, cpAndMedals);
						break;
					case 1:
						equipprice.Add(ItemBase.ItemName.Rank2, cpAndMedals);
						break;
					case 2:
						equipprice.Add(ItemBase.ItemName.Rank3, cpAndMedals);
						break;
					case 3:
						equipprice.Add(ItemBase.ItemName.Rank4, cpAndMedals);
						break;
					case 4:
						equipprice.Add(ItemBase.ItemName.Rank5, cpAndMedals);
						break;
					}
					break;
				case 6:
					switch (levelIndex)
					{
					case 0:
						equipprice.Add(ItemBase.ItemName.Scope1, cpAndMedals);
						break;
					case 1:
						equipprice.Add(ItemBase.ItemName.Scope2, cpAndMedals);
						break;
					case 2:
						equipprice.Add(ItemBase.ItemName.Scope3, cpAndMedals);
						break;
					case 3:
						equipprice.Add(ItemBase.ItemName.Scope4, cpAndMedals);
						break;
					case 4:
						equipprice.Add(ItemBase.ItemName.Scope5, cpAndMedals);
						break;
					}
					break;
				}
			}
		}
		List<ShopItem> aLLlist = ShopInventory.GetALLlist();
		foreach (ItemBase.ItemName key in equipprice.Keys)
		{
			ShopItem item = ShopInventory.GetItem(key);
			// int.Parse throws on a non-numeric entry, and an entry without ':' has only one
			// element, so index 1 throws; either case stops the loop with prices only partly
			// applied.
			item.SetPrice(int.Parse(equipprice[key][0]), int.Parse(equipprice[key][1]));
		}
	}
}
