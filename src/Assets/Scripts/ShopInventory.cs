/*
 * Holds the shop catalogue in static state. A static constructor first fills a table of real-money
 * prices, then builds a list of ShopItem entries; some entries carry an in-app purchase product
 * string and a price read from that table. Every name-based query or action finds its entry by a
 * linear search over that one list, so adding, clearing or reordering entries changes what each
 * lookup returns. UpdateViaPlayerInventory marks one-time items sold out or back in stock from
 * what the player owns. A second group of static fields tracks an automatic top-up: setRebuyItem
 * records the purchase to resume and starts a CP or medal package IAP, doRebuyItem later
 * broadcasts the stored message, resetRebuy clears the record, and the statistics helpers read the
 * same record to tag events as auto-pay or not.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// All members are static, so one catalogue and one pending top-up record are shared by every
/// caller for the life of the app domain.
/// </summary>
public static class ShopInventory {

	/// <summary>
	/// Real-money price for each purchasable package, keyed by item name. Catalogue entries read it
	/// with the indexer, so any entry that takes a price from here needs its key added first, or
	/// the static constructor throws KeyNotFoundException.
	/// </summary>
	private static Dictionary<ItemBase.ItemName, float> ItemRealRMBPrice;
	/// <summary>
	/// The catalogue itself. Lookups scan it from index 0, so when two entries share a name the
	/// earlier one wins. GetALLlist hands it out by reference.
	/// </summary>
	private static List<ShopItem> list;
    /// <summary>
    /// Item the player was trying to get when an automatic top-up started; None means no top-up is
    /// recorded. Here it is read only for statistics.
    /// </summary>
    private static ItemBase.ItemName RebuyItemName = ItemBase.ItemName.None;
    /// <summary>
    /// Component that receives the resume message after a top-up. isAutoPay reports whether this is
    /// non-null, and only resetRebuy sets it back to null.
    /// </summary>
    private static MonoBehaviour RebuyLogic = null;
    /// <summary>
    /// Message name that doRebuyItem passes to BroadcastMessage on RebuyLogic.
    /// </summary>
    private static string RebuyAction = string.Empty;
    /// <summary>
    /// Caller-supplied tag, the param3 argument of setRebuyItem, written into auto-pay statistics
    /// as tag|payItem.
    /// </summary>
    private static string StatisticsString = string.Empty;
    /// <summary>
    /// Shared parameter map for analytics events. Each method that sends it clears it afterwards,
    /// so the next round of Add calls starts from an empty map and does not throw on a repeated
    /// key.
    /// </summary>
    private static Dictionary<string, System.Object> Statistics_dic = new Dictionary<string, System.Object>();
    /// <summary>
    /// Argument count of the resume message. 0 means broadcast with no argument, and only on
    /// success; 1 means broadcast with the purchase result. Only the six-argument setRebuyItem
    /// overload sets it, and doRebuyItem resets it to 0 after every run.
    /// </summary>
    private static int CallParamCount = 0;

	/// <summary>
	/// Runs once, before the first access to any member. It must fill the price table before the
	/// list, because list entries read from it. Dictionary.Add throws ArgumentException on a
	/// duplicate key, so each item name may appear in the table only once.
	/// </summary>
	static ShopInventory () {
		ItemRealRMBPrice = new Dictionary<ItemBase.ItemName, float>();
		ItemRealRMBPrice.Add(ItemBase.ItemName.CpPackage1, 6.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.CpPackage2, 18.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.CpPackage3, 30.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.CpPackage4, 68.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.CpPackage5, 128.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.MedalsPackage1, 6.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.MedalsPackage2, 18.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.MedalsPackage3, 30.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.MedalsPackage4, 68.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.MedalsPackage5, 128.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.CPx2, 8.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.XPx2, 8.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.Vip, 8.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.UnlockSpecialists, 30.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.RookiePack, 6.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.ValuePack, 30.000f);
		ItemRealRMBPrice.Add(ItemBase.ItemName.ZombieUnlock, 10.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.SpecialPresent, 1.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.FuliPack, 0.010f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.ReliveInGame, 2.0000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.ItemPack, 30.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.SpecialistPack_Flamer, 30.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.SpecialistPack_MachineGunner, 20.000f);

        ItemRealRMBPrice.Add(ItemBase.ItemName.Grenades_Sdk, 2.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.Bazooka_Sdk, 2.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.AirStrike_Sdk, 2.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.LegendPackage, 68.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.GuessAllBuy, 15.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.UnlockBonusLevel, 12.000f);
        ItemRealRMBPrice.Add(ItemBase.ItemName.SupportPacks, 15.000f);

		// Entries stay in this order, and GetItemsOfCategory, GetItemNamesOfCategory,
		// GetIAPstrings and DebugPrint all report them in it. Entries built with ten arguments
		// pass no product string; entries built with twelve add a product string and a price from
		// ItemRealRMBPrice.
		list = new List<ShopItem> ();
		list.Add (new ShopItem (ItemBase.ItemName.AirStrike, ItemBase.ItemCategory.SpecialWeapon, true, 999, 999, "INGAME_SHOP_AIRSTRIKE_DESCRIPTION", 0, 10, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Bazooka, ItemBase.ItemCategory.SpecialWeapon, true, 999, 999, "INGAME_SHOP_BAZOOKA_DESCRIPTION", 0, 5, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Grenade, ItemBase.ItemCategory.SpecialWeapon, true, 999, 999, "INGAME_SHOP_GRENADE_DESCRIPTION", 0, 2, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Medipack, ItemBase.ItemCategory.MissionItem, false, 999, 999, "INGAME_SHOP_MEDIPACK_DESCRIPTION", 1800, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Intelpack, ItemBase.ItemCategory.MissionItem, false, 1, 1, "INGAME_SHOP_INTEL_PACK_DESCRIPTION", 400, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Paratrooper, ItemBase.ItemCategory.MissionItem, false, 999, 999, "INGAME_SHOP_PARATROOPER_DESCRIPTION", 0, 10, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.SpeedBoost, ItemBase.ItemCategory.MissionItem, false, 999, 999, "INGAME_SHOP_SPEED_DESCRIPTION", 400, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.DeltaForceSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_DELTAFORCE", 15000, 60, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.GrenadierSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_GRENADIER", 5000, 20, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.MedicSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_MEDIC", 5000, 20, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.AirborneSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_AIRBORNE", 5000, 20, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.MachineGunnerSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_MACHINEGUNNER", 10000, 40, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.FlamerSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_FLAMER", 10000, 40, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.GatlingGunnerSoldier, ItemBase.ItemCategory.Specialist, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_GATLINGGUNNER", 25000, 100, false, true));
		// This is the twelve-argument form. The product string is what GetIAPstrings collects and
		// what FindItemViaDLC matches, and the trailing float is the value stored for the same
		// name in the price table.
		list.Add(new ShopItem(ItemBase.ItemName.CPx2, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_MENU_DESCRIPTION_CP_DOUBLER", 0, 0, false, true, "com.zalrizo.tinytroopers2.cpx2", ItemRealRMBPrice[ItemBase.ItemName.CPx2]));
		list.Add(new ShopItem(ItemBase.ItemName.XPx2, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_MENU_DESCRIPTION_EXP_DOUBLER", 0, 0, false, true, "com.zalrizo.tinytroopers2.xpx2", ItemRealRMBPrice[ItemBase.ItemName.XPx2]));
		list.Add(new ShopItem(ItemBase.ItemName.Vip, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MENU_DESCRIPTION_CP_DOUBLER", 0, 0, false, true, "com.zalrizo.tinytroopers2.SuperVip", ItemRealRMBPrice[ItemBase.ItemName.Vip]));
		list.Add(new ShopItem(ItemBase.ItemName.UnlockSpecialists, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_MENU_DESCRIPTION_UNLOCK", 0, 0, false, true, "com.zalrizo.tinytroopers2.sunlock", ItemRealRMBPrice[ItemBase.ItemName.UnlockSpecialists]));
		list.Add (new ShopItem (ItemBase.ItemName.Uniform01, ItemBase.ItemCategory.Uniforms, false, 1, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM01", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform02, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM02", 0, 10, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform03, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM03", 0, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Uniform04, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM04", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform05, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM05", 0, 30, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform06, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM06", 0, 40, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Uniform07, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM07", 0, 100, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Uniform08, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM08", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform09, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM09", 0, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Uniform10, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM10", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform11, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM11", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform12, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM12", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform13, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM13", 0, 20, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform14, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM14", 0, 20, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform15, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM15", 0, 50, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform16, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM16", 0, 30, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform17, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM17", 0, 150, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform18, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM18", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform19, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM19", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform20, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM20", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform21, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM21", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform22, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM22", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform23, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM23", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform24, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM24", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform25, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM25", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform26, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM26", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform27, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM27", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform28, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM28", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform29, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM29", 0, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Uniform30, ItemBase.ItemCategory.Uniforms, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_UNIFORM30", 0, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Armor1, ItemBase.ItemCategory.Upgrades, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 3000, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Armor2, ItemBase.ItemCategory.Upgrades, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 5000, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Armor3, ItemBase.ItemCategory.Upgrades, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 7000, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Armor4, ItemBase.ItemCategory.Upgrades, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 12000, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Armor5, ItemBase.ItemCategory.Upgrades, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 100, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Barrel1, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 2000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Barrel2, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 3000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Barrel3, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 5000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Barrel4, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 10000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Barrel5, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 100, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Magazine1, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 2000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Magazine2, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 3000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Magazine3, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 5000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Magazine4, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 10000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Magazine5, ItemBase.ItemCategory.Upgrades, false, 5, 5, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 100, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Muzzle1, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 2000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Muzzle2, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 3000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Muzzle3, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 5000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Muzzle4, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 10000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Muzzle5, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 100, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Boots1, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 1000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Boots2, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 3000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Boots3, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 5000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Boots4, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 10000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Boots5, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 40, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Rank1, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 1000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Rank2, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 3000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Rank3, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 5000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Rank4, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 10000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Rank5, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 40, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.Scope1, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 2000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Scope2, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 3000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Scope3, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 5000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Scope4, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 10000, 0, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.Scope5, ItemBase.ItemCategory.Upgrades, false, 5, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 100, false, true));
		// CP package contents come from GameSettings and are read once, when this constructor
		// runs. setRebuyItem compares a CP shortfall against the same realMoneyMenuCommandPoints
		// values to choose among CpPackage1 to 3.
		list.Add (new ShopItem (ItemBase.ItemName.CpPackage1, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_CP1", GameSettings.realMoneyMenuCommandPoints1, 0, false, true, "com.zalrizo.tinytroopers2.cp1", ItemRealRMBPrice[ItemBase.ItemName.CpPackage1]));
		list.Add (new ShopItem (ItemBase.ItemName.CpPackage2, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_CP2", GameSettings.realMoneyMenuCommandPoints2, 0, false, true, "com.zalrizo.tinytroopers2.cp2", ItemRealRMBPrice[ItemBase.ItemName.CpPackage2]));
		list.Add (new ShopItem (ItemBase.ItemName.CpPackage3, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_CP3", GameSettings.realMoneyMenuCommandPoints3, 0, false, true, "com.zalrizo.tinytroopers2.cp3", ItemRealRMBPrice[ItemBase.ItemName.CpPackage3]));
		list.Add (new ShopItem (ItemBase.ItemName.CpPackage4, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_CP4", GameSettings.realMoneyMenuCommandPoints4, 0, false, true, "com.zalrizo.tinytroopers2.cp4", ItemRealRMBPrice[ItemBase.ItemName.CpPackage4]));
		list.Add (new ShopItem (ItemBase.ItemName.CpPackage5, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_CP5", GameSettings.realMoneyMenuCommandPoints5, 0, false, true, "com.zalrizo.tinytroopers2.cp5", ItemRealRMBPrice[ItemBase.ItemName.CpPackage5]));
		// Medal packages put their amount in the eighth argument, where the CP packages use the
		// seventh. setRebuyItem's medal branch chooses among MedalsPackage1 to 3 using the
		// realMoneyMenuMedals values.
		list.Add (new ShopItem (ItemBase.ItemName.MedalsPackage1, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MEDAL1", 0, GameSettings.realMoneyMenuMedals1, false, true, "com.zalrizo.tinytroopers2.medal1", ItemRealRMBPrice[ItemBase.ItemName.MedalsPackage1]));
		list.Add (new ShopItem (ItemBase.ItemName.MedalsPackage2, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MEDAL2", 0, GameSettings.realMoneyMenuMedals2, false, true, "com.zalrizo.tinytroopers2.medal2", ItemRealRMBPrice[ItemBase.ItemName.MedalsPackage2]));
		list.Add (new ShopItem (ItemBase.ItemName.MedalsPackage3, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MEDAL3", 0, GameSettings.realMoneyMenuMedals3, false, true, "com.zalrizo.tinytroopers2.medal3", ItemRealRMBPrice[ItemBase.ItemName.MedalsPackage3]));
		list.Add (new ShopItem (ItemBase.ItemName.MedalsPackage4, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MEDAL4", 0, GameSettings.realMoneyMenuMedals4, false, true, "com.zalrizo.tinytroopers2.medal4", ItemRealRMBPrice[ItemBase.ItemName.MedalsPackage4]));
		list.Add (new ShopItem (ItemBase.ItemName.MedalsPackage5, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_MEDAL5", 0, GameSettings.realMoneyMenuMedals5, false, true, "com.zalrizo.tinytroopers2.medal5", ItemRealRMBPrice[ItemBase.ItemName.MedalsPackage5]));
		list.Add (new ShopItem (ItemBase.ItemName.RookiePack, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_ROOKIE", GameSettings.realMoneyRookieCP, GameSettings.realMoneyRookieMedals, false, true, "com.zalrizo.tinytroopers2.rookie", ItemRealRMBPrice[ItemBase.ItemName.RookiePack]));
		list.Add (new ShopItem (ItemBase.ItemName.ValuePack, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_VALUE", GameSettings.realMoneyValueCP, GameSettings.realMoneyValueMedals, false, true, "com.zalrizo.tinytroopers2.value", ItemRealRMBPrice[ItemBase.ItemName.ValuePack]));
		list.Add (new ShopItem (ItemBase.ItemName.ZombieUnlock, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_ZUNLOCK", 0, 0, false, true, "com.zalrizo.tinytroopers2.ZombieSunlock", ItemRealRMBPrice[ItemBase.ItemName.ZombieUnlock]));
		list.Add (new ShopItem (ItemBase.ItemName.ZombieLevel1, ItemBase.ItemCategory.ZombieLevel, false, 1, 1, "ZOMBIE_LEVEL_1", 0, 20, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.ZombieLevel2, ItemBase.ItemCategory.ZombieLevel, false, 1, 1, "ZOMBIE_LEVEL_2", 0, 20, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.ZombieLevel3, ItemBase.ItemCategory.ZombieLevel, false, 1, 1, "ZOMBIE_LEVEL_3", 0, 20, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.ZombieLevel4, ItemBase.ItemCategory.ZombieLevel, false, 1, 1, "ZOMBIE_LEVEL_3", 0, 20, false, true));

		list.Add (new ShopItem (ItemBase.ItemName.DeltaForceSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 100, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.GrenadierSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 0, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 0, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.MedicSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 40, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.AirborneSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 20, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.MachineGunnerSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 60, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.FlamerSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 80, false, true));
		list.Add (new ShopItem (ItemBase.ItemName.GatlingGunnerSoldierUnlock, ItemBase.ItemCategory.SpecialistUnlock, false, 1, 1, "BRIEFING_STORE_ITEM_DESCRIPTION_ARMOR", 0, 100, false, true));
		
		list.Add (new ShopItem (ItemBase.ItemName.SpecialPresent, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_SPECIALPRESENT", 5000, 0, false, true, "com.zalrizo.tinytroopers2.special", ItemRealRMBPrice[ItemBase.ItemName.SpecialPresent]));

		// Resurrection item, not for sell to the player.
		list.Add (new ShopItem (ItemBase.ItemName.Relive, ItemBase.ItemCategory.PermanentBoosts, true, 999, 999, "REAL_MONEY_SPECIALPRESENT", 0, GameSettings.resurrectionPriceInMedals, false, true));

		// Resurrection item for second chance in missions.
		list.Add (new ShopItem (ItemBase.ItemName.Resurrection, ItemBase.ItemCategory.MissionItem, false, 999, 999, "INGAME_SHOP_PARATROOPER_DESCRIPTION", 0, GameSettings.resurrectionPriceInMedals * 5, false, true));

        // New Year Pack
        list.Add(new ShopItem(ItemBase.ItemName.NewYearPack, ItemBase.ItemCategory.NewYearPack, false, 1, 1, "", 0, 188, false, true));
        // All_to_top
        list.Add(new ShopItem(ItemBase.ItemName.AllToTop, ItemBase.ItemCategory.AllToTop, false, 1, 1, "", 0, 299, false, true));


        // FuliPack and ReliveInGame both have product strings, so GetIAPstrings includes them, and
        // getPayTips has a dedicated text key for each.
        list.Add(new ShopItem(ItemBase.ItemName.FuliPack, ItemBase.ItemCategory.FuliPack, false, 1, 1, "", 1000, 0, false, true, "com.zalrizo.tinytroopers2.fuli", ItemRealRMBPrice[ItemBase.ItemName.FuliPack]));

        list.Add(new ShopItem(ItemBase.ItemName.ReliveInGame, ItemBase.ItemCategory.PermanentBoosts, true, 999, 999, "", 0, 0, false, true, "com.zalrizo.tinytroopers2.ReliveInGame", ItemRealRMBPrice[ItemBase.ItemName.ReliveInGame]));
		
        // ItemPack, the two specialist packs, the three _Sdk items and LegendPackage are further
        // IAP entries, each with its own case in getPayTips.
        list.Add (new ShopItem (ItemBase.ItemName.ItemPack, ItemBase.ItemCategory.PermanentBoosts, true, 999, 999, "REAL_MONEY_EXCHANGECP_MULTIPERKS_TEXT", 0, 66, false, true, "com.zalrizo.tinytroopers2.ItemPack", ItemRealRMBPrice[ItemBase.ItemName.ItemPack])); 
        list.Add (new ShopItem (ItemBase.ItemName.SpecialistPack_Flamer, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_EXCHANGECP_FLAMERSOLDIERS_TEXT", 0, 0, false, true, "com.zalrizo.tinytroopers2.SpecialistPack_Flamer", ItemRealRMBPrice[ItemBase.ItemName.SpecialistPack_Flamer]));
        list.Add (new ShopItem (ItemBase.ItemName.SpecialistPack_MachineGunner, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "REAL_MONEY_EXCHANGECP_MACHINEGUNNER_TEXT", 0, 0, false, true, "com.zalrizo.tinytroopers2.SpecialistPack_MachineGunner", ItemRealRMBPrice[ItemBase.ItemName.SpecialistPack_MachineGunner])); 
        list.Add(new ShopItem(ItemBase.ItemName.Grenades_Sdk, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_EXCHANGECP_GRENADE_TEXT", 0, 0, false, true, "com.zalrizo.tinytroopers2.Grenades_Sdk", ItemRealRMBPrice[ItemBase.ItemName.Grenades_Sdk]));
        list.Add(new ShopItem(ItemBase.ItemName.Bazooka_Sdk, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_EXCHANGECP_BAZOOKA_TEXT", 0, 0, false, true, "com.zalrizo.tinytroopers2.Bazooka_Sdk", ItemRealRMBPrice[ItemBase.ItemName.Bazooka_Sdk]));
        list.Add(new ShopItem(ItemBase.ItemName.AirStrike_Sdk, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_EXCHANGECP_AIRSTRIKE_TEXT", 0, 0, false, true, "com.zalrizo.tinytroopers2.AirStrike_Sdk", ItemRealRMBPrice[ItemBase.ItemName.AirStrike_Sdk]));
        list.Add(new ShopItem(ItemBase.ItemName.LegendPackage, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_EXCHANGECP_LEGEND_TEXT", 0, 0, false, true, "com.zalrizo.tinytroopers2.LegendPackage", ItemRealRMBPrice[ItemBase.ItemName.LegendPackage]));

        // Weapon entries pass no product string, so GetIAPstrings leaves them out.
        // UpdateViaPlayerInventory marks each of these six sold out once the player holds one.
        list.Add(new ShopItem(ItemBase.ItemName.WeaponsBazooka, ItemBase.ItemCategory.Weapon, false, 1, 1, "", 0, 100, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.WeaponsFlame, ItemBase.ItemCategory.Weapon, false, 1, 1, "", 0, 70, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.WeaponsMachine, ItemBase.ItemCategory.Weapon, false, 1, 1, "", 0, 60, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.WeaponsShotgun, ItemBase.ItemCategory.Weapon, false, 1, 1, "", 0, 50, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.WeaponsGatling, ItemBase.ItemCategory.Weapon, false, 1, 1, "", 0, 80, false, true));
        list.Add(new ShopItem(ItemBase.ItemName.WeaponsRocket, ItemBase.ItemCategory.Weapon, false, 1, 1, "", 0, 150, false, true));

        // Both have their own categories and product strings. UpdateViaPlayerInventory also syncs
        // UnlockBonusLevel from the player inventory.
        list.Add(new ShopItem(ItemBase.ItemName.GuessAllBuy, ItemBase.ItemCategory.GuessAllBuy, false, 1, 1, "", 0, 0, false, true, "com.zalrizo.tinytroopers2.GuessAllBuy", ItemRealRMBPrice[ItemBase.ItemName.GuessAllBuy]));
        list.Add(new ShopItem(ItemBase.ItemName.UnlockBonusLevel, ItemBase.ItemCategory.BonusLevel, false, 1, 1, "", 0, 0, false, true, "com.zalrizo.tinytroopers2.UnlockBonusLevel", ItemRealRMBPrice[ItemBase.ItemName.UnlockBonusLevel]));
		// The three gift entries are synced from the player inventory in the same way as the
		// weapons above.
		list.Add(new ShopItem(ItemBase.ItemName.WeaponGift, ItemBase.ItemCategory.Weapon, false, 1, 1, "", 0, 60, false, true));
		list.Add(new ShopItem(ItemBase.ItemName.WeaponRocketGift, ItemBase.ItemCategory.Weapon, false, 1, 1, "", 0, 150, false, true));
		list.Add(new ShopItem(ItemBase.ItemName.SpecialistGift, ItemBase.ItemCategory.PermanentBoosts, false, 1, 1, "", 0, 70, false, true));
        // This is the last entry, so FindItem reaches it only after scanning the whole list.
        list.Add(new ShopItem(ItemBase.ItemName.SupportPacks, ItemBase.ItemCategory.PermanentBoosts, false, 999, 999, "REAL_MONEY_EXCHANGECP_SELECTEDISESSENTIALS_TEXT", GameSettings.realMoneySupportCP, GameSettings.realMoneySupportMedals, false, true, "com.zalrizo.tinytroopers2.SupportPacks", ItemRealRMBPrice[ItemBase.ItemName.SupportPacks]));
	}
	
	/// <summary>
	/// Returns the live list, not a copy, so callers who add, remove or reorder through it change
	/// what every lookup here sees. GetAllItems gives a snapshot array instead.
	/// </summary>
	public static List<ShopItem> GetALLlist()
	{
		return list;
	}

	/// <summary>
	/// Appends at the end. If addItem shares a name with an existing entry, FindItem keeps
	/// returning the earlier entry, and the new one can be reached only through category, IAP or
	/// full-list queries.
	/// </summary>
	public static void AddItem(ShopItem addItem) {
		list.Add (addItem);
	}

	/// <summary>
	/// After clearing, HasItems returns false and every name-based query throws, because FindItem
	/// returns -1. The static constructor does not run again to refill the list.
	/// </summary>
	public static void ClearList () {
		list.Clear ();
	}

	/// <summary>
	/// True while at least one entry exists; false after ClearList until AddItem puts one back.
	/// </summary>
	public static bool HasItems () {
		return list.Count > 0;	
	}

	/// <summary>
	/// Linear scan that returns the index of the first entry with a matching name, or -1 when none
	/// matches. The public methods index list with this result directly, so a name that is not in
	/// the catalogue makes them throw ArgumentOutOfRangeException.
	/// </summary>
	private static int FindItem(ItemBase.ItemName searchItem) {
		int number = -1;
		for(int i=0; i<list.Count; i++) {
			if(list[i].GetItemName()==searchItem) {
				number = i;
				break;
			}
		}

		return number;
	}

	/// <summary>
	/// Same scan keyed on the product string. Entries that are not IAP items are skipped before
	/// their link is compared. No match returns -1, and GetItemViaDLC then throws.
	/// </summary>
	private static int FindItemViaDLC(string DLClink) {
		int number = -1;
		for(int i=0; i<list.Count; i++) {
			if(list[i].IsDLCItem() == true && list[i].GetDLClink()==DLClink) {
				number = i;
				break;
			}
		}
		
		return number;
	}

	public static bool IsItemBuyable (ItemBase.ItemName checkItem) {
		int index = FindItem(checkItem);

		// All three conditions must hold: available, not locked, and stock above zero. After
		// SetToSoldOut the result is false until the amount is raised again, for example by
		// SetToMax.
		if(list[index].IsAvailable()==true && list[index].IsLocked()==false && list[index].GetAmount()>0) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Reports the entry's own flag; nothing is checked against PlayerInventory here.
	/// </summary>
	public static bool IsItemBought (ItemBase.ItemName checkItem) {
		int index = FindItem(checkItem);
		return list[index].IsBought();
	}

	public static bool IsItemLocked (ItemBase.ItemName checkItem) {
		int index = FindItem(checkItem);
		return list[index].IsLocked();
	}

	public static bool IsItemAvailable (ItemBase.ItemName checkItem) {
		int index = FindItem(checkItem);
		return list[index].IsAvailable();
	}

	/// <summary>
	/// Finds the item, then finds its parent by name and reports the parent's lock state. A
	/// parentless item gives false, the same answer as an unlocked parent. A parent name that is
	/// not in the catalogue throws.
	/// </summary>
	public static bool IsParentLocked (ItemBase.ItemName checkItem) {
		int index = FindItem(checkItem);
		
		if(list[index].HasParent()==true) {
			index = FindItem(list[index].GetParent());
			return list[index].IsLocked();
		}
		return false;
	}

	/// <summary>
	/// Same two-step lookup as IsParentLocked. For a parentless item, false here reads as not
	/// available.
	/// </summary>
	public static bool IsParentAvailable (ItemBase.ItemName checkItem) {
		int index = FindItem(checkItem);
		
		if(list[index].HasParent()==true) {
			index = FindItem(list[index].GetParent());
			return list[index].IsAvailable();
		}
		return false;
	}

	/// <summary>
	/// Passes the caller's current CP and medal balances to the entry, which makes the price
	/// comparison itself.
	/// </summary>
	public static bool CanPlayerAfford (ItemBase.ItemName checkItem, int cps, int medals) {
		int index = FindItem(checkItem);
		return list[index].CanPlayerAfford(cps,medals);
	}

	/// <summary>
	/// Applies the same conditions as IsItemBuyable as an early-exit chain. The first failing
	/// check, taken in the order availability, lock, stock, returns false.
	/// </summary>
	public static bool CanShopSell (ItemBase.ItemName checkItem) {
		int index = FindItem(checkItem);
		if(list[index].IsAvailable()==false) {
			return false;
		} else if (list[index].IsLocked()==true) {
			return false;
		} else if (list[index].IsAmountMoreThanZero()==false) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Moves one unit from shop stock to the player: the entry's amount drops by one and
	/// PlayerInventory gains one of the same name. There is no stock, lock or balance check and no
	/// deduction of CP or medals here, so CanShopSell and CanPlayerAfford and the payment belong
	/// with the caller.
	/// </summary>
	public static void BuyItem (ItemBase.ItemName buyItem) {
		int index = FindItem(buyItem);
		list[index].IncreaseAmount(-1);
		PlayerInventory.IncreaseAmountByOne(buyItem);
	}

	/// <summary>
	/// With the amount at zero, IsItemBuyable and CanShopSell both return false for this item.
	/// </summary>
	public static void SetToSoldOut (ItemBase.ItemName checkItem) {
		int index = FindItem(checkItem);
		list[index].SetAmountToZero();
	}

	/// <summary>
	/// Reverse of SetToSoldOut: the entry raises its amount to its own maximum.
	/// </summary>
	public static void SetToMax (ItemBase.ItemName checkItem) {
		int index = FindItem(checkItem);
		list[index].SetAmountToMax();
	}

	/// <summary>
	/// Calls Restock on every entry in catalogue order; ShopItem decides what each entry restores.
	/// </summary>
	public static void Restock () {
		for(int i=0; i<list.Count; i++) {
			list[i].Restock();
		}
	}

	/// <summary>
	/// Copies the entry references into a new array. Later additions or removals in the catalogue
	/// leave the array unchanged, but the ShopItem objects themselves are shared.
	/// </summary>
	public static ShopItem[] GetAllItems() {
		return list.ToArray();
	}

	/// <summary>
	/// Returns the stored entry itself, so changes made through it show up in every later query. A
	/// name not in the catalogue throws.
	/// </summary>
	public static ShopItem GetItem(ItemBase.ItemName checkItem) {
		int index = FindItem(checkItem);
		return list[index];
	}

	/// <summary>
	/// An unknown or non-IAP product string throws, because FindItemViaDLC returns -1.
	/// </summary>
	public static ShopItem GetItemViaDLC(string DLClink) {
		int index = FindItemViaDLC(DLClink);
		return list[index];
	}

	/// <summary>
	/// Filters in catalogue order. When no entry has the category it returns an empty array, not
	/// null.
	/// </summary>
	public static ShopItem[] GetItemsOfCategory (ItemBase.ItemCategory itemCategory) {
		List<ShopItem> specificItems = new List<ShopItem>();

		for(int i=0; i<list.Count; i++) {
			if(list[i].GetItemCategory()==itemCategory) {
				specificItems.Add(list[i]);
			}
		}
		return specificItems.ToArray();
	}

	/// <summary>
	/// Same filter as GetItemsOfCategory, but it returns each entry's name string, in the same
	/// order.
	/// </summary>
	public static String[] GetItemNamesOfCategory (ItemBase.ItemCategory itemCategory) {
		List<String> names = new List<String> ();

		for (int i = 0; i < list.Count; i++) {
			if(list[i].GetItemCategory()==itemCategory) {
				names.Add(list[i].GetItemNameAsString()); 
			}	
		}

		return names.ToArray ();
	}

	/// <summary>
	/// Syncs one shop entry with one player item. If the names match and the player holds any, the
	/// shop amount is set to zero so the item cannot be sold again. If the names match and the
	/// player holds zero, the amount goes back to its maximum. A different name, or a negative
	/// amount, changes nothing.
	/// </summary>
	private static void CheckIfItemIsBought(ItemBase i, ItemBase.ItemName name) {
		if(i.GetItemName()==name && i.GetAmount()>0) {
			int index = FindItem(name);
			list[index].SetAmountToZero();
		} else if(i.GetItemName()==name && i.GetAmount()==0) {
			int index = FindItem(name);
			list[index].SetAmountToMax();
		}
	}

	/// <summary>
	/// For each player item, runs the one-time-purchase check for every name below; only the call
	/// whose name matches the item can change anything. Example: the player holds one Uniform05, so
	/// that entry's amount becomes 0 and CanShopSell(Uniform05) returns false. A name absent from
	/// the player inventory keeps its current shop amount. Each matching call scans the catalogue
	/// again through FindItem.
	/// </summary>
	public static void UpdateViaPlayerInventory(ItemBase[] playerInventory) {
		foreach(ItemBase i in playerInventory) {
			CheckIfItemIsBought(i, ItemBase.ItemName.CPx2);
            CheckIfItemIsBought(i, ItemBase.ItemName.XPx2);
			CheckIfItemIsBought(i, ItemBase.ItemName.UnlockSpecialists);
			CheckIfItemIsBought(i, ItemBase.ItemName.ZombieUnlock);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform02);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform03);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform04);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform05);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform06);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform07);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform08);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform09);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform10);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform11);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform12);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform13);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform14);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform15);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform16);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform17);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform18);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform19);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform20);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform21);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform22);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform23);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform24);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform25);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform26);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform27);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform28);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform29);
			CheckIfItemIsBought(i, ItemBase.ItemName.Uniform30);
            // Weapons, the bonus-level unlock and the three gifts follow the same sold-out rule as
            // the uniforms above.
            CheckIfItemIsBought(i, ItemBase.ItemName.WeaponsBazooka);
            CheckIfItemIsBought(i, ItemBase.ItemName.WeaponsFlame);
            CheckIfItemIsBought(i, ItemBase.ItemName.WeaponsGatling);
            CheckIfItemIsBought(i, ItemBase.ItemName.WeaponsMachine);
            CheckIfItemIsBought(i, ItemBase.ItemName.WeaponsShotgun);
            CheckIfItemIsBought(i, ItemBase.ItemName.WeaponsRocket);
            CheckIfItemIsBought(i, ItemBase.ItemName.UnlockBonusLevel);
			CheckIfItemIsBought(i, ItemBase.ItemName.WeaponGift);
			CheckIfItemIsBought(i, ItemBase.ItemName.WeaponRocketGift);
			CheckIfItemIsBought(i, ItemBase.ItemName.SpecialistGift);
		}
	}

	/// <summary>
	/// Collects the product string of every IAP entry in catalogue order, including IAP entries
	/// added later through AddItem.
	/// </summary>
	public static string[] GetIAPstrings() {
		List<System.String> iapStrings = new List<System.String>();
		
		for(int i=0; i<list.Count; i++) {
			if(list[i].IsDLCItem()==true) {
				iapStrings.Add(list[i].GetDLClink());
			}
		}

		return iapStrings.ToArray ();
	}

	/// <summary>
	/// Writes each entry's ToString to the Unity console, one log line per entry.
	/// </summary>
	public static void DebugPrint() {
		for(int i=0; i<list.Count; i++) {
			Debug.Log(list[i].ToString());
		}
	}
    /// <summary>
    /// Overload for callers whose resume message takes a known number of arguments. It stores
    /// callParamCount, then delegates with no dictionary and price 0, so the item's catalogue price
    /// is used. The other overloads leave CallParamCount as it is.
    /// </summary>
    public static void setRebuyItem(ItemBase.ItemName item, MonoBehaviour logic, string action, string param3,bool bUseMedal,int callParamCount)
    {
        CallParamCount = callParamCount;
        setRebuyItem(item, logic, action, param3,bUseMedal,null,0);
    }

    /// <summary>
    /// Overload with an explicit price. A non-zero price replaces the catalogue price when the
    /// shortfall is worked out; 0 falls back to the catalogue price.
    /// </summary>
    public static void setRebuyItem(ItemBase.ItemName item, MonoBehaviour logic, string action, string param3, int price,bool bUseMedal)
    {
        setRebuyItem(item, logic, action, param3, bUseMedal, null, price);
    }

    /// <summary>
    /// Starts an automatic top-up for a purchase the player cannot afford. It records the item,
    /// receiver, message and tag, works out the shortfall in CP or medals, chooses a package from
    /// the shortfall and MenuProperties.AutoPayMoney, then starts that package's IAP with a
    /// purchase prompt. If no package fits, it shows the not-enough-currency popup, clears the
    /// record, logs the shortfall and returns without starting a purchase.
    /// </summary>
    public static void setRebuyItem(ItemBase.ItemName item, MonoBehaviour logic, string action, string param3, bool bUseMedal, Dictionary<string, System.Object> dic = null,int price = 0)
    {
        // In the boot camp scene it returns before anything is recorded, so isAutoPay stays as it
        // was and there is no purchase or popup.
        if (Application.loadedLevelName == GameSettings.bootCampSceneName) return;
        RebuyItemName = item;
        RebuyLogic = logic;
        RebuyAction = action;
        StatisticsString = param3;

        // Every path that reaches StartPurchase assigns a package first; the other paths return
        // early.
        ItemBase.ItemName buyItem = ItemBase.ItemName.None;

        if (!bUseMedal)//cps
        {
            // The shortfall is price minus the current CP balance. Example: a catalogue price of
            // 5000 with 3000 CP gives 2000. With a non-zero price argument the same subtraction
            // uses that price.
            int	cpPrice = price==0 ? GetItem(item).GetPrice().cpPrice - CommandPoints.GetCommandPoints() : price - CommandPoints.GetCommandPoints();
            // A positive shortfall below the smallest CP package picks CpPackage1, but only in
            // auto6 mode. Otherwise, auto18 mode picks CpPackage2 when the shortfall is at most
            // realMoneyMenuCommandPoints2. Otherwise, CpPackage3 is picked whenever the shortfall
            // is at most realMoneyMenuCommandPoints3, whatever the mode. Example: a 2000 shortfall
            // in auto18 mode that fits within realMoneyMenuCommandPoints2 selects CpPackage2.
            if (cpPrice > 0 && cpPrice < GameSettings.realMoneyMenuCommandPoints1 && MenuProperties.AutoPayMoney == EAutoPayMoney.auto6)
            {
                buyItem = ItemBase.ItemName.CpPackage1;
            }
            else if (cpPrice <= GameSettings.realMoneyMenuCommandPoints2 && MenuProperties.AutoPayMoney == EAutoPayMoney.auto18)
            {
                buyItem = ItemBase.ItemName.CpPackage2;
            }
            else if (cpPrice <= GameSettings.realMoneyMenuCommandPoints3)
            {
                buyItem = ItemBase.ItemName.CpPackage3;
            }
            else
            {
                // No package covers the shortfall. The real-money menu is set to open on its main
                // page, and the popup's second button opens it. The record is then cleared, so
                // isAutoPay reports false.
                MenuProperties.realMoneyPageToShow = RealMoneyMenuNew.RealMoneyState.MainPage;
                PopupFactory.CreateTwoButton(PopupController.PopupImage.CommandPoint,
                        TextManager.GetText("POPUP_NO_CP_TITLE"),
                        TextManager.GetText("POPUP_NO_CP_BODY"),
                        TextManager.GetText("NO"),
                        TextManager.GetText("YES"),
                        PopupController.ButtonActionType.Close,
                        PopupController.ButtonActionType.OpenRealMoneyMenu);
                resetRebuy();
                // The shortfall is logged as item|cp plus the amount; for example,
                // DeltaForceSoldier short by 2000 gives DeltaForceSoldier|cp2000.
                Statistics.sendSuc(Statistics.Event_MainID_AutoPayUp30, Statistics.Event_Null, item + "|cp" + cpPrice);
                if(MM.useTalkingdata())
                {
                    // A local dictionary is built here, so the shared Statistics_dic field is left
                    // as it was by this event.
                    Dictionary<string, System.Object> Statistics_dic = new Dictionary<string, System.Object>();
                    Statistics_dic.Add(TextManager.GetText("CP"), "" + cpPrice);
                    TalkingDataGA.OnEvent(Statistics.Event_MainID_AutoPayUp30, Statistics_dic);
                }
                return;
            }
        }
        else//meadl
        {
            // Same shortfall rule as the CP branch, using the medal balance from DogTags.
            int	meadlPrice = price==0 ? (GetItem(item).GetPrice().medalPrice - DogTags.GetDogTags()) : (price - DogTags.GetDogTags());
            // Medal tiers follow the CP ones, but the second and third tests use strict less-than.
            // A shortfall exactly equal to realMoneyMenuMedals3 therefore goes to the popup
            // instead of MedalsPackage3.
            if (meadlPrice > 0 && meadlPrice < GameSettings.realMoneyMenuMedals1 && MenuProperties.AutoPayMoney == EAutoPayMoney.auto6)
            {
                buyItem = ItemBase.ItemName.MedalsPackage1;
            }
            else if (meadlPrice < GameSettings.realMoneyMenuMedals2 && MenuProperties.AutoPayMoney == EAutoPayMoney.auto18)
            {
                buyItem = ItemBase.ItemName.MedalsPackage2;
            }
            else if (meadlPrice < GameSettings.realMoneyMenuMedals3)
            {
                buyItem = ItemBase.ItemName.MedalsPackage3;
            }
            else
            {
                MenuProperties.realMoneyPageToShow = RealMoneyMenuNew.RealMoneyState.MainPage;
                PopupFactory.CreateTwoButton(PopupController.PopupImage.Medal,
                        TextManager.GetText("POPUP_NO_MEDALS_TITLE"),
                        TextManager.GetText("POPUP_NO_MEDALS_BODY"),
                        TextManager.GetText("NO"),
                        TextManager.GetText("YES"),
                        PopupController.ButtonActionType.Close,
                        PopupController.ButtonActionType.OpenRealMoneyMenu);
                resetRebuy();
                // Logged as item|medal plus the amount, mirroring the CP branch.
                Statistics.sendSuc(Statistics.Event_MainID_AutoPayUp30, Statistics.Event_Null, item + "|medal" + meadlPrice);
                if (MM.useTalkingdata())
                {
                    Dictionary<string, System.Object> Statistics_dic = new Dictionary<string, System.Object>();
                    Statistics_dic.Add(TextManager.GetText("MEDALS"), "" + meadlPrice);
                    TalkingDataGA.OnEvent(Statistics.Event_MainID_AutoPayUp30, Statistics_dic);
                }
                return;
            }
        }

        // Starts the store purchase with the chosen package's product string and a getPayTips
        // prompt with isshortage false. For CpPackage3 and MedalsPackage3 that swaps the generic
        // prompt for a fixed shortage sentence.
        IAPagent.StartPurchase(GetItem(buyItem).GetDLClink(), getPayTips(buyItem,false), true);
    }

    /// <summary>
    /// Clears everything setRebuyItem recorded except CallParamCount, which only doRebuyItem
    /// resets. Afterwards isAutoPay returns false and doRebuyItem broadcasts nothing.
    /// </summary>
    public static void resetRebuy()
    {
        RebuyItemName = ItemBase.ItemName.None;
        RebuyLogic = null;
        RebuyAction = string.Empty;
        StatisticsString = string.Empty;
    }

    /// <summary>
    /// Stays true from the moment setRebuyItem records a receiver until the next resetRebuy,
    /// including after the top-up completes, since doRebuyItem leaves RebuyLogic set.
    /// </summary>
    public static bool isAutoPay()
    {
        return RebuyLogic != null;
    }

    /// <summary>
    /// Resumes the interrupted action once the top-up purchase reports back. With CallParamCount 0,
    /// the stored message is broadcast without arguments and only on success. With 1, it is
    /// broadcast on success or failure, with the result as its argument. Any other count sends
    /// nothing. CallParamCount then goes back to 0 in every case.
    /// </summary>
    public static void doRebuyItem(bool result)
    {
        Debug.Log("ShopInventory.doRebuyItem( " + result + " )");
        if (RebuyLogic != null)
        {
            if (CallParamCount == 0 && result)
            {
                // BroadcastMessage calls the named method on every MonoBehaviour on the receiver's
                // GameObject and its children; by default Unity logs an error if none of them
                // defines it.
                RebuyLogic.BroadcastMessage(RebuyAction);
            }
            else if(CallParamCount == 1)
            {
                RebuyLogic.BroadcastMessage(RebuyAction, result);
            }
        }
        CallParamCount = 0;
    }

    /// <summary>
    /// Logs a cancelled payment. In auto-pay mode the event carries the original item and
    /// tag|payItem; otherwise it carries only payItem.
    /// </summary>
    public static void onAutoPayCancel(string payItem)
    {
        if (isAutoPay())
        {
            Statistics.sendSuc(Statistics.Event_MainID_AutoPayCancel, RebuyItemName.ToString(), StatisticsString + "|" + payItem);
        }
        else
        {
            Statistics.sendSuc(Statistics.Event_MainID_PayCancel, payItem);
        }

        // When MM.useTalkingdata() is true, the TalkingDataGA event name is the cancel event ID
        // with payItem appended, and the current contents of Statistics_dic are sent with it.
        if (MM.useTalkingdata())
        {
            if (isAutoPay())
            {
                TalkingDataGA.OnEvent(Statistics.Event_MainID_AutoPayCancel + payItem, Statistics_dic);
            }
            else
            {
                TalkingDataGA.OnEvent(Statistics.Event_MainID_PayCancel + payItem, Statistics_dic);
            }

            // Emptied after sending so the next event starts clean.
            Statistics_dic.Clear();
        }
    }

    /// <summary>
    /// Records a payment outcome. The server statistic is sent only during auto-pay, as success or
    /// failure, with the original item and tag|item. The TalkingDataGA event is sent either way,
    /// with an auto-pay flag and a result text. Example: a successful CpPackage1 purchase outside
    /// auto-pay adds NO and the success text, then fires the pay event suffixed with CpPackage1.
    /// </summary>
    public static void StatisticsAutoPay(bool result, ItemBase payItem)
    {
        if (isAutoPay())
        {
            if (result)
                Statistics.sendSuc(Statistics.Event_MainID_AutoPay, RebuyItemName.ToString(), StatisticsString + "|" + payItem.GetItemName().ToString());
            else
                Statistics.sendFail(Statistics.Event_MainID_AutoPay, RebuyItemName.ToString(), StatisticsString + "|" + payItem.GetItemName().ToString());
        }

        if (MM.useTalkingdata())
        {
            if (isAutoPay())
            {
                // Add throws if the key is already present, so this relies on Statistics_dic being
                // empty on entry; the Clear after the event keeps it that way for the next call.
                Statistics_dic.Add(TextManager.GetText("STATISTICS_ISAUTOPAY"), "YES");
            }
            else
            {
                Statistics_dic.Add(TextManager.GetText("STATISTICS_ISAUTOPAY"), "NO");
            }
            // The result text is looked up through TextManager, so the value recorded follows
            // whatever those keys return.
            if (result)
            {
                Statistics_dic.Add(TextManager.GetText("STATISTICS_PAYRESULT"), TextManager.GetText("IAP_PURCHASE_SUCCESSFUL"));
            }
            else
            {
                Statistics_dic.Add(TextManager.GetText("STATISTICS_PAYRESULT"), TextManager.GetText("PURCHASE_FAILED_ERROR"));
            }
            // The event name is the pay event ID with the bought item's name appended, giving each
            // item its own event.
            TalkingDataGA.OnEvent(Statistics.Event_MainID_Pay + payItem.GetItemName().ToString(), Statistics_dic);
            Statistics_dic.Clear();
        }
    }

    /// <summary>
    /// Builds the purchase prompt from lead-in text, the entry's real-money price, currency text, a
    /// per-item description and closing text. Items without a case fall back to the enum name. The
    /// item must be in the catalogue, or GetItem throws. isshortage defaults to true; false changes
    /// the output only for CpPackage3 and MedalsPackage3.
    /// </summary>
    public static string getPayTips(ItemBase.ItemName itemname, bool isshortage = true)
    {
        // The price is joined with float's default ToString, so a whole-number price such as 30
        // appears without decimals.
        string tips = TextManager.GetText("PAY_TIP1") + GetItem(itemname).GetPrice().RMBPrice + TextManager.GetText("PAY_TIP_RMB") + TextManager.GetText("PAY_TIP2");
        switch (itemname)
        {
            case ItemBase.ItemName.CpPackage1:
                tips += TextManager.GetText("REAL_MONEY_CP1");
                break;
            case ItemBase.ItemName.CpPackage2:
                tips += TextManager.GetText("REAL_MONEY_CP2");
                break;
            case ItemBase.ItemName.CpPackage3:
                tips += TextManager.GetText("REAL_MONEY_CP3");
                break;
            case ItemBase.ItemName.CpPackage4:
                tips += TextManager.GetText("REAL_MONEY_CP4");
                break;
            case ItemBase.ItemName.CpPackage5:
                tips += TextManager.GetText("REAL_MONEY_CP5");
                break;
            case ItemBase.ItemName.MedalsPackage1:
                tips += TextManager.GetText("REAL_MONEY_MEDAL1");
                break;
            case ItemBase.ItemName.MedalsPackage2:
                tips += TextManager.GetText("REAL_MONEY_MEDAL2");
                break;
            case ItemBase.ItemName.MedalsPackage3:
                tips += TextManager.GetText("REAL_MONEY_MEDAL3");
                break;
            case ItemBase.ItemName.MedalsPackage4:
                tips += TextManager.GetText("REAL_MONEY_MEDAL4");
                break;
            case ItemBase.ItemName.MedalsPackage5:
                tips += TextManager.GetText("REAL_MONEY_MEDAL5");
                break;
            case ItemBase.ItemName.RookiePack:
                tips += TextManager.GetText("REAL_MONEY_ROOKIE");
                break;
            case ItemBase.ItemName.ValuePack:
                tips += TextManager.GetText("REAL_MONEY_VALUE");
                break;
            case ItemBase.ItemName.UnlockSpecialists:
                tips += TextManager.GetText("REAL_MONEY_TOPIC_UNLOCK");
                break;
            case ItemBase.ItemName.ZombieUnlock:
                tips += TextManager.GetText("REAL_MONEY_ZUNLOCK");
                break;
            case ItemBase.ItemName.Vip:
                tips += TextManager.GetText("REAL_MONEY_VIP_DOUBLER");
                break;
            case ItemBase.ItemName.SpecialPresent:
                tips += TextManager.GetText("REAL_MONEY_SPECIALPRESENT");
                break;
            case ItemBase.ItemName.FuliPack:
                tips += TextManager.GetText("REAL_MONEY_FULIPACKAGE");
                break;
            case ItemBase.ItemName.ReliveInGame:
                tips += TextManager.GetText("REAL_MONEY_RELIVEINGAME");
                break;
            case ItemBase.ItemName.ItemPack:
                tips += TextManager.GetText("REAL_MONEY_ITEMPACK");
                break;
            case ItemBase.ItemName.SpecialistPack_Flamer:
                tips += TextManager.GetText("REAL_MONEY_FLAMERPACK");
                break;
            case ItemBase.ItemName.SpecialistPack_MachineGunner:
                tips += TextManager.GetText("REAL_MONEY_MACHINEGUNNERPACK");
                break;
            case ItemBase.ItemName.Grenades_Sdk:
                tips += TextManager.GetText("ITEMSHOP_NAME_1");
                break;
            case ItemBase.ItemName.Bazooka_Sdk:
                tips += TextManager.GetText("ITEMSHOP_NAME_2");
                break;
            case ItemBase.ItemName.AirStrike_Sdk:
                tips += TextManager.GetText("ITEMSHOP_NAME_3");
                break;
			// These three cases append fixed literal text instead of a TextManager key, so their
			// text stays the same whatever TextManager returns.
			case ItemBase.ItemName.GuessAllBuy:
				tips += "全部购买";
				break;
			case ItemBase.ItemName.UnlockBonusLevel:
				tips += "经典战役";
				break;
			case ItemBase.ItemName.LegendPackage:
				tips += "传奇礼包";
				break;
            case ItemBase.ItemName.SupportPacks:
                tips += TextManager.GetText("REAL_MONEY_Support");
                break;
            // Example: Vip has its own case but CPx2 does not, so a CPx2 prompt contains the plain
            // text CPx2.
            default:
                tips += itemname.ToString();
                break;
        }
        // Closing text is added for every item, including the default case.
        tips += TextManager.GetText("PAY_TIP3");

        // The shortage variant throws away everything built above and uses a fixed literal
        // sentence for the two package-3 items. All other items keep the generic prompt.
        if (!isshortage)
        {
            if (itemname == ItemBase.ItemName.CpPackage3)
                tips = "您的金币不足,是否花费30元人民币购买90000金币？";
            else if (itemname == ItemBase.ItemName.MedalsPackage3)
                tips = "您的奖牌不足,是否花费30元人民币购买360奖牌？";
        }
        return tips;
    }
}
