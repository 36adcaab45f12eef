/*
 * A pickup left in a level that applies its effect when a soldier touches it: health pack, speed
 * boost, grenade, rocket, intel or zombie points. OnTriggerEnter guards against repeat pickups and
 * hands off to SaveDrop, which switches on dropType to heal or boost living soldiers, add
 * inventory items or award points. Zombie-mode drops can be given a lifetime through
 * AutoDestroyDrop, and purchased drops register with the level's ZombieEndCheck through
 * SetZombieAirDropIndex. The features object looked up in Start gates every notification, so
 * without a "Features"-tagged object drops still apply but stay silent.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Collectables/Drop")]
public class Drop : Blink
{
	public DropTypes.DropType dropType;
	public Transform effect;
	private bool isCollected = false;
	public AudioClip collectedAudio;
	/// <summary>
	/// True when the drop comes from a purchase rather than an enemy. It picks the pack values over
	/// the drop values for health and speed boost, and it enables the air-drop calls to
	/// ZombieEndCheck.
	/// </summary>
	public bool isPurchased = false;
	private GameObject features;
	/// <summary>
	/// Stays 0 until SetZombieAirDropIndex is called; the health-pack branch passes it back to
	/// ZombieEndCheck.SetAirDropFree.
	/// </summary>
	private int zombieAirDropIndex;
	private NotificationMessage addToQueue;
	public float commandPointsYIncrement = 5;
	
	/// <summary>
	/// Seconds before an uncollected drop starts its removal. AutoDestroyDrop triples it for
	/// long-lived drops, so the wait is 6 or 18 seconds.
	/// </summary>
	private float zombieDropLifetime = 6;
	
	protected override void Start() 
	{
		features = GameObject.FindGameObjectWithTag("Features");
		
		base.Start();
	}
	
	IEnumerator WaitToDestroyDropAfterLifetime(float seconds) 
	{
    	yield return new WaitForSeconds(seconds);
		// By now the drop may already be gone or picked up. Only an uncollected one blinks and is
		// destroyed 3 seconds later, so its total life is the lifetime plus 3 seconds, e.g. 9 or
		// 21.
		if(myTransform != null && !isCollected)
		{
			DropBlinkObject();
			Destroy(myTransform.gameObject, 3);	
		}
    }

	void OnTriggerEnter(Collider other) 
	{
		// Only the "Soldier" tag collects drops; soldier vehicles do not, unlike dog tags and
		// intel.
		if(!isCollected && other.transform.tag == "Soldier")
		{
			isCollected = true;
			// Disabling the collider along with the flag stops further trigger events from
			// reaching this object before Destroy takes effect.
			base.collider.enabled = false;
			SaveDrop();
			
			// The big medkit is recognised by its object name, so renaming the prefab or its
			// instances stops the achievement from counting.
			if(name.Contains("MedkitBig"))
			{
				AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.BF_TRIAGE);
			}
			
			AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero, GameSettings.audioEffectVolume);		
			
			Instantiate(effect, myTransform.position, effect.rotation);
			Destroy(myTransform.gameObject);
		}
	}

	private void SaveDrop()
	{
		switch(dropType)
		{
			case DropTypes.DropType.HealthPack:
			
				if(features != null)
				{
					addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_HEALTH"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
					NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
				}
				
				GameObject[] clonesArray = GameObject.FindGameObjectsWithTag("Soldier");
				
				for(int i = 0; i < clonesArray.Length; i++)
				{
					CharacterSoldier tempCharacterSoldier = clonesArray[i].GetComponent<CharacterSoldier>();
				
					if(!tempCharacterSoldier.isDead)
					{
						// The amount is a fraction of each soldier's original hit points, e.g. 100
						// hit points with a factor of 0.25 gives 25. Dead soldiers are skipped.
						tempCharacterSoldier.healthParticle.ShowHealthParticle(tempCharacterSoldier.GetOriginalHitPoints() * ((isPurchased) ? GameSettings.hpFromPack : GameSettings.hpFromDrops));
					}
				}
			
				//set free air drop flag
				if(MenuProperties.nextMissionIsZombie && isPurchased)
				{
					GameObject levelEndObject = GameObject.FindGameObjectWithTag("LevelEnd");
					
					if(levelEndObject != null)
					{
						ZombieEndCheck zombieEndScript = levelEndObject.transform.GetComponent<ZombieEndCheck>();
						
						if(zombieEndScript != null)
						{
							zombieEndScript.SetAirDropFree(zombieAirDropIndex);
						}
					}
				}
			break;
			
			case DropTypes.DropType.SpeedBoost:
				if(features != null)
				{
					addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_SPEED_BOOST"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
					NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
				}
				
				// Ends up holding the cooldown counter of the last living soldier in array order.
				// If no soldier is alive it stays 0 and the level-end script is not told.
				float tempSpeedBoostCounter = 0;

				GameObject[] soldiersArray = GameObject.FindGameObjectsWithTag("Soldier");
				
				for(int i = 0; i < soldiersArray.Length; i++)
				{
					CharacterSoldier tempCharacterSoldier = soldiersArray[i].GetComponent<CharacterSoldier>();
				
					if(!tempCharacterSoldier.isDead)
					{
						tempCharacterSoldier.SpeedBoostOn((isPurchased) ? GameSettings.speedBoostTimeFromPack : GameSettings.speedBoostTimeFromDrops);
						tempSpeedBoostCounter = tempCharacterSoldier.GetSpeedBoostCooldownCounter();
					}
				}
				
				if(tempSpeedBoostCounter > 0)
				{
					GameObject levelEndObject = GameObject.FindGameObjectWithTag("LevelEnd");
					
					if(levelEndObject != null)
					{
						// Zombie missions report the boost to ZombieEndCheck, all others to
						// LevelEndCheck on the same "LevelEnd" object.
						if(MenuProperties.nextMissionIsZombie)
						{
							ZombieEndCheck zombieEndScript = levelEndObject.transform.GetComponent<ZombieEndCheck>();
							
							if(zombieEndScript != null)
							{
								zombieEndScript.SpeedBootsOn(tempSpeedBoostCounter);
							}
						}
						else
						{
							LevelEndCheck levelEndScript = levelEndObject.transform.GetComponent<LevelEndCheck>();

							levelEndScript.SpeedBootsOn(tempSpeedBoostCounter);
						}
					}
				}
			break;
			
			case DropTypes.DropType.Grenade:
				if(features != null)
				{
					addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_GRENADES"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
					NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
				}
				
				// Grenade and rocket drops each add one of the temporary item variants to the
				// inventory.
				PlayerInventory.AddAmount(ItemBase.ItemName.Grenade_Temp, 1);
			break;
			
			case DropTypes.DropType.Bazooka:
				if(features != null)
				{
					addToQueue = new NotificationMessage(TextManager.GetText("NOTIFICATION_ROCKETS"), GameSettings.notificationCollectableVisibleTime, myTransform.position, false, "ammopickupez");
					NotificationManagerNew.AddNotificationMessageToQueue("sametime", addToQueue);
				}
				
				PlayerInventory.AddAmount(ItemBase.ItemName.Bazooka_Temp, 1);
			break;
			
			case DropTypes.DropType.Intel:
				// Intel drops award DropIntelligence command points, shown commandPointsYIncrement
				// above the drop.
				LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.DropIntelligence), myTransform.position, commandPointsYIncrement, CommandPoints.CommandPointsType.DropIntelligence);
			break;
			
			// Each zombie drop type awards the zombie points for its own type with the same height
			// offset. None and AirStrike have no case, so they do nothing.
			case DropTypes.DropType.ZombieDropChicken:
				LevelStatics.AddZombiePoints(GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Chicken), myTransform.position, commandPointsYIncrement, ZombiePoints.ZombiePointsType.Chicken);
			break;
			case DropTypes.DropType.ZombieDropNormal:
				LevelStatics.AddZombiePoints(GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Normal), myTransform.position, commandPointsYIncrement, ZombiePoints.ZombiePointsType.Normal);
			break;
			case DropTypes.DropType.ZombieDropVomit:
				LevelStatics.AddZombiePoints(GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Vomit), myTransform.position, commandPointsYIncrement, ZombiePoints.ZombiePointsType.Vomit);
			break;
			case DropTypes.DropType.ZombieDropExplosive:
				LevelStatics.AddZombiePoints(GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Explosive), myTransform.position, commandPointsYIncrement, ZombiePoints.ZombiePointsType.Explosive);
			break;
			case DropTypes.DropType.ZombieDropGiant:
				LevelStatics.AddZombiePoints(GameSettings.GetZombiePointsValue(ZombiePoints.ZombiePointsType.Giant), myTransform.position, commandPointsYIncrement, ZombiePoints.ZombiePointsType.Giant);
			break;
		}
	}

	/// <summary>
	/// isPurchased must already be set before this call, because the air drop is activated only
	/// when it is true. The index is stored either way for the health-pack pickup.
	/// </summary>
	public void SetZombieAirDropIndex(int index)
	{
		zombieAirDropIndex = index;
	
		if(isPurchased)
		{
			GameObject levelEndObject = GameObject.FindGameObjectWithTag("LevelEnd");
				
			if(levelEndObject != null)
			{
				ZombieEndCheck zombieEndScript = levelEndObject.transform.GetComponent<ZombieEndCheck>();
					
				if(zombieEndScript != null)
				{
					zombieEndScript.ActivateAirDrop();
				}
			}
		}
	}
	
	public void AutoDestroyDrop(bool isLongLifeTime)
	{
		// isLongLifeTime picks 18 seconds instead of 6.
		StartCoroutine(WaitToDestroyDropAfterLifetime(isLongLifeTime ? zombieDropLifetime * 3 : zombieDropLifetime));
	}
}
