/*
 * Prices an item in command points through ShopInventory and, only when the current balance covers
 * that price, deducts it through CommandPoints.
 */
using UnityEngine;

public static class UseCommandPoints {
	
	public static int getPrice(ItemBase.ItemName itemToCheck)
	{
		return ShopInventory.GetItem(itemToCheck).GetPrice().cpPrice;
	}
	
	public static bool enougCP(ItemBase.ItemName itemToCheck){
		return (getPrice(itemToCheck) <= CommandPoints.GetCommandPoints());
	}
	
	public static bool buyItem(ItemBase.ItemName item ,bool isInGamePurchase = true){
		if(enougCP(item)){
			CommandPoints.ReduceCommandPoints(getPrice(item));
			return true;
		}else{
			return false;
		}
	}
}
