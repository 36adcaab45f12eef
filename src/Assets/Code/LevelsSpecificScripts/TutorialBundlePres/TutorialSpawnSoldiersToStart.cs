/*
 * Spawns the level's starting soldier at the pose of this object's first child, gives the main
 * camera a new target, then destroys the spawner. Before that, Start may clone an intro camera
 * next to the main camera and set its follow values, and it calls EndFollow on any object tagged
 * CameraInStart. The spawn itself runs from a coroutine.
 */
using System.Collections;
using UnityEngine;


[AddComponentMenu("Troopers/Tutorial/BootCampSpawnSoldiersToStart")]
public class BootCampSpawnSoldiersToStart : MonoBehaviour
{
	private Transform myTransform;
	
	public Transform levelStartSoldier;
	public GameObject cameraInStart;
	
	private Camera myMainCamera;
	
	private void Awake()
	{
		myTransform = transform;
		
		if(Camera.mainCamera != null)
		{
			myMainCamera = Camera.mainCamera;
		}
	}
	
	private void Start()
	{
		if(cameraInStart != null)
		{
			// The field is replaced by the clone, so after Start it no longer refers to the
			// prefab.
			cameraInStart = Instantiate(cameraInStart, Vector3.zero, cameraInStart.transform.rotation) as GameObject;
			
			float fov = 30f;
			float distance = 1f;
			float valueToLookAtKeepGround = 0f;
			float rotationX = 25f;
			float offsetX = 6f;
			float offsetY = 3f;
			
			// Position offset and rotation are copied from the main camera as it is at this
			// moment.
			cameraInStart.transform.position = Camera.mainCamera.transform.position + new Vector3(6.52532f, -18.9996f, 21.4816f);
			cameraInStart.transform.rotation = Camera.mainCamera.transform.rotation;
			
			CameraFollowTargetInStart cameraFollowTargetInStart = cameraInStart.GetComponent<CameraFollowTargetInStart>();
			
			if(cameraFollowTargetInStart != null)
			{
				cameraFollowTargetInStart.SetValues(fov, distance, valueToLookAtKeepGround, rotationX, offsetX, offsetY, false);
			}
		}
		GameObject g =GameObject.FindGameObjectWithTag("CameraInStart");
		if (g!=null) {
			CameraFollowTargetInStart f = g.GetComponent<CameraFollowTargetInStart>();
			if (f != null) {
				f.EndFollow(0.5f);
			}
		}
		StartCoroutine(WaitToStart(0f));
	}
	
	private IEnumerator WaitToStart(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		StartLevel();
	}
	
	private void StartLevel()
	{
		// Needs at least one child and a main camera that carries CameraFollowTarget; Awake leaves
		// myMainCamera null when there is no main camera.
		Transform newSoldier = Instantiate(levelStartSoldier, levelStartSoldier.position, levelStartSoldier.rotation) as Transform;
		
		newSoldier.position = myTransform.GetChild(0).position;
		newSoldier.rotation = myTransform.GetChild(0).rotation;
		
		myMainCamera.transform.GetComponent<CameraFollowTarget>().GetNewTarget();
		
		Destroy(myTransform.gameObject);
	}
}
