using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Building/BuildingState")]
public class BuildingState : Blink
{
	private bool isDestroyed = false;
	public Transform destroyedBuilding;
	public float destroyedBuildingAppearsTime = 1f; //Time in seconds to delay aftet the building has been destroyed before instantiating the destroyed building
	private int commandPointsValue;
	public float commandPointsYIncrement = 10f;
	public CommandPoints.CommandPointsType commandPointsType;
	private float xpValue;
	public SoldierStorage.XPType xpType;
	private CharacterEnemyGuard[] characterEnemyGuards;
	public Transform rotatingPart; //If set the barrack top will be rotated on destruction to the angle set in the scene (wont' work when the top is already rotated in the prefab)
	
	private Transform audioListener;
	public bool useFake3DAudio;
	public float fake3DAudioVolumeMax = 1f; //Higher number equals louder closest to audio listener, by default building in audio-source has volume slider set to 0.5
	public float fake3DAudioDistanceMax = 75f; //Furthest away to set minimum volume from, should be slightly further than setting effective min distance of audio
	
	public Transform flameParticle;
	private float flameDamageCooldownCounter = 0f;
	private float flameTimeCounter = 0f;
	
	private float myAudioOriginalVolume;
	
	private EnemySpawnTrigger enemySpawnTrigger;

	protected override void Start()
	{

		commandPointsValue = GameSettings.GetCommandPointsValue(commandPointsType);
		xpValue = GameSettings.GetXPValue(xpType);

		//Assing health bar if found
		Transform healthBarPosition = myTransform.Find("HealthBarPosition");
		if (healthBarPosition != null)
		{
			healthBar = healthBarPosition.GetComponent<HealthBar>();
		}
		
		base.Start();
		
		//Find enemy guards from children
		int characterEnemyGuardCount = 0;
		for (int i = 0; i < myTransform.childCount; i++)
		{
			if (myTransform.GetChild(i).GetComponent<CharacterEnemyGuard>() != null)
			{
				characterEnemyGuardCount++;
			}
		}
		// Guards are counted first so the array is exactly sized. With no guard children it is
		// empty, and the wake-up loop does nothing.
		this.characterEnemyGuards = new CharacterEnemyGuard[characterEnemyGuardCount];
		
		characterEnemyGuardCount = 0;
		for (int i = 0; i < myTransform.childCount; i++)
		{
			CharacterEnemyGuard enemyGuard = myTransform.GetChild(i).GetComponent<CharacterEnemyGuard>();
			if (enemyGuard != null)
			{
				characterEnemyGuards[characterEnemyGuardCount] = enemyGuard;
				characterEnemyGuardCount++;
			}
		}
		
		//To make building sound, feched camera and separate script audiolistner, otherwise wot' work	
		if(Camera.mainCamera != null) //We have one
		{
		AudioListenerMaker audioListenerClass  = Camera.mainCamera.transform.GetComponent<AudioListenerMaker>();
			if(audioListenerClass != null)
			{
				audioListener = audioListenerClass.GetAudioListener();
			}
		}
		//Make the sound after we have the audiolistner
		if(audio != null)
		{
			// The unscaled volume is kept so that Update recomputes from it each frame instead of
			// compounding the setting.
			myAudioOriginalVolume = audio.volume;
			audio.volume *= GameSettings.audioEffectVolume;
			audio.Play();
		}
		
		if(flameParticle != null) //Instantiate flame particle to building and set transform as parent
		{
			flameParticle = Instantiate(flameParticle, myTransform.position, flameParticle.rotation) as Transform;
			flameParticle.parent = myTransform;
		}
		
		if(commandPointsType == CommandPoints.CommandPointsType.EnemyBarrack)
		{
			enemySpawnTrigger = myTransform.GetComponentInChildren<EnemySpawnTrigger>();
		}
		
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		base.Update();
		
		if(useFake3DAudio == true) 
		{
			if(audio != null && (audio.isPlaying == true)) //don't do this all the time, only when sound is played
			{
				if (audioListener != null)
				{
					// Volume falls off with squared distance: max * (1 - d² / D²). With D = 75, d
					// = 37.5 gives 0.75, not 0.5. At d = 0 it is full, and at d = D it is zero.
					audio.volume = fake3DAudioVolumeMax * (1 - (audioListener.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMax * fake3DAudioDistanceMax));
					audio.volume *= GameSettings.audioEffectVolume;
				}
			}
		}
		else //make sound same volume all the time, for example close to camera
		{
			if(audio != null)
			{
				audio.volume = myAudioOriginalVolume * GameSettings.audioEffectVolume;
			}
		}
		
		if(flameParticle != null)
		{
			if(flameParticle.particleSystem != null)
			{
				if(flameParticle.particleSystem.isPlaying == true)
				{
					//Do damage to other objects when at flame
					flameDamageCooldownCounter -= Time.deltaTime;
					if(flameDamageCooldownCounter <= 0f)
					{
						flameDamageCooldownCounter = GameSettings.flameDamageCooldown;
						HitBuilding(GameSettings.flameDamage * GameSettings.flameDamageFactorBuildings, flameParticle, CountAreaDamage.DamageType.Flame);
					}
		
					//Stop flame if it has reached maximum burning time
					if( (Time.time - flameTimeCounter) >= GameSettings.flameMaxTime)
					{
						flameParticle.particleSystem.Stop();
					}
				}
			}
		}
	}

	public virtual void HitBuilding ( float hitForce, Transform enemyTarget, CountAreaDamage.DamageType damageType )
	{
	
		// Guards and the spawn trigger react only to hits that land while hit points are still
		// above 0.
		if(hitPoints > 0f)
		{
			for(int i=0; i < characterEnemyGuards.Length; i++)
			{
				if (characterEnemyGuards[i] != null && !characterEnemyGuards[i].isShooting)
				{
					characterEnemyGuards[i].WakeUpGuard(enemyTarget);
				}
			}
			
			if(commandPointsType == CommandPoints.CommandPointsType.EnemyBarrack && enemySpawnTrigger != null && !enemySpawnTrigger.IsTriggered())
			{
				enemySpawnTrigger.Trigger();
			}
			
			HitBlink();
		}
		
		// Hit points keep dropping on later hits. isDestroyed keeps the reward and the swap to a
		// single time.
		hitPoints -= hitForce;
		
		if(healthBar != null)
		{
			if( hitPoints <= 0f)
			{
				healthBar.DeathHealthBar();
				healthBar.UpdateHealthBar( hitPoints / GetOriginalHitPoints() );
			}
			else
			{
				healthBar.ShowHealthBar();
				healthBar.UpdateHealthBar( hitPoints / GetOriginalHitPoints() );
			}
		}

		//Set flame particle burning
		if(damageType == CountAreaDamage.DamageType.Flamethrower) {
		
			if(flameParticle != null)
			{
				if(flameParticle.particleSystem != null)
				{
					// A playing flame is not restarted, so repeated flamethrower hits do not
					// extend its burn time.
					if(flameParticle.particleSystem.isPlaying == false)
					{
						flameParticle.particleSystem.Play();	
						flameTimeCounter = Time.time;					
					}
				}
			}
		}
		
		if(hitPoints <= 0f)
		{	
			if(isDestroyed == false)
			{
				isDestroyed = true;

				// The tag is cleared at once, while the building stays in place until the delayed
				// swap.
				myTransform.tag = "Untagged";
				LevelStatics.AddCommandPoints(commandPointsValue, this.myTransform.position,commandPointsYIncrement,commandPointsType);
				SoldierStorage.AddXPToActiveSoldiers(xpValue);
				
				StartCoroutine(WaitToSetBroken(destroyedBuildingAppearsTime));
			}
		}
	}
	//Using StartCoroutine after setting hitpoints below zero, before this was done directly in block
	IEnumerator WaitToSetBroken(float seconds)
	{	
		yield return new WaitForSeconds(seconds);
		
		Transform brokenBuilding = Instantiate(destroyedBuilding, myTransform.position, myTransform.rotation) as Transform;
		if (rotatingPart != null)
		{
			BuildingBroken buildingBroken = brokenBuilding.GetComponent<BuildingBroken>();
			if (buildingBroken != null && buildingBroken.rotatingPart != null)
			{
				buildingBroken.rotatingPart.rotation = rotatingPart.rotation;
			}
		}
		Destroy(myTransform.gameObject);
	}

	public int GetCommandPointsValue()
	{
		return commandPointsValue;
	}
	
	public int GetXPValue()
	{
		// The XP value is truncated toward zero.
		return (int)xpValue;
	}
	
	public void SetFlameParticlePosition(Vector3 position)
	{
		if(flameParticle != null)
		{
			flameParticle.position = position;
		}
	}

}
