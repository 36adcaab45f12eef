using UnityEngine;
using System.Collections.Generic;

public class BuyBonusLevel : MonoBehaviour {

	public GameObject Buy_Button;
	private MapScreenLogic mapLogic;
	// Use this for initialization
	void Start () {
		mapLogic = GameObject.Find("MapScreen/UI").GetComponent<MapScreenLogic>();
		RefreshUI();
	}

	private void RefreshUI()
	{
		if(ShopInventory.IsItemBought( ItemBase.ItemName.UnlockBonusLevel)){
			Buy_Button.SetActive(false);
		}else{
			Buy_Button.SetActive(true);
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public 	void 	BuyBonus() 	{
		if (!ShopInventory.IsItemBought( ItemBase.ItemName.UnlockBonusLevel)) {
			// buy a non consumable item (own it for ever)

			MMSDK.BuySDKEvent 	+= 	BuySdkResultCall;
			IAPagent.StartPurchase(ShopInventory.GetItem( ItemBase.ItemName.UnlockBonusLevel).GetDLClink(),ShopInventory.getPayTips(ItemBase.ItemName.UnlockBonusLevel,true),false);
		} else {
			Debug.LogError("已经解锁赏金");
		}
	}

	void  BuySdkResultCall(PopupResult res, string str) {
		MMSDK.BuySDKEvent  -= BuySdkResultCall;
		if (res == PopupResult.OK)
		{
			Buy_Button.SetActive(false);
#region 统计
			if(MM.useTalkingdata()){
				var dic = new Dictionary<string, object> (){
					{"全部领取","12元"},
					{TextManager.GetText("STATISTICS_NUM"),1}
				};
				TalkingDataGA.OnEvent("经典战役 解锁",dic);
			}
#endregion
		}
	}

	#region 开始游戏
	public void StartGameTank()
	{
		StartGame(33);
	}
	
	public void StartGamePlane()
	{
		StartGame(34);
	}
	
	public void StartGameShip()
	{
		StartGame(35);
	}
	
	
	
	private void StartGame(int level)
	{
		if(ShopInventory.IsItemBought(ItemBase.ItemName.UnlockBonusLevel))
		{
			mapLogic.SetCurrentMission( level,LevelType.BonusMode);
			mapLogic.ForwardButton();
		}else{
			PopupFactory.CreateSDKPopup("是否花费12元购买经典战役?", PopupCall, 2);
		}
	}


	public void PopupCall(PopupResult result)
	{
		if(result == PopupResult.OK)
		{
			MMSDK.BuySDKEvent 	+= 	BuySdkResultCall;
			IAPagent.StartPurchase(ShopInventory.GetItem( ItemBase.ItemName.UnlockBonusLevel).GetDLClink(),ShopInventory.getPayTips(ItemBase.ItemName.UnlockBonusLevel,true),false);
		}
	}
	#endregion


	public void CloseProp()
	{
		Destroy(transform.parent.gameObject);
	}


}
