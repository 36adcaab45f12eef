/*
 * Runs a popup that offers one uniform on the map screen. Start reads the uniform id, fills the
 * name and description, and shows a medal price, a command-point price or an equipped label; then
 * it slides the description in. onBuy spends whichever currency was shown. A successful purchase
 * deducts it, equips, saves, plays a sound and reports the sale; a failed one registers a rebuy
 * naming the same method. Equipping slides the description out, and the popup clone is destroyed
 * when the tween completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UniformsTsLogic : MonoBehaviour
{
	public SpriteText cpAmount;
	public SpriteText medalAmount;

	public SpriteText itemName;
	public SpriteText itemDesc;

	// use surpluse sprites as background
	public GameObject CpPrice;
	public GameObject MedalPrice;
	public GameObject BuyButton;
	public GameObject EquipedText;

	private Vector3 descOrginalPos;
	private Transform descTransform;

	public AudioClip soundCashier;

	public PointerSlider pointerSlider;
	private float rollSpeed;
	private float waitTimer;

	private MapScreenLogic mapLogic ;
	public SpriteText money ;
	public SpriteText Tuijian ;

	private Vector3 oldPos = new Vector3(0,38,200);
	private Vector3 newPos = new Vector3(0,49,200);

	void Start () {
		descTransform = itemDesc.transform;

		int tTsUniformId = MenuProperties.TsUniform_InMap;
		// Uniform ids are one-based for text keys, while the enum is zero-based: id 3 gives
		// UNIFORM_NAME_3 and enum value 2.
		activeUniform = (Uniforms.UniformTypes)(tTsUniformId - 1);
		itemName.Text = TextManager.GetText("UNIFORM_NAME_"+tTsUniformId);
		itemDesc.Text = TextManager.GetText("UNIFORM_DESC_"+tTsUniformId);
		ShowPriceWindow();

		// Captured after the texts are set; AnimateIn and AnimateOut both offset 160 units left
		// from this position.
		descOrginalPos = descTransform.localPosition;

		// Shrinks the description to zero scale at once so AnimateIn can reveal it.
		StartCoroutine(ScaleAnimatedObjects(Vector3.zero, 0.0f));
		StartCoroutine(AnimateIn(0.0f));
	}

	void Update()
	{
		// Builds the daily-login reward message from GameSettings.DailyLogin on every frame.
		money.Text = "恭喜获得" + GameSettings.DailyLogin + "金币，每日限领一次。" ;
		// The message shows only while ClickSoldierCount is 0 or 1, and the label sits at y 38 in
		// that case and at y 49 otherwise.
		money.gameObject.SetActive(MenuProperties.ClickSoldierCount<=1);

		if(MenuProperties.ClickSoldierCount<=1){
				Tuijian.transform.localPosition = oldPos;
			}else{
				Tuijian.transform.localPosition = newPos;
			}
	}

	private bool rotate = true;

	/// <summary>
	/// Set by ShowPriceWindow. Its default is true, so it stays true when neither price is
	/// positive.
	/// </summary>
	private bool useMedals = true;

	public void BuySelectedMedals()
	{
		//if can buy with medals
		ItemBase.ItemName itemName = Uniforms.UniformTypeToShopItem(activeUniform);
		ShopItem shopItem = ShopInventory.GetItem(itemName);
		
		int curMissionCount = MenuProperties.nextLevel;
		int diff = LevelStatics.GetLevelStars();
		// Sale record for Statistics as cp|medal|code, where code is nextLevel*10 + stars:
		// nextLevel 4, 2 stars and a medal price of 30 give 0|30|42.
		string saler = "0|"+shopItem.GetPrice().medalPrice+"|"+ (curMissionCount*10+diff);

		// Passes zero command points and the player's dog tags, so only the medal price is weighed
		// here.
		if (shopItem.CanPlayerAfford(0, DogTags.GetDogTags()))
		{
			ShopInventory.BuyItem(itemName);
			DogTags.ReduceDogTags(shopItem.GetPrice().medalPrice);
			EquipUniform();
			// Saving comes after both the deduction and equipping, so the spent currency and the
			// new uniform persist together.
			SaveSystem.Save();
			
			// TalkingSendData
			            if(MM.useTalkingdata()){
			                // Analytics reporting runs only when the flag check passes, and it
			                // happens before the cashier sound.
			                TDGAItem.OnPurchase(TextManager.GetText("STATISTICS_BUYITEM")+"_"+shopItem.GetItemName(),1,shopItem.GetPrice().medalPrice);
			                
			                Dictionary<string,object> dict = new Dictionary<string,object>();
			                dict.Add(TextManager.GetText("STATISTICS_PRICE_MEDALS"),""+shopItem.GetPrice().medalPrice);
			                dict.Add(TextManager.GetText("STATISTICS_NUM"),1);
			                
			                TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_BUYITEM")+"_"+shopItem.GetItemNameAsString()+"_"
			                    +TextManager.GetText("STATISTICS_MISSION")+curMissionCount
			                    +TextManager.GetText("STATISTICS_DIFFICULT")+diff,dict);
			            }
			
			if (soundCashier != null)
			{
				AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
			}
			Statistics.sendSuc(Statistics.Event_MainID_Buy, shopItem.GetItemNameAsString(),saler );
			ShopInventory.resetRebuy();
		}
		else
		{
			// On failure the shop is given the item, this component, the method name to retry and
			// the sale record; true here and false in BuySelectedCP tell the two paths apart.
			ShopInventory.setRebuyItem(shopItem.GetItemName(),this,"BuySelectedMedals",saler,true);
		}
	}

	public void BuySelectedCP()
	{
		//if can buy with command points
		ItemBase.ItemName itemName = Uniforms.UniformTypeToShopItem(activeUniform);
		ShopItem shopItem = ShopInventory.GetItem(itemName);
		int curMissionCount = MenuProperties.nextLevel;
		int diff = LevelStatics.GetLevelStars();

		// CP form of the sale record: a price of 200 at nextLevel 4 with 2 stars gives 200|0|42.
		string saler = ""+shopItem.GetPrice().cpPrice+"|0|"+(curMissionCount*10+diff);

		// Zero dog tags are passed, so only command points can cover this price.
		if (shopItem.CanPlayerAfford(CommandPoints.GetCommandPoints(), 0))
		{
			ShopInventory.BuyItem(itemName);
			CommandPoints.ReduceCommandPoints(shopItem.GetPrice().cpPrice);
			EquipUniform();
			SaveSystem.Save();
			
			if (soundCashier != null)
			{
				AudioSource.PlayClipAtPoint(soundCashier, Vector3.zero, GameSettings.audioEffectVolume);
			}
			Statistics.sendSuc(Statistics.Event_MainID_Buy, shopItem.GetItemNameAsString(),saler );
			ShopInventory.resetRebuy();

			// TalkingSendData
			            if(MM.useTalkingdata()){
			                Dictionary<string,object> dict = new Dictionary<string,object>();

			                dict.Add(TextManager.GetText("STATISTICS_PRICE_CP"),""+shopItem.GetPrice().cpPrice);
			                dict.Add(TextManager.GetText("STATISTICS_NUM"),1);
			                
			                TalkingDataGA.OnEvent(TextManager.GetText("STATISTICS_BUYITEM")+"_"+shopItem.GetItemNameAsString()+"_"
			                    +TextManager.GetText("STATISTICS_MISSION")+curMissionCount
			                    +TextManager.GetText("STATISTICS_DIFFICULT")+diff,dict);
			            }
		}
		else
		{
			ShopInventory.setRebuyItem(shopItem.GetItemName(),this,"BuySelectedCP",saler,false);
		}
	}

	void EquipUniform()
	{
		Uniforms.SetUniform(activeUniform);
		// AnimateOut ends in the popup being destroyed, so a successful purchase closes the popup.
		AnimateOut();
	}

	public void onBuy()
	{
		if(useMedals){
			BuySelectedMedals();
		}else{
			BuySelectedCP();
		}
	}

	private Uniforms.UniformTypes activeUniform;
	void ShowPriceWindow()
	{
		ItemBase.ItemName itemName = Uniforms.UniformTypeToShopItem(activeUniform);
		// Owned uniforms show only the equipped label, with no prices and no buy button.
		if (ShopInventory.IsItemBought(itemName))
		{
			CpPrice.SetActive(false);
			MedalPrice.SetActive(false);
			BuyButton.SetActive(false);
			EquipedText.SetActive(true);
		}
		else
		{
			BuyButton.SetActive(true);
			EquipedText.SetActive(false);
			ShopItem shopItem = ShopInventory.GetItem(itemName);
			cpAmount.Text = Functions.GetSpaceToCPAmount(shopItem.GetPrice().cpPrice.ToString());
			medalAmount.Text = Functions.GetSpaceToCPAmount(shopItem.GetPrice().medalPrice.ToString());

			// The medal price wins when both prices are set, and this choice also decides which
			// currency onBuy spends.
			if(shopItem.GetPrice().medalPrice > 0)
			{
				CpPrice.SetActive(false);
				MedalPrice.SetActive(true);
				useMedals = true;
			}
			else if(shopItem.GetPrice().cpPrice > 0)
			{
				CpPrice.SetActive(true);
				MedalPrice.SetActive(false);
				useMedals = false;
			}
		}
	}

	IEnumerator AnimateIn(float time)
	{
		yield return new WaitForSeconds(time);
		float delay = 0.2f;

		// The description starts 160 units left and tweens back over 0.1 s after a 0.2 s delay,
		// while its scale returns to one at 0.2 s.
		Vector3 newPos = descOrginalPos;
		newPos.x -= 160;
		descTransform.localPosition = newPos;
		iTween.MoveTo(descTransform.gameObject, iTween.Hash("position", descOrginalPos, "easeType", "linear", "time", 0.1f, "isLocal", true, "delay",delay));
		StartCoroutine(ScaleAnimatedObjects(Vector3.one, 0.2f));

		Vector3 newScale = new Vector3(1.2f, 1.2f, 1.2f);
	}

	public void AnimateOut()
	{
		float delay = 0.0f;
		
		Vector3 newPos = descOrginalPos;
		newPos.x -= 160;
		// The completion callback goes to this GameObject, so AnimateOutComplete runs here and
		// then destroys the popup.
		iTween.MoveTo(descTransform.gameObject, iTween.Hash("position", newPos, "easeType", "linear", "time", 0.1f, "isLocal", true, "delay",delay,"oncomplete", "AnimateOutComplete", "oncompletetarget", gameObject));
		// Scale drops to zero at once, so the text disappears while the move-out tween still runs.
		descTransform.localScale = Vector3.zero;
		if(mapLogic!=null){
			mapLogic.SoldierTsAnimetion(false);
		}
	}
	
	void AnimateOutComplete()
	{
		StartCoroutine(DestroyObj(0.05f));
	}

	IEnumerator DestroyObj(float time)
	{
		yield return new WaitForSeconds(time);
		// Looks up the popup by its clone name; if none is found, nothing is destroyed.
		GameObject prefab = GameObject.Find("UniformTsPrefab(Clone)");
		if (prefab != null)
		{
			Destroy(prefab);
		}
	}

	IEnumerator ScaleAnimatedObjects(Vector3 size, float time)
	{
		yield return new WaitForSeconds(time);
		descTransform.localScale = size;
	}

	public void setMapLogic(MapScreenLogic logic)
	{
		// A null argument keeps any earlier map logic. Without map logic, AnimateOut skips
		// notifying the map screen.
		if(logic!=null){
			mapLogic = logic;

		}
	}

}
