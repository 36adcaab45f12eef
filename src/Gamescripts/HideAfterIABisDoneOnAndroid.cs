using UnityEngine;

public class HideAfterIABisDoneOnAndroid : MonoBehaviour {
	private bool isHidden;

	// Use this for initialization
	void Start () {
		// Zero scale hides the object and its children while it stays active.
		transform.localScale = Vector3.zero;
		isHidden = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isHidden) {
			transform.localScale = Vector3.zero;
			isHidden = true;
		}
	}
}
