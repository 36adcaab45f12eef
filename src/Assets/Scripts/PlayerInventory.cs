/*
 * Keeps the player's item counts in two static tables built once by the static constructor. The
 * main table holds every item keyed by name; the second table counts special-weapon uses during
 * one mission. Callers read and change counts through the amount methods. The Save/Load pairs turn
 * each category into a bool array of "owned or not" and back. DecreaseAmountByOne feeds the use
 * counters, StatisticsItemUse reports them, and ResetMissionItemsToDefault clears them, so a
 * report covers only the uses since the last mission reset.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PlayerInventory
{
	/// <summary>
	/// Main inventory keyed by item name. Every lookup method uses the indexer, so each name asked
	/// for must be present here or the call throws KeyNotFoundException.
	/// </summary>
	private static Dictionary<ItemBase.ItemName, ItemBase> dict;

	/// <summary>
	/// Per-mission use counters for the six special-weapon items, permanent and _Temp. Each entry's
	/// amount is used as a tally of uses rather than as stock.
	/// </summary>
	private static Dictionary<ItemBase.ItemName, ItemBase> dictItemUse;

	/// <summary>
	/// Fills both tables in one pass, so they exist before any static member runs. Each item gets
	/// its category, a flag and a limit argument (999 for the weapon kinds, 1 for the rest). Only
	/// Uniform01 and GrenadierSoldierUnlock pass 1 as the last argument; all the others pass 0.
	/// </summary>
	static PlayerInventory()
	{
		Dictionary<ItemBase.ItemName, ItemBase> dictionary = new Dictionary<ItemBase.ItemName, ItemBase>();
		dictionary.Add(ItemBase.ItemName.AirStrike, new ItemBase(ItemBase.ItemName.AirStrike, ItemBase.ItemCategory.SpecialWeapon, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.Bazooka, new ItemBase(ItemBase.ItemName.Bazooka, ItemBase.ItemCategory.SpecialWeapon, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.Grenade, new ItemBase(ItemBase.ItemName.Grenade, ItemBase.ItemCategory.SpecialWeapon, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.Intelpack, new ItemBase(ItemBase.ItemName.Intelpack, ItemBase.ItemCategory.MissionItem, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.DeltaForceSoldier, new ItemBase(ItemBase.ItemName.DeltaForceSoldier, ItemBase.ItemCategory.Specialist, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.GrenadierSoldier, new ItemBase(ItemBase.ItemName.GrenadierSoldier, ItemBase.ItemCategory.Specialist, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.MedicSoldier, new ItemBase(ItemBase.ItemName.MedicSoldier, ItemBase.ItemCategory.Specialist, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.AirborneSoldier, new ItemBase(ItemBase.ItemName.AirborneSoldier, ItemBase.ItemCategory.Specialist, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.MachineGunnerSoldier, new ItemBase(ItemBase.ItemName.MachineGunnerSoldier, ItemBase.ItemCategory.Specialist, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.FlamerSoldier, new ItemBase(ItemBase.ItemName.FlamerSoldier, ItemBase.ItemCategory.Specialist, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.GatlingGunnerSoldier, new ItemBase(ItemBase.ItemName.GatlingGunnerSoldier, ItemBase.ItemCategory.Specialist, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.CPx2, new ItemBase(ItemBase.ItemName.CPx2, ItemBase.ItemCategory.PermanentBoosts, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.XPx2, new ItemBase(ItemBase.ItemName.XPx2, ItemBase.ItemCategory.PermanentBoosts, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Vip, new ItemBase(ItemBase.ItemName.Vip, ItemBase.ItemCategory.PermanentBoosts, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.UnlockSpecialists, new ItemBase(ItemBase.ItemName.UnlockSpecialists, ItemBase.ItemCategory.PermanentBoosts, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.ZombieUnlock, new ItemBase(ItemBase.ItemName.ZombieUnlock, ItemBase.ItemCategory.PermanentBoosts, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.SpecialPresent, new ItemBase(ItemBase.ItemName.SpecialPresent, ItemBase.ItemCategory.PermanentBoosts, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform01, new ItemBase(ItemBase.ItemName.Uniform01, ItemBase.ItemCategory.Uniforms, false, 1, 1));
		dictionary.Add(ItemBase.ItemName.Uniform02, new ItemBase(ItemBase.ItemName.Uniform02, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform03, new ItemBase(ItemBase.ItemName.Uniform03, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform04, new ItemBase(ItemBase.ItemName.Uniform04, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform05, new ItemBase(ItemBase.ItemName.Uniform05, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform06, new ItemBase(ItemBase.ItemName.Uniform06, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform07, new ItemBase(ItemBase.ItemName.Uniform07, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform08, new ItemBase(ItemBase.ItemName.Uniform08, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform09, new ItemBase(ItemBase.ItemName.Uniform09, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform10, new ItemBase(ItemBase.ItemName.Uniform10, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform11, new ItemBase(ItemBase.ItemName.Uniform11, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform12, new ItemBase(ItemBase.ItemName.Uniform12, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform13, new ItemBase(ItemBase.ItemName.Uniform13, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform14, new ItemBase(ItemBase.ItemName.Uniform14, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform15, new ItemBase(ItemBase.ItemName.Uniform15, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform16, new ItemBase(ItemBase.ItemName.Uniform16, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform17, new ItemBase(ItemBase.ItemName.Uniform17, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform18, new ItemBase(ItemBase.ItemName.Uniform18, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform19, new ItemBase(ItemBase.ItemName.Uniform19, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform20, new ItemBase(ItemBase.ItemName.Uniform20, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform21, new ItemBase(ItemBase.ItemName.Uniform21, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform22, new ItemBase(ItemBase.ItemName.Uniform22, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform23, new ItemBase(ItemBase.ItemName.Uniform23, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform24, new ItemBase(ItemBase.ItemName.Uniform24, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform25, new ItemBase(ItemBase.ItemName.Uniform25, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform26, new ItemBase(ItemBase.ItemName.Uniform26, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform27, new ItemBase(ItemBase.ItemName.Uniform27, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform28, new ItemBase(ItemBase.ItemName.Uniform28, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform29, new ItemBase(ItemBase.ItemName.Uniform29, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.Uniform30, new ItemBase(ItemBase.ItemName.Uniform30, ItemBase.ItemCategory.Uniforms, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.ZombieLevel1, new ItemBase(ItemBase.ItemName.ZombieLevel1, ItemBase.ItemCategory.ZombieLevel, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.ZombieLevel2, new ItemBase(ItemBase.ItemName.ZombieLevel2, ItemBase.ItemCategory.ZombieLevel, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.ZombieLevel3, new ItemBase(ItemBase.ItemName.ZombieLevel4, ItemBase.ItemCategory.ZombieLevel, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.ZombieLevel4, new ItemBase(ItemBase.ItemName.ZombieLevel3, ItemBase.ItemCategory.ZombieLevel, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.DeltaForceSoldierUnlock, new ItemBase(ItemBase.ItemName.DeltaForceSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.GrenadierSoldierUnlock, new ItemBase(ItemBase.ItemName.GrenadierSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1));
		dictionary.Add(ItemBase.ItemName.MedicSoldierUnlock, new ItemBase(ItemBase.ItemName.MedicSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.AirborneSoldierUnlock, new ItemBase(ItemBase.ItemName.AirborneSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.MachineGunnerSoldierUnlock, new ItemBase(ItemBase.ItemName.MachineGunnerSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.FlamerSoldierUnlock, new ItemBase(ItemBase.ItemName.FlamerSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.GatlingGunnerSoldierUnlock, new ItemBase(ItemBase.ItemName.GatlingGunnerSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.AirStrike_Temp, new ItemBase(ItemBase.ItemName.AirStrike_Temp, ItemBase.ItemCategory.SpecialWeapon_Temp, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.Bazooka_Temp, new ItemBase(ItemBase.ItemName.Bazooka_Temp, ItemBase.ItemCategory.SpecialWeapon_Temp, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.Grenade_Temp, new ItemBase(ItemBase.ItemName.Grenade_Temp, ItemBase.ItemCategory.SpecialWeapon_Temp, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.NewYearPack, new ItemBase(ItemBase.ItemName.NewYearPack, ItemBase.ItemCategory.NewYearPack, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.AllToTop, new ItemBase(ItemBase.ItemName.AllToTop, ItemBase.ItemCategory.AllToTop, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.FuliPack, new ItemBase(ItemBase.ItemName.FuliPack, ItemBase.ItemCategory.FuliPack, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.WeaponsBazooka, new ItemBase(ItemBase.ItemName.WeaponsBazooka, ItemBase.ItemCategory.Weapon, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.WeaponsFlame, new ItemBase(ItemBase.ItemName.WeaponsFlame, ItemBase.ItemCategory.Weapon, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.WeaponsGatling, new ItemBase(ItemBase.ItemName.WeaponsGatling, ItemBase.ItemCategory.Weapon, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.WeaponsMachine, new ItemBase(ItemBase.ItemName.WeaponsMachine, ItemBase.ItemCategory.Weapon, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.WeaponsShotgun, new ItemBase(ItemBase.ItemName.WeaponsShotgun, ItemBase.ItemCategory.Weapon, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.WeaponsRocket, new ItemBase(ItemBase.ItemName.WeaponsRocket, ItemBase.ItemCategory.Weapon, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.UnlockBonusLevel, new ItemBase(ItemBase.ItemName.UnlockBonusLevel, ItemBase.ItemCategory.BonusLevel, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.WeaponGift, new ItemBase(ItemBase.ItemName.WeaponGift, ItemBase.ItemCategory.Weapon, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.WeaponRocketGift, new ItemBase(ItemBase.ItemName.WeaponRocketGift, ItemBase.ItemCategory.Weapon, false, 1, 0));
		dictionary.Add(ItemBase.ItemName.SpecialistGift, new ItemBase(ItemBase.ItemName.SpecialistGift, ItemBase.ItemCategory.PermanentBoosts, false, 1, 0));
		PlayerInventory.dict = dictionary;
		// A fresh dictionary is built for the use counters, so they hold entries separate from the
		// main inventory even though both start from the same constructor values.
		dictionary = new Dictionary<ItemBase.ItemName, ItemBase>();
		dictionary.Add(ItemBase.ItemName.AirStrike, new ItemBase(ItemBase.ItemName.AirStrike, ItemBase.ItemCategory.SpecialWeapon, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.Bazooka, new ItemBase(ItemBase.ItemName.Bazooka, ItemBase.ItemCategory.SpecialWeapon, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.Grenade, new ItemBase(ItemBase.ItemName.Grenade, ItemBase.ItemCategory.SpecialWeapon, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.AirStrike_Temp, new ItemBase(ItemBase.ItemName.AirStrike_Temp, ItemBase.ItemCategory.SpecialWeapon_Temp, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.Bazooka_Temp, new ItemBase(ItemBase.ItemName.Bazooka_Temp, ItemBase.ItemCategory.SpecialWeapon_Temp, true, 999, 0));
		dictionary.Add(ItemBase.ItemName.Grenade_Temp, new ItemBase(ItemBase.ItemName.Grenade_Temp, ItemBase.ItemCategory.SpecialWeapon_Temp, true, 999, 0));
		PlayerInventory.dictItemUse = dictionary;
	}

	/// <summary>
	/// Replaces any entry with the same name rather than throwing on a duplicate key. The
	/// remove-then-add can change the table's enumeration order, and the positional Save/Load
	/// methods below depend on that order.
	/// </summary>
	public static void AddItem(ItemBase.ItemName itemName, ItemBase addItem)
	{
		if (PlayerInventory.dict.ContainsKey(itemName))
		{
			PlayerInventory.dict.Remove(itemName);
		}
		PlayerInventory.dict.Add(itemName, addItem);
	}

	/// <summary>
	/// After this, every name-based lookup throws KeyNotFoundException until entries are added back
	/// with AddItem.
	/// </summary>
	public static void ClearList()
	{
		PlayerInventory.dict.Clear();
	}

	/// <summary>
	/// The constructor fills the table, so this returns false only after ClearList, or after
	/// removals that leave nothing.
	/// </summary>
	public static bool HasItems()
	{
		return PlayerInventory.dict.Count > 0;
	}

	/// <summary>
	/// Throws KeyNotFoundException for a name missing from the table, for example after ClearList.
	/// </summary>
	public static bool DoesPlayerHave(ItemBase.ItemName itemName)
	{
		return PlayerInventory.dict[itemName].IsAmountMoreThanZero();
	}

	/// <summary>
	/// For Grenade, Bazooka and AirStrike, a positive count of either the permanent item or its
	/// _Temp counterpart counts as having it. Both lookups always run, so both keys must exist.
	/// Every other name checks only itself.
	/// </summary>
	public static bool DoesPlayerHaveItem(ItemBase.ItemName itemName)
	{
		if (itemName == ItemBase.ItemName.Grenade)
		{
			bool hasItem = PlayerInventory.DoesPlayerHave(itemName);
			bool hasTemp = PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Grenade_Temp);
			return hasItem || hasTemp;
		}
		if (itemName == ItemBase.ItemName.Bazooka)
		{
			bool hasItem = PlayerInventory.DoesPlayerHave(itemName);
			bool hasTemp = PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Bazooka_Temp);
			return hasItem || hasTemp;
		}
		if (itemName == ItemBase.ItemName.AirStrike)
		{
			bool hasItem = PlayerInventory.DoesPlayerHave(itemName);
			bool hasTemp = PlayerInventory.DoesPlayerHave(ItemBase.ItemName.AirStrike_Temp);
			return hasItem || hasTemp;
		}
		return PlayerInventory.DoesPlayerHave(itemName);
	}

	/// <summary>
	/// Returns 0 for the three permanent special weapons while the boot camp scene is loaded,
	/// whatever their stored count is. The _Temp variants and all other items still return their
	/// stored amount there.
	/// </summary>
	public static int GetAmount(ItemBase.ItemName itemName)
	{
		string loadedLevelName = Application.loadedLevelName;
		// Application.loadedLevelName is the name of the scene currently loaded in Unity.
		if (loadedLevelName == GameSettings.bootCampSceneName && (itemName == ItemBase.ItemName.Grenade || itemName == ItemBase.ItemName.Bazooka || itemName == ItemBase.ItemName.AirStrike))
		{
			return 0;
		}
		return PlayerInventory.dict[itemName].GetAmount();
	}

	/// <summary>
	/// Passes the delta straight to the item, so a negative amount subtracts. RemoveAmount relies
	/// on this.
	/// </summary>
	public static void AddAmount(ItemBase.ItemName itemName, int amount)
	{
		PlayerInventory.dict[itemName].IncreaseAmount(amount);
	}

	/// <summary>
	/// Implemented as adding the negated amount. For example, RemoveAmount(Grenade, 3) becomes
	/// AddAmount(Grenade, -3).
	/// </summary>
	public static void RemoveAmount(ItemBase.ItemName itemName, int amount)
	{
		PlayerInventory.AddAmount(itemName, -amount);
	}

	public static void IncreaseAmountByOne(ItemBase.ItemName itemName)
	{
		PlayerInventory.AddAmount(itemName, 1);
	}

	/// <summary>
	/// Subtracts first, then records a use when the item is a special weapon or a temporary one.
	/// The static constructor creates exactly six items in those two categories, and dictItemUse
	/// holds a counter for each, so the record step finds its key.
	/// </summary>
	public static void DecreaseAmountByOne(ItemBase.ItemName itemName)
	{
		PlayerInventory.RemoveAmount(itemName, 1);
		// The category is read from the main table after the decrement. This works because the
		// category does not depend on the amount.
		ItemBase.ItemCategory itemCategory = PlayerInventory.GetItem(itemName).GetItemCategory();
		if (itemCategory == ItemBase.ItemCategory.SpecialWeapon || itemCategory == ItemBase.ItemCategory.SpecialWeapon_Temp)
		{
			PlayerInventory.RecordUseItem(itemName);
		}
	}

	/// <summary>
	/// Zeros the items that last one mission: Intelpack, every Specialist and every
	/// SpecialWeapon_Temp. Permanent weapons, uniforms, unlocks and boosts keep their counts.
	/// </summary>
	public static void ResetMissionItemsToDefault()
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			ItemBase.ItemName key = keyValuePair.Key;
			ItemBase value = keyValuePair.Value;
			if (key == ItemBase.ItemName.Intelpack)
			{
				value.SetAmountToZero();
			}
			else if (value.GetItemCategory() == ItemBase.ItemCategory.Specialist)
			{
				value.SetAmountToZero();
			}
			else if (value.GetItemCategory() == ItemBase.ItemCategory.SpecialWeapon_Temp)
			{
				value.SetAmountToZero();
			}
		}
		// Clears the per-mission use counters. StatisticsItemUse has to run before this call to
		// report the mission that just ended.
		PlayerInventory.ResetItemsCount();
	}

	public static ItemBase GetItem(ItemBase.ItemName checkItem)
	{
		return PlayerInventory.dict[checkItem];
	}

	/// <summary>
	/// Walks the whole table and keeps matching items in enumeration order. A category with no
	/// items gives an empty array.
	/// </summary>
	public static ItemBase[] GetItemsOfCategory(ItemBase.ItemCategory itemCategory)
	{
		List<ItemBase> list = new List<ItemBase>();
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			ItemBase value = keyValuePair.Value;
			if (value.GetItemCategory() == itemCategory)
			{
				list.Add(value);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Same filter as GetItemsOfCategory, but it collects each item's name string instead of the
	/// item.
	/// </summary>
	public static string[] GetItemNamesOfCategory(ItemBase.ItemCategory itemCategory)
	{
		List<string> list = new List<string>();
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			ItemBase value = keyValuePair.Value;
			if (value.GetItemCategory() == itemCategory)
			{
				list.Add(value.GetItemNameAsString());
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Writes one bool per PermanentBoosts item, true when its amount is above zero. Position
	/// matches enumeration order, so LoadPermanents must see the same order to restore the right
	/// items.
	/// </summary>
	public static bool[] SavePermanents()
	{
		ItemBase[] itemsOfCategory = PlayerInventory.GetItemsOfCategory(ItemBase.ItemCategory.PermanentBoosts);
		bool[] saved = new bool[itemsOfCategory.Length];
		int index = 0;
		for (int i = 0; i < itemsOfCategory.Length; i++)
		{
			saved[index] = itemsOfCategory[i].IsAmountMoreThanZero();
			index++;
		}
		return saved;
	}

	/// <summary>
	/// Walks the table in the same order SavePermanents used. It advances the index only on
	/// PermanentBoosts items, so index k refers to the k-th boost item.
	/// </summary>
	public static void LoadPermanents(bool[] permanentData)
	{
		int index = 0;
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			ItemBase value = keyValuePair.Value;
			if (value.GetItemCategory() == ItemBase.ItemCategory.PermanentBoosts)
			{
				// A shorter array leaves the remaining items untouched, and a false entry also
				// leaves the current amount as it is. Load therefore only grants; it never clears.
				if (index < permanentData.Length && permanentData[index])
				{
					value.SetAmountToMax();
				}
				index++;
			}
		}
	}

	/// <summary>
	/// Stores whether NewYearPack is owned as a one-element array, matching the bool[] shape of the
	/// other save methods.
	/// </summary>
	public static bool[] SavePackState()
	{
		bool[] saved = new bool[1];
		saved[0] = PlayerInventory.GetItem(ItemBase.ItemName.NewYearPack).IsAmountMoreThanZero();
		return saved;
	}

	/// <summary>
	/// Needs an array with at least one element. A false value leaves NewYearPack unchanged.
	/// </summary>
	public static void LoadSavePackState(bool[] permanentData)
	{
		if (permanentData[0])
		{
			PlayerInventory.GetItem(ItemBase.ItemName.NewYearPack).SetAmountToMax();
		}
	}

	/// <summary>
	/// Same one-element layout as SavePackState, for UnlockBonusLevel.
	/// </summary>
	public static bool[] SaveBonusLevel()
	{
		bool[] saved = new bool[1];
		saved[0] = PlayerInventory.GetItem(ItemBase.ItemName.UnlockBonusLevel).IsAmountMoreThanZero();
		return saved;
	}

	/// <summary>
	/// Needs an array with at least one element. Only a true value changes the item, setting it to
	/// its maximum.
	/// </summary>
	public static void LoadSaveBonusLevel(bool[] permanentData)
	{
		if (permanentData[0])
		{
			PlayerInventory.GetItem(ItemBase.ItemName.UnlockBonusLevel).SetAmountToMax();
		}
	}

	/// <summary>
	/// Unlike the permanents, uniforms are placed by enum offset, not by enumeration order, so
	/// order changes in the table do not move them.
	/// </summary>
	public static bool[] SaveUniforms()
	{
		ItemBase[] itemsOfCategory = PlayerInventory.GetItemsOfCategory(ItemBase.ItemCategory.Uniforms);
		bool[] saved = new bool[itemsOfCategory.Length];
		for (int i = 0; i < itemsOfCategory.Length; i++)
		{
			// This is the offset from Uniform01; with consecutive enum values, Uniform05 gives 4.
			// The array has one slot per uniform item, so offsets must stay in 0..count-1.
			int index = (int)(itemsOfCategory[i].GetItemName() - ItemBase.ItemName.Uniform01);
			saved[index] = itemsOfCategory[i].IsAmountMoreThanZero();
		}
		return saved;
	}

	/// <summary>
	/// Uses the same enum-offset index as SaveUniforms. The bounds check skips uniforms whose
	/// offset lies beyond the array.
	/// </summary>
	public static void LoadUniforms(bool[] uniformData)
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			ItemBase.ItemName key = keyValuePair.Key;
			ItemBase value = keyValuePair.Value;
			if (value.GetItemCategory() == ItemBase.ItemCategory.Uniforms)
			{
				// This is the offset of the dictionary key from Uniform01; Uniform01 maps to slot
				// 0.
				int index = (int)(key - ItemBase.ItemName.Uniform01);
				if (index < uniformData.Length && uniformData[index])
				{
					value.SetAmountToMax();
				}
			}
		}
	}

	/// <summary>
	/// Indexed by enum offset from WeaponsBazooka. Every item in the Weapon category, WeaponGift
	/// and WeaponRocketGift included, must have an offset inside the array length, which is the
	/// number of Weapon items.
	/// </summary>
	public static bool[] SaveWeapons()
	{
		ItemBase[] itemsOfCategory = PlayerInventory.GetItemsOfCategory(ItemBase.ItemCategory.Weapon);
		bool[] saved = new bool[itemsOfCategory.Length];
		for (int i = 0; i < itemsOfCategory.Length; i++)
		{
			// Example: WeaponsBazooka itself maps to slot 0. The other slots follow the enum
			// values.
			int index = (int)(itemsOfCategory[i].GetItemName() - ItemBase.ItemName.WeaponsBazooka);
			saved[index] = itemsOfCategory[i].IsAmountMoreThanZero();
		}
		return saved;
	}

	/// <summary>
	/// Mirrors SaveWeapons' offsets. A true entry sets that weapon to its maximum, while false or
	/// out-of-range entries leave it unchanged.
	/// </summary>
	public static void LoadWeapons(bool[] weaponData)
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			ItemBase.ItemName key = keyValuePair.Key;
			ItemBase value = keyValuePair.Value;
			if (value.GetItemCategory() == ItemBase.ItemCategory.Weapon)
			{
				int index = (int)(key - ItemBase.ItemName.WeaponsBazooka);
				if (index < weaponData.Length && weaponData[index])
				{
					value.SetAmountToMax();
				}
			}
		}
	}

	/// <summary>
	/// Indexed by enum offset from DeltaForceSoldierUnlock. The array length is the number of
	/// SpecialistUnlock items, so their enum values must fall within that span.
	/// </summary>
	public static bool[] SaveSpecialistUnlocks()
	{
		ItemBase[] itemsOfCategory = PlayerInventory.GetItemsOfCategory(ItemBase.ItemCategory.SpecialistUnlock);
		bool[] saved = new bool[itemsOfCategory.Length];
		for (int i = 0; i < itemsOfCategory.Length; i++)
		{
			int index = (int)(itemsOfCategory[i].GetItemName() - ItemBase.ItemName.DeltaForceSoldierUnlock);
			saved[index] = itemsOfCategory[i].IsAmountMoreThanZero();
		}
		return saved;
	}

	/// <summary>
	/// Uses the same offsets as SaveSpecialistUnlocks. Like the other loads, it only grants and
	/// never removes an unlock.
	/// </summary>
	public static void LoadSpecialistUnlocks(bool[] unlockData)
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			ItemBase.ItemName key = keyValuePair.Key;
			ItemBase value = keyValuePair.Value;
			if (value.GetItemCategory() == ItemBase.ItemCategory.SpecialistUnlock)
			{
				int index = (int)(key - ItemBase.ItemName.DeltaForceSoldierUnlock);
				if (index < unlockData.Length && unlockData[index])
				{
					value.SetAmountToMax();
				}
			}
		}
	}

	/// <summary>
	/// Zeros every specialist unlock and then sets GrenadierSoldierUnlock back to its maximum. That
	/// leaves exactly one unlock owned after a reset.
	/// </summary>
	public static void ResetSpecialistUnlocks()
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			ItemBase value = keyValuePair.Value;
			if (value.GetItemCategory() == ItemBase.ItemCategory.SpecialistUnlock)
			{
				value.SetAmountToZero();
			}
		}
		// This runs after the loop on purpose; putting it before the loop would let the loop zero
		// it again.
		PlayerInventory.dict[ItemBase.ItemName.GrenadierSoldierUnlock].SetAmountToMax();
	}

	/// <summary>
	/// Only amounts change; the uniform entries stay in the table.
	/// </summary>
	public static void ResetUniforms()
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			if (keyValuePair.Value.GetItemCategory() == ItemBase.ItemCategory.Uniforms)
			{
				keyValuePair.Value.SetAmountToZero();
			}
		}
	}

	/// <summary>
	/// Clears only the permanent SpecialWeapon items. The _Temp ones are cleared by
	/// ResetMissionItemsToDefault.
	/// </summary>
	public static void ResetItems()
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			if (keyValuePair.Value.GetItemCategory() == ItemBase.ItemCategory.SpecialWeapon)
			{
				keyValuePair.Value.SetAmountToZero();
			}
		}
	}

	/// <summary>
	/// Zeros every ZombieLevel item. LoadZombieLevels can then grant levels from saved data.
	/// </summary>
	public static void ResetZombieLevels()
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			if (keyValuePair.Value.GetItemCategory() == ItemBase.ItemCategory.ZombieLevel)
			{
				keyValuePair.Value.SetAmountToZero();
			}
		}
	}

	/// <summary>
	/// The slot comes from the last character of the item's enum name, not from its position in the
	/// category list.
	/// </summary>
	public static bool[] SaveZombieLevels()
	{
		ItemBase[] itemsOfCategory = PlayerInventory.GetItemsOfCategory(ItemBase.ItemCategory.ZombieLevel);
		bool[] saved = new bool[itemsOfCategory.Length];
		for (int i = 0; i < itemsOfCategory.Length; i++)
		{
			string name = itemsOfCategory[i].GetItemName().ToString();
			// Takes the final character of the name and subtracts 1. For "ZombieLevel3", '3' gives
			// 3, which gives slot 2. int.Parse throws FormatException if the name does not end in
			// a digit.
			int index = int.Parse(name.Substring(name.Length - 1)) - 1;
			saved[index] = itemsOfCategory[index].IsAmountMoreThanZero();
		}
		return saved;
	}

	/// <summary>
	/// Derives the slot from the dictionary key's name, using the same last-digit rule as the save.
	/// It guards only the upper bound of the array.
	/// </summary>
	public static void LoadZombieLevels(bool[] zombieLevelData)
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			ItemBase.ItemName key = keyValuePair.Key;
			ItemBase value = keyValuePair.Value;
			if (value.GetItemCategory() == ItemBase.ItemCategory.ZombieLevel)
			{
				string name = key.ToString();
				int index = int.Parse(name.Substring(name.Length - 1)) - 1;
				if (index < zombieLevelData.Length && zombieLevelData[index])
				{
					value.SetAmountToMax();
				}
			}
		}
	}

	/// <summary>
	/// Writes each item's ToString to the Unity console, one line per entry, in enumeration order.
	/// </summary>
	public static void DebugPrint()
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dict)
		{
			ItemBase value = keyValuePair.Value;
			Debug.Log(value.ToString());
		}
	}

	/// <summary>
	/// Routes through GetAmount, so the boot camp scene reports 0 here.
	/// </summary>
	public static int getAirStrikeAmount()
	{
		return PlayerInventory.GetAmount(ItemBase.ItemName.AirStrike);
	}

	public static int getBazookaAmount()
	{
		return PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka);
	}

	public static int getGrenadeAmount()
	{
		return PlayerInventory.GetAmount(ItemBase.ItemName.Grenade);
	}

	/// <summary>
	/// Zeroes the count and then adds, so the result is count applied from zero. It writes the
	/// stored value directly and skips the boot camp rule that GetAmount applies.
	/// </summary>
	public static void setAirStrikeAmount(int count)
	{
		PlayerInventory.dict[ItemBase.ItemName.AirStrike].SetAmountToZero();
		PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, count);
	}

	public static void setBazookaAmount(int count)
	{
		PlayerInventory.dict[ItemBase.ItemName.Bazooka].SetAmountToZero();
		PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, count);
	}

	public static void setGrenadeAmount(int count)
	{
		PlayerInventory.dict[ItemBase.ItemName.Grenade].SetAmountToZero();
		PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, count);
	}

	/// <summary>
	/// Zeroes each counter in dictItemUse and leaves the main inventory alone.
	/// </summary>
	private static void ResetItemsCount()
	{
		foreach (KeyValuePair<ItemBase.ItemName, ItemBase> keyValuePair in PlayerInventory.dictItemUse)
		{
			keyValuePair.Value.SetAmountToZero();
		}
	}

	/// <summary>
	/// Adds one use for the given item. It expects one of the six special-weapon names present in
	/// dictItemUse.
	/// </summary>
	private static void RecordUseItem(ItemBase.ItemName item)
	{
		PlayerInventory.dictItemUse[item].IncreaseAmount(1);
	}

	/// <summary>
	/// Reads this mission's six use counters and sends three events, one each for Grenade, Bazooka
	/// and AirStrike. Each carries the permanent and _Temp counts. The counters themselves are not
	/// cleared here.
	/// </summary>
	public static void StatisticsItemUse()
	{
		int amount = PlayerInventory.dictItemUse[ItemBase.ItemName.Grenade].GetAmount();
		int amount2 = PlayerInventory.dictItemUse[ItemBase.ItemName.Grenade_Temp].GetAmount();
		int amount3 = PlayerInventory.dictItemUse[ItemBase.ItemName.Bazooka].GetAmount();
		int amount4 = PlayerInventory.dictItemUse[ItemBase.ItemName.Bazooka_Temp].GetAmount();
		int amount5 = PlayerInventory.dictItemUse[ItemBase.ItemName.AirStrike].GetAmount();
		int amount6 = PlayerInventory.dictItemUse[ItemBase.ItemName.AirStrike_Temp].GetAmount();
		// Combines level and stars into one number, nextLevel * 10 + stars. For level 3 with 2
		// stars this gives 32, so the last digit is the star count while stars stay below 10.
		string levelAndStars = string.Empty + (MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars());
		// Payload format is "levelAndStars|permanentUses|tempUses". For 2 permanent and 1 temp
		// grenade at level 3 with 2 stars, it reads "32|2|1". The event's second argument is the
		// enum member name, such as "Grenade".
		Statistics.sendSuc(Statistics.Event_MainID_UseItem, ItemBase.ItemName.Grenade.ToString(), string.Concat(new string[]
		{
			string.Empty,
			levelAndStars,
			"|",
			string.Empty + amount,
			"|",
			string.Empty + amount2
		}));
		Statistics.sendSuc(Statistics.Event_MainID_UseItem, ItemBase.ItemName.Bazooka.ToString(), string.Concat(new string[]
		{
			string.Empty,
			levelAndStars,
			"|",
			string.Empty + amount3,
			"|",
			string.Empty + amount4
		}));
		Statistics.sendSuc(Statistics.Event_MainID_UseItem, ItemBase.ItemName.AirStrike.ToString(), string.Concat(new string[]
		{
			string.Empty,
			levelAndStars,
			"|",
			string.Empty + amount5,
			"|",
			string.Empty + amount6
		}));
		// The second report runs only when MM.useTalkingdata() returns true.
		if (MM.useTalkingdata())
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			bool isAnyUsed = false;
			// Only counts above zero become entries. Keys are localized item names, with "_Temp"
			// appended for the temporary variants.
			if (amount > 0)
			{
				dictionary.Add(TextManager.GetText("GRENADE"), amount);
				isAnyUsed = true;
			}
			if (amount2 > 0)
			{
				dictionary.Add(TextManager.GetText("GRENADE") + "_Temp", amount2);
				isAnyUsed = true;
			}
			if (amount3 > 0)
			{
				dictionary.Add(TextManager.GetText("BAZOOKA"), amount3);
				isAnyUsed = true;
			}
			if (amount4 > 0)
			{
				dictionary.Add(TextManager.GetText("BAZOOKA") + "_Temp", amount4);
				isAnyUsed = true;
			}
			if (amount5 > 0)
			{
				dictionary.Add(TextManager.GetText("AIRSTRIKE"), amount5);
				isAnyUsed = true;
			}
			if (amount6 > 0)
			{
				dictionary.Add(TextManager.GetText("AIRSTRIKE") + "_Temp", amount6);
				isAnyUsed = true;
			}
			// Sends nothing when no special weapon was used this mission. The event name joins
			// localized labels with the level number and the star count.
			if (isAnyUsed)
			{
				TalkingDataGA.OnEvent(string.Concat(new object[]
				{
					TextManager.GetText("STATISTICS_USEITEM"),
					"_",
					TextManager.GetText("STATISTICS_MISSION"),
					MenuProperties.nextLevel,
					TextManager.GetText("STATISTICS_DIFFICULT"),
					LevelStatics.GetLevelStars()
				}), dictionary);
			}
		}
	}
}
