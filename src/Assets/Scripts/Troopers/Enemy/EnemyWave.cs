using UnityEngine;

/// <summary>
/// Enemy wave class that help group enemies in a group and spawn together
/// </summary>
[AddComponentMenu("Troopers/Enemy/EnemyWave")]
public class EnemyWave : MonoBehaviour {

	/// <summary>
	/// This enemy wave's spawn points
	/// </summary>
	public Transform[] spawnPoints;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Trigger all enemy spawn points to spawn enemies
	/// </summary>
	/// <param name='factorToSetEnemiesTargetToSoldier'>
	/// The factor to set enemies target to soldier
	/// </param>
	public void TriggerSpawnPoints(float factorToSetEnemiesTargetToSoldier)
	{
		if(spawnPoints!=null && spawnPoints.Length>0)
		{
			//Create a bool array to store the bool value for every spawn point to set to soldier or not
			//Use this to ensure that reach the target of making enough amount of points set to observe the soldier
			bool[] setToSoldierArray = new bool[spawnPoints.Length]; //False by default
			// Truncated toward zero: 5 points × 0.3 = 1.5 gives 1. A zero result is raised to 1,
			// so at least one point targets the soldier. A factor of 1 or more marks every point.
			int isSoldierTargetNumber = (int)(spawnPoints.Length*factorToSetEnemiesTargetToSoldier);
			if(isSoldierTargetNumber==0)
			{
				isSoldierTargetNumber = 1;
			}
			for(int i=0;i<setToSoldierArray.Length&&i<isSoldierTargetNumber;i++)
			{
				setToSoldierArray[i] = true;
			}
			
			// Shuffled so the soldier-targeting points differ between triggers. Index i still
			// pairs with spawnPoints[i].
			setToSoldierArray = Functions.Shuffle<bool>(setToSoldierArray);
			
			//Spawn points to spawn new enemies, and set the flags to warn the new enemy to use the short time observe mode
			for(int i=0;i<spawnPoints.Length;i++)
			{
				//Trigger the spawn point to spawn new enemy
				EnemySpawnPoint spawnPointComponent = spawnPoints[i].GetComponent<EnemySpawnPoint>();
				if(spawnPointComponent!=null)
				{
					// Points without an EnemySpawnPoint use up their flag without spawning.
					spawnPointComponent.SpawnEnemy(setToSoldierArray[i]);
				}
			}
		}
	}
}
