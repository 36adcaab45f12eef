/*
 * Static upgrade tables. Two arrays give per-step shot counts and shoot cooldowns. A dictionary
 * maps five tiers each of Armor, Barrel, Boots, Magazine, Muzzle, Rank and Scope items to a float.
 * GetUpgradeValue reads the dictionary and SetUpgradeValue overwrites it at runtime; because it is
 * static, every caller sees the change.
 */
using System.Collections.Generic;
using ItemName = ItemBase.ItemName;
	
public static class UpgradeValues
{
    /// <summary>
    /// Both arrays hold six entries that line up by index: index 0 gives 3 shots and 0.533
    /// cooldown, and index 5 gives 14 shots and 0.15.
    /// </summary>
    public static int[] ShotCount = new int[] { 3, 6, 8, 10, 12, 14 };
    public static float[] ShootCooldown = new float[] { 0.533f, 0.4f, 0.32f, 0.266f, 0.225f, 0.15f };
    /// <summary>
    /// All Rank entries are 0.
    /// </summary>
    static Dictionary<ItemName, float> upgradeValues = new Dictionary<ItemName, float>()
    {
        { ItemName.Armor1, 50 },
        { ItemName.Armor2, 80 },
        { ItemName.Armor3, 150 },
        { ItemName.Armor4, 200 },
        { ItemName.Armor5, 250 },
        { ItemName.Barrel1, 0.600f },
        { ItemName.Barrel2, 1.000f },
        { ItemName.Barrel3, 2.000f },
        { ItemName.Barrel4, 3.000f },
        { ItemName.Barrel5, 4.000f },
        { ItemName.Boots1, 0.100f },
        { ItemName.Boots2, 0.200f },
        { ItemName.Boots3, 0.300f },
        { ItemName.Boots4, 0.400f },
        { ItemName.Boots5, 0.500f },
        { ItemName.Magazine1, 1.000f },
        { ItemName.Magazine2, 2.000f },
        { ItemName.Magazine3, 3.000f },
        { ItemName.Magazine4, 4.000f },
        { ItemName.Magazine5, 5.000f },
        { ItemName.Muzzle1, 0.150f },
        { ItemName.Muzzle2, 0.200f },
        { ItemName.Muzzle3, 0.250f },
        { ItemName.Muzzle4, 0.300f },
        { ItemName.Muzzle5, 0.350f },
        { ItemName.Rank1, 0.000f },
        { ItemName.Rank2, 0.000f },
        { ItemName.Rank3, 0.000f },
        { ItemName.Rank4, 0.000f },
        { ItemName.Rank5, 0.000f },
        { ItemName.Scope1, 0.500f },
        { ItemName.Scope2, 0.900f },
        { ItemName.Scope3, 1.200f },
        { ItemName.Scope4, 1.600f },
        { ItemName.Scope5, 4.000f }
    };

    public static float GetUpgradeValue(ItemName itemToCheck)
    {
        // The dictionary indexer throws KeyNotFoundException for an item not listed above.
        return upgradeValues[itemToCheck];
    }

    public static void SetUpgradeValue(ItemName itemToCheck, float f)
    {
        // Replaces an existing entry, or adds a new one if the item is not listed.
        upgradeValues[itemToCheck] = f;
    }
}
