/*
 * Handles the buttons of a recommendation dialog that sells packs. Real-money packs pass the
 * item's link and payment tips to IAPagent.StartPurchase and then close. Packs priced in dog tags
 * check the balance; if it is enough they deduct it, grant the items, save and close, and
 * otherwise they pass this component and the method's name to ShopInventory.setRebuyItem. close
 * reports a cancel to MMSDK.BuySDKEvent unless a purchase is in progress, then destroys
 * RecommendDlg. The medal gift methods also send click statistics, plus TalkingData events when
 * MM.useTalkingdata() is true, whether or not the purchase went through.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecommendLogic : MonoBehaviour {
    /// <summary>
    /// Set in Awake. MapSlider ignores swipes whenever this is non-null.
    /// </summary>
    public static RecommendLogic Instance = null;

    public Transform RecommendDlg;


 

    private void Awake()
    {
        Instance = this;
    }
    
    // Update is called once per frame
    void Update () {
    
    }


    public void BuyValue()
    {
        // StartPurchase is called before close, so close checks IsPurchaseHappening after the
        // purchase has been started.
        IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.ValuePack).GetDLClink(), ShopInventory.getPayTips(ItemBase.ItemName.ValuePack, true));
        close();
    }

    public void BuySpecialPresent()
    {

        IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.SpecialPresent).GetDLClink(), ShopInventory.getPayTips(ItemBase.ItemName.SpecialPresent, true));
        close();
    }

    public void BuyRookie()
    {

        IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.RookiePack).GetDLClink(), ShopInventory.getPayTips(ItemBase.ItemName.RookiePack, true));
        close();
    }

    /// <summary>
    /// 支援包
    /// </summary>
    public void BuySupportPack()
    {
        IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.SupportPacks).GetDLClink(), ShopInventory.getPayTips(ItemBase.ItemName.SupportPacks, true));
        close();
    }
    
    public void BuySuperProp()
    {
        ShopItem shopItem = ShopInventory.GetItem(ItemBase.ItemName.ItemPack);
        // CanPlayerAfford gets 0 as its first argument and the current dog-tag balance as its
        // second.
        if (shopItem.CanPlayerAfford(0, DogTags.GetDogTags()))
        {
            // Deduction, grants and save all come before close, so on this branch the dialog goes
            // away only after the purchase is stored.
            DogTags.ReduceDogTags(shopItem.GetPrice().medalPrice);

            PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, 8);
            PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 8);
            PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, 8);
            SaveSystem.Save();
            close();
        }
        else
        {
            int level = MenuProperties.nextLevel;
            int star = LevelStatics.GetLevelStars();
            // Rebuy payload has the form 0|price|mission|1|1, where mission is level*10+stars. For
            // example, price 100, level 5 and 3 stars give 0|100|53|1|1.
            string pay = "0|" + shopItem.GetPrice().medalPrice + "|" + (level*10 + star) + "|1|1";
            // Not enough dog tags: nothing is granted and the dialog stays open. The shop gets
            // this component and this method's name.
            ShopInventory.setRebuyItem(shopItem.GetItemName(), this, "BuySuperProp", pay, true);
        }

        // Runs on both branches, so every press is logged, bought or not. entry is YES in any
        // scene other than MainMenuNew.
        string mission = string.Empty + (MenuProperties.nextLevel*10 + LevelStatics.GetLevelStars());
        string entry = (Application.loadedLevelName != "MainMenuNew") ? "YES" : "NO";
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, ItemBase.ItemName.ItemPack.ToString(), mission + "|" + entry);

        if (MM.useTalkingdata())
        {
            var dic = new Dictionary<string, object>();
            dic.Add(TextManager.GetText("STATISTICS_MISSION"), mission);
            TalkingDataGA.OnEvent(ItemBase.ItemName.ItemPack.ToString() + "_InGame_" + entry, dic);
        }
    }
   
    public void BuyNewYear()
    {
        // Owning either item counts as already bought: there is no charge, only an icon reset and
        // close.
        if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.NewYearPack) || PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Uniform17))
        {

            NewYearIconManager.reset();
            
            close();

            return;
        }

        int price = ShopInventory.GetItem(ItemBase.ItemName.NewYearPack).GetPrice().medalPrice;
        // Compares the raw medal price here, not the CanPlayerAfford check that the gift methods
        // use.
        if (DogTags.GetDogTags() < price)
        {
            ShopInventory.setRebuyItem(ItemBase.ItemName.NewYearPack, this, "BuyNewYear", string.Empty, true);
        }
        else
        {
            DogTags.ReduceDogTags(price);
            ShopInventory.BuyItem(ItemBase.ItemName.NewYearPack);
            ShopInventory.BuyItem(ItemBase.ItemName.Uniform17);
            // Adds the same GameSettings amount both as current and as permanent command points.
            CommandPoints.AddCommandPoints(GameSettings.NewYear_Cp);
			CommandPoints.AddPermanentCommandPoints(GameSettings.NewYear_Cp);
            PlayerInventory.AddAmount(ItemBase.ItemName.Grenade, GameSettings.NewYear_GrenadeNum);
            PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, GameSettings.NewYear_BazookaNum);
            PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, GameSettings.NewYear_AirstrikeNum);
            Uniforms.SetUniform(Uniforms.UniformTypes.UNIFORM17);
            SaveSystem.Save();

            // Refreshes the squad screen's uniforms only if SquadUI is in the scene.
            GameObject go = GameObject.Find("SquadUI");
            if (go != null)
            {
                go.GetComponent<SquadLogic>().UpdateUniforms();
            }

            if (MM.useTalkingdata())
            {
                var dic = new Dictionary<string, object>();
                dic.Add("狮王礼包", 1);
                TalkingDataGA.OnEvent("狮王礼包", dic);
            }

            NewYearIconManager.reset();

            close();
        }
    }


    public void BuyFuli()
    {
        IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.FuliPack).GetDLClink(), ShopInventory.getPayTips(ItemBase.ItemName.FuliPack, true));
        close();
    }

    public void BuyZombieUnlock()
    {
        IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.ZombieUnlock).GetDLClink(), ShopInventory.getPayTips(ItemBase.ItemName.ZombieUnlock, true));
        close();
    }
    public void BuyBonusUnlock()
    {
        // Fixed price of 80 dog tags, used in the check, the deduction and the rebuy call.
        if (DogTags.GetDogTags() >= 80)
        {
            DogTags.ReduceDogTags(80);
            // This PlayerPrefs key records the unlock. The map's current mission is then set again
            // if MapScreen/UI exists.
            PlayerPrefs.SetString("BonusBuyLevelOpen_", "Have");

            if (GameObject.Find("MapScreen/UI") != null)
            {
                GameObject.Find("MapScreen/UI").GetComponent<MapScreenLogic>().SetCurrentMission(MenuProperties.nextLevel, MenuProperties.currentLevelType);
            }

            close();

            if (MM.useTalkingdata())
            {
                var dic = new Dictionary<string, object>();
                dic.Add("赏金", 1);
                TalkingDataGA.OnEvent("赏金模式", dic); 
            }
        }
        else
        {
            // The payload holds only the zero and the price. The item passed is None, and 80 is
            // also passed as a separate argument.
            string pay = "0|" + 80;
            ShopInventory.setRebuyItem(ItemBase.ItemName.None, this, "BuyBonusUnlock", pay, 80, true);
        }
    }

    public void close()
    {
        // A cancel is reported only when no purchase is in progress and the event has a
        // subscriber.
        if (!IAPagent.IsPurchaseHappening() && MMSDK.BuySDKEvent != null)
        {
            MMSDK.BuySDKEvent(PopupResult.Cancel, IAPagent.GetPurchaseProduct());
        }

        // Destroys the object held in RecommendDlg; a null reference is skipped.
        if (RecommendDlg != null)
        {
            Destroy(RecommendDlg.gameObject);
        }
    }

    public void buyVIP()
    {

        IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.Vip).GetDLClink(), ShopInventory.getPayTips(ItemBase.ItemName.Vip, true));
        close();
    }

    public void OpenGumi()
    {
        Debug.Log("OpenURL(");

        string defalutGumiURL = "http://games.example/go/promo";
        // Uses the link from activity entry "88" when it is non-empty, and falls back to the
        // default otherwise.
        if (!string.IsNullOrEmpty(AndroidToU3DUIMsgCtrl.AllActivityType["88"].Getg1()))
        {
            Application.OpenURL(AndroidToU3DUIMsgCtrl.AllActivityType["88"].Getg1());
        }
        else
        {
            Application.OpenURL(defalutGumiURL);
        }
        close();
    }

    //武器礼包
    public void BuyWeaponGift()
    {
        ShopItem shopItem = ShopInventory.GetItem(ItemBase.ItemName.WeaponGift);
        // Grants the gift marker item plus the flame and shotgun weapons, then deducts the price.
        if (shopItem.CanPlayerAfford(0, DogTags.GetDogTags()))
        {
            ShopInventory.BuyItem(ItemBase.ItemName.WeaponGift);
            ShopInventory.BuyItem(ItemBase.ItemName.WeaponsFlame);
            ShopInventory.BuyItem(ItemBase.ItemName.WeaponsShotgun);
            DogTags.ReduceDogTags(shopItem.GetPrice().medalPrice);
            // SetGiftState is called only when a squad screen instance exists.
            if (SquadLogic.GetInstance() != null)
            {
                SquadLogic.GetInstance().SetGiftState();
            }

            SaveSystem.Save();
            close();
        }
        else
        {
            int level = MenuProperties.nextLevel;
            int star = LevelStatics.GetLevelStars();
            string pay = "0|" + shopItem.GetPrice().medalPrice + "|" + (level * 10 + star) + "|1|1";
            ShopInventory.setRebuyItem(shopItem.GetItemName(), this, "BuyWeaponGift", pay, true);
        }

        string mission = string.Empty + (MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars());
        string entry = (Application.loadedLevelName != "MainMenuNew") ? "YES" : "NO";
        // Logged under the ItemPack name with the same mission|entry payload as BuySuperProp.
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, ItemBase.ItemName.ItemPack.ToString(), mission + "|" + entry);

        if (MM.useTalkingdata())
        {
            var dic = new Dictionary<string, object>();
            dic.Add(TextManager.GetText("STATISTICS_MISSION"), mission);
            TalkingDataGA.OnEvent(ItemBase.ItemName.ItemPack.ToString() + "_InGame_" + entry, dic);
        }
    }

    public void BuyWeaponsRocket()
    {
        ShopItem shopItem = ShopInventory.GetItem(ItemBase.ItemName.WeaponRocketGift);
        if (shopItem.CanPlayerAfford(0, DogTags.GetDogTags()))
        {
            // Grants the rocket gift marker, the rocket weapon and 15 air strikes.
            ShopInventory.BuyItem(ItemBase.ItemName.WeaponRocketGift);
            ShopInventory.BuyItem(ItemBase.ItemName.WeaponsRocket);
            PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, 15);
            DogTags.ReduceDogTags(shopItem.GetPrice().medalPrice);
            if (SquadLogic.GetInstance() != null)
            {
                SquadLogic.GetInstance().SetGiftState();
            }

            SaveSystem.Save();
            close();
        }
        else
        {
            int level = MenuProperties.nextLevel;
            int star = LevelStatics.GetLevelStars();
            string pay = "0|" + shopItem.GetPrice().medalPrice + "|" + (level * 10 + star) + "|1|1";
            // Same rebuy payload as the other gifts, under this method's name.
            ShopInventory.setRebuyItem(shopItem.GetItemName(), this, "BuyWeaponsRocket", pay, true);
        }

        string mission = string.Empty + (MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars());
        string entry = (Application.loadedLevelName != "MainMenuNew") ? "YES" : "NO";
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, ItemBase.ItemName.ItemPack.ToString(), mission + "|" + entry);

        if (MM.useTalkingdata())
        {
            var dic = new Dictionary<string, object>();
            dic.Add(TextManager.GetText("STATISTICS_MISSION"), mission);
            TalkingDataGA.OnEvent(ItemBase.ItemName.ItemPack.ToString() + "_InGame_" + entry, dic);
        }
    }

    //专家礼包
    public void BuySpecialistGift()
    {
        ShopItem shopItem = ShopInventory.GetItem(ItemBase.ItemName.SpecialistGift);
        if (shopItem.CanPlayerAfford(0, DogTags.GetDogTags()))
        {
            ShopInventory.BuyItem(ItemBase.ItemName.SpecialistGift);
            // Buys the airborne, medic and machine gunner specials permanently through
            // SpecialData.
            SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.airborne);
            SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.medic);
            SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.machineGunner);
            DogTags.ReduceDogTags(shopItem.GetPrice().medalPrice);
            if (SquadLogic.GetInstance() != null)
            {
                SquadLogic.GetInstance().SetGiftState();
            }

            SaveSystem.Save();
            close();
        }
        else
        {
            int level = MenuProperties.nextLevel;
            int star = LevelStatics.GetLevelStars();
            string pay = "0|" + shopItem.GetPrice().medalPrice + "|" + (level * 10 + star) + "|1|1";
            // Not affordable: hands this component and the name BuySpecialistGift to the shop, and
            // nothing is granted.
            ShopInventory.setRebuyItem(shopItem.GetItemName(), this, "BuySpecialistGift", pay, true);
        }

        string mission = string.Empty + (MenuProperties.nextLevel * 10 + LevelStatics.GetLevelStars());
        string entry = (Application.loadedLevelName != "MainMenuNew") ? "YES" : "NO";
        Statistics.sendSuc(Statistics.Event_MainID_BtnClick, ItemBase.ItemName.ItemPack.ToString(), mission + "|" + entry);

        if (MM.useTalkingdata())
        {
            var dic = new Dictionary<string, object>();
            dic.Add(TextManager.GetText("STATISTICS_MISSION"), mission);
            TalkingDataGA.OnEvent(ItemBase.ItemName.ItemPack.ToString() + "_InGame_" + entry, dic);
        }
    }
}
