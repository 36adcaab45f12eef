/*
 * Forwards a click to the menu logic to purchase the configured item.
 */
using UnityEngine;


public class RealMoneyItemButton : MonoBehaviour
{
	public ItemBase.ItemName itemId;
	public RealMoneyMenuNew logic;

	public void Click()
	{
		logic.StartPurchase(itemId);
	}
}
