/*
 * Runs a wave-based chicken spawner for one level. Start fills a fixed table of 40 waves and
 * collects every object tagged AnimalSpawnPoint. Update then counts a timer down and calls
 * TriggerWave when it reaches zero. TriggerWave picks a distinct random spawn point for each
 * chicken in the current wave, spawns normal chickens and then bombers, and stores that wave's
 * cooldown for the next countdown. Once the table's last entry is reached, that wave repeats. When
 * the soldier reference becomes null, the level ends once by loading the debrief scene.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Level/AngryChickens")]
public class AngryChickens : MonoBehaviour 
{
	public Transform soldier;
	
	bool isLevelEnded;
	
	public Transform normalChicken;
	public Transform bomberChicken;
	
	float waveCooldownCounter = 5f;
	/// <summary>
	/// Written by TriggerWave just before Update copies it into the counter, so each countdown uses
	/// the cooldown of the wave that was just spawned.
	/// </summary>
	float waveCooldown;
	
	AngryChickenWave[] angryChickenWaves;
	/// <summary>
	/// Index into angryChickenWaves; TriggerWave advances it and holds it at the last index.
	/// </summary>
	int waveNumber;
	
	/// <summary>
	/// One row of the wave table. For example, (10, 5, 1) means a 10-second cooldown and 6 chickens
	/// from GetChickenCount.
	/// </summary>
	struct AngryChickenWave
	{
		public int waveCooldown;
		public int chargeCount;
		public int bomberCount;
		
		public AngryChickenWave(int cooldown, int charge, int bomber)
		{
 			waveCooldown = cooldown;
			chargeCount = charge;
			bomberCount = bomber;
		}
		
		public int GetChickenCount()
		{
		    return chargeCount + bomberCount;
		}
	}
	
	AnimalSpawnPoint[] animalSpawnPoints;
	
	void Start () 
	{
		// The size 40 must match the indices 0 to 39 filled by SetWaves, because TriggerWave's
		// clamp relies on Length.
		angryChickenWaves = new AngryChickenWave[40];
		SetWaves();
		
		var objs = GameObject.FindGameObjectsWithTag("AnimalSpawnPoint");
        animalSpawnPoints = new AnimalSpawnPoint[objs.Length];
        for (int i = 0; i < animalSpawnPoints.Length; i++)
        {
            animalSpawnPoints[i] = objs[i].GetComponent<AnimalSpawnPoint>();
        }
        
        // The first wave fires about two seconds after Start, replacing the field's initial 5.
        waveCooldownCounter = 2f;
	}
	
	void SetWaves()
	{
		angryChickenWaves[0] = new AngryChickenWave(10, 3, 0);
		angryChickenWaves[1] = new AngryChickenWave(10, 4, 0);
		angryChickenWaves[2] = new AngryChickenWave(10, 5, 1);
		angryChickenWaves[3] = new AngryChickenWave(10, 6, 1);
		angryChickenWaves[4] = new AngryChickenWave(10, 5, 2);
		angryChickenWaves[5] = new AngryChickenWave(10, 6, 1);
		angryChickenWaves[6] = new AngryChickenWave(10, 6, 2);
		angryChickenWaves[7] = new AngryChickenWave(10, 6, 3);
		angryChickenWaves[8] = new AngryChickenWave(10, 7, 2);
		angryChickenWaves[9] = new AngryChickenWave(10, 8, 1);
		angryChickenWaves[10] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[11] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[12] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[13] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[14] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[15] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[16] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[17] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[18] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[19] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[20] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[21] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[22] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[23] = new AngryChickenWave(10, 9, 1);
		angryChickenWaves[24] = new AngryChickenWave(10, 9, 2);
		angryChickenWaves[25] = new AngryChickenWave(10, 9, 1);
		angryChickenWaves[26] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[27] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[28] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[29] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[30] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[31] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[32] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[33] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[34] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[35] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[36] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[37] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[38] = new AngryChickenWave(10, 9, 0);
		angryChickenWaves[39] = new AngryChickenWave(10, 9, 0);
	}

	void Update () 
	{
		// This check runs before the timer, so no wave spawns once the soldier is gone; EndLevel's
		// guard keeps the per-frame calls harmless.
		if(soldier == null)
		{
			EndLevel();
			return;
		}
		
		if(waveCooldownCounter <= 0f)
		{
			TriggerWave();
			// TriggerWave must run first, because it sets waveCooldown for this wave.
			waveCooldownCounter = waveCooldown;
		}
		else
		{
			waveCooldownCounter -= Time.deltaTime;
		}
	}
	
	void TriggerWave()
	{
		// Holds one spawn-point index per chicken in the wave.
		int[] spawnPoints = new int[angryChickenWaves[waveNumber].GetChickenCount()];
		for (int i = 0; i < spawnPoints.Length; i++)
		{
			bool isSpawnRepeated = true;
			
			// Each pick is redrawn until it differs from every earlier pick, so no two chickens in
			// one wave share a spawn point.
			while (isSpawnRepeated)
			{
				int spawn = Functions.GetRandomIndexFromArray(animalSpawnPoints.Length);
	
				isSpawnRepeated = false;
				
				if(i != 0)
				{
			        for (int j = 0; j < i; j++)
			        {
				        if(spawnPoints[j] == spawn)
				        {
					        isSpawnRepeated = true;
					        break;
				        }
			        }
				}
				
				if(isSpawnRepeated == false)
		            spawnPoints[i] = spawn;
			}
		}
		
		// x walks spawnPoints in order: chargers take the first chargeCount slots and bombers the
		// rest. For wave 2 (5, 1), slots 0 to 4 get normal chickens and slot 5 gets a bomber.
		int x = 0;
		
		for (int i = 0; i < angryChickenWaves[waveNumber].chargeCount; i++)
		{
			animalSpawnPoints[spawnPoints[x]].Spawn(normalChicken);
			x++;
		}
		for (int i = 0; i < angryChickenWaves[waveNumber].bomberCount; i++)
		{
			animalSpawnPoints[spawnPoints[x]].Spawn(bomberChicken);
			x++;
		}
		
		waveCooldown = angryChickenWaves[waveNumber].waveCooldown;
		
		// Stops at index 39, so every later trigger repeats wave 39 (9 chargers, no bombers).
		if(waveNumber < angryChickenWaves.Length - 1)
		    waveNumber++;
	}
	
	public void EndLevel()
	{
        // Update calls this every frame once the soldier is null, so the flag limits scene loading
        // to one call.
        if(isLevelEnded == false)
        {
            isLevelEnded = true;
            Application.LoadLevel("MenuAngryChickensDebrief");
        }
	}
}
