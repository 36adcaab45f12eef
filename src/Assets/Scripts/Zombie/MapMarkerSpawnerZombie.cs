using UnityEngine;

// The zombie mode's HUD markers: air drops and the soldiers waiting at swap points.
[AddComponentMenu("Troopers/GUI/MapMarkerSpawnerZombie")]
public class MapMarkerSpawnerZombie : MapMarkerSpawner
{
	public Transform airDropMarkerPrefab;
	public Transform soldierMarkerPrefab;
	
	public void SpawnAirDropMarker(Transform target)
	{
		SpawnMarker(airDropMarkerPrefab, target);
	}
	
	public void SpawnSoldierMarker(Transform target)
	{
		SpawnMarker(soldierMarkerPrefab, target);
	}
}
