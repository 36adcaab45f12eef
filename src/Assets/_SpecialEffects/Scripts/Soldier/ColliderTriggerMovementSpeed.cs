using UnityEngine;

// Water (tag "Water", with a collider): the soldiers it follows walk slowly while they are in it, and the water
// plays its splashing sound while anyone wades.
[AddComponentMenu("Troopers/Misc/ColliderTriggerMovementSpeed")]
public class ColliderTriggerMovementSpeed : MonoBehaviour
{
	private GameObject[] soldiersToFollow = new GameObject[0];
	
	void Start()
	{
		if(audio != null)
		{
			audio.volume *= GameSettings.audioEffectVolume;
		}
		
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for(int i = 0; i < soldiers.Length; i++)
		{
			AddSoldierToFollowArray(soldiers[i]);
		}
	}
	
	public void AddSoldierToFollowArray(GameObject soldier)
	{
		for(int i = 0; i < soldiersToFollow.Length; i++)
		{
			if(soldiersToFollow[i] == soldier)
			{
				return;
			}
		}
		GameObject[] soldiers = new GameObject[soldiersToFollow.Length + 1];
		soldiersToFollow.CopyTo(soldiers, 0);
		soldiers[soldiersToFollow.Length] = soldier;
		soldiersToFollow = soldiers;
	}
	
	void FixedUpdate()
	{
		Bounds water = collider.bounds;
		bool isAnyoneInWater = false;
		for(int i = 0; i < soldiersToFollow.Length; i++)
		{
			if(soldiersToFollow[i] == null)
			{
				continue;
			}
			CharacterBase character = soldiersToFollow[i].GetComponent<CharacterBase>();
			if(character == null || character.isDead)
			{
				continue;
			}
			
			Vector3 position = soldiersToFollow[i].transform.position;
			bool isInWater = position.x >= water.min.x && position.x <= water.max.x && position.z >= water.min.z && position.z <= water.max.z;
			if(isInWater && !character.isWaterWalking)
			{
				character.WaterWalkOn();
			}
			else if(!isInWater && character.isWaterWalking)
			{
				character.WaterWalkOff();
			}
			isAnyoneInWater |= isInWater;
		}
		
		if(audio != null)
		{
			if(isAnyoneInWater && !audio.isPlaying && LevelStatics.isLevelGameOn)
			{
				audio.Play();
			}
			else if(!isAnyoneInWater && audio.isPlaying)
			{
				audio.Stop();
			}
		}
	}
}
