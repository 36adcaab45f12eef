using UnityEngine;

/// <summary>
/// Enemy spawn point class
/// </summary>
[AddComponentMenu("Troopers/Enemy/EnemySpawnPoint")]
public class EnemySpawnPoint : MonoBehaviour {

	/// <summary>
	/// Choose the enemy to spawn from this point
	/// </summary>
	public Transform enemy;
	
	/// <summary>
	/// If this unit is a long short observe unit
	/// </summary>
	public bool isLongObserve;
	
	/// <summary>
	/// Spawn the enemy
	/// </summary>
	/// <param name='targetIsSoldier'>
	/// If set to <see cref="System.Boolean"/> true then set the enemy target to soldier. If set to false then set to enemies' target.
	/// </param>
	public Transform SpawnEnemy(bool targetIsSoldier)
	{
		//Instantiate the enemy
		Transform spawnedEnemy = (Transform)Instantiate(enemy,transform.position,transform.rotation);
		// Only long-observe points change targeting and radius. Otherwise targetIsSoldier has no
		// effect and the prefab's settings stand.
		if(isLongObserve)
		{
			CharacterEnemy characterEnemyComponent = spawnedEnemy.GetComponent<CharacterEnemy>();
			if(characterEnemyComponent!=null)
			{
				//Set the enemy target to soldier or enemies target
				if(!targetIsSoldier)
				{
					//Set it to enemies' targets
					characterEnemyComponent.SetObserveTargetsToEnemiesTarget(spawnedEnemy.position);
				}
				
				//Set the observe radius
				characterEnemyComponent.observeShortRadius = 1000.0f;
				//Set to long short observe
				characterEnemyComponent.isLongShortObserve = true;
			}
		}
		
		//Add flame character to near by flames
		GameObject[] flames = GameObject.FindGameObjectsWithTag("FlamethrowerFlame");
		// The new enemy is registered with every flame present at spawn time. Flames created
		// afterwards are not handled here.
		for(int i=0;i<flames.Length;i++)
		{
			CountFlameDamage flameComponent = flames[i].GetComponent<CountFlameDamage>();
			if(flameComponent!=null)
			{
				flameComponent.AddTargetEnemy(spawnedEnemy.gameObject);
			}
		}
		
		return spawnedEnemy;
	}
	
	/// <summary>
	/// Override the enemy and then spawn. Can be used for reset the enemy.
	/// </summary>
	/// <param name='enemyTransform'>
	/// New enemy transform
	/// </param>
	public Transform SpawnEnemy(Transform enemyTransform)
	{
		//Set enemy to the new one
		enemy = enemyTransform;
		
		//Call to spawn
		return SpawnEnemy(true);
	}
	
	/// <summary>
	/// Raises the draw gizmos event, draw a sphere on the point, indicating the position of enemy spawn point
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		// Drawn in the editor only, radius 2.
		Gizmos.DrawSphere(transform.position,2.0f);
	}
}
