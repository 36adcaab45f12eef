/*
 * Flashes four GUITexture strips along the screen edges when FlashIndicators is called during a
 * running level. Alpha rises from minAlpha toward maxAlpha for the first fadeInRatio share of
 * timeToShowIndicator, falls back over the rest, and then ResetIndicators restores the counters
 * and alpha. Start clones the prefabs and sizes them to frame the screen. When
 * GameSettings.IsLowiPhoneGeneration is true, Start, Update and FlashIndicators all do nothing.
 */
using UnityEngine;

/// <summary>
/// Flashes the four screen edges when the player gets hit
/// </summary>
[AddComponentMenu("Troopers/Health/HitIndicator")]
public class HitIndicator : MonoBehaviour {
	public Transform[] indicators;
	private float timeToSetOffCounter;
	private float timeToFadeIn;
	private float timeToFadeInCounter;
	private bool showIndicators;
	public float minAlpha;
	private Color tempColor;
	public float timeToShowIndicator = 0.4f;
	private bool fadeIn = true;
	public float fadeInRatio = 0.2f;
	public float maxAlpha = 0.3f;
	
	void Start(){
		if(GameSettings.IsLowiPhoneGeneration()) return;
		
		timeToSetOffCounter = timeToShowIndicator;
		// With the defaults this is 0.2 × 0.4 = 0.08 s of fade-in, leaving 0.32 s for fade-out.
		timeToFadeIn = fadeInRatio * timeToShowIndicator;
		timeToFadeInCounter = timeToFadeIn;
		
		// Each prefab is replaced in place by its clone, so the array needs at least four entries.
		// Later loops use Length.
		for(int i = 0; i < 4; i++){
			indicators[i] = Instantiate(indicators[i], new Vector3(0f, 1f, 0f), indicators[i].rotation) as Transform;
		}
		
		float topHeight = 66f;
		float rightWidth = 66f;
		float bottomHeight = 66f;
		float leftWidth = 66f;
		// The clones sit at viewport (0, 1), the top-left corner, so insets are pixel offsets from
		// there and y is negative downward. Strips are 66 px thick. The 3 px offset pushes each
		// strip past its screen edge, and top and bottom span the gap between the left and right
		// strips.
		float overlap = 3f;
		
		//Top, right, bottom, left
		indicators[0].guiTexture.pixelInset = new Rect(leftWidth - overlap, -topHeight + overlap, Screen.width - rightWidth - leftWidth + 2f * overlap, topHeight);
		indicators[1].guiTexture.pixelInset = new Rect(Screen.width - rightWidth + overlap, -Screen.height, rightWidth, Screen.height);
		indicators[2].guiTexture.pixelInset = new Rect(leftWidth - overlap, -Screen.height - overlap, Screen.width - rightWidth - leftWidth + 2f * overlap, bottomHeight);
		indicators[3].guiTexture.pixelInset = new Rect(-overlap, -Screen.height, leftWidth, Screen.height);
		
		for(int i = 0; i < indicators.Length; i++){
			Color indicatorColor = indicators[i].guiTexture.color;
			indicatorColor.a = minAlpha;
			indicators[i].guiTexture.color = indicatorColor;
		}
	}
	
	void Update(){
		if(GameSettings.IsLowiPhoneGeneration() || PauseGame.IsPaused() || !showIndicators) return;
		
		if(!LevelStatics.isLevelGameOn){
			ResetIndicators();
			return;
		}
		
		// When the show time is used up, the flash ends and every counter and alpha is reset.
		if(timeToSetOffCounter <= 0f){
			ResetIndicators();
			return;
		}
		
		timeToSetOffCounter -= Time.deltaTime;
		// Alpha rises by a full unit per timeToFadeIn, so with minAlpha 0 the 0.3 cap arrives
		// after 0.024 s of the 0.08 s phase.
		if(timeToFadeInCounter <= 0f){
			fadeIn = false;
		}else{
			timeToFadeInCounter -= Time.deltaTime;
		}
		
		for(int i = 0; i < indicators.Length; i++){
			tempColor = indicators[i].guiTexture.color;
			if(fadeIn){
				if(tempColor.a < maxAlpha){
					tempColor.a += Time.deltaTime * (1f / timeToFadeIn);
					if(tempColor.a > maxAlpha){
						tempColor.a = maxAlpha;
					}
					indicators[i].guiTexture.color = tempColor;
				}
			}else if(tempColor.a > minAlpha){
				tempColor.a -= Time.deltaTime * (1f / (timeToShowIndicator - timeToFadeIn));
				if(tempColor.a < minAlpha){
					tempColor.a = minAlpha;
				}
				indicators[i].guiTexture.color = tempColor;
			}
		}
	}
	
	void ResetIndicators(){
		timeToSetOffCounter = timeToShowIndicator;
		timeToFadeInCounter = timeToFadeIn;
		showIndicators = false;
		for(int i = 0; i < indicators.Length; i++){
			tempColor = indicators[i].guiTexture.color;
			tempColor.a = minAlpha;
			indicators[i].guiTexture.color = tempColor;
		}
	}
	
	/// <summary>
	/// Only enables the strips and sets the flags. The countdown is not reset, so a flash during an
	/// ongoing one continues the current timer.
	/// </summary>
	public void FlashIndicators(){
		if(!GameSettings.IsLowiPhoneGeneration() && LevelStatics.isLevelGameOn){
			for(int i = 0; i < indicators.Length; i++){
				indicators[i].guiTexture.enabled = true;
			}
			showIndicators = true;
			fadeIn = true;
		}
	}
}
