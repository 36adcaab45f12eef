/*
 * Keeps fixed pools of preinstantiated bullet objects so shooters can reuse them instead of
 * creating new ones. Start reads the mission type, the "Technical" tag and the enemies' command
 * point types to decide which pools to fill. Each pooled bullet waits at a far-off storage point,
 * asleep, with its collider and BulletHit disabled. GetBullet hands out pool entries in
 * round-robin order and switches them on, and SetBulletToStorage puts a bullet back into its idle
 * state.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Weapons/BulletStorage")]
public class BulletStorage : MonoBehaviour
{
	/// <summary>
	/// Selects which pool GetBullet draws from; only the soldier and enemy members have their own
	/// case, so the Weapons members fall through to the default case.
	/// </summary>
	public enum BulletShooterType
	{
		SoldierNormal,
		SoldierMachineGunner = 1,
		SoldierHumvee = 2,
		EnemyNormal = 3,
		EnemyElite = 4,
		EnemyGeneral = 5,
		EnemySniper = 6,
		EnemyTechnical = 7,
		EnemyGatlingGunner = 8,
		SoldierGatlingGunner = 9,
		EnemySuperior = 10,
		EnemyJuggernaut = 11,
		WeaponsBazooka = 12,
		WeaponsFlame = 13,
		WeaponsMachine = 14,
		WeaponsShotgun = 15,
		WeaponsGatling = 16,
		WeaponsRocket = 17
	}
	
	/// <summary>
	/// Prefabs for the soldier pools; each one is instantiated with its own rotation and needs a
	/// Rigidbody, a Collider and a BulletHit component, because Start touches all three.
	/// </summary>
	public GameObject soldierNormalBullet;
	public GameObject soldierMachineGunnerBullet;
	public GameObject soldierGatlingGunnerBullet;
	public GameObject soldierHumveeBullet;
	
	/// <summary>
	/// Pools built by Start; an array stays null when its branch of Start does not run.
	/// </summary>
	private GameObject[] soldierNormalBullets;
	private GameObject[] soldierMachineGunnerBullets;
	private GameObject[] soldierGatlingGunnerBullets;
	private GameObject[] soldierHumveeBullets;
	
	/// <summary>
	/// Pool sizes. A pool is reused in a cycle of this length, so a bullet comes back into play
	/// after this many more calls for its type.
	/// </summary>
	private int soldierNormalBulletCount = 45;
	private int soldierMachineGunnerBulletCount = 14;
	private int soldierGatlingGunnerBulletCount = 18;
	private int soldierHumveeBulletCount = 60;
	
	/// <summary>
	/// Next slot GetBullet returns for each soldier pool, always kept below the pool's length.
	/// </summary>
	private int soldierNormalBulletIndex = 0;
	private int soldierMachineGunnerBulletIndex = 0;
	private int soldierGatlingGunnerBulletIndex = 0;
	private int soldierHumveeBulletIndex = 0;
	
	public GameObject enemyNormalBullet;
	public GameObject enemyEliteBullet;
	public GameObject enemySuperiorBullet;
	public GameObject enemyGeneralBullet;
	public GameObject enemySniperBullet;
	public GameObject enemyGatlingGunnerBullet;
	public GameObject enemyTechnicalBullet;
	public GameObject enemyJuggernautBullet;
	
	private GameObject[] enemyNormalBullets;
	private GameObject[] enemyEliteBullets;
	private GameObject[] enemySuperiorBullets;
	private GameObject[] enemyGeneralBullets;
	private GameObject[] enemySniperBullets;
	private GameObject[] enemyGatlingGunnerBullets;
	private GameObject[] enemyTechnicalBullets;
	private GameObject[] enemyJuggernautBullets;
	
	/// <summary>
	/// The sniper pool holds one bullet, so every sniper call returns the same object, even if it
	/// is still in flight.
	/// </summary>
	private int enemyNormalBulletCount = 15;
	private int enemyEliteBulletCount = 15;
	private int enemySuperiorBulletCount = 20;
	private int enemyGeneralBulletCount = 5;
	private int enemySniperBulletCount = 1;
	private int enemyGatlingGunnerBulletCount = 30;
	private int enemyTechnicalBulletCount = 10;
	private int enemyJuggernautBulletCount = 5;
	
	private int enemyNormalBulletIndex = 0;
	private int enemyEliteBulletIndex = 0;
	private int enemySuperiorBulletIndex = 0;
	private int enemyGeneralBulletIndex = 0;
	private int enemySniperBulletIndex = 0;
	private int enemyGatlingGunnerBulletIndex = 0;
	private int enemyTechnicalBulletIndex = 0;
	private int enemyJuggernautBulletIndex = 0;
	
	/// <summary>
	/// Idle bullets sit at this point, and both Start and SetBulletToStorage move them here.
	/// </summary>
	private Vector3 storagePosition = new Vector3(999, 999, 999);
	/// <summary>
	/// Set once in Start; it picks the humvee pool instead of the three infantry soldier pools.
	/// </summary>
	private bool isDrivingMission = false;
	
	/// <summary>
	/// Fills the pools once when the component starts. In a driving mission only the humvee pool is
	/// built, and otherwise the normal, machine gunner and gatling soldier pools are built. Enemy
	/// pools are built only when the next mission is not a zombie mission.
	/// </summary>
	void Start ()
	{
		// If no LevelEnd object or LevelEndCheck component exists, the mission is treated as not a
		// driving mission.
		GameObject levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
		
		if (levelEnd != null)
		{
			LevelEndCheck levelEndCheck = levelEnd.GetComponent<LevelEndCheck>();
			if (levelEndCheck != null)
			{
				isDrivingMission = levelEndCheck.IsDrivingMission();
			}
		}
		
		if (!isDrivingMission)
		{
			soldierNormalBullets = new GameObject[soldierNormalBulletCount];
			for (int i = 0; i < soldierNormalBulletCount; i++)
			{
				// Spawned at the storage point so the bullet is out of view until GetBullet hands
				// it out.
				soldierNormalBullets[i] = Instantiate(soldierNormalBullet, storagePosition, soldierNormalBullet.transform.rotation) as GameObject;
				// Sleeping the body, turning off the collider and disabling BulletHit keep the
				// idle bullet from moving or hitting anything. GetBullet undoes all three.
				soldierNormalBullets[i].rigidbody.Sleep();
				soldierNormalBullets[i].collider.enabled = false;
				soldierNormalBullets[i].GetComponent<BulletHit>().enabled = false;
			}
			
			soldierMachineGunnerBullets = new GameObject[soldierMachineGunnerBulletCount];
			for (int i = 0; i < soldierMachineGunnerBulletCount; i++)
			{
				soldierMachineGunnerBullets[i] = Instantiate(soldierMachineGunnerBullet, storagePosition, soldierMachineGunnerBullet.transform.rotation) as GameObject;
				soldierMachineGunnerBullets[i].rigidbody.Sleep();
				soldierMachineGunnerBullets[i].collider.enabled = false;
				soldierMachineGunnerBullets[i].GetComponent<BulletHit>().enabled = false;
			}
			
			soldierGatlingGunnerBullets = new GameObject[soldierGatlingGunnerBulletCount];
			for (int i = 0; i < soldierGatlingGunnerBulletCount; i++)
			{
				soldierGatlingGunnerBullets[i] = Instantiate(soldierGatlingGunnerBullet, storagePosition, soldierGatlingGunnerBullet.transform.rotation) as GameObject;
				soldierGatlingGunnerBullets[i].rigidbody.Sleep();
				soldierGatlingGunnerBullets[i].collider.enabled = false;
				soldierGatlingGunnerBullets[i].GetComponent<BulletHit>().enabled = false;
			}
		}
		else
		{
			// Only driving missions build this pool. A SoldierHumvee request in any other mission
			// indexes a null array and throws.
			soldierHumveeBullets = new GameObject[soldierHumveeBulletCount];
			for (int i = 0; i < soldierHumveeBulletCount; i++)
			{
				soldierHumveeBullets[i] = Instantiate(soldierHumveeBullet, storagePosition, soldierHumveeBullet.transform.rotation) as GameObject;
				soldierHumveeBullets[i].rigidbody.Sleep();
				soldierHumveeBullets[i].collider.enabled = false;
				soldierHumveeBullets[i].GetComponent<BulletHit>().enabled = false;
			}
		}
		
		// When the next mission is a zombie mission, no enemy pool is built here. The elite,
		// superior, general, sniper and gatling pools can still be built on demand in GetBullet,
		// but the normal, technical and juggernaut pools cannot.
		if (!MenuProperties.nextMissionIsZombie)
		{
			// The technical pool is built only if an object tagged "Technical" exists when Start
			// runs. A technical spawned later finds the array null.
			GameObject technical = GameObject.FindGameObjectWithTag("Technical");
			if (technical != null)
			{
				enemyTechnicalBullets = new GameObject[enemyTechnicalBulletCount];
				for (int i = 0; i < enemyTechnicalBulletCount; i++)
				{
					enemyTechnicalBullets[i] = Instantiate(enemyTechnicalBullet, storagePosition, enemyTechnicalBullet.transform.rotation) as GameObject;
					enemyTechnicalBullets[i].rigidbody.Sleep();
					enemyTechnicalBullets[i].collider.enabled = false;
					enemyTechnicalBullets[i].GetComponent<BulletHit>().enabled = false;
				}
			}
			
			// The juggernaut and normal enemy pools are always built outside zombie missions,
			// whatever enemies are present.
			enemyJuggernautBullets = new GameObject[enemyJuggernautBulletCount];
			for (int i = 0; i < enemyJuggernautBulletCount; i++)
			{
				enemyJuggernautBullets[i] = Instantiate(enemyJuggernautBullet, storagePosition, enemyJuggernautBullet.transform.rotation) as GameObject;
				enemyJuggernautBullets[i].rigidbody.Sleep();
				enemyJuggernautBullets[i].collider.enabled = false;
				enemyJuggernautBullets[i].GetComponent<BulletHit>().enabled = false;
			}
			
			enemyNormalBullets = new GameObject[enemyNormalBulletCount];
			for (int i = 0; i < enemyNormalBulletCount; i++)
			{
				enemyNormalBullets[i] = Instantiate(enemyNormalBullet, storagePosition, enemyNormalBullet.transform.rotation) as GameObject;
				enemyNormalBullets[i].rigidbody.Sleep();
				enemyNormalBullets[i].collider.enabled = false;
				enemyNormalBullets[i].GetComponent<BulletHit>().enabled = false;
			}
			
			// Scans every enemy that exists at startup for special types, so each matching pool is
			// built at most once here, however many such enemies there are.
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			bool eliteFound = false;
			bool superiorFound = false;
			bool generalFound = false;
			bool sniperFound = false;
			bool gatlingGunnerFound = false;
			
			for (int i = 0; i < enemies.Length; i++)
			{
				// Assumes every object tagged "Enemy" has a CharacterEnemy component. Without one,
				// the next line dereferences null.
				CharacterEnemy enemy = enemies[i].GetComponent<CharacterEnemy>();
				
				// Checked on its own rather than in the else-if chain that follows. The chain
				// compares against other enum values, so each enemy still sets at most one flag.
				if (enemy.commandPointsType == CommandPoints.CommandPointsType.SpecialEnemy)
				{
					eliteFound = true;
				}
				
				if (enemy.commandPointsType == CommandPoints.CommandPointsType.SuperiorEnemy)
				{
					superiorFound = true;
				}
				else if (enemy.commandPointsType == CommandPoints.CommandPointsType.EnemyGeneral)
				{
					generalFound = true;
				}
				else if (enemy.commandPointsType == CommandPoints.CommandPointsType.EnemySniper)
				{
					sniperFound = true;
				}
				else if (enemy.commandPointsType == CommandPoints.CommandPointsType.EnemyGatlingGunner)
				{
					gatlingGunnerFound = true;
				}
			}
			
			// These builders also serve GetBullet's on-demand path for enemies that were not
			// present at startup.
			if (eliteFound)
			{
				MakeEliteBullets();
			}
			
			if (superiorFound)
			{
				MakeSuperiorBullets();
			}
			
			if (generalFound)
			{
				MakeGeneralBullets();
			}
			
			if (sniperFound)
			{
				MakeSniperBullets();
			}
			
			if (gatlingGunnerFound)
			{
				MakeGatlingGunnerBullets();
			}
		}
	}
	
	/// <summary>
	/// Builds the elite pool in the same idle state as the others. Calling it again replaces the
	/// array with new objects, but it does not destroy the old ones or reset the index.
	/// </summary>
	private void MakeEliteBullets ()
	{
		enemyEliteBullets = new GameObject[enemyEliteBulletCount];
		for (int i = 0; i < enemyEliteBulletCount; i++)
		{
			enemyEliteBullets[i] = Instantiate(enemyEliteBullet, storagePosition, enemyEliteBullet.transform.rotation) as GameObject;
			enemyEliteBullets[i].rigidbody.Sleep();
			enemyEliteBullets[i].collider.enabled = false;
			enemyEliteBullets[i].GetComponent<BulletHit>().enabled = false;
		}
	}
	
	private void MakeSuperiorBullets ()
	{
		enemySuperiorBullets = new GameObject[enemySuperiorBulletCount];
		for (int i = 0; i < enemySuperiorBulletCount; i++)
		{
			enemySuperiorBullets[i] = Instantiate(enemySuperiorBullet, storagePosition, enemySuperiorBullet.transform.rotation) as GameObject;
			enemySuperiorBullets[i].rigidbody.Sleep();
			enemySuperiorBullets[i].collider.enabled = false;
			enemySuperiorBullets[i].GetComponent<BulletHit>().enabled = false;
		}
	}
	
	private void MakeGeneralBullets ()
	{
		enemyGeneralBullets = new GameObject[enemyGeneralBulletCount];
		for (int i = 0; i < enemyGeneralBulletCount; i++)
		{
			enemyGeneralBullets[i] = Instantiate(enemyGeneralBullet, storagePosition, enemyGeneralBullet.transform.rotation) as GameObject;
			enemyGeneralBullets[i].rigidbody.Sleep();
			enemyGeneralBullets[i].collider.enabled = false;
			enemyGeneralBullets[i].GetComponent<BulletHit>().enabled = false;
		}
	}
	
	private void MakeSniperBullets ()
	{
		enemySniperBullets = new GameObject[enemySniperBulletCount];
		for (int i = 0; i < enemySniperBulletCount; i++)
		{
			enemySniperBullets[i] = Instantiate(enemySniperBullet, storagePosition, enemySniperBullet.transform.rotation) as GameObject;
			enemySniperBullets[i].rigidbody.Sleep();
			enemySniperBullets[i].collider.enabled = false;
			enemySniperBullets[i].GetComponent<BulletHit>().enabled = false;
		}
	}
	
	private void MakeGatlingGunnerBullets ()
	{
		enemyGatlingGunnerBullets = new GameObject[enemyGatlingGunnerBulletCount];
		for (int i = 0; i < enemyGatlingGunnerBulletCount; i++)
		{
			enemyGatlingGunnerBullets[i] = Instantiate(enemyGatlingGunnerBullet, storagePosition, enemyGatlingGunnerBullet.transform.rotation) as GameObject;
			enemyGatlingGunnerBullets[i].rigidbody.Sleep();
			enemyGatlingGunnerBullets[i].collider.enabled = false;
			enemyGatlingGunnerBullets[i].GetComponent<BulletHit>().enabled = false;
		}
	}
	
	/// <summary>
	/// Returns a bullet to the idle state that Start sets up. The renderer is left alone here, and
	/// GetBullet turns it on again when the bullet is reused. The bullet must have a Rigidbody, a
	/// Collider and a BulletHit.
	/// </summary>
	public void SetBulletToStorage(Transform bullet)
	{
		bullet.position = storagePosition;
		bullet.rigidbody.Sleep();
		bullet.collider.enabled = false;
		BulletHit bulletHit = bullet.GetComponent<BulletHit>();
		// ResetBullet runs before BulletHit is disabled, so the bullet's own state is cleared
		// while it is idle. GetBullet calls ResetBullet again on the way out.
		bulletHit.ResetBullet();
		bulletHit.enabled = false;
	}
	
	/// <summary>
	/// Returns the next bullet in the chosen pool and advances that pool's index, wrapping to 0 at
	/// the end. With 45 soldier bullets, a call at index 44 returns entry 44 and sets the index to
	/// 0. The returned bullet may still be in use from an earlier call. A slot whose object is
	/// gone, or an unhandled type, yields a new empty GameObject named "NULL". That object has no
	/// Rigidbody, so it is returned without the activation step.
	/// </summary>
	public Transform GetBullet(BulletShooterType bulletShooterType)
	{
		Transform aBullet;
		
		switch (bulletShooterType)
		{
		case BulletShooterType.SoldierNormal:
			// Only the normal soldier case adds to the shots-fired statistic. Other shooter types
			// are not counted.
			PermanentStatistics.bulletsShot++;
			// Unity's overloaded null check also treats a destroyed pooled object as null. The
			// slot is still skipped over, and it is never refilled.
			if (soldierNormalBullets[soldierNormalBulletIndex] != null)
			{
				aBullet = soldierNormalBullets[soldierNormalBulletIndex].transform;
			}
			else
			{
				// A new object is created on each such call and handed to the caller as a bare
				// Transform.
				aBullet = new GameObject("NULL").transform;
			}
			
			++soldierNormalBulletIndex;
			
			// Wrapping at the array length, not at the count field, keeps the index valid even if
			// a builder replaced the array.
			if (soldierNormalBulletIndex >= soldierNormalBullets.Length)
			{
				soldierNormalBulletIndex = 0;
			}
			break;
		
		case BulletShooterType.SoldierMachineGunner:
			if (soldierMachineGunnerBullets[soldierMachineGunnerBulletIndex] != null)
			{
				aBullet = soldierMachineGunnerBullets[soldierMachineGunnerBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++soldierMachineGunnerBulletIndex;
			
			if (soldierMachineGunnerBulletIndex >= soldierMachineGunnerBullets.Length)
			{
				soldierMachineGunnerBulletIndex = 0;
			}
			break;
		
		case BulletShooterType.SoldierGatlingGunner:
			if (soldierGatlingGunnerBullets[soldierGatlingGunnerBulletIndex] != null)
			{
				aBullet = soldierGatlingGunnerBullets[soldierGatlingGunnerBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++soldierGatlingGunnerBulletIndex;
			
			if (soldierGatlingGunnerBulletIndex >= soldierGatlingGunnerBullets.Length)
			{
				soldierGatlingGunnerBulletIndex = 0;
			}
			break;
		
		case BulletShooterType.SoldierHumvee:
			if (soldierHumveeBullets[soldierHumveeBulletIndex] != null)
			{
				aBullet = soldierHumveeBullets[soldierHumveeBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++soldierHumveeBulletIndex;
			
			if (soldierHumveeBulletIndex >= soldierHumveeBullets.Length)
			{
				soldierHumveeBulletIndex = 0;
			}
			break;
		
		case BulletShooterType.EnemyNormal:
			if (enemyNormalBullets[enemyNormalBulletIndex] != null)
			{
				aBullet = enemyNormalBullets[enemyNormalBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++enemyNormalBulletIndex;
			
			if (enemyNormalBulletIndex >= enemyNormalBullets.Length)
			{
				enemyNormalBulletIndex = 0;
			}
			break;
		
		case BulletShooterType.EnemyElite:
			// Elite bullets are built on first use if no elite enemy existed at startup. The index
			// is not reset here, which is fine while it starts at 0.
			if (enemyEliteBullets == null || enemyEliteBullets.Length == 0)
			{
				MakeEliteBullets();
			}
		
			if (enemyEliteBullets[enemyEliteBulletIndex] != null)
			{
				aBullet = enemyEliteBullets[enemyEliteBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++enemyEliteBulletIndex;
			
			if (enemyEliteBulletIndex >= enemyEliteBullets.Length)
			{
				enemyEliteBulletIndex = 0;
			}
			break;
		
		case BulletShooterType.EnemySuperior:
			// Same on-demand build as the elite case, for superior enemies that appear after
			// Start.
			if (enemySuperiorBullets == null || enemySuperiorBullets.Length == 0)
			{
				MakeSuperiorBullets();
			}
		
			if (enemySuperiorBullets[enemySuperiorBulletIndex] != null)
			{
				aBullet = enemySuperiorBullets[enemySuperiorBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++enemySuperiorBulletIndex;
			
			if (enemySuperiorBulletIndex >= enemySuperiorBullets.Length)
			{
				enemySuperiorBulletIndex = 0;
			}
			break;
		
		case BulletShooterType.EnemyGeneral:
			// On-demand build for the general pool.
			if (enemyGeneralBullets == null || enemyGeneralBullets.Length == 0)
			{
				MakeGeneralBullets();
			}
		
			if (enemyGeneralBullets[enemyGeneralBulletIndex] != null)
			{
				aBullet = enemyGeneralBullets[enemyGeneralBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++enemyGeneralBulletIndex;
			
			if (enemyGeneralBulletIndex >= enemyGeneralBullets.Length)
			{
				enemyGeneralBulletIndex = 0;
			}
			break;
		
		case BulletShooterType.EnemySniper:
			// On-demand build for the single-bullet sniper pool.
			if (enemySniperBullets == null || enemySniperBullets.Length == 0)
			{
				MakeSniperBullets();
			}
		
			if (enemySniperBullets[enemySniperBulletIndex] != null)
			{
				aBullet = enemySniperBullets[enemySniperBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++enemySniperBulletIndex;
			
			if (enemySniperBulletIndex >= enemySniperBullets.Length)
			{
				enemySniperBulletIndex = 0;
			}
			break;
		
		case BulletShooterType.EnemyGatlingGunner:
			// On-demand build for the enemy gatling pool.
			if (enemyGatlingGunnerBullets == null || enemyGatlingGunnerBullets.Length == 0)
			{
				MakeGatlingGunnerBullets();
			}
		
			if (enemyGatlingGunnerBullets[enemyGatlingGunnerBulletIndex] != null)
			{
				aBullet = enemyGatlingGunnerBullets[enemyGatlingGunnerBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++enemyGatlingGunnerBulletIndex;
			
			if (enemyGatlingGunnerBulletIndex >= enemyGatlingGunnerBullets.Length)
			{
				enemyGatlingGunnerBulletIndex = 0;
			}
			break;
		
		// There is no on-demand build here, so this case needs a "Technical" object to have
		// existed when Start ran.
		case BulletShooterType.EnemyTechnical:
			if (enemyTechnicalBullets[enemyTechnicalBulletIndex] != null)
			{
				aBullet = enemyTechnicalBullets[enemyTechnicalBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++enemyTechnicalBulletIndex;
			
			if (enemyTechnicalBulletIndex >= enemyTechnicalBullets.Length)
			{
				enemyTechnicalBulletIndex = 0;
			}
			break;
		
		// The juggernaut pool exists only if Start ran outside a zombie mission, and this case
		// does not build it on demand.
		case BulletShooterType.EnemyJuggernaut:
			if (enemyJuggernautBullets[enemyJuggernautBulletIndex] != null)
			{
				aBullet = enemyJuggernautBullets[enemyJuggernautBulletIndex].transform;
			}
			else
			{
				aBullet = new GameObject("NULL").transform;
			}
			
			++enemyJuggernautBulletIndex;
			
			if (enemyJuggernautBulletIndex >= enemyJuggernautBullets.Length)
			{
				enemyJuggernautBulletIndex = 0;
			}
			break;
		
		// Reached by the Weapons enum members and any other value without a case. The caller
		// always gets a "NULL" placeholder.
		default:
			aBullet = new GameObject("NULL").transform;
			break;
		}
		
		// A Rigidbody is what tells a real pooled bullet apart from the "NULL" placeholder. Only
		// real bullets are woken, given collision and BulletHit again, and made visible.
		if (aBullet.rigidbody != null)
		{
			aBullet.rigidbody.WakeUp();
			aBullet.collider.enabled = true;
			BulletHit bulletHit = aBullet.GetComponent<BulletHit>();
			bulletHit.enabled = true;
			// This turns on the renderer of the object referenced by BulletHit's bulletPrefab
			// field, which SetBulletToStorage never touches. ResetBullet then runs with BulletHit
			// already enabled.
			bulletHit.bulletPrefab.renderer.enabled = true;
			bulletHit.ResetBullet();
		}
		
		return aBullet;
	}
}
