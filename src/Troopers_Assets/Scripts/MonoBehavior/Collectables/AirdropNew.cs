/*
 * Same descent and landing as Airdrop, but for a crate whose parachute, item and particle effect
 * are already set up in its fields rather than spawned. Start plays the parachute idle animation
 * and casts one ray down to make the blob shadow; Update keeps it under the crate, scaled and
 * faded by height. A water trigger swaps the landing puff for a splash. On the first collision it
 * spawns the effect, plays its sound, freezes the body, detaches the item, starts its particle
 * system and fades the parachute before this object is destroyed. There is no zombie marker or
 * index handling.
 */
using UnityEngine;

[AddComponentMenu ("Troopers/Collectables/AirdropNew")]
public class AirdropNew : MonoBehaviour {
	
	private Transform myTransform;
	
	public GameObject parachute;
	public GameObject item;
	public GameObject particleEffect;
	public Transform puffPrefab;
	public Transform splashPrefab;
	public Texture snowLandingTexture;
	private Transform landingEffect;
	private bool hasCollided;
	
	public Transform blobShadow;
	public float blobShadowSizeFactor = 1f;
	private Transform myBlobShadow;
	/// <summary>
	/// Lifts the shadow 0.3 units above the ground point that was hit.
	/// </summary>
	private Vector3 blobShadowPosition = new Vector3(0f, 0.3f, 0f);
	private RaycastHit blobHit;
	private float blobMaxDistance = 53f;
	private Vector3 blobShadowLocalScaleAtStart;
	private float blobScaleFactor = 5f;
	
	public float parachuteDestroyTime = 3f;

	// Use this for initialization
	void Awake () {
		myTransform = transform;
		
	}
	
	void Start() {
		landingEffect = puffPrefab;
		
		if (parachute != null) {
			parachute.animation.CrossFade("parachute_idle");
		}
		
		// BLOB SHADOW LOGIC
		if (blobShadow != null) {
			int layerMask = 1 << LayerMask.NameToLayer("Ground");
			Vector3 startPos = myTransform.position;
			// Ray of 1000 units down; with no ground hit no shadow exists and Update skips it.
			if (Physics.Raycast(startPos, Vector3.down, out blobHit, 1000, layerMask)) {
				
				// Create the blob shadow and position it
				myBlobShadow = (Transform)Instantiate(blobShadow, blobHit.point + blobShadowPosition, myTransform.rotation);
				Vector3 shadowLocalScale = myBlobShadow.localScale;
				shadowLocalScale.x *= blobShadowSizeFactor;
				// z copies the scaled x, giving a square footprint.
				shadowLocalScale.z = shadowLocalScale.x;
				myBlobShadow.localScale = shadowLocalScale;
				
				blobShadowLocalScaleAtStart = myBlobShadow.localScale;
			}
		}
		
		
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.transform.tag == "Water")
			landingEffect = splashPrefab;
	}
	
	void OnCollisionEnter(Collision collision ) {
		// Landing is handled only on the first collision.
		if (hasCollided)
			return;
			
		DestroyBlobShadow();
		
		hasCollided = true;
		
		bool skipPuff = false;
		
		// Skips the landing effect when fewer than two children remain under this object.
		if (myTransform.childCount < 2) {
			skipPuff = true;
		}
		
		if (!skipPuff) {
			
			Transform effectPuff = (Transform)Instantiate(landingEffect, myTransform.position + new Vector3(0f, 0.5f, 0f), landingEffect.rotation);
			
			// The puff's audio is scaled by the effect volume setting and then started.
			if (effectPuff.audio != null) {
				effectPuff.audio.volume *= GameSettings.audioEffectVolume;
				effectPuff.audio.Play();
			}
			if (effectPuff.particleEmitter != null) {
				// Snow levels turn the puff white and give it the snow texture.
				if (GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelType == LevelSettings.LevelType.Snow) {
					Color[] array = effectPuff.GetComponent<ParticleAnimator>().colorAnimation;
					for (int i = 0 ; i < array.Length; i ++) {
						array[i] = Color.white;
					}
					effectPuff.GetComponent<ParticleAnimator>().colorAnimation = array;
					(effectPuff.GetComponent<ParticleRenderer>() as ParticleRenderer).materials[0].mainTexture = snowLandingTexture;
					
				}
				
				effectPuff.particleEmitter.emit = true;
			}
		} 
		
		
		// Kinematic stops physics moving the crate after landing.
		myTransform.rigidbody.isKinematic = true;
		
		if (parachute != null) {
			parachute.animation.CrossFade("parachute_land");
		}
		
		if (item != null) {
			// Detached so the delayed Destroy below does not remove the item with this object.
			item.transform.parent = null;
			if (particleEffect != null && particleEffect.transform.particleSystem != null)
				particleEffect.transform.particleSystem.Play();
		}
		
		if (parachute != null)
			iTween.FadeTo(parachute.gameObject, 0f, parachuteDestroyTime);
		Destroy(myTransform.gameObject, parachuteDestroyTime);
		
		
	}
	
	// Update is called once per frame
	void Update () {
		if (myBlobShadow != null) {
			myBlobShadow.position = myTransform.position + blobShadowPosition;
			int layerMask = 1 << LayerMask.NameToLayer("Ground");
			Vector3 startPos = myTransform.position + new Vector3(0f, 3f, 0f);
			if (Physics.Raycast(startPos, Vector3.down, out blobHit, blobMaxDistance, layerMask)) {
				
				// Move the blob shadow
				myBlobShadow.position = blobHit.point + blobShadowPosition;
				myBlobShadow.rotation = Quaternion.FromToRotation(Vector3.up, blobHit.normal);
				
				// Scale and fade the blob shadow
				float distance = (blobHit.point - myTransform.position).sqrMagnitude;
				float maxDistance = blobMaxDistance * blobMaxDistance;
				if (distance < maxDistance) {
					
					float scale = 1 + blobScaleFactor * distance / maxDistance;
					Vector3 localScale = blobShadowLocalScaleAtStart;
					localScale *= scale;
					myBlobShadow.localScale = localScale;
					
					scale = 1 - distance / maxDistance;
					Color blobShadowColor = myBlobShadow.renderer.material.color;
					blobShadowColor.a = scale;
					myBlobShadow.renderer.material.color = blobShadowColor;
					
				} else {
					// Too high to receive a blob shadow
					myBlobShadow.localScale = Vector3.zero;
				}
				
			}

		}
			
	}
	
	/// <summary>
	/// Destroys the shadow's material instance, then its object; called on landing.
	/// </summary>
	public void DestroyBlobShadow() {
		if (myBlobShadow != null) {
			if (myBlobShadow.renderer != null && myBlobShadow.renderer.material != null)
				Destroy(myBlobShadow.renderer.material);
			Destroy(myBlobShadow.gameObject);
		}
	}
	
}
