using UnityEngine;

public class RotatePlane : MonoBehaviour {
	
	public float speed;
	private Transform mTransform;
	
	// Use this for initialization
	void Start () {
		mTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 tempTransform = mTransform.localRotation.eulerAngles;
		// Adds speed degrees per second around local Z, so the rotation does not depend on frame
		// rate.
		tempTransform.z += Time.deltaTime * speed;
		mTransform.localRotation = Quaternion.Euler(tempTransform);
	}
}
