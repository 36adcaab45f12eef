/*
 * A bomber chicken enemy that picks a random soldier, follows an A* path toward it and explodes as
 * soon as any soldier is within attack distance. GetSoldierTransforms fills the soldier list and
 * target, and FixedUpdate requests a new path every cooldownToGetNewPath seconds while running Run
 * or FireAttack according to animalMode. Each request clears path and only MyCompleteFunction sets
 * it again, so Run does nothing until a result arrives. The explosion applies area damage through
 * the CountAreaDamage on the Features object and destroys the chicken, and HitAnimal spawns a
 * one-time drop on death.
 */
using UnityEngine;
using Pathfinding;

[AddComponentMenu("Troopers/Zombie/ZombieChicken")]

public class ZombieChicken : AnimalBase
{
	public enum ZombieChickenType
	{
		Bomber
	}
	public ZombieChickenType zombieChickenType;
	public Transform explosionPrefab;
	private GameObject target;
	private Transform[] soldierTransforms;
	public float attackDistance = 6;
	public float explosionDamageRadius = 4;
	public float explosionDamage = 10;
	public float explosionDamageReductionDistance = 4;
	public float explosionPhysicalForceForward = 2000;
	public float explosionPhysicalForceUp = 200;
	public CountAreaDamage.DamageType damageType = CountAreaDamage.DamageType.Zombie;

	protected Seeker seeker;
	public Path path;
	public float astarSpeed = 300;
	public float nextWaypointDistance = 3;
	protected int currentWaypoint;
	public float turningSmoothing = 0.3f;
	public float cooldownToGetNewPath = 1.0f;
	/// <summary>
	/// Counts down in FixedUpdate; at zero a new path is requested and the counter is reset.
	/// </summary>
	private float cooldownToGetNewPathCounter;
	
	public Transform zombieDrop;
	private bool isZombieDropDropped;
	/// <summary>
	/// Offset above the chicken at which the drop is spawned.
	/// </summary>
	private Vector3 zombieDropPosition = new Vector3(0, 2.0f, 0);
	
	public Transform zombieRiseAudioPoint;
	public float fake3DAudioVolumeMaxRise = 1.0f;
	/// <summary>
	/// Distance at which the rise sound's volume reaches zero, used in Start.
	/// </summary>
	public float fake3DAudioDistanceMaxRise = 75.0f;

	protected override void Start()
	{
		// Both the target and seeker must be set before GetNewPath, which needs a target to
		// request a path.
		GetSoldierTransforms();
		seeker = GetComponent<Seeker>();
		cooldownToGetNewPathCounter = cooldownToGetNewPath;
		base.Start();
		GetNewPath();
		animalMode = AnimalMode.Run;

		if (zombieRiseAudioPoint != null)
		{
			GameObject nearestSoldier = GameObject.FindGameObjectWithTag("Soldier");
			if (nearestSoldier != null)
			{
				// Volume falls linearly with squared distance: with max 1 and distance 75, a
				// soldier 30 units away gives 1 - 900/5625 = 0.84. Only the first Soldier returned
				// is used, not necessarily the nearest.
				zombieRiseAudioPoint.audio.volume = fake3DAudioVolumeMaxRise * (1 - (nearestSoldier.transform.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxRise * fake3DAudioDistanceMaxRise));
				zombieRiseAudioPoint.audio.volume *= GameSettings.audioEffectVolume;
			}
			else
			{
				// Without any soldier, half the maximum volume is used.
				zombieRiseAudioPoint.audio.volume = fake3DAudioVolumeMaxRise * 0.5f;
				zombieRiseAudioPoint.audio.volume *= GameSettings.audioEffectVolume;
			}
			// The rise sound object is removed once its clip has played.
			Destroy(zombieRiseAudioPoint.gameObject, zombieRiseAudioPoint.audio.clip.length);
		}
	}

	/// <summary>
	/// Rebuilds the list from every Soldier-tagged object and picks one at random as target, e.g. 3
	/// soldiers give an index from 0 to 2; with no soldiers, the list and target keep their old
	/// values.
	/// </summary>
	public void GetSoldierTransforms()
	{
		// цикл поиска координат живых солдат
		GameObject[] targets = GameObject.FindGameObjectsWithTag("Soldier");
		if (targets.Length > 0)
		{
			int randomSoldier = Random.Range(0, targets.Length);
			soldierTransforms = new Transform[targets.Length];
			for (int i = 0; i < targets.Length; i++)
			{
				if (i == randomSoldier)
				{
					target = targets[i];
				}
				soldierTransforms[i] = targets[i].transform;
			}
		}
	}

	protected override void FixedUpdate()
	{
		// A destroyed target compares equal to null in Unity, so a new one is picked.
		if (target == null)
		{
			GetSoldierTransforms();
		}
		if (target != null && isActive)
		{
			if (cooldownToGetNewPathCounter <= 0)
			{
				cooldownToGetNewPathCounter = cooldownToGetNewPath;
				GetNewPath();
			}
			else
			{
				// Inside FixedUpdate, Time.deltaTime is the fixed time step.
				cooldownToGetNewPathCounter -= Time.deltaTime;
			}


			switch (animalMode)
			{
				case AnimalMode.Run:
					animation.CrossFade("run");
					Run();
					break;
				case AnimalMode.Attack:
					FireAttack();
					break;
			}
		}

		base.FixedUpdate();
	}

	private void GetNewPath()
	{
		if (target != null)
		{
			path = null;
			seeker.StartPath(myTransform.position, target.transform.position, MyCompleteFunction);
			currentWaypoint = 0;
		}
	}
	
	private void Run()
	{
		if (path == null)
		{
			return;
		}
		
		// Any soldier in range, not only the target, switches to Attack; e.g. attackDistance 6
		// means squared distance 36 or less.
		if (soldierTransforms != null && soldierTransforms.Length > 0)
		{
			for (int i = 0; i < soldierTransforms.Length; i++)
			{
				if(soldierTransforms[i] != null)
				{
				if ((soldierTransforms[i].position - myTransform.position).sqrMagnitude <= attackDistance * attackDistance)
				{
					animalMode = AnimalMode.Attack;
					return;
				}
				}
			}
		}
		
		// End of path reached, request a new one
		if (currentWaypoint >= path.vectorPath.Length)
		{
			currentWaypoint = 0;
			GetNewPath();
			return;
		}

		//Direction to the next waypoint
		Vector3 dir = (path.vectorPath[currentWaypoint] - myTransform.position).normalized;
		// Step length is astarSpeed times the fixed step, scaled by 0.025 when applied; e.g. 300 ×
		// 0.02 × 0.025 = 0.15 units per step.
		dir *= astarSpeed * Time.fixedDeltaTime;

		if (currentWaypoint < path.vectorPath.Length - 1)
		{
			Vector3 destinationToLook = path.vectorPath[currentWaypoint + 1];
			destinationToLook.y = myTransform.position.y;
			// Turns toward the waypoint after the current one by turningSmoothing of the remaining
			// yaw angle each step.
			myTransform.Rotate(Vector3.up * Functions.AngleAroundAxis(myTransform.forward, (destinationToLook - myTransform.position).normalized, Vector3.up) * turningSmoothing);
		}

		myTransform.Translate(dir * 0.025f, Space.World);
		
		// Advances to the next waypoint once within nextWaypointDistance of the current one.
		if ((path.vectorPath[currentWaypoint] - myTransform.position).sqrMagnitude < nextWaypointDistance * nextWaypointDistance)
		{
			currentWaypoint++;
			return;
		}
		
		
	}

	/// <summary>
	/// Failed paths are ignored and path stays null, so Run idles until the next cooldown request.
	/// </summary>
	public void MyCompleteFunction(Path p)
	{
		if (!p.error)
		{
			path = p;
			//Reset the waypoint counter so that we start to move towards the first point in the path
			currentWaypoint = 0;
		}
	}

	private void FireAttack()
	{
		switch (zombieChickenType)
		{
			case ZombieChickenType.Bomber:
				// Clearing isActive stops FixedUpdate from calling FireAttack again before the
				// explosion runs.
				isActive = false;
				myTransform.LookAt(target.transform);
				StartCoroutine(WaitToExplode(0));
				break;
		}
	}

	private System.Collections.IEnumerator WaitToExplode(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		if (explosionPrefab != null)
		{
			Transform explosion = (Transform)Instantiate(explosionPrefab, myTransform.position, explosionPrefab.rotation);
			if (explosion.audio != null)
			{
				explosion.audio.volume *= GameSettings.audioEffectVolume;
			}

			if (explosion.GetComponent<ExplosionDestroy>() != null)
			{
			}
			else if (explosion.GetComponent<ParticleSystem>() != null)
			{
				// Particle explosions are removed after duration plus start lifetime plus 1 s.
				StartCoroutine(WaitToDestroy(explosion.particleSystem.duration + explosion.particleSystem.startLifetime + 1, explosion));
			}
			if (explosion.audio != null)
			{
				explosion.audio.Play();
			}
		}
		
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null)
		{
			CountAreaDamage countAreaDamage = features.transform.GetComponent<CountAreaDamage>();
			if (countAreaDamage != null)
			{
				countAreaDamage.AreaDamage(myTransform, myTransform, explosionDamageRadius, explosionDamage, explosionDamageReductionDistance, 
				                           explosionPhysicalForceForward, explosionPhysicalForceUp, false, damageType);
			}
		}
		// The chicken is destroyed only after the damage call, which takes its transform as the
		// origin.
		Destroy(myTransform.gameObject);
	}

	private System.Collections.IEnumerator WaitToDestroy(float seconds, Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
		Destroy(someTransform.gameObject);
	}
	
	/// <summary>
	/// After the base hit handling, a dead chicken with a drop set spawns the drop once, tracked by
	/// isZombieDropDropped, and replaces zombieDrop with the spawned instance; CHICKEN_KILLER is
	/// counted on every hit that finds it dead.
	/// </summary>
	public override void HitAnimal(float hitForce, Transform enemyTarget, bool showHit, CountAreaDamage.DamageType damageType)
	{
		base.HitAnimal(hitForce, enemyTarget, showHit, damageType);

		// если при смерти
		if (isDead && zombieDrop != null)
		{
			// и дроп еще не выпадал
			if (!isZombieDropDropped)
			{
				// то дропаем зомби дроп
				isZombieDropDropped = true;
				
				// спауним дроп
				zombieDrop = (Transform)Instantiate(zombieDrop, transform.position + zombieDropPosition, zombieDrop.rotation);
				
				// автоуничтожение - false если без автоуничтожения
				zombieDrop.GetComponent<Drop>().AutoDestroyDrop(false);
			}
			
			//Achievements
			AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.CHICKEN_KILLER);
		}
	}
}
