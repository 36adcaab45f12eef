using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Misc/ExplosionDestroy")]
public class ExplosionDestroy : MonoBehaviour {
	private Transform myTransform;
	public float particleEmitterDestroyTime = 10f;
	
	void  Awake (){
		myTransform = transform;
	}

	void Start (){
		// A non-looping system is given duration + startLifetime + 1 s, e.g. 2 + 3 + 1 = 6 s. It
		// checks this object first, then its first child. Legacy emitters get the fixed
		// particleEmitterDestroyTime instead.
		if (myTransform.particleSystem != null && !myTransform.particleSystem.loop) {
			// Destroy the particle system when finished (but leave time for smoke and stuff)
			StartCoroutine (WaitToDestroy (myTransform.particleSystem.duration + myTransform.particleSystem.startLifetime + 1));
		}
		else if (myTransform.childCount > 0 && myTransform.GetChild(0).particleSystem != null && !myTransform.GetChild(0).particleSystem.loop) {
			// Destroy the particle system when finished (but leave time for smoke and stuff)
			StartCoroutine (WaitToDestroy (myTransform.GetChild(0).particleSystem.duration + myTransform.GetChild(0).particleSystem.startLifetime + 1));
		}
		else if (myTransform.childCount > 0 && myTransform.GetChild(0).particleEmitter != null) {
			// In the rare case that it's an old particle system
			StartCoroutine (WaitToDestroy (particleEmitterDestroyTime));
		}
		else if (myTransform.particleEmitter != null) {
			// In the rare case that it's an old particle system
			StartCoroutine (WaitToDestroy (particleEmitterDestroyTime));
		}
	}


	IEnumerator WaitToDestroy (float seconds){
		yield return new WaitForSeconds(seconds);
		// Destroys the whole GameObject, not just this component.
		Destroy(transform.gameObject);
	}
}
