using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Menu/SkipCinematicCamera")]
public class SkipCinematicCamera : MonoBehaviour 
{
    private Transform myTransform;

    private UIActionBtn mySkipButtonUIActionBtn;

    private float timeToShowSkipButton = 0.0f;

    private float delayToHideSkipButton = 3.0f;

    private bool isSkipButtonPressed = false;

    private Transform mySkipButtonRendererTransform;
    private Color mySkipButtonRendererTransformColor;
	private float mySkipButtonRendererTransformFadeAlpha = 0.0f;

	private float mySkipButtonRendererTransformFadeSpeed = 2.0f;

	private bool isSkipButtonFade = false;

	private bool skipButtonFadeFlag = false;

	private bool canTakeSkip = true;


    public Transform blackPrefab;
    private Transform fade;
    private float fadeAlpha;
	//Fade In and Out
	private float fadeSpeed = 3;
    private bool fadeFlag;
    private bool isActive;

	void Awake ()
    {
		myTransform = transform;
	}
	
	void Start()
    {
        mySkipButtonUIActionBtn = myTransform.GetComponentInChildren<UIActionBtn>();
        // The button stays disabled until a touch reveals it.
        mySkipButtonUIActionBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);

        mySkipButtonRendererTransform = myTransform.FindChild("SkipButton");
        if (mySkipButtonRendererTransform != null && mySkipButtonRendererTransform.renderer != null && mySkipButtonRendererTransform.renderer.material != null)
        {
            mySkipButtonRendererTransformColor = mySkipButtonRendererTransform.renderer.material.color;
            // The skip button starts fully transparent.
            mySkipButtonRendererTransformColor.a = mySkipButtonRendererTransformFadeAlpha;
            mySkipButtonRendererTransform.renderer.material.color = mySkipButtonRendererTransformColor;
        }


        //We use fade as a hack to speed up the pan
        MakeFade();
	}

    void Update()
    {
        if (canTakeSkip)
        {
            if (!isSkipButtonPressed)
            {
                if (Pointer.IsPointerDown())
                {
                    // Each touch restarts the 3 s hide timer and the 0.1 s reveal delay; the
                    // string form lets StopCoroutine find it by name.
                    timeToShowSkipButton = Time.time;

                    StopCoroutine("WaitToActivateSkipButton");
                    StartCoroutine("WaitToActivateSkipButton", 0.1f);
                }
                else if (Time.time >= timeToShowSkipButton + delayToHideSkipButton)
                {
                    // No touch for 3 s starts fading the button out.
                    if (mySkipButtonUIActionBtn != null)
                    {
                        isSkipButtonFade = true;
                        skipButtonFadeFlag = true;
                    }
                }
            }

            if (isSkipButtonFade)
            {
                if (mySkipButtonRendererTransform != null && mySkipButtonRendererTransform.renderer != null && mySkipButtonRendererTransform.renderer.material != null)
                {
                    mySkipButtonRendererTransformColor.a = mySkipButtonRendererTransformFadeAlpha;
                    mySkipButtonRendererTransform.renderer.material.color = mySkipButtonRendererTransformColor;

                    // False fades the button in to 1; true fades it out to 0 and then disables it.
                    if (skipButtonFadeFlag == false)
                    {
                        // Uses fixedDeltaTime in Update; at 0.02 each frame adds 0.04, so a full
                        // fade takes 25 frames whatever the frame rate.
                        mySkipButtonRendererTransformFadeAlpha += Time.fixedDeltaTime * mySkipButtonRendererTransformFadeSpeed;
                        if (mySkipButtonRendererTransformFadeAlpha >= 1.0f)
                        {
                            mySkipButtonRendererTransformFadeAlpha = 1.0f;
                            skipButtonFadeFlag = true;
                            isSkipButtonFade = false;
                        }
                    }
                    else
                    {
                        mySkipButtonRendererTransformFadeAlpha -= Time.fixedDeltaTime * mySkipButtonRendererTransformFadeSpeed;
                        if (mySkipButtonRendererTransformFadeAlpha <= 0.0f)
                        {
                            mySkipButtonRendererTransformFadeAlpha = 0;
                            skipButtonFadeFlag = false;
                            isSkipButtonFade = false;

                            mySkipButtonUIActionBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
                        }
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (isActive == true)
        {
            if (fade != null)
                fade.guiTexture.color = new Color(1, 1, 1, fadeAlpha);

            // False fades to black, then speeds time up fivefold; true, set by EndFade, fades back
            // out and destroys the fade and this object.
            if (fadeFlag == false)
            {
                // Each fixed step adds 0.06 at speed 3, so the fade to black takes about 17 steps.
                fadeAlpha += Time.fixedDeltaTime * fadeSpeed;
                if (fadeAlpha >= 1.0f)
                {
                    fadeAlpha = 1.0f;
                    isActive = false;


                    // Fixed step scaled with timeScale keeps the same physics steps per real
                    // second: 0.02 × 5 = 0.1.
                    Time.timeScale = 5.0f;
                    Time.fixedDeltaTime = 0.02f * Time.timeScale;
                }
            }
            else
            {
                fadeAlpha -= Time.fixedDeltaTime * fadeSpeed;
                if (fadeAlpha <= 0.0f)
                {
                    fadeAlpha = 0.0f;

                    if (fade != null)
                        Destroy(fade.gameObject);
                    Destroy(gameObject);
                }
            }
        }
    }

    void MakeFade()
    {
        if (blackPrefab != null && blackPrefab.guiTexture != null)
        {
            // Disabled on the prefab so the instance starts hidden; it is enabled when the skip
            // fade begins.
            blackPrefab.guiTexture.enabled = false;

            Rect tempRect = blackPrefab.guiTexture.pixelInset;

            // GUITexture position is in viewport units, so 0.5, 0.5 centers it.
            fade = Instantiate(blackPrefab, new Vector3(0.5f, 0.5f, 0.0f), blackPrefab.rotation) as Transform;
            tempRect = fade.guiTexture.pixelInset;
            // Pads 10 px past the screen and centers the inset, e.g. 1280×720 gives 1290×730 at
            // -645, -365.
            tempRect.width = Screen.width + 10.0f;
            tempRect.height = Screen.height + 10.0f;
            tempRect.x = -tempRect.width * 0.5f;
            tempRect.y = -tempRect.height * 0.5f;

            fade.guiTexture.pixelInset = tempRect;

            fadeAlpha = 0.0f;

            fade.guiTexture.color = new Color(1.0f, 1.0f, 1.0f, fadeAlpha);
        }
    }

    IEnumerator WaitToActivateSkipButton(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // Rechecked because Skip may be pressed during the wait.
        if (!isSkipButtonPressed)
        {
            if (mySkipButtonUIActionBtn != null)
            {
                isSkipButtonFade = true;
                skipButtonFadeFlag = false;

                mySkipButtonUIActionBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
        }
    }

    public void Skip()
    {
        // Repeat presses are ignored after the first.
        if (!isSkipButtonPressed)
        {
            isSkipButtonPressed = true;
            SkipCameraEvent();
        }
    }

    public void SkipCameraEvent()
    {
        StopCoroutine("WaitToActivateStartFade");

        GameObject[] notifications = GameObject.FindGameObjectsWithTag("Notification");
        for (int i = 0; i < notifications.Length; i++)
        {
            // The substring matches either capitalization of the first letter.
            if (notifications[i].name.Contains("ission"))
            {
                Destroy(notifications[i]);
            }
        }

        StartCoroutine(WaitToActivateFade(0.1f));
    }

    IEnumerator WaitToActivateFade(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        //We capture the ship with tag then play its audio since it doesnt have a gameobject and we cant use dragcontrol.....
        GameObject soldierBoat = GameObject.FindGameObjectWithTag("SoldierBoat");
        if(soldierBoat != null && soldierBoat.audio != null)
        {
            soldierBoat.audio.Stop();
        }

        if (mySkipButtonUIActionBtn != null)
            mySkipButtonUIActionBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);

        if (fade != null)
            fade.guiTexture.enabled = true;

        // The next FixedUpdate starts the fade to black.
        isActive = true;
    }

    //This is caled by the last point of the Camera spline, sets the fade so that the next fixedUpdate, with isActive = true, it will take effect. There seems to be a bug where the spline endpoint
    //doesnt actually call the event or something, so initially we use SkipCameraEvnt, this seems to finish the fade for us
    public void EndFade()
    {
        isActive = true;
        fadeFlag = true;
        // Stops further skip input so the fade-out is not restarted.
        canTakeSkip = false;
        StopCoroutine("WaitToActivateSkipButton");
        mySkipButtonUIActionBtn.SetControlState(UIButton.CONTROL_STATE.DISABLED);

        // Restores normal speed and the 0.02 fixed step changed when the fade to black finished.
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }
}
