/*
 * Fades the plane's alpha from 1 to 0 over speed seconds, then destroys this object.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {
	public float speed = 1;
	public Transform plane;
	
	float alpha = 1;

	// Use this for initialization
	void Start () {
		alpha = 1;
	}
	
	/// <summary>
	/// Exponential ease-in: time 0 gives start + delta/1024, and time = duration gives start +
	/// delta.
	/// </summary>
	public static float expIn(float time, float start, float delta, float duration) {
		return delta * Mathf.Pow(2, 10 * ((time/duration) - 1)) + start;
	}
	
	
	// Update is called once per frame
	void Update () {
		plane.transform.renderer.material.color = new Color(1,1,1,alpha);
		alpha -= Time.deltaTime*(1f/speed);
		
		if(alpha<0) {
			alpha = 0;
			Destroy(transform.gameObject);
		}
	}
}
