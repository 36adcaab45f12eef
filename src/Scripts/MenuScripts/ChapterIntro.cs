/*
 * Shows a chapter intro screen. On Start it plays the intro music scaled by the music volume
 * setting, fills the header and name labels from TextManager, adds letterbox borders and moves
 * this object along z so the background image fills the view. For chapters after the first it logs
 * play-time buckets to Flurry. The scene then leaves through SkipToNext, either when the fade
 * animation's length has passed or on a pointer release after the first second; the skipActivated
 * flag makes sure only one load happens.
 */
using UnityEngine;
using System.Collections;

public class ChapterIntro : MonoBehaviour {
	
	private Transform myTransform;
	
	/// <summary>
	/// Picks the CHAPTER_INTRO_HEADER_/CHAPTER_INTRO_NAME_ text keys, and minus one it becomes the
	/// suffix of the Flurry parameter name.
	/// </summary>
	public int chapterIntroNumber = 1;
	public Transform border;
	Transform topBorder;
	Transform bottomBorder;
	public Transform backgroundImage;

	public Transform blackFade;

	public GameObject chapterIntroMusic;

	/// <summary>
	/// The letterbox borders cover the screen height left over once a band of this aspect ratio is
	/// fitted to the screen width.
	/// </summary>
	float aspectRatio = 16.0f/9.0f;

	bool isHeaderSet = false;
	bool isNameSet = false;
	
	void Awake() {
		myTransform = transform;
	}
	
	// Use this for initialization
	void Start () {
		if(chapterIntroMusic!=null && chapterIntroMusic.audio!=null) {
			chapterIntroMusic.audio.volume *= GameSettings.audioMusicVolume;
			chapterIntroMusic.audio.Play();
		}
		
		GameObject.Find("Text").transform.FindChild("Text1/Header").GetComponent<SpriteText>().Text = TextManager.GetText("CHAPTER_INTRO_HEADER_"+chapterIntroNumber).ToUpper();
		GameObject.Find("Text").transform.FindChild("Text1/Name").GetComponent<SpriteText>().Text = TextManager.GetText("CHAPTER_INTRO_NAME_"+chapterIntroNumber).ToUpper();
		
		// Both borders start as copies of the same prefab at viewport center, so the pixel insets
		// below are offsets from the screen middle.
		topBorder = Instantiate(border,new Vector3(.5f,.5f,0),border.rotation) as Transform;
		bottomBorder = Instantiate(border,new Vector3(.5f,.5f,0),border.rotation) as Transform;
		
		Rect inset = topBorder.guiTexture.pixelInset;
		inset.width = Screen.width + 20;
		// Each border takes half the leftover height plus 10 pixels of overlap, e.g. 1280x960
		// gives width 1300 and height (960 - 1300/1.778)*.5 + 10 ≈ 124.4.
		inset.height = (Screen.height-(inset.width/aspectRatio))*.5f + 10;
		inset.x = inset.width*-.5f;
		inset.y = inset.height*-.5f;
		// Center the inset, then shift it up so its top edge ends 5 pixels above the screen top.
		inset.y += Screen.height*.5f-inset.height*.5f+5;
		topBorder.guiTexture.pixelInset = inset;
		topBorder.guiTexture.enabled = true;
		
		// Same size reused for the bottom border, mirrored so its bottom edge ends 5 pixels below
		// the screen bottom.
		inset.y = inset.height*-.5f;
		inset.y -= Screen.height*.5f-inset.height*.5f+5;
		bottomBorder.guiTexture.pixelInset = inset;
		bottomBorder.guiTexture.enabled = true;
		
		Vector3 newPos = myTransform.position;
		// Needed distance is 90% of the background's half-width over tan(half the vertical fov,
		// with 0.017453292 converting degrees to radians), scaled by height/width to get the
		// horizontal extent; subtracting the current distance to the background moves z by the
		// difference.
		newPos.z -= backgroundImage.collider.bounds.size.x*.5f*.9f/Mathf.Tan(0.017453292f * (Camera.mainCamera.fov * .5f))*(Screen.height/(float)Screen.width) - Vector3.Distance(myTransform.position,backgroundImage.position);
		myTransform.position = newPos;

		// The chapter 1 intro has no earlier operation, so the time events start from chapter 2.
		if(chapterIntroNumber>1) { // Flurry
			FlurryAgent.LogEventWithParameters("Single_Mission_Time",GetFlurryParameters(MenuProperties.singleMissionTotalTime));
			FlurryAgent.LogEventWithParameters("Campaign_Time",GetFlurryParameters(MenuProperties.campaignTotalTime));
			FlurryAgent.LogEventWithParameters("Zombie_Time",GetFlurryParameters(MenuProperties.zombieTotalTime));
			FlurryAgent.LogEventWithParameters("Menu_Time",GetFlurryParameters(MenuProperties.menuTotalTime));
			FlurryAgent.LogEventWithParameters("Total_Time",GetFlurryParameters(MenuProperties.singleMissionTotalTime+MenuProperties.campaignTotalTime+MenuProperties.zombieTotalTime+MenuProperties.menuTotalTime));
		}
		
		// Leaves on its own after one play of the fade clip.
		StartCoroutine(WaitToChangeLevel(blackFade.animation["chapter_intro_fade"].length));
	}


	/// <summary>
	/// Puts the time in seconds into half-hour buckets of 1800 seconds under a key naming the
	/// previous operation, e.g. 4000 seconds falls in "1.0 - 1.5".
	/// </summary>
	System.Collections.Generic.Dictionary<string,string> GetFlurryParameters(float time) {
		System.Collections.Generic.Dictionary<string,string> parameters = new System.Collections.Generic.Dictionary<string, string>();
		
		if(time > -1 && time < 1800){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"0.0 - 0.5");
		} else if(time > 1800 && time < 3600){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"0.5 - 1.0");
		} else if(time > 3600 && time < 5400){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"1.0 - 1.5");
		} else if(time > 5400 && time < 7200){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"1.5 - 2.0");
		} else if(time > 7200 && time < 9000){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"2.0 - 2.5");
		} else if(time > 9000 && time < 10800){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"2.5 - 3.0");
		} else if(time > 10800 && time < 12600){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"3.0 - 3.5");
		} else if(time > 12600 && time < 14400){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"3.5 - 4.0");
		} else if(time > 14400 && time < 16200){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"4.0 - 4.5");
		} else if(time > 16200 && time < 18000){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"4.5 - 5.0");
		} else if(time > 18000 && time < 19800){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"5.0 - 5.5");
		} else if(time > 19800 && time < 21600){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"5.5 - 6.0");
		} else if(time > 21600 && time < 23400){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"6.0 - 6.5");
		} else if(time > 23400 && time < 25200){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"6.5 - 7.0");
		} else if(time > 25200 && time < 27000){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"7.0 - 7.5");
		} else if(time > 27000 && time < 28800){
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"7.5 - 8.0");
		} else {
			parameters.Add("TIME_IN_HOURS_AFTER_OPERATION_"+(chapterIntroNumber-1),"over 8.0");
		}
		
		return parameters;
	}
	
	
	/// <summary>
	/// A press counts once the pointer has gone down and then come back up; buttonPressed stays set
	/// afterwards.
	/// </summary>
	bool wasDown = false;
	bool buttonPressed = false;
	
	// Update is called once per frame
	void Update () {
		if(Pointer.IsPointerDown()) {
			wasDown = true;
		} else if(wasDown) {
			buttonPressed=true;
		}
		
		// Keeps assigning the header text each frame until reading it back matches the expected
		// string, which also triggers one final assignment.
		if(isHeaderSet==false) { // remove after first
			if(GameObject.Find("Text").transform.FindChild("Text1/Header").GetComponent<SpriteText>().Text==TextManager.GetText("CHAPTER_INTRO_HEADER_"+chapterIntroNumber).ToUpper() ) {
				isHeaderSet = true;
			}
				GameObject.Find("Text").transform.FindChild("Text1/Header").GetComponent<SpriteText>().Text = TextManager.GetText("CHAPTER_INTRO_HEADER_"+chapterIntroNumber).ToUpper();
		}
		
		if(isNameSet==false) { // remove after first
			if(GameObject.Find("Text").transform.FindChild("Text1/Name").GetComponent<SpriteText>().Text==TextManager.GetText("CHAPTER_INTRO_NAME_"+chapterIntroNumber).ToUpper() ) {
				isNameSet = true;
			}		
			
				GameObject.Find("Text").transform.FindChild("Text1/Name").GetComponent<SpriteText>().Text = TextManager.GetText("CHAPTER_INTRO_NAME_"+chapterIntroNumber).ToUpper();
		}

		
		// Input in the first second after load is ignored, so a pointer already held at load
		// cannot skip at once.
		if(Time.timeSinceLevelLoad>1 && buttonPressed) {
			if(skipActivated==false) {
				SkipToNext();
			}
		}
	}
	
	bool skipActivated = false;
	/// <summary>
	/// The timer coroutine and the pointer can both call this, so the flag lets only the first call
	/// load a scene.
	/// </summary>
	void SkipToNext() {
		if(skipActivated) {
			return;
		}
		
		skipActivated = true;
		
		// The chapter 5 intro goes to the credits; every other intro returns to the main menu.
		if(Application.loadedLevelName=="chapter5_intro") {
			GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().LoadAs2D("Credits");
		} else {
			GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().LoadAs2D(GameSettings.mainMenuSceneName);
		}
	}
	
	IEnumerator WaitToChangeLevel(float seconds) {
		yield return new WaitForSeconds(seconds);		
		SkipToNext();
	}
}
