/*
 * Draws a screen-space bar from three GUITexture prefabs (front, back, border) cloned at setup,
 * moves the clones to the owner's screen position each frame, and fades them in and out. Setup in
 * MyStart waits a random 0.8–1.2 s, but Update and every public method run it earlier, and it
 * keeps retrying until the parent has a Health component. ShowHealthBar starts a fade-in and
 * refills a visible timer; Update counts that timer down, then fades out and disables the
 * textures. UpdateHealthBar changes only the front width, while the back keeps the full width.
 * While the level is not running, the bars are hidden once.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Screen space health bar which follows its parent and fades in and out when shown
/// </summary>
[AddComponentMenu("Troopers/Health/HealthBar")]
public class HealthBar : MonoBehaviour {
	/// <summary>
	/// Cached in Awake so that MyStart and Update read the parent and position without going
	/// through the transform property each time.
	/// </summary>
	private Transform myTransform;
	/// <summary>
	/// Set once the clones exist. MyStart resets it to false when the parent has no Health, so the
	/// next Update tries again.
	/// </summary>
	private bool isStarted;
	/// <summary>
	/// Prefabs that MyStart clones. Only the clones in the my* fields are sized, moved and faded,
	/// and OnDestroy destroys only those clones.
	/// </summary>
	public Transform healthBarBack;
	public Transform healthBarFront;
	public Transform healthBarBorder;
	public Transform myHealthBarBack;
	public Transform myHealthBarFront;
	public Transform myHealthBarBorder;
	/// <summary>
	/// Full front width in pixels, set in MyStart. UpdateHealthBar multiplies it by the health
	/// fraction.
	/// </summary>
	private float healthBarOriginalWidth;
	public bool isHealthBarAlwaysVisible;
	private bool isHealthBarVisible;
	/// <summary>
	/// Seconds left before fade-out begins. ShowHealthBar refills it to healthBarVisibleTime.
	/// </summary>
	private float healthBarVisibleTimeCounter;
	private float healthBarFadeInTimeCounter;
	private float healthBarFadeOutTimeCounter;
	private bool fadeInHealthBar;
	private bool fadeOutHealthBar;
	/// <summary>
	/// Scratch colour shared by SetAlpha, FadeInAlpha and FadeOutAlpha.
	/// </summary>
	private Color color;
	private bool isDead;
	/// <summary>
	/// Makes the hide branch in Update run once each time the level stops. Every frame of a running
	/// level clears it.
	/// </summary>
	private bool isValuesSet;
	/// <summary>
	/// Fractions of screen width and height used for the bar size. MyStart overwrites widthFactor
	/// from the owner's hit points.
	/// </summary>
	public float widthFactor = 0.035f;
	public float heightFactor = 0.005f;
	private float borderSize = 1f;
	private float healthBarVisibleTime = 4f;
	private float healthBarFadeInTime = 0.4f;
	public float healthBarFadeOutTime = 1.5f;
	private float maxBackAlpha = 0.32f;
	private float maxFrontAlpha = 0.4f;
	private float maxBorderAlpha = 0.4f;
	
	void Awake(){
		myTransform = transform;
	}
	
	void Start(){
		// The isStarted guard in MyStart stops this delayed call from repeating setup that Update
		// or a public method already did.
		StartCoroutine(WaitToStart(Random.Range(0.8f, 1.2f)));
	}
	
	IEnumerator WaitToStart(float seconds){
		yield return new WaitForSeconds(seconds);
		MyStart();
	}
	
	void MyStart(){
		if(isStarted) return;
		isStarted = true;
		
		CharacterBase character = myTransform.parent.GetComponent<CharacterBase>();
		RepairBox repairBox = myTransform.parent.GetComponent<RepairBox>();
		TargetBoard targetBoard = myTransform.parent.GetComponent<TargetBoard>();
		Health health = myTransform.parent.GetComponent<Health>();
		
		// With no Health, nothing is cloned and isStarted drops back to false, so Update calls
		// MyStart again every frame.
		if(health == null){
			isStarted = false;
			return;
		}
		
		//Bar width grows with the hit points of the owner
		if(character != null || repairBox != null || targetBoard != null){
			// Width is 0.015 + 0.001 × max(hp − 15, 0) × 0.35. For hp 115 that is 0.015 + 0.035 =
			// 0.05 of the screen width. Owners with 1,000,000 hp or more get a fixed 0.03.
			if(health.GetOriginalHitPoints() < 1000000f){
				widthFactor = 0.015f;
				widthFactor += 0.001f * (health.GetOriginalHitPoints() - 15f > 0f ? (health.GetOriginalHitPoints() - 15f) * 0.35f : 0f);
			}else{
				widthFactor = 0.03f;
			}
		}else{
			// Other owners use 0.05 + 0.001 × max(hp − 200, 0) × 0.075. For hp 600 that is 0.05 +
			// 0.03 = 0.08.
			widthFactor = 0.05f;
			widthFactor += 0.001f * (health.GetOriginalHitPoints() - 200f > 0f ? (health.GetOriginalHitPoints() - 200f) * 0.075f : 0f);
		}
		
		myHealthBarFront = Instantiate(healthBarFront, healthBarFront.position, healthBarFront.rotation) as Transform;
		myHealthBarBack = Instantiate(healthBarBack, healthBarBack.position, healthBarBack.rotation) as Transform;
		myHealthBarBorder = Instantiate(healthBarBorder, healthBarBorder.position, healthBarBorder.rotation) as Transform;
		
		// Front and back share one rect centred on the anchor. On a 1024×768 screen with factors
		// 0.05 and 0.005 it is 51.2×3.84 px at x −25.6, y −1.92.
		Rect inset = myHealthBarFront.guiTexture.pixelInset;
		inset.width = Screen.width * widthFactor;
		inset.height = Screen.height * heightFactor;
		inset.x = inset.width * -0.5f;
		inset.y = inset.height * -0.5f;
		healthBarOriginalWidth = inset.width;
		myHealthBarFront.guiTexture.pixelInset = inset;
		myHealthBarBack.guiTexture.pixelInset = inset;
		
		// Growing the border by borderSize on every side and shifting it by the same amount keeps
		// it centred, framing the bars by one pixel.
		inset.width += 2f * borderSize;
		inset.height += 2f * borderSize;
		inset.x -= borderSize;
		inset.y -= borderSize;
		myHealthBarBorder.guiTexture.pixelInset = inset;
		
		if(isHealthBarAlwaysVisible){
			SetBarsEnabled(true);
		}
		
		// The three separate z values fix the draw order of the layers. Update reapplies the same
		// values every frame.
		Vector3 pos = myHealthBarFront.position;
		pos.z = GameSettings.zValueForHealthBar + 5f;
		myHealthBarFront.position = pos;
		pos = myHealthBarBack.position;
		pos.z = GameSettings.zValueForHealthBar + 2.5f;
		myHealthBarBack.position = pos;
		pos = myHealthBarBorder.position;
		pos.z = GameSettings.zValueForHealthBar;
		myHealthBarBorder.position = pos;
		
		// Starting at zero alpha means the first ShowHealthBar fades in from invisible.
		SetAlpha(myHealthBarFront, 0f);
		SetAlpha(myHealthBarBack, 0f);
		SetAlpha(myHealthBarBorder, 0f);
		
		healthBarFadeInTimeCounter = healthBarFadeInTime;
		healthBarFadeOutTimeCounter = healthBarFadeOutTime;
	}
	
	void Update(){
		if(!isStarted){
			MyStart();
		}
		if(!isStarted) return;
		
		if(LevelStatics.myMainCamera != null && LevelStatics.isLevelGameOn){
			isValuesSet = false;
			// Always-visible bars jump straight to full alpha, without fading, the first time the
			// level runs.
			if(isHealthBarAlwaysVisible && !isHealthBarVisible){
				SetBarsEnabled(true);
				SetAlpha(myHealthBarFront, maxFrontAlpha);
				SetAlpha(myHealthBarBack, maxBackAlpha);
				SetAlpha(myHealthBarBorder, maxBorderAlpha);
				isHealthBarVisible = true;
			}
			if(!isHealthBarVisible) return;
			
			//Follow the owner on the screen
			Vector3 screenPos = LevelStatics.myMainCamera.WorldToScreenPoint(myTransform.position);
			screenPos.x = screenPos.x / Screen.width;
			screenPos.y = screenPos.y / Screen.height;
			screenPos.z = GameSettings.zValueForHealthBar + 5f;
			myHealthBarFront.position = screenPos;
			screenPos.z = GameSettings.zValueForHealthBar + 2.5f;
			myHealthBarBack.position = screenPos;
			screenPos.z = GameSettings.zValueForHealthBar;
			myHealthBarBorder.position = screenPos;
			
			if(isHealthBarAlwaysVisible) return;
			
			// The visible timer runs only while no fade-out is active. When it reaches zero, any
			// fade-in is cancelled and fade-out starts.
			if(isHealthBarVisible && !fadeOutHealthBar){
				healthBarVisibleTimeCounter -= Time.deltaTime;
				if(healthBarVisibleTimeCounter <= 0f){
					healthBarFadeInTimeCounter = healthBarFadeInTime;
					fadeInHealthBar = false;
					healthBarFadeOutTimeCounter = healthBarFadeOutTime;
					fadeOutHealthBar = true;
				}
			}
			
			// Each frame adds deltaTime / fadeInTime to alpha, capped per layer. At 60 fps and 0.4
			// s this is about 0.042 a frame, so alpha reaches 0.4 in about ten frames. When the
			// counter ends, all layers snap to their maximum.
			if(fadeInHealthBar){
				if(healthBarFadeInTimeCounter <= 0f){
					healthBarFadeInTimeCounter = healthBarFadeInTime;
					fadeInHealthBar = false;
					SetAlpha(myHealthBarFront, maxFrontAlpha);
					SetAlpha(myHealthBarBack, maxBackAlpha);
					SetAlpha(myHealthBarBorder, maxBorderAlpha);
				}else{
					healthBarFadeInTimeCounter -= Time.deltaTime;
					float step = Time.deltaTime * (1f / healthBarFadeInTime);
					FadeInAlpha(myHealthBarFront, step, maxFrontAlpha);
					FadeInAlpha(myHealthBarBack, step, maxBackAlpha);
					FadeInAlpha(myHealthBarBorder, step, maxBorderAlpha);
				}
			}else if(fadeOutHealthBar){
				// At the end of fade-out the textures are disabled and visibility is cleared, so
				// Update returns early until ShowHealthBar is called again.
				if(healthBarFadeOutTimeCounter <= 0f){
					healthBarFadeOutTimeCounter = healthBarFadeOutTime;
					fadeOutHealthBar = false;
					SetBarsEnabled(false);
					isHealthBarVisible = false;
				}else{
					healthBarFadeOutTimeCounter -= Time.deltaTime;
					// The step covers an alpha of 1 per fade-out time. Layers at 0.4 therefore
					// reach zero after 0.6 s of the 1.5 s, then stay enabled but invisible until
					// the counter runs out.
					float step = Time.deltaTime * (1f / healthBarFadeOutTime);
					FadeOutAlpha(myHealthBarFront, step);
					FadeOutAlpha(myHealthBarBack, step);
					FadeOutAlpha(myHealthBarBorder, step);
				}
			}
		}else if(!isValuesSet){
			//Level is not running: hide everything once
			isValuesSet = true;
			SetAlpha(myHealthBarFront, 0f);
			SetAlpha(myHealthBarBack, 0f);
			SetAlpha(myHealthBarBorder, 0f);
			healthBarFadeOutTimeCounter = healthBarFadeOutTime;
			fadeOutHealthBar = false;
			SetBarsEnabled(false);
			isHealthBarVisible = false;
		}
	}
	
	/// <summary>
	/// Clamps the value to 0..1. Since x stays at minus half of the full width, the bar shrinks
	/// toward its left end. For example, 0.5 of 51.2 px leaves 25.6 px.
	/// </summary>
	public void UpdateHealthBar(float hpPercentage){
		if(!isStarted){
			MyStart();
		}
		if(hpPercentage < 0f){
			hpPercentage = 0f;
		}else if(hpPercentage > 1f){
			hpPercentage = 1f;
		}
		Rect inset = myHealthBarFront.guiTexture.pixelInset;
		inset.width = healthBarOriginalWidth * hpPercentage;
		myHealthBarFront.guiTexture.pixelInset = inset;
	}
	
	public void ShowHealthBar(){
		if(!isStarted){
			MyStart();
		}
		SetBarsEnabled(true);
		fadeInHealthBar = true;
		fadeOutHealthBar = false;
		healthBarFadeInTimeCounter = healthBarFadeInTime;
		// Same as assigning healthBarVisibleTime, so each call restarts the full visible period.
		healthBarVisibleTimeCounter += healthBarVisibleTime - healthBarVisibleTimeCounter;
		isHealthBarVisible = true;
	}
	
	public void HideHealthBarImmediately(){
		if(!isStarted){
			MyStart();
		}
		SetBarsEnabled(false);
	}
	
	/// <summary>
	/// The bar stays up for 1 s instead of 4 before fading. isDead turns later calls into no-ops.
	/// </summary>
	public void DeathHealthBar(){
		if(!isDead){
			healthBarVisibleTime = 1f;
			ShowHealthBar();
			isDead = true;
		}
	}
	
	/// <summary>
	/// A bar that is fading out still counts as active until both front and back alpha reach zero.
	/// </summary>
	public bool IsHealthBarActive(){
		return isStarted && myHealthBarBack.guiTexture.color.a > 0f && myHealthBarFront.guiTexture.color.a > 0f;
	}
	
	/// <summary>
	/// The clones were instantiated without a parent, so they are destroyed explicitly here.
	/// </summary>
	void OnDestroy(){
		if(myHealthBarBack != null){
			Destroy(myHealthBarBack.gameObject);
		}
		if(myHealthBarFront != null){
			Destroy(myHealthBarFront.gameObject);
		}
		if(myHealthBarBorder != null){
			Destroy(myHealthBarBorder.gameObject);
		}
	}
	
	void SetBarsEnabled(bool barsEnabled){
		myHealthBarFront.guiTexture.enabled = barsEnabled;
		myHealthBarBack.guiTexture.enabled = barsEnabled;
		myHealthBarBorder.guiTexture.enabled = barsEnabled;
	}
	
	void SetAlpha(Transform bar, float alpha){
		color = bar.guiTexture.color;
		color.a = alpha;
		bar.guiTexture.color = color;
	}
	
	void FadeInAlpha(Transform bar, float step, float maxAlpha){
		color = bar.guiTexture.color;
		if(color.a < maxAlpha){
			color.a += step;
			if(color.a > maxAlpha){
				color.a = maxAlpha;
			}
			bar.guiTexture.color = color;
		}
	}
	
	void FadeOutAlpha(Transform bar, float step){
		color = bar.guiTexture.color;
		if(color.a > 0f){
			color.a -= step;
			if(color.a < 0f){
				color.a = 0f;
			}
			bar.guiTexture.color = color;
		}
	}
}
