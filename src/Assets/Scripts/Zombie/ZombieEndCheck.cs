using UnityEngine;
using System.Collections.Generic;

// The zombie mode's level controller (on the object tagged "LevelEnd" of a zombie level), the counterpart of
// LevelEndCheck: it sends the zombie waves one after another (around the level's EnemyWaves, without end), lets a
// new soldier wait at a swap point when a soldier dies, calls air drops onto the free drop points, counts the speed
// boots down on the HUD, and when the whole squad is dead shows the zombie debrief.
[AddComponentMenu("Troopers/Zombie/ZombieEndCheck")]
public class ZombieEndCheck : MonoBehaviour
{
	public Transform[] waves = new Transform[0];
	public float timeBetweenWaves = 5.0f;
	public SwapPoint[] swapPoints = new SwapPoint[0];
	public Transform[] airDropPoints = new Transform[0];
	public float airDropCooldown = 30.0f;
	public GameObject levelEndLoseAudio;
	public float checkCooldown = 0.5f;
	
	private int waveNumber;
	private float nextWaveTime = -1;
	private bool[] isAirDropPointFree;
	private float airDropCooldownCounter;
	private float checkCooldownCounter;
	private bool isEnded;
	private bool isSpeedBoostOn;
	private float speedBoostCountdown;
	private LevelMusic levelMusic;
	private int levelNumber;
	
	void Start()
	{
		ZombieScore.ResetScore();
		
		isAirDropPointFree = new bool[airDropPoints.Length];
		for(int i = 0; i < isAirDropPointFree.Length; i++)
		{
			isAirDropPointFree[i] = true;
		}
		airDropCooldownCounter = airDropCooldown;
		nextWaveTime = Time.time + timeBetweenWaves;
		
		GameObject settings = GameObject.FindGameObjectWithTag("Settings");
		if(settings != null && settings.GetComponent<LevelSettings>() != null)
		{
			levelNumber = settings.GetComponent<LevelSettings>().levelNumber;
		}
		GameObject levelMusicObject = GameObject.FindGameObjectWithTag("LevelMusic");
		if(levelMusicObject != null)
		{
			levelMusic = levelMusicObject.GetComponent<LevelMusic>();
		}
		
		LevelStatics.isLevelStarted = true;
	}
	
	void Update()
	{
		if(isSpeedBoostOn)
		{
			speedBoostCountdown -= Time.deltaTime;
			if(speedBoostCountdown < 0)
			{
				isSpeedBoostOn = false;
				speedBoostCountdown = 0;
			}
			InGameButtonsNew inGameButtonsNew = GetInGameButtons();
			if(inGameButtonsNew != null)
			{
				inGameButtonsNew.UpdateSpeedBoostCount((int)speedBoostCountdown);
			}
		}
		
		if(!LevelStatics.isLevelGameOn || isEnded)
		{
			return;
		}
		
		checkCooldownCounter -= Time.deltaTime;
		if(checkCooldownCounter > 0)
		{
			return;
		}
		checkCooldownCounter = checkCooldown;
		
		if(CountLiving("Soldier") == 0 && GameObject.FindGameObjectsWithTag("SoldierParatrooper").Length == 0)
		{
			EndZombieMode();
			return;
		}
		
		if(nextWaveTime < 0)
		{
			if(CountLiving("Enemy") == 0)
			{
				nextWaveTime = Time.time + timeBetweenWaves;
			}
		}
		else if(Time.time >= nextWaveTime)
		{
			nextWaveTime = -1;
			StartNextWave();
		}
		
		airDropCooldownCounter -= checkCooldown;
		if(airDropCooldownCounter <= 0)
		{
			airDropCooldownCounter = airDropCooldown;
			CallAirDrop();
		}
	}
	
	private int CountLiving(string tag)
	{
		int count = 0;
		GameObject[] characters = GameObject.FindGameObjectsWithTag(tag);
		for(int i = 0; i < characters.Length; i++)
		{
			CharacterBase character = characters[i].GetComponent<CharacterBase>();
			if(character == null || !character.isDead)
			{
				count++;
			}
		}
		return count;
	}
	
	private void StartNextWave()
	{
		if(waves.Length == 0)
		{
			return;
		}
		EnemyWave wave = waves[waveNumber % waves.Length].GetComponent<EnemyWave>();
		waveNumber++;
		if(wave != null)
		{
			wave.TriggerSpawnPoints(1.0f);
		}
		if(levelMusic != null)
		{
			levelMusic.TriggerAction();
		}
	}
	
	public int GetZombieWaveNumber()
	{
		return waveNumber;
	}
	
	private void CallAirDrop()
	{
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		Airsupport airsupport = (features != null) ? features.GetComponent<Airsupport>() : null;
		if(airsupport == null || !airsupport.IsAirsupportAvailable())
		{
			return;
		}
		
		List<int> freePoints = new List<int>();
		for(int i = 0; i < isAirDropPointFree.Length; i++)
		{
			if(isAirDropPointFree[i])
			{
				freePoints.Add(i);
			}
		}
		if(freePoints.Count == 0)
		{
			return;
		}
		
		int index = freePoints[Functions.GetRandomIndexFromArray(freePoints.Count)];
		isAirDropPointFree[index] = false;
		Vector3 position = airDropPoints[index].position;
		switch(Random.Range(0, 5))
		{
		case 0:
			airsupport.CallGranadeDrop(true, position, index);
			break;
		case 1:
			airsupport.CallBazookaDrop(true, position, index);
			break;
		case 2:
			airsupport.CallMedpackDrop(true, position, index);
			break;
		case 3:
			airsupport.CallAirStrikeDrop(true, position, index);
			break;
		default:
			airsupport.CallSpeedBoostDrop(true, position, index);
			break;
		}
	}
	
	public void ActivateAirDrop()
	{
		airDropCooldownCounter = airDropCooldown;
	}
	
	public void SetAirDropFree(int index)
	{
		if(index >= 0 && index < isAirDropPointFree.Length)
		{
			isAirDropPointFree[index] = true;
		}
	}
	
	public void SetCharacterToRespawning(string characterName)
	{
		if(swapPoints.Length > 0)
		{
			SwapPoint swapPoint = swapPoints[Functions.GetRandomIndexFromArray(swapPoints.Length)];
			swapPoint.isRespawn = true;
			swapPoint.StartSwapPoint();
			swapPoint.ActivatePoint();
		}
	}
	
	public void SpeedBootsOn(float time)
	{
		isSpeedBoostOn = true;
		speedBoostCountdown = time;
	}
	
	public void AddDeathReasonToFlurry(string myKey)
	{
		Dictionary<string, string> deathReason = new Dictionary<string, string>();
		deathReason.Add("DEAD_REASON", myKey);
		FlurryAgent.LogEventWithParameters("Dead_Reasons", deathReason);
		FlurryAgent.LogEventWithParameters("Level_Zombie_" + levelNumber + "_GamePlay", deathReason);
	}
	
	public void AbandonMission()
	{
		isEnded = true;
		LevelStatics.isLevelGameOn = false;
		LevelStatics.isLevelStarted = false;
		
		Dictionary<string, string> abandon = new Dictionary<string, string>();
		abandon.Add("ABANDON_WAVE", waveNumber.ToString());
		abandon.Add("SCORE", ZombieScore.GetScore().ToString());
		FlurryAgent.LogEventWithParameters("Level_Zombie_" + levelNumber + "_GamePlay", abandon);
	}
	
	private void EndZombieMode()
	{
		isEnded = true;
		LevelStatics.isLevelGameOn = false;
		LevelStatics.isLevelStarted = false;
		
		if(levelMusic != null)
		{
			levelMusic.Deactivate();
		}
		if(levelEndLoseAudio != null)
		{
			Instantiate(levelEndLoseAudio);
		}
		
		Dictionary<string, string> waveReached = new Dictionary<string, string>();
		waveReached.Add("WAVE", waveNumber.ToString());
		waveReached.Add("SCORE", ZombieScore.GetScore().ToString());
		FlurryAgent.LogEventWithParameters("Level_Zombie_" + levelNumber + "_GamePlay", waveReached);
		
		GameObject inGameButtons = GameObject.FindGameObjectWithTag("InGameButtons");
		if(inGameButtons != null && inGameButtons.transform.FindChild("ZombieDebriefDialog") != null)
		{
			inGameButtons.transform.FindChild("ZombieDebriefDialog").FindChild("FG/UpdateScores").GetComponent<ZombieDebrief>().Launch();
		}
	}
	
	public void Replay()
	{
		PauseGame.Unpause();
		ZombieScore.ResetScore();
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	private InGameButtonsNew GetInGameButtons()
	{
		GameObject inGameButtons = GameObject.FindGameObjectWithTag("InGameButtons");
		return (inGameButtons != null) ? inGameButtons.GetComponentInChildren<InGameButtonsNew>() : null;
	}
}
