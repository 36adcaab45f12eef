using UnityEngine;

public class FPS : MonoBehaviour {

	public float updateInterval = 0.5f;
	public bool destroyFPSText;
	private float accum = 0.0f; //FPS accumulated over the interval
	private int frames  = 0; //Frames drawn over the interval
	private float timeleft; //Left time for current interval

	void  Awake (){
		if (destroyFPSText) {
			Destroy(gameObject);
		}
	}

	void  Start (){ 
		if( !guiText)
		{
			enabled = false;
			return; 
		}

		// GUIText uses viewport coordinates, so this sits near the top right.
		transform.position = new Vector3(0.8f, 1, 0);
		timeleft = updateInterval;  
	}

	void  Update (){
		timeleft -= Time.deltaTime;
		// Averages timeScale / deltaTime over the interval. At timeScale 1 and 30 fps, each frame
		// adds about 30.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
	
		if( timeleft <= 0.0 )
		{
			guiText.text = "" + (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}


}
