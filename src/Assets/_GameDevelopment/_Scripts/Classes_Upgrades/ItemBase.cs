/*
 * Holds one inventory item: its name and category, a consumable flag, the current and maximum
 * amounts, and a description id that TextManager turns into text on request. IncreaseAmount caps
 * the amount at the maximum. The other mutators set the amount straight to zero or to the maximum,
 * or replace the description id. Two nested enums list every category and item name.
 */
using UnityEngine;

public class ItemBase
{

    /// <summary>
    /// Enum values follow declaration order, so inserting a member shifts the numbers of every
    /// later one. The As-String getters return these member names.
    /// </summary>
    public enum ItemCategory
    {
        None,
        Weapon,
        SpecialWeapon,
        Wearable,
        MissionItem,
        Specialist,
        PermanentBoosts,
        Uniforms,
        Upgrades,
        ZombieLevel,
        SpecialistUnlock,
        SpecialWeapon_Temp,
        NewYearPack,
        AllToTop,
        FuliPack,
        BonusLevel,
        GuessAllBuy
    }
    /// <summary>
    /// None is not the first member, so default(ItemName) is AirStrike rather than None.
    /// </summary>
    public enum ItemName
    {
        //------SPECIAL WEAPONS------
        AirStrike,
        Bazooka,
        Grenade,
        //------SUPPORT PACKS------
        Medipack,
        Intelpack,
        //-----------
        Paratrooper,
        SpeedBoost,
        //------SPECIALITST------
        DeltaForceSoldier,
        GrenadierSoldier,
        MedicSoldier,
        AirborneSoldier,
        MachineGunnerSoldier,
        FlamerSoldier,
        CPx2,
        XPx2,
        Vip,
        UnlockSpecialists,
        ZombieUnlock,
        SpecialPresent,

        //------UNIFORMS------
        Uniform01,
        Uniform02,
        Uniform03,
        Uniform04,
        Uniform05,
        Uniform06,
        Uniform07,
        Uniform08,
        Uniform09,
        Uniform10,
        Uniform11,
        Uniform12,
        Uniform13,
        Uniform14,
        Uniform15,
        Uniform16,
        Uniform17,
        Uniform18,
        Uniform19,
        Uniform20,
        Uniform21,
        Uniform22,
        Uniform23,
        Uniform24,
        Uniform25,
        Uniform26,
        Uniform27,
        Uniform28,
        Uniform29,
        Uniform30,

        Barrel1,
        Barrel2,
        Barrel3,
        Barrel4,
        Barrel5,
        Armor1,
        Armor2,
        Armor3,
        Armor4,
        Armor5,
        Scope1,
        Scope2,
        Scope3,
        Scope4,
        Scope5,
        Magazine1,
        Magazine2,
        Magazine3,
        Magazine4,
        Magazine5,
        Muzzle1,
        Muzzle2,
        Muzzle3,
        Muzzle4,
        Muzzle5,
        Boots1,
        Boots2,
        Boots3,
        Boots4,
        Boots5,
        Rank1,
        Rank2,
        Rank3,
        Rank4,
        Rank5,
        CpPackage1,
        CpPackage2,
        CpPackage3,
        CpPackage4,
        CpPackage5,
        MedalsPackage1,
        MedalsPackage2,
        MedalsPackage3,
        MedalsPackage4,
        MedalsPackage5,
        RookiePack,
        ValuePack,
        ZombieLevel1,
        ZombieLevel2,
        ZombieLevel3,
        DeltaForceSoldierUnlock,
        GrenadierSoldierUnlock,
        MedicSoldierUnlock,
        AirborneSoldierUnlock,
        MachineGunnerSoldierUnlock,
        FlamerSoldierUnlock,
        GatlingGunnerSoldierUnlock,
        GatlingGunnerSoldier,
        ZombieLevel4,
        AirStrike_Temp,
        Bazooka_Temp,
        Grenade_Temp,
        Relive,
        Resurrection,
        NewYearPack,
        FuliPack,
        ReliveInGame,
        ItemPack,
        SpecialistPack_Flamer,
        SpecialistPack_MachineGunner,
        Grenades_Sdk,
        Bazooka_Sdk,
        AirStrike_Sdk,
        LegendPackage,
        AllToTop,
        None,
        WeaponsBazooka,
        WeaponsFlame,
        WeaponsMachine,
        WeaponsShotgun,
        WeaponsGatling,
        WeaponsRocket,
        WeaponGift,
        WeaponRocketGift,
        GuessAllBuy,
        UnlockBonusLevel,
        SpecialistGift,
        SupportPacks
    }


    /// <summary>
    /// Key passed to TextManager.GetText each time GetDescription runs.
    /// </summary>
    string _DescriptionId;
    ItemName _itemName;
    ItemCategory _itemCategory;
    bool _isConsumable;
    /// <summary>
    /// Both initial zeros are overwritten by the constructor.
    /// </summary>
    int _maxAmount = 0;
    int _amount = 0;

    public ItemBase(ItemName name, ItemCategory category, bool consumable, int max, int current, string descId)
    {
        this._itemName = name;
        this._itemCategory = category;
        this._isConsumable = consumable;
        this._maxAmount = max;
        this._amount = current;
        this._DescriptionId = descId;
    }

    /// <summary>
    /// Items built without a description id get "NoUse" as their key.
    /// </summary>
    public ItemBase(ItemName name, ItemCategory category, bool consumable, int max, int current)
        : this(name, category, consumable, max, current, "NoUse")
    {
    }

    /// <summary>
    /// Lists every field, including the raw description id rather than its text.
    /// </summary>
    public override string ToString()
    {
        return "Item: " + GetItemNameAsString() + " category: " + GetItemCategoryAsString() + " consumable: " + _isConsumable + " maxAmount: " + _maxAmount + " amount: " + _amount + " description id: " + _DescriptionId;
    }

    //------- Getters --------
    public ItemName GetItemName()
    {
        return _itemName;
    }

    public string GetItemNameAsString()
    {
        return _itemName.ToString();
    }

    public ItemCategory GetItemCategory()
    {
        return _itemCategory;
    }

    public string GetItemCategoryAsString()
    {
        return _itemCategory.ToString();
    }

    public bool IsConsumable()
    {
        return _isConsumable;
    }

    public int GetMaxAmount()
    {
        return _maxAmount;
    }

    public int GetAmount()
    {
        return _amount;
    }

    /// <summary>
    /// Also false when the amount has gone negative.
    /// </summary>
    public bool IsAmountMoreThanZero()
    {
        return _amount > 0;
    }

    //--------- Others Methods -----------
    public void IncreaseAmount(int increase)
    {
        // Negative increases are accepted. With amount 3 and max 5, +4 gives 7, which is clamped
        // to 5. 1 + (−3) gives −2, which is logged but kept.
        _amount += increase;

        if (_amount > _maxAmount)
        {
            Debug.Log("max amount reached with " + GetItemNameAsString());
            _amount = _maxAmount;
        }


        if (_amount < 0)
        {
            Debug.Log("amount is below zero with " + GetItemNameAsString());
        }

    }

    public void SetAmountToZero()
    {
        _amount = 0;
    }

    public void SetAmountToMax()
    {
        // Takes the maximum fixed at construction.
        _amount = _maxAmount;
    }

    public string GetDescription()
    {
        // Looks up the text on every call. Nothing is cached.
        return TextManager.GetText(_DescriptionId); ;
    }

    public void SetDescriptionId(string newDescriptionId)
    {
        _DescriptionId = newDescriptionId;
    }

}
