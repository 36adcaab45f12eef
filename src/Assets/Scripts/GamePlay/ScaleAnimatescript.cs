using UnityEngine;


public class ScaleAnimatescript : MonoBehaviour {

	public AnimationCurve curve;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Uniform scale driven by game time.
		transform.localScale = Vector3.one * curve.Evaluate(Time.time);
	}
}
