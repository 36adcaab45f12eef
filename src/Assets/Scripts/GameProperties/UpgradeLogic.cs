/*
 * Drives an upgrade shop screen where the player raises equipment and rank levels (capped at 5) by
 * paying command points or medals. Start picks the first item below the cap, hides the animated
 * panels and fills the prices, and Update then selects that item on its second frame. SelectItem
 * is the main entry for a choice: it refreshes prices, the highlight in the scroll list, the
 * preview and the bars, and briefly locks further selection. The buy methods deduct currency,
 * raise the level, refresh the UI through ChangeItem and UpdateValues, then log, save and play a
 * sound. AnimateIn and AnimateOut slide and scale the panels with iTween, and AnimateIn ends by
 * reselecting the current item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeLogic : MonoBehaviour
{
	public ProgressBarSize barNow;
	public ProgressBarSize barNext;
	public Transform itemInfo;
	public SpriteText itemDesc;
	public UIScrollList scrollList;
	public SpriteText cpAmount;
	public SpriteText medalAmount;
	public SpriteText UpgradeToLevel;
	public GameObject UpgradedToFull;
	public GameObject PriceInfo;
	public SpriteText itemName;
	public Transform rings;
	/// <summary>
	/// Preview transforms filled in Start by child name: 0 Armor, 1 Boot, 2 Rifle, 3 Rifle2, 4
	/// Rifle3, 5 Rifle4, 6 Rank.
	/// </summary>
	private Transform[] typeImages = new Transform[7];
	private Transform rifle1;
	private Transform rifle2;
	private PlayerUpgrades.Type lastType;
	private Vector3 itemImageOrginalPos;
	private Vector3 medalsButtonPos;
	private Vector3 cpButtonPos;
	private Transform moveDownObject;
	public GameObject progressBarGO;
	/// <summary>
	/// Vector3.zero marks positions not yet cached; AnimateIn reads the real positions on its first
	/// call.
	/// </summary>
	private Vector3 progressBarOriginalPos = Vector3.zero;
	public GameObject buySectionGO;
	private Vector3 buySectionOriginalPos = Vector3.zero;
	private PlayerUpgrades.Type selectedItem;
	private float timer;
	/// <summary>
	/// Counts Update calls so the first selection runs exactly once, on the second one.
	/// </summary>
	private int updateCount;
	public AudioClip soundCashier;
	/// <summary>
	/// True for 0.22 s after each preview change; SelectItem returns early while it is set.
	/// </summary>
	private bool lockButtons;
	private bool animateOut;
	/// <summary>
	/// Maps each upgrade type to a slot in typeImages; Barrel and None share slot 2, the "Rifle"
	/// child.
	/// </summary>
	private Dictionary<PlayerUpgrades.Type, int> typeImage = new Dictionary<PlayerUpgrades.Type, int>
	{
		{
			PlayerUpgrades.Type.Armor,
			0
		},
		{
			PlayerUpgrades.Type.Barrel,
			2
		},
		{
			PlayerUpgrades.Type.Boots,
			1
		},
		{
			PlayerUpgrades.Type.Magazine,
			3
		},
		{
			PlayerUpgrades.Type.Muzzle,
			4
		},
		{
			PlayerUpgrades.Type.None,
			2
		},
		{
			PlayerUpgrades.Type.Scope,
			5
		},
		{
			PlayerUpgrades.Type.Rank,
			6
		}
	};

	public GameObject Discount20;

	public GameObject Discount40;

	public GameObject Discount50;

	public GameObject AllToTopButton;

	public GameObject AllToTopButtonAnim;

	private void Start()
	{
		
		// The button shows if any type priced for the max-all purchase is still below level 5; the
		// loop stops at the first such type. If the price table is empty, the button keeps its
		// scene state.
		foreach (PlayerUpgrades.Type key in EquipmentTopBuy.EquipPrice.Keys)
		{
			int level = PlayerUpgrades.GetLevel(key);
			if (level < 5)
			{
				AllToTopButton.SetActive(true);
				break;
			}
			else AllToTopButton.SetActive(false);
		}

		typeImages[6] = itemInfo.FindChild("Rank");
		typeImages[5] = itemInfo.FindChild("Rifle4");
		typeImages[4] = itemInfo.FindChild("Rifle3");
		typeImages[3] = itemInfo.FindChild("Rifle2");
		typeImages[2] = itemInfo.FindChild("Rifle");
		typeImages[1] = itemInfo.FindChild("Boot");
		typeImages[0] = itemInfo.FindChild("Armor");
		itemImageOrginalPos = typeImages[2].localPosition;

		
		// selectedItem still holds its default here, so lastType begins as a different value.
		lastType = selectedItem + 1;
		
		// Defaults to the first type below level 5 in this order; once all six are maxed, Rank is
		// chosen.
		if (PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Armor) < 5)
		{
			selectedItem = PlayerUpgrades.Type.Armor;
		}
		else if (PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Barrel) < 5)
		{
			selectedItem = PlayerUpgrades.Type.Barrel;
		}
		else if (PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Magazine) < 5)
		{
			selectedItem = PlayerUpgrades.Type.Magazine;
		}
		else if (PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Scope) < 5)
		{
			selectedItem = PlayerUpgrades.Type.Scope;
		}
		else if (PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Muzzle) < 5)
		{
			selectedItem = PlayerUpgrades.Type.Muzzle;
		}
		else if (PlayerUpgrades.GetLevel(PlayerUpgrades.Type.Boots) < 5)
		{
			selectedItem = PlayerUpgrades.Type.Boots;
		}
		else
		{
			selectedItem = PlayerUpgrades.Type.Rank;
		}
		Transform transform = PriceInfo.transform;
		// Saved so CheckForSinglePrice can restore the buy buttons to these spots on each refresh.
		medalsButtonPos = transform.FindChild("BuyButtonMedals").localPosition;
		cpButtonPos = transform.FindChild("BuyButtonCP").localPosition;
		// A zero delay still yields before scaling the list, buy section and progress bar to zero,
		// so they begin hidden.
		StartCoroutine(ScaleAnimatedObjects(Vector3.zero, 0f));
		UpdatePrices(selectedItem);
	}

	private void ChangeItemImage(PlayerUpgrades.Type type)
	{
		gunShow.showGunComponent(type);
		UpgradeControl.showTarItemInfo(type);
		UpgradeControl.Setequiptotoptext(type);
		AllToTopButtonAnim.GetComponent<onebtnanim>().StartAnim();
		// The coroutine runs until its first yield inside StartCoroutine, so setting lockButtons
		// after this call still locks; the unlock comes 0.22 s later.
		StartCoroutine(WaitForUnlock(0.22f));
		lockButtons = true;
	}

	private IEnumerator WaitForUnlock(float time)
	{
		yield return new WaitForSeconds(time);
		lockButtons = false;
	}
	
	public void HideTransitionComplete()
	{
		// Moves moveDownObject up 1000 units.
		moveDownObject.Translate(0f, 1000f, 0f);
	}

	private void Update()
	{
		if (updateCount < 1)
		{
			updateCount++;
		}
		else if (updateCount < 2)
		{
			updateCount++;
			// Selects without scrolling the list. updateCount then stays at 2, so this never runs
			// again.
			SelectItem(selectedItem, false);
		}
	}

	private void SetIconBars()
	{
		int count = scrollList.Count;
		int i = 0;
		while (i < count)
		{
			GameObject gameObject = scrollList.sceneItems[i];
			Transform transform = gameObject.transform.FindChild("BarCurrent");
			// Each row's "BarCurrent" bar is sized to the level of the item its "Item/itemLogic"
			// button refers to.
			transform.GetComponent<ProgressBarSize>().barSize = PlayerUpgrades.GetLevel(gameObject.transform.FindChild("Item").FindChild("itemLogic").GetComponent<UpgradeItemButton>().itemId);
			transform.GetComponent<ProgressBarSize>().ForceUpdate();
			i++;
		}
	}

	/// <summary>
	/// Reads selectedItem, so callers must set it first. Text keys come from the upper-cased type
	/// name, e.g. Armor gives "BRIEFING_STORE_ITEM_TOPIC_ARMOR".
	/// </summary>
	private void ChangeItem()
	{
		PlayerUpgrades.Type key = selectedItem;
		int level = PlayerUpgrades.GetLevel(key);
		barNow.barSize = level;
		barNext.barSize = level;
		SetIconBars();
		UpdatePrices(selectedItem);
		itemName.Text = TextManager.GetText("BRIEFING_STORE_ITEM_TOPIC_" + key.ToString().ToUpper());
		itemDesc.Text = TextManager.GetText("BRIEFING_STORE_ITEM_DESCRIPTION_" + key.ToString().ToUpper());
		// Shows the next level: at level 2 the label gets 3.
		UpgradeToLevel.Text = string.Format(TextManager.GetText("UPGRADE_TO_LEVEL_X"), level + 1);
	}

	private void NextItem()
	{
		// Steps through the seven type values and wraps: 6 becomes 0.
		selectedItem = (PlayerUpgrades.Type)(((int)selectedItem + 1) % 7);
		ChangeItem();
	}

	public void UpdateValues()
	{
		PlayerUpgrades.UpdateValues();
		UpdatePrices(selectedItem);
	}

	private void DeckedOutAchievementCheck(int level)
	{
		// level is read before the purchase, so 4 means this purchase reached the cap of 5.
		if (level == 4)
		{
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.DECKED_OUT);
		}
	}

	public void BuySelectedCP()
	{
		int level = PlayerUpgrades.GetLevel(selectedItem);
		if (level < 5)
		{
			ShopItem item = ShopInventory.GetItem(PlayerUpgrades.GetItemBase(selectedItem, level));
			int nextLevel = MenuProperties.nextLevel;
			int levelStars = LevelStatics.GetLevelStars();
			// Stats payload "cp|medals|nextLevel*10+stars": cpPrice 300, nextLevel 3 and 2 stars
			// give "300|0|32".
			string text = "" + item.GetPrice().cpPrice + "|0|" + (nextLevel * 10 + levelStars);
			// Only command points count toward affordability; medals are passed as 0.
			if (item.CanPlayerAfford(CommandPoints.GetCommandPoints(), 0))
			{
				CommandPoints.ReduceCommandPoints(item.GetPrice().cpPrice);
				PlayerUpgrades.IncreaseLevel(selectedItem);
				ChangeItem();
				// barNext animates on a CP purchase, while the medal paths animate barNow.
				barNext.animated = true;
				UpdateValues();
				if (selectedItem == PlayerUpgrades.Type.Rank)
				{
					// A Rank purchase also updates soldier promotions and the 3D squad models.
					SoldierStorage.SetPromotionsIfNeeded();
					transform.parent.GetComponent<UpgradesSelectionUpdater>().squadLogic.Update3DSoldiers();
				}
				DeckedOutAchievementCheck(level);
				BuyNotificator.gamesSinceLastUpgrade = 0;
				LogFlurryEvent();
				SaveSystem.Save();
				if (soundCashier != null)
				{
					AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
				}
				Statistics.sendSuc(Statistics.Event_MainID_Buy, item.GetItemNameAsString(), text);
				ShopInventory.resetRebuy();
				if (MM.useTalkingdata())
				{
					Dictionary<string, object> parameter = new Dictionary<string, object>
					{
						{
							TextManager.GetText("STATISTICS_PRICE_CP"),
							string.Empty + item.GetPrice().cpPrice
						},
						{
							TextManager.GetText("STATISTICS_NUM"),
							1
						}
					};
					TalkingDataGA.OnEvent("equip_" + item.GetItemNameAsString() + "_" + level, parameter);
				}
				UpgradeControl.updateItemData(selectedItem);
			}
			else
			{
				// Not enough CP: hands this item, this component and the method name
				// "BuySelectedCP" to the shop's rebuy handling.
				ShopInventory.setRebuyItem(item.GetItemName(), this, "BuySelectedCP", text, false, null, 0);
			}
		}
	}

	public void BuySelectedMedals()
	{
		int level = PlayerUpgrades.GetLevel(selectedItem);
		if (level < 5)
		{
			ShopItem item = ShopInventory.GetItem(PlayerUpgrades.GetItemBase(selectedItem, level));
			int nextLevel = MenuProperties.nextLevel;
			int levelStars = LevelStatics.GetLevelStars();
			// Same payload as the CP path, with the CP slot fixed at 0 and the medal price in the
			// middle.
			string text = "0|" + item.GetPrice().medalPrice + "|" + (nextLevel * 10 + levelStars);
			if (item.CanPlayerAfford(0, DogTags.GetDogTags()))
			{
				DogTags.ReduceDogTags(item.GetPrice().medalPrice);
				PlayerUpgrades.IncreaseLevel(selectedItem);
				ChangeItem();
				barNow.animated = true;
				UpdateValues();
				if (selectedItem == PlayerUpgrades.Type.Rank)
				{
					SoldierStorage.SetPromotionsIfNeeded();
					transform.parent.GetComponent<UpgradesSelectionUpdater>().squadLogic.Update3DSoldiers();
				}
				DeckedOutAchievementCheck(level);
				BuyNotificator.gamesSinceLastUpgrade = 0;
				LogFlurryEvent();
				if (MM.useTalkingdata())
				{
					TDGAItem.OnPurchase("equip_" + item.GetItemName() + "_" + level, 1, item.GetPrice().medalPrice);
					Dictionary<string, object> parameter = new Dictionary<string, object>
					{
						{
							TextManager.GetText("STATISTICS_PRICE_MEDALS"),
							string.Empty + item.GetPrice().medalPrice
						},
						{
							TextManager.GetText("STATISTICS_NUM"),
							1
						}
					};
					TalkingDataGA.OnEvent("equip_" + item.GetItemNameAsString() + "_" + level, parameter);
				}
				SaveSystem.Save();
				UpgradeControl.updateItemData(selectedItem);
				if (soundCashier != null)
				{
					AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
				}
				Statistics.sendSuc(Statistics.Event_MainID_Buy, item.GetItemNameAsString(), text);
				ShopInventory.resetRebuy();
			}
			else
			{
				// The true flag marks a medal rebuy; the CP path passes false.
				ShopInventory.setRebuyItem(item.GetItemName(), this, "BuySelectedMedals", text, true, null, 0);
			}
		}
	}

	/// <summary>
	/// Maxes the selected item in one step. The check and the charge use its
	/// EquipmentTopBuy.EquipPrice entry, parsed as an integer, not the shop item's medal price.
	/// </summary>
	public void BuySelectedMedalsToTop()
	{
		int level = PlayerUpgrades.GetLevel(selectedItem);
		if (level < 5)
		{
			ShopItem item = ShopInventory.GetItem(PlayerUpgrades.GetItemBase(selectedItem, level));
			int nextLevel = MenuProperties.nextLevel;
			int levelStars = LevelStatics.GetLevelStars();
			// The payload still carries the shop item's per-level medal price, not the max-out
			// price charged below.
			string text = "0|" + item.GetPrice().medalPrice + "|" + (nextLevel * 10 + levelStars);
			Debug.Log(item.GetPrice().medalPrice);
			if (DogTags.GetDogTags()>=int.Parse(EquipmentTopBuy.EquipPrice[selectedItem]))
			{
				DogTags.ReduceDogTags(int.Parse(EquipmentTopBuy.EquipPrice[selectedItem]));
				PlayerUpgrades.IncreaseLevelTop(selectedItem);
				ChangeItem();
				barNow.animated = true;
				UpdateValues();
				if (selectedItem == PlayerUpgrades.Type.Rank)
				{
					SoldierStorage.SetPromotionsIfNeeded();
					transform.parent.GetComponent<UpgradesSelectionUpdater>().squadLogic.Update3DSoldiers();
				}
				DeckedOutAchievementCheck(level);
				BuyNotificator.gamesSinceLastUpgrade = 0;
				LogFlurryEvent();
				if (MM.useTalkingdata())
				{
					TDGAItem.OnPurchase("onekeybuy_" + item.GetItemName(), 1, item.GetPrice().medalPrice);
					Dictionary<string, object> parameter = new Dictionary<string, object>
					{
						{
							TextManager.GetText("STATISTICS_PRICE_MEDALS"),
							string.Empty + item.GetPrice().medalPrice
						},
						{
							TextManager.GetText("STATISTICS_NUM"),
							1
						}
					};
					// The event name joins item name and level with no separator, unlike the
					// "equip_" events.
					TalkingDataGA.OnEvent("onekeybuy_" + item.GetItemNameAsString() + level, parameter);
				}
				SaveSystem.Save();
				UpgradeControl.updataItemToTop(selectedItem);
				if (soundCashier != null)
				{
					AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
				}
				Statistics.sendSuc(Statistics.Event_MainID_Buy, item.GetItemNameAsString(), text);
				ShopInventory.resetRebuy();
			}
			else
			{
				Debug.Log("道具不支持");
				ShopInventory.setRebuyItem(item.GetItemName(), this, "BuySelectedMedalsToTop", text, true, null, 0);
			}
		}
	}


	/// <summary>
	/// Maxes one given type and neither checks nor deducts medals; ALLEquipemntBuyToTop charges the
	/// combined price afterwards. Types already at level 5 are skipped.
	/// </summary>
	public void BuySelectedMedalsToTop(PlayerUpgrades.Type equiptype)
	{
		int level = PlayerUpgrades.GetLevel(equiptype);
		if (level < 5)
		{
			ShopItem item = ShopInventory.GetItem(PlayerUpgrades.GetItemBase(equiptype, level));
			// Gives the shop item a price of 0 CP and its max-out medal cost, so the payload below
			// carries that cost.
			item.SetPrice(0,int.Parse(EquipmentTopBuy.EquipPrice[equiptype]));
			int nextLevel = MenuProperties.nextLevel;
			int levelStars = LevelStatics.GetLevelStars();
			string text = "0|" + item.GetPrice().medalPrice + "|" + (nextLevel * 10 + levelStars);
			PlayerUpgrades.IncreaseLevelTop(equiptype);
			// ChangeItem refreshes selectedItem, not equiptype, so the panel keeps the current
			// selection while the list bars update.
			ChangeItem();
			barNow.animated = true;
			UpdateValues();
			if (equiptype == PlayerUpgrades.Type.Rank)
			{
				SoldierStorage.SetPromotionsIfNeeded();
				transform.parent.GetComponent<UpgradesSelectionUpdater>().squadLogic.Update3DSoldiers();
			}
			DeckedOutAchievementCheck(level);
			BuyNotificator.gamesSinceLastUpgrade = 0;
			LogFlurryEvent();
			SaveSystem.Save();
			UpgradeControl.updataItemToTop(equiptype);
			if (soundCashier != null)
			{
				AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
			}
			Statistics.sendSuc(Statistics.Event_MainID_Buy, item.GetItemNameAsString(), text);
			ShopInventory.resetRebuy();
		}
	}


	public void ALLEquipemntBtnPress(){
		AllToTopButtonAnim.GetComponent<onebtnanim>().ClickAnim();
		// Started by name; the purchase runs one second later so the click animation can play
		// first.
		StartCoroutine("ALLEquipemntBuyToTopIEnumerator");
	}

	private IEnumerator ALLEquipemntBuyToTopIEnumerator()
	{
		yield return new WaitForSeconds(1f);
		ALLEquipemntBuyToTop();
	}
	public void ALLEquipemntBuyToTop(){
		// Everything is charged at once at the medal price of the AllToTop shop item, not as the
		// sum of the per-type prices.
		int tallPrice=ShopInventory.GetItem(ItemBase.ItemName.AllToTop).GetPrice().medalPrice;

		if (DogTags.GetDogTags()>=tallPrice)
		{
			foreach (PlayerUpgrades.Type key in EquipmentTopBuy.EquipPrice.Keys)
			{
				// Each call raises, saves and logs one type.
				BuySelectedMedalsToTop(key);
				Debug.Log("BuySelectedMedalsToTop:"+key);
			}
			// Deducted once, after all types have been raised.
			DogTags.ReduceDogTags(tallPrice);
			AllToTopButton.SetActive(false);
		}
		else
		{
			Debug.Log("道具不支持");
			// Rebuy is queued with an empty stats payload.
			ShopInventory.setRebuyItem(ItemBase.ItemName.AllToTop, this, "ALLEquipemntBuyToTop", string.Empty, true, null, 0);	
		}
	}

	private void LogFlurryEvent()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// The first purchase sets the flag and adds the mission level, so FIRST_TIME_PURCHASED is
		// sent once.
		if (!MenuProperties.isFirstTimeBeforeGameShopPurchased)
		{
			MenuProperties.isFirstTimeBeforeGameShopPurchased = true;
			dictionary.Add("FIRST_TIME_PURCHASED", "Level_" + MenuProperties.nextLevel);
		}
		// UPGRADES and TOTAL both carry the selected type's name.
		dictionary.Add("UPGRADES", selectedItem.ToString());
		dictionary.Add("TOTAL", selectedItem.ToString());
		FlurryAgent.LogEventWithParameters("Before_Mission_Purchases", dictionary);
	}

	/// <summary>
	/// Buttons are shown and hidden by scale, not by active state, so UpdatePrices'
	/// SetActiveRecursively(true) cannot bring back a hidden one.
	/// </summary>
	private void CheckForSinglePrice(ShopItem shopitem)
	{
		Transform transform = PriceInfo.transform;
		// Resets both buttons and the "or" text to visible at their saved positions before
		// deciding what to hide.
		transform.FindChild("BuyButtonCP").localScale = Vector3.one;
		transform.FindChild("BuyButtonMedals").localScale = Vector3.one;
		transform.FindChild("BuyButtonCP").localPosition = cpButtonPos;
		transform.FindChild("BuyButtonMedals").localPosition = medalsButtonPos;
		transform.FindChild("TextOR").localScale = Vector3.one;
		// A zero CP price hides the CP button and the "or" text. If both prices are zero, all
		// three stay hidden.
		if (shopitem.GetPrice().cpPrice == 0)
		{
			transform.FindChild("TextOR").localScale = Vector3.zero;
			transform.FindChild("BuyButtonCP").localScale = Vector3.zero;
			transform.FindChild("TextOR").localScale = Vector3.zero;
			transform.FindChild("BuyButtonCP").localScale = Vector3.zero;
		}
		if (shopitem.GetPrice().medalPrice == 0)
		{
			transform.FindChild("TextOR").localScale = Vector3.zero;
			transform.FindChild("BuyButtonMedals").localScale = Vector3.zero;
			transform.FindChild("TextOR").localScale = Vector3.zero;
			transform.FindChild("BuyButtonMedals").localScale = Vector3.zero;
		}
	}

	private void UpdatePrices(PlayerUpgrades.Type item)
	{
		int level = PlayerUpgrades.GetLevel(item);
		// Runs before the level check, so the buttons are also reset for a maxed item.
		CheckForSinglePrice(ShopInventory.GetItem(PlayerUpgrades.GetItemBase(item, level)));
		if (level < 5)
		{
			SpriteText speriteText = cpAmount;
			ShopItem.ShopPrice price = ShopInventory.GetItem(PlayerUpgrades.GetItemBase(item, level)).GetPrice();
			// Prices are for the item at its current level, formatted by
			// Functions.GetSpaceToCPAmount.
			speriteText.Text = Functions.GetSpaceToCPAmount(price.cpPrice.ToString());
			SpriteText speriteText2 = medalAmount;
			ShopItem.ShopPrice price2 = ShopInventory.GetItem(PlayerUpgrades.GetItemBase(item, level)).GetPrice();
			speriteText2.Text = Functions.GetSpaceToCPAmount(price2.medalPrice.ToString());
			UpgradedToFull.SetActiveRecursively(false);
			PriceInfo.SetActiveRecursively(true);

			// A ChannelTag of the string "true" hides all three discount badges.
			if (AndroidToU3DUIMsgCtrl.ChannelTag == "true") {
				Discount50.gameObject.SetActive (false);
				Discount40.gameObject.SetActive (false);
				Discount20.gameObject.SetActive (false);
			}
			else if (item == PlayerUpgrades.Type.Barrel || item == PlayerUpgrades.Type.Armor)
			{
				Discount50.gameObject.SetActive (true);
				Discount40.gameObject.SetActive (false);
				Discount20.gameObject.SetActive (false);
			}
			else if (item == PlayerUpgrades.Type.Scope || item == PlayerUpgrades.Type.Muzzle || item == PlayerUpgrades.Type.Magazine) {
				Discount50.gameObject.SetActive (false);
				Discount40.gameObject.SetActive (true);
				Discount20.gameObject.SetActive (false);
			}
			else if (item == PlayerUpgrades.Type.Rank || item == PlayerUpgrades.Type.Boots) {
				Discount50.gameObject.SetActive (false);
				Discount40.gameObject.SetActive (false);
				Discount20.gameObject.SetActive (true);
			}

		}
		else
		{
			// At level 5 the price panel is swapped for the fully-upgraded marker.
			UpgradedToFull.SetActiveRecursively(true);
			PriceInfo.SetActiveRecursively(false);
		}
	}

	public void SelectItem(PlayerUpgrades.Type item, bool move = true)
	{
		// Calls made within 0.22 s of the last preview change are dropped.
		if (lockButtons)
		{
			return;
		}
		PlayerUpgrades.Type type = item;
		UpdatePrices(type);
		int num = 0;
		// Finds the list row whose button has this itemId and clears every row's selection marker.
		// With no match, num stays 0 and the first row is highlighted.
		for (int j = 0; j < scrollList.sceneItems.Length; j++)
		{
			if (scrollList.sceneItems[j].transform.FindChild("Item/itemLogic").GetComponent<UpgradeItemButton>().itemId == item)
			{
				num = j;
			}
			scrollList.sceneItems[j].transform.FindChild("Item/selection").localScale = Vector3.zero;
		}
		scrollList.sceneItems[num].transform.FindChild("Item/selection").localScale = Vector3.one;
		if (move)
		{
			// Scrolls the list to the highlighted row over 1.5 s; Update's first selection passes
			// move=false and skips this.
			scrollList.ScrollToItem(num, 1.5f);
		}
		ChangeItemImage(type);
		// The current-level bar jumps straight to the new size.
		barNow.instant = true;
		Debug.Log(item);
		// Must be set before ChangeItem, which reads selectedItem.
		selectedItem = item;
		ChangeItem();
		lastType = type;
	}
	
	public void AnimateIn()
	{
		// The first call caches the rest positions; the buy section's target is raised 11 units.
		if (progressBarOriginalPos == Vector3.zero)
		{
			progressBarOriginalPos = progressBarGO.transform.localPosition;
			buySectionOriginalPos = buySectionGO.transform.localPosition;
			buySectionOriginalPos.y += 11f;
		}
		// Starts the progress bar 45 units left and the buy section 100 right and 11 up of their
		// current spot; both slide back over 0.2 s after 0.25 s.
		Vector3 position = progressBarOriginalPos;
		position.x -= 45f;
		progressBarGO.transform.localPosition = position;
		position = buySectionGO.transform.localPosition;
		position.x += 100f;
		position.y += 11f;
		buySectionGO.transform.localPosition = position;
		iTween.MoveTo(rings.gameObject, iTween.Hash(new object[]
		{
			"position",
			Vector3.zero,
			"isLocal",
			true,
			"time",
			0.2f,
			"delay",
			0.2f
		}));
		float delay = 0.25f;
		float time = 0.2f;
		iTween.MoveTo(progressBarGO, iTween.Hash(new object[]
		{
			"position",
            progressBarOriginalPos,
			"easeType",
			"linear",
			"time",
			time,
			"isLocal",
			true,
			"delay",
			delay
		}));
		iTween.MoveTo(buySectionGO, iTween.Hash(new object[]
		{
			"position",
            buySectionOriginalPos,
			"easeType",
			"linear",
			"time",
			time,
			"isLocal",
			true,
			"delay",
			delay
		}));
		// Makes all list rows, the buy section and the progress bar visible after 0.25 s.
		StartCoroutine(ScaleAnimatedObjects(Vector3.one, 0.25f));
		int count = scrollList.sceneItems.Length;
		Vector3 popScale = new Vector3(1.2f, 1.2f, 1.2f);
		for (int i = 0; i < count; i++)
		{
			if (scrollList.sceneItems[i].gameObject.active)
			{
				// Each active row starts 50 units lower at zero scale and slides back up.
				Vector3 localPosition = scrollList.sceneItems[i].transform.localPosition;
				position = scrollList.sceneItems[i].transform.localPosition;
				position.y -= 50f;
				scrollList.sceneItems[i].transform.localScale = Vector3.zero;
				scrollList.sceneItems[i].transform.localPosition = position;
				iTween.MoveTo(scrollList.sceneItems[i].gameObject, iTween.Hash(new object[]
				{
					"position",
					localPosition,
					"isLocal",
					true,
					"easeType",
					"linear",
					"time",
					time,
					"delay",
					delay
				}));
				// Pops to 1.2 and then back to 1. For the first row (delay 0.25, time 0.2) the pop
				// starts at 0.35 s and the return at 0.45 s.
				iTween.ScaleTo(scrollList.sceneItems[i].gameObject, iTween.Hash(new object[]
				{
					"scale",
					popScale,
					"easeType",
					"easeOutExpo",
					"time",
					0.5f,
					"delay",
					delay + time - 0.1f
				}));
				iTween.ScaleTo(scrollList.sceneItems[i].gameObject, iTween.Hash(new object[]
				{
					"scale",
					Vector3.one,
					"easeType",
					"easeOutExpo",
					"time",
					0.5f,
					"delay",
					delay + time + 0.1f - 0.1f
				}));
				// Staggers the rows: each active row starts 0.05 s after the one before.
				delay += 0.05f;
			}
		}
		// With three active rows, delay ends at 0.40, so reselection runs at 0.60 s and scrolls to
		// the selected row.
		StartCoroutine(AnimateInEnd(delay + time));
	}

	private IEnumerator AnimateInEnd(float time)
	{
		yield return new WaitForSeconds(time);
		SelectItem(selectedItem);
	}

	public void AnimateOut()
	{
		float delay = 0f;
		int count = scrollList.sceneItems.Length;
		float time = 0.2f;
		Vector3 position = new Vector3(-200f, 0f, 0f);
		iTween.MoveTo(rings.gameObject, iTween.Hash(new object[]
		{
			"position",
			position,
			"isLocal",
			true,
			"time",
			time,
			"delay",
			delay
		}));
		// Goes through rows last to first, so later rows leave first.
		for (int i = count - 1; i >= 0; i--)
		{
			position = scrollList.sceneItems[i].transform.localPosition;
			// Sets y to -50 directly rather than offsetting it from the row's position.
			position.y = -50f;
			iTween[] components = scrollList.sceneItems[i].GetComponents<iTween>();
			for (int j = 0; j < components.Length; j++)
			{
				// Removes running iTweens, such as AnimateIn's pops, so they do not fight the exit
				// move.
				Destroy(components[j]);
			}
			if (scrollList.sceneItems[i].gameObject.active)
			{
				iTween.MoveTo(scrollList.sceneItems[i].gameObject, iTween.Hash(new object[]
				{
					"position",
					position,
					"isLocal",
					true,
					"easeType",
					"linear",
					"time",
					time,
					"delay",
					delay
				}));
				delay += 0.05f;
			}
		}
		delay = 0f;
        // Snaps to the rest position cached by AnimateIn, then slides 100 units right.
        buySectionGO.transform.localPosition = buySectionOriginalPos;
		position = buySectionGO.transform.localPosition;
		position.x += 100f;
		iTween.MoveTo(buySectionGO, iTween.Hash(new object[]
		{
			"position",
			position,
			"easeType",
			"linear",
			"time",
			time,
			"isLocal",
			true,
			"delay",
			delay
		}));
        // Snaps the bar to its cached rest position, then slides 45 units left.
        progressBarGO.transform.localPosition = progressBarOriginalPos;
		position = progressBarOriginalPos;
		position.x -= 45f;
		iTween.MoveTo(progressBarGO, iTween.Hash(new object[]
		{
			"position",
			position,
			"easeType",
			"linear",
			"time",
			time,
			"isLocal",
			true,
			"delay",
			delay
		}));
		// Scales everything to zero after 0.25 s, once the 0.2 s slides are done.
		StartCoroutine(ScaleAnimatedObjects(Vector3.zero, 0.25f));
	}

	private IEnumerator ScaleAnimatedObjects(Vector3 size, float time)
	{
		yield return new WaitForSeconds(time);
		int listSize = scrollList.sceneItems.Length;
		for (int i = 0; i < listSize; i++)
		{
			// Scales every row, active or not, then the buy section and progress bar.
			scrollList.sceneItems[i].transform.localScale = size;
		}
		buySectionGO.transform.localScale = size;
		progressBarGO.transform.localScale = size;
	}
}
