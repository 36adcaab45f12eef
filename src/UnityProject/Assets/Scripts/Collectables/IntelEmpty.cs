/*
 * Plays a one-shot sound and particle effect when spawned. Start plays the clip at the main
 * camera's position and creates the effect prefab effectPositionYFromPivot above this object. If
 * the prefab has a legacy ParticleEmitter, it is switched on, its ParticleAnimator is set to
 * autodestruct, and WaitToDestroy turns emission off after effectTime seconds.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Collectables/IntelEmpty")]
public class IntelEmpty : MonoBehaviour 
{
	private Transform myTransform;

	public AudioClip effectClip;
	public Transform effectPrefab;
	public float effectPositionYFromPivot = 0;
	public float effectTime = 2.0f;
	
	void Start() 
	{
		myTransform = transform;
		
		AudioSource.PlayClipAtPoint(effectClip, LevelStatics.myMainCamera.transform.position, GameSettings.audioEffectVolume);
		
		//emit visual effect
		Transform tempTransform = ((Transform)Instantiate(effectPrefab, myTransform.position + new Vector3(0, effectPositionYFromPivot, 0), effectPrefab.rotation));
		
		if(tempTransform.particleEmitter != null)
		{
			tempTransform.particleEmitter.emit = true;
			// Autodestruct lets the effect object remove itself once its particles die out after
			// emission stops.
			tempTransform.GetComponent<ParticleAnimator>().autodestruct = true;
			
			StartCoroutine(WaitToDestroy(effectTime, tempTransform));
		}
	}
	
	void Update() 
	{
	}
	
	IEnumerator WaitToDestroy(float seconds, Transform someTransform) 
	{
    	yield return new WaitForSeconds(seconds);
		
		// The effect may already be gone by then, so it is checked before use.
		if(someTransform != null)
		{
			someTransform.GetComponent<ParticleEmitter>().emit = false;
		}
    }
}
