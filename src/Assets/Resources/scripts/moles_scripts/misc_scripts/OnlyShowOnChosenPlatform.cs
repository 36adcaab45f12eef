/*
 * Hides its object on start by scaling it to zero unless selectedPlatform is Android; the object
 * and its scripts stay alive.
 */
using UnityEngine;

public class OnlyShowOnChosenPlatform : MonoBehaviour 
{
	public enum ShowOnThisPlatform
	{
		iOS,
		Android,
		PC,
	}	

	public ShowOnThisPlatform selectedPlatform;

	void Start () 
	{
		
		if(selectedPlatform == ShowOnThisPlatform.Android)
		{
			//keep on this platform
		}
		else
		{
			gameObject.transform.localScale = Vector3.zero;
		}
	}
}
