/*
 * Holds paired save and load test values in a static class and shows them side by side, with Save
 * and Load buttons that call SaveSystem. The save values keep their initializers. Nothing here
 * assigns the load values, so they show their defaults until they are changed by other code.
 */
using UnityEngine;

public static class SaveSystemStaticTesting
{
	public static int mySaveIntValue = 1337;
	public static int myLoadIntValue; 
	
	public static string mySaveStringValue = "huominen";
	public static string myLoadStringValue = string.Empty; 
	
	public static float mySaveFloatValue = 1337.3f;
	public static float myLoadFloatValue; 
	
	public static bool mySaveBoolValue = true;
	/// <summary>
	/// Private, unlike the other load fields, so it is read and written only through GetBoolValue
	/// and SetBoolValue.
	/// </summary>
	private static bool MyLoadBoolValue;
	
	public static void SetBoolValue(bool newValue){ MyLoadBoolValue = newValue; }
	public static bool GetBoolValue(){ return MyLoadBoolValue; }
}

public class SaveSystemTesting : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		GUI.Box(new Rect(10,10,190,50),"SaveValue Int is "+ SaveSystemStaticTesting.mySaveIntValue);
		GUI.Box(new Rect(300,10,190,50),"LoadValue Int is "+ SaveSystemStaticTesting.myLoadIntValue);
		
		GUI.Box(new Rect(10,100,190,50),"SaveValue Float is "+ SaveSystemStaticTesting.mySaveFloatValue);
		GUI.Box(new Rect(300,100,190,50),"LoadValue Float is "+ SaveSystemStaticTesting.myLoadFloatValue);
		
		GUI.Box(new Rect(10,200,190,50),"SaveValue String is "+ SaveSystemStaticTesting.mySaveStringValue);
		GUI.Box(new Rect(300,200,190,50),"LoadValue String is "+ SaveSystemStaticTesting.myLoadStringValue);
		
		GUI.Box(new Rect(10,300,190,50),"SaveValue Bool is "+ SaveSystemStaticTesting.mySaveBoolValue);
		GUI.Box(new Rect(300,300,190,50),"LoadValue Bool is "+ SaveSystemStaticTesting.GetBoolValue());
		
		if(GUI.Button(new Rect(20,380, 80, 20),"Save"))
		{
			SaveSystem.Save();
		}
		if(GUI.Button(new Rect(200,380, 80, 20),"Load"))
		{
			SaveSystem.Load();
		}
	}
}
