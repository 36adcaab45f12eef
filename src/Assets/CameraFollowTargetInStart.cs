using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Camera/CameraFollowTargetInStart")]
public class CameraFollowTargetInStart : MonoBehaviour
{
    private Transform myTransform;

    private Transform target;
    
    private float distance = 42.0f;
    private float startDistance;
    private float endDistance;
    
    private float centerDistance = 1.0f;
    private float startCenterDistance;
    private float endCenterDistance;
    
    private float centerOffsetVertical = 1.0f;
    private float startCenterOffsetVertical;
    private float endCenterOffsetVertical;

    private float height = 33.0f;
    private float startHeight;
    private float endHeight;

    public float heightDamping = 3.0f;
    public float moveDamping = 1.5f;
    private Vector3 wantedPoint;

    /// <summary>
    /// The bars cover whatever lies outside a 2.39:1 frame.
    /// </summary>
    private float aspectRatio = 2.39f;
    public Transform border;
    private Transform topBorder;
    private Transform bottomBorder;
    private float topBorderStartPixelInsetY;
    private float topBorderEndPixelInsetY;
    private float bottomBorderStartPixelInsetY;
    private float bottomBorderEndPixelInsetY;

    public float fadeSpeed = 0.4f;
    private bool isActive = false;
    private bool isMainCameraDisabled = false;
    private bool isFadeDone = false;
    private float myFadeSpeed;
    private float fadeAlpha;

    private SpawnSoldiersToStart.ComeToFieldType comeToFieldType = SpawnSoldiersToStart.ComeToFieldType.Instantly;

    private InGameButtonsNew inGameButtonsNew;
    private Camera myMainCamera;

    private bool isCameraFollowingVehicle = false;

    private void Awake()
    {
        myTransform = transform;
        // If no main camera is found, the target lookup, camera switch and handover steps are all
        // skipped.
        if (Camera.mainCamera != null)
        {
            myMainCamera = Camera.mainCamera;
        }
        
    }

    private void Start()
    {
        GameObject settings = GameObject.FindGameObjectWithTag("Settings");
        if (settings != null)
        {
            LevelSettings lvlSettings = settings.GetComponent<LevelSettings>();
            if (lvlSettings != null)
            {
                lvlSettings.InstantiateFog(myTransform, LevelSettings.CameraType.FollowTargetInStart);
            }
        }
    
        if (myMainCamera != null)
        {
            target = myMainCamera.GetComponent<CameraFollowTarget>().target;
        }

        if (target != null)
        {
            wantedPoint.x = target.transform.position.x;
            wantedPoint.y = target.transform.position.y;
            wantedPoint.z = target.transform.position.z;
        }
        
        if (border != null && border.guiTexture != null)
        {
            myFadeSpeed = fadeSpeed;
            
            border.guiTexture.enabled = false;

            topBorder = (Transform)Instantiate(border, new Vector3(0.5f, 0.5f, 0.0f), border.rotation);
            bottomBorder = (Transform)Instantiate(border, new Vector3(0.5f, 0.5f, 0.0f), border.rotation);

            Rect f = topBorder.guiTexture.pixelInset;

            // fix size mismatch
            f.width = Screen.width + 20.0f;
            // Example at 1280x720: width 1300, 1300 / 2.39 ≈ 543.9, (720 - 543.9) / 2 ≈ 88, plus
            // 10 gives ≈ 98 pixels.
            f.height = (Screen.height - f.width * (1 / aspectRatio)) * 0.5f + 10.0f;

            // The bars sit at viewport (0.5, 0.5), so pixelInset is measured from screen centre.
            f.x = f.width * -0.5f;
            f.y = f.height * -0.5f;
            // Resolves to y = H/2 - h + 5, so the bar's top edge lies 5 pixels above the screen
            // top. At 720 with h ≈ 98, y ≈ 267.
            f.y += Screen.height * 0.5f - f.height * 0.5f + 5.0f; // + 5.0f because of size mismatch fix

            topBorder.guiTexture.pixelInset = f;
            topBorder.guiTexture.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            topBorder.guiTexture.enabled = true;

            f.y = f.height * -0.5f;
            // Resolves to y = -H/2 - 5, mirroring the top bar below the screen bottom.
            f.y -= Screen.height * 0.5f - f.height * 0.5f + 5.0f; // + 5.0f because of size mismatch fix

            bottomBorder.guiTexture.pixelInset = f;
            bottomBorder.guiTexture.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            bottomBorder.guiTexture.enabled = true;

            topBorderStartPixelInsetY = topBorder.guiTexture.pixelInset.y;
            // At the end of the blend each bar has moved its own height outward and is fully off
            // screen.
            topBorderEndPixelInsetY = topBorderStartPixelInsetY + topBorder.guiTexture.pixelInset.height;

            bottomBorderStartPixelInsetY = bottomBorder.guiTexture.pixelInset.y;
            bottomBorderEndPixelInsetY = bottomBorderStartPixelInsetY - bottomBorder.guiTexture.pixelInset.height;
            
            fadeAlpha = 1.0f;
        }

		GameObject soldierStartPoint = GameObject.FindGameObjectWithTag("SoldierStartPoint");
		if(soldierStartPoint != null)
		{
			SpawnSoldiersToStart startPoint = soldierStartPoint.GetComponent<SpawnSoldiersToStart>();
			if (startPoint != null)
			{
				comeToFieldType = startPoint.comeToFieldType;
			}
		}
    }

    private void LateUpdate()
    {
        // Read lazily because the main camera's target may still be unset when Start runs.
        if (target == null && myMainCamera != null)
        {
            target = myMainCamera.GetComponent<CameraFollowTarget>().target;
        }

        // Runs once, on the first frame the buttons exist: it hides them and schedules the camera
        // switch. The stored reference prevents repeats.
        if (inGameButtonsNew == null)
        {
            GameObject inGameButtonsGameObject = GameObject.FindGameObjectWithTag("InGameButtons");
            if (inGameButtonsGameObject != null)
            {
                inGameButtonsNew = inGameButtonsGameObject.GetComponentInChildren<InGameButtonsNew>();
                if (inGameButtonsNew != null)
                {
                    inGameButtonsNew.ChangeStateTo(InGameButtonsNew.InGameButtonState.ShowNothing);
                    StartCoroutine(WaitToDisableMainCamera());
                }
            }
        }

        // Blends only after EndFollow has set isActive and the main camera is disabled. fadeAlpha
        // falls 1 → 0 at 1 / fadeSpeed per second, so 0.4 gives a 0.4 s blend.
        if (isActive && isMainCameraDisabled && !isFadeDone)
        {
            fadeAlpha -= Time.deltaTime * (1 / myFadeSpeed);
            
            if (fadeAlpha <= 0.0f)
            {
                fadeAlpha = 0.0f;
                isFadeDone = true;
                
                // Delay before handover for each arrival type. Types not listed keep 1.3.
                float endTime = 1.3f;

                switch(comeToFieldType)
                {
                    case SpawnSoldiersToStart.ComeToFieldType.Boat:
                        endTime = 0.7f;
                        break;
                    case SpawnSoldiersToStart.ComeToFieldType.Helicopter:
                        endTime = 0.8f;
                        break;
                    case SpawnSoldiersToStart.ComeToFieldType.Instantly:
                        endTime = 1.0f;
                        break;
                    case SpawnSoldiersToStart.ComeToFieldType.InstantlyVehicle:
                        endTime = 0.1f;
                        break;
                    case SpawnSoldiersToStart.ComeToFieldType.Parachute:
                        endTime = 1.3f;
                        break;
                }

                // isFadeDone closes this block, so WaitToEnd starts only once.
                StartCoroutine(WaitToEnd(endTime));
            }

            if (topBorder != null)
            {
                Rect r = topBorder.guiTexture.pixelInset;
                // Bars and framing share the same t = 1 - fadeAlpha, so they finish together.
                r.y = Mathf.Lerp(topBorderStartPixelInsetY, topBorderEndPixelInsetY, 1.0f - fadeAlpha);
                topBorder.guiTexture.pixelInset = r;
            }

            if (bottomBorder != null)
            {
                Rect r = bottomBorder.guiTexture.pixelInset;
                r.y = Mathf.Lerp(bottomBorderStartPixelInsetY, bottomBorderEndPixelInsetY, 1.0f - fadeAlpha);
                bottomBorder.guiTexture.pixelInset = r;
            }

            // Start and end values come from WaitToDisableMainCamera.
            distance = Mathf.Lerp(startDistance, endDistance, 1.0f - fadeAlpha);
            centerDistance = Mathf.Lerp(startCenterDistance, endCenterDistance, 1.0f - fadeAlpha);
            centerOffsetVertical = Mathf.Lerp(startCenterOffsetVertical, endCenterOffsetVertical, 1.0f - fadeAlpha);
            height = Mathf.Lerp(startHeight, endHeight, 1.0f - fadeAlpha);
        }
		        
        if (target != null)
        {
            if (!isCameraFollowingVehicle)
            {
                Vector3 wantedRotationPoint = target.transform.position + target.transform.TransformDirection(Vector3.forward) * centerDistance + Vector3.back * centerOffsetVertical;

                wantedPoint = Vector3.Lerp(wantedPoint, wantedRotationPoint, moveDamping * Time.deltaTime);

                float wantedHeight = wantedRotationPoint.y + height;
                float currentHeight = myTransform.position.y;

                currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

                // Before activation the camera snaps to the undamped point. wantedPoint keeps
                // tracking all along, so switching to the damped path doesn't jump.
                if (!isActive)
                {
                    myTransform.position = wantedRotationPoint;
                }
                else
                {
                    myTransform.position = wantedPoint;
                }

                myTransform.position -= Vector3.forward * distance;
                
                if (!isActive)
                {
                    myTransform.position = new Vector3(myTransform.position.x, wantedHeight, myTransform.position.z);
                }
                else
                {
                    myTransform.position = new Vector3(myTransform.position.x, currentHeight, myTransform.position.z);
                }

                if (!isActive)
                {
                    myTransform.LookAt(wantedRotationPoint);
                }
                else
                {
                    myTransform.LookAt(wantedPoint);
                }
            }
            else
            {
                // FOR CAM FOLLOWING VEHICLE

                Vector3 wantedRotationPoint = target.transform.position + target.transform.TransformDirection(Vector3.forward) * centerDistance + Vector3.back * centerOffsetVertical;

                // Vehicle framing is undamped and has no LookAt, so the rotation is left as it is.
                float wantedHeight = wantedRotationPoint.y + height;

                myTransform.position = wantedRotationPoint;

                myTransform.position -= Vector3.forward * distance;

                myTransform.position = new Vector3(myTransform.position.x, wantedHeight, myTransform.position.z);
            }
        }
    }

    private IEnumerator WaitToDisableMainCamera()
    {
        yield return new WaitForFixedUpdate();
        if (myMainCamera != null)
        {
            // Start values are this camera's current framing, possibly set by SetValues. End
            // values come from the main camera's follow component.
            startDistance = distance;

            if (isCameraFollowingVehicle)
            {
                CameraFollowTargetVehicle cam = myMainCamera.transform.GetComponent<CameraFollowTargetVehicle>();
                endDistance = cam.distance;

                startCenterDistance = centerDistance;
                endCenterDistance = cam.centerDistance;

                startCenterOffsetVertical = centerOffsetVertical;
                endCenterOffsetVertical = cam.centerOffsetVertical;

                startHeight = height;
                endHeight = cam.height;
            }
            else
            {
                CameraFollowTarget cam = myMainCamera.transform.GetComponent<CameraFollowTarget>();
                endDistance = cam.distance;

                startCenterDistance = centerDistance;
                endCenterDistance = cam.centerDistance;

                startCenterOffsetVertical = centerOffsetVertical;
                endCenterOffsetVertical = cam.centerOffsetVertical;

                startHeight = height;
                endHeight = cam.height;
            }
            

            myMainCamera.transform.GetComponent<CameraZoom>().isZoomingAllowed = false;

            // Re-enabled in WaitToEnd once the blend and delay are over.
            myMainCamera.enabled = false;
            isMainCameraDisabled = true;
        }
    }

    private IEnumerator WaitToEnd(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // The level counts as running only from here. CameraFollowTarget's one-time retarget waits
        // for this flag.
        LevelStatics.isLevelGameOn = true;

        if (Application.loadedLevelName == "boot_camp")
        {
            GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");

            if (levelEnd != null)
            {
                BootCamp temp = levelEnd.GetComponent<BootCamp>();

                if (temp != null)
                {
                    temp.ActivateTutorialMovePoint();
                }
            }
        }

        if (myMainCamera != null)
        {
            myMainCamera.enabled = true;
            myMainCamera.transform.GetComponent<CameraZoom>().isZoomingAllowed = true;
            // Bounds are measured now that the main camera renders with its own framing.
            // SetCameraBounds ignores later calls.
            myMainCamera.transform.GetComponent<CameraFollowTarget>().SetCameraBounds();

            if (!isCameraFollowingVehicle)
            {
                myMainCamera.transform.GetComponent<CameraFollowTarget>().EnableFog();
            }
            else
            {
                myMainCamera.transform.GetComponent<CameraFollowTargetVehicle>().EnableFog();
            }
        }
        
        // This is the intro camera's own Camera component.
        camera.enabled = false;

        GameObject inGameButtonsGameObject = GameObject.FindGameObjectWithTag("InGameButtons");
        if (inGameButtonsGameObject != null)
        {
            InGameButtonsNew inGameButtonsNew = inGameButtonsGameObject.GetComponentInChildren<InGameButtonsNew>();
            if (inGameButtonsNew != null)
            {
                inGameButtonsNew.ChangeStateTo(InGameButtonsNew.InGameButtonState.ButtonsOnly);
            }
        }

        if (bottomBorder != null)
        {
            Destroy(bottomBorder.gameObject);
        }
        if (topBorder != null)
        {
            Destroy(topBorder.gameObject);
        }

        // Removes the intro camera object after its bars have been destroyed.
        Destroy(transform.gameObject);
    }

    /// <summary>
    /// Passing exactly 0 starts the blend at once; any other value delays it by that many seconds.
    /// </summary>
    public void EndFollow(float seconds = 0.0f)
    {
        if (seconds == 0.0f)
        {
            EndSkipCinematicCameraFade();
            isActive = true;
        }
        else
        {
            StartCoroutine(WaitToEndFollow(seconds));
        }
    }

    private IEnumerator WaitToEndFollow(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        EndSkipCinematicCameraFade();
        isActive = true;
    }

    private void EndSkipCinematicCameraFade()
    {
        GameObject fadeController = GameObject.FindGameObjectWithTag("SkipCinematicCamera");
        if (fadeController != null)
        {
            SkipCinematicCamera skipCinematicCamera = fadeController.GetComponent<SkipCinematicCamera>();
            if (skipCinematicCamera != null)
            {
                skipCinematicCamera.EndFade();
            }
        }
    }

    /// <summary>
    /// When the level number is 29, height is forced to 40 whatever is passed in.
    /// </summary>
    public void SetValues(float distance, float centerDistance, float centerOffsetVertical, float height, float moveDamping, float heightDamping, bool isCameraFollowingVehicle)
    {
        this.distance = distance;
        this.centerDistance = centerDistance;
        this.centerOffsetVertical = centerOffsetVertical;
        this.height = height;
        this.moveDamping = moveDamping;
        this.heightDamping = heightDamping;
        this.isCameraFollowingVehicle = isCameraFollowingVehicle;

        GameObject settings = GameObject.FindGameObjectWithTag("Settings");
        if (settings != null)
        {
            LevelSettings lvlSettings = settings.GetComponent<LevelSettings>();
            if (lvlSettings != null)
            {
                int levelNumber = lvlSettings.levelNumber; 
                if(levelNumber == 29)
                {
                    this.height = 40.0f;
                }
            }
        }
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    public float GetAspectRatio()
    {
        return aspectRatio;
    }
}
