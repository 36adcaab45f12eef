/*
 * Extends ItemBase with shop data: a price in cp, medals and RMB, lock and availability flags, an
 * optional DLC link, and an optional parent item. The constructor sets the price, flags and link,
 * and the other methods read or change them later. CanPlayerAfford compares the player's funds
 * against whichever currencies have a positive price. Restock refills only Intelpack and
 * Specialist items to their maximum.
 */
using System;
using System.Text;
using ItemName = ItemBase.ItemName;
using ItemCategory = ItemBase.ItemCategory;

public class ShopItem : ItemBase
{
    /// <summary>
    /// Returned by value from GetPrice, so changing the copy leaves the item unchanged; use
    /// SetPrice instead.
    /// </summary>
    public struct ShopPrice
    {
        public int cpPrice;
        public int medalPrice;
        public float RMBPrice;
    }

    string DLClink;
    bool isAvailable;
    bool isLocked;

    ShopPrice itemPrice;
    ItemName parentItem;
    /// <summary>
    /// Stays false until SetParent runs; before that, GetParent returns the enum's default value.
    /// </summary>
    bool doesHaveParent;
	
	public ShopItem (ItemName name, ItemCategory category, bool consumable, int max, int current, string descId,
		int cps, int medals, bool locked, bool available, string link = "", float RMB = 0) : base (name, category, consumable, max, current, descId)
    {
        itemPrice.cpPrice = cps;
        itemPrice.medalPrice = medals;
        itemPrice.RMBPrice = RMB;
        isLocked = locked;
        isAvailable = available;
        DLClink = link;
    }

    /// <summary>
    /// Leaves out RMBPrice and the parent item.
    /// </summary>
    public override string ToString()
    {

        StringBuilder t = new StringBuilder();
        t.Append(base.ToString());
        t.Append(" cpPrice: ");
        t.Append(itemPrice.cpPrice);
        t.Append(" medalPrice: ");
        t.Append(itemPrice.medalPrice);
        t.Append(" locked: ");
        t.Append(isLocked);
        t.Append(" available: ");
        t.Append(isAvailable);
        t.Append(" DLClink: ");
        t.Append(DLClink);
        return t.ToString();
    }

    public ShopPrice GetPrice()
    {
        return itemPrice;
    }

    /// <summary>
    /// RMBPrice is not touched here.
    /// </summary>
    public void SetPrice(int cp, int medal)
    {
        itemPrice.cpPrice = cp;
        itemPrice.medalPrice = medal;
    }

    /// <summary>
    /// If both prices are below 1, the item is never affordable. If only one currency has a
    /// positive price, only that one is checked. If both are positive, either one is enough: with a
    /// price of 100 cp and 5 medals, 50 cps and 5 medals returns true.
    /// </summary>
    public bool CanPlayerAfford(int cps, int medals)
    {
        if (itemPrice.medalPrice < 1 && itemPrice.cpPrice < 1) { return false; }
        if (itemPrice.medalPrice < 1)
        {
            if (cps < itemPrice.cpPrice) { return false; }
            return true;
        }
        if (itemPrice.cpPrice < 1)
        {
            if (medals < itemPrice.medalPrice) { return false; }
            return true;
        }
        if (cps < itemPrice.cpPrice && medals < itemPrice.medalPrice) { return false; }
        return true;
    }

    public bool IsDLCItem()
    {
        // A link needs at least two characters to count; the default "" means no DLC.
        if(DLClink != null && DLClink != String.Empty && DLClink.Length > 1) { return true; }
        return false;
    }

    public string GetDLClink()
    {
        return DLClink;
    }

    public bool IsLocked()
    {
        return isLocked;
    }

    public void LockItem()
    {
        isLocked = true;
    }

    public void UnlockItem()
    {
        isLocked = false;
    }

    public bool IsAvailable()
    {
        return isAvailable;
    }

    public void MakeItemAvailable()
    {
        isAvailable = true;
    }

    public void MakeItemUnavailable()
    {
        isAvailable = false;
    }

    public bool HasParent()
    {
        return doesHaveParent;
    }

    public void SetParent(ItemName itemName)
    {
        doesHaveParent = true;
        parentItem = itemName;
    }

    public ItemName GetParent()
    {
        return parentItem;
    }

    public void Restock()
    {
        if(GetItemName() == ItemName.Intelpack)
            SetAmountToMax();
        else if(GetItemCategory() == ItemCategory.Specialist)
            SetAmountToMax();
    }

    /// <summary>
    /// True only for single-unit items whose amount is 0.
    /// </summary>
    public bool IsBought()
    {
        if(GetMaxAmount() == 1 && GetAmount() == 0)
            return true;
        return false;
    }

}
