/*
 * Calls TalkingDataGA.OnKill each time the application is paused, not on resume.
 */
using UnityEngine;

public class TalkingData : MonoBehaviour {

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			TalkingDataGA.OnKill();
		}
	}
}
