/*
 * Places an inert soldier figure at a point and, once a live soldier reaches it, plays a cheer and
 * then turns that figure into a playable soldier. StartSwapPoint spawns the figure Untagged on the
 * Default layer. ActivatePoint lights the ring, adds a map marker and swaps after a short delay if
 * a soldier is already inside the sphere collider radius; otherwise OnTriggerEnter waits for one.
 * Swap and the WaitToSwap coroutine then retag the figure and register it with water zones,
 * enemies, turrets, civilians and chickens, and retarget the camera. StartResurrection skips the
 * cheer and registers a new soldier at once. The flags isStarted, isActive and isTriggered gate
 * the trigger so it cannot start a second swap while one is pending.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Zombie/SwapPoint")]

public class SwapPoint : MonoBehaviour
{
	private Transform myTransform;
	
	/// <summary>
	/// Set only by StartSwapPoint; while false, ActivatePoint returns immediately, so a point whose
	/// respawned soldier is still alive is not armed again.
	/// </summary>
	private bool CanContinue; // to stop if is in respawn mode and chr is alive
	private bool isStarted;	//activation
	private bool isActive;	//player approach
	private bool isTriggered; //start swaping
	
	private GameObject ObjectiveMarkerTracker;
	public Transform ring;
	public Transform newSoldierPrefab;
	/// <summary>
	/// The figure this point spawned; StartSwapPoint and ResetSwapPoint destroy it before it is
	/// replaced or reset.
	/// </summary>
	private Transform newSoldier;
	public Transform effectPrefab;
	
	/// <summary>
	/// When true, StartSwapPoint keeps a living figure instead of replacing it, and WaitToSwap
	/// halves the new soldier's hit points and counts the LAZARUS achievement; ResetSwapPoint
	/// clears it.
	/// </summary>
	public bool isRespawn;
	
	public bool showGizmo = true;
	
	private void Awake()
	{
		myTransform = transform;
	}

	// Use this for initialization
	void Start()
	{
		
	}
	
	/// <summary>
	/// Returns the point to idle by removing the figure, stopping the ring and clearing the gating
	/// flags and isRespawn; CanContinue and any existing marker tracker are not touched.
	/// </summary>
	public void ResetSwapPoint()
	{
		if(newSoldier != null)
		{
			Destroy(newSoldier.gameObject);	// если точка поменялась, надо удалить старого солдата
			// надо его удалить иначе будем продолжать получать урон
		}
			
		if (ring != null && ring.particleEmitter != null)
		{
			ring.particleEmitter.emit = false;
		}
		
		isStarted = false;
		isActive = false;
		isTriggered = false;
		
		isRespawn = false;
	}
	
	/// <summary>
	/// Arms the point and spawns a fresh figure. Example: with isRespawn true and the previous
	/// figure alive, it returns with CanContinue false and nothing else changes; in every other
	/// case any old figure is destroyed and a new one appears at this transform.
	/// </summary>
	public void StartSwapPoint()
	{
		if(isRespawn && newSoldier != null && !newSoldier.GetComponent<CharacterSoldier>().isDead)
		{
		
			//здесь выходим если в респ режиме и чр жив
			CanContinue = false;
			return;
		}
		
		Debug.Log(" StartSwapPoint()     !!!!!!!!!!!!!!!!!!");
		CanContinue = true;

		isStarted = true;
		isActive = false;
		isTriggered = false;

		// The ring only emits when GameSettings does not report a low iPhone generation device.
		if (ring != null && ring.particleEmitter != null && !GameSettings.IsLowiPhoneGeneration())
		{
			ring.particleEmitter.emit = true;
		}

		if (newSoldier != null)
		{
			Destroy(newSoldier.gameObject);	// если точка поменялась, надо удалить старого солдата
		}

		Debug.Log("```````````````````` 创建新兵");	
		newSoldier = Instantiate(newSoldierPrefab, myTransform.position, myTransform.rotation) as Transform;

		// Untagged and on the Default layer, the figure is skipped by the Soldier-tag searches in
		// this class and in ZombieChicken until WaitToSwap retags it.
		newSoldier.tag="Untagged";
				                                          
		newSoldier.gameObject.layer = LayerMask.NameToLayer("Default");

	}

	/// <summary>
	/// Resurrects at this point's own position.
	/// </summary>
	public void StartResurrection()
	{
		StartResurrection(myTransform.position); 
	}
	
	/// <summary>
	/// Spawns a soldier at the given position and registers it immediately, with no cheer or delay;
	/// it does nothing while the current figure is alive.
	/// </summary>
	public void StartResurrection(Vector3 _position)
	{
		if(newSoldier != null && !newSoldier.GetComponent<CharacterSoldier>().isDead)
			return;
		
		// Clears isActive and stops the ring, so OnTriggerEnter cannot start a swap for this
		// soldier.
		DeactivatePoint();
		newSoldier = Instantiate(newSoldierPrefab, _position, myTransform.rotation) as Transform;
		
		newSoldier.tag="Untagged";
		newSoldier.gameObject.layer = LayerMask.NameToLayer("Default");
		SetSoldierProperty(newSoldier);
	}
	
	public void SetRingParticleOff()
	{
		if (ring != null && ring.particleEmitter != null)
		{
			ring.particleEmitter.emit = false;
		}
	}

	/// <summary>
	/// Runs its body once until DeactivatePoint clears isActive, and not at all while CanContinue
	/// is false.
	/// </summary>
	public void ActivatePoint()
	{
		// чтобы небыло вызова при вернуться в действущую миссию
		if(!CanContinue) return;
		// если нет то можно пройти дальше
		
		
		Debug.Log(" ActivatePoint()     !!!!!!!!!!!!!!!!!!");
		if (!isActive)
		{
			isActive = true;

			if (ring != null && ring.particleEmitter != null && !GameSettings.IsLowiPhoneGeneration())
			{
				ring.particleEmitter.emit = true;
			}
			
			// The tracker is a child at the point's origin so the map marker follows the point; it
			// is created once and destroyed by Swap.
			if (ObjectiveMarkerTracker == null)
			{
				ObjectiveMarkerTracker = new GameObject("ObjectiveMarkerTracker");
				ObjectiveMarkerTracker.transform.parent = transform;
				ObjectiveMarkerTracker.transform.localPosition = Vector3.zero;

				GameObject inGameButtons = GameObject.FindGameObjectWithTag("InGameButtons");

				if (inGameButtons != null)
				{
					inGameButtons.transform.FindChild("ObjectMarkers").GetComponent<MapMarkerSpawnerZombie>().SpawnSoldierMarker(ObjectiveMarkerTracker.transform);
				}
			}

			// проверка при надвижении если есть юниты лайв то вызвать Свап если нету то ждать пока подтяниться.
			GameObject[] targets = GameObject.FindGameObjectsWithTag("Soldier");
			// Squared distance is compared with the squared collider radius; e.g. radius 5 gives
			// 25, so a soldier 4 units away (16) triggers the swap.
			for (int i = 0; i < targets.Length; i++)
			{
				if ((targets[i].transform.position - myTransform.position).sqrMagnitude < myTransform.GetComponent<SphereCollider>().radius * myTransform.GetComponent<SphereCollider>().radius)
				{
					// isTriggered is set before the 0.5 s delay so OnTriggerEnter cannot start a
					// second swap in the meantime.
					isTriggered = true;
					StartCoroutine(WaitToStartSwap(0.5f));
					break;
				}
			}
		}
	}

	/// <summary>
	/// Acts only while active, so repeated calls do nothing.
	/// </summary>
	public void DeactivatePoint()
	{
		if (isActive)
		{
			isActive = false;
			if (ring != null && ring.particleEmitter != null)
			{
				ring.particleEmitter.emit = false;
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Only a Soldier-tagged object other than the spawned figure, arriving while the point is
		// started and active with no swap pending, starts the swap.
		if (other.transform != newSoldier && isStarted && isActive && !isTriggered && other.transform.tag == "Soldier")
		{
			Swap();
		}
	}

	private System.Collections.IEnumerator WaitToStartSwap(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Swap();
	}

	/// <summary>
	/// Plays the figure's cheer and schedules WaitToSwap for the clip's length; if the figure is
	/// missing or has no cheer clip, WaitToSwap is not scheduled and the figure stays Untagged.
	/// </summary>
	private void Swap()
	{
		isTriggered = true;
		DeactivatePoint();

		if (ObjectiveMarkerTracker != null)
		{
			Destroy(ObjectiveMarkerTracker);
		}

		if (newSoldier != null && newSoldier.animation["cheer"] != null)
		{
			newSoldier.animation["cheer"].wrapMode = WrapMode.Once;
			// Layer 10000 puts the cheer above the figure's other animation layers, and
			// WrapMode.Once stops it after one pass.
			newSoldier.animation["cheer"].layer = 10000;
			newSoldier.animation.CrossFade("cheer");
			
			if (effectPrefab != null)
			{
				Transform newEfect = (Transform)Instantiate(effectPrefab, newSoldier.transform.position, effectPrefab.rotation);
				if (newEfect.audio != null)
				{
					// Scales the effect's volume and each child's by the global effect volume;
					// children are only visited when the root itself has an AudioSource.
					newEfect.audio.volume *= GameSettings.audioEffectVolume;
					
				// если идет массив родителем то цикл все 
					if(newEfect.childCount > 0)
					{
						for(int i = 0; i< newEfect.childCount; i++)
						{
							if(newEfect.GetChild(i).audio != null)
							{
								newEfect.GetChild(i).audio.volume *= GameSettings.audioEffectVolume;
								newEfect.GetChild(i).audio.Play();
							}
						}
					}
				}
				
				
				// используем Destroy своего мини скрипта
				if (newEfect.GetComponent<ExplosionDestroy>() != null)
				{
				}
				else if (newEfect.GetComponent<ParticleSystem>() != null)
				{
					// Particle effects are destroyed after duration plus start lifetime plus 1 s,
					// e.g. 2 + 1.5 + 1 = 4.5 s, so the last particles finish first.
					StartCoroutine(WaitToDestroy(newEfect.particleSystem.duration + newEfect.particleSystem.startLifetime + 1f, newEfect));
				}

				if (newEfect.audio != null)
				{
					newEfect.audio.Play();
				}
			}

			StartCoroutine(WaitToSwap(newSoldier.animation["cheer"].length));
		}

		if (MenuProperties.nextMissionIsZombie)
		{
			GameObject[] targets = GameObject.FindGameObjectsWithTag("Soldier");
			// Exactly three Soldier-tagged objects in a zombie mission count the
			// STRENGTH_IN_NUMBERS achievement; the figure is still Untagged here and is not among
			// them.
			if (targets.Length == 3)
			{
				AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.STRENGTH_IN_NUMBERS);
			}
		}
	}

	/// <summary>
	/// After the cheer, makes the figure a real soldier through its tag, Soldiers layer and soldier
	/// flag, then tells each system that keeps its own soldier list; the camera retarget at the end
	/// runs even when the figure is null.
	/// </summary>
	private System.Collections.IEnumerator WaitToSwap(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		//этот код для респавна - достижение
		if(!isRespawn){}
		else{
			
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.LAZARUS); 
			}


		
		if (newSoldier != null)
		{
			// присваиваем тег и Layer (слой) Новому чаре
			newSoldier.tag="Soldier";
			newSoldier.gameObject.layer = LayerMask.NameToLayer("Soldiers");
			// A respawned soldier starts with half its hit points, e.g. 100 becomes 50.
			if(isRespawn)
			{	newSoldier.GetComponent<Health>().hitPoints = newSoldier.GetComponent<Health>().hitPoints*0.5f;
			}
			
			
			CharacterSoldier characterSoldier = newSoldier.GetComponent<CharacterSoldier>();
			if (characterSoldier != null)
			{
				characterSoldier.SetIsSoldier(true);
			}
			
			GameObject[] waters = GameObject.FindGameObjectsWithTag("Water");
			for (int i = 0; i < waters.Length; i++)
			{
				ColliderTriggerMovementSpeed colliderTriggerMovementSpeed = waters[i].GetComponent<ColliderTriggerMovementSpeed>();
				if (colliderTriggerMovementSpeed != null)
				{
					colliderTriggerMovementSpeed.AddSoldierToFollowArray(newSoldier.gameObject);
				}
			}

			// цикл добавления солдата в задачи врагов
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			for (int i = 0; i < enemies.Length; i++)
			{
				CharacterEnemyCharge conditionTo = enemies[i].GetComponent<CharacterEnemyCharge>();
				// Only observers whose target search has already run receive the new soldier.
				if (conditionTo != null && conditionTo.isObserveTargetSearched())
				{
					conditionTo.AddObserveTarget(newSoldier.gameObject);
					conditionTo.GetSoldierTransforms();
				}
			}
			// цикл добавления солдата в задачи вражеской охраны
			GameObject[] enemyGuards = GameObject.FindGameObjectsWithTag("EnemyGuard");
			for (int i = 0; i < enemyGuards.Length; i++)
			{
				CharacterEnemyGuard conditionTo = enemyGuards[i].GetComponent<CharacterEnemyGuard>();
				if (conditionTo != null && conditionTo.isObserveTargetSearched())
				{
					conditionTo.AddObserveTarget(newSoldier.gameObject);
				}
			}
			// цикл добавления солдата к вражеским турелям
			GameObject[] tankTurrets = GameObject.FindGameObjectsWithTag("TankTurret");
			for (int i = 0; i < tankTurrets.Length; i++)
			{
				TankTurret conditionTo = tankTurrets[i].GetComponent<TankTurret>();
				if (conditionTo != null && conditionTo.isObserveTargetSearched())
				{
					conditionTo.AddObserveTarget(newSoldier.gameObject);
				}
			}
			// цикл добавления солдата к вражеским турелям
			GameObject[] technicalTurrets = GameObject.FindGameObjectsWithTag("TechnicalTurret");
			for (int i = 0; i < technicalTurrets.Length; i++)
			{
				TechnicalTurret conditionTo = technicalTurrets[i].GetComponent<TechnicalTurret>();
				if (conditionTo != null && conditionTo.isObserveTargetSearched())
				{
					conditionTo.AddObserveTarget(newSoldier.gameObject);
				}
			}
			// цикл добавления солдата к мирным жителям
			GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
			for (int i = 0; i < civilians.Length; i++)
			{
				CharacterCivilian characterCivilians = civilians[i].GetComponent<CharacterCivilian>();
				if (characterCivilians != null && characterCivilians.isObserveTargetSearched())
				{
					characterCivilians.AddObserveTarget(newSoldier.gameObject);
				}
			}
			// цикл поиска героев курочек для нахождения нового солдат
			GameObject[] chickens = GameObject.FindGameObjectsWithTag("Animal");
			// Each chicken rebuilds its soldier list and picks a new random target, which may now
			// be this soldier.
			for (int i = 0; i < chickens.Length; i++)
			{
				ZombieChicken zombieChickens = chickens[i].GetComponent<ZombieChicken>();
				if (zombieChickens != null)
				{
					zombieChickens.GetSoldierTransforms();
				}
			}
		}
		
		
		// автомат в зомби миссий вызов камеры
		Camera.main.GetComponent<CameraFollowTarget>().GetNewTarget();
	}
	
	
	
	private System.Collections.IEnumerator WaitToDestroy(float seconds, Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
		Destroy(someTransform.gameObject);
	}

	/// <summary>
	/// Loads the paratrooper prefab from Resources and spawns count copies at this point's height,
	/// each offset on X and Z by a random integer from -8 to 7, with ID -1.
	/// </summary>
	public void CreateParatrooper(int count)
	{
		GameObject paratrooper = Resources.Load("SoldierPrefabs/Specialist_Paratrooper") as GameObject;
		for (int i = 0; i < count; i++)
		{
			GameObject go = (GameObject)(Instantiate(paratrooper, transform.position + new Vector3(Random.Range(-8, 8), 0, Random.Range(-8, 8)), Quaternion.identity));
			go.GetComponent<SoldierStatics>().SetID(-1);
		}
	}
	
	/// <summary>
	/// Registers a soldier the same way WaitToSwap does, without the half health and LAZARUS
	/// achievement; a null argument does nothing, camera retarget included.
	/// </summary>
	private void SetSoldierProperty(Transform _newSoldier)
	{
		if (_newSoldier != null)
		{
			// присваиваем тег и Layer (слой) Новому чаре
			_newSoldier.tag="Soldier";
			_newSoldier.gameObject.layer = LayerMask.NameToLayer("Soldiers");
			
			CharacterSoldier characterSoldier = _newSoldier.GetComponent<CharacterSoldier>();
			if (characterSoldier != null)
			{
				characterSoldier.SetIsSoldier(true);
			}
			
			GameObject[] waters = GameObject.FindGameObjectsWithTag("Water");
			for (int i = 0; i < waters.Length; i++)
			{
				ColliderTriggerMovementSpeed colliderTriggerMovementSpeed = waters[i].GetComponent<ColliderTriggerMovementSpeed>();
				if (colliderTriggerMovementSpeed != null)
				{
					colliderTriggerMovementSpeed.AddSoldierToFollowArray(_newSoldier.gameObject);
				}
			}

			// цикл добавления солдата в задачи врагов
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			for (int i = 0; i < enemies.Length; i++)
			{
				CharacterEnemyCharge conditionTo = enemies[i].GetComponent<CharacterEnemyCharge>();
				if (conditionTo != null && conditionTo.isObserveTargetSearched())
				{
					conditionTo.AddObserveTarget(_newSoldier.gameObject);
					conditionTo.GetSoldierTransforms();
				}
			}
			// цикл добавления солдата в задачи вражеской охраны
			GameObject[] enemyGuards = GameObject.FindGameObjectsWithTag("EnemyGuard");
			for (int i = 0; i < enemyGuards.Length; i++)
			{
				CharacterEnemyGuard conditionTo = enemyGuards[i].GetComponent<CharacterEnemyGuard>();
				if (conditionTo != null && conditionTo.isObserveTargetSearched())
				{
					conditionTo.AddObserveTarget(_newSoldier.gameObject);
				}
			}
			// цикл добавления солдата к вражеским турелям
			GameObject[] tankTurrets = GameObject.FindGameObjectsWithTag("TankTurret");
			for (int i = 0; i < tankTurrets.Length; i++)
			{
				TankTurret conditionTo = tankTurrets[i].GetComponent<TankTurret>();
				if (conditionTo != null && conditionTo.isObserveTargetSearched())
				{
					conditionTo.AddObserveTarget(_newSoldier.gameObject);
				}
			}
			// цикл добавления солдата к вражеским турелям
			GameObject[] technicalTurrets = GameObject.FindGameObjectsWithTag("TechnicalTurret");
			for (int i = 0; i < technicalTurrets.Length; i++)
			{
				TechnicalTurret conditionTo = technicalTurrets[i].GetComponent<TechnicalTurret>();
				if (conditionTo != null && conditionTo.isObserveTargetSearched())
				{
					conditionTo.AddObserveTarget(_newSoldier.gameObject);
				}
			}
			// цикл добавления солдата к мирным жителям
			GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
			for (int i = 0; i < civilians.Length; i++)
			{
				CharacterCivilian characterCivilians = civilians[i].GetComponent<CharacterCivilian>();
				if (characterCivilians != null && characterCivilians.isObserveTargetSearched())
				{
					characterCivilians.AddObserveTarget(_newSoldier.gameObject);
				}
			}
			// цикл поиска героев курочек для нахождения нового солдат
			GameObject[] chickens = GameObject.FindGameObjectsWithTag("Animal");
			for (int i = 0; i < chickens.Length; i++)
			{
				ZombieChicken zombieChickens = chickens[i].GetComponent<ZombieChicken>();
				if (zombieChickens != null)
				{
					zombieChickens.GetSoldierTransforms();
				}
			}

			// автомат в зомби миссий вызов камеры
			Camera.main.GetComponent<CameraFollowTarget>().GetNewTarget();
		}
		
	}

	
	
}
