/*
 * Plays the first child's particle system only while this object is rendered: it starts when a
 * camera is about to draw the object and pauses once no camera sees it.
 */
using UnityEngine;

public class OnWillRenderObjectOptimization : MonoBehaviour 
{
	private Transform childTransform;

	void Start () 
	{	
		childTransform = transform.GetChild(0);
		
		if(childTransform != null && !childTransform.particleSystem.isPlaying)
		{
			childTransform.particleSystem.Pause();
		}
	}
	
	void OnWillRenderObject() 
	{
		if(childTransform != null && !childTransform.particleSystem.isPlaying)
		{
			childTransform.particleSystem.Play();
		}
	}

	void OnBecameInvisible() 
	{
		if(childTransform != null && childTransform.particleSystem.isPlaying)
		{
			childTransform.particleSystem.Pause();
		}
	}    
}
