/*
 * Creates a copy of the given animal prefab at this object's position and rotation.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Animal/AnimalSpawnPoint")]
public class AnimalSpawnPoint : MonoBehaviour {
	
	/// <summary>
	/// Spawns animal.
	/// </summary>
	public void Spawn(Transform animal)
	{
        Instantiate(animal, transform.position, transform.rotation);
	}
}
