using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a cinematic camera event. Child 0 must be the animated camera. Screen fades are driven from
/// FixedUpdate through fadeAlpha, and the object destroys itself when the event is over.
/// </summary>
[AddComponentMenu("Troopers/Camera/AnimatedCameraEvent")]
public class AnimatedCameraEvent : MonoBehaviour
{

	private Transform myTransform;
	
	public Transform border;
	private Transform topBorder;
	private Transform bottomBorder;
	private float aspectRatio = 2.39f;
	private Transform fade; 
	private float fadeAlpha;
	/// <summary>
	/// Alpha changes by fixedDeltaTime * fadeSpeed per step, so a full fade takes 1 / 3 s. At 0.02
	/// s per step that is 0.06 per step, about 17 steps.
	/// </summary>
	private float fadeSpeed = 3f;
	private bool fadeFlag;
	
	private bool startOrEndFlag;
	private bool endEventFlag;
	private LevelEndCheck levelEndCheck;
	private SpawnSoldiersToStart spawnSoldiersToStart;
	
	private Transform mainCameraTransform;
	private bool isActive;
	
	public GameObject characterEnemyParentObjective;
	
	//Activate objects after cinema event (objects that you do not wish to activade from start of level, but have as a reference in the event perhaps)
	public GameObject[] activateObjects;
	
	//Move away objects after cinema event (objects that you do not wish to be visible after the event but have visible in the event perhaps)
	public GameObject[] moveAwayObjects;
	
	//Animate objects after cinema event (objects that you do not wish to animate from start of level, but have animations that are suppose to start in the event perhaps)
	public GameObject[] animateObjects;
	
	//Particlesystem objects after cinema event (objects that you do not wish to start as particlesystems from start of level, but have animations that are suppose to start in the event perhaps)
	public GameObject[] particleSystems;
	
	private GameObject audioListenerPositionGameObjectAfterAnimation;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	// Use this for initialization
	void Start () 
	{
		//Instantiate fog after event intro, if available
		GameObject settingsObject = GameObject.FindGameObjectWithTag("Settings");
		if(settingsObject != null)
		{
			LevelSettings levelSettings = settingsObject.GetComponent<LevelSettings>();
			if(levelSettings != null)
			{
				if(myTransform.childCount > 0)
				{
					// A true isCinematicCameraStart is passed as CameraType 0 and false as 1. Fog
					// attaches to the event camera.
					levelSettings.InstantiateFog(myTransform.GetChild(0), (LevelSettings.CameraType)(isCinematicCameraStart ? 0 : 1));
				}
			}
		}
	}

	public bool isCinematicCameraStart = true; //If true mission is started with cinema camera (event intro), if false mission is started with normal camera (event end)

	void FixedUpdate ()
	{
		if(isActive == true)
		{
			if(startOrEndFlag == true)
			{
				// The colour is written before alpha is stepped, so the texture always shows the
				// previous step's alpha.
				fade.guiTexture.color = new Color(1f,1f,1f, fadeAlpha);
				if(fadeFlag == false)
				{
					fadeAlpha += Time.fixedDeltaTime * fadeSpeed;
					if(fadeAlpha >= 1f)
					{
						fadeAlpha = 1f;
						fadeFlag = true;
						
						//Switch cameras when screen max faded
						if(mainCameraTransform != null){mainCameraTransform.camera.farClipPlane = LevelStatics.mainCameraClippinPlanesFar;}
						myTransform.GetChild(0).camera.enabled = false;
						spawnSoldiersToStart.StopCinematicCamera();
						
						//Audio of animated camera is done, set AudioListener back to main camera
						if(mainCameraTransform != null)
						{
							if(mainCameraTransform.GetComponent<AudioListenerMaker>() != null)
							{
								mainCameraTransform.GetComponent<AudioListenerMaker>().StopCameraEventPointFollow();
							}
						}
					}
				}
				else
				{
					fadeAlpha -= Time.fixedDeltaTime * fadeSpeed;
					if(fadeAlpha <= 0f)
					{
						fadeAlpha = 0f;
						
						//Destroy borders
						Destroy(topBorder.gameObject);
						Destroy(bottomBorder.gameObject);
						
						Destroy(fade.gameObject);
						
						Destroy(this.gameObject);
					}
				}
			}
			else
			{
				fade.guiTexture.color = new Color(1f,1f,1f, fadeAlpha);
				if(fadeFlag == false)
				{
					fadeAlpha += Time.fixedDeltaTime * fadeSpeed;
					if(fadeAlpha >= 1f)
					{
						fadeAlpha = 1f;
						fadeFlag = true;
						

						
						if(endEventFlag == false)
						{
							//Switch cameras when screen max faded
							if(mainCameraTransform != null){mainCameraTransform.camera.farClipPlane = GameSettings.mainCameraShortClippinPlaneFar;}
							myTransform.GetChild(0).camera.enabled = true;
							myTransform.GetChild(0).animation.Play();
						
							//Play objective character animation, facial expression play animation
							if(characterEnemyParentObjective != null && characterEnemyParentObjective.transform.childCount == 1)
							{
								characterEnemyParentObjective.animation.Play();
								
								if(characterEnemyParentObjective.transform.GetChild(0).animation != null)
								{
									characterEnemyParentObjective.transform.GetChild(0).animation.Play();	
								}
							}
						
							//Make visible certain objects (objects that you do not wish to activade from start of level, but have as a reference in the event perhaps)
							for(int i = 0; i < activateObjects.Length; i++)
							{
								if(activateObjects[i] != null)
								{
									activateObjects[i].SetActiveRecursively(true);
									
									//Play ship trail sound
									Transform shipTrailSoundTransform = activateObjects[i].transform.FindChild( "EnemyMig/Particle_mig_exhaust" );
									if(shipTrailSoundTransform != null)
									{
										if( shipTrailSoundTransform != null)
										{
											shipTrailSoundTransform.audio.volume *= GameSettings.audioEffectVolume;
											shipTrailSoundTransform.audio.Play();
										}
									}
								}
							}
							
							//Set away certain objects (objects that you do not wish to be visible after the event but have visible in the event perhaps)
							for(int i = 0; i < moveAwayObjects.Length; i++)
							{
								if(moveAwayObjects[i] != null)
								{
									// These objects are hidden by moving them far away, not by
									// deactivating them.
									moveAwayObjects[i].transform.position = new Vector3(999f, 999f, 999f);
									
									//Move blob shadow away if found
									if(moveAwayObjects[i].GetComponent<CharacterBase>() != null)
									{
										moveAwayObjects[i].GetComponent<CharacterBase>().MoveBlobShadowAway();
									}
								}
							}
							
							//Animate objects (objects that you do not wish to animate from start of level, but have animations that are suppose to start in the event perhaps)					
							for(int i = 0; i < animateObjects.Length; i++)
							{
								if(animateObjects[i] != null && animateObjects[i].animation != null )
								{
									animateObjects[i].animation.Play();
									
									//Play looping sounds on animate prefabs
									if(animateObjects[i].audio != null)
									{
										animateObjects[i].audio.volume *= GameSettings.audioEffectVolume;
										animateObjects[i].audio.Play();
									}
								}
							}
							
							//Particlesystem objects (objects that you do not wish to start as particlesystems from start of level, but have animations that are suppose to start in the event perhaps)
							for(int i = 0; i < particleSystems.Length; i++)
							{
								if(particleSystems[i] != null && particleSystems[i].transform.particleSystem != null )
								{
									particleSystems[i].transform.particleSystem.Play();
								}
							}
							
							
							//Make black bars though
							if(topBorder != null)
							{
								topBorder.guiTexture.color = new Color(1f,1f,1f, 1f);
							}
							
							if(bottomBorder != null)
							{
								bottomBorder.guiTexture.color = new Color(1f,1f,1f, 1f);
							}
							
							//AudioListenerMaker follows camera event point during animation
							if(mainCameraTransform != null)
							{
								if(mainCameraTransform.GetComponent<AudioListenerMaker>() != null)
								{
									if(myTransform.GetChild(0) != null)
									{
										// The listener's position before the animation is stored
										// here. When the event ends, the listener goes to this
										// fixed point instead of staying on the destroyed camera.
										audioListenerPositionGameObjectAfterAnimation = new GameObject("AudioListenerPositionGameObjectAfterAnimation");
										audioListenerPositionGameObjectAfterAnimation.transform.position = mainCameraTransform.GetComponent<AudioListenerMaker>().GetAudioListenerPosition();
										
										mainCameraTransform.GetComponent<AudioListenerMaker>().SetCameraEventPointFollow(myTransform.GetChild(0));
									}
								}
							}
							
							// The fade to black is started early by one fade duration, so the
							// screen is fully black just as the clip ends. With a 10 s clip and
							// fadeSpeed 3, it starts after 10 - 0.333 = 9.667 s.
							StartCoroutine(WaitToActivateEndFade(myTransform.GetChild(0).animation[ myTransform.GetChild(0).animation.clip.name ].length - (1f / fadeSpeed)));
							// The failure notification is queued 4 s before the clip ends.
							StartCoroutine(WaitToShowFailNotification(myTransform.GetChild(0).animation[ myTransform.GetChild(0).animation.clip.name ].length -4f));
						}
						else
						{
							//Hide borders to end destroyed camera event object perfectly
							if(topBorder != null)
							{
								topBorder.guiTexture.color = new Color(1f,1f,1f, 0f);
							}
							
							if(bottomBorder != null)
							{
								bottomBorder.guiTexture.color = new Color(1f,1f,1f, 0f);
							}
							
							//Switch cameras when screen max faded
							if(mainCameraTransform != null){mainCameraTransform.camera.farClipPlane = LevelStatics.mainCameraClippinPlanesFar;}
							myTransform.GetChild(0).camera.enabled = false;
							
							//Return back AudioListenerMaker to main camera from event point
							if(audioListenerPositionGameObjectAfterAnimation != null && mainCameraTransform != null)
							{
								if(mainCameraTransform.GetComponent<AudioListenerMaker>() != null)
								{
									mainCameraTransform.GetComponent<AudioListenerMaker>().SetCameraEventPointFollow( audioListenerPositionGameObjectAfterAnimation.transform );
								}
							}
						
							levelEndCheck.EndTimedMissionFromAnimatedCameraEvent();
						}
					}
				}
				else
				{
					fadeAlpha -= Time.fixedDeltaTime * fadeSpeed;
					if(fadeAlpha <= 0f)
					{
						fadeAlpha = 0f;
						fadeFlag = false;
						
						if(endEventFlag == false)
						{
							endEventFlag = true;
							// This ends the first pass of the end event. fadeFlag is reset, and
							// FixedUpdate stays idle until WaitToActivateEndFade sets isActive
							// again. The second pass then fades in, switches back to the main
							// camera, ends the mission and destroys everything.
							isActive = false;
						}
						else
						{
							//AudioListenerMaker may once again follow main camera after cinema event animation carera is destroyed
							if(mainCameraTransform != null)
							{
								if(mainCameraTransform.GetComponent<AudioListenerMaker>() != null)
								{
									mainCameraTransform.GetComponent<AudioListenerMaker>().StopCameraEventPointFollow();
								}
							}
							
							Destroy(topBorder.gameObject);
							Destroy(bottomBorder.gameObject);
							
							Destroy(fade.gameObject);
							
							Destroy(this.gameObject);
						}
					}
				}
			}
		}
	}
	

	
	public void ActivateEndEvent(LevelEndCheck levelEndCheck, Transform mainCameraTransform)
	{
		this.levelEndCheck = levelEndCheck;
		this.mainCameraTransform = mainCameraTransform; //Feed camera for example so that AudioListenerMaker can pick it's point

		// The end event waits 2.4 s before it begins.
		StartCoroutine(WaitToActivateEndEvent(2.4f));
		
	}
	
	IEnumerator WaitToActivateEndEvent(float seconds)
	{	
		yield return new WaitForSeconds(seconds);
		
		// It needs exactly one child, with both animation and camera. Otherwise isActive stays
		// false and the end event never runs.
		if(myTransform.childCount == 1 && myTransform.GetChild(0).animation != null && myTransform.GetChild(0).camera != null)
		{
			startOrEndFlag = false;
			
			
			
			MakeBorders();
			
			// The fade is enabled at once, so FixedUpdate starts fading to black right away.
			if(fade != null){fade.guiTexture.enabled = true;}
			isActive = true;
		}
	}
	
	IEnumerator WaitToActivateEndFade(float seconds)
	{	
		yield return new WaitForSeconds(seconds);
		
		if(fade != null){fade.guiTexture.enabled = true;}
		isActive = true;
	}

	IEnumerator WaitToShowFailNotification(float seconds)
	{	
		yield return new WaitForSeconds(seconds);
		
		//Show level failed notification
		float startY = 100f;
		// The notification is moved down by 45 px per unit that the camera is narrower than 2.39.
		// A 16:9 camera gives (2.39 - 1.778) * 45 = 27.5, so startY is 72.5.
		float adjustRatio = GetAspectRatio() - transform.GetChild(0).camera.aspect;
		
		startY -= adjustRatio * 45f;
		
		NotificationMessage missionCriticals = new NotificationMessage(TextManager.GetText("NOTIFICATION_MISSION_FAILED"), GameSettings.notificationMissionFailOrSuccessTime, new Vector3(12.5f, startY, 0f), true, NotificationMessage.MessagePriority.Normal, "missionnegativeez");
		NotificationManagerNew.AddNotificationMessageToQueue("finalmessage", missionCriticals);

	}
	
	
	
	public void ActivateStartEvent(SpawnSoldiersToStart spawnSoldiersToStart, Transform mainCameraTransform)
	{
		if(myTransform.childCount == 1 && myTransform.GetChild(0).animation != null && myTransform.GetChild(0).camera != null)
		{
			startOrEndFlag = true;
			
			
			
			this.spawnSoldiersToStart = spawnSoldiersToStart;
			this.mainCameraTransform = mainCameraTransform; //Feed camera for example so that AudioListenerMaker can pick it's point
			
			//Switch cameras when screen fades on
			if(this.mainCameraTransform != null){this.mainCameraTransform.camera.farClipPlane = GameSettings.mainCameraShortClippinPlaneFar;}
			myTransform.GetChild(0).camera.enabled = true;
			myTransform.GetChild(0).animation.Play();
			
			// The coroutine is started by name and gets the same early-fade timing as the end
			// event.
			StartCoroutine("WaitToActivateStartFade", myTransform.GetChild(0).animation[ myTransform.GetChild(0).animation.clip.name ].length - (1f / fadeSpeed));
			
			// Borders must exist before the bar alpha is set below. MakeBorders creates them at
			// alpha 0.
			MakeBorders();
			
			//AudioListenerMaker follows camera event point during animation
			if(this.mainCameraTransform != null)
			{
				if(this.mainCameraTransform.GetComponent<AudioListenerMaker>() != null)
				{
					if(myTransform.GetChild(0) != null)
					{
						this.mainCameraTransform.GetComponent<AudioListenerMaker>().SetCameraEventPointFollow(myTransform.GetChild(0));
					}
				}
			}
			
			//Make black bars though
			if(topBorder != null)
			{
				topBorder.guiTexture.color = new Color(1f,1f,1f, 1f);
			}
			
			if(bottomBorder != null)
			{
				bottomBorder.guiTexture.color = new Color(1f,1f,1f, 1f);
			}
		}
	}
	
	IEnumerator WaitToActivateStartFade(float seconds)
	{	
		yield return new WaitForSeconds(seconds);
		
		if(fade != null){fade.guiTexture.enabled = true;}
		isActive = true;
	}
	
	private void MakeBorders()
	{
		
		//Hide border object and instantiate 2 new ones that comprise top and bottom parts so that the object may be resized
		if(border != null && border.guiTexture != null)
		{
			border.guiTexture.enabled = false;
			
			// The template stays hidden. Separate copies are made for the top bar, the bottom bar
			// and the fade so each can be sized on its own.
			topBorder = Instantiate(border, new Vector3(0.5f, 0.5f, 0f), border.rotation) as Transform;
			bottomBorder = Instantiate(border, new Vector3(0.5f, 0.5f, 0f), border.rotation) as Transform;
			
			Rect pixelInset = topBorder.guiTexture.pixelInset;
			
			pixelInset.width = Screen.width + 20f; //actual screen area is wider so that border is perfect => added
				// Bar height is half the space left above and below a 2.39 picture, plus 10 px. At
				// 1920x1080 the width is 1940, and 1940 / 2.39 = 811.7. That gives (1080 - 811.7)
				// / 2 + 10 = 144.2.
				pixelInset.height = (Screen.height - pixelInset.width / (aspectRatio)) * 0.5f + 10f;
			
			pixelInset.x = pixelInset.width * -0.5f;
			pixelInset.y = pixelInset.height * -0.5f;
			
			// The inset is relative to the screen centre, so y works out to Screen.height / 2 -
			// height + 5. At 1080 that is 540 - 144.2 + 5 = 400.8, putting the bar from 400.8 to
			// 545, past the top edge.
			pixelInset.y += Screen.height * 0.5f - pixelInset.height * 0.5f + 5f; //5 pixels on top
			
			topBorder.guiTexture.pixelInset = pixelInset;
			topBorder.guiTexture.color = new Color(1f,1f,1f, 0f);
			topBorder.guiTexture.enabled = true;
			
			pixelInset.y = pixelInset.height * -0.5f;
			// This mirrors the top bar. At 1080, y is -545 and the bar spans -545 to -400.8.
			pixelInset.y -= Screen.height * 0.5f - pixelInset.height * 0.5f + 5f; //5 pixels on bottom
			
			bottomBorder.guiTexture.pixelInset = pixelInset;
			bottomBorder.guiTexture.color = new Color(1f,1f,1f, 0f);
			bottomBorder.guiTexture.enabled = true;
		
			//Make also fade texture
			fade = Instantiate(border, new Vector3(0.5f, 0.5f, 0f), border.rotation) as Transform;
			
			pixelInset = fade.guiTexture.pixelInset;
			
			pixelInset.width = Screen.width + 10f; //actual screen area is wider so that border is perfect => added
			pixelInset.height = Screen.height + 10f;
			pixelInset.x = pixelInset.width * -0.5f;
			pixelInset.y = pixelInset.height * -0.5f;
			
			fade.guiTexture.pixelInset = pixelInset;
			
			fadeAlpha = 0f;
			fade.guiTexture.color = new Color(1f,1f,1f, fadeAlpha); //color.a = alpha			
			
		}
		
	}
	
	public float GetAspectRatio()
	{
		return aspectRatio;
	}
	
}
