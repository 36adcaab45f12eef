/*
 * Shows sample values read through CSVvalueGetter once its fetch and parse have finished. Start
 * calls Init, and each OnGUI pass either draws a waiting label or draws the lookups with a Refresh
 * button that calls ReCheck.
 */
using UnityEngine;

public class CSVdownloadTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		CSVvalueGetter.Init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI()
	{
		// Every lookup sits behind this check, so nothing is read before fetch and parse report
		// done.
		if(CSVvalueGetter.IsFetchAndParseDone() == true)
		{
			GUI.Label(new Rect(10,10,200,25),"Price of grenade is: "+CSVvalueGetter.GetInt("items","grenade","pricecp"));
			GUI.Label(new Rect(10,70,200,25),"Bazooka is consumable: "+CSVvalueGetter.GetBool("items","bazooka","consumable"));
			GUI.Label(new Rect(10,130,200,25),"Airstrike damage is: "+CSVvalueGetter.GetFloat("items","airstrike","damage"));
			
			GUI.Label(new Rect(10,250,200,25),"Max health of Soldier is: "+CSVvalueGetter.GetInt("soldiers","health","max"));
			GUI.Label(new Rect(10,310,200,25),"Default speed of Soldier is: "+CSVvalueGetter.GetInt("soldiers","movementspeed","default"));
			
			if(GUI.Button(new Rect(10,400,60,40),"Refresh"))
				CSVvalueGetter.ReCheck();
		}
		else
			GUI.Label(new Rect(10,10,200,20),"Still parsing/fetching!");
	}
}
