/*
 * Runs a weapon shop screen. Selecting a weapon type fills the name and description, highlights
 * its scroll list entry, swaps two soldier display models with iTween and attaches the loaded
 * weapon model to the incoming soldier, then shows either price buttons or the equip state. Buying
 * with CP or medals checks the balance, buys through ShopInventory, deducts the currency, equips
 * and saves; a purchase the player cannot afford instead registers a rebuy with a packed cost
 * string. The static EquipWeapons holds the equipped type for every instance. Awake caches button
 * layouts, Start makes the first selection, and Update spins the active soldier and starts
 * AnimateIn on its second frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponsManager : MonoBehaviour
{
	
	/// <summary>
	/// Value 0 (None) means nothing equipped. The other names must also exist in ItemBase.ItemName,
	/// because the type is converted by name with Enum.Parse, and they build the resource path and
	/// text keys.
	/// </summary>
	public enum WeaponsType{None, WeaponsBazooka,WeaponsFlame,WeaponsMachine,WeaponsShotgun,WeaponsGatling,WeaponsRocket};
	/// <summary>
	/// Equipped weapon shared by all instances; ShowPriceWindow compares it with the type on screen
	/// to choose between the Equip button and AllReadySelected.
	/// </summary>
	static public WeaponsManager.WeaponsType EquipWeapons;
	/// <summary>
	/// Type currently on screen; it starts as None, so the first SelectWeapons call from Start
	/// passes the change check.
	/// </summary>
	private WeaponsManager.WeaponsType currentSelectWeapons;
	
	public static WeaponsManager Instance = null;
	
	public SquadLogic squadLogic;
	
	/// <summary>
	/// Model instantiated for the current selection; it is destroyed before the next one is loaded,
	/// so only one exists at a time.
	/// </summary>
	private GameObject WeaponsModel;
	
	public Transform DefaultWeaponA;
	public Transform DefaultWeaponB;
	/// <summary>
	/// Parents and local pose are captured in Start, and both soldiers reuse the pose of
	/// DefaultWeaponA.
	/// </summary>
	private Transform DefaultWeaponAParent;
	private Transform DefaultWeaponBParent;
	private Vector3 DefaultWeaponPosition;
	private Vector3 DefaultWeaponSize;
	private Quaternion DefaultWeaponRotation;

	
	/// <summary>
	/// Layout of the two buy buttons cached in Awake, so CheckForSinglePrice can restore it before
	/// hiding a zero-price button.
	/// </summary>
	private Vector3 medalsButtonPos;
	private Vector3 cpButtonPos;
	private Vector3 medalsButtonScale;
	private Vector3 cpButtonScale;
	
	public WeaponsPropertySet weaponProperty;
	
	public GameObject weaponsGiftButton;
	public SpriteText cpAmount;
	public SpriteText medalAmount;	
	public SpriteText itemName;
	public SpriteText itemDesc;
	public GameObject PriceInfo;
	public GameObject EquipButton;
	public GameObject AllReadySelected;
	public Transform soldierA;
	public Transform soldierB;
	
	public GameObject flamingBoxA;
	public GameObject flamingBoxB;
	
	public Transform rings;
	private Vector3 posUp;
	private Vector3 posCenter;
	private Vector3 posBottom;
	
	public UIScrollList scrollList;

	private Vector3 descOrginalPos;
	private Transform descTransform;
	private Transform buySection;
	private Vector3 buySectionOrgPos;
	
	/// <summary>
	/// Soldier that is currently shown and spun by Update; activeSoldierA records which of the two
	/// it is.
	/// </summary>
	private Transform activeSoldier;
	private bool activeSoldierA;
	
	public AudioClip soundCashier;
		
	/// <summary>
	/// Counts Update frames so that AnimateIn runs once, on the second frame.
	/// </summary>
	private int updateCount = 0;
	
	/// <summary>
	/// Runs before Start, so the button positions and scales are read before any price layout
	/// changes them; the gift button is looked up by path and replaces the inspector value.
	/// </summary>
	void Awake(){
		Instance = this;
		
		Transform buyButton = PriceInfo.transform;
		medalsButtonPos = buyButton.FindChild("BuyButtonMedals").localPosition;
		cpButtonPos = buyButton.FindChild("BuyButtonCP").localPosition;
		medalsButtonScale = buyButton.FindChild("BuyButtonMedals").localScale;
		cpButtonScale = buyButton.FindChild("BuyButtonCP").localScale;
		weaponsGiftButton = transform.FindChild("BuySection/WeaponGiftButton").gameObject;
	}
	
	void Start()
	{
		// Soldier A starts in the centre; soldier B's start position is kept but not read again
		// here.
		posUp = soldierB.localPosition;
		posCenter = soldierA.localPosition;
		descTransform = itemDesc.transform;
		buySection = PriceInfo.transform.parent;
		// SelectWeapons below calls SwapSoldiers, which flips this flag, so the first weapon
		// appears on soldier B.
		activeSoldierA = true;
		activeSoldier = soldierA;
		DefaultWeaponAParent = DefaultWeaponA.parent;
		DefaultWeaponBParent = DefaultWeaponB.parent;
		DefaultWeaponPosition = DefaultWeaponA.localPosition;
		DefaultWeaponSize = DefaultWeaponA.localScale;
		DefaultWeaponRotation = DefaultWeaponA.localRotation;
		// Both default weapon models stay hidden except when the rocket is selected.
		DefaultWeaponA.gameObject.SetActive(false);
		DefaultWeaponB.gameObject.SetActive(false);
		
		// When nothing is equipped (0), the screen opens on the rocket.
		if((int)EquipWeapons != 0)
		{
			SelectWeapons(EquipWeapons);
		}
		else
		{
			SelectWeapons(WeaponsType.WeaponsRocket);
		}
		
		// Initial state only; Update re-evaluates the gift button every frame with stricter
		// conditions.
		weaponsGiftButton.SetActive(!ShopInventory.IsItemBought(ItemBase.ItemName.WeaponGift));
		
	}
	
	/// <summary>
	/// The int maps by enum order: 0 is None and 6 is WeaponsRocket.
	/// </summary>
	public static void SetWeaponsType(int type)
	{
		WeaponsManager.EquipWeapons = (WeaponsType)type;
	}
	
	public static int GetWeaponsType()
	{
		return (int)WeaponsManager.EquipWeapons;
	}
	
	
	/// <summary>
	/// Equips the type on screen, refreshes the buttons so AllReadySelected shows, rebuilds the
	/// squad's 3D soldiers and saves.
	/// </summary>
	public void EquipWeapon()
	{
		Debug.Log ("装备武器");
		EquipWeapons = currentSelectWeapons;
		ShowPriceWindow();
		squadLogic.Update3DSoldiers();
		SaveSystem.Save();
	}
	
	/// <summary>
	/// Setting None makes ShowPriceWindow show the Equip button again for an owned weapon.
	/// </summary>
	public void UnloadWeapon()
	{
		Debug.Log ("卸下武器");
		EquipWeapons = WeaponsType.None;
		ShowPriceWindow();
		squadLogic.Update3DSoldiers();
		SaveSystem.Save();
	}
	
	
	//buys weapon for cp
	public void BuySelectedCP()
	{
		// Enum.Parse throws ArgumentException when the weapon name has no ItemName member.
		ItemBase.ItemName ItemName = (ItemBase.ItemName)System.Enum.Parse(typeof(ItemBase.ItemName), currentSelectWeapons.ToString());
		ShopItem item = ShopInventory.GetItem(ItemName);
		int level = MenuProperties.nextLevel;
		int star = LevelStatics.GetLevelStars();
		
		// Only the player's CP balance is passed; medals are given as zero.
		if(item.CanPlayerAfford(CommandPoints.GetCommandPoints(), 0))
		{
			ShopInventory.BuyItem(ItemName);
			CommandPoints.ReduceCommandPoints(item.GetPrice().cpPrice);
			EquipWeapon();
			SaveSystem.Save();
			if(soundCashier != null) AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
			ShowPriceWindow();
			ShopInventory.resetRebuy();
		}
		else
		{
			// Cost is packed as cp|medals|levelcode; a price of 500 with nextLevel 3 and 2 stars
			// gives 500|0|32.
			string rebuyCost = string.Empty + item.GetPrice().cpPrice + "|0|" + (level*10+star);
			// Hands ShopInventory this component and the name of this method together with the
			// cost.
			ShopInventory.setRebuyItem(item.GetItemName(),this,"BuySelectedCP",rebuyCost,false,null);
		}
	}
	
	public void BuySelectedMedals()
	{
		ItemBase.ItemName ItemName = (ItemBase.ItemName)System.Enum.Parse(typeof(ItemBase.ItemName), currentSelectWeapons.ToString());
		ShopItem item = ShopInventory.GetItem(ItemName);
		int level = MenuProperties.nextLevel;
		int star = LevelStatics.GetLevelStars();
		
		if(item.CanPlayerAfford(0, DogTags.GetDogTags()))
		{
			ShopInventory.BuyItem(ItemName);
			DogTags.ReduceDogTags(item.GetPrice().medalPrice);
			EquipWeapon();
			// The squad's gift state is updated only when a SquadLogic instance exists.
			if (SquadLogic.GetInstance() != null)
				SquadLogic.GetInstance().SetGiftState();
			SaveSystem.Save();
			if(soundCashier != null) AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
			ShowPriceWindow();
			ShopInventory.resetRebuy();
			
		// When MM.useTalkingdata() is true, the purchase and an event with price and count are
		// sent to TalkingData under a fixed prefix plus the item name.
		if (MM.useTalkingdata()) {
            TDGAItem.OnPurchase("武器_"+ItemName, 1, item.GetPrice().medalPrice);
            Dictionary<string, object> map = new Dictionary<string, object>();
            map.Add(TextManager.GetText("STATISTICS_PRICE_MEDALS"), string.Empty + item.GetPrice().medalPrice);
            map.Add(TextManager.GetText("STATISTICS_NUM"), 1);
            TalkingDataGA.OnEvent("武器_"+ItemName, map);
        }
		}
		else
		{
			// The medal path puts 0 first and the medal price second, for example 0|300|32.
			string rebuyCost = "0|" + item.GetPrice().medalPrice + "|" + (level*10+star);
			ShopInventory.setRebuyItem(item.GetItemName(),this,"BuySelectedMedals",rebuyCost,true, null);
		}
	}
	
	public void ShowWeaponGift()
	{
		// The gift prefab is spawned only when there is no RecommendLogic instance and the
		// real-money menu is not active; an object tagged TopBar carrying TopBarLogic must exist.
		if(RecommendLogic.Instance == null && !GameObject.FindGameObjectWithTag("TopBar").GetComponent<TopBarLogic>().IsRealMoneyMenuActive())
		{
			Instantiate(Resources.Load("WeaponsGiftPrefab"),
			new Vector3(0.0f,0.0f,25.0f),Quaternion.identity);
		}	
	}
	
	public void SelectWeapons(WeaponsType type)
	{
		// Selecting the type already shown does nothing, so the swap animation and model reload do
		// not repeat.
		if(currentSelectWeapons != type)
		{
		itemDesc.Text = TextManager.GetText("Depict_"+type.ToString());
		itemName.Text = TextManager.GetText("Name_"+type.ToString());
		
		weaponProperty.SelectWeapons(type);
		
		int buttonToSelect = 1;
		int scrolllistCounter = 0;
		// Hides every selection marker and remembers the entry whose WeaponsItemButton matches;
		// with no match entry 0 is highlighted, and with several matches the last one wins.
		for(int i = 0; i < scrollList.sceneItems.Length; i++)
		{
			if (scrollList.sceneItems[i].transform.FindChild("Item/itemLogic").GetComponent<WeaponsItemButton>().weaponType == type)
			{
				scrolllistCounter = i;
			}
			scrollList.sceneItems[i].transform.FindChild("Item/selection").localScale = Vector3.zero;
		}	
		scrollList.sceneItems[scrolllistCounter].transform.FindChild("Item/selection").localScale = Vector3.one;
		scrollList.ScrollToItem(scrolllistCounter,1.0f);
		// The swap flips activeSoldierA before the branch below, so the model attaches to the
		// soldier moving in.
		SwapSoldiers();

		// 卸载上一次的武器
		if(WeaponsModel)
		    Destroy(WeaponsModel);
		// 加载武器
		WeaponsModel = Instantiate(Resources.Load("Weapons/"+type.ToString())as GameObject)as GameObject;
		
		// The model takes the default weapon's pose under its parent, and the flame box is shown
		// only for the flamethrower.
		if (activeSoldierA){
			
			DefaultWeaponA.gameObject.SetActive(false);
			WeaponsModel.transform.parent = DefaultWeaponAParent;
			WeaponsModel.transform.localPosition = DefaultWeaponPosition;
			WeaponsModel.transform.localRotation = DefaultWeaponRotation;
			WeaponsModel.transform.localScale = DefaultWeaponSize;
			flamingBoxA.SetActive(type == WeaponsType.WeaponsFlame);
			
			// For the rocket the default weapon model is shown, and the loaded model is moved
			// under the soldier root with an identity local transform.
			if(type == WeaponsType.WeaponsRocket){
				DefaultWeaponA.gameObject.SetActive(true);
				WeaponsModel.transform.SetParent(soldierA);
				WeaponsModel.transform.localPosition = Vector3.zero;
				WeaponsModel.transform.localRotation = Quaternion.identity;
				WeaponsModel.transform.localScale = Vector3.one;
				
			}
		}else{
			
			DefaultWeaponB.gameObject.SetActive(false);
			WeaponsModel.transform.parent = DefaultWeaponBParent;
			WeaponsModel.transform.localPosition = DefaultWeaponPosition;
			WeaponsModel.transform.localRotation = DefaultWeaponRotation;
			WeaponsModel.transform.localScale = DefaultWeaponSize;
			flamingBoxB.SetActive(type == WeaponsType.WeaponsFlame);
			
			if(type == WeaponsType.WeaponsRocket){
				DefaultWeaponB.gameObject.SetActive(true);
				WeaponsModel.transform.SetParent(soldierB);
				WeaponsModel.transform.localPosition = Vector3.zero;
				WeaponsModel.transform.localRotation = Quaternion.identity;
				WeaponsModel.transform.localScale = Vector3.one;
				
			}
		}
		// Gives the new model the same layer as the default weapon model.
		UIPanelManager.SetLayerRecursively(WeaponsModel.gameObject, DefaultWeaponA.gameObject.layer);
		// Set before ShowPriceWindow, which reads it to decide ownership and equip state.
		currentSelectWeapons = type;
		ShowPriceWindow();
		}
	}
	
	
	/// <summary>
	/// True while the soldier idles in an automatic spin; false while drag momentum decays.
	/// </summary>
	private bool rotate = true;
	public PointerSlider pointerSlider;
	private float rollSpeed;
	private float waitTimer;
	
	/// <summary>
	/// A drag larger than 2 either way adds delta/4 to rollSpeed, reset first when coming from
	/// idle; a delta of 40 gives 10, which turns the soldier 1 degree per frame. Momentum is
	/// clamped to ±92 and decays by 36 per second; within 0.1 of zero it is zeroed and the idle
	/// spin resumes 0.4 s later. While idle, rollSpeed rises by 2 per second up to about 4.
	/// </summary>
	void Update(){
		Vector3 tempRot = activeSoldier.localRotation.eulerAngles;
		
		if (pointerSlider.GetDelta() > 2 || pointerSlider.GetDelta() < -2){
			if (rotate){
				rollSpeed = 0;
			}
			rollSpeed += pointerSlider.GetDelta()/4;
			rotate = false;
		}
		if (!rotate){
			if (rollSpeed > 92){
				rollSpeed = 92;
			}
			if (rollSpeed < -92){
				rollSpeed = -92;
			}
			
			if(rollSpeed < 0.1f && rollSpeed > 0f){
				StartCoroutine(StartRotate());
				rollSpeed = 0;
			}
			if(rollSpeed > -0.1f && rollSpeed < 0f){
				StartCoroutine(StartRotate());
				rollSpeed = 0;
			}
			
			if (rollSpeed > 0){
				rollSpeed -= Time.deltaTime*36;
			}else{
				rollSpeed += Time.deltaTime*36;
			}
		}else{
			if (rollSpeed < 4){
				rollSpeed += Time.deltaTime*2;
			}
		}
		
		tempRot.y += rollSpeed * 0.1f;
		activeSoldier.localRotation = Quaternion.Euler(tempRot);

		// Frame 1 is skipped. On frame 2 the resting positions of the description and buy section
		// are captured for AnimateIn and AnimateOut to offset from.
		if(updateCount < 1)
		{
			updateCount++;
		}
		else if (updateCount < 2){
			descOrginalPos = descTransform.localPosition;
			buySectionOrgPos = buySection.localPosition;
			updateCount++;
			
			AnimateIn();			
		}
		
		// The gift button hides once the gift, the flamethrower or the shotgun is bought.
		weaponsGiftButton.SetActive(
			!ShopInventory.IsItemBought(ItemBase.ItemName.WeaponGift) 
			&& !ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsFlame) 
			&& !ShopInventory.IsItemBought(ItemBase.ItemName.WeaponsShotgun));

	}
	
	IEnumerator StartRotate(){
		yield return new WaitForSeconds(0.4f);
		rotate = true;
	}
	
	
	/// <summary>
	/// For an owned weapon, hides the prices and shows Equip, or AllReadySelected if that weapon is
	/// equipped. Otherwise shows each nonzero price; showDualOption stays true only when both
	/// prices are zero.
	/// </summary>
	private void ShowPriceWindow()
	{
		if (ShopInventory.IsItemBought((ItemBase.ItemName)System.Enum.Parse(typeof(ItemBase.ItemName), currentSelectWeapons.ToString())))
		{
			PriceInfo.SetActive(false);
			EquipButton.SetActive(true);
			if (EquipWeapons == currentSelectWeapons)
			{
				EquipButton.SetActive(false);
				AllReadySelected.SetActive(true);
			}
			else
			{
				AllReadySelected.SetActive(false);	
			}
		}
		else
		{
			
			ShopItem item = ShopInventory.GetItem((ItemBase.ItemName)System.Enum.Parse(typeof(ItemBase.ItemName), currentSelectWeapons.ToString()));
			bool showDualOption = true;
			CheckForSinglePrice(item);
			
			if(item.GetPrice().cpPrice > 0)
			{
				cpAmount.transform.gameObject.SetActive(true);
				cpAmount.Text = Functions.GetSpaceToCPAmount(item.GetPrice().cpPrice.ToString());
				showDualOption = false;
			}
			else
			{
				cpAmount.transform.gameObject.SetActive(false);
			}
			
			if(item.GetPrice().medalPrice > 0)
			{
				medalAmount.transform.gameObject.SetActive(true);
				medalAmount.Text = Functions.GetSpaceToCPAmount(item.GetPrice().medalPrice.ToString());
				showDualOption = false;
			}
			else
			{
				medalAmount.transform.gameObject.SetActive(false);
			}
		
			//save the buyout sign if there are no buttons. we dont want the error to ruin our sign
			Transform or = PriceInfo.transform.FindChild("TextOR");
			if(or != null)
			{
				if(showDualOption)
				{
					or.gameObject.SetActive(true);
				}
				else
				{
					or.gameObject.SetActive(false);
				}
			}
		
			
			
			PriceInfo.SetActive(true);
			EquipButton.SetActive(false);
			AllReadySelected.SetActive(false);
		}
	}
	
	/// <summary>
	/// Restores the cached button layout, then scales to zero the button for any zero price and the
	/// OR text. For example, cp 500 and medals 0 leave only the CP button visible.
	/// </summary>
	private void CheckForSinglePrice(ShopItem shopitem)
	{
		Transform buyButton = PriceInfo.transform;
		
		buyButton.FindChild("BuyButtonCP").localScale = cpButtonScale;
		buyButton.FindChild("BuyButtonMedals").localScale = medalsButtonScale;
		
		buyButton.FindChild("BuyButtonCP").localPosition = cpButtonPos;
		buyButton.FindChild("BuyButtonMedals").localPosition = medalsButtonPos;
		buyButton.FindChild("TextOR").localScale = Vector3.one;
		
		if(shopitem.GetPrice().cpPrice == 0)
		{	
			buyButton.FindChild("TextOR").localScale = Vector3.zero;
			buyButton.FindChild("BuyButtonCP").localScale = Vector3.zero;
		}
		if(shopitem.GetPrice().medalPrice == 0)
		{
			buyButton.FindChild("TextOR").localScale = Vector3.zero;
			buyButton.FindChild("BuyButtonMedals").localScale = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Running iTweens on both soldiers are destroyed so new moves do not stack. The incoming
	/// soldier is placed in the centre and drops in from y 160 over 0.5 s after a 0.3 s delay. The
	/// outgoing one rises to y 160 in 0.3 s and then requests HideTransitionComplete on this
	/// object.
	/// </summary>
	private void SwapSoldiers()
	{
		if (activeSoldierA){
			
			iTween tempTween = soldierA.GetComponent<iTween>();
			if (tempTween != null)
				Destroy(soldierA.GetComponent<iTween>());
			
			tempTween = soldierB.GetComponent<iTween>();
			if (tempTween != null)
				Destroy(soldierB.GetComponent<iTween>());
			
			soldierB.localPosition = posCenter;
			iTween.MoveFrom(soldierB.gameObject,iTween.Hash("y",160,"easeType","easeOutExpo","time",0.5f,"isLocal",true,"delay",0.3f));
			iTween.MoveTo(soldierA.gameObject,iTween.Hash("y",160,"easeType","easeOutExpo","time",0.3f,"isLocal",true,
				"oncomplete","HideTransitionComplete","oncompletetarget",gameObject));
				
			activeSoldier = soldierB;
			activeSoldierA = false;
		}else{
			
			iTween tempTween = soldierA.GetComponent<iTween>();
			if (tempTween != null)
				Destroy(soldierA.GetComponent<iTween>());
			
			tempTween = soldierB.GetComponent<iTween>();
			if (tempTween != null)
				Destroy(soldierB.GetComponent<iTween>());
			
			soldierA.localPosition = posCenter;
			iTween.MoveFrom(soldierA.gameObject,iTween.Hash("y",160,"easeType","easeOutExpo","time",0.5f,"isLocal",true,"delay",0.3f));
			iTween.MoveTo(soldierB.gameObject,iTween.Hash("y",160,"easeType","easeOutExpo","time",0.3f,"isLocal",true,
				"oncomplete","HideTransitionComplete","oncompletetarget",gameObject));
				
			activeSoldier = soldierA;
			activeSoldierA = true;
		}
		
		// The incoming soldier always starts facing -240 degrees on y.
		activeSoldier.localRotation = Quaternion.Euler(0,-240,0);		
		
	}
	
	/// <summary>
	/// The description slides in from 160 to the left and the buy section from 160 to the right. Up
	/// to six active list items drop from 50 below with zero scale, then pulse to 1.2 and back to
	/// 1. Item 0 moves at 0.2 s, pulses at 0.3 s and settles at 0.4 s; each later item is 0.05 s
	/// later.
	/// </summary>
	public void AnimateIn()
	{
		float delay = 0.2f;
		Vector3 pos;
		
		pos = descOrginalPos;
		pos.x -= 160;
		descTransform.localPosition = pos;
		iTween.MoveTo(descTransform.gameObject,iTween.Hash("position",descOrginalPos,"easeType","linear","time",0.2f,"isLocal",true,"delay",delay));
		
		pos = buySectionOrgPos;
		pos.x += 160;
		buySection.localPosition = pos;
		iTween.MoveTo(buySection.gameObject,
			iTween.Hash("position",buySectionOrgPos,"easeType","linear","time",0.2f,"isLocal",true,"delay",delay));
		
		StartCoroutine(ScaleAnimatedObjects(Vector3.one, 0.25f));
		
		int listSize = scrollList.sceneItems.Length;
		listSize = Mathf.Min(listSize,6);
		float time;
		float subDelay = 0.2f;
		
		time = delay = 0.2f;
		iTween.MoveTo(rings.gameObject,iTween.Hash("position",Vector3.zero,"isLocal",true,"time",subDelay,"delay",delay));
		StartCoroutine(ScaleAnimatedObjects(Vector3.one, 0.25f));
		
		Vector3 scaler = new Vector3(1.2f, 1.2f, 1.2f);
		
		for(int i=0; i<listSize; i++)
		{
			if(scrollList.sceneItems[i].gameObject.active)
			{
				Vector3 startPos = scrollList.sceneItems[i].transform.localPosition;
				
				pos = scrollList.sceneItems[i].transform.localPosition;
				pos.y -= 50;
				scrollList.sceneItems[i].transform.localScale = Vector3.zero;
				scrollList.sceneItems[i].transform.localPosition = pos;
				
				iTween.MoveTo(scrollList.sceneItems[i].gameObject,
					iTween.Hash("position",startPos,"isLocal",true, "easeType", "linear", "time",subDelay, "delay", delay));
					
				iTween.ScaleTo(scrollList.sceneItems[i].gameObject, iTween.Hash("scale", scaler, "easeType", "easeOutExpo", "time", 0.5f, "delay", delay + subDelay - 0.1f));
				iTween.ScaleTo(scrollList.sceneItems[i].gameObject, iTween.Hash("scale", Vector3.one, "easeType", "easeOutExpo", "time", 0.5f, "delay", delay + subDelay + 0.1f - 0.1f));		
					
					
				delay += 0.05f;
			}
			StartCoroutine(AnimateInComplete(delay + subDelay));
		}
	}
	
	/// <summary>
	/// Because Destroy takes effect only at the end of the frame, the component count read before
	/// the loop stays valid while it runs. Afterwards every list item is snapped to local y 0,
	/// whatever its tweens reached.
	/// </summary>
	private IEnumerator AnimateInComplete(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		for (int i = 0; i < scrollList.sceneItems.Length; i++) 
		{
			int len = scrollList.sceneItems[i].GetComponents<iTween>().Length;
			for(int j=0; j < len; j++)
			{
				Destroy(scrollList.sceneItems[i].GetComponents<iTween>()[j]);
			}

			Vector3 pos = scrollList.sceneItems[i].transform.localPosition;
			pos.y = 0f;
			scrollList.sceneItems[i].transform.localPosition = pos;
		}
	}
	
	/// <summary>
	/// The rings slide to x -200 and the list items, from last to first, sink to y -50, with a 0.05
	/// s stagger for active items after their running tweens are removed. The description and buy
	/// section slide 160 out; everything is scaled to zero after 0.2 s, and the Light-tagged object
	/// is turned off after 0.3 s.
	/// </summary>
	public void AnimateOut()
	{
		float delay = 0.0f;
	
		int listSize = scrollList.sceneItems.Length;
		float time;
		
		time = 0.2f;
		Vector3 pos = new Vector3(-200,0,0);
		iTween.MoveTo(rings.gameObject,iTween.Hash("position",pos,"isLocal",true,"time",time,"delay",delay));
		
		for(int i=listSize-1; i>=0; i--)
		{
			pos = scrollList.sceneItems[i].transform.localPosition;
			pos.y = -50;
			iTween[] allITween = scrollList.sceneItems[i].GetComponents<iTween>();
			for(int j=0; j < allITween.Length; j++)
			{
				Destroy(allITween[j]);
			}			
			if(scrollList.sceneItems[i].gameObject.activeSelf)
			{	
				iTween.MoveTo(scrollList.sceneItems[i].gameObject,
					iTween.Hash("position",pos,"isLocal",true,"easeType","linear","time",time,
					"delay",delay));
				delay += 0.05f;
			}
		}
		delay = 0;
		
		pos = descOrginalPos;
		pos.x -= 160;
		iTween.MoveTo(descTransform.gameObject,iTween.Hash("position",pos,"easeType","linear","time",0.2f,"isLocal",true,"delay",delay));
		
		pos = buySectionOrgPos;
		pos.x += 160;
		iTween.MoveTo(buySection.gameObject,
			iTween.Hash("position",pos,"easeType","linear","time",0.2f,"isLocal",true,"delay",delay));
			
		StartCoroutine(LightOff());
		StartCoroutine(ScaleAnimatedObjects(Vector3.zero, 0.2f));
	}
	
	
	/// <summary>
	/// After the wait, applies one scale to every list item, the description and the buy section at
	/// once.
	/// </summary>
	private IEnumerator ScaleAnimatedObjects(Vector3 size, float time)
	{
		yield return new WaitForSeconds(time);
		int listSize = scrollList.sceneItems.Length;
		for(int i=0; i<listSize; i++)
		{
			scrollList.sceneItems[i].transform.localScale = size;
		}
		
		descTransform.localScale = size;
		buySection.transform.localScale = size;
	}	
	
	private IEnumerator LightOff()
	{
		yield return new WaitForSeconds(0.3f);
		// Only the first object tagged Light is deactivated, and nothing happens if none exists.
		GameObject go = GameObject.FindGameObjectWithTag("Light");
		if(go)
			go.SetActive(false);
	}
}
