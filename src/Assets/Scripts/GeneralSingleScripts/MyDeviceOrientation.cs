/*
 * Loads localized text once, then keeps a spawned click-volume object's scale carrying the effect
 * volume in x and a language flag in z, and ends the Flurry session on pause.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Game/MyDeviceOrientation")]
public class MyDeviceOrientation : MonoBehaviour
{
	public Transform buttonClickVolume;

	private Transform myButtonClickVolume;

	private Vector3 tempLocalScale;

	/// <summary>
	/// 0 when the detected language file is the Chinese one, otherwise 1; written into scale z.
	/// </summary>
	private float isChinese;

	private void Awake()
	{
		if (TextManager.isStarted)
		{
			return;
		}
		TextManager.LoadLanguage(LanguageDetect.getLanguageFileFromAutoDetect());
	}

	private void Start()
	{
		myButtonClickVolume = Object.Instantiate(buttonClickVolume, Vector3.zero, buttonClickVolume.rotation) as Transform;
		if (LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseFile)
		{
			isChinese = 0f;
		}
		else
		{
			isChinese = 1f;
		}
		tempLocalScale = myButtonClickVolume.localScale;
		tempLocalScale.x = GameSettings.audioEffectVolume;
		tempLocalScale.z = isChinese;
		myButtonClickVolume.localScale = tempLocalScale;
	}

	private void Update()
	{
		Pointer.Update();
		// Rewritten every frame so volume changes in GameSettings reach the object within one
		// frame.
		tempLocalScale = myButtonClickVolume.localScale;
		tempLocalScale.x = GameSettings.audioEffectVolume;
		tempLocalScale.z = isChinese;
		myButtonClickVolume.localScale = tempLocalScale;
	}

	private void OnApplicationPause(bool pause)
	{
		FlurryAgent.CallOnEndSession();
	}
}
