/*
 * Spins this object about its local Z axis in the negative direction at rotateSpeed degrees per
 * real second, ignoring Time.timeScale.
 */
using UnityEngine;

[AddComponentMenu("Troopers/LevelLoading/LoadIconRotate")]
public class LoadIconRotate : MonoBehaviour 
{
	public float rotateSpeed = 1.0f;
	
	private float lastTime = 0;
	
	void Start () 
	{
		lastTime = Time.realtimeSinceStartup;
		
	}
	
	void Update () 
	{
		transform.Rotate( new Vector3( 0, 0, 1 ) * ( ( Time.realtimeSinceStartup - lastTime ) * -rotateSpeed ) );
		lastTime = Time.realtimeSinceStartup;
	}
}
