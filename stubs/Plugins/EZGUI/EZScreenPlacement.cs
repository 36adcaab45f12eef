// Replacement for the EZ GUI asset: EZScreenPlacement, which places its object at a point of the
// screen (pixels from the lower left corner, z the distance from the camera) when it starts.
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;
	public Vector3 screenPos;
	private bool isStarted = false;

	void Start()
	{
		if (renderCamera == null)
			foreach (Camera camera in Camera.allCameras)
				if (camera.orthographic) renderCamera = camera;
		transform.position = renderCamera.ScreenToWorldPoint(screenPos);
		isStarted = true;
	}

	public bool IsStarted()
	{
		return isStarted;
	}
}
