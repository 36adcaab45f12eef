/*
 * Stretches its object to cover a share of the orthographic camera's view. Start resets the scale
 * to one, measures the screen in world units, and divides that by the collider's size on each axis
 * whose scale entry is above zero.
 */
using UnityEngine;

public class AxisScaler : MonoBehaviour {
	public Vector2 scale;
	private Camera renderCamera;
	
	// Use this for initialization
	void Start () {
		transform.localScale = Vector3.one;
		renderCamera = CameraSelector.GetOrtho();
		
		Transform thisTransform = transform;
		float width = Mathf.Abs(renderCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)).x - renderCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x);
		float height = Mathf.Abs(renderCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)).y - renderCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y);
		
		Vector3 localScale = thisTransform.localScale;
		
		// Example: a view 20 units wide, a collider 2 units wide at scale one and scale.x of 0.5
		// give localScale.x = 20 / 2 * 0.5 = 5.
		if(scale.x > 0)
			localScale.x = width/((Transform)this.transform).collider.bounds.size.x * scale.x;
		
		if(scale.y > 0)
			localScale.y = height/((Transform)this.transform).collider.bounds.size.y * scale.y;
		
		thisTransform.localScale = localScale;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
