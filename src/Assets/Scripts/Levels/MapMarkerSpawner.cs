using UnityEngine;
using System.Collections.Generic;

// HUD markers (on the "ObjectMarkers" child of the in-game buttons) that point at objects of the level:
// each marker sits where its target is on screen, held inside the screen's border, and goes when the target goes.
[AddComponentMenu("Troopers/GUI/MapMarkerSpawner")]
public class MapMarkerSpawner : MonoBehaviour
{
	public Transform extractionMarkerPrefab;
	public float screenBorder = 0.06f;
	
	private List<Transform> markers = new List<Transform>();
	private List<Transform> targets = new List<Transform>();
	private Camera guiCamera;
	
	public void SpawnExtractionMarker(Transform target)
	{
		SpawnMarker(extractionMarkerPrefab, target);
	}
	
	protected void SpawnMarker(Transform markerPrefab, Transform target)
	{
		Transform marker = Instantiate(markerPrefab, transform.position, markerPrefab.rotation) as Transform;
		marker.parent = transform;
		markers.Add(marker);
		targets.Add(target);
	}
	
	void LateUpdate()
	{
		if(guiCamera == null)
		{
			guiCamera = CameraSelector.GetOrtho();
		}
		
		for(int i = markers.Count - 1; i >= 0; i--)
		{
			if(targets[i] == null || markers[i] == null)
			{
				if(markers[i] != null)
				{
					Destroy(markers[i].gameObject);
				}
				markers.RemoveAt(i);
				targets.RemoveAt(i);
				continue;
			}
			
			if(LevelStatics.myMainCamera == null || guiCamera == null)
			{
				continue;
			}
			
			Vector3 viewportPoint = LevelStatics.myMainCamera.WorldToViewportPoint(targets[i].position);
			if(viewportPoint.z < 0)
			{
				viewportPoint.x = 1 - viewportPoint.x;
				viewportPoint.y = 1 - viewportPoint.y;
			}
			viewportPoint.x = Mathf.Clamp(viewportPoint.x, screenBorder, 1 - screenBorder);
			viewportPoint.y = Mathf.Clamp(viewportPoint.y, screenBorder, 1 - screenBorder);
			
			Vector3 markerPosition = guiCamera.ViewportToWorldPoint(new Vector3(viewportPoint.x, viewportPoint.y, 0));
			markerPosition.z = markers[i].position.z;
			markers[i].position = markerPosition;
		}
	}
}
