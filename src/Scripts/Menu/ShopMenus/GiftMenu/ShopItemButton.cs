/*
 * A shop entry that shows its item's RMB price and forwards clicks to the RealMoneyMenuNewWeChat
 * in logic. It deactivates itself when it has no item or a negative GiftIndex. UpdateState, called
 * when the pay type changes, hides items priced above 30 unless large billing is on and the pay
 * type is not 1. SetGiftState marks specialist packs that are already owned.
 */
using UnityEngine;

public class ShopItemButton : MonoBehaviour {
    public ItemBase.ItemName itemId;
    public RealMoneyMenuNewWeChat logic;
    public int GiftIndex;

    public SpriteText Medal_NameText;
    public SpriteText Medal_PresentedText;
    public SpriteText Medal_PriceText;
    public Transform Icon;
    public UIActionBtn Button;

    public GameObject giftHave;
    private bool HavePurchased;
    

    public bool init;
    private void Start()
    {
        DisplayItem();

        SetGiftState();
    }

    /// <summary>
    /// Hides the owned marker first. For GiftIndex above 1, it shows the marker again and sets
    /// HavePurchased when SpecialData records the machine gunner or flamer pack as bought.
    /// HavePurchased is never cleared afterwards.
    /// </summary>
    public void SetGiftState()
    {
        if ((bool)giftHave)
        {
            giftHave.SetActive(false);
        }

        if (GiftIndex > 1)
        {
            switch (itemId)
            {
                case ItemBase.ItemName.SpecialistPack_MachineGunner:
                    if (SpecialData.GetInstance().isMachineBuy)
                    {
                        giftHave.SetActive(true);
                        HavePurchased = true;
                    }

                    break;
                case ItemBase.ItemName.SpecialistPack_Flamer:
                    if (SpecialData.GetInstance().isFlamerBuy)
                    {
                        giftHave.SetActive(true);
                        HavePurchased = true;
                    }

                    break;
            }
        }

    }

    public void Click()
    {
        logic.StartPurchase(itemId);
    }

    public void Click_Coin()
    {
        logic.StartPurchase(itemId);
    }

    /// <summary>
    /// Ignored for owned packs; the name label's text is passed on as the gift name.
    /// </summary>
    public void Click_Gift()
    {
        if (!HavePurchased)
            logic.StartGift(itemId,Medal_NameText.text, GiftIndex, this);
    }

    /// <summary>
    /// Writes the price only once unless force is true; items with no item or a negative GiftIndex
    /// are deactivated instead.
    /// </summary>
    public void DisplayItem(bool force = false)
    {
        if (!init || force)
        {
            init = true;
            if (itemId != ItemBase.ItemName.None && GiftIndex >= 0)
            {
                Medal_PriceText.Text = ShopInventory.GetItem(itemId).GetPrice().RMBPrice + " 元";
            }
            else
            {
                HideItem();
            }
        }
    }

    public void HideItem()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 控制显示与隐藏
    /// </summary>
    /// <param name="isLargeBilling">T or F</param>
    public void UpdateState(bool isLargeBilling)
    {
        if (itemId != ItemBase.ItemName.None && GiftIndex >= 0)
        {
            // For example, a 30 yuan item always shows, while a 40 yuan item shows only with large
            // billing on and a pay type other than 1.
            if (ShopInventory.GetItem(itemId).GetPrice().RMBPrice > 30)
            {
                if (MM.nPayType == 1 || !isLargeBilling)
                {
                    gameObject.SetActive(false);
                    return;
                }
            }

            gameObject.SetActive(true);
            SetGiftState();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
