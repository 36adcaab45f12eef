/*
 * Hooks this object's UI control so that dragging it with exactly one finger on the screen selects
 * ammoType on the SoldierShoot of the Features-tagged object and starts its meter drawing. The
 * delegate is added in Start and removed in OnDestroy.
 */
using UnityEngine;

public class InGameButtonSpecialDrag : MonoBehaviour {
	SoldierShoot soldierShoot;
	
	
	public Ammunition.AmmunitionType ammoType;
	
	void MyDelegate(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG && Input.touchCount==1) {
			soldierShoot.activeAmmunition = ammoType;
			soldierShoot.StartMeterDrawing();
		}
	}
	
	void Start() {
		IUIObject obj = (IUIObject)GetComponent(typeof(IUIObject));
		
		obj.AddInputDelegate(new EZInputDelegate(MyDelegate));
		
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if(features!=null) {
			soldierShoot = features.GetComponent<SoldierShoot>();
		}
	}

	void OnDestroy() {
		IUIObject obj = (IUIObject)GetComponent(typeof(IUIObject));
		
		obj.RemoveInputDelegate(new EZInputDelegate(MyDelegate));
	}
}
