/*
 * Animates a menu button from its control state, polled every frame: pressing it scales it up
 * slightly and shows a blue glow, and releasing it shrinks it back and removes the glow. Start
 * records the resting scale and sizes the glow from the button's dimensions. Update compares the
 * current state with the previous frame's and reacts only to changes. Inside a list container the
 * button reuses its own child "glow", shown and hidden by scale, instead of loading a new one.
 * DoNotDestroyBlueGlow pins the glow so later releases leave it visible.
 */
using UnityEngine;

public class ButtonAnimations : MonoBehaviour {
	/// <summary>
	/// When false, a press scales by 1 instead of 1.075, and the glow is sized with the larger
	/// divisor 2.7, so it comes out smaller.
	/// </summary>
	public bool changeable = true;
	
	private Transform myTransform;
	UIActionBtn button;
	UIListItem lbutton;
	UIButton.CONTROL_STATE lastState;
	Vector3 localScale;

	Vector3 glowScale;
	GameObject instantiatedBlueGlow;
	Transform myBlueGlow;
	bool doNotDestroyBlueGlow = false;
	
	void Start () {
		myTransform = transform;
		localScale = myTransform.localScale;
		
		button = myTransform.GetComponent<UIActionBtn>();
		if(button==null) {
			lbutton = myTransform.GetComponent<UIListItem>();
			if(!changeable) {
				glowScale = new Vector3(lbutton.width,lbutton.height,1)/2.7f;
			} else {
				// For example, a 230 by 115 item gives a glow scale of about (100, 50, 0.43).
				glowScale = new Vector3(lbutton.width,lbutton.height,1)/2.3f;
			}
		} else {
			lastState = button.controlState;
			if(!changeable) {
				glowScale = new Vector3(button.width,button.height,1)/2.7f;
			} else {
				glowScale = new Vector3(button.width,button.height,1)/2.3f;
			}
		}
		if(myTransform.parent.GetComponent<UIListItemContainer>()!=null) {
			myBlueGlow = myTransform.FindChild("glow");
			// The list glow starts hidden at zero scale.
			myBlueGlow.localScale = Vector3.zero;
		}
	}
	
	void Update () {
		// detect state changes
		UIButton.CONTROL_STATE currentState;
		if(button) {
			currentState = button.controlState;
		} else {
			currentState = lbutton.controlState;
		}
		if(lastState!=currentState) { // state changed
			if(myTransform.parent.GetComponent<UIListItemContainer>()!=null && doNotDestroyBlueGlow==false) {
				myBlueGlow.localScale = Vector3.zero;
			}
			
			// Returning here skips the update of lastState at the end, so the same change is seen
			// again each frame until the scale is no longer zero.
			if(myTransform.localScale==Vector3.zero) { // skip animations because we animate the container instead
				return;
			} else {
				if(	currentState==UIButton.CONTROL_STATE.NORMAL &&  	// shrink to original scale
						(	lastState == UIButton.CONTROL_STATE.OVER ||
							lastState == UIButton.CONTROL_STATE.ACTIVE	)) {
					float scaleFactor = 1f;
						// Existing scale tweens are removed first so they do not run alongside the
						// new one.
						iTween[] tweens = GetComponents<iTween>();
						foreach(iTween t in tweens) {
							if(t.type.Contains("scale")) {
								Destroy(t);
							}
						}
						iTween.ScaleTo(gameObject,iTween.Hash("scale",localScale*scaleFactor,"time",.05f,"easeType","easeInCirc","ignoretimescale",true));
					
				}
				
				
				if(currentState==UIButton.CONTROL_STATE.ACTIVE) {
					if(instantiatedBlueGlow==null) {
						InstatiateGlow();
					}
					
					// scale to higher scale
					float scaleFactor = 1.075f;
					if(!changeable) {
						scaleFactor = 1f;
					}
					iTween.ScaleTo(gameObject,iTween.Hash("scale",localScale*scaleFactor,"time",.05f,"easeType","easeInCirc","ignoretimescale",true));
					
				} else if(lastState==UIButton.CONTROL_STATE.ACTIVE) {
					// A pinned glow survives the release; otherwise the glow is removed, scale
					// tweens are cleared and the scale is set back at once.
					if(!doNotDestroyBlueGlow) {
						Destroy(instantiatedBlueGlow);
						iTween[] tweens = GetComponents<iTween>();
						foreach(iTween t in tweens) {
							if(t.type.Contains("scale")) {
								Destroy(t);
							}
						}
						myTransform.localScale = localScale;
						if(myTransform.parent.GetComponent<UIListItemContainer>()!=null) {
							myBlueGlow.localScale = Vector3.zero;
						}
					} else {
						if(myBlueGlow!=null) {
							myBlueGlow.localScale = Vector3.one;
						}
					}
					
				}
			}
		}
		
		lastState = currentState;
	}
	
	void InstatiateGlow() {
		// only if parent not in list
		if(myTransform.parent.GetComponent<UIListItemContainer>()==null) {
			instantiatedBlueGlow = Instantiate(Resources.Load("Menu/BlueGlow", typeof(GameObject))) as GameObject;
			instantiatedBlueGlow.transform.parent = myTransform;
			instantiatedBlueGlow.transform.localPosition = new Vector3(0,0,.5f);
			instantiatedBlueGlow.transform.localScale = glowScale;
		} else {
			myBlueGlow.localScale = Vector3.one;
		}
	}

	public void DoNotDestroyBlueGlow() {
		doNotDestroyBlueGlow = true;
		InstatiateGlow();
	}
}
