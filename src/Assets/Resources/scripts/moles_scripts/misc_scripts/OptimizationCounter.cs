/*
 * Logs how many HealthBar components are in the scene when it starts and again ten seconds later.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Misc/OptimizationCounter")]

public class OptimizationCounter : MonoBehaviour 
{	
	void Start () 
	{
		HealthBar[] countObjects = FindObjectsOfType(typeof(HealthBar)) as HealthBar[];
		Debug.Log("COUNT: " + countObjects.Length);
		
		for(int i=0;i<countObjects.Length;i++)
		{
		}
		
		StartCoroutine(WaitToStart(10f));
	}

	
	private IEnumerator WaitToStart(float seconds)
	{
		// WaitForSeconds follows Time.timeScale, so a paused or slowed game delays the second
		// count.
		yield return new WaitForSeconds(seconds);
		
		HealthBar[] countObjects = FindObjectsOfType(typeof(HealthBar)) as HealthBar[];
		Debug.Log("COUNT: " + countObjects.Length);
		
		for(int i=0;i<countObjects.Length;i++)
		{
		}
	}
}
