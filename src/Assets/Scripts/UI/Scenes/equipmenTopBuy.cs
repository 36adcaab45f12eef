using UnityEngine;
using System.Collections.Generic;

public class EquipmentTopBuy : MonoBehaviour {
	public GameObject Barrelpanel;
	public GameObject Magazinepanel;
	public GameObject Armorpanel;
	public GameObject Bootspanel;
	
	public static Dictionary<PlayerUpgrades.Type, GameObject> allbuyPanel = new Dictionary<PlayerUpgrades.Type, GameObject>();
	public static Dictionary<PlayerUpgrades.Type, string> EquipPrice = new Dictionary<PlayerUpgrades.Type, string>();
	private static PlayerUpgrades.Type CurrentShowEquipmentpanel =PlayerUpgrades.Type.None;
	
	private void Awake() {
		allbuyPanel.Clear();
		allbuyPanel.Add(PlayerUpgrades.Type.Barrel, Barrelpanel);
		allbuyPanel.Add(PlayerUpgrades.Type.Magazine, Magazinepanel);
		allbuyPanel.Add(PlayerUpgrades.Type.Armor, Armorpanel);
		allbuyPanel.Add(PlayerUpgrades.Type.Boots, Bootspanel);
		
		foreach(GameObject obj in allbuyPanel.Values)
		{
			obj.gameObject.SetActive(false);
		}
	}
	public GameObject	Buytext;
	// Use this for initialization
	void Start () {
		
	}
	
	
	public void ShowEquipmentTopbuyItem(PlayerUpgrades.Type PT)
	{
		CurrentShowEquipmentpanel  =PT;
		allbuyPanel[PT].gameObject.SetActive(true);
		Debug.Log(""+(int)PT+EquipPrice[PT]);

		Buytext.GetComponent<SpriteText>().text = EquipPrice[PT];
	}
	
	private void  SetInitPrice()
	{

		foreach(PlayerUpgrades.Type PT in allbuyPanel.Keys)
		{
			PlayerPrefs.SetInt(PT.ToString()+"InitPrice",30);
		}
	}
	
	
	public void Exitbuy()
	{

		CurrentShowEquipmentpanel  =PlayerUpgrades.Type.None;
		if(SquadLogic.GetInstance() != null)
		{
			SquadLogic.GetInstance().GotoGame();
		}
		else{
			Destroy(gameObject);
		}
		
	}
	
	public void Buybutton()
	{
		doBuyAction(true);
	}
	
	public void doBuyAction(bool rebuyResult)
	{
		if(rebuyResult){


			int AlreadyUpgrade =PlayerUpgrades.GetLevel(CurrentShowEquipmentpanel);
			
			if(AlreadyUpgrade <5)
			{	
				
				ShopItem item =ShopInventory.GetItem( PlayerUpgrades.GetItemBase(CurrentShowEquipmentpanel,AlreadyUpgrade));
				int _chapterID = MenuProperties.nextLevel;
				int _star = LevelStatics.GetLevelStars();

				item.SetPrice(0 ,int.Parse(EquipPrice[CurrentShowEquipmentpanel]));
				string statisticsMark = "0|" + item.GetPrice().medalPrice + "|" + (_chapterID*10 + _star);

				if (DogTags.GetDogTags() >= int.Parse(EquipPrice[CurrentShowEquipmentpanel])) {
					Debug.Log("足够支付:"+int.Parse(EquipPrice[CurrentShowEquipmentpanel]));
					DogTags.ReduceDogTags(item.GetPrice().medalPrice);

					PlayerUpgrades.IncreaseLevelTop(CurrentShowEquipmentpanel);
					PlayerUpgrades.UpdateValues();
					SaveSystem.Save();
					
					Statistics.sendSuc( Statistics.Event_MainID_Buy,item.GetItemNameAsString(),statisticsMark);
					ShopInventory.resetRebuy();
					if(SquadLogic.GetInstance() != null)
					{
						SquadLogic.GetInstance().GotoGame();
					}
					else{
						Destroy(gameObject);
					}
				} else {
					Debug.Log("跳转到支付接口");
					ShopInventory.setRebuyItem(item.GetItemName(), this,"doBuyAction",statisticsMark,true,1);
				}
			}else {
				Debug.Log("已经是最高级");
			}
		}
		else{
			if(SquadLogic.GetInstance() != null)
			{
				SquadLogic.GetInstance().GotoGame();
			}
			else{
				Destroy(gameObject);
			}
		}
	}
	
	public static void AnalyPriceString(string price)
	{
		string PriceString = "100#100#80#80#60#60#60";
		if(price == null ||price == string.Empty)
		{
			price = PriceString;
		}
		string[] result = price.Split('#');
		
		if(result.Length == 0)
			return;
		
		EquipPrice.Clear();
		
		for(int i = 0;i< result.Length;i++)
		{
			EquipPrice.Add((PlayerUpgrades.Type)(i+1),result[i]);
		}
	}
	
	public void onPayCancel(){


	}
	


	


}
