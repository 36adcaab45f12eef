/*
 * Relays a click to logic, selecting itemId with the flag true.
 */
using UnityEngine;


public class UpgradeItemButton : MonoBehaviour
{
    public PlayerUpgrades.Type itemId;
    
    public UpgradeLogic logic = null;

    public void Click()
    {
           logic.SelectItem(itemId, true);
    }
    
};
