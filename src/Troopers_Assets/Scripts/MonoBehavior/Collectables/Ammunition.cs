/*
 * Pickup that gives the first CharacterSoldier entering its trigger ammunitionCount temporary
 * grenades, rockets or air strikes, shows a notification and saves. It spawns a collect effect,
 * hides its renderer and stops its first child's emitter. It then destroys itself after
 * destroyTime, or at once when the soldier is more than 5 units above or below it. In zombie
 * missions it removes its objective marker and tells ZombieEndCheck that its air drop slot is
 * free. The index it uses for that comes from SetZombieAirDropIndex, which Airdrop calls.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu ("Troopers/Collectables/Ammunition")]
public class Ammunition : MonoBehaviour {
	
	private Transform myTransform;
	public Transform effectPrefab;
	public float effectPositionYFromPivot;
	public float effectTime = 2f;
	public float destroyTime = 4f;
	public AudioClip collectedAudio;
	private bool isTriggered;
	/// <summary>
	/// Number of _Temp items added per pickup.
	/// </summary>
	public int ammunitionCount = 5;
	public enum AmmunitionType {
		Grenade,
		Bazooka,
		AirStrike,
		/// <summary>
		/// None falls to the default case and gives nothing.
		/// </summary>
		None
	}
	public AmmunitionType ammunitionType;
	
	private int zombieAirDropIndex;
	
	private NotificationMessage addToQueue;
	
	// Use this for initialization
	void Awake () {
		myTransform = transform;
		
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		if (!isTriggered) {
				CharacterSoldier charSoldier = other.transform.GetComponent<CharacterSoldier>();
				if (charSoldier != null) {
					isTriggered = true;
					// check if trooper is in tunnel
					bool triggeredInTunnle = false;
					// Height difference over 5 counts as a tunnel; for example a soldier at y = -8
					// under a crate at y = 0 gives 8.
					if (Mathf.Abs(other.transform.position.y-myTransform.position.y)>5) {
						triggeredInTunnle = true;
					}
					if (MenuProperties.nextMissionIsZombie && myTransform.Find("ObjectiveMarkerTracker") != null) {
						Destroy(myTransform.Find("ObjectiveMarkerTracker").gameObject);
					}
					//activate effect
					AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero, GameSettings.audioEffectVolume);
					Transform effect = (Transform)Instantiate(effectPrefab, myTransform.position + new Vector3(0f, effectPositionYFromPivot, 0f), effectPrefab.rotation);
					if (effect.particleEmitter != null) {
						effect.particleEmitter.emit = true;
						// Autodestruct removes the spawned effect once its particles are done.
						effect.GetComponent<ParticleAnimator>().autodestruct = true;
					}

					if (myTransform.renderer != null)
						myTransform.renderer.enabled = false;
					// The first child holds the crate's own particles, which stop once it is
					// picked up.
					Transform childEffect = myTransform.GetChild(0);
					if (childEffect != null && childEffect.particleEmitter != null) {
						childEffect.particleEmitter.emit = false;
					}
					
					// Items and notifications are given only when an object tagged Features
					// exists.
					GameObject featuresGo = GameObject.FindGameObjectWithTag("Features");
					if (featuresGo != null) {
						switch (ammunitionType) {
							case AmmunitionType.Grenade:
									addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_GRENADES"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
									NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
									PlayerInventory.AddAmount(ItemBase.ItemName.Grenade_Temp, ammunitionCount);
									SaveSystem.Save();
								break;
							case AmmunitionType.Bazooka:
									addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_ROCKETS"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
									NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
									PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp, ammunitionCount);
									SaveSystem.Save();
								break;
							case AmmunitionType.AirStrike:
									addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_AIR_STRIKES"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
									NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
									PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike_Temp, ammunitionCount);
									SaveSystem.Save();
								break;
							default:
								break;
						}
					}
					
					//zombie stuff
					if (MenuProperties.nextMissionIsZombie) {
						GameObject tmpLevelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
						if (tmpLevelEnd != null) {
							ZombieEndCheck levelController = tmpLevelEnd.transform.GetComponent<ZombieEndCheck>();
							if (levelController != null) levelController.SetAirDropFree(zombieAirDropIndex);
						}
					}
					
					// don't destroy immediately if trooper is in tunnel for better UX
					if (triggeredInTunnle) {
						// Destroyed at once here, so the parent Airdrop's shadow is removed as
						// well.
						if (myTransform.parent != null && myTransform.parent.GetComponent<Airdrop>() != null)
							myTransform.parent.GetComponent<Airdrop>().DestroyBlobShadow();
						Destroy(myTransform.gameObject);
					} else {
						// Otherwise destruction waits destroyTime so the effect can play.
						Destroy(myTransform.gameObject, destroyTime);
					}
				}
		}
	}
	
	void OnCollisionEnter(Collision collision) {
	}
	
	/// <summary>
	/// Waits the given time, then turns off emission on the given transform if it still exists.
	/// </summary>
	IEnumerator WaitToDestroy(float seconds, Transform someTransform) {
		yield return new WaitForSeconds(seconds);
		//this destroys child of item and lets main particle live
		if (someTransform != null) {
			someTransform.GetComponent<ParticleEmitter>().emit = false;
		}
	}
	
	/// <summary>
	/// Stores the index that collection later passes to SetAirDropFree, and marks an air drop
	/// active in ZombieEndCheck when one exists.
	/// </summary>
	public void SetZombieAirDropIndex(int index) {
		zombieAirDropIndex = index;
		GameObject tmpLevelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
		if (tmpLevelEnd != null) {
			ZombieEndCheck levelController = tmpLevelEnd.transform.GetComponent<ZombieEndCheck>();
			if (levelController != null)
				levelController.ActivateAirDrop();
		}
	}
}
