/*
 * Spawns a copy of spawnEnemy. It turns off the copy's ground-level check, enables pre-shooting
 * and, for non-sniper shooters, scales shootingBulletSpeed and shootingDestroyBullet by 1.25. Then
 * it places the copy at the given position as a child of this object's parent.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Vehicle/SpawnEnemyToTrain")]
public class SpawnEnemyToTrain : MonoBehaviour
{
	public Transform spawnEnemy;

	public void SpawnNewEnemy(Vector3 position)
	{
		// Created at this object's pose, then moved; the copy keeps this object's rotation.
		Transform copySpawnEnemy = Instantiate(spawnEnemy, this.transform.position, this.transform.rotation) as Transform;

		if(copySpawnEnemy.GetComponent<GroundDistanceCheck>() != null)
		{
			copySpawnEnemy.GetComponent<GroundDistanceCheck>().useGroundLevelCheck = false;
		}

		CharacterEnemy characterEnemy = copySpawnEnemy.GetComponent<CharacterEnemy>();

		if(characterEnemy != null)
		{
			characterEnemy.UsePreShooting();

			if(characterEnemy.bulletShooterType != BulletStorage.BulletShooterType.EnemySniper)
			{
				// A value of 10 becomes 12.5; EnemySniper shooters keep their values.
				characterEnemy.shootingBulletSpeed *= 1.25f;
				characterEnemy.shootingDestroyBullet *= 1.25f;
			}
		}

		

		copySpawnEnemy.position = position;
		// As a child of this object's parent, the enemy moves with whatever carries the spawner.
		copySpawnEnemy.parent = this.transform.parent;
	}
}
