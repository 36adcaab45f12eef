using UnityEngine;

// Pinch zoom of the main camera: scales the follow camera's distance and height between near and far.
[AddComponentMenu("Troopers/Camera/CameraZoom")]
public class CameraZoom : MonoBehaviour
{
	public bool isZoomingAllowed = true;
	public float nearFactor = 0.5f;
	public float pinchSpeed = 0.004f;
	public float zoomDamping = 3.0f;
	
	private CameraFollowTarget cameraFollowTarget;
	private float farDistance;
	private float farHeight;
	private float zoom = 1.0f;
	private float wantedZoom = 1.0f;
	private float lastPinchDistance;
	
	void Start()
	{
		cameraFollowTarget = GetComponent<CameraFollowTarget>();
		farDistance = cameraFollowTarget.distance;
		farHeight = cameraFollowTarget.height;
	}
	
	void Update()
	{
		if(isZoomingAllowed && Input.touchCount == 2)
		{
			Touch[] touches = Input.touches;
			float pinchDistance = (touches[0].position - touches[1].position).magnitude;
			if(touches[0].phase != TouchPhase.Began && touches[1].phase != TouchPhase.Began)
			{
				wantedZoom = Mathf.Clamp(wantedZoom - (pinchDistance - lastPinchDistance) * pinchSpeed, nearFactor, 1.0f);
			}
			lastPinchDistance = pinchDistance;
		}
		
		zoom = Mathf.Lerp(zoom, wantedZoom, zoomDamping * Time.deltaTime);
		cameraFollowTarget.distance = farDistance * zoom;
		cameraFollowTarget.height = farHeight * zoom;
	}
	
	public void SetCameraNear(bool isNear)
	{
		wantedZoom = isNear ? nearFactor : 1.0f;
	}
}
