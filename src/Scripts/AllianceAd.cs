/*
 * Panel that, on its first Activate, spawns the AddUpPay notification prefab as a child scaled to
 * 0.86. Update watches for clicks and hides the panel when a ray from the orthographic camera hits
 * an object named "BackButton".
 */
using UnityEngine;

public class AllianceAd : MonoBehaviour {

	public GameObject ad;
	public Transform blackScreen;
	private Camera myCamera;
	private GameObject instance;

	
	// Use this for initialization
	void Start () {
		myCamera = CameraSelector.GetOrtho();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) 
		{
			Vector2 pos = Pointer.Position(0);
			
			Vector3 posi = new Vector3();
			// The ray only tests colliders on the GUI and MenuBackground layers, up to 1000 units
			// away.
			int mask = 1 << LayerMask.NameToLayer("GUI") | 1 << LayerMask.NameToLayer("MenuBackground");
			
			RaycastHit hit;
			Ray ray = myCamera.ScreenPointToRay(new Vector3(pos.x, pos.y));

			if(Physics.Raycast(ray, out hit, 1000, mask))
			{
                Debug.Log(hit.transform.name);
                if (hit.transform.name.Equals("BackButton"))
                {
                    DeActivate();
                }
				else
				{		    
				}
			}	
		}	
	}

    public void Activate()
    {
        gameObject.SetActive(true);

        // The prefab is created only once; later calls just reactivate the panel that already
        // holds it.
        if (instance == null)
        {
            // Deactivates all existing children, then reactivates only the panel itself, before
            // the new instance is added.
            gameObject.SetActiveRecursively(false);
            gameObject.SetActive(true);

            instance = Instantiate(Resources.Load("Notifications/AddUpPay", typeof(GameObject)), Vector3.forward, Quaternion.identity) as GameObject;
            instance.transform.parent = transform;
            instance.transform.localScale = Vector3.one * .86f;
        }


    }

    public void DeActivate()
    {
        gameObject.SetActive(false);
    }


    public void OpenAppStore()
    {
        string GEMS = "http://itunes.apple.com/app/idYOUR_APP_ID";
        Application.OpenURL(GEMS);
    }
}
