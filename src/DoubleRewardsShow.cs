/*
 * Shows a countdown to GameSettings.DoubleRewardEndTime, refreshed every second on each
 * CountdownText, while GameSettings.DoubleRewardsSDK is not 1; otherwise, or once time runs out,
 * it scales itself and ControlObjs to zero and disables itself.
 */
using UnityEngine;

public class DoubleRewardsShow : MonoBehaviour {

	public GameObject[] ControlObjs;
	public SpriteText[] CountdownText;
	public Transform MoveObj;
	public bool ControlSelf = true;
	void Start () {
		bool start = GameSettings.DoubleRewardsSDK != 1;
		Debug.Log(start+" "+GameSettings.DoubleRewardsSDK);
		if(transform.root.name.Contains("RealMoneyMenuNew") && MoveObj && start)
		{
			Vector3 temp = MoveObj.localPosition;
			MoveObj.localPosition = temp + new Vector3(10,0,0);
		}
		SetState(start);
	}
	
	void SetState(bool state){
		if(state){
			InvokeRepeating("RefreshTime",0.0f,1.0f);
		}else{
			if (ControlSelf)
				gameObject.transform.localScale = Vector3.zero;
			for(int n = 0; n < ControlObjs.Length; n++){
				ControlObjs[n].transform.localScale = Vector3.zero;
			}
			enabled = false;
		}
	}
	
	void RefreshTime(){
		System.TimeSpan time = GameSettings.DoubleRewardEndTime - System.DateTime.Now;
		// Dropping the last eight characters removes the fractional seconds: 1.02:03:04.5000000
		// becomes 1.02:03:04, and the day branch below rewrites it as 26:03:04.
		string t = time.ToString().Remove(time.ToString().Length - 8);
		if(time.TotalDays >= 1){
			string[] s = t.Split(':');
			t = (int)time.TotalHours+":"+s[1]+":"+s[2];
		}
		for(int n = 0; n < CountdownText.Length; n ++){
			CountdownText[n].Text = t;
		}
		if(time.TotalSeconds<= 0 ){
			GameSettings.DoubleRewardsSDK = 1;
			CancelInvoke();
			// Rerunning Start with the flag now 1 takes the hide-and-disable path and skips the
			// MoveObj shift.
			Start();
		}
	}
}
