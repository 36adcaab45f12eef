/*
 * Turns a VehicleBase into a mobile enemy spawner that stays idle until a soldier comes near or it
 * is hit. Observation starts only after FindObserveTargets caches the Soldier-tagged objects. From
 * then on, Update checks their distances every observingCooldown seconds; on the first soldier
 * inside observeRadius it activates spawning and halts movement. While active, with the level
 * running and enemyCount positive, it spawns one enemy at each EnemySpawnPoint every spawnCooldown
 * seconds. A destroying hit swaps in the wreck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[AddComponentMenu("Troopers/Vehicle/MovingBarrack")]
public class MovingBarrack : VehicleBase
{
    #region private variables

    #region spawn variables
    /// <summary>
    /// Once set, this stays set unless Deactivate is called; it gates both the proximity checks and
    /// spawning.
    /// </summary>
    private bool isSpawnActive = false;

    public Transform[] spawnPoints;
    private float spawnCooldownCounter = 0.0f;
    #endregion

    #region activate variables

    private GameObject[] observeTargetsSoldier;
    protected bool isTargetsSearched = false;
    protected float observingCooldownCounter = 0.0f;
    #endregion
    #endregion

    #region public parameters

    #region spawn parameters
    public float delayToSpawn = 0.5f;
    public float spawnCooldown = 5.0f;
    /// <summary>
    /// Decremented per spawned enemy but checked only before each wave: with 5 enemies and two
    /// spawn points, waves leave 3, 1, then -1.
    /// </summary>
    public int enemyCount = 5;
    #endregion

    #region activate parameters

    public float observeRadius = 35.0f;
    public float observingCooldown = 0.5f;
    public bool showGizmo = true;
    #endregion
    #endregion

    #region monobehaviour methods

    protected override void Start ()
    {
        base.Start ();

    }
    #endregion

    #region own methods
    public void FindObserveTargets()
    {
        this.observeTargetsSoldier = GameObject.FindGameObjectsWithTag("Soldier");
        this.isTargetsSearched = true;
    }
    protected override void Update ()
    {
        base.Update ();

        // Nothing below runs until FindObserveTargets has been called.
        if(this.isTargetsSearched)
        {
			
            #region activation logic
            if(!isSpawnActive)
            {
                this.observingCooldownCounter -= Time.deltaTime;
                // The counter starts at 0, so the first check happens on the first eligible frame,
                // then every observingCooldown seconds.
                if(this.observingCooldownCounter <= 0.0f)
                {
                    this.observingCooldownCounter = this.observingCooldown;
                    for(var i = 0; i < this.observeTargetsSoldier.Length; i++)
                    {
                        // Destroyed soldiers compare equal to null and are skipped.
                        if(this.observeTargetsSoldier[i] != null)
                        {
                            // Squared distances avoid a square root: with radius 35, a soldier
                            // counts when its squared distance is below 1225.
                            if((this.observeTargetsSoldier[i].transform.position - myTransform.position).sqrMagnitude < (this.observeRadius * this.observeRadius))
                            {
								Activate();
                                //is activate now turn off movement
                                VehicleMove vehicleMove = myTransform.GetComponent<VehicleMove>();
                                if(vehicleMove != null)
                                {
                                    vehicleMove.DeactivateMove();
                                }
                                break;
                            }
                        }
                    }
                }
            }

            if(isSpawnActive && enemyCount > 0 && LevelStatics.isLevelGameOn)
            {
                if(levelMusic != null)
                {
                    // Triggered on every frame while spawning is live, not just once.
                    levelMusic.TriggerAction();
                }

                // The counter starts at 0, so the first wave goes out on the first active frame
                // and later waves every spawnCooldown seconds, 5 by default.
                if(this.spawnCooldownCounter <= 0.0f)
                {
                    this.spawnCooldownCounter = this.spawnCooldown;

                    for(var i = 0; i < this.spawnPoints.Length; i++)
                    {
                        if(this.spawnPoints[i] != null)
                        {
                            EnemySpawnPoint enemySpawnPoint = this.spawnPoints[i].GetComponent<EnemySpawnPoint>();
                            if(enemySpawnPoint != null)
                            {
                                // Every spawn in a wave waits the same delayToSpawn, so all points
                                // fire together.
                                StartCoroutine(WaitToSpawn(this.delayToSpawn, enemySpawnPoint));
                            }
                        }
                    }

                }
                else
                {
                    SpawnCooldownCounter();
                }
            }
            #endregion
        }
    }

    IEnumerator WaitToSpawn(float seconds, EnemySpawnPoint enemySpawnPoint)
    {
        yield return new WaitForSeconds(seconds);
        // SpawnEnemy can return nothing usable here, and enemyCount drops whether or not an enemy
        // came back.
        Transform enemy = enemySpawnPoint.SpawnEnemy(true);
        enemyCount--;
        
        if(enemy != null)
        {
            CharacterEnemyNormal characterEnemyNormal = enemy.GetComponent<CharacterEnemyNormal>();
            if(characterEnemyNormal)
            {
                // Spawned enemies get a 1000-unit observeShortRadius with isLongShortObserve on.
                characterEnemyNormal.observeShortRadius = 1000.0f;
                characterEnemyNormal.isLongShortObserve = true;
            }
            
        }
    }

    private void SpawnCooldownCounter()
    {
        this.spawnCooldownCounter -= Time.deltaTime;
    }

    public void Activate()
    {
        if(!isSpawnActive)
        {
            this.isSpawnActive = true;
        }
    }

    public void Deactivate()
    {
        this.isSpawnActive = false;
    }

    public override bool HitVehicle(float hitForce, Transform enemyTarget, CountAreaDamage.DamageType damageType)
    {
        if (base.HitVehicle(hitForce, enemyTarget, damageType))
        {
            StartCoroutine(WaitToSetBroken(base.destroyedPrefabAppearsTime));
            return true;
        }
        else
        {
            //wake up when get hit
            StartCoroutine(WaitToActivate(1.0f));
            return false;
        }
    }

    IEnumerator WaitToActivate(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        Activate();
        //deactivate movenment

        VehicleMove vehicleMove = myTransform.GetComponent<VehicleMove>();
        if(vehicleMove != null)
        {
            vehicleMove.DeactivateMove();
        }
    }

    IEnumerator WaitToSetBroken(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if(destroyedPrefab != null)
        {
            Instantiate(destroyedPrefab, myTransform.position, myTransform.rotation);
        }

        // The wreck copies this vehicle's position and rotation before the vehicle object is
        // removed.
        Destroy(myTransform.gameObject);
    }

    public void RemoveObserveTarget(GameObject target)
    {
        if(this.observeTargetsSoldier != null && target != null)
        {
            for(var i = 0; i < this.observeTargetsSoldier.Length; i++)
            {
                if(this.observeTargetsSoldier[i] == target)
                {
                    // Only the first matching entry is removed.
                    this.observeTargetsSoldier = Functions.RemoveAt<GameObject>(this.observeTargetsSoldier, i);
                    break;
                }
            }
        }
    }

    public void AddObserveTarget(GameObject target)
    {
        // Has no effect until FindObserveTargets has built the list, and only objects with
        // CharacterSoldier are added.
        if(this.observeTargetsSoldier != null && target != null)
        {
            CharacterSoldier characterSolider = target.transform.GetComponent<CharacterSoldier>();
            if(characterSolider != null)
            {

                // Copies into a temporary array and then into a new array one longer, appending
                // the target at the end; duplicates are not checked.
                var tmpObserveTargetsSoldier = new GameObject[this.observeTargetsSoldier.Length];
                for(var i = 0; i < tmpObserveTargetsSoldier.Length; i++)
                {
                    tmpObserveTargetsSoldier[i] = this.observeTargetsSoldier[i];
                }
                this.observeTargetsSoldier = new GameObject[tmpObserveTargetsSoldier.Length + 1];
                
                for(var i = 0; i < tmpObserveTargetsSoldier.Length; i++)
                {
                    this.observeTargetsSoldier[i] = tmpObserveTargetsSoldier[i];
                }
                this.observeTargetsSoldier[this.observeTargetsSoldier.Length - 1] = target;
			
            }
        }
    }
	
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // Draws the observe radius in the editor so the trigger range can be seen.
        Gizmos.DrawWireSphere(this.transform.position, this.observeRadius);
    }
    #endregion
}
