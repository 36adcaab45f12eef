using UnityEngine;

// The level's own settings, on the object tagged "Settings": its number, terrain, time of day and fog.
[AddComponentMenu("Troopers/Levels/LevelSettings")]
public class LevelSettings : MonoBehaviour
{
	public enum LevelType
	{
		Forest,
		Snow
	}
	
	public enum TimeOfDayType
	{
		Day,
		Night
	}
	
	public enum CameraType
	{
		FollowTargetInStart,
		Main
	}
	
	public int levelNumber = 1;
	public LevelType levelType = LevelType.Forest;
	public TimeOfDayType timeOfDayType = TimeOfDayType.Day;
	
	public GameObject fogPrefab;
	public float fogDistanceMain = 100.0f;
	public float fogDistanceFollowTargetInStart = 40.0f;
	
	public GameObject InstantiateFog(Transform cameraTransform, CameraType cameraType)
	{
		if(fogPrefab == null)
		{
			return null;
		}
		
		GameObject fog = Instantiate(fogPrefab, cameraTransform.position, cameraTransform.rotation) as GameObject;
		fog.transform.parent = cameraTransform;
		fog.transform.localPosition = new Vector3(0, 0, (cameraType == CameraType.Main) ? fogDistanceMain : fogDistanceFollowTargetInStart);
		fog.transform.localRotation = Quaternion.identity;
		return fog;
	}
}
