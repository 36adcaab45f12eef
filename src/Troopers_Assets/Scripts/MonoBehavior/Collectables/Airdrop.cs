/*
 * Spawns a parachute and a collectible item as children of this object, keeps a ground blob shadow
 * under it while it falls, and plays the landing once on its first collision. Start creates both
 * children and silences the item's particles, then casts one ray down to place the shadow; Update
 * then moves, scales and fades that shadow each frame. A water trigger entered before landing
 * swaps the puff for a splash. On landing the item is detached so it outlives this object, while
 * the parachute fades and is destroyed with it. In zombie missions Start also adds a map marker
 * and passes an index on to the item.
 */
using UnityEngine;

[AddComponentMenu ("Troopers/Collectables/Airdrop")]
public class Airdrop : MonoBehaviour {
	
	public float parachuteDestroyTime = 3f;
	private Transform myTransform;
	public GameObject parachutePrefab;
	public GameObject collectibleItemPrefab;
	public Transform puffPrefab;
	public Transform splashPrefab;
	public Texture snowLandingTexture;
	private Transform landingEffect;
	private GameObject parachuteGO;
	private GameObject itemGO;
	private ParticleEmitter itemParticle;
	/// <summary>
	/// Distance the parachute is moved up from the item; Translate uses local space, so this is
	/// along this object's up axis.
	/// </summary>
	private float parachuteOffsetToItem = 13f;
	/// <summary>
	/// Set on the first collision so the landing effects, fades and destroy timer run only once.
	/// </summary>
	private bool hasCollided;
	
	public Transform blobShadow;
	public float blobShadowSizeFactor = 1f;
	private Transform myBlobShadow;
	/// <summary>
	/// Offset that lifts the shadow 0.3 units above the ground point the ray hits.
	/// </summary>
	private Vector3 blobShadowPosition = new Vector3(0f, 0.3f, 0f);
	private RaycastHit blobHit;
	/// <summary>
	/// Used both as the per-frame ray length and, squared, as the height at which the shadow is
	/// scaled and faded out completely.
	/// </summary>
	private float blobMaxDistance = 53f;
	private Vector3 blobShadowLocalScaleAtStart;
	private float blobScaleFactor = 5f;
	
	/// <summary>
	/// True only once the index has reached the item's Ammunition or Drop; if SetZombieAirDropIndex
	/// runs before Start has created itemGO, Start sends the stored index again.
	/// </summary>
	private bool isZombieAirDropIndexSet = false;
	private int zombieAirDropIndex;
	
	// Use this for initialization
	void Awake () {
		myTransform = transform;
		
	}
	
	void Start() {
		parachuteGO = Instantiate(parachutePrefab, myTransform.position, myTransform.rotation) as GameObject;
		parachuteGO.transform.Translate(0f, parachuteOffsetToItem, 0f);
		itemGO = Instantiate(collectibleItemPrefab, myTransform.position, myTransform.rotation) as GameObject;
		
		itemParticle = itemGO.GetComponent<ParticleEmitter>();
		
		if (MenuProperties.nextMissionIsZombie) {
			GameObject go = GameObject.FindGameObjectWithTag("InGameButtons");
			if (go != null)
				go.transform.FindChild("ObjectMarkers").GetComponent<MapMarkerSpawnerZombie>().SpawnAirDropMarker(itemGO.transform.Find("ObjectiveMarkerTracker"));
		}
		
		// The airdropped Drop is marked as purchased.
		if (itemGO.GetComponent<Drop>() != null)
		{
			itemGO.GetComponent<Drop>().isPurchased = true;
		}
		
		// Defaults to the dust puff; OnTriggerEnter replaces it with the splash if the crate
		// enters water before it lands.
		landingEffect = puffPrefab;
		
		// Item particles stay off during the descent and are turned on again in OnCollisionEnter;
		// when the root has no emitter, each direct child's emitter is switched off instead.
		if (itemParticle != null)
			itemParticle.emit = false;
		else {
			//drop item is child of one more object
			int childCount = itemGO.transform.GetChildCount();
			for (int i = 0; i < childCount; i++)
			{
				ParticleEmitter particle = itemGO.transform.GetChild(i).particleEmitter;
				if (particle != null)
					particle.emit = false;
			}
		}
		
		// Parenting both makes them fall with this object and gives it the two children that
		// OnCollisionEnter counts before it spawns a landing effect.
		parachuteGO.transform.parent = myTransform;
		itemGO.transform.parent = myTransform;	
		
		if (parachuteGO != null) {
			parachuteGO.animation.CrossFade("parachute_idle");
		}
		
		// BLOB SHADOW LOGIC
		if (blobShadow != null) {
			int layerMask = 1 << LayerMask.NameToLayer("Ground");
			Vector3 startPos = myTransform.position;
			// A single ray of 1000 units straight down finds the ground; if it finds none, no
			// shadow is made and Update does nothing for it.
			if (Physics.Raycast(startPos, Vector3.down, out blobHit, 1000, layerMask)) {
				
				// Create the blob shadow and position it
				myBlobShadow = (Transform)Instantiate(blobShadow, blobHit.point + blobShadowPosition, myTransform.rotation);
				Vector3 shadowLocalScale = myBlobShadow.localScale;
				// Only x is scaled, and z is then copied from x, so the shadow's footprint is
				// square; y keeps the prefab value.
				shadowLocalScale.x *= blobShadowSizeFactor;
				shadowLocalScale.z = shadowLocalScale.x;
				myBlobShadow.localScale = shadowLocalScale;
				
				// The scale Update multiplies from each frame, so growth never builds on itself.
				blobShadowLocalScaleAtStart = myBlobShadow.localScale;
			}
		}
		
		if (!isZombieAirDropIndexSet && MenuProperties.nextMissionIsZombie) {
			SetZombieAirDropIndex(zombieAirDropIndex);
		}
		
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.transform.tag == "Water")
			landingEffect = splashPrefab;
	}
	
	void OnCollisionEnter(Collision collision ) {
		if (hasCollided)
			return;
			
		// The shadow goes first, as the crate is now on the ground.
		DestroyBlobShadow();
		
		hasCollided = true;
		
		bool skipPuff = false;
		
		// With fewer than two children, for example when the item was already collected and
		// destroyed, no landing effect is spawned.
		if (myTransform.childCount < 2) {
			skipPuff = true;
		}
		
		if (!skipPuff) {
			Transform effectPuff = (Transform)Instantiate(landingEffect, myTransform.position + new Vector3(0f, 0.5f, 0f), landingEffect.rotation);
			if (effectPuff.audio != null)
				effectPuff.audio.volume *= GameSettings.audioEffectVolume;
			if (effectPuff.particleEmitter != null) {
				// In snow levels every colour step of the puff is set to white and its texture is
				// swapped for the snow one.
				if (GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelType == LevelSettings.LevelType.Snow) {
					Color[] array = effectPuff.GetComponent<ParticleAnimator>().colorAnimation;
					for (int i = 0 ; i < array.Length; i ++) {
						array[i] = Color.white;
					}
					effectPuff.GetComponent<ParticleAnimator>().colorAnimation = array;
					effectPuff.GetComponent<ParticleRenderer>().materials[0].mainTexture = snowLandingTexture;
					
				}
				
				effectPuff.particleEmitter.emit = true;
			}
		} 
		
		
		// Kinematic, so physics no longer moves the landed crate.
		myTransform.rigidbody.isKinematic = true;
		
		if (parachuteGO != null) {
			parachuteGO.animation.CrossFade("parachute_land");
		}
		
		if (itemParticle != null)
			itemParticle.emit = true;
		else if (itemGO != null)
		{
			int childCount = itemGO.transform.GetChildCount();
			for (int i = 0; i < childCount; i++)
			{
				ParticleEmitter particle = itemGO.transform.GetChild(i).particleEmitter;
				if (particle != null)
					particle.emit = true;
			}
		}
		
		// The item is detached before the delayed Destroy, so only the parachute goes down with
		// this object.
		if (itemGO != null)
			itemGO.transform.parent = null;
		
		// The parachute fades over the same time after which this object is destroyed.
		iTween.FadeTo(parachuteGO.gameObject, 0f, parachuteDestroyTime);
		Destroy(myTransform.gameObject, parachuteDestroyTime);
		
	}
	
	// Update is called once per frame
	void Update () {
		if (myBlobShadow != null) {
			myBlobShadow.position = myTransform.position + blobShadowPosition;
			int layerMask = 1 << LayerMask.NameToLayer("Ground");
			// The ray starts 3 units above the object, so ground slightly above the object's pivot
			// is still found.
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
	/// Removes the material instance that reading renderer.material gives this shadow, then the
	/// shadow itself; landing and the Ammunition pickup both call it.
	/// </summary>
	public void DestroyBlobShadow() {
		if (myBlobShadow != null) {
			if (myBlobShadow.renderer != null && myBlobShadow.renderer.material != null)
				Destroy(myBlobShadow.renderer.material);
			Destroy(myBlobShadow.gameObject);
		}
	}
	
	/// <summary>
	/// The index goes to Ammunition if present, otherwise to Drop; the flag is set only when one of
	/// them received it, so a call made before Start stores the index for Start to send.
	/// </summary>
	public void SetZombieAirDropIndex (int index) {
		zombieAirDropIndex = index;
		if (itemGO != null && itemGO.transform.GetComponent<Ammunition>() != null) {
			isZombieAirDropIndexSet = true;
			itemGO.transform.GetComponent<Ammunition>().SetZombieAirDropIndex(zombieAirDropIndex);
		} else if (itemGO != null && itemGO.transform.GetComponent<Drop>() != null) {
			isZombieAirDropIndexSet = true;
			itemGO.transform.GetComponent<Drop>().SetZombieAirDropIndex(zombieAirDropIndex);
		}
	}
	
}
