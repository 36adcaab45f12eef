/*
 * Receives string callbacks on a GameObject named MMSDK, the receiver name that MM hands to the
 * Android activity for payment and login results, and turns each string into game state changes.
 * Payment results go first to IAPdebugBuy and then to any BuySDKEvent subscribers. Gift strings
 * grant currency, items, VIP time and unlocks, then show one popup and save. The remaining
 * handlers store settings in static fields after range checks. MM creates this object on demand,
 * and Start keeps it alive across scene loads so later callbacks still find it by name.
 */
using UnityEngine;

public class MMSDK : MonoBehaviour
{
    /// <summary>
    /// Starts as "1" and is overwritten whenever the smsType callback arrives.
    /// </summary>
    public static string smstype = "1";
    /// <summary>
    /// Receives the popup result and the product reported by IAPagent; every call site null-checks
    /// it, so having no subscribers is allowed.
    /// </summary>
    public static System.Action<PopupResult, string> BuySDKEvent;
	public static GameObject buyObj;
	private static string type;
	private string duihuanType;
    void Start()
    {
        // Without this, a scene change would destroy the receiver and the next callback would have
        // no object to reach until MM creates a new one.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Only the first '|'-separated field is read: "0|..." is success (OK), "1|..." is failure
    /// (Close), and anything else, including "2", is treated as cancel. The product comes from
    /// IAPagent, not from the callback text.
    /// </summary>
    void paycode(string code)
    {
        print("MMSDK.paycode( " + code + " ) //0:成功，1:失败，2:关闭");
        string[] arr = code.Split('|');
        if (arr[0].Equals("0"))
        {
            IAPdebugBuy.Instance.CallPurchaseResult(true);
			// Runs on every successful purchase, whatever product was bought.
			Sevendaybuy.buyaward ();
            if (BuySDKEvent != null)
            {
                BuySDKEvent(PopupResult.OK, IAPagent.GetPurchaseProduct());
            }
        }
        else if (arr[0].Equals("1"))
        {
            IAPdebugBuy.Instance.CallPurchaseResult(false);
            if (BuySDKEvent != null)
            {
                BuySDKEvent(PopupResult.Close, IAPagent.GetPurchaseProduct());
            }
        }
        else
        {
            IAPdebugBuy.Instance.CallPurchaseResultCancel();
            if (BuySDKEvent != null)
            {
                BuySDKEvent(PopupResult.Cancel, IAPagent.GetPurchaseProduct());
            }
        }
    }
	/// <summary>
	/// Overwrites the static smstype so later readers see the value most recently sent by the
	/// activity.
	/// </summary>
	void smsType(string smstype1){
		print ("smstype"+smstype1);
		smstype=smstype1;
				}

    /// <summary>
    /// Marks the auto-purchase as cancelled in the shop, tells IAPdebugBuy, and then resumes the
    /// game in that order.
    /// </summary>
    void onPayCancel(string product)
    {
        ShopInventory.onAutoPayCancel(product);
        IAPdebugBuy.Instance.CallPurchaseResultCancel();
        PauseGame.Unpause();
    }

    /// <summary>
    /// Expects entries such as "0#100|2#3", meaning type#count separated by '|'; that example adds
    /// 100 command points and 3 grenades. Text for each grant is appended to one message that is
    /// shown once after the loop.
    /// </summary>
    void onSendPresents(string Presents)
    {
        string txt = TextManager.GetText("GETPRESENT_TITLE") + "\n";
        Debug.Log(txt);
        string[] presents = Presents.Split('|');
        int size = presents.Length;

        Debug.Log("" + size);
        for (int i = 0; i < size; i++)
        {
            string[] singlePresent = presents[i].Split('#');
            // Entries that do not split into exactly two fields are skipped, but txt is still
            // logged for them.
            if (singlePresent.Length == 2)
            {
                int present_type = -1;
                int num = 0;
                // A parse failure leaves num at 0, so the num > 0 check below skips the entry.
                // Zero, negative or unknown type values also grant nothing.
                try
                {
                    present_type = int.Parse(singlePresent[0]);
                    num = int.Parse(singlePresent[1]);
                }
                catch
                {
                }
                if (num > 0)
                {
                    switch (present_type)
                    {
                        case 0:
                            {//平均点券
                                CommandPoints.AddCommandPoints(num);
                                txt += "" + num + TextManager.GetText("COMMAND_POINTS") + "  ";
                            }
                            break;
                        case 1:
                            {//平均军勋
                                DogTags.AddDogTags(num);
                                txt += "" + num + TextManager.GetText("MEDALS") + "  ";
                                if (MM.useTalkingdata())
                                {
                                    TDGAVirtualCurrency.OnReward(num,"兑换码");
                                }
                            }
                            break;
                        case 2:
                            {//平均手雷
                                PlayerInventory.AddAmount(ItemBase.ItemName.Grenade,num);
                                txt +=""+num+TextManager.GetText("PIECES_ABBREVIATION")+TextManager.GetText("GRENADE") +"  ";
                            }
                            break;
                        case 3:
                            {//火箭筒
                                PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka, num);
                                txt += "" + num + TextManager.GetText("PIECES_ABBREVIATION") + TextManager.GetText("BAZOOKA") + "  ";
                            }
                            break;
                        case 4:
                            {//空袭
                                PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike, num);
                                txt += "" + num + TextManager.GetText("PIECES_ABBREVIATION") + TextManager.GetText("AIRSTRIKE") + "  ";
                            }
                            break;
                        case 5:
                            {//VIP					
							    txt += "" + num + TextManager.GetText("TEXT_DAY") + TextManager.GetText("REAL_MONEY_VIP_DOUBLER") + "  ";
                                // When VIP is already owned, its stored end date is extended.
                                // Otherwise VIP starts from now and also grants the first-time
                                // extras below.
                                if (PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Vip))
                                {
                                    string local = PlayerPrefs.GetString("VipEndDate");
                                    // VipEndDate holds DateTime ticks as a string, written by the
                                    // branches below; for example, num 7 pushes the stored end
                                    // date seven days later.
                                    long remoteTime = long.Parse(local);
                                    MenuProperties.VipEndDate = new System.DateTime(remoteTime).AddDays(num).Ticks;
                                    PlayerPrefs.SetString("VipEndDate", MenuProperties.VipEndDate.ToString());
                                    VIPManager.Refresh();
                                }
                                else
                                {
                                    // A new VIP of num 30 ends 30 days after the current local
                                    // time.
                                    MenuProperties.VipEndDate = System.DateTime.Now.AddDays(num).Ticks;
                                    PlayerPrefs.SetString("VipEndDate", MenuProperties.VipEndDate.ToString());
                                    VIPManager.Refresh();

                                    // Only a first-time VIP raises both the maximum and remaining
                                    // bonus-level counts, and it grants the XP and CP doublers and
                                    // marks them sold out.
                                    BonusLevelManager.bonusLevelData.MaxNum += BonusLevelManager.AddMaxUpper;
                                    BonusLevelManager.bonusLevelData.RemainNum += BonusLevelManager.AddMaxUpper;
                                    PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.Vip);

                                    if (GameObject.Find("MapScreen/UI") != null)
                                    {
                                        GameObject.Find("MapScreen/UI").GetComponent<MapScreenLogic>().SetCurrentMission(MenuProperties.nextLevel, MenuProperties.currentLevelType);
                                    }

                                    PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.XPx2);
                                    ShopInventory.SetToSoldOut(ItemBase.ItemName.XPx2);
                                    PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.xp2);
								
                                    PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.CPx2);
                                    ShopInventory.SetToSoldOut(ItemBase.ItemName.CPx2);
                                    PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.cp2);

                                }
							
                            }
                            break;
						case 6:
						    {
							    txt += "" + num + TextManager.GetText("TEXT_DAY") + "榴弹兵!";
							    SpecialData.GetInstance ().BuySpecialDays (PlayerPurchasedStuff.ItemType.grenadier,num);
                            }
                            break;
						case 7:
						    {
							    txt += "" + num + TextManager.GetText("TEXT_DAY") + "空降兵!";
							    SpecialData.GetInstance ().BuySpecialDays (PlayerPurchasedStuff.ItemType.airborne,num);
                            }
                            break;
						case 8:
						    {
							    txt += "" + num + TextManager.GetText("TEXT_DAY") + "医疗兵!";
							    SpecialData.GetInstance ().BuySpecialDays (PlayerPurchasedStuff.ItemType.medic,num);
                            }
                            break;
						case 9:
						    {
							    txt += "" + num + TextManager.GetText("TEXT_DAY") + "机枪兵!";
							    SpecialData.GetInstance ().BuySpecialDays (PlayerPurchasedStuff.ItemType.machineGunner,num);
                            }
                            break;
						case 10:
						    {
							    txt += "" + num + TextManager.GetText("TEXT_DAY") + "火焰枪手!";
							    SpecialData.GetInstance ().BuySpecialDays (PlayerPurchasedStuff.ItemType.flamer,num);
                            }
                            break;
						case 11:
						    {
							    txt += "" + num + TextManager.GetText("TEXT_DAY") + "三角洲部队!";
							    SpecialData.GetInstance ().BuySpecialDays (PlayerPurchasedStuff.ItemType.deltaForce,num);
                            }
                            break;
						case 12:
						    {
							    txt += "" + num + TextManager.GetText("TEXT_DAY") + "格林机枪兵!";
							    SpecialData.GetInstance ().BuySpecialDays (PlayerPurchasedStuff.ItemType.gatlingGunner,num);
                            }
                            break;
						case 13:
						    {
							    // Cases 13 and 14 assign txt instead of appending to it, so text
							    // from earlier entries in the same string is dropped from the
							    // popup.
							    txt = "恭喜解锁:经典战役!";
                                PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.UnlockBonusLevel);
                                ShopInventory.SetToSoldOut(ItemBase.ItemName.UnlockBonusLevel);
                            }
                            break;
						case 14:
						    {
							    txt = "恭喜解锁:僵尸模式!";
                                PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.ZombieUnlock);
                                ShopInventory.SetToSoldOut(ItemBase.ItemName.ZombieUnlock);

                                //通关奖励
                                GameObject IngameDebrief = GameObject.Find("InGameDebrief(Clone)");
                                if (IngameDebrief != null)
                                {
                                    IngameDebrief.GetComponent<InGameDebrief>().onBuySuc();
                                }

                                // The map mission is refreshed only when nextLevel is a non-zero
                                // multiple of 8, for example 8 or 16.
                                if (MenuProperties.nextLevel != 0 && MenuProperties.nextLevel % 8 == 0)
                                { 
                                    GameObject MapScreenUI = GameObject.Find("MapScreen/UI");
                                    if (MapScreenUI != null)
                                    {
                                        MapScreenUI.GetComponent<MapScreenLogic>().SetCurrentMission(MenuProperties.nextLevel, MenuProperties.currentLevelType);
                                    }
                                }
                                // When canStationary is false, an open real-money menu is asked to
                                // recheck its bought icons.
                                if (!IAPagent.canStationary)
                                {
                                    GameObject rm = GameObject.Find("RealMoneyMenuNew(Clone)");
                                    if (rm != null)
                                    {
                                        rm.SendMessage("CheckForBoughtIcons");
                                    }
                                }
                            }
                            break;
                        default:
						    break;
                    }
                }
            }
            Debug.Log(txt);
        }

		// One popup covers the whole batch and is followed by a save; it appears even when nothing
		// was granted, in which case it shows only the title line.
		PopupFactory.CreateSingleButton (PopupController.PopupImage.Congratulations, txt, TextManager.GetText("OK"));
        SaveSystem.Save();
    }

    /// <summary>
    /// Only "0" advances the main screen; any other result is just logged.
    /// </summary>
    void LoginResult(string Result)
    {
        Debug.Log("登陆结果 ： " + Result);
        if (Result.Equals("0"))
        {
            GameObject.Find("MainScreen").GetComponent<MainScreenLogic>().ForwardButton();
        }

    }

    void closeChangeCodeDlg()
    {
        // Closes the redeem popup by running its cancel handler.
        GameObject.Find("RedeemPopup(Clone)").GetComponent<RedeemCode>().CancelButton();
    }
    void onGetGameItemNum(string itemNum)
    {
        // Stores the raw text without parsing it.
        LevelStatics.MissionStartItem = itemNum;
    }
    void setAutoBuyItemNum(string num)
    {
        if (num != null)
        {
            try
            {
                int n = int.Parse(num);
                // Only values from 1 to 19 are applied; "5" is stored, while "20" or non-numeric
                // text leaves the previous value.
                if (n > 0 && n < 20)
                {
                    MenuProperties.AutoBuyItemNum = n;
                }
            }
            catch
            {
            }
        }
    }
    void setHpRelatedToLevel(string data)
    {
        // Data without '#' is ignored; accepted data is stored, then soldier HP is reset from it,
        // then the game is saved.
        if (data != null && data.Contains("#"))
        {
            GameSettings.hpRelatedToLevel = data;
            SoldierStorage.resetHpRelatedToLevel();
            SaveSystem.Save();
        }
    }

    void setRelivePrice(string price)
    {
        if (price != null)
        {
            try
            {
                int n = int.Parse(price);
                // Only prices from 1 to 100 are applied; anything else, including unparsable text,
                // keeps the current price.
                if (n > 0 && n < 101)
                {
                    GameSettings.resurrectionPriceInMedals = n;
                }
            }
            catch
            {
            }
        }
    }
	void onLoginSuc()
	{
	}
}
