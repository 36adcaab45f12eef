/*
 * Builds and runs the credits screen by reading the localized credits text resource line by line
 * and turning each line into an item in a scroll list. Title lines become title items and other
 * lines become name items. The list ends with fallen soldiers' names and blank padding. Update
 * then advances the list's scroll position each frame and wraps it back to the start. OnInput and
 * Update share the speed and buttonDown fields, so touching the list stops the auto-scroll and it
 * eases back to full speed after release.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class CreditsController : MonoBehaviour {
	public GameObject scrollList;
	public float autoScrollSpeed;
	public Color fontColor;
	
	public GameObject EmptyCreditsTitleItemGO;
	public GameObject EmptyCreditsNameItemGO;
	private bool autoScrollStarted;
	private UIScrollList hook;
	private bool buttonDown;
	/// <summary>
	/// Speed multiplier for auto-scroll, kept between 0 and 1: a press sets it to 0, and Update
	/// raises it again while no press is held.
	/// </summary>
	private float speed;
	public GameObject creditsMusic;
	/// <summary>
	/// Lines from the credits resource after comment lines are dropped and keys are replaced.
	/// InitCreditsList reads them in order.
	/// </summary>
	private List<string> creditsList = new List<string>();
	
	private void Awake() {
		hook = scrollList.GetComponent<UIScrollList>();
		// OnInput has to be registered with the scroll list, or presses on the list would not
		// pause the auto-scroll.
		hook.SetInputDelegate( new EZInputDelegate( OnInput ) );
	}
	
	private void LoadCredits() {
		string credits = "Languages/Credits";
		TextAsset creditsAsset = (TextAsset)Resources.Load(credits, typeof(TextAsset));
 		if (creditsAsset == null) {
			Debug.Log(credits + " file not found.");
			return;
		}
		StringReader stringReader = new StringReader(creditsAsset.text);
        for (string line = stringReader.ReadLine(); line != null; line = stringReader.ReadLine()) {
			// The length check keeps Substring(0, 2) in range. Lines beginning with "//" never
			// reach the list.
			if (line.Length > 1 && line.Substring(0, 2) == "//") {
				continue;
			}
			else if (line.Length > 7 && line.Contains("CREDITS_")) {
				// Everything from CREDITS_ to the end of the line is treated as a text key and
				// replaced by its localized text. For example, "Art: CREDITS_ART" becomes "Art: "
				// followed by the text for CREDITS_ART.
				int creditsStringStart = line.IndexOf("CREDITS_");
				string tempStringPart = line.Trim();
				string creditsString = tempStringPart.Substring(creditsStringStart, tempStringPart.Length - creditsStringStart);
				line = line.Replace(creditsString, TextManager.GetText(creditsString));
				creditsList.Add(line);
			}
			else {
				creditsList.Add(line);
			} 
		}
	}
	
	private void InitCreditsList() {
		LoadCredits();
		
		GameObject creditsTitle;
		GameObject currentCreditsObject;
		string tempString;
		foreach (string creditLine in creditsList) {
			// "+H1" marks a title line, and the text starts at index 4, after the marker and one
			// separator. So "+H1 Programming" shows "Programming".
			if (creditLine.Length > 3 && creditLine.Substring(0, 3) == "+H1") {
				tempString = creditLine.Substring(4);
				creditsTitle = Instantiate(EmptyCreditsTitleItemGO) as GameObject;
				creditsTitle.transform.Find("TextGO").GetComponent<SpriteText>().Text = tempString;
				creditsTitle.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
				hook.AddItem(creditsTitle);
			}
			else {
				tempString = creditLine;
				// A blank line still becomes an item, using a single space, so it keeps its place
				// as a gap between sections.
				if (tempString.Length == 0) {
					tempString = " ";
				}
				currentCreditsObject = Instantiate(EmptyCreditsNameItemGO) as GameObject;
				currentCreditsObject.transform.Find("TextGO").GetComponent<SpriteText>().Text = tempString;
				currentCreditsObject.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
				hook.AddItem(currentCreditsObject);
			}
		}
		
		// This section is added only when soldier data exists: two blank spacers, the
		// KILLED_IN_ACTION heading, one more spacer, then the names.
		SoldierStorage.SoldierData[] topSoldiers = SoldierStorage.GetTopSoldiers(30);
		if (topSoldiers.Length > 0) {
			GameObject currentEmptyObject = Instantiate(EmptyCreditsTitleItemGO) as GameObject;
			currentEmptyObject.transform.Find("TextGO").GetComponent<SpriteText>().Text = " ";
			currentEmptyObject.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
			hook.AddItem(currentEmptyObject);
			currentEmptyObject = Instantiate(EmptyCreditsTitleItemGO) as GameObject;
			currentEmptyObject.transform.Find("TextGO").GetComponent<SpriteText>().Text = " ";
			currentEmptyObject.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
			hook.AddItem(currentEmptyObject);

			GameObject titleObject = Instantiate(EmptyCreditsNameItemGO) as GameObject;
			titleObject.transform.Find("TextGO").GetComponent<SpriteText>().Text = TextManager.GetText("KILLED_IN_ACTION");
			titleObject.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
			hook.AddItem(titleObject);
			currentEmptyObject = Instantiate(EmptyCreditsTitleItemGO) as GameObject;
			currentEmptyObject.transform.Find("TextGO").GetComponent<SpriteText>().Text = " ";
			currentEmptyObject.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
			hook.AddItem(currentEmptyObject);
			for (int i = 0; i < topSoldiers.Length; i++) {
				// Living soldiers are skipped, so the heading can be followed by no names at all.
				if (!topSoldiers[i].isDead) {
					continue;
				}
				GameObject currentSoldierObject = Instantiate(EmptyCreditsNameItemGO) as GameObject;
				currentSoldierObject.transform.Find("TextGO").GetComponent<SpriteText>().Text = topSoldiers[i].name;
				currentSoldierObject.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
				hook.AddItem(currentSoldierObject);
			}
		}
		// Eight blank name items (i runs 1 to 8) pad the end so the last lines can scroll fully
		// into view before the wrap.
		for (int i = 1; i < 9; i++) {
			GameObject currentEmptyObject = Instantiate(EmptyCreditsNameItemGO) as GameObject;
			currentEmptyObject.transform.Find("TextGO").GetComponent<SpriteText>().Text = " ";
			currentEmptyObject.transform.Find("TextGO").GetComponent<SpriteText>().SetColor(fontColor);
			hook.AddItem(currentEmptyObject);
		}
	}
	
	// Use this for initialization
	void Start () {
		if (creditsMusic != null && creditsMusic.audio != null) {
			creditsMusic.audio.volume = creditsMusic.audio.volume * GameSettings.audioMusicVolume;
			creditsMusic.audio.Play();
		}
		
		speed = 0f;
		// The list starts at -1, before any items are added, so it opens before its beginning.
		hook.ScrollPosition = -1f;
		InitCreditsList();
	}
	
	private void BackButton() {
		GameObject.FindGameObjectWithTag("LevelLoader").GetComponent<LevelLoad>().LoadAs2D(GameSettings.mainMenuSceneName);
	}
	
	void Update(){
		if (!autoScrollStarted) {
			autoScrollStarted = true;
		}
		if (!hook.IsDragging) {
			// The list advances only when it is not being dragged. With autoScrollSpeed 2, a 0.02
			// s frame and speed 1, the position grows by 2 * 0.02 / 100 = 0.0004 per frame.
			hook.ScrollPosition += autoScrollSpeed * Time.deltaTime / 100f * speed;
			if (hook.ScrollPosition > 1f) {
				// Past the end the list jumps back to position 0, so the credits loop.
				hook.ScrollPosition = 0f;
			}
		} 
		if (!buttonDown) {
			// Speed regains one unit per second of unpressed time, so full speed returns about a
			// second after release.
			speed += Time.deltaTime;
		}
		if (speed > 1f) {
			speed = 1f;
		}
	}
	
	private void OnInput(ref POINTER_INFO ptr)
	{
		// A press halts scrolling at once. Tap or either kind of release only lets Update ramp the
		// speed back up.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			speed = 0f;
			buttonDown = true;
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP
			|| ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF
			|| ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
			buttonDown = false;
		}
	}
}
