/*
 * Forwards a click to DeselectItem on the InGameMenuNew found on the assigned menu, for this
 * button's item.
 */
using UnityEngine;

public class InGameMenuItemMinusButton : MonoBehaviour {
    public ItemBase.ItemName itemName;
    public Transform InGameMenu;
    private InGameMenuNew scriptToCall;

	void Start () 
    {
        scriptToCall = InGameMenu.GetComponent<InGameMenuNew>();
	}
	
	void Update () 
    {
	
	}
	
	public void OnClick()
    {
        scriptToCall.DeselectItem(itemName);
	}
	
}
