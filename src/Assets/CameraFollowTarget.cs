using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Camera/CameraFollowTarget")]
public class CameraFollowTarget : MonoBehaviour
{
    private Transform myTransform;

    public Transform target;
    public float distance = 110.0f;
    public float centerDistance = 20.0f;
    
    //Down from center
    public float centerOffsetVertical = 5.0f;

    public float height = 75.0f;
    public float heightDamping = 2.0f;
    public float moveDamping = 1.2f;
    private Vector3 wantedPoint;

    private Vector3 cameraPan = new Vector3(0.0f, 0.0f, 0.0f);

	private float cameraMinX = -1000.0f;
	private float cameraMaxX = 1000.0f;
	private float cameraMinZ = -1000.0f;
	private float cameraMaxZ = 1000.0f;

    /// <summary>
    /// These are added to the limits computed in SetCameraBounds. A positive Min or a negative Max
    /// pulls that limit inward.
    /// </summary>
    public float boundsOffsetMinX = 1.0f;
    public float boundsOffsetMaxX = -1.0f;
    public float boundsOffsetMinZ = 1.0f;
    public float boundsOffsetMaxZ = -1.0f;

    public float getNewTargetCooldown = 4.0f;
    private float getNewTargetCooldownCounter;

    private bool isTargetSearched = false;
	private bool isCameraBoundsSet = false;
	public GameObject levelBoundsTestCollider;
	private GameObject myLevelBoundsTestCollider;

	private float lastShakeTime;

    private GameObject fog;
    public bool isHelicopterMission = false;

    private void Awake()
    {
        myTransform = transform;
        // Set in Awake so the camera is registered before any Start in the scene runs.
        LevelStatics.myMainCamera = myTransform.camera;
    }

    private void Start()
    {
        GameObject settings = GameObject.FindGameObjectWithTag("Settings");
        if (settings != null)
        {
            LevelSettings lvlSettings = settings.GetComponent<LevelSettings>();
            if (lvlSettings != null)
            {
                fog = lvlSettings.InstantiateFog(myTransform, LevelSettings.CameraType.Main);
                // The fog is created hidden. EnableFog turns it on when the intro camera hands
                // over control.
                DisableFog();
            }
        }
        // Seeds the damped point at the target so the first frames don't sweep in from the origin.
        // This line requires target to be assigned before Start.
        wantedPoint.x = target.transform.position.x;
        wantedPoint.y = target.transform.position.y;
        wantedPoint.z = target.transform.position.z;

        getNewTargetCooldownCounter = getNewTargetCooldown;

        // Backdating the last shake lets LateUpdate's LookAt run from the first frame instead of
        // waiting one shake period.
        lastShakeTime = Time.time - GameSettings.cameraShakeTime;
    }

    private IEnumerator WaitToSetFirstCameraTarget(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        GameObject cameraTarget = GameObject.FindGameObjectWithTag("Soldier");
        SetTarget(cameraTarget.transform);
    }


	private void LateUpdate ()
	{
        // With no target, the tag search runs at most once per getNewTargetCooldown seconds
        // instead of every frame.
        if (!target)
        {
            GetNewTargetCooldownCounter();
            if (getNewTargetCooldownCounter <= 0.0f)
            {
                getNewTargetCooldownCounter = getNewTargetCooldown;
                GetNewTarget();
            }
            return;

        }

        // Once the level is running, the first soldier found replaces the assigned target. This
        // happens only once, because SetTarget and GetNewTarget both set isTargetSearched.
        if (!isTargetSearched && LevelStatics.isLevelGameOn)
        {
            GetNewTarget();
        }
    
        // Aim point is centerDistance ahead along the target's facing, then centerOffsetVertical
        // along world -Z. Example: a target at the origin facing +X with 20 and 5 gives (20, 0,
        // -5).
        Vector3 wantedRotationPoint = target.transform.position + target.transform.TransformDirection(Vector3.forward) * centerDistance + Vector3.back * centerOffsetVertical;

        // Lerping by rate * deltaTime approaches exponentially. With moveDamping 1.2 at 60 fps,
        // the point closes about 2% of the gap per frame.
        wantedPoint = Vector3.Lerp(wantedPoint, wantedRotationPoint, moveDamping * Time.deltaTime);
        
        // Height is damped separately, starting from the camera's own y, so vertical and
        // horizontal follow at different rates.
        float wantedHeight = wantedRotationPoint.y + height;
        float currentHeight = myTransform.position.y; 

        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        myTransform.position = wantedPoint;

        // Helicopter missions swing behind the target's yaw at a fixed rate of 3. Other missions
        // keep the offset along world -Z, so the view never rotates.
        if (isHelicopterMission)
        {
            float wantedRotationAngle = target.eulerAngles.y;
            float currentRotationAngle = transform.eulerAngles.y;
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, 3.0f * Time.deltaTime);
            Quaternion currentRotation = Quaternion.Euler(0.0f, currentRotationAngle, 0.0f);
                        
            myTransform.position -= currentRotation * Vector3.forward * distance;
        }
        else
        {
            myTransform.position -= Vector3.forward * distance;
        }
                
        // Pan is added after damping, so panning takes effect immediately rather than being
        // smoothed.
        myTransform.position = new Vector3(myTransform.position.x, currentHeight, myTransform.position.z) + cameraPan;
        
        // While a shake runs, iTween drives the rotation. Skipping LookAt for cameraShakeTime
        // keeps it from overwriting the shake.
        if (Time.time >= lastShakeTime + GameSettings.cameraShakeTime)
        {
            myTransform.LookAt(wantedPoint + cameraPan);
        }

		// limit X coordinate
		if (myTransform.position.x < cameraMinX)
		{
			// Clamping runs last, after pan and LookAt, so the position always ends inside the
			// limits. The rotation is not recomputed after the clamp.
			Vector3 newPosition = myTransform.position;
			newPosition.x = cameraMinX;
			myTransform.position = newPosition;

		}
		else if (myTransform.position.x > cameraMaxX)
		{
			Vector3 newPosition = myTransform.position;
			newPosition.x = cameraMaxX;
			myTransform.position = newPosition;
		}

		// limit Z coordinate
		if (myTransform.position.z < cameraMinZ)
		{
			Vector3 newPosition = myTransform.position;
			newPosition.z = cameraMinZ;
			myTransform.position = newPosition;
		}
		else if (myTransform.position.z > cameraMaxZ)
		{
			Vector3 newPosition = myTransform.position;
			newPosition.z = cameraMaxZ;
			myTransform.position = newPosition;
		}
	}

    public void SetTarget(Transform clickedTarget)
    {
        // Marking the target as searched stops LateUpdate's one-time automatic retarget from
        // replacing a target chosen here.
        isTargetSearched = true;
        target = clickedTarget;
    }

    public void GetNewTarget()
    {
        // Takes whichever soldier the search lists first, without checking whether it is dead. If
        // none are found, both target and flag stay unchanged.
        GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
        if (soldiers != null && soldiers.Length > 0)
        {
            isTargetSearched = true;
            target = soldiers[0].transform;
        }
    }

    public void ResetTarget()
    {
        // If no soldier is found now, the zeroed counter makes the next targetless LateUpdate
        // search again at once.
        getNewTargetCooldownCounter = 0.0f;
        GetNewTarget();
    }

    private void GetNewTargetCooldownCounter()
    {
        getNewTargetCooldownCounter -= Time.deltaTime;
    }

    public void SetCameraPanning(Vector3 panning)
    {
        cameraPan = panning;
    }

    public Vector3 GetCameraPanning()
    {
        return cameraPan;
    }

    public void TranslateCameraPanning(Vector3 panning)
    {
        // A step is applied whole or dropped, never clipped. x must stay strictly within ±30, z
        // below 20 and y above -20.
        if (cameraPan.x + panning.x < 30.0f &&
            cameraPan.x + panning.x > -30.0f &&
            cameraPan.z + panning.z < 20.0f &&
            cameraPan.y + panning.y > -20.0f)
        {
            cameraPan += panning;
        }
    }
    
    /// <summary>
    /// Returns true when this frame's camera position would lie more than 0.1 outside the limits.
    /// The margin keeps a position clamped exactly onto a limit from counting as outside. With no
    /// target it advances the retarget cooldown like LateUpdate and returns false.
    /// </summary>
    private bool CheckCameraPanningBounds()
    {
        if (!target)
        {
            GetNewTargetCooldownCounter();
            if (getNewTargetCooldownCounter <= 0.0f)
            {
                getNewTargetCooldownCounter = getNewTargetCooldown;
                GetNewTarget();
            }
            return false;
        }

        Vector3 wantedRotationPoint = target.transform.position + target.transform.TransformDirection(Vector3.forward) * centerDistance;

        Vector3 tempWantedPoint = wantedPoint;
        Transform tempTransform = myTransform;

        tempWantedPoint = Vector3.Lerp(tempWantedPoint, wantedRotationPoint, moveDamping * Time.deltaTime);

        float wantedHeight = wantedRotationPoint.y + height;
        float currentHeight = myTransform.position.y;

        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        tempTransform.position = wantedPoint;

        tempTransform.position -= Vector3.forward * distance;

        tempTransform.position = new Vector3(tempTransform.position.x, currentHeight, tempTransform.position.z) + cameraPan;

        tempTransform.LookAt(wantedPoint + cameraPan);

        // limit X coordinate
        if (tempTransform.position.x < cameraMinX - 0.1f)
        {
            return true;
        }
        else if (tempTransform.position.x > cameraMaxX + 0.1f)
        {
            return true;
        }

        // limit Z coordinate
        if (tempTransform.position.z < cameraMinZ - 0.1f)
        {
            return true;
        }
        else if (tempTransform.position.z > cameraMaxZ + 0.1f)
        {
            return true;
        }
        return false;
    }

    public void Shake()
    {
        if (target != null)
        {
            // Falls back to transform in case Shake runs before Awake has cached myTransform.
            Transform tempTransform = myTransform != null ? myTransform : transform;
            iTween.ShakeRotation(tempTransform.gameObject,
                                 new Vector3(GameSettings.cameraShakeX, GameSettings.cameraShakeY, GameSettings.cameraShakeZ),
                                 GameSettings.cameraShakeTime);
            // Recording the time suspends LookAt in LateUpdate for cameraShakeTime.
            lastShakeTime = Time.time;
        }
    }

    public void EnableFog()
    {
        if (fog != null && fog.transform.renderer != null)
        {
            fog.transform.renderer.enabled = true;
        }
    }

    public void DisableFog()
    {
        if (fog != null && fog.transform.renderer != null)
        {
            fog.transform.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Waits out a shake before retargeting. Without a given target it picks the first Soldier
    /// whose CharacterSoldier is not dead, and if all are dead the target is left unchanged.
    /// </summary>
    private IEnumerator WaitToSetCameraTarget(Transform tempTarget)
    {
        yield return new WaitForSeconds(GameSettings.cameraShakeTime);
        if (tempTarget != null)
        {
            SetTarget(tempTarget);
        }
        else
        {
            GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
            for (int i = 0; i < soldiers.Length; i++)
            {
                if (!soldiers[i].GetComponent<CharacterSoldier>().isDead)
                {
                    SetTarget(soldiers[i].transform);
                    break;
                }
            }
        }
    }

	/// <summary>
	/// Runs only once. Rays are cast from screen points to find how much ground the view covers,
	/// then the limits are set to the level extent shrunk by that coverage. The test collider
	/// exists only while the rays are cast.
	/// </summary>
	public void SetCameraBounds()
	{
        if(!isCameraBoundsSet)
        {
		    GameObject[] levelColliders = GameObject.FindGameObjectsWithTag("Terrain");
		
		    isCameraBoundsSet = true;
		
		    myLevelBoundsTestCollider = Instantiate(levelBoundsTestCollider,target.position,levelBoundsTestCollider.transform.rotation) as GameObject;
		
		    Vector3 topLeftPoint = Vector3.zero;
		    Vector3 topRightPoint = Vector3.zero;
            Vector3 borderPoint = Vector3.zero;
            Vector3 middleLeftPoint = Vector3.zero;
            Vector3 middleRightPoint = Vector3.zero;

            // Layer bit mask: rays hit only the SoldierBullets layer.
            int soldierBulletsLayerIndex = 1 << LayerMask.NameToLayer("SoldierBullets");
            
		    Ray ray = camera.ScreenPointToRay(new Vector2((float)Screen.width*0.0f,(float)Screen.height*1.0f));
		    RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, soldierBulletsLayerIndex))
			    topLeftPoint = hit.point;
		
		    ray = camera.ScreenPointToRay(new Vector2((float)Screen.width*1.0f,(float)Screen.height*1.0f));
		    hit = new RaycastHit();
		    if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, soldierBulletsLayerIndex))
			    topRightPoint = hit.point;

            ray = camera.ScreenPointToRay(new Vector2((float)Screen.width * 0.5f, (float)Screen.height * 0.5f));
            hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, soldierBulletsLayerIndex))
                borderPoint = hit.point;


            ray = camera.ScreenPointToRay(new Vector2((float)Screen.width * 0.5f, (float)Screen.height * 1.0f));
            hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, soldierBulletsLayerIndex))
                middleLeftPoint = hit.point;

            ray = camera.ScreenPointToRay(new Vector2((float)Screen.width * 0.5f, (float)Screen.height * 0.0f));
            hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, GameSettings.clickHitAccuracy, soldierBulletsLayerIndex))
                middleRightPoint = hit.point;

            // Z distance from the camera to the ground point at screen centre. It is subtracted
            // from both Z limits because the camera sits behind the point it looks at.
            float bottomOffset = borderPoint.z - myTransform.position.z;

	        float xOffset = 0.0f;
            // A missed ray leaves its point at Vector3.zero, which counts as no hit and leaves
            // that offset at 0. A real hit exactly at the origin is treated the same way.
            if (topLeftPoint != Vector3.zero && topRightPoint != Vector3.zero)
            {
                // Half the ground width seen along the top screen edge. Corners at x = -60 and x =
                // 60 give 60, which keeps the camera 60 units inside each side.
                xOffset = Vector3.Distance(topLeftPoint, topRightPoint) / 2.0f;
            }

            float zOffsetLeft = 0.0f;
            float zOffsetRight = 0.0f;
            if (borderPoint != Vector3.zero && middleLeftPoint != Vector3.zero)
            {
                zOffsetLeft = Vector3.Distance(borderPoint, middleLeftPoint);
            }
            if (borderPoint != Vector3.zero && middleRightPoint != Vector3.zero)
            {
                zOffsetRight = Vector3.Distance(borderPoint, middleRightPoint);
            }

            // Used when no Terrain object's name contains "Level". If several match, the last one
            // wins.
            float leftBorder = 300.0f;
            float rightBorder = 300.0f;
            float topBorder = 300.0f;
            float bottomBorder = 300.0f;

		    for(int i = 0; i < levelColliders.Length; i++)
		    {
                if (levelColliders[i].name.Contains("Level"))
                {
                    // Assumes the collider is centred on its transform, since bounds size is
                    // applied around transform.position.
                    leftBorder = levelColliders[i].transform.position.x - levelColliders[i].transform.collider.bounds.size.x / 2.0f;
                    rightBorder = levelColliders[i].transform.position.x + levelColliders[i].transform.collider.bounds.size.x / 2.0f;
                    topBorder = levelColliders[i].transform.position.z + levelColliders[i].transform.collider.bounds.size.z / 2.0f;
                    bottomBorder = levelColliders[i].transform.position.z - levelColliders[i].transform.collider.bounds.size.z / 2.0f;
                }
            }

            cameraMaxX = rightBorder - xOffset + boundsOffsetMaxX;
            cameraMinX = leftBorder + xOffset + boundsOffsetMinX;

            // Example: topBorder 200, zOffsetLeft 40, bottomOffset 70 and boundsOffsetMaxZ -1 give
            // cameraMaxZ 89.
            cameraMaxZ = topBorder - zOffsetLeft - bottomOffset + boundsOffsetMaxZ;
            cameraMinZ = bottomBorder + zOffsetRight - bottomOffset + boundsOffsetMinZ;

            Destroy(myLevelBoundsTestCollider);
        }
	}
}
