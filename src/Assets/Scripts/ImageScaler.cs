using UnityEngine;

//Scales images that respects the aspect ratio.
//Used because the assets are scaled/not scaled to be the same size as they are on a iPhone 4 screen.
//So on an iPad, the images thus should be scaled by 2.
[ExecuteInEditMode]
public class ImageScaler : MonoBehaviour {

	public bool invertX; //invert or not
	public bool invertY;
	public float scaleX = -1; //scale based on X axis, -1 if not used
	public float scaleY = -1; //scale based on Y axis, -1 if not used

	float width = 1; //width in pixels
	float height = 1; //height in pixels

	void Start () {
		// Uses the size of the whole texture on the shared material, not of the single image.
		float w = transform.renderer.sharedMaterial.GetTexture("_MainTex").width; //get the atlas width for scaling respecting aspect ratio
		float h = transform.renderer.sharedMaterial.GetTexture("_MainTex").height; // get the atlas height for scaling respecting aspect ratio

		//Scale by X axis
		if ( scaleX > 0) {
			// Height follows the atlas aspect: a 1024x512 atlas with scaleX 2 gives (2, 1, 1).
			float _scaleX = scaleX;
			float _scaleY = scaleX;
			if ( invertX == true) _scaleX = -scaleX; //for inverting
			if ( invertY == true ) _scaleY = -scaleX; //for inverting
			//Scale it so it respects the assets aspect ratio
			transform.localScale = new Vector3( _scaleX, _scaleY*(h/w), 1);
		}

		//Scale by Y axis
		if ( scaleY > 0) {
			// Runs after the X branch, so scaleY wins when both are above 0.
			float _scaleX = scaleY;
			float _scaleY = scaleY;
			if ( invertX == true) _scaleX = -scaleY;
			if ( invertY == true ) _scaleY = -scaleY;
			transform.localScale = new Vector3( _scaleX*(w/h), _scaleY, 1);
		}
	}
	
	void Update () {
	}
}
