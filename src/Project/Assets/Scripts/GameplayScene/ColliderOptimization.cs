/*
 * After a two-second delay, gathers the scene's GameObjects and filters them, 200 per frame, down
 * to those with a collider and a tag outside an exclusion list. It then spreads distance checks
 * over later frames, a few objects per frame. Objects within maxDistanceToSetColliderOn of the
 * camera's follow target get their collider turned on and their enemy, civilian or animal
 * behaviour switched to observing or active, and farther ones are switched off. isStartCalculation
 * and isStarted mark the two phases. gameObjects holds the raw scene list during filtering and is
 * then replaced by the filtered list. Start also deletes particle children on low-end devices.
 */
using UnityEngine;
using System.Collections;

public class ColliderOptimization : MonoBehaviour {
	
	private Transform myTransform;
	
	// Start Script
	private int startCalculationInFrame = 200;
	private GameObject[] gameObjects;
	private GameObject[] tempGameObjects;
	/// <summary>
	/// Index of the next raw object to filter; it persists across frames so each batch continues
	/// where the last stopped.
	/// </summary>
	private int startCalculationCounter;
	
	
	// Distance calculation
	// To determine later on
	private int distanceCalculationInFrame = 5;
	
	private int minDistanceCalculationInFrame = 5;
	private int maxDistanceCalculationInFrame = 20;
	
	/// <summary>
	/// Round-robin position in the filtered list, wrapped to 0 in Update when it reaches the end.
	/// </summary>
	private int distanceCalculationCounter;
	
	public float maxDistanceToSetColliderOn = 130;
	
	private GameObject soldier;
	
	private bool isStartCalculation;
	private bool isStarted;
	
	
	/// <summary>
	/// Stays null without a main camera, and the distance phase then returns early on every frame.
	/// </summary>
	private CameraFollowTarget cameraFollowTarget;
	
	// Use this for initialization
	void Awake() 
	{
		myTransform = transform;
	}
	
	// Use this for initialization
	void Start() 
	{
		if(Camera.mainCamera != null)
		{
			cameraFollowTarget = Camera.mainCamera.GetComponent<CameraFollowTarget>();
		}
		
		// Starts empty so each filtering batch can append its matches by copying into a larger
		// array.
		tempGameObjects = new GameObject[0];
		
		StartCoroutine(WaitToGetColliders(2.0f));
		
		if(GameSettings.IsLowiPhoneGeneration())
		{		
			if(myTransform.childCount > 0)
			{
				// Destroy is deferred to the end of the frame, so childCount and the child indices
				// stay stable while this loop runs.
				for(int i = 0; i < myTransform.childCount; i++)
				{			
					if(myTransform.GetChild(i).particleSystem != null || myTransform.GetChild(i).particleEmitter != null)
					{				
						Destroy(myTransform.GetChild(i).gameObject);
					}				
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isStartCalculation)
		{
			// Match flags indexed by offset within the current batch (tempCounter), not by scene
			// index.
			bool[] tempBool = new bool[startCalculationInFrame];
			
			int tempCounter = 0;
			int tempArraySize = 0;
			
			bool isCheckToStartAssignNewArray = false;
			
			int tempMin = startCalculationCounter;
			// Batch window, e.g. counter 400 scans indices 400 through 599, or stops at the array
			// end if that comes first.
			int tempMax = (startCalculationCounter + startCalculationInFrame);
			
			for(int i = tempMin; i < tempMax && i < gameObjects.Length; i++)
			{
				if(gameObjects[i] != null)
				{
					Transform tempTransform = gameObjects[i].transform;
					string tempTag = tempTransform.tag;
					
					if(tempTransform.collider != null 
						&& (tempTag != "Soldier"
							 && tempTag != "Terrain"
							 && tempTag != "CivilianSoldier"
							 && tempTag != "WoundedCollider"
							 && tempTag != "NoEntry"
							 && tempTag != "Water"
							 && tempTag != "GuiButton"
							 && tempTag != "MenuBackground"
							 && tempTag != "BlockBullet"
							 && tempTag != "Features"
							 && tempTag != "Bazooka"
							 && tempTag != "Grenade"
							 && tempTag != "ArtilleryAmmo"
							 && tempTag != "TargetBoardCollider"))
					{					
						tempBool[tempCounter] = true;
						tempArraySize++;
					}
				}
				
				// Reaching the last raw index means the whole scene has been scanned, so the
				// filtered list can replace gameObjects after this batch.
				if(i == gameObjects.Length - 1)
				{
					isCheckToStartAssignNewArray = true;
				}
				
				startCalculationCounter++;
				tempCounter++;
			}
			
			// Second pass over the same window copies the flagged objects into an array sized
			// exactly from the first pass's count.
			GameObject[] tempCollidersArray = new GameObject[tempArraySize];
			
			tempCounter = 0;
			tempArraySize = 0;
			for(int i = tempMin; i < tempMax && i < gameObjects.Length; i++)
			{
				if(tempBool[tempCounter])
				{
					tempCollidersArray[tempArraySize] = gameObjects[i];
					tempArraySize++;
				}
				
				tempCounter++;
			}

			if(tempArraySize > 0)
			{
				// Grows the accumulated list by copying the old contents and then appending this
				// batch's matches after them.
				GameObject[] copyOfTemp = new GameObject[tempGameObjects.Length];
				tempGameObjects.CopyTo(copyOfTemp, 0);

				tempGameObjects = new GameObject[tempGameObjects.Length + tempArraySize];

				System.Array.Copy(copyOfTemp, tempGameObjects, copyOfTemp.Length);
				System.Array.Copy(tempCollidersArray, 0, tempGameObjects, copyOfTemp.Length, tempCollidersArray.Length);
			}
			
			if(isCheckToStartAssignNewArray)
			{
				gameObjects = tempGameObjects;
				Debug.Log("Game objects with collider: " + gameObjects.Length);
				
				// Roughly one check per frame for every 50 colliders, clamped to 5..20. For
				// example, 600 objects give 12, 100 give 2 (raised to 5), and 2000 give 40
				// (lowered to 20).
				int desiredDistanceCalcInFrame = gameObjects.Length / 50;
				Debug.Log("Desired DistanceCalculationInFrame: " + desiredDistanceCalcInFrame);
				
				if(desiredDistanceCalcInFrame < minDistanceCalculationInFrame)
				{
					distanceCalculationInFrame = minDistanceCalculationInFrame;
				}
				else if(desiredDistanceCalcInFrame > maxDistanceCalculationInFrame)
				{
					distanceCalculationInFrame = maxDistanceCalculationInFrame;
				}
				else
				{
					distanceCalculationInFrame = desiredDistanceCalcInFrame;
				}
				
				Debug.Log("DistanceCalculationInFrame: " + distanceCalculationInFrame);
				
				isStartCalculation = false;
				isStarted = true;
			}
		}
		
		if(isStarted)
		{			
			if(cameraFollowTarget != null && soldier != cameraFollowTarget.target)
			{
				soldier = cameraFollowTarget.target.gameObject;
			}
			else
			{
				return;
			}
			
			for(int i = 0; i < distanceCalculationInFrame; i++)
			{
				// Wraps around so the filtered list is swept repeatedly,
				// distanceCalculationInFrame entries per frame.
				if(distanceCalculationCounter >= gameObjects.Length) distanceCalculationCounter = 0;
				
				if(gameObjects[distanceCalculationCounter] != null 
					&& gameObjects[distanceCalculationCounter].collider != null)
				{
					// distance between object and soldier
					float tempDistance = (gameObjects[distanceCalculationCounter].transform.position - soldier.transform.position).sqrMagnitude;
					
					// Squared distances are compared to avoid a square root. 130 units becomes a
					// threshold of 16900.
					if(tempDistance < maxDistanceToSetColliderOn * maxDistanceToSetColliderOn)
					{
						gameObjects[distanceCalculationCounter].collider.enabled = true;
						
						CharacterEnemy tempCharacterEnemy = gameObjects[distanceCalculationCounter].transform.GetComponent<CharacterEnemy>();
						
						// An enemy flagged isLongShortObserve is not toggled here. It falls
						// through to the civilian and animal lookups instead.
						if(tempCharacterEnemy != null && !tempCharacterEnemy.isLongShortObserve)
						{
							tempCharacterEnemy.isObserving = true;
						}
						else
						{
							CharacterCivilian tempCharacterCivilian = gameObjects[distanceCalculationCounter].transform.GetComponent<CharacterCivilian>();
							
							if(tempCharacterCivilian != null)
							{
								tempCharacterCivilian.isObserving = true;
							}
							else
							{
								AnimalBase tempAnimalBase = gameObjects[distanceCalculationCounter].transform.GetComponent<AnimalBase>();

								if(tempAnimalBase != null)
								{
									tempAnimalBase.isActive = true;
								}
							}
						}
					}
					else
					{
						gameObjects[distanceCalculationCounter].collider.enabled = false;
						
						CharacterEnemy tempCharacterEnemy = gameObjects[distanceCalculationCounter].transform.GetComponent<CharacterEnemy>();
						
						if(tempCharacterEnemy != null && !tempCharacterEnemy.isLongShortObserve)
						{
							tempCharacterEnemy.isObserving = false;
						}
						else
						{
							CharacterCivilian tempCharacterCivilian = gameObjects[distanceCalculationCounter].transform.GetComponent<CharacterCivilian>();
							
							if(tempCharacterCivilian != null)
							{
								tempCharacterCivilian.isObserving = false;
							}
							else
							{
								AnimalBase tempAnimalBase = gameObjects[distanceCalculationCounter].transform.GetComponent<AnimalBase>();

								if(tempAnimalBase != null)
								{
									tempAnimalBase.isActive = false;
								}
							}
						}
					}
				}
				
				distanceCalculationCounter++;
			}
		}
	}
	
	IEnumerator WaitToGetColliders(float seconds) 
	{
        yield return new WaitForSeconds(seconds);
        				
		// The raw list is filtered over the following frames by Update, which starts once this
		// flag is set.
		gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		isStartCalculation = true;
    }
}
