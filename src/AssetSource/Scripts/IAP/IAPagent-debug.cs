/*
 * Static purchase coordinator. StartPurchase records the product id, pauses the game when
 * canStationary allows, and hands the id to an IAPdebugBuy component that performs the SDK call.
 * That component later calls back PurchaseSuccessful, purchaseCancelled or purchaseFailed. The
 * shared static purchaseProduct links the start of a purchase to its result, and
 * isPurchaseHappening blocks a second start until a result handler clears it. Init must run first,
 * because canStationary, chosen there from the app id, decides whether purchases pause the game
 * and whether the buy component is reused or replaced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IAPagent
{
	/// <summary>
	/// Set only when canStationary is true at StartPurchase. Each of the three result handlers
	/// clears it, and while it is set any further StartPurchase call is ignored.
	/// </summary>
	private static bool isPurchaseHappening = false;
	/// <summary>
	/// Makes Init a one-time step: later calls return without checking the app id again.
	/// </summary>
	private static bool isInitDone = false;
	
	/// <summary>
	/// Nothing in this class writes this flag or the next one, so their getters report true.
	/// </summary>
	private static bool canPlayerDoPurchases = true;
	private static bool wasProductListReceivedSuccessfully = true;
	/// <summary>
	/// Id of the purchase in flight, which the result handlers resolve through
	/// ShopInventory.GetItemViaDLC. It holds "EMPTY" until the first StartPurchase.
	/// </summary>
	private static string purchaseProduct = "EMPTY";
	
	/// <summary>
	/// Stays true until Init runs. IAPdebugBuy also reads it to decide whether to show the wait
	/// indicator.
	/// </summary>
	public static bool canStationary = true;
	
	public static void Init ()
	{
		if(isInitDone)
			return;
		
		// The five listed app ids turn canStationary off; every other id leaves it on.
		if(MM.getAppid().Equals("9171")||MM.getAppid().Equals("9176")||MM.getAppid().Equals("9156")||MM.getAppid().Equals("9157")||MM.getAppid().Equals("9180"))
		{
			canStationary = false;
		}
		else
		{
			canStationary = true;
		}
		isInitDone = true;
	}
	
	/// <summary>
	/// purchaseProduct is stored before PurchaseProducting runs because the new IAPdebugBuy is
	/// initialised from it.
	/// </summary>
	public static void StartPurchase (string itemId,string tips,bool isMoneyShort = false)
	{
		if(isPurchaseHappening)
			return;
		
		// With canStationary off, the game is neither paused nor marked busy, so the guard above
		// never blocks. The purchase still proceeds below.
		if(!canStationary){
			/*游戏中弹出的个人计费需要回到屏显的暂停界面
			 * */
			if(!UnityEngine.Application.loadedLevelName.Equals("MainMenuNew")&&ShopInventory.GetItem (ItemBase.ItemName.ReliveInGame).GetDLClink().Equals(itemId))
			{
				// Picks the in-game button set by mode. Zombie missions and bonus levels both
				// switch to the zombie pause state, and other levels switch to the normal pause
				// menu.
				if(MenuProperties.nextMissionIsZombie)
				{
					GameObject.Find("ZombieGameButtonsNew(Clone)").GetComponent<InGameButtonsNew>().ChangeStateTo (InGameButtonsNew.InGameButtonState.ZombiePauseMenu);
				}
				else if (MenuProperties.currentLevelType == LevelType.BonusMode)
				{
					GameObject.Find("BonusGameButtonsNew(Clone)").GetComponent<InGameButtonsNew>().ChangeStateTo(InGameButtonsNew.InGameButtonState.ZombiePauseMenu);
				}else{
					GameObject.Find("InGameButtonsNew(Clone)").GetComponent<InGameButtonsNew>().ChangeStateTo (InGameButtonsNew.InGameButtonState.PauseMenu);
				}
				
				
			}
			
		}
		else
		{
			// The game is paused here and unpaused by the result handlers, except in the cases
			// those handlers exclude.
			isPurchaseHappening = true;
			PauseGame.Pause ();
		}
		purchaseProduct = itemId;
		
		PurchaseProducting(tips,isMoneyShort);
	}
	
	public static bool IsPurchaseHappening ()
	{
		return isPurchaseHappening;
	}
	
	public static bool DidProductListFetchSucceed ()
	{
		return wasProductListReceivedSuccessfully;
	}
	
	public static bool ArePurchasesAllowed ()
	{
		return canPlayerDoPurchases;
	}
	public static void RestorePurchasedPermanents()
	{}
	
	/// <summary>
	/// Called by IAPdebugBuy after the SDK reports success. It resolves the stored product id to
	/// its ShopItem and grants rewards according to the item name.
	/// </summary>
	public static void PurchaseSuccessful ()
	{
		string item = purchaseProduct;
		ShopItem buyItem = ShopInventory.GetItemViaDLC(item);
		// A relive purchase stays paused because its reward resumes play through
		// LevelEndCheck.doContinue. Without canStationary, nothing was paused in the first place.
		if(buyItem.GetItemName() != ItemBase.ItemName.ReliveInGame && canStationary){
		 	PauseGame.Unpause ();
		}
		
		//首次购买成功的埋点
		if(MenuProperties.isFirstTimeRealMenuPurchased==false)
		{
			MenuProperties.isFirstTimeRealMenuPurchased=true;
			
            Dictionary<String, String> paramFlurry = new Dictionary<String, String>();
            // Records the level reached at the first purchase; for example, nextLevel 12 gives
            // "Level_12".
            paramFlurry.Add("FIRST_TIME_PURCHASED", "Level_" + MenuProperties.nextLevel);
			
			FlurryAgent.LogEventWithParameters("Real_Money_Menu_v2", paramFlurry); 
		}
		
		Debug.Log(buyItem.ToString ());
		
		float itemPrice = buyItem.GetPrice().RMBPrice;
		
		if(itemPrice>0)
		{
			// Only priced items count toward spend. The price is sent to the server under message
			// id 13 and added to the "All_top_up" total, which is stored as an int, so a total of
			// 8 plus a price of 2.5 saves 10.
			MM.SendDataToSever(13,itemPrice+"");
			float all_top_up=PlayerPrefs.GetInt("All_top_up",0);
			float new_all_top_up = all_top_up + itemPrice;
			Debug.Log(itemPrice+"  "+all_top_up+"   "+new_all_top_up);
			PlayerPrefs.SetInt("All_top_up",(int)new_all_top_up);
		}
		
		switch(buyItem.GetItemName ())
		{
			case ItemBase.ItemName.CpPackage1:
			case ItemBase.ItemName.CpPackage2:
			case ItemBase.ItemName.CpPackage3:
			case ItemBase.ItemName.CpPackage4:
			case ItemBase.ItemName.CpPackage5:
				// Each currency is added to both the current and the permanent balance, scaled by
				// DoubleRewardsSDK. For example, a cpPrice of 500 with a multiplier of 2 adds 1000
				// to each.
				CommandPoints.AddCommandPoints (ShopInventory.GetItemViaDLC(item).GetPrice().cpPrice * GameSettings.DoubleRewardsSDK);
				CommandPoints.AddPermanentCommandPoints (ShopInventory.GetItemViaDLC(item).GetPrice().cpPrice * GameSettings.DoubleRewardsSDK);
				break;
			case ItemBase.ItemName.MedalsPackage1:
			case ItemBase.ItemName.MedalsPackage2:
			case ItemBase.ItemName.MedalsPackage3:
			case ItemBase.ItemName.MedalsPackage4:
			case ItemBase.ItemName.MedalsPackage5:
				int medalChange = ShopInventory.GetItemViaDLC(item).GetPrice().medalPrice * GameSettings.DoubleRewardsSDK;
				DogTags.AddDogTags (medalChange);
				DogTags.AddPermanentDogTags (medalChange);
				if (MM.useTalkingdata()){
					TDGAVirtualCurrency.OnReward(medalChange,"充值");
				}
				break;
			case ItemBase.ItemName.RookiePack:
			case ItemBase.ItemName.ValuePack:
			case ItemBase.ItemName.SupportPacks:
				// The bundle packs grant both command points and medals before updating their
				// pack-specific counters.
				CommandPoints.AddCommandPoints (ShopInventory.GetItemViaDLC(item).GetPrice().cpPrice * GameSettings.DoubleRewardsSDK);
				CommandPoints.AddPermanentCommandPoints (ShopInventory.GetItemViaDLC(item).GetPrice().cpPrice * GameSettings.DoubleRewardsSDK);
				
				int newLogTempMedal = ShopInventory.GetItemViaDLC(item).GetPrice().medalPrice * GameSettings.DoubleRewardsSDK;
				DogTags.AddDogTags (newLogTempMedal);
				DogTags.AddPermanentDogTags (newLogTempMedal);
				if (MM.useTalkingdata()){
					TDGAVirtualCurrency.OnReward(newLogTempMedal,"充值");
				}
				
				//更新礼包购买计数 RookiePack
				if (buyItem.GetItemName () == ItemBase.ItemName.RookiePack)
				{
					int currentPurchaseCount = PlayerPrefs.GetInt("BuyRookiePackCount", 0);
					PlayerPrefs.SetInt("BuyRookiePackCount", currentPurchaseCount + 1);
					//特典礼包购买次数累加
					if(SpecialPresentManager.Instance!=null){
			                    SpecialPresentManager.Instance.reset();
					}
			    //支援礼包
                    }else if(buyItem.GetItemName () == ItemBase.ItemName.SupportPacks && GameObject.Find("RealMoneyMenuNew(Clone)")==null){
						// The support pack counter only advances when the RealMoneyMenuNew(Clone)
						// menu is not open.
						int currentPurchaseCount = PlayerPrefs.GetInt("BuySupportPackCount", 0);
						PlayerPrefs.SetInt("BuySupportPackCount", currentPurchaseCount + 1);
						//特典礼包购买次数累加
						if(SpecialPresentManager.Instance!=null){
			                       SpecialPresentManager.Instance.reset();
					}
                    }
				
				break;
			case ItemBase.ItemName.Vip:
				// A player who already has VIP only gets the stored end date pushed out by
				// VIP_Days, and the case ends there. The bonus levels and the XP and CP doublers
				// below are granted only on a first VIP purchase.
				if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Vip))
				{
					string endDate = PlayerPrefs.GetString("VipEndDate");

					// VipEndDate is stored as a DateTime tick count in string form, as written by
					// the lines in both branches.
					long long_endDate = long.Parse(endDate);
					
					DateTime endDate_ = new DateTime(long_endDate);
					
					DateTime newEndDate=	endDate_.AddDays(GameSettings.VIP_Days);
					
					MenuProperties.VipEndDate = newEndDate.Ticks;
				
					PlayerPrefs.SetString ("VipEndDate", MenuProperties.VipEndDate.ToString ());
					VIPManager.Refresh();
					break;
				}
				else
				{
					// A new VIP period counts from the current local time.
					DateTime newVipEndDate=DateTime.Now.AddDays(GameSettings.VIP_Days);
					
					MenuProperties.VipEndDate = newVipEndDate.Ticks;
					
				PlayerPrefs.SetString ("VipEndDate", MenuProperties.VipEndDate.ToString ());
							VIPManager.Refresh();
				}
				
				//额外增加的关卡
				BonusLevelManager.bonusLevelData.MaxNum += BonusLevelManager.AddMaxUpper;
				// Both the cap and the remaining count of bonus levels grow by AddMaxUpper.
				BonusLevelManager.bonusLevelData.RemainNum += BonusLevelManager.AddMaxUpper;

				PlayerInventory.IncreaseAmountByOne (ItemBase.ItemName.Vip);
				
				// Refreshes the map's current mission only when the map UI exists in the loaded
				// scene.
				if (GameObject.Find("MapScreen/UI") != null)
					GameObject.Find("MapScreen/UI").GetComponent<MapScreenLogic>().SetCurrentMission(MenuProperties.nextLevel, MenuProperties.currentLevelType);
				
				// VIP also grants the XP and CP doublers and marks both sold out, matching the
				// standalone XPx2 and CPx2 cases.
				PlayerInventory.IncreaseAmountByOne (ItemBase.ItemName.XPx2);
				ShopInventory.SetToSoldOut (ItemBase.ItemName.XPx2);

				PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.xp2);
				
				PlayerInventory.IncreaseAmountByOne (ItemBase.ItemName.CPx2);
				ShopInventory.SetToSoldOut (ItemBase.ItemName.CPx2);
				
				PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.cp2);
				
				break;
			case ItemBase.ItemName.CPx2:
				PlayerInventory.IncreaseAmountByOne (ItemBase.ItemName.CPx2);
				ShopInventory.SetToSoldOut (ItemBase.ItemName.CPx2);
				
				PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.cp2);
				break;
			case ItemBase.ItemName.XPx2:
				PlayerInventory.IncreaseAmountByOne (ItemBase.ItemName.XPx2);
				ShopInventory.SetToSoldOut (ItemBase.ItemName.XPx2);
				
				PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.xp2);
				break;
			case ItemBase.ItemName.UnlockSpecialists:
				PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.UnlockSpecialists);
				ShopInventory.SetToSoldOut(ItemBase.ItemName.UnlockSpecialists);
				
				BuyNotificator.UnlockSpecialists();
				break;
			case ItemBase.ItemName.ZombieUnlock:
				PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.ZombieUnlock);
				ShopInventory.SetToSoldOut(ItemBase.ItemName.ZombieUnlock);
			
				
				GameObject inGameDebrief = GameObject.Find("InGameDebrief(Clone)");
				if(inGameDebrief != null)
				{
					inGameDebrief.GetComponent<InGameDebrief>().onBuySuc();
				}
				
				// The map is refreshed only for a nonzero level divisible by 8: nextLevel 16
				// refreshes, while 12 and 0 do not.
				if(MenuProperties.nextLevel != 0 && MenuProperties.nextLevel % 8 == 0) 
				{
					GameObject mapObj = GameObject.Find("MapScreen/UI");
					if(mapObj != null)
						mapObj.GetComponent<MapScreenLogic>().SetCurrentMission(MenuProperties.nextLevel, MenuProperties.currentLevelType);
				}
				// The shop is asked, via SendMessage, to update its bought icons only when
				// canStationary is off.
				if(!canStationary){
					GameObject RealMoneyMin = GameObject.Find("RealMoneyMenuNew(Clone)");
					if(RealMoneyMin !=null)
					{
						RealMoneyMin.SendMessage("CheckForBoughtIcons");
					}
				}
				
				break;
				
			case ItemBase.ItemName.SpecialPresent:
				CommandPoints.AddCommandPoints (ShopInventory.GetItemViaDLC(item).GetPrice().cpPrice * GameSettings.DoubleRewardsSDK);
				CommandPoints.AddPermanentCommandPoints (ShopInventory.GetItemViaDLC(item).GetPrice().cpPrice * GameSettings.DoubleRewardsSDK);
				
				PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.SpecialPresent);
				ShopInventory.SetToSoldOut(ItemBase.ItemName.SpecialPresent);
				
				
				PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.SpecialPresent);
				
				SpecialPresentManager.Refresh();
				break;
				
			case ItemBase.ItemName.FuliPack:
				CommandPoints.AddCommandPoints (ShopInventory.GetItemViaDLC(item).GetPrice().cpPrice * GameSettings.DoubleRewardsSDK);
				CommandPoints.AddPermanentCommandPoints (ShopInventory.GetItemViaDLC(item).GetPrice().cpPrice * GameSettings.DoubleRewardsSDK);
				
				PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.FuliPack);
				ShopInventory.SetToSoldOut(ItemBase.ItemName.FuliPack);
				
				PlayerPurchasedStuff.AddItem(PlayerPurchasedStuff.ItemType.FuliPack);
				
				SpecialPresentManager.Refresh();
				break;
				
			case ItemBase.ItemName.ReliveInGame:
				// Continues the ended level with doContinue(true); onPayFailed calls doGameFail on
				// the same tagged object instead.
				GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
				if (levelEnd != null)
				{
					levelEnd.GetComponent<LevelEndCheck>().doContinue(true);
				}
				break;
			case ItemBase.ItemName.ItemPack:
				PlayerInventory.AddAmount(ItemBase.ItemName.Grenade,30);
				PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike,30);
				PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka,30);
				
				// Updates the squad's displayed item counts when a SquadLogic instance exists.
				if(SquadLogic.GetInstance ()!=null)
				{
					SquadLogic.GetInstance ().UpdateItemAmount();
				}
				break;
			case ItemBase.ItemName.SpecialistPack_Flamer:
				SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.flamer);


				// Refreshes the open shop when RealMoneyMenuNewWeChat is present. Otherwise, if a
				// squad screen is up, it moves on into the game, as onPayFailed also does.
				GameObject rmmGO = GameObject.Find("RealMoneyMenuNewWeChat(Clone)");
				if (rmmGO != null)
					rmmGO.GetComponent<RealMoneyMenuNewWeChat>().UpdateShopItem();
				else if(SquadLogic.GetInstance () != null)
				{
					SquadLogic.GetInstance ().GotoGame ();
				}
				break;
			case ItemBase.ItemName.SpecialistPack_MachineGunner:
				SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.machineGunner);
				
				GameObject rmmGO1 = GameObject.Find("RealMoneyMenuNewWeChat(Clone)");
				if (rmmGO1 != null)
					rmmGO1.GetComponent<RealMoneyMenuNewWeChat>().UpdateShopItem();
				else if(SquadLogic.GetInstance () != null)
				{
					SquadLogic.GetInstance ().GotoGame ();
				}
				break;
				
			case ItemBase.ItemName.Grenades_Sdk:
				Debug.LogError("Grenades_Sdk");
				// The three SDK consumables each add a fixed amount (12 grenades, 8 bazookas, 5
				// air strikes) and unpause the game if it is still paused.
				PlayerInventory.AddAmount(ItemBase.ItemName.Grenade,12);
				if(PauseGame.IsPaused())
				{
					PauseGame.Unpause();
				}
				break;
			case ItemBase.ItemName.Bazooka_Sdk:
				Debug.LogError("Bazooka_Sdk");
				PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka,8);
				if(PauseGame.IsPaused())
				{
					PauseGame.Unpause();
				}
				break;
			case ItemBase.ItemName.AirStrike_Sdk:
				Debug.LogError("AirStrike_Sdk");
				PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike,5);
				if(PauseGame.IsPaused())
				{
					PauseGame.Unpause();
				}
				break;
			case ItemBase.ItemName.LegendPackage:
				// Grants two specialists and two uniforms, wearing the second one, plus 68 of each
				// consumable. It then closes the offer popup and refreshes the gift state.
				SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.deltaForce);
				SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.gatlingGunner);
				
				UniformsScript.GetSpecifiedUniforms(Uniforms.UniformTypes.UNIFORM07);
				UniformsScript.GetSpecifiedUniforms(Uniforms.UniformTypes.UNIFORM17);
				Uniforms.SetUniform(Uniforms.UniformTypes.UNIFORM17);
				
				PlayerInventory.AddAmount(ItemBase.ItemName.Grenade,68);
				PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka,68);
				PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike,68);
				
				if(GameObject.Find("SpecialistTuisongLegend(Clone)")!=null)
				{
					GameObject.Find("SpecialistTuisongLegend(Clone)").GetComponent<SpecialTuisong>().Close();
				}
				MenuProperties.isBuySpecialLegend =0;//是否对传奇礼包有购买 0:没有买 1:已经购买
				if(SquadLogic.GetInstance ()!=null)
				{
					SquadLogic.GetInstance().SetGiftState();
				}
				MM.showToast("恭喜获得传奇礼包奖励!");
				
				break;
			case ItemBase.ItemName.UnlockBonusLevel:{
				PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.UnlockBonusLevel);
				ShopInventory.SetToSoldOut (ItemBase.ItemName.UnlockBonusLevel);
				}
				break;
		}
		
		// Shared tail for every item: refresh the cumulative-pay panel, clear the busy flag so a
		// new purchase can start, save, and report the result.
		if(GameObject.Find("AddUpPay(Clone)")!=null)
		{
			GameObject.Find("AddUpPay(Clone)").GetComponent<AddUpPay>().RefreshBtns();
		}

		PlayPurchaseSuccesfulAudio();
		isPurchaseHappening = false;
		
		SaveSystem.Save();
		// The price is reported multiplied by 100; for example, 6 becomes "600".
		Statistics.sendMessage(Statistics.Event_MainID_Pay, buyItem.GetItemName().ToString(), ""+buyItem.GetPrice().RMBPrice*100, Statistics.Success, ""+MenuProperties.LoginCount);
		ShopInventory.StatisticsAutoPay(true,buyItem);
	    ShopInventory.doRebuyItem(true);
	}
	
	/// <summary>
	/// Cancel path: applies the same unpause rule as purchaseFailed, then runs onPayFailed, sends
	/// cancel statistics and resets rebuy.
	/// </summary>
	public static void purchaseCancelled()
	{
		// Strips the id prefix and does a substring test against the joined list, so the three SDK
		// consumables leave the game paused. For example, "Grenades_Sdk" matches.
		if(canStationary && !"Grenades_Sdk;Bazooka_Sdk;AirStrike_Sdk".Contains(GetPurchaseProduct().Replace("com.zalrizo.tinytroopers2.", string.Empty))){
			PauseGame.Unpause ();
		}
		isPurchaseHappening = false;
		ShopItem BuyItem = ShopInventory.GetItemViaDLC(purchaseProduct);		
		onPayFailed(BuyItem);
		Statistics.sendFail(Statistics.Event_MainID_PayCancel, BuyItem.GetItemName().ToString(), "");
		ShopInventory.StatisticsAutoPay(false,BuyItem);
		ShopInventory.doRebuyItem(false);
		ShopInventory.resetRebuy();
	}
	
	public static string GetPurchaseProduct()
	{
		return purchaseProduct;	
	}
	
	public static void purchaseFailed ()
	{
		// Clears the busy flag before the unpause check. It then runs the same per-item failure
		// handling as a cancel but reports a Failed result with the price.
		isPurchaseHappening = false;
		if(canStationary && !"Grenades_Sdk;Bazooka_Sdk;AirStrike_Sdk".Contains(GetPurchaseProduct().Replace("com.zalrizo.tinytroopers2.", string.Empty))){
			PauseGame.Unpause ();
		}
		
		PlayPurchaseFailedAudio();
		ShopItem BuyItem = ShopInventory.GetItemViaDLC(purchaseProduct);
		onPayFailed(BuyItem);
		Statistics.sendMessage(Statistics.Event_MainID_Pay, BuyItem.GetItemName().ToString(), ""+BuyItem.GetPrice().RMBPrice*100, Statistics.Failed, ""+MenuProperties.LoginCount);
		ShopInventory.StatisticsAutoPay(false,BuyItem);
		ShopInventory.doRebuyItem(false);
		
		ShopInventory.resetRebuy();
	}
	
	/// <summary>
	/// Handles the fallout of a cancelled or failed payment for each item. A relive ends the level
	/// with doGameFail, and a specialist pack continues into the game when no WeChat shop is open;
	/// other items need nothing.
	/// </summary>
	private static void   onPayFailed(ShopItem ItemBuy)
	{
		switch(ItemBuy.GetItemName())
		{
			case ItemBase.ItemName.ReliveInGame:
				GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
				if (levelEnd != null)
				{
					levelEnd.GetComponent<LevelEndCheck>().doGameFail();
				}
				break;
			case ItemBase.ItemName.ItemPack:
				break;
			case ItemBase.ItemName.SpecialistPack_Flamer:
				if(GameObject.Find("RealMoneyMenuNewWeChat(Clone)")==null && SquadLogic.GetInstance () != null)
				{
					SquadLogic.GetInstance ().GotoGame ();
				}
				break;
			case ItemBase.ItemName.SpecialistPack_MachineGunner:
				if(GameObject.Find("RealMoneyMenuNewWeChat(Clone)")==null && SquadLogic.GetInstance () != null)
				{
					SquadLogic.GetInstance ().GotoGame ();
				}
				break;
			default:
				break;
		}
	}
	
	public static void productListRequestFailed(string error)
	{}
	
	
	public static void restoreTransactionsFailed (string error)
	{
		Debug.Log ("restoreTransactionsFailed: " + error);
	}
	
	public static void restoreTransactionsFinished ()
	{
		Debug.Log ("restoreTransactionsFinished");
	}
	
	private static void PlayPurchaseSuccesfulAudio ()
	{
	}
	
	private static void PlayPurchaseFailedAudio ()
	{
	}
	
	/// <summary>
	/// Formats the RMB price with a yuan suffix; for example, 6 gives "6元". The "---" default is
	/// always overwritten.
	/// </summary>
	public static string GetPrice (ItemBase.ItemName itemToCheck)
	{
		string ret = "---";
		
		string temp = ShopInventory.GetItem(itemToCheck).GetDLClink();
		ShopItem.ShopPrice items = ShopInventory.GetItem(itemToCheck).GetPrice();
		
			ret = items.RMBPrice.ToString ();
		return ret + "元";
		
	}
	
	/// <summary>
	/// Ensures an MMSDK object exists, then attaches an IAPdebugBuy to a "PurchaseProducting"
	/// object. That component destroys its own object once a result has been handled.
	/// </summary>
	private static void PurchaseProducting (string tips,bool isMoneyShort)
	{

		GameObject sdkManager = GameObject.Find ("MMSDK");
		if (!sdkManager)
		{
			sdkManager = new GameObject ("MMSDK");
			sdkManager.AddComponent<MMSDK>();
		}

		
		GameObject IapDonePayObj = GameObject.Find ("PurchaseProducting");
		// With canStationary on, an existing PurchaseProducting object is left untouched and no
		// new buy starts. With it off, the old component is destroyed and a fresh one is
		// initialised.
		if(canStationary)
		{
			if (!IapDonePayObj)
			{
				IapDonePayObj = new GameObject ("PurchaseProducting");
				IapDonePayObj.AddComponent<IAPdebugBuy>().Init(purchaseProduct,tips,isMoneyShort);
			}
		}
		else{ 
			if (IapDonePayObj){
					UnityEngine.Object.Destroy(IapDonePayObj.GetComponent<IAPdebugBuy>());
					IapDonePayObj.AddComponent<IAPdebugBuy>().Init(purchaseProduct,tips,isMoneyShort);
			}else{
				IapDonePayObj = new GameObject ("PurchaseProducting");
				IapDonePayObj.AddComponent<IAPdebugBuy>().Init(purchaseProduct,tips,isMoneyShort);
			}
		}
	}
}
