using UnityEngine;

// Places the object at a point of the screen (pixels from the lower left corner, z the distance from the camera).
public class IxmetecScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;
	public Vector3 screenPos;
	private bool isStarted = false;

	void Start()
	{
		if (renderCamera == null) renderCamera = CameraSelector.GetOrtho();
		transform.position = renderCamera.ScreenToWorldPoint(screenPos);
		isStarted = true;
	}

	public bool IsStarted()
	{
		return isStarted;
	}
}
