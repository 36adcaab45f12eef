/*
 * Plays this object's animation once, after a random delay of zero to one second chosen in Start;
 * objects without an Animation are skipped.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Building/RandomAnimationStart")]
public class RandomAnimationStart  : MonoBehaviour
{
	void Start () 
	{
		if(animation != null)
		{
			// The float overload of Random.Range includes both ends, so the delay can be exactly 0
			// or 1 second.
			StartCoroutine(WaitToStartAnimation(Random.Range(0f,1f)));
		}
	}

	//Start the animation after a delay
	IEnumerator WaitToStartAnimation(float seconds)
	{	
		yield return new WaitForSeconds(seconds);
		
		animation.Play();
	}
	
}
