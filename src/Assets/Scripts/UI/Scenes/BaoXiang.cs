using UnityEngine;

public class BaoXiang : MonoBehaviour {

	Transform EventDlgPrefab;

	void Awake()
	{
		EventDlgPrefab = GameObject.FindGameObjectWithTag("EventDlg").transform;		
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void BaoXiaoEvent(){
		EventDlgPrefab.GetComponent<EventDlgLogic>().SevenPlusAward();
		Destroy(gameObject);

	}
}
