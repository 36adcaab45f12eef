/*
 * Pickup that, when an object tagged Soldier first enters its trigger, applies the contents of a
 * cart given through SetShoppingCart. It then saves, plays a sound and an effect, and destroys
 * itself. Each cart entry is applied once per unit of its count. Weapons go to the inventory, with
 * the _Temp items used in the boot camp scene. Medipacks and speed boosts act on every living
 * soldier. The static flag lets the bazooka tutorial step move on only once.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu ("Troopers/Collectables/AirdropItem")]
public class AirdropItem : MonoBehaviour {
	
	private Transform myTransform;
	public Transform effect;
	private bool isCollected = false;
	public AudioClip collectedAudio;
	private NotificationMessage addToQueue;
	
	/// <summary>
	/// Item-to-count map; when it is null, collecting gives nothing and shows no notification.
	/// </summary>
	private Dictionary<ItemBase.ItemName,int> shoppingCart;
	
	/// <summary>
	/// Static, so it is shared by every instance and kept until something else resets it.
	/// </summary>
	public static bool isBootCampNextTaskDone = false;
	private bool isBootCampLevel = false;

	// Use this for initialization
	void Awake () {
		this.myTransform = transform;
		
	}
	
	void Start () {
		this.myTransform = transform;
		if (Application.loadedLevelName == GameSettings.bootCampSceneName) isBootCampLevel = true;
	}
	
	void OnTriggerEnter(Collider other) {
		if ( !isCollected && (other.transform.tag == "Soldier")) {
			
			// The flag and the disabled collider stop a second soldier from collecting the same
			// crate.
			isCollected = true;
			collider.enabled = false;
			// The cart is applied before SaveSystem.Save so the added items are saved.
			SaveDrop();
			SaveSystem.Save();
			AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero, GameSettings.audioEffectVolume);
			Instantiate(effect, transform.position, effect.rotation);
			Destroy(myTransform.gameObject);
			
		}
	}
	
	public void SetShoppingCart(Dictionary<ItemBase.ItemName,int> shoppingCart){
		this.shoppingCart = shoppingCart;
	}
	
	void SaveDrop(){
		if (shoppingCart != null){
			foreach (KeyValuePair<ItemBase.ItemName,int> a in shoppingCart){
				// Each unit is applied on its own; for example {Grenade: 3} makes three
				// AddAmount(Grenade, 1) calls.
				for (int i = 0; i < a.Value; i++){
					switch (a.Key){
					case ItemBase.ItemName.AirStrike:
						if (Application.loadedLevelName == GameSettings.bootCampSceneName)
						{ 
							PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike_Temp,1);
						} 
						else 
						{
							PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike,1);
						}
						break;
					case ItemBase.ItemName.Bazooka:
						// In boot camp, if the tutorial is waiting at CollectBazookas, the first
						// bazooka moves it to the next task.
						if(!isBootCampNextTaskDone && isBootCampLevel){
							BootCamp levelController = GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
							if (levelController != null && levelController.GetTutorialTask() == BootCamp.TutorialTasks.CollectBazookas){
								isBootCampNextTaskDone = true;
								levelController.NextTask();
							}
						}
						if (Application.loadedLevelName == GameSettings.bootCampSceneName)
						{ 
							PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp,1);
						} 
						else 
						{
							PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka,1);
						}
						break;
					case ItemBase.ItemName.Grenade:
						if (Application.loadedLevelName == GameSettings.bootCampSceneName)
						{ 
							PlayerInventory.AddAmount(ItemBase.ItemName.Grenade_Temp,1);
						} 
						else 
						{
							PlayerInventory.AddAmount(ItemBase.ItemName.Grenade,1);
						}
						break;
					case ItemBase.ItemName.Medipack:
						
						// Every living soldier gets their original hit points multiplied by
						// hpFromPack, once per medipack unit.
						GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
						for (int j = 0; j < soldiers.Length; j++) {
							CharacterSoldier soldSoldier = soldiers[j].GetComponent<CharacterSoldier>();
							if(!soldSoldier.isDead){
								soldSoldier.healthParticle.ShowHealthParticle(soldSoldier.GetOriginalHitPoints() * GameSettings.hpFromPack);
							}
						}
						break;
					case ItemBase.ItemName.SpeedBoost:
						GameObject[] soldiers2 = GameObject.FindGameObjectsWithTag("Soldier");
						// Ends up holding the cooldown of the last living soldier; with none alive
						// it stays 0 and the level controller is not told.
						float speedBoostCooldownCounter = 0;
						for (int j = 0; j < soldiers2.Length; j++) {
							CharacterSoldier soldSoldier = soldiers2[j].GetComponent<CharacterSoldier>();
							if(!soldSoldier.isDead){
								soldSoldier.SpeedBoostOn(GameSettings.speedBoostTimeFromPack);
								speedBoostCooldownCounter = soldSoldier.GetSpeedBoostCooldownCounter();
							}
						}
						//update speed boot cooldown
						if (speedBoostCooldownCounter > 0){
							GameObject tmpLevelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
							if (tmpLevelEnd != null) {
								// Zombie missions use ZombieEndCheck and other missions use
								// LevelEndCheck on the same LevelEnd object.
								if (MenuProperties.nextMissionIsZombie) {
									ZombieEndCheck levelController = tmpLevelEnd.transform.GetComponent<ZombieEndCheck>();
									if(levelController != null) levelController.SpeedBootsOn(speedBoostCooldownCounter);
								} else {
									LevelEndCheck controller = tmpLevelEnd.transform.GetComponent<LevelEndCheck>();
									controller.SpeedBootsOn(speedBoostCooldownCounter);
								}
							}
						}
						break;
					}
				}
			}
			// One notification per crate, however many items the cart holds.
			addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_SUPPLY_CRATE"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
			NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
		}
	}
}
