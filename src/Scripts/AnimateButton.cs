/*
 * Pulses a button's scale and fades a highlight sprite in a repeating out/in cycle while playing.
 * It also registers screen-space cancel zones for the map, HQ and zombie-pause buttons. Buy
 * buttons start and stop the cycle themselves in Update, based on their UIActionBtn state. Other
 * callers use StartAnimation and StopAnimation. Two coroutines call each other to alternate the
 * out and in phases. Update reads the shared isPlay, animationFlag and timer fields to fade the
 * highlight alpha.
 */
using UnityEngine;
using System.Collections;

public class AnimateButton : MonoBehaviour {
	
	private Transform myTransform;
	public  GameObject button;
	private AnimateScale animateScale;
	private Vector3 originalScale;
	public bool isBuyButton = false;
		
	/// <summary>
	/// Buy buttons pulse around originalScale × 0.7. Their out phase targets 0.7 × 1.2 = 0.84 of
	/// the original, then returns to 1.0.
	/// </summary>
	private float downScaleFactor = 0.7f;
	private Vector3 downScale;
	
	
	private UIActionBtn uiActionBtn;
	
	//animation vars
	private bool isPlay = false;
	public	Transform highlightTransform;
    public float animationOutDuration = 1.0f;
    public float animationInDuration = 0.8f;

    private bool animationFlag = true;
    private float animationHighlightTimer = 0;

	void Awake()
    {		
		myTransform = transform;
		if(button == null) {
			button = transform.gameObject;  
		}
		
		//if in the menu, destroy the highlight object
		if(Application.loadedLevelName != "boot_camp"
			&& highlightTransform != null) 
		{
			GameObject.Destroy(highlightTransform.gameObject);
		}
    }
	

    /// <summary>
    /// Measures the button's on-screen width and height from its TopLeft and BottomRight corners.
    /// The rect's origin is left at 0,0, which places it at the bottom-left of the screen.
    /// </summary>
    Rect CalculateDeadZone() {
        UIActionBtn button = base.GetComponent<UIActionBtn>() as UIActionBtn;
        Vector3 topLeft = button.TopLeft;
        Vector3 topLeftS = button.renderCamera.WorldToScreenPoint(base.transform.TransformPoint(topLeft));
        Vector2 topLeftV2 = new Vector2(topLeftS.x, topLeftS.y);

        Vector3 bottomRight = button.BottomRight;
        Vector3 bottomRightS = button.renderCamera.WorldToScreenPoint(base.transform.TransformPoint(bottomRight));
        Vector2 bottomRightV2 = new Vector2(bottomRightS.x, bottomRightS.y);

        Rect rect = new Rect(0, 0, Mathf.Abs(bottomRightV2.x - topLeftV2.x), Mathf.Abs(bottomRightV2.y - topLeftV2.y));

        return rect;
    }

    /// <summary>
    /// Same size, but pinned to the right edge. On a 1024-pixel-wide screen, a 200-pixel-wide
    /// button gives x = 824.
    /// </summary>
    Rect CalculateHqDeadZone() {
        Rect rect = CalculateDeadZone();
        rect.x = Screen.width - rect.width;
        return rect;
    }

	void Start ()
    {
        originalScale = transform.localScale;
		if(isBuyButton){
			downScale = originalScale * downScaleFactor;
		}
		
		if(isBuyButton) 
			uiActionBtn = transform.GetComponent<UIActionBtn>();
		
		//cancel the action
		if(button != null) 
		{			
            // The button is chosen by name. Map and HQ zones are set only outside zombie missions.
            // The zombie pause button reuses the HQ cancel zone and is set only in zombie
            // missions.
            if(button.name.Contains("MapButton")) 
            { 
                if(!MenuProperties.nextMissionIsZombie)
                {
                    GameSettings.SetMapButtonCancelZone(CalculateDeadZone());
                }
            }
            else if(button.name.Contains("HqButton")) 
            {
                if(!MenuProperties.nextMissionIsZombie)
                {
                    GameSettings.SetHQButtonCancelZone(CalculateHqDeadZone());
                }
            }
            else if(button.name.Contains("ZombiePauseButton"))
            { 
                if(MenuProperties.nextMissionIsZombie)
                {
                    GameSettings.SetHQButtonCancelZone(CalculateHqDeadZone());
                }
            }
	    }
	}
		
	
	void Update ()
    {
		// Buy buttons animate while NORMAL and stop when DISABLED. Any other control state leaves
		// the current animation unchanged.
		if(isBuyButton) 
		{
			if(uiActionBtn.controlState == UIButton.CONTROL_STATE.NORMAL) 
			{
				StartAnimation();
			} 
			else if(uiActionBtn.controlState == UIButton.CONTROL_STATE.DISABLED) 
			{
                StopAnimation();
            }
        }
		
		//animation
		if(highlightTransform != null && isPlay) 
		{						
			// A grenade button's highlight is visible only while the player owns a grenade.
			if(myTransform.name.Contains("Grenade"))
			{
				//toggle the visibility of the highlight
				if(!PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Grenade))
				{
					highlightTransform.renderer.enabled = false;
				}
				else
				{
					highlightTransform.renderer.enabled = true;
				}
			}
			
			if(animationFlag){										
				Color color = highlightTransform.renderer.material.color;
					
				animationHighlightTimer += Time.deltaTime;				
				if(animationHighlightTimer < animationOutDuration){
					// Alpha reaches 1 at 40% of the out duration and keeps rising until the timer
					// passes that duration. With a duration of 1.0, alpha is 0.5 at 0.2 s and 1 at
					// 0.4 s.
					color.a = animationHighlightTimer / (animationOutDuration * 0.4f);
                }
					
				highlightTransform.renderer.material.SetColor("_Color", color);	
			} else {													
				Color color = highlightTransform.renderer.material.color;
					
				animationHighlightTimer += Time.deltaTime;
				if(animationHighlightTimer < animationInDuration){
					// Mirrors the fade-out: alpha drops from 1 to 0 by 40% of the in duration,
					// then goes negative until the timer passes the duration.
					color.a = 1f - (animationHighlightTimer / (animationInDuration * 0.4f));
                }
					
				highlightTransform.renderer.material.SetColor("_Color", color);	
			}
		}
	}
	
	//animation	
	public void StartAnimation(){
		if(!isPlay){
			isPlay = true;
			animationFlag = true;
			animationHighlightTimer = 0.0f;
			
			// A delay of 0 makes the first out phase begin at once. WaitToAnimateOut and
			// WaitToAnimateIn then keep scheduling each other until StopAllCoroutines ends the
			// loop.
			StartCoroutine(WaitToAnimateOut(0.0f));							
		}
	}
	
	IEnumerator WaitToAnimateOut(float seconds) {
		
		yield return new WaitForSeconds(seconds);
	
		if(isPlay) {
			animationFlag = true;
			animationHighlightTimer = 0.0f;
			// Each phase resets the highlight timer and flag, so Update's fade restarts in step
			// with the scale tween.
			animateScale = AnimateScale.Do(
                button,                 
                EZAnimation.ANIM_MODE.To,
                isBuyButton ? downScale * 1.2f : originalScale * 1.2f,           
                new EZAnimation.Interpolator(EZAnimation.elasticOut), 
                animationOutDuration, 
                0.0f
            );
		}
		
		// Scheduled whether or not isPlay is still set, so the loop keeps running until
		// StopAnimation stops the coroutines.
		StartCoroutine(WaitToAnimateIn(animationOutDuration));						
	}
	
	IEnumerator WaitToAnimateIn(float seconds) {
		yield return new WaitForSeconds(seconds);
		
		if(isPlay) {
            animationFlag = false;
            animationHighlightTimer = 0.0f;
            animateScale = AnimateScale.Do(
                button,
                EZAnimation.ANIM_MODE.To,
                originalScale,
                new EZAnimation.Interpolator(EZAnimation.elasticOut), 
                animationInDuration, 
                0.0f
            );
        }
		
		StartCoroutine(WaitToAnimateOut(animationInDuration));
	}
	
	public void StopAnimation(){
		if(isPlay){
			isPlay = false;
			// Breaks the coroutine loop before the visual reset. The highlight is then made fully
			// transparent and the button is tweened back to originalScale over 1 second.
			StopAllCoroutines();
			
			if(highlightTransform != null){
				Color color = highlightTransform.renderer.material.color;
				color.a = 0.0f;
				highlightTransform.renderer.material.SetColor("_Color", color);
            }
			
			if(animateScale != null){
				animateScale.Stop();
				AnimateScale.Do(
			        button,                 
			        EZAnimation.ANIM_MODE.To,
			        originalScale,           
			        new EZAnimation.Interpolator(EZAnimation.elasticOut), 
			        1.0f, 
			        0.0f
			    );
			}
		}
	}
	
    public bool IsAnimating() {
        return isPlay;
    }
}
