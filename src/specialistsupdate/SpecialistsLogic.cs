/*
 * Drives the pre-mission specialist screen: it picks the soldier type for the active squad slot,
 * swaps and spins that type's 3D model, fills in name, description and prices, and handles
 * unlocking and hiring. Start picks the type and caches transforms, but layout positions are
 * captured only on the second Update. AnimateIn then slides everything in, and AnimateInEnd calls
 * SelectItem to highlight the row. selectedItem and lastType are shared by every path: SelectItem
 * swaps models when they differ, then ChangeItem refreshes the texts. Purchases use command points
 * (BuySelectedCP), dog tags for a timed hire (BuySelectedMedals with AddTime), or dog tags for an
 * unlock (Unlock). When the player can't afford one, the item, this object and the method name are
 * handed to ShopInventory.setRebuyItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialistsLogic : MonoBehaviour
{
	public Transform itemInfo;
	public UIScrollList scrollList;
	public SpriteText itemDesc;
	public SpriteText itemName;
	public GameObject lockedText;
	public GameObject unlockButton;
	public GameObject unlockStuff;
	public GameObject priceInfo;
	public Transform rings;
	/// <summary>
	/// Indexed by the values of typeImage, so each model's slot must match its soldier type's
	/// number there.
	/// </summary>
	public Transform[] typeImages = new Transform[6];
	public SpriteText cpAmount;
	public SpriteText medalAmount;

	/// <summary>
	/// Type whose model is currently shown; SelectItem compares it with the new type to decide
	/// whether to swap models, and ChangeItemImage moves its model out.
	/// </summary>
	private PlayerPurchasedStuff.ItemType lastType;
	/// <summary>
	/// Model being moved out; HideTransitionComplete pushes it 1000 units once its tween ends.
	/// </summary>
	private Transform moveDownObject;
	/// <summary>
	/// Local position of the first model at Start, used as the resting spot for every model in
	/// ChangeItemImage.
	/// </summary>
	private Vector3 itemImageOrginalPos;
	public PlayerPurchasedStuff.ItemType selectedItem;
	private Transform activeTransform;
	/// <summary>
	/// Ownership of the global UnlockSpecialists item as seen at Start; Update refreshes the list's
	/// lock icons whenever the current ownership differs from it.
	/// </summary>
	private bool isSpecialistLocked;
	private Vector3 descOrginalPos;
	private Transform descTransform;
	/// <summary>
	/// Counts the first two frames; the second Update captures layout positions and starts the
	/// entry animation.
	/// </summary>
	private int updateCount = 0;
	private Transform buySection;
	private Vector3 buySectionOrgPos;
	/// <summary>
	/// Set for 0.22 s after each model swap; SelectItem returns early while it is true.
	/// </summary>
	private bool lockButtons = false;
	public AudioClip soundCashier;

	/// <summary>
	/// 按键滑动转动 相关参数
	/// </summary>
	/// 
	public PointerSlider pointerSlider;
	/// <summary>
	/// True while the model spins on its own; a swipe clears it, and StartRotate sets it again 0.4
	/// s after the swipe speed has died down.
	/// </summary>
	private bool rotate = true;
	/// <summary>
	/// Current spin speed; Update adds a tenth of it to the model's y angle each frame.
	/// </summary>
	private float rollSpeed = 0;
	
	/// <summary>
	/// 播放相关动画
	/// </summary>
	/// 
	private float waitTimer = 0;

	/// <summary>
	/// 指定具体兵种信息
	/// </summary>
	public Transform[] soliderInfo;

	/// <summary>
	/// 处理兵种图片
	/// </summary>
	public Dictionary<PlayerPurchasedStuff.ItemType, int> typeImage = new Dictionary<PlayerPurchasedStuff.ItemType, int>
	{
		{PlayerPurchasedStuff.ItemType.grenadier,0},
		{PlayerPurchasedStuff.ItemType.airborne,1},
		{PlayerPurchasedStuff.ItemType.medic,2},
		{PlayerPurchasedStuff.ItemType.machineGunner,3},
		{PlayerPurchasedStuff.ItemType.flamer,4},
		{PlayerPurchasedStuff.ItemType.deltaForce,5},
		{PlayerPurchasedStuff.ItemType.gatlingGunner,6}
	};

	/// <summary>
	/// 逻辑信息处理
	/// </summary>
	/// 
	public SpecialistBuy spBuy;
	/// <summary>
	/// Shown by TeamWork and hidden by CloseTeamWork.
	/// </summary>
	public Transform teamworkPanel;
	/// <summary>
	/// One entry per soldier type, chosen with the same typeImage index as the models.
	/// </summary>
	public Transform[] teamworkInfo;

	/// <summary>
	/// Fills both price labels from the shop entry for the selected type, passing each amount
	/// through Functions.GetSpaceToCPAmount for display.
	/// </summary>
	void UpdatePrices()
	{
		ItemBase.ItemName shopItem = GetShopItem(selectedItem);
		cpAmount.Text = Functions.GetSpaceToCPAmount(ShopInventory.GetItem(shopItem).GetPrice().cpPrice.ToString());
		medalAmount.Text = Functions.GetSpaceToCPAmount(ShopInventory.GetItem(shopItem).GetPrice().medalPrice.ToString());
	}

	/// <summary>
	/// Maps a soldier type to its shop item; any other type, such as empty, falls back to
	/// GrenadierSoldier.
	/// </summary>
	public static ItemBase.ItemName GetShopItem(PlayerPurchasedStuff.ItemType type)
	{
		switch (type)
		{
			case PlayerPurchasedStuff.ItemType.grenadier:
				return ItemBase.ItemName.GrenadierSoldier;
			case PlayerPurchasedStuff.ItemType.machineGunner:
				return ItemBase.ItemName.MachineGunnerSoldier;
			case PlayerPurchasedStuff.ItemType.airborne:
				return ItemBase.ItemName.AirborneSoldier;
			case PlayerPurchasedStuff.ItemType.flamer:
				return ItemBase.ItemName.FlamerSoldier;
			case PlayerPurchasedStuff.ItemType.deltaForce:
				return ItemBase.ItemName.DeltaForceSoldier;
			case PlayerPurchasedStuff.ItemType.medic:
				return ItemBase.ItemName.MedicSoldier;
			case PlayerPurchasedStuff.ItemType.gatlingGunner:
				return ItemBase.ItemName.GatlingGunnerSoldier;
		}

		return ItemBase.ItemName.GrenadierSoldier;
	}

	// Use this for initialization
	void Start()
	{
		// Read before any model moves, so every model later returns to the first model's starting
		// spot.
		itemImageOrginalPos = typeImages[0].localPosition;
		lastType = PlayerPurchasedStuff.ItemType.grenadier;

		// ChooseSpecial must run before typeImage[selectedItem] is read, since it sets the type
		// for the current squad slot.
		ChooseSpecial();
		ChangeItem();
		activeTransform = typeImages[typeImage[selectedItem]];

		priceInfo.SetActiveRecursively(true);
		unlockStuff.SetActiveRecursively(false);

		// Recorded so Update can notice when ownership of the global unlock item changes.
		isSpecialistLocked = PlayerInventory.GetItem(ItemBase.ItemName.UnlockSpecialists).IsAmountMoreThanZero();

		descTransform = itemDesc.transform;
		// The buy section is the price info's parent; AnimateIn and AnimateOut slide it sideways.
		buySection = priceInfo.transform.parent;
		ChangeItem();
		priceInfo.SetActive(false);
	}

	/// <summary>
	/// Takes the type stored in the squad slot given by SquadLogic.grooveID, or grenadier when that
	/// slot is empty; for a grooveID outside 0 to 2, selectedItem keeps its previous value.
	/// </summary>
	void ChooseSpecial()
	{ 
		for (int i = 0; i < 3;i++ )
		{
			if (SquadLogic.GetInstance().grooveID == i)
			{
				if (SpecialData.GetInstance().spGroove[i].type != PlayerPurchasedStuff.ItemType.empty)
				{
					selectedItem = SpecialData.GetInstance().spGroove[i].type;
				}
				else
				{
					selectedItem = PlayerPurchasedStuff.ItemType.grenadier;
				}
			}
		}
		
		
	}

	/// <summary>
	/// Moves both models to the resting spot and turns the new one to -240 degrees on y. The new
	/// model drops in from local y 160 after 0.3 s, while the old one rises to y 165 in 0.3 s and
	/// is then pushed away by HideTransitionComplete.
	/// </summary>
	void ChangeItemImage(PlayerPurchasedStuff.ItemType type)
	{

		Transform currentItem = typeImages[typeImage[type]];
		Transform oldItem = typeImages[typeImage[lastType]];

		// Tweens still running from an earlier swap are removed so they can't keep moving either
		// model against the new ones.
		iTween comp = currentItem.GetComponent<iTween>();
		if (comp != null)
			Destroy(currentItem.GetComponent<iTween>());

		comp = oldItem.GetComponent<iTween>();
		if (comp != null)
			Destroy(oldItem.GetComponent<iTween>());

		currentItem.localPosition = itemImageOrginalPos;
		oldItem.localPosition = itemImageOrginalPos;

		activeTransform = typeImages[typeImage[type]];
		activeTransform.localRotation = Quaternion.Euler(0, -240, 0);
		iTween.MoveFrom(currentItem.gameObject, iTween.Hash("y", 160, "easeType", "easeOutExpo", "time", .5f, "isLocal", true, "delay", .3f));
		iTween.MoveTo(oldItem.gameObject, iTween.Hash("y", 165, "easeType", "easeOutExpo", "time", .3f, "isLocal", true, "oncomplete", "HideTransitionComplete", "oncompletetarget", gameObject));

		moveDownObject = oldItem;

		// The description snaps to rest and then gets two tweens: out to x -160 in 0.1 s, and back
		// to rest after 0.2 s. This gives a quick out-and-in slide timed with ChangeText's 0.2 s
		// text swap.
		descTransform.localPosition = descOrginalPos;

		iTween.MoveTo(descTransform.gameObject, iTween.Hash("position", descOrginalPos, "easeType", "linear", "time", .2f, "isLocal", true, "delay", .2f));
		iTween.MoveTo(descTransform.gameObject, iTween.Hash("x", -160, "easeType", "linear", "time", .1f, "isLocal", true));

		// StartCoroutine runs only up to the wait before returning, so setting lockButtons
		// afterwards still takes effect before the coroutine clears it.
		StartCoroutine(UnlockButtons(.22f));
		lockButtons = true;
	}

	IEnumerator UnlockButtons(float time)
	{
		yield return new WaitForSeconds(time);
		lockButtons = false;
	}

	public void HideTransitionComplete()
	{
		// Moves the hidden model 1000 units along its own y axis, out of view until a later swap
		// resets its position.
		moveDownObject.Translate(0, 1000, 0);
	}

	IEnumerator StartRotate()
	{
		yield return new WaitForSeconds(0.4f);
		rotate = true;
	}
	
	/// <summary>
	/// A swipe with delta beyond ±2 takes over: each frame adds delta/4, capped at ±92. After
	/// release the speed decays by 36 per second, and once within 0.1 of zero it snaps to 0 and
	/// StartRotate resumes idle spin. Idle spin grows by 2 per second up to 4. E.g. a delta of 20
	/// adds 5 a frame; at the cap of 92 the model turns 9.2 degrees a frame and takes about 2.6 s
	/// to stop.
	/// </summary>
	void Update() 
	{
		Vector3 temp = activeTransform.localRotation.eulerAngles;

		// Deltas within ±2 are ignored, so a tap does not stop the idle spin.
		if (pointerSlider.GetDelta() > 2 || pointerSlider.GetDelta() < -2)
		{
			// Speed is zeroed only on the first swipe frame after idle spin, so idle speed does
			// not carry into the swipe while later swipe frames keep accumulating.
			if (rotate == true)
			{
				rollSpeed = 0;
			}

			rollSpeed += pointerSlider.GetDelta()/4;
			rotate = false;
		}
		if (!rotate)
		{
			if(rollSpeed > 92.0f)
			{
				rollSpeed = 92.0f;
			}
			if(rollSpeed < -92.0f)
			{
				rollSpeed = -92.0f;
			}

			if(rollSpeed < 0.1f && rollSpeed > 0)
			{
				StartCoroutine(StartRotate());
				rollSpeed = 0;
			}
			if(rollSpeed > -0.1f && rollSpeed < 0)
			{
				StartCoroutine(StartRotate());
				rollSpeed = 0;
			}

			if (rollSpeed > 0)
				rollSpeed -= Time.deltaTime * 36;
			else
				rollSpeed += Time.deltaTime * 36;
		}
		else if(rollSpeed<4)
		{
			rollSpeed += Time.deltaTime * 2;
		}

		temp.y += rollSpeed*0.1f;
		activeTransform.localRotation = Quaternion.Euler(temp);

		// Refreshes every row's lock icons while ownership of the global unlock item differs from
		// the value seen at Start.
		if (isSpecialistLocked != PlayerInventory.GetItem(ItemBase.ItemName.UnlockSpecialists).IsAmountMoreThanZero())
		{
			UpdateLockIcons();
		}
		// Layout positions are read on the second frame rather than in Start; AnimateIn and
		// AnimateOut move objects relative to these stored positions.
		if (updateCount < 1)
		{ 
			++updateCount;
		}
		else if (updateCount < 2)
		{
			descOrginalPos = descTransform.localPosition;
			buySectionOrgPos = buySection.localPosition;
			++updateCount;
			AnimateIn();
			// Highlights the row without scrolling; AnimateInEnd selects it again with scrolling.
			SelectItem(selectedItem, false);
		}
	}

	/// <summary>
	/// Each list entry must have an Item/itemLogic child carrying a SpecialistItemButton.
	/// </summary>
	void UpdateLockIcons()
	{
		GameObject[] items = scrollList.sceneItems;

		for (int i = 0, max = items.Length; i < max; ++i)
		{
			items[i].transform.FindChild("Item/itemLogic").GetComponent<SpecialistItemButton>().UpdateIconLocks();
		}
	}
    /// <summary>
    /// 整体的兵种切换
    /// </summary>
    void ChangeInfo()
    {
        // Hides every info panel, then shows the one at the selected type's typeImage index.
        for (int i = 0; i < soliderInfo.Length; i++)
        {
            soliderInfo[i].gameObject.SetActive(false);
        }            
        soliderInfo[typeImage[selectedItem]].gameObject.SetActive(true);
    }

	/// <summary>
	/// Sets prices, title and info panel at once, but the description only 0.2 s later through
	/// ChangeText, matching the description slide.
	/// </summary>
	void ChangeItem()
	{
        UpdatePrices();

        // Keys are built from the upper-cased type name, e.g. medic gives
        // BRIEFING_STORE_ITEM_TOPIC_MEDIC, and the {0} and {1} placeholders become line breaks.
        itemName.Text = string.Format(TextManager.GetText("BRIEFING_STORE_ITEM_TOPIC_" + selectedItem.ToString().ToUpper()), "\n", "\n");
        string text = TextManager.GetText("BRIEFING_STORE_ITEM_DESCRIPTION_" + selectedItem.ToString().ToUpper());

        if (!IsSpecialistAvailable(selectedItem))
        {
            // For a locked specialist, only the text before the first '{' is kept, so the
            // description stops at its first placeholder.
            text = text.Split('{')[0];
        }
        ChangeInfo();
        StartCoroutine(ChangeText(0.2f, string.Format(text, "\n", "\n")));
	}
	
	void NextItem()
	{
		// Advances the enum value by one modulo 7, so value 6 wraps back to 0; it refreshes texts
		// but does not swap the model.
		selectedItem = (PlayerPurchasedStuff.ItemType)(((int)selectedItem + 1) % 7);
		ChangeItem();
	}


	/// <summary>
	/// True when the player owns the global unlock item or the per-type unlock item, whose name is
	/// the shop item name plus Unlock, e.g. MedicSoldier gives MedicSoldierUnlock. Enum.Parse
	/// throws if that name is not in ItemBase.ItemName.
	/// </summary>
	public static bool IsSpecialistAvailable(PlayerPurchasedStuff.ItemType item)
	{
		if (PlayerInventory.GetItem(ItemBase.ItemName.UnlockSpecialists).IsAmountMoreThanZero())
			return true;

		ItemBase.ItemName itemName;
		string itemString = GetShopItem(item).ToString() + "Unlock";
		itemName = (ItemBase.ItemName)System.Enum.Parse(typeof(ItemBase.ItemName), itemString);

		if (PlayerInventory.DoesPlayerHave(itemName))
			return true;

		return false;
	}

	/// <summary>
	/// Buys the per-type unlock with dog tags only, since CanPlayerAfford gets 0 command points. On
	/// success it takes the medal price, reports analytics, buys through ShopInventory, reselects
	/// the item, saves and clears the rebuy.
	/// </summary>
	public void Unlock()
	{
		ItemBase.ItemName itemName;
		string itemString = GetShopItem(selectedItem).ToString() + "Unlock";
		itemName = (ItemBase.ItemName)System.Enum.Parse(typeof(ItemBase.ItemName), itemString);
		ShopItem shopItem = ShopInventory.GetItem(itemName);

        int nextLevel = MenuProperties.nextLevel;
        int difficulty = LevelStatics.GetLevelStars();
        // Statistics value is cp|medals|level code, where the code is nextLevel*10 plus stars;
        // e.g. level 4 with 2 stars and a 50-medal price gives 0|50|42.
        string value = "0" + "|" + shopItem.GetPrice().medalPrice + "|" + (nextLevel * 10 + difficulty);

		if (shopItem.CanPlayerAfford(0, DogTags.GetDogTags()))
		{
            int medalAmount = shopItem.GetPrice().medalPrice;
			DogTags.ReduceDogTags(medalAmount);
			
            if (MM.useTalkingdata())
            {
                TDGAItem.OnPurchase(TextManager.GetText("STATISTICS_UNLOCK") + itemName, 1, medalAmount);

                Dictionary<string, object> parms = new Dictionary<string, object>();
                parms.Add(TextManager.GetText("STATISTICS_PRICE_MEDALS"), "" + medalAmount);
                parms.Add(TextManager.GetText("STATISTICS_NUM"), 1);
                TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_BUYITEM") + "_" + itemName + "_" + TextManager.GetText("STATISTICS_MISSION") + nextLevel + TextManager.GetText("STATISTICS_DIFFICULT") + difficulty, parms);
            }

			ShopInventory.BuyItem(itemName);

            if (soundCashier != null)
            {
                AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
            }

			// Reselecting reruns ChangeItem, which now shows the description past the first '{'.
			SelectItem(selectedItem);
			SaveSystem.Save();
            Statistics.sendSuc(Statistics.Event_MainID_Buy, shopItem.GetItemNameAsString(), value);
            ShopInventory.resetRebuy();
		}
		else
		{
            ShopInventory.setRebuyItem(shopItem.GetItemName(), this, "Unlock", value, true);
		}
	}

	/// <summary>
	/// Grants airborne permanently through SpecialData, saves and clears any pending rebuy,
	/// regardless of the selected type.
	/// </summary>
	public static void UnLockSpecified()
	{
		SpecialData.GetInstance().BuySpecialForever(PlayerPurchasedStuff.ItemType.airborne);
		SaveSystem.Save();
        ShopInventory.resetRebuy();
	}

	/// <summary>
	/// Hires the selected specialist for command points. A locked type opens a popup whose YES
	/// button opens the real-money main page. Otherwise an affordable purchase pays the cp price,
	/// counts the in-game buy, passes the type to the squad, logs and plays the cashier sound. A
	/// purchase that can't be afforded is registered for rebuy under this method's name.
	/// </summary>
	public void BuySelectedCP()  //buy
	{
        int nextLevel = MenuProperties.nextLevel;
        int difficulty = LevelStatics.GetLevelStars();

		if (!IsSpecialistAvailable(selectedItem))
		{
			MenuProperties.realMoneyPageToShow = RealMoneyMenuNew.RealMoneyState.MainPage;
			PopupFactory.CreateTwoButton(PopupController.PopupImage.Specialist, TextManager.GetText("POPUP_SPECIALIST_LOCKED_TITLE"), TextManager.GetText("POPUP_SPECIALIST_LOCKED_BODY"), TextManager.GetText("NO"), TextManager.GetText("YES"), PopupController.ButtonActionType.Close, PopupController.ButtonActionType.OpenRealMoneyMenu);
		}
		else
		{
            ShopItem shopItem = ShopInventory.GetItem(GetShopItem(selectedItem));
            
            string value = "" + shopItem.GetPrice().cpPrice + "|0|" + (nextLevel * 10 + difficulty);

            if (shopItem.CanPlayerAfford(CommandPoints.GetCommandPoints(), 0))
            {
                CommandPoints.ReduceCommandPoints(shopItem.GetPrice().cpPrice);
                BuyNotificator.specialistBoughtInGame++;

                // The parent must carry a SpecialistsSelectionUpdater with squadLogic set.
                gameObject.transform.parent.GetComponent<SpecialistsSelectionUpdater>().squadLogic.GetSpecialist(selectedItem);
                LogFlurryEvent();
                if (soundCashier != null)
                {
                    AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
                }
                Statistics.sendSuc(Statistics.Event_MainID_Buy, shopItem.GetItemNameAsString(), value);
                ShopInventory.resetRebuy();

                //talking data统计
                if (MM.useTalkingdata())
                {
                    Dictionary<string, object> parms = new Dictionary<string, object>();
                    parms.Add(TextManager.GetText("STATISTICS_PRICE_CP"), "" + shopItem.GetPrice().cpPrice);
                    parms.Add(TextManager.GetText("STATISTICS_NUM"), 1);
                    TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_BUYITEM") + "_" + shopItem.GetItemNameAsString() + "_" + TextManager.GetText("STATISTICS_MISSION") + nextLevel + TextManager.GetText("STATISTICS_DIFFICULT") + difficulty, parms);
                }
            }
            else
            {
                ShopInventory.setRebuyItem(shopItem.GetItemName(), this, "BuySelectedCP", value, false);
            }
		}
	}

	/// <summary>
	/// 播放不同兵种特殊的动作
	/// </summary>
	public void PlaySpecialAnimation()
	{
        // The model at the selected index must carry a CharacterSoldier component.
        typeImages[typeImage[selectedItem]].transform.GetComponent<CharacterSoldier>().StartSpecialAnimation();
	}

	/// <summary>
	/// 播放兵种随机动作
	/// </summary>
	public void PlayRandomAnimation()
	{
        typeImages[typeImage[selectedItem]].transform.GetComponent<CharacterSoldier>().StartRandomAnimation();
	}

	/// <summary>
	/// Hires the selected type for dog tags, for the period chosen by SpecialistBuy.dayIndex, and
	/// compares the price with the dog tags directly instead of through CanPlayerAfford.
	/// </summary>
	public void BuySelectedMedals()   //已获取并且保存兵种信息
	{
		if (!IsSpecialistAvailable(selectedItem))
		{
			MenuProperties.realMoneyPageToShow = RealMoneyMenuNew.RealMoneyState.MainPage;
			PopupFactory.CreateTwoButton(PopupController.PopupImage.Specialist, TextManager.GetText("POPUP_SPECIALIST_LOCKED_TITLE"), TextManager.GetText("POPUP_SPECIALIST_LOCKED_BODY"), TextManager.GetText("NO"), TextManager.GetText("YES"), PopupController.ButtonActionType.Close, PopupController.ButtonActionType.OpenRealMoneyMenu);
		}
		else
		{
            ShopItem shopItem = ShopInventory.GetItem(GetShopItem(selectedItem));

            int medalAmount = 0;
            int day = 0;
            // Index 0 to 3 picks 1, 7 or 30 days or forever, stored as 9999 days; any other index
            // leaves both price and days at 0.
            switch (SpecialistBuy.dayIndex)
            {
                case 0:                    
                    medalAmount = SpecialData.GetInstance().spDic[selectedItem].oneDayPrice;
                    day = 1;
                    break;
                case 1:
                    medalAmount = SpecialData.GetInstance().spDic[selectedItem].sevenDayPrice;
                    day = 7;
                    break;
                case 2:
                    medalAmount = SpecialData.GetInstance().spDic[selectedItem].thirtyDayPrice;
                    day = 30;
                    break;
                case 3:
                    medalAmount = SpecialData.GetInstance().spDic[selectedItem].foreverDayPrice;
                    day = 9999;
                    break;
            }

            int nextLevel = MenuProperties.nextLevel;
            int difficulty = LevelStatics.GetLevelStars();
            string value = "0" + "|" + medalAmount + "|" + (nextLevel * 10 + difficulty);

            if (medalAmount <= DogTags.GetDogTags())
            {                    
                BuyNotificator.specialistBoughtInGame++;
                PlaySpecialAnimation();
                // AddTime must run before isBuy is set below, because AddTime reads isBuy to
                // choose between starting a new period and extending the existing one.
                PlayerPurchasedStuff.AddItem(selectedItem, 10000);
                AddTime(day);
                DogTags.ReduceDogTags(medalAmount);

                SpecialData.GetInstance().spDic[selectedItem].isBuy = true;                

                // Forever purchases also set the machine-gunner or flamer flag and write
                // SpecialData to local storage at once.
                if (day == 9999)//if "ForeverDayPrice"
                {
                    SpecialData.GetInstance().spDic[selectedItem].isForver = true;
                    if(selectedItem == PlayerPurchasedStuff.ItemType.machineGunner)
                        SpecialData.GetInstance().isMachineBuy = true;
                    if(selectedItem == PlayerPurchasedStuff.ItemType.flamer)
                        SpecialData.GetInstance().isFlamerBuy = true;
                    LocalDataManager.saveData<SpecialData>(SpecialData.GetInstance(), null);
                }

                LogFlurryEvent();
                if (soundCashier != null)
                {
                    AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
                }
                if (SquadLogic.GetInstance() != null)
                {
                    SquadLogic.GetInstance().SetGiftState();
                }
                SaveSystem.Save();
                Statistics.sendSuc(Statistics.Event_MainID_Buy, shopItem.GetItemNameAsString(), value);
                ShopInventory.resetRebuy();

                if (MM.useTalkingdata())//统计玩家如何使用金币
                {
                    TDGAItem.OnPurchase("Soldier_" + shopItem.GetItemName() + "_" + SpecialistBuy.dayIndex, 1, medalAmount);
                       Dictionary<string, object> parms = new Dictionary<string, object>();
                       parms.Add(TextManager.GetText("STATISTICS_PRICE_MEDALS"), "" + medalAmount);
                       parms.Add(TextManager.GetText("STATISTICS_NUM"), 1);
                       TalkingDataGA.OnEvent("Soldier_" + shopItem.GetItemNameAsString() + "_" + SpecialistBuy.dayIndex, parms);
                 }

            }
            else
            {
                ShopInventory.setRebuyItem(shopItem.GetItemName(), this, "BuySelectedMedals", value, medalAmount, true);
            }
		}
	}

	/// <summary>
	/// For a first purchase the period starts at MM.getSystemDate(), or at today's device date when
	/// that returns 1970-01-01, and ends i days later. For a type already bought, i days are added
	/// to the existing end, e.g. a 7-day hire ending on day 10 then ends on day 17.
	/// SpecialistBuy.Save stores the result.
	/// </summary>
	public void AddTime(int i)   //时间设置
	{
		if (!SpecialData.GetInstance().spDic[selectedItem].isBuy)
		{
                if (MM.getSystemDate() != System.Convert.ToDateTime("1970-1-1"))
                {
                    SpecialData.GetInstance().spDic[selectedItem].employTime = MM.getSystemDate();
                    SpecialData.GetInstance().spDic[selectedItem].abortTime = SpecialData.GetInstance().spDic[selectedItem].employTime.AddDays(i);
                }
                else
                {
                    SpecialData.GetInstance().spDic[selectedItem].employTime = System.DateTime.Today;
                    SpecialData.GetInstance().spDic[selectedItem].abortTime = SpecialData.GetInstance().spDic[selectedItem].employTime.AddDays(i);
                }
		}
		else
		{
			SpecialData.GetInstance().spDic[selectedItem].abortTime = SpecialData.GetInstance().spDic[selectedItem].abortTime.AddDays(i);
		}

		SpecialistBuy.Save();
	}

	/// <summary>
	/// Hands the selected type to the squad through the parent's updater, without any payment.
	/// </summary>
	public void EmploySoldier()  //设置兵种
	{
		gameObject.transform.parent.GetComponent<SpecialistsSelectionUpdater>().squadLogic.GetSpecialist(selectedItem);
	}

    /// <summary>
    /// Calls the squad's UndateSpecial through the same parent component.
    /// </summary>
    public void UpdateSoldier()  //设置兵种
    {
        gameObject.transform.parent.GetComponent<SpecialistsSelectionUpdater>().squadLogic.UndateSpecial();
    }

	/// <summary>
	/// Sends a Before_Mission_Purchases event. The first purchase also records FIRST_TIME_PURCHASED
	/// with the level and sets the flag, so later calls skip it while the flag stays set.
	/// </summary>
	void LogFlurryEvent()
	{
				Dictionary<string, string> parameters = new Dictionary<string, string>();

				if (!MenuProperties.isFirstTimeBeforeGameShopPurchased)
				{
						MenuProperties.isFirstTimeBeforeGameShopPurchased = true;
						parameters.Add("FIRST_TIME_PURCHASED", "Level_" + MenuProperties.nextLevel);
				}

				parameters.Add("SPECIALISTS", selectedItem.ToString());
				parameters.Add("TOTAL", selectedItem.ToString());

				FlurryAgent.LogEventWithParameters("Before_Mission_Purchases", parameters);
	}

	/// <summary>
	/// Ignored while lockButtons is set. It clears the new-item marker, highlights the chosen row,
	/// scrolls to it when move is true, and swaps models only when the new model differs from
	/// lastType's. selectedItem is then set, texts refreshed and lastType updated, in that order,
	/// because ChangeItemImage reads lastType as the outgoing model.
	/// </summary>
	public void SelectItem(PlayerPurchasedStuff.ItemType item, bool move = true)  //兵种推出option
	{
		if (lockButtons)
			return;

        NewButtonAgent.RemoveItem(GetShopItem(item));
		PlayerPurchasedStuff.ItemType tempItem = item;

		// Row index equals model index, so the scroll list's rows must follow typeImage order.
		int newChosen = typeImage[item];
		for (int i = 0; i < scrollList.sceneItems.Length; ++i)
		{
			scrollList.sceneItems[i].transform.FindChild("Item/selection").localScale = Vector3.zero;
		}
		scrollList.sceneItems[newChosen].transform.FindChild("Item/selection").localScale = Vector3.one;
		if (move)
		{
			scrollList.ScrollToItem(newChosen, 1.5f);
		}

		if (typeImages[typeImage[item]] != typeImages[typeImage[lastType]])
		{
			ChangeItemImage(tempItem);
		}

		selectedItem = item;
		ChangeItem();
		lastType = tempItem;
		PlayRandomAnimation();
	}

	/// <summary>
	/// Delayed so the description changes while it is slid out.
	/// </summary>
	IEnumerator ChangeText(float time, string text)
	{
		yield return new WaitForSeconds(time);
			itemDesc.Text = text;
	}

	/// <summary>
	/// Starts the description 160 to the left and the buy section 160 to the right of their stored
	/// spots, and slides both back after 0.2 s. Each active row rises from 50 below and pops to 1.2
	/// scale, then back to 1, each starting 0.05 s after the previous row. E.g. with 7 active rows
	/// the delay ends at 0.55, so AnimateInEnd fires after 0.75 s.
	/// </summary>
	public void AnimateIn()
	{
		float delay = 0.2f;
		Vector3 position = descOrginalPos;


		position.x -= 160;
		descTransform.localPosition = position;
		iTween.MoveTo(descTransform.gameObject, iTween.Hash("position", descOrginalPos, "easeType", "linear", "time", .2f, "isLocal", true, "delay", delay));
		
		position = buySectionOrgPos;
		position.x += 160;
		buySection.localPosition = position;
		iTween.MoveTo(buySection.gameObject, iTween.Hash("position", buySectionOrgPos, "easeType", "linear", "time", .2f, "isLocal", true, "delay", delay));
		
		StartCoroutine(ScaleAnimatedObjects(Vector3.one, .25f));

		int size = scrollList.sceneItems.Length;
		float time = 0.2f;

		iTween.MoveTo(rings.gameObject, iTween.Hash("position", Vector3.zero, "isLocal", true, "time", time, "delay", delay));

		StartCoroutine(ScaleAnimatedObjects(Vector3.one, .25f));

		Vector3 bumbOrginalSize = new Vector3(1.2f, 1.2f, 1.2f);

		for (int i = 0; i < size; ++i)
		{
			if (scrollList.sceneItems[i].gameObject.active)
			{
				Vector3 originalPos = scrollList.sceneItems[i].transform.localPosition;
				Vector3 startPos = scrollList.sceneItems[i].transform.localPosition;

				startPos.y -= 50; 
				scrollList.sceneItems[i].transform.localScale = Vector3.zero;
				scrollList.sceneItems[i].transform.localPosition = startPos;

				iTween.MoveTo(scrollList.sceneItems[i].gameObject, iTween.Hash("position", originalPos, "isLocal", true, "easeType", "linear", "time", time, "delay", delay));

				// The pop starts 0.1 s before the row's move ends, and the return to 1 starts 0.1
				// s after the pop.
				iTween.ScaleTo(scrollList.sceneItems[i].gameObject, iTween.Hash("scale", bumbOrginalSize, "easeType", "easeOutExpo", "time", .5f, "delay", delay + time - .1f));
				iTween.ScaleTo(scrollList.sceneItems[i].gameObject, iTween.Hash("scale", Vector3.one, "easeType", "easeOutExpo", "time", .5f, "delay", delay + time + .1f - 0.1f));

				delay += 0.05f;
			}
		}
        
        StartCoroutine(AnimateInEnd(delay + time));
	}

	IEnumerator AnimateInEnd(float time)
	{
		yield return new WaitForSeconds(time);
        SelectItem(selectedItem, true);
	}


	/// <summary>
	/// Reverses AnimateIn: rings slide to x -200, and rows drop to y -50 from last to first, 0.05 s
	/// apart. The description and buy section slide 160 out to either side. Lights switch off after
	/// 0.3 s, and everything is scaled to zero after 0.2 s.
	/// </summary>
	public void AnimateOut()
	{
		float delay = 0;
		float time;
		Vector3 position;

		int size = scrollList.sceneItems.Length;
		time = 0.2f;
		position = new Vector3(-200, 0, 0);
		iTween.MoveTo(rings.gameObject, iTween.Hash("position", position, "isLocal", true, "time", time, "delay", delay));

		for (int i = size - 1; i >= 0; --i)
		{
			position = scrollList.sceneItems[i].transform.localPosition;
			position.y = -50;

			// Removing running tweens keeps AnimateIn's pending moves and scales from pulling rows
			// back.
			iTween[] tweens = scrollList.sceneItems[i].GetComponents<iTween>();

			foreach (iTween t in tweens)
			{
				Destroy(t);
			}
			if (scrollList.sceneItems[i].gameObject.active)
			{
				iTween.MoveTo(scrollList.sceneItems[i].gameObject, iTween.Hash("position", position, "isLocal", true, "easeType", "linear", "time", time, "delay", delay));
				delay += 0.05f;
			}
		}

		delay = 0;
		position = descOrginalPos;
		position.x -= 160;
		iTween.MoveTo(descTransform.gameObject, iTween.Hash("position", position, "easeType", "linear", "time", .2f, "isLocal", true, "delay", delay));

		position = buySectionOrgPos;
		position.x += 160;
		iTween.MoveTo(buySection.gameObject, iTween.Hash("position", position, "easeType", "linear", "time", .2f, "isLocal", true, "delay", delay));

		StartCoroutine(LightOff());

		StartCoroutine(ScaleAnimatedObjects(Vector3.zero, .2f));
	}

	/// <summary>
	/// After the wait, gives every row, the description and the buy section the same scale at once.
	/// </summary>
	IEnumerator ScaleAnimatedObjects(Vector3 size, float time)
	{
		yield return new WaitForSeconds(time);

		int listSize = scrollList.sceneItems.Length;

		for (int i = 0; i < listSize; ++i)
		{
			scrollList.sceneItems[i].transform.localScale = size;
		}

		descTransform.localScale = size;
		buySection.transform.localScale = size;
	}

	IEnumerator LightOff()
	{
		yield return new WaitForSeconds(.3f);

		// FindGameObjectsWithTag returns only active objects, so each Light found is switched off
		// once.
		GameObject[] gos = GameObject.FindGameObjectsWithTag("Light");
		foreach (GameObject go in gos) 
		{
            if (go != null)
                go.active = false;
        }

	}

	/// <summary>
	/// 显示配合技能
	/// </summary>
	public void TeamWork()
	{
        // Shows the teamwork panel with only the selected type's entry visible, and advances a
        // running tutorial by one step.
        teamworkPanel.gameObject.SetActive(true);
        for (int i = 0; i < teamworkInfo.Length; i++)
        {
            teamworkInfo[i].gameObject.SetActive(false);
        }
        teamworkInfo[typeImage[selectedItem]].gameObject.SetActive(true);

        if (TutorialNew.Tutorialing)
        {
            TutorialNew.Instance.StartNextTask(1);
        }
	}

	/// <summary>
	/// 关闭配合技能
	/// </summary>
	public void CloseTeamWork()
	{
        // Closing also advances a running tutorial, so opening and closing each count as one
        // tutorial step.
        teamworkPanel.gameObject.SetActive(false);
        if (TutorialNew.Tutorialing)
        {
            TutorialNew.Instance.StartNextTask(1);
        }
	}
}
