/*
 * Shows the splash animation and then moves to the main menu. After 0.5 s a touch or key press
 * skips with a short audio fade, and the end of the animation skips at once. Start also
 * initialises analytics and makes sure an MMSDK object exists before requesting the start item
 * count.
 */
using UnityEngine;
using System.Collections;


public class JalvovikSplashLogic : MonoBehaviour {

	public GameObject animatedGO;
	public GameObject dotAnimatedGameObject;
	public AudioSource audioEffect;
	
	private bool skipActivated;
	private float delay = 0.1f;



	void Awake () {
		 
	}
	
	void Start () {
		
        
        if (MM.useTalkingdata())
        {
            // When CreakPro.IsCreakVer() is true, the app id is sent with "Creak" appended.
            if (CreakPro.IsCreakVer())
            {
                TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", MM.getAppid() + "Creak");
                Debug.Log("XXXXXXX U3D 判断程序破解先");
            }
            else
            {
                TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", MM.getAppid());
                Debug.Log("XXXXXXX U3D 判断程序整包版本");
            }
            Debug.Log("TalkingDataGA");
            TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        }
		GameObject sdkManager = GameObject.Find ("MMSDK");
		// Uses the same find-or-create pattern as IAPagent, so an existing MMSDK object is reused.
		if (!sdkManager)
		{
			sdkManager = new GameObject ("MMSDK");
			sdkManager.AddComponent<MMSDK>();
		}
		
		MM.sendMessage(MM.MSG_ID_GetStartItemNum,"");
	}

	void Update ()
	{
		// Input is ignored for the first 0.5 s after the scene loads.
		if (Time.timeSinceLevelLoad > 0.5f)
		{
			if (Input.touchCount > 0 || Input.anyKey)
			{ 
				SkipToNext(delay);
			}
		}
		
		if (!animatedGO.animation.isPlaying) 
		{
			SkipToNext(0);
		}
	}
	
	void SkipToNext (float delay) {
		// This guard makes the stopping, fading and loading happen once, even though Update keeps
		// calling this method every frame after a skip.
		if (skipActivated) return;
		skipActivated = true;
		
		if (animatedGO.animation != null) 
		{
			animatedGO.animation.Stop();
			if (animatedGO.transform.parent != null && animatedGO.transform.parent.animation != null)
				animatedGO.transform.parent.animation.Stop();
		}
		
		if (dotAnimatedGameObject != null && dotAnimatedGameObject.animation != null) 
		{
			dotAnimatedGameObject.animation.Stop();
			for (int i = 0; i < dotAnimatedGameObject.transform.GetChildCount(); i ++)
			{
				if (dotAnimatedGameObject.transform.GetChild(i).animation != null)
					dotAnimatedGameObject.transform.GetChild(i).animation.Stop();
				if (dotAnimatedGameObject.transform.GetChild(i).transform.particleSystem != null)
					dotAnimatedGameObject.transform.GetChild(i).transform.particleSystem.Stop();
			}
		}
		
		// The delay parameter shadows the field. Only a positive delay fades the audio before
		// loading.
		if (delay > 0) {
			InvokeRepeating("FadeAudio", 0, Time.fixedDeltaTime);
			StartCoroutine(WaitToSkip(delay));
		}
		else
		{
			Skip();
		}
	}
	IEnumerator WaitToSkip (float seconds) {
		yield return new WaitForSeconds(seconds);
		Skip();
	}
	
	void Skip () {
		audioEffect.Stop();
		// Loads the main menu through the object tagged LevelLoader.
		GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().LoadAs2D(GameSettings.mainMenuSceneName);
	}
	
	void FadeAudio () {
		// Uses the 0.1 field, not the parameter. With fixedDeltaTime 0.02, each call removes 0.2,
		// so a volume of 1 reaches 0 in 5 calls, about 0.1 s.
		audioEffect.volume -= 1 / (delay / Time.fixedDeltaTime);
	}
}
