/*
 * Effect script for a destroyed vehicle's wreck. On Start it plays the explosion clip at the main
 * camera's position, so it is heard at full effect volume whatever the distance. It also spawns an
 * explosion raised above the pivot, shakes the camera, adds smoke except on low-end devices, and
 * refreshes A* pathfinding over its collider bounds. Spawned emitters are set to emit and to
 * destroy themselves when done.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Vehicle/VehicleDestroyed")]
public class VehicleDestroyed : MonoBehaviour{

	private Transform myTransform;

	public AudioClip explosionClip;

	public Transform explosionPrefab;
	public Transform smokePrefab;

	public float explosionPositionYFromPivot = 8;
	public float smokePositionYFromPivot = 8;

	void Awake () {
		myTransform = transform;
	}

	void Start () {
		AudioSource.PlayClipAtPoint(explosionClip, LevelStatics.myMainCamera.transform.position, GameSettings.audioEffectVolume);
		if(explosionPrefab != null){
			// The explosion is offset upward by explosionPositionYFromPivot from the wreck's
			// pivot.
			Transform expl = (Transform)Instantiate(explosionPrefab, myTransform.position + 
			                                new Vector3(0, explosionPositionYFromPivot, 0), 
			                                explosionPrefab.rotation);
			if(expl.particleEmitter != null){
				expl.particleEmitter.emit = true;
				expl.GetComponent<ParticleAnimator>().autodestruct = true;
			}
		}
		LevelStatics.myMainCamera.transform.GetComponent<CameraFollowTarget>().Shake();
		//if not low end device, emit smoke also
		if(!GameSettings.IsLowiPhoneGeneration()){
			if(smokePrefab != null){
				Transform expl = (Transform)Instantiate(smokePrefab, myTransform.position + 
				                                new Vector3(0, smokePositionYFromPivot, 0), 
				                                smokePrefab.rotation);
				if(expl.particleEmitter != null){
					expl.particleEmitter.emit = true;
					expl.GetComponent<ParticleAnimator>().autodestruct = true;
				}
			}
		}
		//update pathfinding graphs
		if(myTransform.collider != null){
			Bounds bounds = myTransform.collider.bounds;
			AstarPath.active.UpdateGraphs(bounds);
		}
	}
	
	/// <summary>
	/// After the delay, stops emission on the given transform's ParticleEmitter if that transform
	/// still exists.
	/// </summary>
	IEnumerator WaitToDestroy(float seconds, Transform someTransform){
		yield return new WaitForSeconds(seconds);
		if(someTransform != null){
			someTransform.GetComponent<ParticleEmitter>().emit = false;
		}
	}
}
