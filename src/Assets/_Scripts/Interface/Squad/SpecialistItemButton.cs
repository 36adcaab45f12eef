/*
 * List button for one specialist type. Every frame it hides or shows the sibling Lock icon by
 * scaling it to zero or one from that type's isBuy flag, and a click selects the type in
 * SpecialistsLogic.
 */
using UnityEngine;

public class SpecialistItemButton : MonoBehaviour {

    public PlayerPurchasedStuff.ItemType itemId;
    public SpecialistsLogic logic;
	Transform lockIcon;
    SpecialistBuy spBuy;

	void Start () {
        spBuy = transform.root.Find("SpecialistBuy").GetComponent<SpecialistBuy>();
		UpdateIconLocks();
    }

	public void UpdateIconLocks()
	{
		lockIcon = transform.parent.FindChild("Lock");
		if(SpecialData.GetInstance().spDic[itemId].isBuy){
            lockIcon.transform.localScale = Vector3.zero;
        }
        else{
            lockIcon.transform.localScale = Vector3.one;
        }
	}
	
	bool locked = true;	
	void Update () 
	{
		UpdateIconLocks();
		if(locked){
			locked = false;
		}
	}

	public void Click() {
        logic.SelectItem(itemId,true);
	}
}
