/*
 * Runs the in-mission shop panel. The player fills a cart of per-item counts, sees a running
 * command-point total, and pays for everything at once, while quick-buy methods purchase single
 * items directly with command points, dog tags or an external payment flow. Start finds the
 * paratrooper, air-support and level-end components and greys out controls in the boot camp scene
 * and three named levels. ShowAllElements empties the cart before sliding the panel in, SelectItem
 * and DeselectItem edit the cart under a shared one-second cooldown, and BuySelectedItem charges
 * each unit separately, applies or air-drops the goods, then calls CloseHqButton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameMenuNew : MonoBehaviour
{
	/// <summary>
	/// Duration in seconds of both the slide-out tween in HideAllElements and the slide-in tween in
	/// StartShowElements.
	/// </summary>
	private const float elementsHideTime = 0.35f;
	public Transform buyButtonGO;
	/// <summary>
	/// Added to the position on hide and subtracted on show, so a hidden panel sits 250 units
	/// lower; hides and shows must alternate, or the resting position drifts 250 units per
	/// unbalanced call.
	/// </summary>
	private readonly Vector3 hidePos = new Vector3(0.0f, -250.0f, 0.0f);
	/// <summary>
	/// Set true when an item enters the cart, and false when the panel hides or the cart total
	/// drops to zero or below.
	/// </summary>
	private bool isSomethingSelected = false;
	/// <summary>
	/// After a rejected add, an info popup or the abort dialog, the next-action time becomes now
	/// plus one second. SelectItem, ShowItemInfo, ShowAbortDialog, OpenRealMoney and CloseHqButton
	/// return early until the real-time clock passes it. Example: an error at 10.0 s ignores those
	/// taps until 11.0 s.
	/// </summary>
	private readonly float cartErrorCooldown = 1.0f;
	private float nextPossibleCartActionTime = 0.0f;
	
	/// <summary>
	/// Both handles come from the object tagged "Features" in Start and stay null if it is missing;
	/// paratrooper checks and air drops dereference them without a check.
	/// </summary>
	private Paratroopers paraHandle = null;
	private Airsupport airsHandle = null;
	/// <summary>
	/// Filled in Start from the "LevelEnd" object; every successful purchase reports through it via
	/// AddBoughtToFlurryData, so it must be present.
	/// </summary>
	private LevelEndCheck levelEndCheck = null;
	
	public Transform airstrikeNumberText;
	public Transform bazookaNumberText;
	public Transform grenadeNumberText;
	public Transform medipackNumberText;
	public Transform intelpackNumberText;
	public Transform paratrooperNumberText;
	public Transform speedboostNumberText;
	
	public Transform airstrikeMinusButton;
	public Transform bazookaMinusButton;
	public Transform grenadeMinusButton;
	public Transform medipackMinusButton;
	public Transform intelpackMinusButton;
	public Transform paratrooperMinusButton;
	public Transform speedboostMinusButton;
	
	public Transform airstrikePrice;
	public Transform bazookaPrice;
	public Transform grenadePrice;
	public Transform medipackPrice;
	public Transform intelpackPrice;
	public Transform paratrooperPrice;
	public Transform speedboostPrice;
	
	public Transform hqStoreText;
	public Transform ammunitionText;
	public Transform suppliesText;
	public Transform totalText;
	public Transform buyText;
	public Transform abortText;
	
	public Transform totalPriceText;
	public Transform cpAmountText;
	public Transform medalAmountText;
	
	public Transform bazookaHighLight;
	public Transform buyHighLight;
	public Transform backHighLight;
	
	public Transform intelPackPurchased;
	/// <summary>
	/// Fully transparent white, assigned in Start; each highlight is reset to it so the first
	/// fade-in starts from invisible.
	/// </summary>
	private Color highLightColor;
	/// <summary>
	/// These flags stop Start*Animation from chaining a second fade loop on the same highlight, and
	/// let Stop*Animation act only on a running loop.
	/// </summary>
	private bool isBazookaHighLightOn = false;
	private bool isBuyHighLightOn = false;
	private bool isBackHighLightOn = false;
	
	public AudioClip planeFlybyAudio;
	public float planeFlybyVolume = 1.0f;
	public AudioClip soundCashier;
	
	/// <summary>
	/// Holds units waiting to be bought for all seven shop items, each starting at zero. Every key
	/// must exist because AddToCart, RemoveFromCart, DoesCartHave and IsAllowedBuy index the
	/// dictionary directly.
	/// </summary>
	private Dictionary<ItemBase.ItemName, int> shoppingCart = 
		new Dictionary<ItemBase.ItemName, int>()
		{
			{ ItemBase.ItemName.AirStrike, 0},
			{ ItemBase.ItemName.Bazooka, 0},
			{ ItemBase.ItemName.Grenade, 0},
			{ ItemBase.ItemName.Medipack, 0},
			{ ItemBase.ItemName.Intelpack, 0},
			{ ItemBase.ItemName.Paratrooper, 0},
			{ ItemBase.ItemName.SpeedBoost, 0}
		};
	
	private OptionsLiteLogic optionsLiteLogic = null;
	private RealMoneyMenuNew realMoneyMenu = null;
	
	/// <summary>
	/// isBootCampLevel is set only in Start, when the loaded scene is the boot camp scene.
	/// isBootCampNextTaskDone makes the tutorial advance past the bazooka-buying step at most once,
	/// whichever purchase path triggers it.
	/// </summary>
	private bool isBootCampLevel;
	private bool isBootCampNextTaskDone;
	
	/// <summary>
	/// BootCampDisable captures the bazooka button's original tint here before greying it, so
	/// BootCampEnableButtons can restore it; until then the value is plain white.
	/// </summary>
	Color normalColor = Color.white;
	readonly Color disableColor = new Color(0.3f,0.3f,0.3f,1.0f);
	
	/// <summary>
	/// Records which SDK item the open confirmation popup refers to (1 grenade, 2 bazooka, 3 air
	/// strike); BuyItemCallBack reads it when the player confirms.
	/// </summary>
	private int buyItemID;
	
	// Use this for initialization
	void Start ()
	{
		// The buy button starts disabled because the cart starts empty; only SelectItem enables
		// it.
		DisableBuyButton();
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if(features != null)
		{
			this.paraHandle = features.GetComponent<Paratroopers>();
			this.airsHandle = features.GetComponent<Airsupport>();
		}
		
		GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
		if(levelEnd != null)
		{
			this.levelEndCheck = levelEnd.GetComponent<LevelEndCheck>();
		}
		
		LocalizeAndStyleText();
		
		// The scene name decides the lockdown. Boot camp greys every item button and removes the
		// real money button, and the three named levels also disable the buy button.
		if (Application.loadedLevelName == GameSettings.bootCampSceneName)
		{
			isBootCampLevel = true;
			BootCampDisable();
		}
		else if (Application.loadedLevelName == "Level4" || Application.loadedLevelName == "Level12" || Application.loadedLevelName == "Level29")
		{
			DriveMissionDisable();
		}
		
		highLightColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Header texts are set only for ordinary missions; zombie missions and bonus mode keep
	/// whatever text the prefab carries.
	/// </summary>
	private void LocalizeAndStyleText()
	{
		if (!MenuProperties.nextMissionIsZombie && MenuProperties.currentLevelType != LevelType.BonusMode)
		{
			this.hqStoreText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_STORE_HEADER").ToUpper();
			
			// With the Chinese language file the two section labels get no ">>" prefix; every
			// other language gets it.
			if (LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseFile)
			{
				//Chinese Version
				this.ammunitionText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_STORE_AMMUNITION").ToUpper();
				this.suppliesText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_STORE_SUPPLIES").ToUpper();
			}else{
				this.ammunitionText.GetComponent<SpriteText>().Text = ">>" + TextManager.GetText("INGAME_STORE_AMMUNITION").ToUpper();
				this.suppliesText.GetComponent<SpriteText>().Text = ">>" + TextManager.GetText("INGAME_STORE_SUPPLIES").ToUpper();
			}
			
			this.totalText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_STORE_TOTAL").ToUpper() + ":";
			this.buyText.GetComponent<SpriteText>().Text = TextManager.GetText("INGAME_SHOP_BUY").ToUpper();
			this.abortText.GetComponent<SpriteText>().Text = TextManager.GetText("ABORT_MISSION").ToUpper();
		}
	}
	
	private void UpdateItemPrices()
	{
		// Writes the command-point price of each of the seven items into its matching price label.
		UpdateSingleItemPrice(airstrikePrice, ItemBase.ItemName.AirStrike);
		UpdateSingleItemPrice(bazookaPrice, ItemBase.ItemName.Bazooka);
		UpdateSingleItemPrice(grenadePrice, ItemBase.ItemName.Grenade);
		UpdateSingleItemPrice(medipackPrice, ItemBase.ItemName.Medipack);
		UpdateSingleItemPrice(intelpackPrice, ItemBase.ItemName.Intelpack);
		UpdateSingleItemPrice(paratrooperPrice, ItemBase.ItemName.Paratrooper);
		UpdateSingleItemPrice(speedboostPrice, ItemBase.ItemName.SpeedBoost);
	}
	
	private void UpdateSingleItemPrice(Transform priceTransform, ItemBase.ItemName checkItem)
	{
		SpriteText priceText = priceTransform.GetComponent<SpriteText>();
		// The price is read from ShopInventory on every call, so a changed price appears on the
		// next refresh; it is formatted the same way as the balance and the total.
		ShopItem.ShopPrice shopPrice = ShopInventory.GetItem(checkItem).GetPrice();
		priceText.Text = Functions.GetSpaceToCPAmount(shopPrice.cpPrice.ToString());
	}
	
	private void ShowIntelPackPurchasedIconIfNeeded()
	{
		// The purchased marker is visible exactly when the player's inventory holds an intelpack.
		if (PlayerInventory.DoesPlayerHave(ItemBase.ItemName.Intelpack))
		{
			intelPackPurchased.renderer.enabled = true;
		}
		else
		{
			intelPackPurchased.renderer.enabled = false;
		}
	}
	
	private void BootCampDisable()
	{
		airstrikeNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		airstrikeNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		grenadeNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		grenadeNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		// Captured before the button is greyed; reading it afterwards would store disableColor,
		// and BootCampEnableButtons would then restore grey.
		normalColor = bazookaNumberText.parent.GetComponent<UIActionBtn>().Color;
		bazookaNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		bazookaNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		medipackNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		medipackNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		intelpackNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		intelpackNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		paratrooperNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		paratrooperNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		speedboostNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		speedboostNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		// In boot camp the real money button is destroyed outright rather than disabled.
		GameObject realmoneyBtn = this.transform.FindChild("TopBar/RealMoneyButtonParent/RealMoneyButton").gameObject;
		if(realmoneyBtn != null)
			GameObject.Destroy(realmoneyBtn);
	}
	
	public void BootCampEnableButtons()
	{
		// Re-enables only the bazooka button, with the tint BootCampDisable saved, so the tutorial
		// can unlock that one item.
		bazookaNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
		bazookaNumberText.parent.GetComponent<UIActionBtn>().Color = normalColor;
	}
	
	private void DriveMissionDisable()
	{
		// Disables the buy button and all seven item buttons; unlike the boot camp path, the real
		// money button stays.
		buyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		buyButtonGO.GetComponent<UIActionBtn>().Color = disableColor;
		buyButtonGO.Find("BuyText").GetComponent<SpriteText>().Color = disableColor;
		
		airstrikeNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		airstrikeNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		bazookaNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		bazookaNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		grenadeNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		grenadeNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		medipackNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		medipackNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		intelpackNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		intelpackNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		paratrooperNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		paratrooperNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
		
		speedboostNumberText.parent.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		speedboostNumberText.parent.GetComponent<UIActionBtn>().Color = disableColor;
	}
	
	public void HideAllElements(bool useAnimation)
	{
		// The tween ignores time scale, so the panel still slides while Time.timeScale is zero.
		if (useAnimation)
		{
			iTween.MoveTo(this.gameObject,
				iTween.Hash(
					"position", this.transform.position + hidePos,
					"time", elementsHideTime,
					"ignoretimescale", true
				)
			);
		}
		else
		{
			this.transform.position += hidePos;
		}
		
		// Clears the selection flag, the buy button and the displayed total but leaves the cart
		// counts; ShowAllElements zeroes them on the next open.
		isSomethingSelected = false;
		DisableBuyButton();
		UpdateTotalPrice(0);
		
		// An open options panel is closed together with the shop.
		if (optionsLiteLogic != null)
		{
			optionsLiteLogic.ResetToHiddenState();
			optionsLiteLogic = null;
		}
	}
	
	public void ShowAllElements(bool useAnimation)
	{
		// The cart is emptied first, so the loop below blanks every count and hides every minus
		// button.
		ResetAmounts();
		UpdateCPamount();
		UpdateMedalamount();
		ShowIntelPackPurchasedIconIfNeeded();

		foreach (KeyValuePair<ItemBase.ItemName, int> pair in shoppingCart)
		{
			// Passing 0 rather than the cart value is consistent, because ResetAmounts has just
			// zeroed every entry.
			UpdateNumberAndMinusButton(pair.Key, 0);
		}
		
		if (useAnimation)
		{
			StartCoroutine(StartShowElements());
		}
		else
		{
			this.transform.position -= hidePos;
		}
	}
	
	IEnumerator StartShowElements()
	{
		// Waits 0.1 s of real time, then tweens up by hidePos. realtimeSinceStartup and
		// ignoretimescale keep both steps running while time is scaled to zero; yield return 0
		// resumes on the next frame.
		float endTime = Time.realtimeSinceStartup + 0.1f;
		while(Time.realtimeSinceStartup < endTime)
		{
			yield return 0;
		}
		
		iTween.MoveTo(this.gameObject,
			iTween.Hash(
				"position", this.transform.position - hidePos,
				"time", elementsHideTime,
				"ignoretimescale", true
			)
		);
	}
	
	private void DisableBuyButton()
	{
		// Null-checked because Start calls this before anything else; EnableBuyButton does no such
		// check.
		if (buyButtonGO != null)
		{
			buyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
			buyButtonGO.GetComponent<UIActionBtn>().SetColor(disableColor);
			buyButtonGO.Find("BuyText").GetComponent<SpriteText>().SetColor(disableColor);
		}
	}
	
	private void EnableBuyButton()
	{
		buyButtonGO.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
		buyButtonGO.GetComponent<UIActionBtn>().SetColor(Color.white);
		buyButtonGO.Find("BuyText").GetComponent<SpriteText>().SetColor(Color.white);
	}
	
	private void ResetAmounts()
	{
		// Builds a fresh dictionary with the same keys at zero, so the loop never writes into the
		// collection it is enumerating.
		Dictionary<ItemBase.ItemName, int> newDictionary = new Dictionary<ItemBase.ItemName, int>();
		foreach (KeyValuePair<ItemBase.ItemName, int> pair in shoppingCart)
		{
			newDictionary[pair.Key] = 0;
		}
		
		shoppingCart = newDictionary;
	}
	
	private int CalculateCartTotal()
	{
		int totalPrice = 0;
		foreach (KeyValuePair<ItemBase.ItemName, int> pair in shoppingCart)
		{
			// Sums count times current command-point price. Example: 2 grenades at 50 plus 1
			// medipack at 120 gives 220.
			totalPrice = totalPrice + (pair.Value * ShopInventory.GetItem(pair.Key).GetPrice().cpPrice);
		}
		
		return totalPrice;
	}
	
	public void UpdateCPamount()
	{
		cpAmountText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount
					(CommandPoints.GetCommandPoints().ToString());
	}
	
	public void UpdateMedalamount()
	{
		medalAmountText.GetComponent<SpriteText>().Text = DogTags.GetDogTags().ToString();
	}
	
	private void UpdateTotalPrice(int newTotalPrice)
	{
		totalPriceText.GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(newTotalPrice.ToString());
	}
	
	private void AddToCart(ItemBase.ItemName itemName)
	{
		// Neither helper clamps. DeselectItem relies on the minus button being hidden at zero to
		// keep counts from going negative.
		shoppingCart[itemName] = shoppingCart[itemName] + 1;
	}
	
	private void RemoveFromCart(ItemBase.ItemName itemName)
	{
		shoppingCart[itemName] = shoppingCart[itemName] - 1;
	}
	
	private bool DoesCartHave(ItemBase.ItemName itemName)
	{
		// Only a positive count counts as present.
		if (shoppingCart[itemName] > 0) 
			return true;
		
		return false;
	}
	
	private void ShowMinusButton(Transform buttonTransform)
	{
		// The minus helpers switch interactivity and visibility together, so a hidden button
		// cannot be tapped.
		buttonTransform.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
		buttonTransform.renderer.enabled = true;
	}
	
	private void HideMinusButton(Transform buttonTransform)
	{
		buttonTransform.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		buttonTransform.renderer.enabled = false;
	}
	
	private void UpdateNumberAndMinusButton(ItemBase.ItemName itemName, int amount)
	{
		string amountString = amount.ToString();
		// Counts below 1 display as blank: 0 shows "", 3 shows "3". The minus button is shown only
		// for a positive count.
		if (amount < 1)
			amountString = string.Empty;
		
		switch (itemName)
		{
		case ItemBase.ItemName.AirStrike:
			this.airstrikeNumberText.GetComponent<SpriteText>().Text = amountString;
			if (amount > 0)
				ShowMinusButton(airstrikeMinusButton);
			else
				HideMinusButton(airstrikeMinusButton);
			break;
		case ItemBase.ItemName.Bazooka:
			this.bazookaNumberText.GetComponent<SpriteText>().Text = amountString;
			if (amount > 0)
				ShowMinusButton(bazookaMinusButton);
			else
				HideMinusButton(bazookaMinusButton);
			break;
		case ItemBase.ItemName.Grenade:
			this.grenadeNumberText.GetComponent<SpriteText>().Text = amountString;
			if (amount > 0)
				ShowMinusButton(grenadeMinusButton);
			else
				HideMinusButton(grenadeMinusButton);
			break;
		case ItemBase.ItemName.Intelpack:
			this.intelpackNumberText.GetComponent<SpriteText>().Text = amountString;
			if (amount > 0)
				ShowMinusButton(intelpackMinusButton);
			else
				HideMinusButton(intelpackMinusButton);
			break;
		case ItemBase.ItemName.Medipack:
			this.medipackNumberText.GetComponent<SpriteText>().Text = amountString;
			if (amount > 0)
				ShowMinusButton(medipackMinusButton);
			else
				HideMinusButton(medipackMinusButton);
			break;
		case ItemBase.ItemName.Paratrooper:
			this.paratrooperNumberText.GetComponent<SpriteText>().Text = amountString;
			if (amount > 0)
				ShowMinusButton(paratrooperMinusButton);
			else
				HideMinusButton(paratrooperMinusButton);
			break;
		case ItemBase.ItemName.SpeedBoost:
			this.speedboostNumberText.GetComponent<SpriteText>().Text = amountString;
			if (amount > 0)
				ShowMinusButton(speedboostMinusButton);
			else
				HideMinusButton(speedboostMinusButton);
			break;
		}
	}
	
	public bool IsAllowedBuy(ItemBase.ItemName itemName, bool showTips=true)
	{
		// Air strikes, bazookas and grenades are always allowed. Intelpack, medipack and speed
		// boost allow one per cart, and the intelpack also needs ShopInventory to report it
		// buyable. Paratroopers need existing soldiers and spare room. With showTips false the
		// popups are suppressed, as quick buy does.
		bool result = true;
		
		switch (itemName)
		{
		case ItemBase.ItemName.Intelpack:
			if (shoppingCart[ItemBase.ItemName.Intelpack] > 0 || ! ShopInventory.IsItemBuyable(itemName))
			{
				if (showTips)
					PopupFactory.CreateSingleButton(PopupController.PopupImage.IntelPack,
						TextManager.GetText("INGAME_SHOP_SORRY"), TextManager.GetText("INGAME_SHOP_SORRY_INTELPACK"), TextManager.GetText("OK"));
				result = false;
			}
			break;
		case ItemBase.ItemName.Medipack:
			if (shoppingCart[ItemBase.ItemName.Medipack] > 0)
			{
				if (showTips)
					PopupFactory.CreateSingleButton(PopupController.PopupImage.Medipack,
						TextManager.GetText("INGAME_SHOP_SORRY"), TextManager.GetText("INGAME_SHOP_SORRY_MEDIPACK"), TextManager.GetText("OK"));
				result = false;
			}
			break;
		case ItemBase.ItemName.SpeedBoost:
			if (shoppingCart[ItemBase.ItemName.SpeedBoost] > 0)
			{
				if (showTips)
					PopupFactory.CreateSingleButton(PopupController.PopupImage.SpeedBoost,
						TextManager.GetText("INGAME_SHOP_SORRY"), TextManager.GetText("INGAME_SHOP_SORRY_SPEED"), TextManager.GetText("OK"));
				result = false;
			}
			break;
		case ItemBase.ItemName.Paratrooper:
			// Cart paratroopers count toward the cap. Example with 3 soldiers and a max of 5: cart
			// 0 gives 3<5, allowed; cart 1 gives 4<5, allowed; cart 2 gives 5<5, rejected. Zero
			// soldiers is always rejected.
			if (paraHandle.GetSoldierCount() > 0 && paraHandle.GetSoldierCount() + shoppingCart[ItemBase.ItemName.Paratrooper] < paraHandle.GetMaxSoldierCount())
			{
				 //it's ok
			}
			else
			{
				if (showTips)
					PopupFactory.CreateSingleButton(PopupController.PopupImage.Airborne,
						TextManager.GetText("INGAME_SHOP_SORRY"), TextManager.GetText("INGAME_SHOP_SORRY_PARATROOPER"), TextManager.GetText("OK"));
				result = false;
			}
			break;
		}
		
		return result;
	}
	
	public void SelectItem(ItemBase.ItemName itemName)
	{
		ShopItem selectedItem = ShopInventory.GetItem(itemName);
		ShopItem.ShopPrice selectedPrice = selectedItem.GetPrice();
		
		// Order matters: cooldown gate, item rules, affordability, boot camp highlights, then the
		// cart change and refresh. A rejected tap restarts the cooldown.
		if (Time.realtimeSinceStartup < nextPossibleCartActionTime)
		{
			return;
		}
		
		if (! IsAllowedBuy(itemName, true))
		{
			nextPossibleCartActionTime = Time.realtimeSinceStartup + cartErrorCooldown;
			return;
		}
		
		// The whole cart plus this unit is checked against the current balance. Example: cart 300
		// plus price 200 against 450 CP gives 500 > 450, so the popup appears and the cooldown
		// starts.
		if (CalculateCartTotal() + selectedPrice.cpPrice > CommandPoints.GetCommandPoints())
		{
			ShowNotEnoughCPPopup();
			nextPossibleCartActionTime = Time.realtimeSinceStartup + cartErrorCooldown;
			return;
		}
		
		// In boot camp, picking the bazooka stops its highlight and, if the tutorial is at the
		// BuyBazookas step, starts pulsing the buy button instead.
		if (isBootCampLevel && itemName == ItemBase.ItemName.Bazooka)
		{
			StopBazookaAnimation();
			if (GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>().GetTutorialTask() == BootCamp.TutorialTasks.BuyBazookas)
			{
				StartBuyAnimation();
			}
		}
		
		AddToCart(itemName);
		UpdateNumberAndMinusButton(itemName, shoppingCart[itemName]);
		UpdateTotalPrice(CalculateCartTotal());
		isSomethingSelected = true;
		EnableBuyButton();
	}
	
	public void DeselectItem(ItemBase.ItemName itemName)
	{
		// Has no cooldown gate. When the total falls to zero the buy button is disabled and the
		// selection flag cleared.
		RemoveFromCart(itemName);
		UpdateNumberAndMinusButton(itemName, shoppingCart[itemName]);
		UpdateTotalPrice(CalculateCartTotal());
		if (CalculateCartTotal() <= 0)
		{
			DisableBuyButton();
			isSomethingSelected = false;
		}
	}
	
	public void ShowItemInfo(ItemBase.ItemName itemName)
	{
		if (Time.realtimeSinceStartup < nextPossibleCartActionTime)
		{
			return;
		}
		
		// A successful info tap also starts the cooldown, so rapid taps cannot stack popups.
		nextPossibleCartActionTime = Time.realtimeSinceStartup + cartErrorCooldown;
		
		switch (itemName)
		{
		case ItemBase.ItemName.AirStrike:
			PopupFactory.CreateSingleButton(PopupController.PopupImage.AirStrike,
					TextManager.GetText("AIRSTRIKE"), TextManager.GetText("INGAME_SHOP_AIRSTRIKE_DESCRIPTION"), TextManager.GetText("OK"));
			break;
		case ItemBase.ItemName.Bazooka:
			PopupFactory.CreateSingleButton(PopupController.PopupImage.Bazooka,
					TextManager.GetText("BAZOOKA"), TextManager.GetText("INGAME_SHOP_BAZOOKA_DESCRIPTION"), TextManager.GetText("OK"));
			break;
		case ItemBase.ItemName.Grenade:
			PopupFactory.CreateSingleButton(PopupController.PopupImage.Grenade,
					TextManager.GetText("GRENADE"), TextManager.GetText("INGAME_SHOP_GRENADE_DESCRIPTION"), TextManager.GetText("OK"));
			break;
		case ItemBase.ItemName.Intelpack:
			PopupFactory.CreateSingleButton(PopupController.PopupImage.IntelPack,
					TextManager.GetText("INTEL_PACK"), TextManager.GetText("INGAME_SHOP_INTEL_PACK_DESCRIPTION"), TextManager.GetText("OK"));
			break;
		case ItemBase.ItemName.Medipack:
			PopupFactory.CreateSingleButton(PopupController.PopupImage.Medipack,
					TextManager.GetText("MEDIPACK"), TextManager.GetText("INGAME_SHOP_MEDIPACK_DESCRIPTION"), TextManager.GetText("OK"));
			break;
		case ItemBase.ItemName.Paratrooper:
			PopupFactory.CreateSingleButton(PopupController.PopupImage.Airborne,
					TextManager.GetText("PARATROOPER"), TextManager.GetText("INGAME_SHOP_PARATROOPER_DESCRIPTION"), TextManager.GetText("OK"));
			break;
		case ItemBase.ItemName.SpeedBoost:
			PopupFactory.CreateSingleButton(PopupController.PopupImage.SpeedBoost,
					TextManager.GetText("SPEED_BOOST"), TextManager.GetText("INGAME_SHOP_SPEED_DESCRIPTION"), TextManager.GetText("OK"));
			break;
		}
	}
	
	public void BuySelectedItem()
	{
		// purchasedItems collects units to be air-dropped together; playPlaneFlyby and
		// needByOneAir record whether any drop or paratrooper call happened.
		Dictionary<ItemBase.ItemName, int> purchasedItems = new Dictionary<ItemBase.ItemName, int>();
		bool playPlaneFlyby = false;
		bool needByOneAir=false;
		
		GameObject soldier=GameObject.FindGameObjectWithTag("Soldier");
		int airCount=0;
		// airCount becomes 1 if the cart holds any unit other than a paratrooper or intelpack. The
		// inner break exits only the per-unit loop, so the value is always 0 or 1.
		foreach( KeyValuePair<ItemBase.ItemName,int> keyP in shoppingCart){
			for (int i =0; i<keyP.Value; i++)
			{
				if(keyP.Key!=ItemBase.ItemName.Paratrooper && keyP.Key!=ItemBase.ItemName.Intelpack){
					airCount=1;
					break;
				}
			}
		}
		// Charging happens only while a Soldier-tagged object exists. Without one nothing is
		// bought, but the analytics, cashier sound and close below still run.
		if(soldier!=null){
			foreach (KeyValuePair<ItemBase.ItemName, int> pair in shoppingCart)
			{
				for (int i = 0; i < pair.Value; i++)
				{
					switch (pair.Key)
					{
					case ItemBase.ItemName.AirStrike:
						if (BuyAirStrike())
						{
							// When MM.isGetItemAtOnce() is true, the unit goes straight into
							// PlayerInventory with no drop or flyby; otherwise it is counted in
							// purchasedItems for the combined drop.
							if(MM.isGetItemAtOnce()){
								PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike,1);
							}else{
								if (purchasedItems.ContainsKey(ItemBase.ItemName.AirStrike))
								{
									purchasedItems[ItemBase.ItemName.AirStrike] = purchasedItems[ItemBase.ItemName.AirStrike] + 1;
								}
								else
								{
									purchasedItems.Add(ItemBase.ItemName.AirStrike, 1);
								}
								playPlaneFlyby = true;
								needByOneAir=true;
							}
						}
						break;
					case ItemBase.ItemName.Bazooka:
						if (BuyBazooka())
						{
							if(MM.isGetItemAtOnce()){
								// Boot camp bazookas are stored as Bazooka_Temp rather than
								// Bazooka.
								if (Application.loadedLevelName == GameSettings.bootCampSceneName)
								{
									PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp,1);
								}
								else
								{
									PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka,1);
								}
							}else{
								if (purchasedItems.ContainsKey(ItemBase.ItemName.Bazooka))
								{
									purchasedItems[ItemBase.ItemName.Bazooka] = purchasedItems[ItemBase.ItemName.Bazooka] + 1;
								}
								else
								{
									purchasedItems.Add(ItemBase.ItemName.Bazooka, 1);
								}
								playPlaneFlyby = true;
								needByOneAir=true;
							}
						}
						break;
					case ItemBase.ItemName.Grenade:
						if (BuyGrenades())
						{
							if(MM.isGetItemAtOnce()){
								PlayerInventory.AddAmount(ItemBase.ItemName.Grenade,1);
							}else{
								if (purchasedItems.ContainsKey(ItemBase.ItemName.Grenade))
								{
									purchasedItems[ItemBase.ItemName.Grenade] = purchasedItems[ItemBase.ItemName.Grenade] + 1;
								}
								else
								{
									purchasedItems.Add(ItemBase.ItemName.Grenade, 1);
								}
								playPlaneFlyby = true;
								needByOneAir=true;
							}
						}
						break;
					case ItemBase.ItemName.Intelpack:
						// The intelpack's effects all happen inside BuyIntelpack itself.
						if (BuyIntelpack()){}
						break;
					case ItemBase.ItemName.Medipack:
						// Medipacks and speed boosts take effect immediately, once per unit
						// bought.
						if (BuyMedipack()){
							onUseMedipack();
						}
						break;
					case ItemBase.ItemName.SpeedBoost:
						if (BuySpeedBoost()){
							onUseSpeedBoostPack();
						}
						break;
					case ItemBase.ItemName.Paratrooper:
						// airCount + i offsets each paratrooper call. Example: one grenade and two
						// paratroopers call BuyParatrooper(1) then (2); paratroopers alone call
						// (0) then (1).
						if (BuyParatrooper(airCount + i))
						{
							playPlaneFlyby = true;
						}
						break;
					}
				}
			}
		}

		// All queued units share a single CallCombinationDrop and one achievement increment per
		// checkout.
		if (purchasedItems.Count > 0)
		{
			airsHandle.CallCombinationDrop(purchasedItems);
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.AIR_SUPPORT);
		}
		
		if (playPlaneFlyby)
		{
			PlayPlaneFlyby();
		}
		Dictionary<string, string> ed;
		// The flag is set before logging, so the first-purchase event, tagged "Level_" plus
		// nextLevel, fires once while MenuProperties keeps the flag.
		if(!isBootCampLevel && !MenuProperties.isFirstTimeInGameShopPurchased)
		{
			MenuProperties.isFirstTimeInGameShopPurchased = true;
			ed = new Dictionary<string, string>();
			ed.Add("FIRST_TIME_PURCHASED", "Level_"+MenuProperties.nextLevel);
			FlurryAgent.LogEventWithParameters("In_Game_Purchases_v2", ed);
		}
		
		if(soundCashier != null)
		AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
		
		if(needByOneAir)
		{
			// If goods were queued for a drop and no paratroopers are in the cart, every soldier
			// is stopped; with paratroopers in the cart they keep moving.
			if(!shoppingCart.ContainsKey(ItemBase.ItemName.Paratrooper) || shoppingCart[ItemBase.ItemName.Paratrooper]<=0)
			{
				StopSoldiers();
			}
		}
		
		// The cart counts are not cleared here. CloseHqButton honours the cooldown, so it returns
		// without closing while an earlier cooldown is still running.
		CloseHqButton();
	}
	
	void StopSoldiers()
	{
		// Sets isMoving to false on the CharacterBase of every Soldier-tagged object.
		GameObject[] characters=GameObject.FindGameObjectsWithTag("Soldier");
		if(characters!=null)
		{
			for(int i=0;i<characters.Length;i++)
			{
				CharacterBase character=characters[i].transform.GetComponent<CharacterBase>();
				character.isMoving = false;
			}
		}
	}
	
	public void PlayPlaneFlyby()
	{
		// Skipped when effect volume is zero; otherwise plays at the origin, scaled by both the
		// clip volume and the effect volume.
		if (GameSettings.audioEffectVolume > 0)
		{
			AudioSource.PlayClipAtPoint(planeFlybyAudio, Vector3.zero, planeFlybyVolume * GameSettings.audioEffectVolume);
		}
	}
	
	private void AddBoughtToFlurryData(ItemBase.ItemName itemBought)
	{
		// The item name is upper-cased before being recorded by LevelEndCheck.
		levelEndCheck.AddInGameBoughtToFlurry(itemBought.ToString().ToUpper());
	}
	
	private bool BuyParatrooper(int yIncreaseFactor)
	{
		ShopItem item = ShopInventory.GetItem(ItemBase.ItemName.Paratrooper);
		// Paid in dog tags. CanPlayerAfford receives 0 command points and the current tag count,
		// then medalPrice is deducted. The parent InGameButtonsNew refreshes its quick-buy button
		// afterwards.
		if (item.CanPlayerAfford(0, DogTags.GetDogTags()))
		{
			DogTags.ReduceDogTags(item.GetPrice().medalPrice);
			paraHandle.CallParatrooper(yIncreaseFactor);
			AddBoughtToFlurryData(ItemBase.ItemName.Paratrooper);
			StatisticsBuyItem(ItemBase.ItemName.Paratrooper);
			transform.parent.GetComponent<InGameButtonsNew>().checkQuickBuyButton();
			return true;
		}
		
		return false;
	}
	
	public bool BuyParatrooper()
	{
		// The public overload always uses factor 1.
		return BuyParatrooper(1);
	}

	
	public void QuickBuyParatrooper()
	{
		// Runs only when IsAllowedBuy passes, with popups suppressed. param is
		// "0|medals|level*10+stars"; for example, level 7 with 2 stars and a price of 40 gives
		// "0|40|72".
		if(IsAllowedBuy(ItemBase.ItemName.Paratrooper,false))
		{
		int level = MenuProperties.nextLevel;
		int difficult = LevelStatics.GetLevelStars();
		string param = "0|" + ShopInventory.GetItem(ItemBase.ItemName.Paratrooper).GetPrice().medalPrice + "|" + (level*10+difficult);
		
		// On failure this component and the method name are registered with ShopInventory as the
		// rebuy target; on success the registration is cleared.
		if (! BuyParatrooper())
		{
			ShopInventory.setRebuyItem(ItemBase.ItemName.Paratrooper,this,"QuickBuyParatrooper",param,true);
		}
		else
		{
			ShopInventory.resetRebuy();
			Statistics.sendSuc(Statistics.Event_MainID_BtnClick,ItemBase.ItemName.Paratrooper.ToString(),param);
			
			if(MM.useTalkingdata())
			{
				Dictionary<string,object> dic=new Dictionary<string,object>();
				dic.Add(TextManager.GetText("STATISTICS_PRICE_CP"), string.Empty+ShopInventory.GetItem(ItemBase.ItemName.Paratrooper).GetPrice().cpPrice);
				dic.Add(TextManager.GetText("STATISTICS_MISSION"), TextManager.GetText("STATISTICS_MISSION")+level
						+TextManager.GetText("STATISTICS_DIFFICULT")+difficult);
				TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_CLICK")+"_"+ItemBase.ItemName.Paratrooper.ToString(), dic);
			}
			StatisticsBuyItem(ItemBase.ItemName.Paratrooper);
		}
		}
	}
	
	private bool BuyMedipack()
	{
		// Command-point purchases go through UseCommandPoints.buyItem; on failure the method
		// returns false and nothing is logged.
		if (UseCommandPoints.buyItem(ItemBase.ItemName.Medipack))
		{
			AddBoughtToFlurryData(ItemBase.ItemName.Medipack);
			StatisticsBuyItem(ItemBase.ItemName.Medipack);
			return true;
		}
		
		return false;
	}
	
	private bool canUseMedipack()
	{
		// True as soon as any living soldier is below full hit points; every Soldier-tagged object
		// needs a CharacterSoldier component.
		bool result=false;
		GameObject[] characters=GameObject.FindGameObjectsWithTag("Soldier");
		for(int i=0;i<characters.Length;i++)
		{
			CharacterSoldier soldier=characters[i].GetComponent<CharacterSoldier>();
			if(!soldier.isDead && !soldier.IsFullHitPoints())
			{
				result=true;
				break;
			}
		}
		return result;
	}
	
	public void QuickBuyMedipack()
	{
		// Proceeds only when some living soldier is hurt. Unlike the paratrooper string, param
		// puts the CP price first.
		if(canUseMedipack())
		{
		int level = MenuProperties.nextLevel;
		int difficult = LevelStatics.GetLevelStars();
		string param = ShopInventory.GetItem(ItemBase.ItemName.Medipack).GetPrice().cpPrice+ "|0|" + (level*10+difficult);
			
		if (! BuyMedipack())
		{
			ShopInventory.setRebuyItem(ItemBase.ItemName.Medipack,this,"QuickBuyMedipack",param,false);
		}
		else
		{
			ShopInventory.resetRebuy();
			Statistics.sendSuc(Statistics.Event_MainID_BtnClick,ItemBase.ItemName.Medipack.ToString(),param);
			StatisticsBuyItem(ItemBase.ItemName.Medipack);
			if(MM.useTalkingdata())
			{
				Dictionary<string,object> dic=new Dictionary<string,object>();
				dic.Add(TextManager.GetText("STATISTICS_PRICE_CP"), string.Empty+ShopInventory.GetItem(ItemBase.ItemName.Medipack).GetPrice().cpPrice);
				dic.Add(TextManager.GetText("STATISTICS_MISSION"), TextManager.GetText("STATISTICS_MISSION")+level
						+TextManager.GetText("STATISTICS_DIFFICULT")+difficult);
				TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_CLICK")+"_"+ItemBase.ItemName.Medipack.ToString(), dic); 
			}
			onUseMedipack();
		
		}
		}
	}
	
	/// <summary>
	/// For every living soldier, passes original hit points times GameSettings.hpFromPack to
	/// ShowHealthParticle; for example, 200 HP with 0.5 gives 100.
	/// </summary>
	private void onUseMedipack(){
		GameObject[] characters=GameObject.FindGameObjectsWithTag("Soldier");
		for(int i=0;i<characters.Length;i++)
		{
			CharacterSoldier soldier=characters[i].GetComponent<CharacterSoldier>();
			if(!soldier.isDead)
			{	
				soldier.healthParticle.ShowHealthParticle(soldier.GetOriginalHitPoints() * GameSettings.hpFromPack);
			}
		}
	}
	
	private void onUseSpeedBoostPack(){
		// Ends up holding the cooldown counter of the last living soldier in search order; with no
		// living soldier it stays 0 and no level-end script is notified.
		float boostWholeCooltime=0;
		GameObject[] characters=GameObject.FindGameObjectsWithTag("Soldier");
		for(int i=0;i<characters.Length;i++)
		{
			CharacterSoldier soldier=characters[i].GetComponent<CharacterSoldier>();
			if(!soldier.isDead)
			{	
				soldier.SpeedBoostOn(GameSettings.speedBoostTimeFromPack);
				boostWholeCooltime=soldier.GetSpeedBoostCooldownCounter();
				
			}
		}
		if(boostWholeCooltime>0)
		{
			GameObject end = GameObject.FindGameObjectWithTag("LevelEnd");
			if(end != null)
			{
				// Zombie missions notify ZombieEndCheck, which is null-checked; other missions
				// notify LevelEndCheck.
				if(MenuProperties.nextMissionIsZombie)
				{
					ZombieEndCheck zombieEnd=end.transform.GetComponent<ZombieEndCheck>();
					if(zombieEnd!=null)
					{
						zombieEnd.SpeedBootsOn(boostWholeCooltime);
					}
				}
				else
				{
					end.transform.GetComponent<LevelEndCheck>().SpeedBootsOn(boostWholeCooltime);
				}
			}
		}
	}
	
	private bool BuySpeedBoost()
	{
		if (UseCommandPoints.buyItem(ItemBase.ItemName.SpeedBoost))
		{
			AddBoughtToFlurryData(ItemBase.ItemName.SpeedBoost);
			StatisticsBuyItem(ItemBase.ItemName.SpeedBoost);
			return true;
		}
		
		return false;
	}
	
	private bool BuyIntelpack()
	{
		if (UseCommandPoints.buyItem(ItemBase.ItemName.Intelpack))
		{
			// Reveals all enemies on the Map, adds one intelpack to the inventory and marks it
			// sold out. ShowIntelPackPurchasedIconIfNeeded reads the inventory on the next open.
			GameObject.FindGameObjectWithTag("Features").transform.GetComponent<Map>().SetShowAllEnemies();
			PlayerInventory.IncreaseAmountByOne(ItemBase.ItemName.Intelpack);
			ShopInventory.SetToSoldOut(ItemBase.ItemName.Intelpack);
			AddBoughtToFlurryData(ItemBase.ItemName.Intelpack);
			StatisticsBuyItem(ItemBase.ItemName.Intelpack);
			return true;
		}
		
		return false;
	}
	
	private bool BuyGrenades()
	{
		if (UseCommandPoints.buyItem(ItemBase.ItemName.Grenade))
		{
			AddBoughtToFlurryData(ItemBase.ItemName.Grenade);
			StatisticsBuyItem(ItemBase.ItemName.Grenade);
			return true;
		}
		
		return false;
	}
	
	private bool BuyBazooka()
	{
		if (UseCommandPoints.buyItem(ItemBase.ItemName.Bazooka))
		{
			AddBoughtToFlurryData(ItemBase.ItemName.Bazooka);
			// In boot camp, the first successful bazooka purchase during the BuyBazookas step
			// advances the tutorial.
			if (! isBootCampNextTaskDone && isBootCampLevel)
			{
				BootCamp bootCamp = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
				if (bootCamp != null && bootCamp.GetTutorialTask() == BootCamp.TutorialTasks.BuyBazookas)
				{
					isBootCampNextTaskDone = true;
					bootCamp.NextTask();
				}
			}
			StatisticsBuyItem(ItemBase.ItemName.Bazooka);
			return true;
		}
		
		return false;
	}
	
	private bool BuyAirStrike()
	{
		if (UseCommandPoints.buyItem(ItemBase.ItemName.AirStrike))
		{
			AddBoughtToFlurryData(ItemBase.ItemName.AirStrike);
			StatisticsBuyItem(ItemBase.ItemName.AirStrike);
			return true;
		}
		
		return false;
	}
	
	private void StatisticsBuyItem(ItemBase.ItemName itemname)
	{
		ShopItem item = ShopInventory.GetItem(itemname);
		int level = MenuProperties.nextLevel;
		int difficult = LevelStatics.GetLevelStars();
		// Logs one unit per call with the string "cp|0|level*10+stars|1|0". An extra per-mission
		// event is sent only when MM.useTalkingdata() is true.
		Statistics.sendSuc(Statistics.Event_MainID_Buy, item.GetItemNameAsString(),
			string.Empty+item.GetPrice().cpPrice+ "|0|" + (level*10+difficult) +"|1|0"); //数量和类型这里都写1和0
		
		if(MM.useTalkingdata())
		{
			Dictionary<string,object> dic=new Dictionary<string,object>();
			dic.Add(TextManager.GetText("STATISTICS_PRICE_CP"), string.Empty+item.GetPrice().cpPrice);
			dic.Add(TextManager.GetText("STATISTICS_NUM"), 1);
			TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_BUYITEM")
						+"_InGame_"+item.GetItemNameAsString()+"_"
						+TextManager.GetText("STATISTICS_MISSION")+level+
						TextManager.GetText("STATISTICS_DIFFICULT")+difficult, dic); 
		}
	}
	
	private void ShowNotEnoughCPPopup()
	{
		// Boot camp never shows the no-CP popup. Otherwise the CP page is chosen before the popup,
		// whose yes button opens the real money menu.
		if (isBootCampLevel)
		{
			return;
		}
		
		MenuProperties.realMoneyPageToShow = RealMoneyMenuNew.RealMoneyState.CpPage;
		PopupFactory.CreateTwoButton(PopupController.PopupImage.CommandPoint,
				TextManager.GetText("POPUP_NO_CP_TITLE"), TextManager.GetText("POPUP_NO_CP_BODY"),
				TextManager.GetText("NO"), TextManager.GetText("YES"),
				PopupController.ButtonActionType.Close, PopupController.ButtonActionType.OpenRealMoneyMenu);
	}
	
	private void ShowRealMoneyMenu()
	{
		// Toggles the menu: options are closed first, then the prefab is loaded (with "Low"
		// appended on low-generation iPhones) at z = -1470. A second call closes the menu.
		if (optionsLiteLogic != null)
		{
			optionsLiteLogic.ResetToHiddenState();
			optionsLiteLogic = null;
		}
		
		if (realMoneyMenu == null)
		{
			string realMoneyPrefabToLoad = "RealMoney/RealMoneyMenuNew";
			if (GameSettings.IsLowiPhoneGeneration())
			{
				realMoneyPrefabToLoad = realMoneyPrefabToLoad+"Low";
			}
			
			GameObject realMoneyGo = Instantiate(Resources.Load(realMoneyPrefabToLoad, typeof(GameObject)), new Vector3(0, 0, -1470), Quaternion.identity) as GameObject;
			realMoneyMenu = realMoneyGo.GetComponent<RealMoneyMenuNew>();
		}
		else
		{
			realMoneyMenu.Close();
			realMoneyMenu = null;
		}
	}
	
	public void ShowAbortDialog()
	{
		// Shares the cart cooldown, so repeated taps open only one dialog.
		if (Time.realtimeSinceStartup < nextPossibleCartActionTime)
		{
			return;
		}
		
		nextPossibleCartActionTime = Time.realtimeSinceStartup + cartErrorCooldown;
			
		PopupFactory.CreateTwoButton(PopupController.PopupImage.Basic,
				TextManager.GetText("ABORT_WARNING"), TextManager.GetText("ABORT_DESCRIPTION"),
				TextManager.GetText("NO"), TextManager.GetText("YES"),
				PopupController.ButtonActionType.Close, PopupController.ButtonActionType.AbortMission);
	}
	
	public void OpenOptions()
	{
		// Toggles the options panel. HideAllElements and ShowRealMoneyMenu also close it and clear
		// this reference.
		if (optionsLiteLogic == null)
		{
			GameObject optionsLiteGo = Instantiate(Resources.Load("options/OptionsLitePrefab", typeof(GameObject))) as GameObject;
			optionsLiteLogic = optionsLiteGo.GetComponent<OptionsLiteLogic>();
		}
		else
		{
			optionsLiteLogic.ResetToHiddenState();
			optionsLiteLogic = null;
		}
	}
	
	public void OpenRealMoney()
	{
		// Only the cooldown gate guards this toggle, and it does not restart the cooldown.
		if (Time.realtimeSinceStartup < nextPossibleCartActionTime)
		{
			return;
		}

		ShowRealMoneyMenu();
	}
	
	public void CloseHqButton()
	{
		if (Time.realtimeSinceStartup < nextPossibleCartActionTime)
		{
			return;
		}

		// With the real money menu open, only that menu gets its back action and the shop stays
		// open. Otherwise the boot camp highlights stop and the parent switches to ButtonsOnly.
		if (realMoneyMenu != null)
		{
			realMoneyMenu.BackAction();
		}
		else
		{
			if (isBootCampLevel)
			{
				StopBazookaAnimation();
				StopBuyAnimation();
				StopBackAnimation();
			}
			
			this.transform.parent.GetComponent<InGameButtonsNew>().ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
		}
	}
	
	private void HighLightAnimation(Transform highLight)
	{
		// The two methods form a loop: fade to alpha 1 over 0.5 s, then to 0 over 0.5 s, each
		// oncomplete starting the other, giving a one-second pulse. It runs until Stop*Animation
		// destroys the highlight's iTween component. The methods are called by name, so renaming
		// either one breaks the loop.
		iTween.FadeTo(highLight.gameObject,
							iTween.Hash("alpha", 1f, "time", 0.5f, "easetype", iTween.EaseType.linear,
							"ignoretimescale", true, "looptype", iTween.LoopType.none,
							"oncomplete", "HighLightAnimation2", "oncompletetarget", this.transform.gameObject, "oncompleteparams", highLight)
							);		
	}
	
	private void HighLightAnimation2(Transform highLight)
	{
		iTween.FadeTo(highLight.gameObject,
							iTween.Hash("alpha", 0, "time", 0.5f, "easetype", iTween.EaseType.linear,
							"ignoretimescale", true, "looptype", iTween.LoopType.none,
							"oncomplete", "HighLightAnimation", "oncompletetarget", this.transform.gameObject, "oncompleteparams", highLight)
							);		
	}
	
	public void StartBazookaAnimation()
	{
		// The renderer is shown and reset to transparent before the loop starts; the flag keeps a
		// second call from starting a parallel loop.
		if (!isBazookaHighLightOn)
		{
			isBazookaHighLightOn = true;
			bazookaHighLight.renderer.enabled = true;
			bazookaHighLight.renderer.material.color = highLightColor;
			HighLightAnimation(bazookaHighLight);
		}
	}
	
	public void StopBazookaAnimation()
	{
		// Destroying the iTween component on the highlight breaks the fade chain; hiding the
		// renderer alone would let it keep running.
		if (isBazookaHighLightOn)
		{
			isBazookaHighLightOn = false;
			bazookaHighLight.renderer.enabled = false;
			if (bazookaHighLight.GetComponent<iTween>() != null)
				GameObject.Destroy(bazookaHighLight.GetComponent<iTween>());
		}
	}
	
	public void StartBuyAnimation()
	{
		if (!isBuyHighLightOn)
		{
			isBuyHighLightOn = true;
			buyHighLight.renderer.enabled = true;
			buyHighLight.renderer.material.color = highLightColor;
			HighLightAnimation(buyHighLight);
		}
	}
	
	public void StopBuyAnimation()
	{
		if (isBuyHighLightOn)
		{
			isBuyHighLightOn = false;
			buyHighLight.renderer.enabled = false;
			if (buyHighLight.GetComponent<iTween>() != null)
				GameObject.Destroy(buyHighLight.GetComponent<iTween>());
		}
	}
	
	public void StartBackAnimation()
	{
		if (!isBackHighLightOn)
		{
			isBackHighLightOn = true;
			backHighLight.renderer.enabled = true;
			backHighLight.renderer.material.color = highLightColor;
			HighLightAnimation(backHighLight);
		}
	}
	
	public void StopBackAnimation()
	{
		if (isBackHighLightOn)
		{
			isBackHighLightOn = false;
			backHighLight.renderer.enabled = false;
			if (backHighLight.GetComponent<iTween>() != null)
				GameObject.Destroy(backHighLight.GetComponent<iTween>());
		}
	}
	
	void OnDestroy()
	{
		// Setting renderer.material.color gives each highlight its own material instance, which
		// Unity does not free with the object, so they are destroyed here.
		if (bazookaHighLight != null && bazookaHighLight.renderer != null && bazookaHighLight.renderer.material != null)
			Destroy(bazookaHighLight.renderer.material);
	
		if (buyHighLight != null && buyHighLight.renderer != null && buyHighLight.renderer.material != null)
			Destroy(buyHighLight.renderer.material);
		
		if (backHighLight != null && backHighLight.renderer != null && backHighLight.renderer.material != null)
			Destroy(backHighLight.renderer.material);
	}
	
	
	public void QuickBuyGrenade()
	{
		// With SDK buying on and outside boot camp, the game is paused, the item id recorded, and
		// a confirmation popup routes to BuyItemCallBack. Otherwise the item is bought with dog
		// tags through QuickBuyItem.
		if(GameSettings.useSdkBuy && Application.loadedLevelName!=GameSettings.bootCampSceneName)
		{
			PauseGame.Pause();
			buyItemID=1;
			PopupManager.CreatePopup(PopupManager.PopImage.GrenadeIcon,"是否花费2元购买15个手榴弹?",false,BuyItemCallBack);
		}
		else
		{
			QuickBuyItem(ItemBase.ItemName.Grenade,"QuickBuyGrenade");
		}
	}
	
	public void QuickBuyBazooka()
	{
		if(GameSettings.useSdkBuy && Application.loadedLevelName!=GameSettings.bootCampSceneName)
		{
			PauseGame.Pause();
			// Same flow as QuickBuyGrenade, with id 2.
			buyItemID=2;
			PopupManager.CreatePopup(PopupManager.PopImage.BazookaIcon,"是否花费2元购买10个火箭筒?",false,BuyItemCallBack);
		}
		else
		{
			QuickBuyItem(ItemBase.ItemName.Bazooka,"QuickBuyBazooka");
		}
	}
	
	public void QuickBuyAirStrick()
	{
		if(GameSettings.useSdkBuy && Application.loadedLevelName!=GameSettings.bootCampSceneName)
		{
			PauseGame.Pause();
			// Same flow as QuickBuyGrenade, with id 3.
			buyItemID=3;
			PopupManager.CreatePopup(PopupManager.PopImage.AirstrikeIcon,"是否花费2元购买5个空中支援?",false,BuyItemCallBack);
		}
		else
		{
			QuickBuyItem(ItemBase.ItemName.AirStrike,"QuickBuyAirStrick");
		}
	}
	public void BuyItemCallBack(PopupResult res)
	{
		// On OK, the matching _Sdk item's link and pay tips start the purchase while the game
		// stays paused. Close unpauses; any other result does neither.
		if(res==PopupResult.OK)
		{
			switch(buyItemID)
			{
			case 1:
				// The subscription is made before StartPurchase, so a result raised during the
				// call is still received.
				MMSDK.BuySDKEvent+=BuySdkResultCall;
				IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.Grenades_Sdk).GetDLClink(),ShopInventory.getPayTips(ItemBase.ItemName.Grenades_Sdk,true),false);
				break;
			case 2:
				MMSDK.BuySDKEvent+=BuySdkResultCall;
				IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.Bazooka_Sdk).GetDLClink(),ShopInventory.getPayTips(ItemBase.ItemName.Bazooka_Sdk,true),false);
				break;
			case 3:
				MMSDK.BuySDKEvent+=BuySdkResultCall;
				IAPagent.StartPurchase(ShopInventory.GetItem(ItemBase.ItemName.AirStrike_Sdk).GetDLClink(),ShopInventory.getPayTips(ItemBase.ItemName.AirStrike_Sdk,true),false);
				break;
			}
		}
		
		else if(res==PopupResult.Close)
		{
			PauseGame.Unpause();
		}
	}
	
	void BuySdkResultCall(PopupResult res,string str)
	{
		// Unsubscribes first, so each subscription serves one result and handlers do not pile up
		// across purchases. On OK, popups close and the game unpauses.
		MMSDK.BuySDKEvent-=BuySdkResultCall;
		if(res==PopupResult.OK)
		{
			PopupManager.ClosePops();
			if(PauseGame.IsPaused())
			{
				PauseGame.Unpause();
			}
		}
	}
	
	void QuickBuyItem(ItemBase.ItemName itemname,string rebuyAction)
	{
		int level = MenuProperties.nextLevel;
		int difficult = LevelStatics.GetLevelStars();
		// Boot camp forces one bazooka. Cost is medalPrice times quantity; for example, price 3
		// and AutoBuyItemNum 5 gives 15. If that exceeds the tags held, only a rebuy is
		// registered.
		int num=MenuProperties.AutoBuyItemNum;
		if(Application.loadedLevelName == GameSettings.bootCampSceneName)
		{
			itemname=ItemBase.ItemName.Bazooka;
			num=1;
		}
		int cost=ShopInventory.GetItem(itemname).GetPrice().medalPrice*num;
		string param = "0|" + cost + "|" + (level*10+difficult);
		if(cost>DogTags.GetDogTags())
		{
			ShopInventory.setRebuyItem(itemname,this,rebuyAction,param,true);
		}
		else
		{
			DogTags.ReduceDogTags(cost);
			// Logging runs once per unit, so buying 5 logs 5 purchases.
			for(int i=0;i<num;i++)
			{
				AddBoughtToFlurryData(itemname);
				StatisticsBuyItem(itemname);
			}
			if (! isBootCampNextTaskDone && isBootCampLevel)
			{
				BootCamp bootCamp = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
				if (bootCamp != null && bootCamp.GetTutorialTask() == BootCamp.TutorialTasks.BuyBazookas)
				{
					isBootCampNextTaskDone = true;
					bootCamp.NextTask();
				}
			}
			ShopInventory.resetRebuy();
			Statistics.sendSuc(Statistics.Event_MainID_BtnClick,itemname.ToString(),param);
			if(MM.useTalkingdata())
			{
				TDGAItem.OnPurchase(itemname.ToString(),num,ShopInventory.GetItem(itemname).GetPrice().medalPrice);
				
				Dictionary<string,object> dic=new Dictionary<string,object>();
				dic.Add(TextManager.GetText("STATISTICS_PRICE_MEDALS"), string.Empty+ShopInventory.GetItem(itemname).GetPrice().medalPrice); 
				dic.Add(TextManager.GetText("STATISTICS_MISSION"), TextManager.GetText("STATISTICS_MISSION")+level
						+TextManager.GetText("STATISTICS_DIFFICULT")+difficult);
				TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_CLICK")+"_"+itemname.ToString(), dic);
			}
			
			// Outside bonus mode, and unless MM.isGetItemAtOnce() is true, the whole batch comes
			// as one air drop with a flyby. Otherwise it is added to the inventory directly
			// (Bazooka_Temp in boot camp) and saved immediately.
			if(!MM.isGetItemAtOnce() && MenuProperties.currentLevelType!=LevelType.BonusMode)
			{
				Dictionary<ItemBase.ItemName, int> purchasedItems = new Dictionary<ItemBase.ItemName, int>();
				purchasedItems.Add(itemname,num);
				airsHandle.CallCombinationDrop(purchasedItems);
				AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.AIR_SUPPORT);
				PlayPlaneFlyby();
			}
			else
			{
				if (Application.loadedLevelName == GameSettings.bootCampSceneName)
				{
					itemname=ItemBase.ItemName.Bazooka_Temp;
				}
				PlayerInventory.AddAmount(itemname,num);
				SaveSystem.Save();
			}
			
			
		}
	}
	
	public void QuickBuySpeedBoost()
	{
		// Unlike the medipack quick buy, there is no check for a living soldier or the cart rules;
		// payment is in command points via BuySpeedBoost, and the boost applies at once.
		int level = MenuProperties.nextLevel;
		int difficult = LevelStatics.GetLevelStars();
		string param = ShopInventory.GetItem(ItemBase.ItemName.SpeedBoost).GetPrice().cpPrice+ "|0|" + (level*10+difficult);
			
		if (! BuySpeedBoost())
		{
			ShopInventory.setRebuyItem(ItemBase.ItemName.SpeedBoost,this,"QuickBuySpeedBoost",param,false);
		}
		else
		{
			ShopInventory.resetRebuy();
			Statistics.sendSuc(Statistics.Event_MainID_BtnClick,ItemBase.ItemName.SpeedBoost.ToString(),param);
			onUseSpeedBoostPack();
		
			if(MM.useTalkingdata())
			{
				Dictionary<string,object> dic=new Dictionary<string,object>();
				dic.Add(TextManager.GetText("STATISTICS_PRICE_CP"), string.Empty+ShopInventory.GetItem(ItemBase.ItemName.SpeedBoost).GetPrice().cpPrice);
				dic.Add(TextManager.GetText("STATISTICS_MISSION"), TextManager.GetText("STATISTICS_MISSION")+level
						+TextManager.GetText("STATISTICS_DIFFICULT")+difficult);
				TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_CLICK")+"_"+ItemBase.ItemName.SpeedBoost.ToString(), dic);
			}
			
			StatisticsBuyItem(ItemBase.ItemName.SpeedBoost);
		}
	}

}
