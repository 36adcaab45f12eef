using UnityEngine;

// On the object tagged "LevelLoader": brings its loading picture (its children) in front of the menu and loads the level.
public class LevelLoad : MonoBehaviour
{
	const float distanceFrom2DCamera = 1.0f;

	public void LoadAs2D(string levelName)
	{
		Camera camera2D = CameraSelector.GetOrtho();
		if (camera2D != null)
		{
			transform.position = camera2D.transform.position + new Vector3(0, 0, distanceFrom2DCamera);
		}
		Load(levelName, transform.position.z);
	}

	public void Load(string levelName, float z)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, z);
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(true);
		}
		Application.LoadLevel(levelName);
	}
}
