using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemShopScript : MonoBehaviour
{	
	// SpriteTexts
	public SpriteText cpAmount;
	public SpriteText ItemCount;
	public SpriteText itemName;
	public SpriteText itemDesc;
	
	// Text items and CP amount display windows
	public GameObject PriceInfo;
	public GameObject UpgradedToFull;
	
	// Other objects
	public Transform rings;
	
	// Current item
	private Transform ActiveItem;
	private Transform LastItem;
	
	// Items in the select menu.
	public Transform ItemAirStrike;
	public Transform ItemBazooka;
	public Transform ItemGrenade;
	
	// Positions for the item category window
	private Vector3 posUp;
	private Vector3 posCenter;
	private Vector3 posBottom;
	
	private Vector3 cpButtonPos;
	
	// Position of upgradable stuff
	private Vector3 descOrginalPos;
	private Transform descTransform;
	
	private int updateCount;
	private Transform buySection;
	private Vector3 buySectionOrgPos;
	
	// is the menu in animation state and the buttons are disabled
	private bool lockButtons;
	
	// sounds that can be played
	public AudioClip soundCashier;
	
	// allow the weapons from different slots to be draggable
	private bool rotate = true;
	public PointerSlider pointerSlider;
	private float rollSpeed;
	
	private float waitTimer;
	
	// Use this for initialization
	void Start () 
	{
		posUp = ItemBazooka.localPosition;
		posCenter = ItemGrenade.localPosition;
		
		ActiveItem = ItemGrenade;
		LastItem = ItemBazooka;
		
		itemName.Text = TextManager.GetText("ITEMSHOP_NAME_1");
		itemDesc.Text = TextManager.GetText("ITEMSHOP_DESC_1");
		
		descTransform = itemDesc.transform;
		
		buySection = PriceInfo.transform.parent;
		
		Transform priceTransform = PriceInfo.transform;
		
		cpButtonPos = priceTransform.FindChild("BuyButtonCP").localPosition;
		
		StartCoroutine(ScaleAnimatedObjects(Vector3.zero, 0f));
		
		ShowPriceWindow();
	}
	
	IEnumerator StartRotate()
	{
		yield return new WaitForSeconds(0.4f);
		rotate = true;
	}

	void Update ()
	{
		Vector3 direction = ActiveItem.localRotation.eulerAngles;

		if (pointerSlider.GetDelta() > 2f || pointerSlider.GetDelta() < -2f) {
			if (rotate) {
				rollSpeed = 0;
			}
			rollSpeed = rollSpeed + pointerSlider.GetDelta()/4;
			rotate = false;
		}
		if (!rotate) {
			if (rollSpeed > 92) {
				rollSpeed = 92;
			}
			if (rollSpeed < -92) {
				rollSpeed = -92;
			}
			if (rollSpeed < 0.1f && rollSpeed > 0) {
				StartCoroutine(StartRotate());
				rollSpeed=0;
			}
			if (rollSpeed > -0.1f && rollSpeed < 0) {
				StartCoroutine(StartRotate());
				rollSpeed = 0;
			}
			if (rollSpeed > 0) {
				rollSpeed -= Time.deltaTime*36;
			} else {
				rollSpeed += Time.deltaTime*36;
			}
		} else {
			if (rollSpeed < 4) {
				rollSpeed += Time.deltaTime*2;
			}
		}
		direction.y += rollSpeed*0.1f;
		ActiveItem.localRotation = Quaternion.Euler(direction);
		
		if (updateCount < 1) {
			updateCount++;
		}
		else if (updateCount < 2) {
			descOrginalPos = descTransform.localPosition;
			buySectionOrgPos = buySection.localPosition;
			updateCount++;
			UpdateItemCount();
			AnimateIn();
		}
	}
	
	public ItemBase.ItemName getSelectShopItem() {
		if (ActiveItem == ItemBazooka)
			return ItemBase.ItemName.Bazooka;
		if (ActiveItem == ItemGrenade)
			return ItemBase.ItemName.Grenade;
		if (ActiveItem == ItemAirStrike)
			return ItemBase.ItemName.AirStrike;
		return ItemBase.ItemName.None;
	}
	
	public void BuySelectedMedal()
	{
		ShopItem si = ShopInventory.GetItem(getSelectShopItem());
		int level = MenuProperties.nextLevel;
		int stars = LevelStatics.GetLevelStars();
		string parmStr = "0|"+si.GetPrice().medalPrice + "|" + (level*10+stars) + "|1|1";
		if (si.CanPlayerAfford (0, DogTags.GetDogTags())) {
			ShopInventory.BuyItem(si.GetItemName());
			DogTags.ReduceDogTags(si.GetPrice().medalPrice);
			SaveSystem.Save(); // save upon buy
			UpdateItemCount();
			LogFlurryEvent();
			
			if (soundCashier != null)
				AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
							
			Statistics.sendSuc(Statistics.Event_MainID_Buy,si.GetItemNameAsString(),parmStr);
			ShopInventory.resetRebuy();
			
			if(MM.useTalkingdata()){
			TDGAItem.OnPurchase(si.GetItemNameAsString(), 1, si.GetPrice().medalPrice); //道具名称，消费道具的数量，该次交易花费虚拟币的数量
			Dictionary<string,object> parameters = new Dictionary<string, object>();
			parameters.Add(TextManager.GetText("STATISTICS_PRICE_MEDALS"), si.GetPrice().medalPrice+string.Empty);
			parameters.Add(TextManager.GetText("STATISTICS_NUM"),1);
			parameters.Add(TextManager.GetText("STATISTICS_MISSION"),TextManager.GetText("STATISTICS_MISSION")+(level)+TextManager.GetText("STATISTICS_DIFFICULT")+stars);
			TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_BUYITEM")+"_"+si.GetItemNameAsString(),parameters);
			}
		} else {
			ShopInventory.setRebuyItem (si.GetItemName (), this, "BuySelectedMedal",parmStr,true);
		}
	}

	private void LogFlurryEvent() {
		Dictionary<string, string> purchasedItem = new Dictionary<string, string>();
		// log first time purchase of mission
		if (!MenuProperties.isFirstTimeBeforeGameShopPurchased)
		{
			MenuProperties.isFirstTimeBeforeGameShopPurchased = true;
			purchasedItem.Add("FIRST_TIME_PURCHASED", "Level_"+MenuProperties.nextLevel);
		}
		purchasedItem.Add("ITEM", ActiveItem+"");
		purchasedItem.Add("TOTAL", ActiveItem+"");
		FlurryAgent.LogEventWithParameters("Before_Mission_Purchases", purchasedItem);
	}

    /*
     * 把一个价格显示窗口隐藏调
     */
	private void CheckForSinglePrice(ShopItem shopitem)
	{
		Transform priceTransform = PriceInfo.transform;
		
		priceTransform.FindChild("BuyButtonCP").localScale = Vector3.one;
		priceTransform.FindChild("BuyButtonCP").localPosition = cpButtonPos;

        // hide CP button if there is no cp price
		if (shopitem.GetPrice().cpPrice == 0) {
			priceTransform.FindChild("BuyButtonCP").localScale = Vector3.zero;
		}
        // move CP button down if there is no medal price
		if (shopitem.GetPrice().medalPrice == 0) {
			
			priceTransform.FindChild("BuyButtonCP").localPosition += new Vector3(0,-6.13f,0);
		}
	}
	
	/*
	 * Resizes and aligns the buy window
	 */
	private void ShowPriceWindow()
	{
		ShopItem shopItem = ShopInventory.GetItem(getSelectShopItem());
		CheckForSinglePrice(shopItem);
		
		cpAmount.Text 	= Functions.GetSpaceToCPAmount(shopItem.GetPrice().cpPrice.ToString());
		
		UpdateItemCount();
		
		PriceInfo.SetActiveRecursively(true);
	}

    /**
     * get a weapon, which should be selected, in ItemShop.
     * this method to swap the selected item by insert some move-up and 
     * rotate action into origin weapon and the new one.
     */
	private void SwapItem()
	{
		if (lockButtons)
			return;
		
		iTween comp = ItemGrenade.GetComponent<iTween>();
		if(comp!=null) 
			Destroy (ItemGrenade.GetComponent<iTween>());
		
		comp = ItemBazooka.GetComponent<iTween>();
		if(comp!=null) 
			Destroy (ItemBazooka.GetComponent<iTween>());
		
		comp = ItemAirStrike.GetComponent<iTween>();
		if(comp!=null) 
			Destroy (ItemAirStrike.GetComponent<iTween>());

		LastItem.localPosition = posUp;
		
			if (LastItem != null)
				iTween.MoveFrom(LastItem.gameObject, iTween.Hash("easeType", "easeOutExpo", "time", 0.5f, "isLocal", true));
		
		iTween.MoveTo(ActiveItem.gameObject, 
			iTween.Hash("y", 10, "easeType", "easeOutExpo", "time", 0.3f, "isLocal", true, "delay", 0.3f));
		
		ActiveItem.localRotation = Quaternion.Euler(0f, -240f, 0f); // start rotation
	}

    /*
     * when select a new item in ItemShop, 
     * this method will swap the weapon and do some animation on weapons
     * and price, description panel
     */
	public void selectItem(Transform Item)
	{
		int textNum = 1;
		
		if (Item == ItemBazooka)
			textNum = 2;
		else if (Item == ItemAirStrike)
			textNum = 3;
		else 
			Item = ItemGrenade;
		
		LastItem = ActiveItem;
		ActiveItem = Item;

		SwapItem();
		
		// reset item information to the starting location
		descTransform.localPosition = descOrginalPos;
		iTween.MoveTo(descTransform.gameObject, 
		              iTween.Hash("position", descOrginalPos, "easeType", "linear", "time", 0.2f,"isLocal", true, "delay", 0.2f));
		              
		iTween.MoveTo(descTransform.gameObject, 
			iTween.Hash("x", -160, "easeType", "linear", "time", 0.2f, "isLocal", true));

		StartCoroutine(ChangeText(0.2f, textNum));
		StartCoroutine(UnlockButtons(0.2f));
		
		lockButtons = true;
		ShowPriceWindow();
	}
	
	/*
	 * puts the delay in UnlockButtons
	 */
	private IEnumerator UnlockButtons(float time) 
	{
		yield return new WaitForSeconds(time);
		lockButtons = false;
	}

	/*
	 * set the text of the current item to the selected item's
	 */
	private IEnumerator ChangeText(float time, int textNum)
	{
		yield return new WaitForSeconds(time);
		itemDesc.Text = TextManager.GetText("ITEMSHOP_DESC_" + textNum);
		itemName.Text = TextManager.GetText("ITEMSHOP_NAME_" + textNum);
	}

	/*
	 * animate in item shop
	 */
	public void AnimateIn()
	{
		float delay = 0.2f;
		Vector3 tempPos = descOrginalPos;

		tempPos.x -= 160;
		descTransform.localPosition = tempPos;
		iTween.MoveTo(descTransform.gameObject, 
		              iTween.Hash("position", descOrginalPos, "easeType", "linear", "time", 0.2f,"isLocal", true, "delay", delay));
		              
		// set the start position
		tempPos = buySectionOrgPos;
		tempPos.x += 160;
		buySection.localPosition = tempPos;
		iTween.MoveTo(buySection.gameObject, 
		              iTween.Hash("position", buySectionOrgPos, "easeType", "linear", "time", 0.2f,"isLocal", true, "delay", delay));
		StartCoroutine(ScaleAnimatedObjects(Vector3.one, delay + 0.05f));
		
		float tempTime2 = 0.2f; 
		iTween.MoveTo(rings.gameObject, 
		              iTween.Hash("position", Vector3.zero, "isLocal", true, "time", tempTime2, "delay", delay));
		StartCoroutine(ScaleAnimatedObjects(Vector3.one, delay + 0.05f));
	}
	
	/*
	 * animate out item shop
	 */
	public void AnimateOut()
	{
		float delay = 0f; // 0f
		float tempTime = 0.2f;
		Vector3 tempPos = new Vector3(-200, 0, 0);
		
		// rings
		iTween.MoveTo(rings.gameObject, 
		              iTween.Hash("position", tempPos, "isLocal", true, "time", tempTime, "delay", delay));
		
		// text
		delay = 0.0f;
		tempPos = descOrginalPos;
		tempPos.x -= 160;
		iTween.MoveTo(descTransform.gameObject, 
		              iTween.Hash("position", tempPos, "easeType", "linear", "time", 0.2f,"isLocal", true, "delay", delay));
		
		// buy
		tempPos = buySectionOrgPos;
		tempPos.x += 160;
		iTween.MoveTo(buySection.gameObject, 
		              iTween.Hash("position", tempPos, "easeType", "linear", "time", 0.2f,"isLocal", true, "delay", delay));
		
		StartCoroutine(LightOff());
		StartCoroutine(ScaleAnimatedObjects(Vector3.zero, 0.2f));
	}

	/*
	 * update the item count.
	 */
	public void UpdateItemCount()
	{
		ItemCount.Text = TextManager.GetText("ITEMSHOP_ITEMCOUNT") + " " + PlayerInventory.GetAmount(getSelectShopItem());
	}
	
	/*
	 * scale the animated objects to the given size.
	 */
	private IEnumerator ScaleAnimatedObjects(Vector3 size, float time)
	{
		yield return new WaitForSeconds(time);
		
		descTransform.localScale = size;
		buySection.transform.localScale = size;
	}
	
	private IEnumerator LightOff()
	{
		yield return new WaitForSeconds(0.3f);
		GameObject go = GameObject.FindGameObjectWithTag("Light");
		
		if (go)
			go.active = false;
	}
	
	/*
	 * Callback for the grenade button	
     * when user clicked a weapon, the weapon wasn't selected, 
     * the panel will change the selected weapon to clicked and swap them,
     * or this method will have no any affect.
	 */
	private void onSelectGrenade()
	{
		if (ActiveItem == ItemGrenade) // is the same as the previous item
			return;
		selectItem(ItemGrenade);
	}

	/*
	 * Callback for the bazooka button			
	 */	
	private void onSelectBazooka()
	{
		if (ActiveItem == ItemBazooka) // is the same as the previous item
			return;
		selectItem(ItemBazooka);
	}

	/*
	 * Callback for the air strike button			
	 */	
	private void onSelectAirStrike()
	{
		if (ActiveItem == ItemAirStrike) // is the same as the previous item
			return;
		selectItem(ItemAirStrike);
	}
}
