/*
 * Draws attention to the HQ button by blinking this object's material alpha. The blink starts 30
 * seconds into qualifying levels, fades in, fades out, pauses 2 seconds and repeats. Once the
 * button has been pressed during a blink, a shared flag makes the object destroy itself on every
 * later Start.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Misc/HQReminder")]
public class HQReminder : MonoBehaviour {
	
	private Transform myTransform;
	
	private bool isStarted;
	private bool isAnimating;
	private bool animationFlag;
	private float alphaValue = 0f;
	private Color newColor;
	
	/// <summary>
	/// Alpha changes by 1.2 per second, so one fade in or out from 0 to 1 takes about 0.83 seconds.
	/// </summary>
	private float animationSpeed = 1.2f;
	private float delayTime = 2f;
	private float maxAlphaValue = 1f;

	void Awake() {
		myTransform = transform;
	}

	void Start () {
		if (!MenuProperties.isHQButtonPressedAfterBlink){
			if (IsHQReminderLevel()){
				StartCoroutine(WaitToStart(30));
			}
		}
		else{
			DestroyGameObject();
		}
	}
	
	void Update() {
		if (isStarted && isAnimating) {
			if (!animationFlag) {
				newColor = renderer.material.color;
				alphaValue += Time.deltaTime * animationSpeed;
				newColor.a = alphaValue;
				if (alphaValue >= maxAlphaValue) {
					newColor.a = maxAlphaValue;
					animationFlag = true;
				}
				renderer.material.color = newColor;
			}
			else {
				newColor = renderer.material.color;
				alphaValue -= Time.deltaTime * animationSpeed;
				newColor.a = alphaValue;
				if (alphaValue <= 0f) {
					newColor.a = 0f;
					animationFlag = false;
					// WaitDelay clears isAnimating right away, so Update does not start it again
					// while the pause runs.
					StartCoroutine(WaitDelay());
				}
				renderer.material.color = newColor;
			}
		}
	}
	
	IEnumerator WaitToStart(float seconds){
		yield return new WaitForSeconds(seconds);
		isStarted = true;
		isAnimating = true;
		renderer.enabled = true;
	}
	
	IEnumerator WaitDelay() {
		isAnimating = false;
		alphaValue = 0f;
		yield return new WaitForSeconds(delayTime);
		isAnimating = true;
	}
	
	public void CheckAndDestroyHightlight(){
		// A press before the blink starts is ignored and does not set the flag.
		if (isStarted && IsHQReminderLevel()){
			MenuProperties.isHQButtonPressedAfterBlink = true;
			DestroyGameObject();
		}
	}
	
	private bool IsHQReminderLevel() {
		GameObject settingsObject = GameObject.FindGameObjectWithTag("Settings");
		if (settingsObject != null) {
			LevelSettings levelSettings = settingsObject.GetComponent<LevelSettings>();
			if (levelSettings != null) {
				// Levels 1, 2, 4 and 12 never show the reminder. It also stays off when no
				// Settings object or LevelSettings component is found.
				switch (levelSettings.levelNumber) {
					case 1: {
						return false;
					}
					case 2: {
						return false;
					}
					case 4: {
						return false;
					}
					case 12: {
						return false;
					}
				}
				return true;
			}
		}
		return false;
	}
	
	private void DestroyGameObject() {
		Destroy(transform.gameObject);
	}
	
	void OnDestroy() {
		if (myTransform != null && myTransform.renderer != null && myTransform.renderer.material != null) {
			// Reading renderer.material creates a per-object material instance, which is destroyed
			// here along with the object.
			Destroy(myTransform.renderer.material);
		}
	}
}
