using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Options panel used as the in-game pause options when unparented, and as a dialog when parented.
/// It slides in over a dimmed backdrop and destroys itself after sliding out.
/// </summary>
public class OptionsLiteLogic : MonoBehaviour
{
	private bool areSoundsMuted, isMusicMuted;							// whether the sounds/music are muted this level

	public Vector3 anchorOffset;										// this is a fake position that's relative to another object in the scene

	public Transform audioMuteIcon;										// the 'mute' icon that gets enabled/disabled to show whether the audio effects are muted
	public Transform musicMuteIcon;										// the 'mute' icon that gets enabled/disabled to show whether the music is muteds
	
	public Transform optionsText;										// the title of the panel
	public Transform optionsPart;										// the part of the panel itself (used for moving)
	public Transform blackBackGroundPart;								// the black background that hides the whole game. used for animating
	
	private float blackBackGroundStartAlpha;							// the alpha value this object started at
	
	private Vector3 optionsPosOrg, optionsPosHide;						// where the options panel animates in and out to
	private readonly float hideDuration = 0.75f, showDuration = 0.75f;	// how long it takes to animate in and out
	
	private readonly Vector3 hidePosition = new Vector3(0, -350, 0);



	// Use this for initialization
	private void Start ()
	{
		areSoundsMuted = GameSettings.AreAudioEffectsMuted();	//get the current state of whether the audio effects are muted or not
		isMusicMuted = GameSettings.IsMusicMuted();				//get the current state of whether the music is muted or not
		
		UpdateSoundMuteIcon(areSoundsMuted);
		UpdateMusicMuteIcon(isMusicMuted);
		
		
		if (transform.parent == null)
		{
			// we're using it in-game, in the 'real' options menu
			CalculateAnchorPoints();
			
			// change the text based on what language we're using
			// only care about the chinese part because that one is much shorter than the simplified chinese (much wider)
			if (LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseFile)
			{
				optionsText.GetComponent<SpriteText>().Text = TextManager.GetText("OPTIONS").ToUpper();
			}
			else
			{
				optionsText.GetComponent<SpriteText>().Text = "+"+TextManager.GetText("OPTIONS").ToUpper()+"+";
			}
		}
		else if (transform.parent != null)
		{	//otherwise, we're using it in the emporium, as a dialog screen ('something went wrong, try again')
			optionsPart.FindChild("BordersBgBehind").renderer.material.color = new Color(0.05f, 0.05f, 0.05f, 0.85f);
			
			// make the background grey
			optionsPart.FindChild("BordersBgBehindTop").renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.17f);
			
			// make the chicken logo more grey

			// cache this so we can use it further down
			Material logoMat = transform.FindChild("ChickenLogo").renderer.material;
			logoMat.shader = Shader.Find ("Sprite/Vertex Colored FULL"); // fading doesn't work otherwise!
			logoMat.color = new Color(0.5f, 0.5f, 0.5f, 0.2f);
		}

		// work out the starting black background alpha
		blackBackGroundStartAlpha = blackBackGroundPart.renderer.material.color.a;
		
		
		// and... positions!
		optionsPosOrg = optionsPosHide = optionsPart.localPosition;
		
		// just offset it a little
		optionsPosHide.x -= 100f;
		
		
		// start hidden
		HideAllElements(false);
		
		
		// and then wait a little while and show 
		// we wait because otherwise it shows up right away, before the player presses pause, which looks weird
		// another way to fix it would be to hide it when we're about to pause, but that needs editing two other scripts ):  so meh
		StartCoroutine(ShowAfterStart());
	}
	
	/// <summary>
	/// Waits 0.1 s of real time, one frame per yield. The delay therefore still ends while the time
	/// scale is zero during pause.
	/// </summary>
	private IEnumerator ShowAfterStart()
	{
		float endTime = Time.realtimeSinceStartup + 0.1f;
		
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return 0;
		}
			
		ShowAllElements(true);
	}
	
	/// <summary>
	/// Places the panel at anchorOffset from the button that matches the pause state. If the tagged
	/// object, its script or the button is missing, it falls back to (-80, 90, 0).
	/// </summary>
	private void CalculateAnchorPoints()
	{
		Vector3 anchorPoint;
		GameObject buttonGObj = null;
		
		// get the in game buttons object
		GameObject inGameButtonsObj = GameObject.FindGameObjectWithTag("InGameButtons");
		
		if (inGameButtonsObj != null)
		{
			// get the script that has the current state
			InGameButtonsNew button = inGameButtonsObj.GetComponentInChildren<InGameButtonsNew>();
			
			if (button != null)
			{
				InGameButtonsNew.InGameButtonState curState = button.GetCurrentState();
				
				// get the button game object that we use as a base point
				if (curState == InGameButtonsNew.InGameButtonState.PauseMenu)
				{
					// Both pause-menu states anchor to the same button, and every other state uses
					// the map button.
					buttonGObj = GameObject.Find("OptionsButton");
				}
				else if (curState == InGameButtonsNew.InGameButtonState.ZombiePauseMenu)
				{	// the zombie pause menu overlaps a little too much when it's further up
					buttonGObj = GameObject.Find("OptionsButton");
				}
				else
				{
					buttonGObj = GameObject.Find("OptionsMapButton");
				}
				
			}
		}
		
		
		if (buttonGObj != null)
		{
			// use that as the anchor point for where this should go
			anchorPoint = buttonGObj.transform.position;
		}
		else
		{
			// otherwise use some default values
			anchorPoint = new Vector3(-80f, 90f, 0f);
		}
		
		// now work out where this object should be placed, relative to that anchor point
		transform.position = anchorPoint + anchorOffset;
	}
	
	
	private void HideAllElements(bool useAnimation)
	{
		if (useAnimation)
		{
			// Tweens ignore the time scale because the panel runs while the game is paused.
			iTween.MoveTo(optionsPart.gameObject, iTween.Hash(	"position", optionsPosHide,
																"time", hideDuration,
																"ignoretimescale", true,
																"islocal", true,
																"easyType", "linear"));
			iTween.FadeTo(blackBackGroundPart.gameObject, iTween.Hash(	"alpha", 0.0f,
																		"time", hideDuration,
																		"ignoretimescale", true));
		}
		else
		{
			optionsPart.localPosition = optionsPosHide;
			// This zeroes the alpha, so blackBackGroundStartAlpha must be captured before the
			// first call. Start reads it just before hiding.
			Color curCol = blackBackGroundPart.renderer.material.color;
			blackBackGroundPart.renderer.material.color = new Color(curCol.r, curCol.g, curCol.b, 0.0f);
		}
	}
	
	
	private void ShowAllElements(bool useAnimation)
	{
		if (useAnimation)
		{
			// The panel is put at the hidden spot first, so the slide always starts 100 units left
			// of the rest position, whatever state it was in.
			optionsPart.localPosition = optionsPosHide;
			
			iTween.MoveTo(optionsPart.gameObject, iTween.Hash(	"position", optionsPosOrg,
																"time", showDuration,
																"ignoretimescale", true,
																"islocal", true));
			iTween.FadeTo(blackBackGroundPart.gameObject, iTween.Hash(	"alpha", blackBackGroundStartAlpha,
																		"time", hideDuration,
																		"ignoretimescale", true));
		}
		else
		{
			optionsPart.localPosition = optionsPosOrg;
			Color curCol = blackBackGroundPart.renderer.material.color;
			// Restores the alpha captured in Start, not full opacity.
			blackBackGroundPart.renderer.material.color = new Color(curCol.r, curCol.g, curCol.b, blackBackGroundStartAlpha);
		}
	}
	
	
	private void UpdateMusicMuteIcon(bool showMute)
	{
		musicMuteIcon.renderer.enabled = showMute;
	}


	public void MusicMuteButton()
	{
		// toggle the mute
		isMusicMuted = !isMusicMuted;
		
		// update the sprite
		UpdateMusicMuteIcon(isMusicMuted);
		
		// Unmuting sets the default volume, not the level that was there before muting.
		if (isMusicMuted)
		{
			GameSettings.MuteMusic();
		}
		else
		{
			GameSettings.SetMusicVolumeToDefault();
		}
		
		// even if we're using it directly from the map, try to do the button script too
		// update the music mute flag on the music class
		GameObject lvlMusic = GameObject.FindGameObjectWithTag("LevelMusic");
		
		// Either music object may be absent in a given scene. Each one that is found is told to
		// update its volume.
		if (lvlMusic != null)
		{
			LevelMusic script = lvlMusic.GetComponent<LevelMusic>();
			
			if (script != null)
			{
				script.UpdateMusicVolume();
			}
		}
		
		// also do it for the menu music
		GameObject menuMusObj = GameObject.FindGameObjectWithTag("MenuMusic");
		
		if (menuMusObj != null)
		{
			MenuMusicAgent script = menuMusObj.GetComponent<MenuMusicAgent>();
			
			if (script != null)
			{
				script.UpdateMusicVolume();
			}
		}
	}
	
	
	private void UpdateSoundMuteIcon(bool showMute)
	{
		audioMuteIcon.renderer.enabled = showMute;
	}


	public void SoundMuteButton()
	{
		// toggle the mute
		areSoundsMuted = !areSoundsMuted;
		
		// update the sprite
		UpdateSoundMuteIcon(areSoundsMuted);
		
		if (areSoundsMuted)
		{
			GameSettings.MuteAudioEffects();
		}
		else
		{
			GameSettings.SetAudioEffectsVolumeToDefault();
		}
		
	
	}
	
	public void ResetToHiddenState()
	{
		HideAllElements(true);

		// Destruction waits 0.25 s longer than the 0.75 s slide, 1.0 s of real time in all, so the
		// hide animation finishes first.
		StartCoroutine(DestroyAfterDelay(hideDuration + 0.25f));
	}

	public IEnumerator DestroyAfterDelay(float delay)
	{
		float endTime = Time.realtimeSinceStartup + delay;

		while (Time.realtimeSinceStartup < endTime)
		{
			yield return 0;
		}

		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		// destroy the material (generated at runtime)
		if (blackBackGroundPart != null && blackBackGroundPart.renderer != null && blackBackGroundPart.renderer.material != null)
		{
			// Reading renderer.material gives a per-renderer copy that is not freed along with the
			// object, so it is destroyed here.
			Destroy(blackBackGroundPart.renderer.material);
		}

	}
}
