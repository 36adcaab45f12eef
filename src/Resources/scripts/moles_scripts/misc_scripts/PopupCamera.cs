/*
 * Drives the photo popup: it places itself in front of the orthographic camera, localizes its
 * texts, starts hidden and animates in after a short real-time delay. The iTween tweens and the
 * delays run on real time. UpdatePhotoImage sets the photo, widens it to the texture's aspect
 * ratio and stretches the film-roll borders and side pieces to match. The cancel button fades
 * everything out, then destroys the object and the photo texture; isRemoveStarted makes repeated
 * presses do nothing.
 */
using UnityEngine;
using System.Collections;

public class PopupCamera : MonoBehaviour 
{
	public Transform photoTakenText;
	public Transform shareText;
	public Transform cancelText;
	
	public Transform photoImage;
	
	public Transform rollTop;
	public Transform rollBot;
	public Transform leftSideBlackBar;
	public Transform fadeNextToImage;

	/// <summary>
	/// Set once the animated hide begins; from then on Update lowers the alpha of every collected
	/// renderer, button and text each frame until the object is destroyed.
	/// </summary>
	private bool fadeAway;
	
	/// <summary>
	/// Seconds for the show animation, and also the real-time delay before it begins.
	/// </summary>
	private readonly float elementsShowTime = 0.3f;
	/// <summary>
	/// Seconds for the hide animation; CancelButton waits this long before Remove, so the fade has
	/// run before destruction.
	/// </summary>
	private readonly float elementsHideTime = 0.15f;
	
	private Transform popupPart;
	private Transform blackBackGroundPart;
	
	private bool isRemoveStarted;
	
	/// <summary>
	/// Moves the popup 250 units down for the instant hide; the instant show subtracts it again, so
	/// the two calls must pair up or the popup drifts.
	/// </summary>
	private readonly Vector3 hidePos = new Vector3(0f,-250f,0f);
	
	/// <summary>
	/// Alpha of the black plane as set up, which the show fades back to.
	/// </summary>
	private float blackBackGroundStartAlpha;

	/// <summary>
	/// Gathered once in Start for the fade in Update, which checks each entry before use.
	/// </summary>
	private MeshRenderer[] meshRenderers;
	private UIActionBtn[] buttons;
	private SpriteText[] texts;
	
	private string textToPostToShare;
	
	void Start () 
	{		
		popupPart = transform.Find("Popup");
		blackBackGroundPart = transform.Find("BlackPlane");
		
		LocalizeTexts();
		
		// Placed 8 up and 30 forward of the orthographic camera so it sits in front of that
		// camera.
		transform.position = CameraSelector.GetOrtho().transform.position+ new Vector3(0f,8f,30f);
		
		// Read before HideAllElements(false) zeroes the plane's alpha; in the other order this
		// would store 0 and the show would fade to invisible.
		blackBackGroundStartAlpha = transform.Find("BlackPlane").renderer.material.color.a;
		
		meshRenderers = transform.gameObject.GetComponentsInChildren<MeshRenderer>();
		buttons = transform.gameObject.GetComponentsInChildren<UIActionBtn>();
		texts = transform.gameObject.GetComponentsInChildren<SpriteText>();

		// Starts hidden, moved down and with a clear background, so the delayed show animates from
		// nothing.
		HideAllElements(false);
		
		StartCoroutine(ShowAfterStart(elementsShowTime));
	}
	
	private IEnumerator ShowAfterStart(float waitTime)
	{
		// Polls realtimeSinceStartup instead of WaitForSeconds so the delay still passes when the
		// time scale is zero, as while paused.
		float endTime = Time.realtimeSinceStartup + waitTime;
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return 0;
		}
		
		ShowAllElements(true);
	}
	
	private IEnumerator HideAndRemoveAfterDelay(float waitTime)
	{
		HideAllElements(true);
	
		float endTime = Time.realtimeSinceStartup + waitTime;
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return 0;
		}
		
		// Runs only after the hide duration, so the tweens have played before the object is
		// destroyed.
		Remove();
	}
	
	public void HideAllElements(bool useAnimation)
	{		
		// Animated path shrinks the popup to 0.8 with an accelerating ease and fades the
		// background to zero, while fadeAway lets Update fade the other parts.
		if(useAnimation)
		{
			fadeAway = true;
			
			float scaleToAmount = 0.8f;
			popupPart.localPosition = Vector3.zero;
			
			iTween.ScaleTo(popupPart.gameObject,iTween.Hash("scale",new Vector3(scaleToAmount,scaleToAmount,1f)
			                                                               ,"easeType", "easeInExpo"
			                                                               ,"time", elementsHideTime
																		   ,"ignoretimescale",true));
			
			
			iTween.FadeTo(blackBackGroundPart.gameObject, iTween.Hash("alpha", 0f
																	  ,"time", elementsHideTime
																	  ,"ignoretimescale",true));
		}
		else
		{
			popupPart.position += hidePos;
			
			Color colorForBG = blackBackGroundPart.renderer.material.color;
			blackBackGroundPart.renderer.material.color = new Color(colorForBG.r, colorForBG.g, colorForBG.b, 0f);	
		}
	}
	
	public void ShowAllElements(bool useAnimation)
	{
		if(useAnimation)
		{
			// Grows the popup from half size to full and fades the background back to its start
			// alpha; when that fade ends iTween calls SavePhotoToAlbum on this object by name.
			float scaleToAmount = 0.5f;
			popupPart.localScale = new Vector3(scaleToAmount,scaleToAmount,1f);
			popupPart.localPosition = Vector3.zero;
			
			iTween.ScaleTo(popupPart.gameObject,iTween.Hash("scale",Vector3.one                                  
			                                                               ,"time", elementsShowTime
																		   ,"ignoretimescale",true));
			
			iTween.FadeTo(blackBackGroundPart.gameObject, iTween.Hash("alpha", blackBackGroundStartAlpha
																	  ,"time", elementsShowTime
																	  ,"ignoretimescale",true
																	  ,"oncomplete", "SavePhotoToAlbum"
																	  ,"oncompletetarget", gameObject));
		}
		else
		{
			// Undoes the instant hide's offset, which only lines up after exactly one
			// HideAllElements(false).
			popupPart.position -= hidePos;
			
			Color colorForBG = blackBackGroundPart.renderer.material.color;
			blackBackGroundPart.renderer.material.color = new Color(colorForBG.r, colorForBG.g, colorForBG.b, blackBackGroundStartAlpha);	
		
		}
		
	}
	
	public void Remove()
	{
		DestroyPhotoImage();
		
		Destroy(gameObject);
	}
	
	void Update()
	{
		if(fadeAway)
		{
			// Alpha falls at a rate that empties full alpha over elementsHideTime: with 0.15 s and
			// a frame of about 0.0167 s, step is about 0.11, so it is gone in about nine frames.
			// Scaled deltaTime means this stalls while the time scale is zero.
			float step = 1 / elementsHideTime * Time.deltaTime;
			
			int max = meshRenderers.Length;
			
			for(int i=0;i<max;i++)
			{			
				// Only materials with a _Color property are faded; reading material gives each
				// renderer its own material instance.
				if(meshRenderers[i] != null && meshRenderers[i].material.HasProperty("_Color"))
				{
					Color newColor = meshRenderers[i].material.color;
					newColor.a -= step;
					meshRenderers[i].material.color = newColor;	
				}
			}
			
			max = buttons.Length;
			
			for(int j=0;j<max;j++)
			{
				if(buttons[j])
				{
					Color newColor = buttons[j].color;
					newColor.a -= step;
					
					buttons[j].SetColor(newColor);
				}
			}
			
			max = texts.Length;
			for(int i=0;i<max;i++)
			{
				if(texts[i])
				{
					Color newColor = texts[i].color;
					newColor.a -= step;
					
					texts[i].SetColor(newColor);
				}
			}        
		}
	}
	
	private void LocalizeTexts()
	{			
		photoTakenText.GetComponent<SpriteText>().Text = TextManager.GetText("PHOTO_POPUP_TOPIC").ToUpper();	
		shareText.GetComponent<SpriteText>().Text = TextManager.GetText("PHOTO_POPUP_SHARE");
		cancelText.GetComponent<SpriteText>().Text = TextManager.GetText("PHOTO_POPUP_DONE");
		
		textToPostToShare = TextManager.GetText("PHOTO_POPUP_PREFILLED_TEXT");
	}
	
	public void UpdatePhotoImage(Texture2D newTex)
	{		
		photoImage.renderer.material.mainTexture = newTex;
		
		// Width follows the texture's aspect ratio: a 1024x768 photo at x scale 3 gives 4, and the
		// roll texture then repeats Mathf.Round(4/3.5) = 1 time. Since the current x scale is the
		// base, a second call widens again.
		float newScale = ((float)newTex.width / (float)newTex.height) * photoImage.localScale.x;
		
		photoImage.localScale = new Vector3(newScale, photoImage.localScale.y,  photoImage.localScale.z);
	
		AdjustRollTexturesAndSides(newScale, Mathf.Round(newScale/3.5f));
	}
	
	private void AdjustRollTexturesAndSides(float xScale, float numberOfRepeats)
	{
		rollTop.localScale = new Vector3(xScale, rollTop.localScale.y, rollTop.localScale.z);
		rollTop.renderer.material.mainTextureScale = new Vector2(numberOfRepeats, 1f);
		
		rollBot.localScale = new Vector3(xScale, rollBot.localScale.y, rollBot.localScale.z);
		rollBot.renderer.material.mainTextureScale = new Vector2(numberOfRepeats, 1f);
		
		// Side pieces follow the new roll width: with the roll at x 0 and x scale 4, the bar goes
		// to -8 + 1 = -7, and a fade piece of x scale 1 goes to 8 + 2 - 2 = 8.
		leftSideBlackBar.localPosition = new Vector3(rollTop.localPosition.x-2f*rollTop.localScale.x + 1f,leftSideBlackBar.localPosition.y,leftSideBlackBar.localPosition.z);
		fadeNextToImage.localPosition = new Vector3(rollTop.localPosition.x+2f*rollTop.localScale.x + 2f*fadeNextToImage.localScale.x -2f,fadeNextToImage.localPosition.y,fadeNextToImage.localPosition.z);
	
		// Placed 2 units right of the fade piece, so the fade must be positioned first; in the
		// example above this gives 10.
		shareText.parent.localPosition = new Vector3(fadeNextToImage.localPosition.x+ 2f,shareText.parent.localPosition.y,shareText.parent.localPosition.z);
		
	}
	
	private void DestroyPhotoImage()
	{
		// The popup owns the shown texture and destroys it with itself, so callers must not use it
		// after removal.
		if(photoImage != null && photoImage.renderer != null && photoImage.renderer.material != null && photoImage.renderer.material.mainTexture != null)
		{
			Destroy(photoImage.renderer.material.mainTexture);
		}
	}
	
	public void ShareButton()
	{
		if(isRemoveStarted)
		{
			return;
		}
	}
	
	private void SavePhotoToAlbum()
	{
	}
	
	public void CancelButton()
	{	
		if(isRemoveStarted)
		{
			return;
		}
		
		// Set before the coroutine starts, so a press during the hide returns early and cannot
		// start a second removal.
		isRemoveStarted = true;
		
		StartCoroutine(HideAndRemoveAfterDelay(elementsHideTime));
	}
}
