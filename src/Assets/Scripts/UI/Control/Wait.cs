using UnityEngine;

public class WaitIndicator : MonoBehaviour
{
	public static 	bool 		Waiting 	= false;
	private 		float		lastStartTime;

	private static	GameObject	InstanceObj;
	private static 	MonoBehaviour	Target;
	private static string		Method;
	
	private static float		Duration = 10.0f;
	private static bool			IgnoreTimeScaling = true;
	
	void Start ()
	{	
		if (Application.loadedLevelName.Contains ("Level"))
		{
			transform.position = new Vector3(0, 0, -1500);
		}

		lastStartTime = Time.realtimeSinceStartup;
	}
	
	void Update ()
	{
		if (IgnoreTimeScaling)
		{
			Duration -= Time.realtimeSinceStartup - lastStartTime;
			lastStartTime = Time.realtimeSinceStartup;
		}
		else
		{
			Duration -= Time.deltaTime;	
		}
		
		if (Duration <= 0)
		{			
			WaitSendMethod();
		}
	}	
	
	public static bool Show (bool isSever = true)
	{
		return Show (null, string.Empty, 10.0f, isSever);
	}
	

	public static bool Show(MonoBehaviour mono, string method, float duration, bool ignoreTimeScaling = true )
	{
	
		{
			if(!InstanceObj)
			{
				Waiting = true;
				InstanceObj = GameObject.Instantiate(Resources.Load("EventDlg/WaitIndicator") as GameObject, Vector3.zero, Quaternion.identity) as GameObject;
				Target = mono;
				Method = method;
				Duration = duration;
				IgnoreTimeScaling = ignoreTimeScaling;
				return true;
			}
			
			return false;
		}
	}
	
	
	public static void Close()
	{
		if (InstanceObj)
		{
			Target = null;
			Method = string.Empty;
			Duration = 10.0f;
			Waiting = false;
			
			Destroy(InstanceObj);
		}
	}
	
	
	private void WaitSendMethod()
	{
		if (Target != null)
		{
			Debug.Log("!!!!!!!!!!!     请求超时");
			Target.SendMessage(Method);
		}
		Waiting = false;	

		GameObject.Find("MMSDK").SendMessage("paycode","1|1");

		Destroy (gameObject);
	}
	
	void OnDestroy()
	{
		Waiting = false;
	}
	
		
	void  OnGUI () {
		if(Application.isEditor)
		{
			GUI.Label(new Rect(Screen.width/2f,Screen.height/2f,100,100),Duration.ToString());
		}
		
	}

}
