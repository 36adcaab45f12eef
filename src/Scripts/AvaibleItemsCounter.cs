/*
 * Counts shop entries the player can buy right now with their current command points and dog tags,
 * in three groups: available specialists, unbought uniforms and next upgrade levels.
 */
using UnityEngine;

public class AvaibleItemsCounter : MonoBehaviour {
    //one array with all items
    private static PlayerPurchasedStuff.ItemType[] specialistList = new PlayerPurchasedStuff.ItemType[]{
        PlayerPurchasedStuff.ItemType.grenadier,
        PlayerPurchasedStuff.ItemType.airborne,
        PlayerPurchasedStuff.ItemType.medic,
        PlayerPurchasedStuff.ItemType.machineGunner,
        PlayerPurchasedStuff.ItemType.flamer,
        PlayerPurchasedStuff.ItemType.deltaForce,
        PlayerPurchasedStuff.ItemType.gatlingGunner
    };

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// A specialist counts only if SpecialistsLogic reports it available and its shop item is
    /// affordable.
    /// </summary>
    public int CalculateSpecialists()
    {
        int value = 0;
        for (int iter = 0; iter < specialistList.Length; iter++)
        {
            if (SpecialistsLogic.IsSpecialistAvailable(specialistList[iter]))
            {
                ShopItem item = ShopInventory.GetItem(SpecialistsLogic.GetShopItem(specialistList[iter]));
                if (item.CanPlayerAfford(CommandPoints.GetCommandPoints(), DogTags.GetDogTags()))
                {
                    value++;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Uniforms already bought are skipped; every unbought uniform the player can afford adds one.
    /// </summary>
    public int CalculateUniforms()
    {
        int value = 0;
        foreach (ShopItem item in ShopInventory.GetItemsOfCategory(ItemBase.ItemCategory.Uniforms))
        {
            if (!ShopInventory.IsItemBought(item.GetItemName()))
            {
                if (item.CanPlayerAfford(CommandPoints.GetCommandPoints(), DogTags.GetDogTags()))
                {
                    value++;
                }
            }
        }
        return value;
    }

    public int CalculateUpgrades()
    {
        int value = 0;
        // Casts 1 through 7 to PlayerUpgrades.Type and looks up the shop item for each type's
        // current level. A type counts when that item is unbought, the level is below 5 and the
        // player can afford the item. The item is fetched before the level check, so GetItemBase
        // also receives level 5.
        for (int iter = 1; iter <= 7; iter++)
        {
            PlayerUpgrades.Type type = (PlayerUpgrades.Type)iter;
            int currLevel = PlayerUpgrades.GetLevel(type);
            ShopItem item = ShopInventory.GetItem(PlayerUpgrades.GetItemBase(type, currLevel));
            if (!ShopInventory.IsItemBought(item.GetItemName()) && currLevel < 5 && item.CanPlayerAfford(CommandPoints.GetCommandPoints(), DogTags.GetDogTags()))
            {
                value++;
            }
        }
        return value;
    }
}
