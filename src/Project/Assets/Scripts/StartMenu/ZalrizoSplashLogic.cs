using UnityEngine;

public class ZalrizoSplashLogic : MonoBehaviour {
	
	public GameObject animatedGO;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!animatedGO.animation.isPlaying)
		{
			Application.LoadLevel("iCloudCheckScene");
					
			// Appending to string.Empty turns the local hour (0-23) into a string.
			Statistics.sendSuc(Statistics.Event_MainID_LoginTime, string.Empty, string.Empty + System.DateTime.Now.Hour);
				
			// Stores the current local time in ticks, as given by DateTime.Now.Ticks.
			MenuProperties.lastPlayTimeTick = System.DateTime.Now.Ticks;	
		}
	}
}
