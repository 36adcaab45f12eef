using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Soldier/SoldierShoot")]
public class SoldierShoot : MonoBehaviour
{
	public enum SoldierShootMode
	{
		SingleRound,
		EndlessRound,
	}
	public static SoldierShootMode soldierShootMode = SoldierShootMode.SingleRound;
	
	public bool useSoldierShoot = true;
	
	public float grenadeExplosionTime = 2f;
	public float grenadeVelocity = 40f;
	public float grenadeAngle = 50f;
	
	public float bazookaRelativeForce = 3000f;
	public float bazookaExplosionTime = 2f;
	
	private bool shootSpecialWeapon;
	
	private bool canTakeNextCommand = true;
	
	private SoldierMove soldierMoveScript;
	
	public Transform grenadePrefab;
	public Transform bazookaPrefab;
	public Transform specialWeaponMeterPrefab;
	
	private GUITexture specialWeaponMeter;
	private bool drawMeter;
	private float meterPositionX;
	private float meterPositionY;
	public float meterSizeHeightFactor = 0.3f;
	
	public float meterMinSizeFactor = 0.9f;
	private float meterWidth = 256;
	private float meterHeight = 256;
	private float meterAspectRatio;
	private float meterHeightMaxSizeInAnimation;
	private float meterHeightMinSizeInAnimation;
	private bool isAnimationGoingSmaller = true;
	public float meterAnimationSpeed = 250;
	
	private Rect newPixelInset;
	
	//Activeammunition without temporary ammunition
	public Ammunition.AmmunitionType activeAmmunition = Ammunition.AmmunitionType.Grenade;
	
	public AudioClip[] shootYellAudioClips;
	public Transform shootYell;
	public float shootYellCooldown = 2;
	private float shootYellCooldownCounter;
	public float possibilityToShootYellInCooldown = 0.3f;
	private bool canShootYell = true;
	private float shootYellAudioOriginalVolume;
	
	//Cover yell
	public AudioClip[] coverYellAudioClips;
	public Transform coverYell;
	private float coverYellAudioOriginalVolume;
	
	//Normal weapon last shooting time
	private float lastNormalWeaponShootingTime = -1;
	public float waitTimeToTellWeaponShot = 0.5f;
	
	//Normal weapon same target time cooldown: so not for every touch the same number of soldiers shoot. 
	private float normalWeaponShootingTouchCooldown = 1;
	
	//GetUp factor if the soldier was cover when the player wants to shoot
	private float waitTimeGetUpFactor = 0.5f;
	
	//Air strike
	public Transform airStrikeHitPositionIndicator;
	private Transform[] airStrikeHitPositionIndicators;
	public float airStrikeHitPositionIndicatorPositionY = 0.7f;
	public float airStrikeHitPositionIndicatorLifeTime = 2.5f;
	
	public Transform airStrikeAmmoPrefab;
	
	private RaycastHit airStrikeRayHit;
	public AudioClip[] airStrikeLaunchAudioClips;
	public float airStrikeAudioDelay = 2;
	
	public float randomDistanceFromCenter = 10;
	
	//Multiplier text
	public GameObject multiplierTextPrefab;
	public bool instantiateMultiplierText;
	
	// Target of normal weapon shooting
	private GameObject lastNormalWeaponTarget;
	
	//New stats for starting from the first use of a special weapon at this level
	private bool grenadeUsedAtThisLevel;
	private bool bazookaUsedAtThisLevel;
	private bool airstrikeUsedAtThisLevel;
	
	//Tutorial task: cover
	private bool isBootCampLevel;
	private bool isBootCampNextTaskDone;
	
	//If soldier helicopter is the vehicle which collect soldiers
	private bool useSoldierHelicopterMove;
	public Transform soldierHelicopter;
	private SoldierHelicopter soldierHelicopterScript;
	
	void Start()
	{
		if(soldierHelicopter!=null)
		{
			useSoldierHelicopterMove=true;
			soldierHelicopterScript=soldierHelicopter.GetComponent<SoldierHelicopter>();
		}
	
		if(Application.loadedLevelName==GameSettings.bootCampSceneName)
		{
			isBootCampLevel=true;
		}
		
		GameObject features=GameObject.FindGameObjectWithTag("Features");
		if(features!=null)
		{
			soldierMoveScript=features.transform.GetComponent<SoldierMove>();
			
			// The starting weapon is the first owned item in the order Grenade, Bazooka,
			// AirStrike.
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Grenade))
			{
				activeAmmunition=Ammunition.AmmunitionType.Grenade;
			}
			else
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Bazooka))
			{
				activeAmmunition=Ammunition.AmmunitionType.Bazooka;
			}
			else
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.AirStrike))
			{
				activeAmmunition=Ammunition.AmmunitionType.AirStrike;
			}
			else
			{
				activeAmmunition=Ammunition.AmmunitionType.None;
			}
		}
		
		//Meter
		if(specialWeaponMeterPrefab!=null)
		{
			// The prefab field is replaced by the scene instance. After Start it no longer refers
			// to the prefab.
			specialWeaponMeterPrefab=(Transform)Instantiate(specialWeaponMeterPrefab, Vector3.zero, specialWeaponMeterPrefab.rotation);
			specialWeaponMeter=specialWeaponMeterPrefab.guiTexture;
			
			//Pixel inset is a rectangle getting the size of the GUI element could be calculated from z=0 to orthographicSize
			//So we calculated a factor of the screen height (0.3) which is the maximum size and height and width must have the same aspect ratio as the original size
			meterAspectRatio=meterWidth/meterHeight;
			
			newPixelInset=specialWeaponMeter.guiTexture.pixelInset;
			newPixelInset.height=Screen.height*meterSizeHeightFactor;
			newPixelInset.width=newPixelInset.height*meterAspectRatio;
			
			//We also have to calculate the x and y values because (0,0) is always the origin in the middle of the screen
			newPixelInset.x=newPixelInset.width*-0.5f;
			newPixelInset.y=newPixelInset.height*-0.5f;
			
			specialWeaponMeter.guiTexture.pixelInset=newPixelInset;
			
			meterHeightMaxSizeInAnimation=newPixelInset.height;
			// The pulse runs between full size and 0.9 of it. For example, from 230.4 down to
			// 207.36, which takes about 0.09 s at 250 px/s.
			meterHeightMinSizeInAnimation=meterHeightMaxSizeInAnimation*meterMinSizeFactor;
		}
		
		//Yell
		if(shootYell!=null)
		{
			shootYell=(Transform)Instantiate(shootYell, transform.position, shootYell.rotation);
			// One instance is kept and replayed on demand, so it must not play at start or loop.
			shootYell.audio.playOnAwake=false;
			shootYell.audio.loop=false;
			
			// The unscaled volume is stored so that later plays can rescale from it rather than
			// from an already reduced value.
			shootYellAudioOriginalVolume=shootYell.audio.volume;
			
			//Reduce buy audio effect volume option
			shootYell.audio.volume*=GameSettings.audioEffectVolume;
			
			// The counter starts full, so the first cooldown lasts shootYellCooldown seconds.
			shootYellCooldownCounter=shootYellCooldown;
		}
		
		//Cover yell
		if(coverYell!=null)
		{
			coverYell=(Transform)Instantiate(coverYell, transform.position, coverYell.rotation);
			coverYell.audio.playOnAwake=false;
			coverYell.audio.loop=false;
			
			coverYellAudioOriginalVolume=coverYell.audio.volume;
			//Reduce buy audio effect volume option
			coverYell.audio.volume*=GameSettings.audioEffectVolume;
		}
		
		//Air strike hit position indicators
		airStrikeHitPositionIndicators=new Transform[25];
		// Emission is switched off on the prefab before cloning, so every pooled copy starts
		// hidden until CallAirStrike turns it on.
		airStrikeHitPositionIndicator.GetComponent<ParticleEmitter>().emit=false;
		for(int i=0; i<airStrikeHitPositionIndicators.Length; i++)
		{
			airStrikeHitPositionIndicators[i]=(Transform)Instantiate(airStrikeHitPositionIndicator, Vector3.zero, airStrikeHitPositionIndicator.rotation);
		}
		
		//Multiplier text
		if(instantiateMultiplierText && multiplierTextPrefab!=null)
		{
			Instantiate(multiplierTextPrefab, multiplierTextPrefab.transform.position, multiplierTextPrefab.transform.rotation);
		}
	}
	
	void Update()
	{
		if(LevelStatics.isLevelGameOn && !PauseGame.IsPaused() && canTakeNextCommand && LevelStatics.myMainCamera!=null && useSoldierShoot)
		{
			//If there is no active ammunition, change it by default because the enemy may throw a grenade and the player pushed already the button but grenade isn't available anymore
			if(activeAmmunition==Ammunition.AmmunitionType.None)
			{
				// This runs each frame while None, so an item gained during the level becomes
				// active without player input.
				ChangeActiveAmmunition();
			}
			
			// A downward swipe means cover, and only when no special weapon is being aimed. Every
			// other frame goes to the shooting branch.
			if (!shootSpecialWeapon && SwipeDetector.CheckSwipe()==SwipeDetector.SwipeDirection.Down)
			{
				//Start Cover animation for each soldier
				bool takeCover=false;
				GameObject[] soldiers=GameObject.FindGameObjectsWithTag("Soldier");
				for(int i=0; i<soldiers.Length; i++)
				{
					if(soldiers[i]!=null)
					{
						CharacterBase characterBase=soldiers[i].transform.GetComponent<CharacterBase>();
						if(characterBase!=null)
						{
							if (!characterBase.isCover)
							{
								takeCover=true;
								characterBase.TakeCover();
							}
						}
					}
				}
				
				//Play duck cover yell audio sound
				if(takeCover)
				{
					//Start tutorial task done
					if(!isBootCampNextTaskDone && isBootCampLevel)
					{
						BootCamp bootCamp=GameObject.FindGameObjectWithTag("LevelEnd").transform.GetComponent<BootCamp>();
						if (bootCamp!=null)
						{
							if(bootCamp.GetTutorialTask()==BootCamp.TutorialTasks.DuckCover)
							{
								// The flag ensures this tutorial step advances only once per
								// level.
								isBootCampNextTaskDone=true;
								bootCamp.NextTask();
							}
						}
					}
				
					// Touches and commands are blocked for 0.5 s so the swipe is not also read as
					// a move or a shot.
					soldierMoveScript.DoNotTakeNextTouch();
					soldierMoveScript.DoNotTakeCommand(0.5f);
					DoNotTakeCommand(0.5f);
					
					PlayCoverYell();
				}
			}
			else
			{
				//Start Shoot animation
				float timeToExitCover=HandleShooting();
				
				// ShootNormalWeapon clears canTakeNextCommand only when a soldier has to get up
				// first.
				if(!canTakeNextCommand) //This means that at least one soldier gets up so wait for exit cover before you can make the next command
				{
					StartCoroutine(WaitToResetCanTakeNextCommand(timeToExitCover));
				}
				
				// drawMeter is only set true by StartMeterDrawing. The meter is shown only while
				// the selected special weapon is actually in the inventory.
				if((drawMeter && PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Grenade) && activeAmmunition==Ammunition.AmmunitionType.Grenade)
					||
					(drawMeter && PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Bazooka) && activeAmmunition==Ammunition.AmmunitionType.Bazooka)
					|| 
					(drawMeter && PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.AirStrike) && activeAmmunition==Ammunition.AmmunitionType.AirStrike))
				{
					if(!shootSpecialWeapon)
					{
						shootSpecialWeapon=true;
					}
					
					//If someone cancel the meter by another touch
					bool cancel=false;
					// The meter follows only a single held or moving touch. With more fingers it
					// stays where it was last placed.
					if(Input.touchCount==1)
					{
						Touch[] touches=Input.touches;
						if(touches[0].phase==TouchPhase.Stationary || touches[0].phase==TouchPhase.Moved)
						{
							cancel=GameSettings.IsSpecialWeaponShootCancelPosition(touches[0].position.x, touches[0].position.y);
							
							// Screen pixels are divided by screen size to give 0..1 viewport
							// coordinates, which a GUITexture position uses.
							meterPositionX=touches[0].position.x/Screen.width;
							meterPositionY=touches[0].position.y/Screen.height;
						}
					}
					
					specialWeaponMeter.transform.position=new Vector3(meterPositionX, meterPositionY, 0);
					
					//Draw the meter
					if(!specialWeaponMeter.enabled)
					{
						specialWeaponMeter.enabled=true;
					}
					// Cancelling only hides the meter for this frame. The shot itself is refused
					// on release, when HandleShooting checks the cancel position again.
					if(cancel)
					{
						specialWeaponMeter.enabled=false;
					}
					
					//Animation
					if(isAnimationGoingSmaller)
					{
						newPixelInset=specialWeaponMeter.guiTexture.pixelInset;
						// Height shrinks by speed × frame time, and width follows through the
						// fixed aspect ratio. The offsets are recomputed so the meter stays
						// centred.
						newPixelInset.height-=Time.deltaTime*meterAnimationSpeed;
						newPixelInset.width=newPixelInset.height*meterAspectRatio;
						
						//We also have to calculate the x and y values because (0,0) is always the origin in the middle of the screen
						newPixelInset.x=newPixelInset.width*-0.5f;
						newPixelInset.y=newPixelInset.height*-0.5f;
						
						specialWeaponMeter.guiTexture.pixelInset=newPixelInset;
						
						if(specialWeaponMeter.guiTexture.pixelInset.height<=meterHeightMinSizeInAnimation)
						{
							isAnimationGoingSmaller=false;
						}
					}
					else
					{
						newPixelInset=specialWeaponMeter.guiTexture.pixelInset;
						newPixelInset.height+=Time.deltaTime*meterAnimationSpeed;
						newPixelInset.width=newPixelInset.height*meterAspectRatio;
						
						//We also have to calculate the x and y values because (0,0) is always the origin in the middle of the screen
						newPixelInset.x=newPixelInset.width*-0.5f;
						newPixelInset.y=newPixelInset.height*-0.5f;
						
						specialWeaponMeter.guiTexture.pixelInset=newPixelInset;
						
						if(specialWeaponMeter.guiTexture.pixelInset.height>=meterHeightMaxSizeInAnimation)
						{
							isAnimationGoingSmaller=true;
						}
					}
				}
				
				//Shout animation
				if(!canShootYell)
				{
					// The countdown runs only while canShootYell is false. It is then refilled, so
					// the next yell after release starts a full cooldown again.
					if(shootYellCooldownCounter<=0)
					{
						shootYellCooldownCounter=shootYellCooldown;
						canShootYell=true;
					}
					else
					{
						shootYellCooldownCounter-=Time.deltaTime;
					}
				}
			}
		}
		else
		{
			// Outside active play, or during a command block, an open meter is closed and movement
			// is allowed again.
			if(specialWeaponMeter.enabled)
			{
				ResetMeterValues();
			}
		}
	}
	
	private bool UseGrenade()
	{
		//Decrease grenade amount by 1, if amount is 0, then deactivate inventory.activegrenade Boolean
		int amount=PlayerInventory.GetAmount(ItemBase.ItemName.Grenade);
		// Temporary stock is spent before permanent stock. If both are zero, nothing changes and
		// false is returned. For example, 2 permanent and 1 temporary leaves 2 permanent and 0
		// temporary.
		int temporaryAmount=PlayerInventory.GetAmount(ItemBase.ItemName.Grenade_Temp);
		if(amount+temporaryAmount>0)
		{
			if(temporaryAmount>0)
			{
				temporaryAmount-=1;
				PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.Grenade_Temp);
			}
			else
			{
				amount-=1;
				PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.Grenade);
			}
			
			// The local counts mirror the decrement, so the switch away from grenades happens on
			// the shot that uses the last one.
			if(amount+temporaryAmount<=0)
			{
				// When grenades run out, the fallback order is Bazooka, then AirStrike, then None.
				if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Bazooka))
				{
					activeAmmunition=Ammunition.AmmunitionType.Bazooka;
				}
				else
				if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.AirStrike))
				{
					activeAmmunition=Ammunition.AmmunitionType.AirStrike;
				}
				else
				{
					activeAmmunition=Ammunition.AmmunitionType.None;
				}
			}			
			
			return true;
		}
		
		return false;
	}
	
	private bool UseBazooka()
	{
		//Decrease bazooka amount by 1, if amount is 0, then deactivate inventory.activebazooka Boolean
		int amount=PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka);
		int temporaryAmount=PlayerInventory.GetAmount(ItemBase.ItemName.Bazooka_Temp);
		if(amount+temporaryAmount>0)
		{
			if(temporaryAmount>0)
			{
				temporaryAmount-=1;
				PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.Bazooka_Temp);
			}
			else
			{
				amount-=1;
				PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.Bazooka);
			}
			
			if(amount+temporaryAmount<=0)
			{
				// When the bazooka runs out, the fallback order is AirStrike, then Grenade, then
				// None.
				if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.AirStrike))
				{
					activeAmmunition=Ammunition.AmmunitionType.AirStrike;
				}
				else
				if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Grenade))
				{
					activeAmmunition=Ammunition.AmmunitionType.Grenade;
				}
				else
				{
					activeAmmunition=Ammunition.AmmunitionType.None;
				}
			}			
			
			return true;
		}
		
		return false;
	}
	
	private bool UseAirStrike()
	{
		//Decrease airStrike amount by 1, if amount is 0, then deactivate inventory.activeAirStrike Boolean
		int amount=PlayerInventory.GetAmount(ItemBase.ItemName.AirStrike);
		int temporaryAmount=PlayerInventory.GetAmount(ItemBase.ItemName.AirStrike_Temp);
		
		if(amount+temporaryAmount>0)
		{
			if(temporaryAmount>0)
			{
				temporaryAmount-=1;
				PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.AirStrike_Temp);
			}
			else
			{
				amount-=1;
				PlayerInventory.DecreaseAmountByOne(ItemBase.ItemName.AirStrike);
			}
			
			if(amount+temporaryAmount<=0)
			{
				// When the air strike runs out, the fallback order is Grenade, then Bazooka, then
				// None.
				if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Grenade))
				{
					activeAmmunition=Ammunition.AmmunitionType.Grenade;
				}
				else
				if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Bazooka))
				{
					activeAmmunition=Ammunition.AmmunitionType.Bazooka;
				}
				else
				{
					activeAmmunition=Ammunition.AmmunitionType.None;
				}
			}			
			
			return true;
		}
		
		return false;
	}
	
	private void HandleAllSpecialWeaponsShotAtThisLevel()
	{
		//Do not check at endless zombie mode
		if(MenuProperties.nextMissionIsZombie)
		{
			return;
		}
		
		//Check achievement
		if(grenadeUsedAtThisLevel && bazookaUsedAtThisLevel && airstrikeUsedAtThisLevel)
		{
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.DIVERSE_TACTICS);
		}
	}
	
	/// <summary>
	/// Cycles Grenade → Bazooka → AirStrike → Grenade, skipping items the player lacks. If no other
	/// item is owned, the current type stays selected.
	/// </summary>
	public void ChangeActiveAmmunition()
	{
		switch (activeAmmunition)
		{
		case Ammunition.AmmunitionType.Grenade:
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Bazooka))
			{
				activeAmmunition=Ammunition.AmmunitionType.Bazooka;
			}
			else
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.AirStrike))
			{
				activeAmmunition=Ammunition.AmmunitionType.AirStrike;
			}
			break;
			
		case Ammunition.AmmunitionType.Bazooka:
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.AirStrike))
			{
				activeAmmunition=Ammunition.AmmunitionType.AirStrike;
			}
			else
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Grenade))
			{
				activeAmmunition=Ammunition.AmmunitionType.Grenade;
			}
			break;
			
		case Ammunition.AmmunitionType.AirStrike:
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Grenade))
			{
				activeAmmunition=Ammunition.AmmunitionType.Grenade;
			}
			else
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Bazooka))
			{
				activeAmmunition=Ammunition.AmmunitionType.Bazooka;
			}
			break;
			
		// From None, the first owned item is picked in the order Grenade, Bazooka, AirStrike. If
		// nothing is owned, the type stays None.
		default:
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Grenade))
			{
				activeAmmunition=Ammunition.AmmunitionType.Grenade;
			}
			else
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.Bazooka))
			{
				activeAmmunition=Ammunition.AmmunitionType.Bazooka;
			}
			else
			if(PlayerInventory.DoesPlayerHaveItem(ItemBase.ItemName.AirStrike))
			{
				activeAmmunition=Ammunition.AmmunitionType.AirStrike;
			}
			break;	
		}
	}
	
	private void ResetMeterValues()
	{
		//Reset stats
		shootSpecialWeapon=false;
		drawMeter=false;
		specialWeaponMeter.enabled=false;
		if(soldierMoveScript!=null)
		{
			soldierMoveScript.allowMove=true;
		}
	}
	
	public void ReLiveShootAirStrike()
	{
		// Only point is filled in. This is enough because activeAmmunition is forced to AirStrike
		// below, and that branch reads nothing but hit.point.
		airStrikeRayHit=new RaycastHit();
		
		if(GameObject.FindGameObjectWithTag("Soldier"))
		{
			Debug.Log("Soldier:"+GameObject.FindGameObjectWithTag("Soldier"));
			
			activeAmmunition=Ammunition.AmmunitionType.AirStrike;
			// One temporary air strike is added because UseAirStrike spends temporary stock first.
			// The player's own AirStrike count is therefore left unchanged.
			PlayerInventory.AddAmount(ItemBase.ItemName.AirStrike_Temp, 1);
			airStrikeRayHit.point=GameObject.FindGameObjectWithTag("Soldier").transform.position;
			ShootSpecialWeapon(airStrikeRayHit);
		}
	}
	
	private float HandleShooting()
	{
		float timeToExitCover = 0f;
		
		if(Input.touchCount==1)
		{
			Touch[] touches=Input.touches;
			// Shots are triggered only when a single touch is released.
			if(touches[0].phase == TouchPhase.Ended)
			{
				//If inventory is activated
				if(shootSpecialWeapon && !GameSettings.IsSpecialWeaponShootCancelPosition(touches[0].position.x, touches[0].position.y))
				{
					RaycastHit hit=new RaycastHit();
					Ray ray=LevelStatics.myMainCamera.ScreenPointToRay(touches[0].position);
					
					// This ray has no layer mask, so special weapons can be aimed at any collider,
					// including vegetation.
					if (Physics.Raycast (ray, out hit, GameSettings.clickHitAccuracy))
					{
						ShootSpecialWeapon(hit);
					}
				}
				//If not inventory
				else
				{
					if(GameSettings.IsAllowableTouchPosition(touches[0].position.x, touches[0].position.y))
					{
						RaycastHit hit=new RaycastHit();
						Ray ray=LevelStatics.myMainCamera.ScreenPointToRay(touches[0].position);
						
						// Normal fire considers only these four layers.
						int layerMask=( 1 << LayerMask.NameToLayer("RaycastColliders"))
							| ( 1 << LayerMask.NameToLayer("Destructible Buildings"))
							| ( 1 << LayerMask.NameToLayer("EnemyVehicles"))
							| ( 1 << LayerMask.NameToLayer("Soldiers"));
						
						if (Physics.Raycast (ray, out hit, GameSettings.clickHitAccuracy, layerMask))
						{
							timeToExitCover=ShootNormalWeapon(hit);
						}
					}
				}
				
				// Every released single touch ends aiming and re-enables movement, whether or not
				// anything was hit.
				ResetMeterValues();
			}
		}
		
		return timeToExitCover;
	}
	
	private IEnumerator WaitToTellEnemyWeaponShot(float seconds, Transform shooter)
	{
		yield return new WaitForSeconds(seconds);
		
		if(shooter!=null)
		{
			GameObject[] enemies=GameObject.FindGameObjectsWithTag("Enemy");
			for(int i=0; i<enemies.Length; i++)
			{
				CharacterEnemy characterEnemy=enemies[i].GetComponent<CharacterEnemy>();
				//Check if enemy is still alive
				if (characterEnemy!=null && !characterEnemy.isDead && !characterEnemy.isWounded && !characterEnemy.isShooting && !characterEnemy.GetSeesEnemy()
					//Check if enemy is in observe long range
					&& (enemies[i].transform.position-shooter.position).sqrMagnitude<(characterEnemy.observeLongRadius*characterEnemy.observeLongRadius))
				{
					//Tell
					characterEnemy.ShotNotification(shooter);
				}
			}
		}
	}
	
	private void TellCivilianSpecialWeaponShot(Transform shooter)
	{
		GameObject[] civilians=GameObject.FindGameObjectsWithTag("Civilian");
		for(int i=0; i<civilians.Length; i++)
		{
			CharacterCivilian characterCivilian=civilians[i].GetComponent<CharacterCivilian>();
			if (characterCivilian!=null)
			{
				//Check if civilian is in observe range
				if ((civilians[i].transform.position-shooter.position).sqrMagnitude<(characterCivilian.observeRadius*characterCivilian.observeRadius))
				{
					characterCivilian.TriggerCharacter();
				}
			}
		}
	}
	
	private void ShootSpecialWeapon(RaycastHit hit)
	{
		GameObject[] soldierGameObjects=GameObject.FindGameObjectsWithTag("Soldier");
		GameObject soldierVehicleGameObject=GameObject.FindGameObjectWithTag("SoldierVehicle");
		
		//If there is at least one soldier or a vehicle with soldiers inside
		if(soldierGameObjects.Length>0 || soldierVehicleGameObject!=null)
		{
			GameObject handleGameObject=null;
			// The first Soldier-tagged object acts as the launcher if it has a CharacterSoldier or
			// SoldierHelicopter. Otherwise the SoldierVehicle object is used.
			if(soldierGameObjects.Length>0 && soldierGameObjects[0]!=null && (soldierGameObjects[0].GetComponent<CharacterSoldier>()!=null || soldierGameObjects[0].GetComponent<SoldierHelicopter>()!=null))
			{
				handleGameObject=soldierGameObjects[0];
			}
			else
			{
				handleGameObject=soldierVehicleGameObject;
			}
			
			CharacterSoldier characterSoldier=handleGameObject.GetComponent<CharacterSoldier>();
			SoldierTechnical soldierTechnical=handleGameObject.GetComponent<SoldierTechnical>();
			SoldierHelicopter soldierHelicopter=handleGameObject.GetComponent<SoldierHelicopter>();
			if(characterSoldier!=null || soldierTechnical!=null || soldierHelicopter!=null)
			{
				//Grenade
				if(activeAmmunition==Ammunition.AmmunitionType.Grenade)
				{
					//Use grenade
					if(UseGrenade())
					{
						Vector3 targetPosition=hit.point;
						//If it is a tree, use transform position for perfect sight
						if(hit.transform.gameObject.layer==LayerMask.NameToLayer("Vegetation"))
						{
							targetPosition=hit.transform.position;
						}
						//Throw grenade
						if(characterSoldier!=null)
						{
							characterSoldier.ThrowGrenade(handleGameObject.transform.position, handleGameObject.transform, targetPosition, 1f);
						}
						else
						if(soldierTechnical!=null)
						{
							soldierTechnical.ThrowGrenade(handleGameObject.transform.position, handleGameObject.transform, targetPosition, 1f);
						}
						else
						if(soldierHelicopter!=null)
						{
							soldierHelicopter.ThrowGrenade(handleGameObject.transform.position, handleGameObject.transform, targetPosition, 1f);
						}
						
						//Set flag for game start new conditional achievement stats "At the same level use all special weapons"
						grenadeUsedAtThisLevel=true;
						
						//Check achievement
						HandleAllSpecialWeaponsShotAtThisLevel();
						
						//Disallow touches for X seconds
						soldierMoveScript.DoNotTakeNextTouch();
					}
				}
				
				//Bazooka
				else
				if(activeAmmunition==Ammunition.AmmunitionType.Bazooka)
				{
					//Use bazooka
					if(UseBazooka())
					{
						Vector3 targetPosition=hit.point;
						//If it is an object (for example a civilian or an enemy or explosive barrel or a mine), use center of object for perfect sight
						if(hit.transform.tag=="Enemy" || hit.transform.tag=="Civilian" || hit.transform.tag=="ExplosiveBarrel" || hit.transform.tag=="Mine" || hit.transform.tag=="Animal")
						{
							targetPosition=hit.transform.position;
						}
						else
						if(hit.transform.tag=="EnemyCollider" || hit.transform.tag=="ExplosiveBarrelTouchCollider" || hit.transform.tag=="AnimalCollider")
						{
							if(hit.transform.parent!=null)
							{
								targetPosition=hit.transform.parent.position;
							}
						}
						
						//Fire bazooka
						if(characterSoldier!=null)
						{
							characterSoldier.FireBazooka(handleGameObject.transform, handleGameObject.transform, targetPosition, 1f);
						}
						else
						if(soldierTechnical!=null)
						{
							soldierTechnical.FireBazooka(handleGameObject.transform, handleGameObject.transform, targetPosition, 1f);
						}
						else
						if(soldierHelicopter!=null)
						{
							soldierHelicopter.FireBazooka(handleGameObject.transform, handleGameObject.transform, targetPosition, 1f);
						}
						
						//Set flag for game start new conditional achievement stats "At the same level use all special weapons"
						bazookaUsedAtThisLevel=true;
						
						//Check achievement
						HandleAllSpecialWeaponsShotAtThisLevel();
						
						//Disallow touches for X seconds
						soldierMoveScript.DoNotTakeNextTouch();
					}
				}
				
				//AirStrike
				else
				if(activeAmmunition==Ammunition.AmmunitionType.AirStrike)
				{
					//Use air strike
					if(UseAirStrike())
					{
						CallAirStrike(hit.point, handleGameObject.transform);
						
						//Set flag for game start new conditional achievement stats "At the same level use all special weapons"
						airstrikeUsedAtThisLevel=true;
						
						//Check achievement
						HandleAllSpecialWeaponsShotAtThisLevel();
						
						//Disallow touches for X seconds
						soldierMoveScript.DoNotTakeNextTouch();
					}
				}
			}
		}
	}
	
	//Return: how long the unit has to wait after getting-up-animation before he can attack target
	private float ShootNormalWeapon(RaycastHit hit)
	{
		float timeToExitCover=0f;
		
		if(hit.collider.tag=="EnemyCollider")
		{
			//Check if enemy is still alive
			CharacterBase characterBase=hit.collider.transform.parent.GetComponent<CharacterBase>();
			if((characterBase!=null && !characterBase.isDead) || characterBase.isWounded)
			{
				bool shootFlag=false;
				//If it is a new shooting target
				if(lastNormalWeaponTarget!=hit.collider.transform.parent.gameObject)
				{
					//If last rifle shooting time is older as normalWeaponShootingTouchCooldown seconds, then do it
					if(lastNormalWeaponShootingTime==-1 || Time.time-lastNormalWeaponShootingTime>normalWeaponShootingTouchCooldown)
					{
						lastNormalWeaponShootingTime=Time.time;
						shootFlag=true;
					}
				}
				
				//for soldier character
				GameObject[] soldiers=GameObject.FindGameObjectsWithTag("Soldier");
				
				//for soldier character: not every soldier have to shoot on the fire cooldown time but a random selected one
				int randomIndex=Functions.GetRandomIndexFromArray(soldiers.Length);
				
				for(int i=0; i<soldiers.Length; i++)
				{
					//for soldier character
					CharacterSoldier characterSoldier=soldiers[i].GetComponent<CharacterSoldier>();
					if(characterSoldier!=null)
					{
						//Exit cover
						timeToExitCover=characterSoldier.ExitCover()*waitTimeGetUpFactor;
						
						// Further commands are blocked while a soldier stands up. Update
						// re-enables them through WaitToResetCanTakeNextCommand.
						if(timeToExitCover>0)
						{
							//During get up animation: let you wait, to make the next shooting touch
							canTakeNextCommand=false;
						}
						
						//Start shooting
						//Wait until character stand up and call monster shoot method
						StartCoroutine(WaitToStartShooting1(timeToExitCover, characterSoldier, characterBase, shootFlag, i, randomIndex, hit, soldiers[i].transform));
					}
					//Soldier helicopter shoot
					else
					{
						SoldierHelicopter characterSoldierHelicopter=soldiers[i].GetComponent<SoldierHelicopter>();
						if(characterSoldierHelicopter!=null)
						{
							//Start shooting
							StartCoroutine(WaitToStartShooting1SoldierHelicopter(0.0f, characterSoldierHelicopter, characterBase, shootFlag, i, randomIndex, hit, soldiers[i].transform));
						}
					}
				}
				
				//for soldier vehicles
				GameObject[] soldierVehicles=GameObject.FindGameObjectsWithTag("SoldierVehicle");
				
				//for soldier vehicles: not every soldier have to shoot on the fire cooldown time but a random selected one
				randomIndex=Functions.GetRandomIndexFromArray(soldierVehicles.Length);
				
				for(int i=0; i<soldierVehicles.Length; i++)
				{
					//for soldier vehicles
					SoldierTechnical soldierTechnical=soldierVehicles[i].GetComponent<SoldierTechnical>();
					if(soldierTechnical!=null)
					{
						//Start shooting
						//Wait until character stand up and call monster shoot method
						StartCoroutine(WaitToStartShooting1SoldierVehicle(0.0f, soldierTechnical, characterBase, shootFlag, i, randomIndex, hit, soldierVehicles[i].transform));
					}
				}
				
				//Flash animation, maybe without any particles maybe only yaw for starting possible wounded animation if not hitpoints==0 and countering the implies
				Blink blink=hit.collider.transform.parent.GetComponent<Blink>();
				if(blink!=null)
				{
					blink.HitBlink();
				}
				
				//Disallow normal yell command and target selection for X seconds
				soldierMoveScript.DoNotTakeNextTouch();
				
				//Reset old hit indicator
				if(lastNormalWeaponTarget!=null && lastNormalWeaponTarget!=hit.collider.transform.parent.gameObject)
				{
					lastNormalWeaponTarget.GetComponent<AttackIndicator>().Hide();
				}
				
				//Store hit transform as last normal weapon target
				lastNormalWeaponTarget=hit.collider.transform.parent.gameObject;
				//Show hit indicator
				hit.collider.transform.parent.gameObject.GetComponent<AttackIndicator>().Show();
				
				//Soldier health bar
				characterBase.ShowHealthBar();
				
				//Play audio yell
				PlayShootYell();
			}
		}
		else
		if(hit.collider.tag=="AnimalCollider" || hit.collider.tag=="ExplosiveBarrelTouchCollider" || hit.collider.tag=="DestructibleFence" || hit.collider.tag=="WeaponCollider" || hit.collider.tag=="TargetBoardCollider")
		{
			Health healthScript=hit.collider.transform.parent.GetComponent<Health>();
			if(healthScript!=null && healthScript.hitPoints>0)
			{
				bool shootFlag=false;
				//If it is a new shooting target
				if(lastNormalWeaponTarget!=hit.collider.transform.parent.gameObject)
				{
					//If last rifle shooting time is older as normalWeaponShootingTouchCooldown seconds, then do it
					if(lastNormalWeaponShootingTime==-1 || Time.time-lastNormalWeaponShootingTime>normalWeaponShootingTouchCooldown)
					{
						lastNormalWeaponShootingTime=Time.time;
						shootFlag=true;
					}
				}
				
				//for soldier character
				GameObject[] soldiers=GameObject.FindGameObjectsWithTag("Soldier");
				
				//for soldier character: not every soldier have to shoot on the fire cooldown time but a random selected one
				int randomIndex=Functions.GetRandomIndexFromArray(soldiers.Length);
				
				for(int i=0; i<soldiers.Length; i++)
				{
					//for soldier character
					CharacterSoldier characterSoldier=soldiers[i].GetComponent<CharacterSoldier>();
					if(characterSoldier!=null)
					{
						//Exit cover
						timeToExitCover=characterSoldier.ExitCover()*waitTimeGetUpFactor;
						
						if(timeToExitCover>0)
						{
							//During get up animation: let you wait, to make the next shooting touch
							canTakeNextCommand=false;
						}
						
						//Start shooting
						//Wait until character stand up and call monster shoot method
						StartCoroutine(WaitToStartShooting2(timeToExitCover, characterSoldier, shootFlag, i, randomIndex, hit, soldiers[i].transform, hit.collider.transform));
					}
					//Soldier helicopter shoot
					else
					{
						SoldierHelicopter characterSoldierHelicopter=soldiers[i].GetComponent<SoldierHelicopter>();
						if(characterSoldierHelicopter!=null)
						{
							//Start shooting
							StartCoroutine(WaitToStartShooting2SoldierHelicopter(0.0f, characterSoldierHelicopter, shootFlag, i, randomIndex, hit, soldiers[i].transform));
						}
					}
				}
				
				//for soldier vehicles
				GameObject[] soldierVehicles=GameObject.FindGameObjectsWithTag("SoldierVehicle");
				
				//for soldier vehicles: not every soldier have to shoot on the fire cooldown time but a random selected one
				randomIndex=Functions.GetRandomIndexFromArray(soldierVehicles.Length);
				
				for(int i=0; i<soldierVehicles.Length; i++)
				{
					//for soldier vehicles
					SoldierTechnical soldierTechnical=soldierVehicles[i].GetComponent<SoldierTechnical>();
					if(soldierTechnical!=null)
					{
						//Start shooting
						//Wait until character stand up and call monster shoot method
						StartCoroutine(WaitToStartShooting2SoldierVehicle(0.0f, soldierTechnical, shootFlag, i, randomIndex, hit, soldierVehicles[i].transform));
					}
				}
				
				//Flash animation, maybe without any particles maybe only yaw for starting possible wounded animation if not hitpoints==0 and countering the implies
				Blink blink=hit.collider.transform.parent.GetComponent<Blink>();
				if(blink!=null)
				{
					blink.HitBlink();
				}
				
				//Disallow normal yell command and target selection for X seconds
				soldierMoveScript.DoNotTakeNextTouch();
				
				//Reset old hit indicator
				if(lastNormalWeaponTarget!=null && lastNormalWeaponTarget!=hit.collider.transform.parent.gameObject)
				{
					lastNormalWeaponTarget.GetComponent<AttackIndicator>().Hide();
				}
				
				//Store hit transform as last normal weapon target
				lastNormalWeaponTarget=hit.collider.transform.parent.gameObject;
				//Show hit indicator
				hit.collider.transform.parent.gameObject.GetComponent<AttackIndicator>().Show();
				
				//Object health bar
				healthScript.ShowHealthBar();
				
				//Play audio yell
				PlayShootYell();
			}
		}
		else
		if(hit.collider.tag=="EnemyDestructibleBuilding" || hit.collider.tag=="Tank" || hit.collider.tag=="Technical" || hit.collider.tag=="TrainContainer" || hit.collider.tag=="MovingBarrack" || hit.collider.tag=="Mig" || hit.collider.tag=="Destroy") //Vehicles: hitpoints are on childs
		{
			Transform hitTransform=hit.collider.transform;
			
			Health healthScript=hit.collider.transform.GetComponent<Health>();
			// On vehicles and buildings, Health may sit on the tapped collider or on its parent.
			// hitTransform follows whichever holds it and is then used as the shooting target,
			// blink and indicator owner.
			if(healthScript==null && hit.collider.transform.parent!=null)
			{
				healthScript=hit.collider.transform.parent.GetComponent<Health>();
				hitTransform=hit.collider.transform.parent;
			}
			if(healthScript!=null && healthScript.hitPoints>0)
			{
				bool shootFlag=false;
				//If it is a new shooting target
				if(lastNormalWeaponTarget!=hitTransform.gameObject)
				{
					//If last rifle shooting time is older as normalWeaponShootingTouchCooldown seconds, then do it
					if(lastNormalWeaponShootingTime==-1 || Time.time-lastNormalWeaponShootingTime>normalWeaponShootingTouchCooldown)
					{
						lastNormalWeaponShootingTime=Time.time;
						shootFlag=true;
					}
				}
				
				//for soldier character
				GameObject[] soldiers=GameObject.FindGameObjectsWithTag("Soldier");
				
				//for soldier character: not every soldier have to shoot on the fire cooldown time but a random selected one
				int randomIndex=Functions.GetRandomIndexFromArray(soldiers.Length);
				
				for(int i=0; i<soldiers.Length; i++)
				{
					//for soldier character
					CharacterSoldier characterSoldier=soldiers[i].GetComponent<CharacterSoldier>();
					if(characterSoldier!=null)
					{
						//Exit cover
						timeToExitCover=characterSoldier.ExitCover()*waitTimeGetUpFactor;
						
						if(timeToExitCover>0)
						{
							//During get up animation: let you wait, to make the next shooting touch
							canTakeNextCommand=false;
						}
						
						//Start shooting
						//Wait until character stand up and call monster shoot method
						StartCoroutine(WaitToStartShooting3(timeToExitCover, characterSoldier, shootFlag, i, randomIndex, hitTransform, soldiers[i].transform, hit.collider.transform));
					}
					//Soldier helicopter shoot
					else
					{
						SoldierHelicopter characterSoldierHelicopter=soldiers[i].GetComponent<SoldierHelicopter>();
						if(characterSoldierHelicopter!=null)
						{
							//Start shooting
							StartCoroutine(WaitToStartShooting3SoldierHelicopter(0.0f, characterSoldierHelicopter, shootFlag, i, randomIndex, hitTransform, soldiers[i].transform));
						}
					}
				}
				
				//for soldier vehicles
				GameObject[] soldierVehicles=GameObject.FindGameObjectsWithTag("SoldierVehicle");
				
				//for soldier vehicles: not every soldier have to shoot on the fire cooldown time but a random selected one
				randomIndex=Functions.GetRandomIndexFromArray(soldierVehicles.Length);
				
				for(int i=0; i<soldierVehicles.Length; i++)
				{
					//for soldier vehicles
					SoldierTechnical soldierTechnical=soldierVehicles[i].GetComponent<SoldierTechnical>();
					if(soldierTechnical!=null)
					{
						//Start shooting
						//Wait until character stand up and call monster shoot method
						StartCoroutine(WaitToStartShooting3SoldierVehicle(0.0f, soldierTechnical, shootFlag, i, randomIndex, hitTransform, soldierVehicles[i].transform));
					}
				}
				
				//Flash animation, maybe without any particles maybe only yaw for starting possible wounded animation if not hitpoints==0 and countering the implies
				Blink blink=hitTransform.GetComponent<Blink>();
				if(blink!=null)
				{
					blink.HitBlink();
				}
				
				//Disallow normal yell command and target selection for X seconds
				soldierMoveScript.DoNotTakeNextTouch();
				
				//Reset old hit indicator
				if(lastNormalWeaponTarget!=null && lastNormalWeaponTarget!=hitTransform.gameObject)
				{
					lastNormalWeaponTarget.GetComponent<AttackIndicator>().Hide();
				}
				
				//Store hit transform as last normal weapon target
				lastNormalWeaponTarget=hitTransform.gameObject;
				//Show hit indicator
				hitTransform.GetComponent<AttackIndicator>().Show();
				
				//Object health bar
				healthScript.ShowHealthBar();
				
				//Play audio yell
				PlayShootYell();
			}
		}
		else
		if(hit.collider.tag=="Soldier") //Clicked on soldier
		{
			//Show all soldier health bars
			GameObject[] soldiers=GameObject.FindGameObjectsWithTag("Soldier");
			for(int i=0; i<soldiers.Length; i++)
			{
				CharacterSoldier characterSoldier=soldiers[i].GetComponent<CharacterSoldier>();
				if(characterSoldier!=null)
				{
					//Show all soldier health bars
					characterSoldier.ShowHealthBar();
					
					//Disallow normal yell command for X seconds
					soldierMoveScript.DoNotTakeNextTouch();
				}
			}
		}
		
		return timeToExitCover;
	}
	
	private IEnumerator WaitToStartShooting1(float seconds, CharacterSoldier characterSoldier, CharacterBase targetCharacterBase, bool shootFlag, int i, int randomIndex, RaycastHit hit, Transform soldier)
	{
		yield return new WaitForSeconds(seconds);
		
		// The target or its collider may be gone after the wait, so everything is checked again
		// before use.
		if(characterSoldier!=null && !characterSoldier.isDead && targetCharacterBase!=null && hit.collider!=null)
		{
			//Check flamer
			if(soldier.GetComponent<CharacterSoldierFlamer>()!=null)
			{
				soldier.GetComponent<CharacterSoldierFlamer>().DoFlamerAttack(targetCharacterBase.transform);
			}
			else
			{
				//Set target
				characterSoldier.SetShootingTarget(hit.collider.transform.parent);
				
				//Hit wounded enemy prepairing
				if(targetCharacterBase.isWounded)
				{
					characterSoldier.canHitWounded=true;
					// For a wounded target, the parent's main collider is destroyed and the
					// collider on the pelvis bone is enabled. This lets shots register on the
					// lying body; the change cannot be undone from here.
					Destroy(hit.collider.transform.parent.collider);
					hit.collider.transform.parent.Find("root_bone/pelvis_bone/WoundedHitCollider").collider.enabled=true;
				}
				
				characterSoldier.isShooting=true;
				//Reset shooting counter animation variables
				characterSoldier.SetShootCount(characterSoldier.maxShootCount);
				
				//If it is a new target: shoot immediately
				if(shootFlag)
				{
					characterSoldier.SetShootingCooldownCounter(0);
				}
				
				//Not all of the soldiers shooting at the same time (because wait time on exit cover animation)
				if(i!=randomIndex)
				{
					// For every soldier but the chosen one, this replaces the zero set above with
					// a random delay of up to one shooting cooldown.
					characterSoldier.SetShootingCooldownCounter(Random.Range(0, characterSoldier.shootingCooldown));
				}
			}
			
			//Soldier health bar
			characterSoldier.ShowHealthBar();
			
			//Tell enemy weapon shot
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, soldier));
		}
	}
	
	private IEnumerator WaitToStartShooting2(float seconds, CharacterSoldier characterSoldier, bool shootFlag, int i, int randomIndex, RaycastHit hit, Transform soldier, Transform target)
	{
		yield return new WaitForSeconds(seconds);
		
		if(characterSoldier!=null && !characterSoldier.isDead && hit.collider!=null)
		{
			//Check flamer
			if(soldier.GetComponent<CharacterSoldierFlamer>()!=null)
			{
				soldier.GetComponent<CharacterSoldierFlamer>().DoFlamerAttack(target);
			}
			else
			{
				//Set target
				characterSoldier.SetShootingTarget(hit.collider.transform.parent);
				
				characterSoldier.isShooting=true;
				//Reset shooting counter animation variables
				characterSoldier.SetShootCount(characterSoldier.maxShootCount);
				
				//If it is a new target: shoot immediately
				if(shootFlag)
				{
					characterSoldier.SetShootingCooldownCounter(0);
				}
				
				//Not all of the soldiers shooting at the same time (because wait time on exit cover animation)
				if(i!=randomIndex)
				{
					characterSoldier.SetShootingCooldownCounter(Random.Range(0, characterSoldier.shootingCooldown));
				}
			}
			
			//Soldier health bar
			characterSoldier.ShowHealthBar();
			
			//Tell enemy weapon shot
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, soldier));
		}
	}
	
	private IEnumerator WaitToStartShooting3(float seconds, CharacterSoldier characterSoldier, bool shootFlag, int i, int randomIndex, Transform hitTransform, Transform soldier, Transform target)
	{
		yield return new WaitForSeconds(seconds);
		
		if(characterSoldier!=null && !characterSoldier.isDead && hitTransform.collider!=null)
		{
			//Check flamer
			if(soldier.GetComponent<CharacterSoldierFlamer>()!=null)
			{
				soldier.GetComponent<CharacterSoldierFlamer>().DoFlamerAttack(target);
			}
			else
			{
				//Set target
				characterSoldier.SetShootingTarget(hitTransform);
				
				characterSoldier.isShooting=true;
				//Reset shooting counter animation variables
				characterSoldier.SetShootCount(characterSoldier.maxShootCount);
				
				//If it is a new target: shoot immediately
				if(shootFlag)
				{
					characterSoldier.SetShootingCooldownCounter(0);
				}
				
				//Not all of the soldiers shooting at the same time (because wait time on exit cover animation)
				if(i!=randomIndex)
				{
					characterSoldier.SetShootingCooldownCounter(Random.Range(0, characterSoldier.shootingCooldown));
				}
			}
			
			//Soldier health bar
			characterSoldier.ShowHealthBar();
			
			//Tell enemy weapon shot
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, soldier));
		}
	}
	
	private IEnumerator WaitToStartShooting1SoldierVehicle(float seconds, SoldierTechnical soldierTechnical, CharacterBase targetCharacterBase, bool shootFlag, int i, int randomIndex, RaycastHit hit, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierTechnical!=null && !soldierTechnical.isDead && targetCharacterBase!=null && hit.collider!=null)
		{
			//Set target
			soldierTechnical.SetShootingTarget(hit.collider.transform.parent);
			
			//Hit wounded enemy prepairing
			if(targetCharacterBase.isWounded)
			{
				soldierTechnical.canHitWounded=true;
				Destroy(hit.collider.transform.parent.collider);
				hit.collider.transform.parent.Find("root_bone/pelvis_bone/WoundedHitCollider").collider.enabled=true;
			}
			
			soldierTechnical.isShooting=true;
			//Reset shooting counter animation variables
			soldierTechnical.SetShootCount(soldierTechnical.maxShootCount);
			
			//If it is a new target: shoot immediately
			if(shootFlag)
			{
				soldierTechnical.SetShootingCooldownCounter(0);
			}
			
			//Not all of the soldiers shooting at the same time (because wait time on exit cover animation)
			if(i!=randomIndex)
			{
				soldierTechnical.SetShootingCooldownCounter(Random.Range(0, soldierTechnical.shootingCooldown));
			}
			
			//Soldier health bar
			soldierTechnical.ShowHealthBar();
			
			//Tell enemy weapon shot
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	private IEnumerator WaitToStartShooting2SoldierVehicle(float seconds, SoldierTechnical soldierTechnical, bool shootFlag, int i, int randomIndex, RaycastHit hit, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierTechnical!=null && !soldierTechnical.isDead && hit.collider!=null)
		{
			//Set target
			soldierTechnical.SetShootingTarget(hit.collider.transform.parent);
			
			soldierTechnical.isShooting=true;
			//Reset shooting counter animation variables
			soldierTechnical.SetShootCount(soldierTechnical.maxShootCount);
			
			//If it is a new target: shoot immediately
			if(shootFlag)
			{
				soldierTechnical.SetShootingCooldownCounter(0);
			}
			
			//Not all of the soldiers shooting at the same time (because wait time on exit cover animation)
			if(i!=randomIndex)
			{
				soldierTechnical.SetShootingCooldownCounter(Random.Range(0, soldierTechnical.shootingCooldown));
			}
			
			//Soldier health bar
			soldierTechnical.ShowHealthBar();
			
			//Tell enemy weapon shot
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	private IEnumerator WaitToStartShooting3SoldierVehicle(float seconds, SoldierTechnical soldierTechnical, bool shootFlag, int i, int randomIndex, Transform hitTransform, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierTechnical!=null && !soldierTechnical.isDead && hitTransform.collider!=null)
		{
			//Set target
			soldierTechnical.SetShootingTarget(hitTransform);
			
			soldierTechnical.isShooting=true;
			//Reset shooting counter animation variables
			soldierTechnical.SetShootCount(soldierTechnical.maxShootCount);
			
			//If it is a new target: shoot immediately
			if(shootFlag)
			{
				soldierTechnical.SetShootingCooldownCounter(0);
			}
			
			//Not all of the soldiers shooting at the same time (because wait time on exit cover animation)
			if(i!=randomIndex)
			{
				soldierTechnical.SetShootingCooldownCounter(Random.Range(0, soldierTechnical.shootingCooldown));
			}
			
			//Soldier health bar
			soldierTechnical.ShowHealthBar();
			
			//Tell enemy weapon shot
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	private IEnumerator WaitToStartShooting1SoldierHelicopter(float seconds, SoldierHelicopter soldierHelicopter, CharacterBase targetCharacterBase, bool shootFlag, int i, int randomIndex, RaycastHit hit, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierHelicopter!=null && !soldierHelicopter.isDead && targetCharacterBase!=null && hit.collider!=null)
		{
			//Set target
			soldierHelicopter.SetShootingTarget(hit.collider.transform.parent);
			
			//Hit wounded enemy prepairing
			if(targetCharacterBase.isWounded)
			{
				soldierHelicopter.canHitWounded=true;
				Destroy(hit.collider.transform.parent.collider);
				hit.collider.transform.parent.Find("root_bone/pelvis_bone/WoundedHitCollider").collider.enabled=true;
			}
			
			//isLookingShootingTarget is used to enable the turning service
			soldierHelicopter.isLookingShootingTarget=true;
			//isShooting for the shooting moment
			soldierHelicopter.isShooting=true;
			//Reset shooting counter animation variables
			soldierHelicopter.SetShootCount(soldierHelicopter.maxShootCount);
			
			//If it is a new target: shoot immediately
			if(shootFlag)
			{
				soldierHelicopter.SetShootingCooldownCounter(0);
			}
			
			//Not all of the soldiers shooting at the same time (because wait time on exit cover animation)
			if(i!=randomIndex)
			{
				soldierHelicopter.SetShootingCooldownCounter(Random.Range(0, soldierHelicopter.shootingCooldown));
			}
			
			//Tell enemy weapon shot
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	private IEnumerator WaitToStartShooting2SoldierHelicopter(float seconds, SoldierHelicopter soldierHelicopter, bool shootFlag, int i, int randomIndex, RaycastHit hit, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierHelicopter!=null && !soldierHelicopter.isDead && hit.collider!=null)
		{
			//Set target
			soldierHelicopter.SetShootingTarget(hit.collider.transform.parent);
			
			//isLookingShootingTarget is used to enable the turning service
			soldierHelicopter.isLookingShootingTarget=true;
			//isShooting for the shooting moment
			soldierHelicopter.isShooting=true;
			//Reset shooting counter animation variables
			soldierHelicopter.SetShootCount(soldierHelicopter.maxShootCount);
			
			//If it is a new target: shoot immediately
			if(shootFlag)
			{
				soldierHelicopter.SetShootingCooldownCounter(0);
			}
			
			//Not all of the soldiers shooting at the same time (because wait time on exit cover animation)
			if(i!=randomIndex)
			{
				soldierHelicopter.SetShootingCooldownCounter(Random.Range(0, soldierHelicopter.shootingCooldown));
			}
			
			//Tell enemy weapon shot
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	private IEnumerator WaitToStartShooting3SoldierHelicopter(float seconds, SoldierHelicopter soldierHelicopter, bool shootFlag, int i, int randomIndex, Transform hitTransform, Transform vehicle)
	{
		yield return new WaitForSeconds(seconds);
		
		if(soldierHelicopter!=null && !soldierHelicopter.isDead && hitTransform.collider!=null)
		{
			//Set target
			soldierHelicopter.SetShootingTarget(hitTransform);
			
			//isLookingShootingTarget is used to enable the turning service
			soldierHelicopter.isLookingShootingTarget=true;
			//isShooting for the shooting moment
			soldierHelicopter.isShooting=true;
			//Reset shooting counter animation variables
			soldierHelicopter.SetShootCount(soldierHelicopter.maxShootCount);
			
			//If it is a new target: shoot immediately
			if(shootFlag)
			{
				soldierHelicopter.SetShootingCooldownCounter(0);
			}
			
			//Not all of the soldiers shooting at the same time (because wait time on exit cover animation)
			if(i!=randomIndex)
			{
				soldierHelicopter.SetShootingCooldownCounter(Random.Range(0, soldierHelicopter.shootingCooldown));
			}
			
			//Tell enemy weapon shot
			StartCoroutine(WaitToTellEnemyWeaponShot(waitTimeToTellWeaponShot, vehicle));
		}
	}
	
	public void StartMeterDrawing()
	{
		if(!drawMeter)
		{
			if(soldierMoveScript!=null)
			{
				// Movement stays blocked until ResetMeterValues runs. The meter appears at the
				// last recorded touch position.
				soldierMoveScript.allowMove=false;
			}
			
			drawMeter=true;
			
			Vector3 target=Vector3.zero;
			target.x=meterPositionX;
			target.y=meterPositionY;
			
			specialWeaponMeter.transform.position=target;
		}
	}
	
	private void PlayShootYell()
	{
		//Reset cooldown, if player tabs often on the screen 
		shootYellCooldownCounter=shootYellCooldown;
		
		if(shootYell!=null && !shootYell.audio.isPlaying)
		{
			//Restrict the shooting yell
			if(canShootYell || Random.value<possibilityToShootYellInCooldown)
			{
				canShootYell=false;
				
				//If there is no sound, then don't shout
				if(shootYell!=null)
				{
					if(shootYellAudioClips!=null && shootYellAudioClips.Length>0)
					{
						int rand=Functions.GetRandomIndexFromArray(shootYellAudioClips.Length);
						shootYell.audio.clip=shootYellAudioClips[rand];
					}
					
					// The volume is rebuilt from the unscaled original on every play, so a changed
					// effect-volume setting applies without compounding.
					shootYell.audio.volume=shootYellAudioOriginalVolume*GameSettings.audioEffectVolume;
					shootYell.audio.Play();
				}
			}
		}
	}
	
	private void PlayCoverYell()
	{
		if(coverYell!=null && !coverYell.audio.isPlaying)
		{
			if(coverYellAudioClips!=null && coverYellAudioClips.Length>0)
			{
				int rand=Functions.GetRandomIndexFromArray(coverYellAudioClips.Length);
				coverYell.audio.clip=coverYellAudioClips[rand];
			}
			
			coverYell.audio.volume=coverYellAudioOriginalVolume*GameSettings.audioEffectVolume;
			coverYell.audio.Play();
		}
	}
	
	private void CallAirStrike(Vector3 targetPosition, Transform shooter)
	{
		int layerMask=1 << LayerMask.NameToLayer("Ground");
		
		//Find out ground position by a ray from top
		Vector3 airStrikeCenterGroundPosition=targetPosition+new Vector3(0, 3, 0);
					
		//Check ground position
		RaycastHit hit=new RaycastHit();
		if(Physics.Raycast(airStrikeCenterGroundPosition, Vector3.down, out hit, 100, layerMask))
		{
			//Find valid place for all ammo
			float radius;
			// A random start angle of 0..0.7 rad rotates the whole pattern, so two strikes on the
			// same spot differ.
			float angle=Random.Range(0,0.7f);
			for(int i=0; i<airStrikeHitPositionIndicators.Length; i++)
			{
				//Calculate position (radius is distance to the air strike center)
				radius=Random.value*randomDistanceFromCenter;
				//Calculation angle from former angle and an addition value
				angle+=(2*Mathf.PI/(airStrikeHitPositionIndicators.Length+2)+Random.Range(0, 0.35f));
				//Set calculated position
				airStrikeHitPositionIndicators[i].position=hit.point+new Vector3(Mathf.Sin(angle)*radius, airStrikeHitPositionIndicatorPositionY, Mathf.Cos(angle)*radius);
				
				//Get ground position from the calculated position
				
				layerMask=1 << LayerMask.NameToLayer("Ground");
				
				//Find out ground position by a ray from top
				Vector3 indicatorGroundPosition=airStrikeHitPositionIndicators[i].position+new Vector3(0, 60, 0);
							
				if(Physics.Raycast(indicatorGroundPosition, Vector3.down, out airStrikeRayHit, 200, layerMask))
				{
					airStrikeHitPositionIndicators[i].position=airStrikeRayHit.point+new Vector3(0, airStrikeHitPositionIndicatorPositionY, 0);
				}
				
				//Show indicator
				airStrikeHitPositionIndicators[i].GetComponent<ParticleEmitter>().emit=true;
				
				//Instantiate bomb
				Transform bomb=(Transform)Instantiate(airStrikeAmmoPrefab, Vector3.zero, airStrikeAmmoPrefab.rotation);
				if(bomb.audio!=null)
				{
					// Bomb volume is scaled once at spawn.
					bomb.audio.volume*=GameSettings.audioEffectVolume;
				}
				// Every bomb starts 125 units along +x and 165 up from its indicator. LookAt then
				// points it at that indicator, so all bombs come in from the same direction.
				bomb.position=airStrikeHitPositionIndicators[i].position+(Vector3.right*125)+(Vector3.up*165);
				bomb.LookAt(airStrikeHitPositionIndicators[i]);
							
				//Fly bomb
				AreaDamage areaDamage=bomb.GetComponent<AreaDamage>();
				areaDamage.SetShooter(shooter);
				
				//If target position is water, there have to be water explosion and no particle
				areaDamage.moveToYPosition=airStrikeHitPositionIndicators[i].position.y;
				layerMask=(1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Props and Buildings")) | (1 << LayerMask.NameToLayer("Vegetation")) | (1 << LayerMask.NameToLayer("Destructible Buildings"));
				Vector3 bombPosition=bomb.position;
				RaycastHit bombHit;
				if (Physics.Raycast(bombPosition, airStrikeHitPositionIndicators[i].position-bombPosition, out bombHit, 300, layerMask))
				{
					areaDamage.moveToYPosition=bombHit.point.y;
					
					//Check layer without Water
					if(bombHit.transform.gameObject.layer!=13 && bombHit.transform.gameObject.layer!=15)
					{
						areaDamage.UseNoSandExplosion();
					}
				}
				
				
				// The launch delay is 0..1.5 s per bomb. The indicator lifetime adds the same
				// delay, so an indicator always outlives its bomb's start. For example, a delay of
				// 1.0 with a lifetime of 2.5 turns it off after 3.5 s.
				float forceDelay=Random.value*1.5f;
				StartCoroutine(WaitToSetForce(forceDelay, bomb));
				
				//Hit positon indicator disable
				StartCoroutine(WaitToSetHitPositionIndicatorOff(airStrikeHitPositionIndicatorLifeTime+forceDelay, airStrikeHitPositionIndicators[i]));
			}
			
			//Airplane audio clip
			if(airStrikeLaunchAudioClips!=null && airStrikeLaunchAudioClips.Length>0)
			{
				int rand=Functions.GetRandomIndexFromArray(airStrikeLaunchAudioClips.Length);
				// The launch sound plays at the world origin with the effect volume setting.
				AudioSource.PlayClipAtPoint(airStrikeLaunchAudioClips[rand], Vector3.zero, GameSettings.audioEffectVolume);
			}
		}
	}
	
	public void MoveAirStrikeHitPositionIndicatorsQuicklyAway()
	{
		//Move all indicators far away from original position so that they can't effect a next level air strike possibility
		if(airStrikeHitPositionIndicators!=null && airStrikeHitPositionIndicators.Length>0)
		{
			for(int i=0; i<airStrikeHitPositionIndicators.Length; i++)
			{
				// All indicators are moved to the origin.
				airStrikeHitPositionIndicators[i].position=Vector3.zero;
			}
		}
	}
	
	private IEnumerator WaitToSetHitPositionIndicatorOff(float seconds, Transform indicator)
	{
		yield return new WaitForSeconds(seconds);
		
		indicator.GetComponent<ParticleEmitter>().emit=false;
	}
	
	private IEnumerator WaitToSetForce(float seconds, Transform ammo)
	{
		yield return new WaitForSeconds(seconds);
		
		// The bomb waits in place until isMoving is set. Its audio starts airStrikeAudioDelay (2
		// s) later, and the ammo may already be destroyed by then, hence the null check below.
		ammo.GetComponent<AreaDamage>().isMoving=true;
		StartCoroutine(WaitToPlayAudio(airStrikeAudioDelay, ammo));
	}
	
	private IEnumerator WaitToPlayAudio(float seconds, Transform ammo)
	{
		yield return new WaitForSeconds(seconds);
		
		if(ammo!=null)
		{
			ammo.audio.Play();
		}
	}
	
	private IEnumerator WaitToResetCanTakeNextCommand(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		canTakeNextCommand=true;
	}
	
	public void DoNotTakeCommand(float seconds)
	{
		// Each call starts its own timer, and whichever finishes first re-enables commands.
		canTakeNextCommand=false;
		
		StartCoroutine(WaitToResetCanTakeNextCommand(seconds));
	}
}
