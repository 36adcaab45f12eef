/*
 * Asks every SpawnEnemyToTrain under the door's parent, nested ones included, to spawn an enemy at
 * its own position. A door without a parent spawns nothing.
 */
using UnityEngine;
[AddComponentMenu("Troopers/Vehicle/TrainDoor")]
public class TrainDoor : MonoBehaviour
{
    public void SpawnNewEnemy()
    {
        if (transform.parent != null && transform.parent.GetComponentInChildren<SpawnEnemyToTrain>() != null)
        {
            SpawnEnemyToTrain[] spawnEnemyToTrainArr = transform.parent.GetComponentsInChildren<SpawnEnemyToTrain>();
            for (int i = 0; i < spawnEnemyToTrainArr.Length; i++)
            {
                spawnEnemyToTrainArr[i].SpawnNewEnemy(spawnEnemyToTrainArr[i].transform.position);
            }
        }
    }
}
