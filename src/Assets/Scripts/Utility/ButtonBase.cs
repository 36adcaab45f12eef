using UnityEngine;

public class ButtonBase : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			//this happens only once upon every mouse button press
			RaycastHit hitZone = new RaycastHit();
			
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// The ray reaches only GameSettings.clickHitAccuracy. Any hit object with the same
			// name as this one awards the points, not only this object.
			if(Physics.Raycast(ray, out hitZone, GameSettings.clickHitAccuracy))
			{
				
				if(transform.name == hitZone.transform.name)
				{
					CommandPoints.AddCommandPoints(GameSettings.CpButtonBase);
				}
			}	
		}
	}
}
