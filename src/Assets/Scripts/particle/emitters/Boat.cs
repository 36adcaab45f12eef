/*
 * Drives a landing boat's arrival. When the child boat1 animation has played for its full length,
 * the attached particle systems stop. Half a second later, each spawn point is dropped onto the
 * Ground layer, and every Soldier-tagged object is moved to a spawn point after a random,
 * staggered delay. The last soldier placed schedules the end of the start camera's follow, so the
 * camera lets go only after the whole squad is ashore. The coroutines share the inspector-set
 * spawnPoints and particleSystems arrays.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Vehicle/Boat")]
public class Boat : MonoBehaviour 
{
	public Transform[] spawnPoints;
	public Transform[] particleSystems;
	
	void Start () 
	{
		if (audio != null)
		{
			// Scales the clip's inspector volume once by the global effect volume; running this
			// again would compound the scale.
			audio.volume *= GameSettings.audioEffectVolume;
		}

		// Both timers read the same clip length, so the particles stop exactly when the boat
		// animation ends and unloading begins 0.5 s later.
		StartCoroutine(WaitToSetParticleSystemsOff(transform.FindChild("boat1").animation["boat1"].length)); 
		StartCoroutine(WaitToStart(transform.FindChild("boat1").animation["boat1"].length + 0.5f));
	}

	void SpawnSoldiers()
	{
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		float timeDelay = 0.0f;
		int max = soldiers.Length-1;
		for(int i = 0; i < soldiers.Length; i++)
		{
			// Delays accumulate, so each soldier lands 0.05–0.25 s after the previous one; with
			// three soldiers the last arrives between 0.15 and 0.75 s.
			timeDelay += Random.Range(0.05f, 0.25f);
			
			bool setStarted = false;
			// Only the final soldier carries setStarted, so the camera release fires once, after
			// the largest delay. With no soldiers, max is -1, the loop never runs and the follow
			// is not ended here.
			if(i == max)
			{
				setStarted = true;
			}
			
			StartCoroutine(WaitToSpawn(timeDelay, soldiers[i], spawnPoints[i], setStarted));
			
		}
	}

	IEnumerator WaitToSetParticleSystemsOff(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		int i = 0;
		while (i < particleSystems.Length)
		{
			particleSystems[i].particleSystem.Stop();
			i++;
		}
	}

	IEnumerator WaitToStart(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		//set particle system off
		int i = 0;
		while (i < particleSystems.Length)
		{
			particleSystems[i].particleSystem.Stop();
			i++;
		}

		i = 0;
		while(i < spawnPoints.Length)
		{
			RaycastHit hit = new RaycastHit();
			int layerMask = 1 << LayerMask.NameToLayer("Ground");
			// Casts straight down from 100 units above each point, against the Ground layer only,
			// for up to 1000 units; a miss leaves the point where it was.
			Vector3 rayOriginPosition = spawnPoints[i].position + new Vector3(0.0f, 100.0f, 0.0f);
			if (Physics.Raycast(rayOriginPosition, -Vector3.up, out hit, 1000.0f, layerMask))
			{
				// Lifts the point by characterGroundDistanceY above the hit, so soldiers placed
				// there stand at that height over the terrain.
				spawnPoints[i].position = hit.point + new Vector3(0.0f, GameSettings.characterGroundDistanceY, 0.0f);
			}
			i++;
		}

		SpawnSoldiers();
	}

	IEnumerator WaitToSpawn(float seconds, GameObject soldier, Transform spawnPoint, bool setStarted)
	{
		yield return new WaitForSeconds(seconds);

		// Detaching first keeps the world position set next, and later movement of the old parent
		// no longer carries the soldier.
		soldier.transform.parent = null;
		soldier.transform.position = spawnPoint.position;

		CharacterBase characterBase = soldier.GetComponent<CharacterBase>();
		if(characterBase != null)
		{
			characterBase.SetIsBlobShadowCalculated(false);
		}
		if (setStarted)
		{
			StartCoroutine(WaitToEndFollow(0.3f));

		}
	}

	IEnumerator WaitToEndFollow(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		GameObject cameraInStart = GameObject.FindGameObjectWithTag("CameraInStart");
		// Does nothing when no CameraInStart object or follow component exists.
		if(cameraInStart != null)
		{
			CameraFollowTargetInStart cameraFollowTargetInStart = cameraInStart.GetComponent<CameraFollowTargetInStart>();
			if(cameraFollowTargetInStart != null)
			{
				cameraFollowTargetInStart.EndFollow();
			}
		}
	}
}
