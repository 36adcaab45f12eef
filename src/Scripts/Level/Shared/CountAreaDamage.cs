/*
 * Applies one explosion's damage to the damageable objects in the scene, scaled by how far each
 * object is from the blast. AreaDamage goes through a fixed series of groups. Each group is found
 * by tag, either once in Start into cached arrays or afresh on every call. For each object it
 * measures the squared distance from the blast to the nearest point of the object's bounds, turns
 * that into an amount with GetDamageSectorValue and passes it to the object's own hit method.
 * Player-side groups are handled only while LevelStatics.isLevelGameOn, and all other groups are
 * skipped for Zombie damage. Mines, grenades and explosive barrels are set off through coroutines
 * after delayTime, and Start must run before AreaDamage because the cached arrays are null until
 * then.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Troopers/Weapons/CountAreaDamage")]
public class CountAreaDamage : MonoBehaviour
{
    /// <summary>
    /// Identifies the source of the damage and is passed unchanged to every hit method. Within this
    /// class, only Zombie and the three types listed in IsHurtMyself change which objects are hit.
    /// Grenade is pinned to 0 and the rest follow in order, so inserting a member shifts the number
    /// of every later one. That matters wherever the value is stored as a number, as Unity does for
    /// serialized enum fields.
    /// </summary>
    public enum DamageType
    {
        Grenade = 0,

        Bazooka,

        EnemyAirStrike,

        SoldierAirStrike,

        Dynamite,

        Mine,

        TankAmmo,

        ExplosiveBarrel,

        SuicideExplosion,

        Bullet,

        AngryChicken,

        VehicleKillZone,

        TechnicalBullet,

        Zombie,

        EnemyGrenade,

        Flame,

        Flamethrower,

        FlamethrowerExplosion,

        None
    }

    /// <summary>
    /// Set to a prefab in the Inspector. Start reads its rotation and replaces it with a clone
    /// placed at the world origin, so after Start the field refers to the scene instance rather
    /// than the prefab.
    /// </summary>
    public Transform soldiersAreaDamageAudio;

    /// <summary>
    /// This and the other tag arrays below are filled once in Start, so objects given these tags
    /// later are not seen. Entries whose objects were destroyed compare equal to null through
    /// Unity's overloaded ==, which is why every loop tests for null.
    /// </summary>
    private GameObject[] civilians;

    private GameObject[] civilianSoldiers;

    private GameObject[] buildings;

    private GameObject[] mines;

    private GameObject[] tanks;

    private GameObject[] technicals;

    private GameObject[] trainContainers;

    private GameObject[] movingBarracks;

    private GameObject[] migs;

    private GameObject[] fences;

    private GameObject[] barrels;

    private GameObject[] snowmans;

    private GameObject[] targetBoards;

    private GameObject[] repairBoxes;

    /// <summary>
    /// Seconds between this blast and the delayed reaction of a mine, a grenade or a barrel; see
    /// WaitToAreaDamage and WaitToBarrel.
    /// </summary>
    private float delayTime = 0.3f;

    private void Start()
    {
        soldiersAreaDamageAudio = Instantiate(soldiersAreaDamageAudio, Vector3.zero, soldiersAreaDamageAudio.rotation) as Transform;
        // FindGameObjectsWithTag returns only active objects, so anything inactive at this moment
        // is never cached.
        civilians = GameObject.FindGameObjectsWithTag("Civilian");
        civilianSoldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");
        buildings = GameObject.FindGameObjectsWithTag("EnemyDestructibleBuilding");
        mines = GameObject.FindGameObjectsWithTag("Mine");
        tanks = GameObject.FindGameObjectsWithTag("Tank");
        technicals = GameObject.FindGameObjectsWithTag("Technical");
        trainContainers = GameObject.FindGameObjectsWithTag("TrainContainer");
        movingBarracks = GameObject.FindGameObjectsWithTag("MovingBarrack");
        migs = GameObject.FindGameObjectsWithTag("Mig");
        fences = GameObject.FindGameObjectsWithTag("DestructibleFence");
        barrels = GameObject.FindGameObjectsWithTag("ExplosiveBarrel");
        snowmans = GameObject.FindGameObjectsWithTag("Snowman");
        targetBoards = GameObject.FindGameObjectsWithTag("TargetBoard");
        repairBoxes = GameObject.FindGameObjectsWithTag("RepairBox");
    }

    /// <summary>
    /// radius is the full-damage distance and reductionDistance the width of the falloff band
    /// beyond it. The two force values are forwarded only to character hits. shooter may be null,
    /// and characters and repair boxes are then credited to the explosion transform. Soldiers,
    /// soldier vehicles, enemies-target objects, enemies, grenades and animals are searched on
    /// every call, so objects spawned after the level began are included for those groups.
    /// </summary>
    public void AreaDamage(Transform explosion, Transform shooter, 
                           float radius, float damage, float reductionDistance,
                           float explosionPhysicalForceForward, float explosionPhysicalForceUp, bool smallDamageForShooter,
                           DamageType damageType)
    {
        if (LevelStatics.isLevelGameOn) //Only gameplay
        {
            //Soldiers
            GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
            for (int i = 0; i < soldiers.Length; i++)
            {
                if (soldiers[i] != null)
                {
                    // Distance is taken to the closest point of the collider's bounding box, not
                    // the object's centre. A blast inside the bounds gives distance 0 and
                    // therefore full damage, and objects with no collider fall back to their
                    // pivot.
                    Vector3 hpos = new Vector3(0, 0, 0);
                    if (soldiers[i].collider != null)
                        hpos = soldiers[i].collider.ClosestPointOnBounds(explosion.position);
                    else
                        hpos = soldiers[i].transform.position;

                    // Squared distance avoids a square root; GetDamageSectorValue compares it
                    // against squared radii.
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    CharacterSoldier characterSoldier = soldiers[i].GetComponent<CharacterSoldier>();
                    if (characterSoldier != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        // IsHurtMyself is true for Grenade, Bazooka and SoldierAirStrike, so those
                        // three types never damage soldiers here; every other type does.
                        if (_damage > 0 && !IsHurtMyself(damageType))
                        {
                            characterSoldier.HitCharacter(_damage,
                            shooter ? shooter : explosion, true,
                            explosion.position, explosionPhysicalForceForward, explosionPhysicalForceUp, false, damageType);
                        }
                    }
                }
            }
            //SoldierVehicles
            GameObject[] soldierVehicles = GameObject.FindGameObjectsWithTag("SoldierVehicle");
            // Soldier vehicles follow the soldier rules, including the IsHurtMyself exclusion, but
            // receive only the explosion transform, with no shooter or force values.
            for (int i = 0; i < soldierVehicles.Length; i++)
            {
                if (soldierVehicles[i] != null)
                {
                    Vector3 hpos = new Vector3(0, 0, 0);
                    if (soldierVehicles[i].collider != null)
                        hpos = soldierVehicles[i].collider.ClosestPointOnBounds(explosion.position);
                    else
                        hpos = soldierVehicles[i].transform.position;

                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    SoldierTechnical soldierTechnical = soldierVehicles[i].GetComponent<SoldierTechnical>();
                    if (soldierTechnical != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0 && !IsHurtMyself(damageType))
                        {

                            soldierTechnical.HitVehicle(_damage, explosion, damageType);
                        }
                    }
                }
            }
            //EnemiesTarget
            if (shooter != null && shooter.GetComponent<CharacterSoldier>() == null)
            {
                GameObject[] _enemiesTarget = GameObject.FindGameObjectsWithTag("EnemiesTarget");
                for (int i = 0; i < _enemiesTarget.Length; i++)
                {
                    if (_enemiesTarget[i] != null)
                    {
                        Vector3 hpos = new Vector3(0, 0, 0);
                        if (_enemiesTarget[i].collider != null)
                            hpos = _enemiesTarget[i].collider.ClosestPointOnBounds(explosion.position);
                        else
                            hpos = _enemiesTarget[i].transform.position;

                        float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                        EnemiesTarget enemiesTarget = _enemiesTarget[i].GetComponent<EnemiesTarget>();
                        if (enemiesTarget != null)
                        {
                            float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                            if (_damage > 0)
                            {
                                enemiesTarget.HitTarget(_damage, explosion, damageType);
                            }
                        }
                    }
                }
            }
        }
        // Zombie damage stops here, having reached only the player-side groups above. For all
        // other types every group below is processed whether or not gameplay is on, except
        // civilian soldiers.
        if (damageType != DamageType.Zombie)
        {
            //Enemies
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i] != null)
                {
                    Vector3 hpos = new Vector3(0, 0, 0);
                    // An enemy with no collider on its root is measured against the
                    // WoundedHitCollider child under root_bone/pelvis_bone. Transform.Find returns
                    // null when that path is absent, so such an enemy needs that child for the
                    // collider access to work.
                    if (enemies[i].collider != null)
                        hpos = enemies[i].collider.ClosestPointOnBounds(explosion.position);
                    else
                        hpos = enemies[i].transform.Find("root_bone/pelvis_bone/WoundedHitCollider").collider.ClosestPointOnBounds(explosion.position);

                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    CharacterEnemy characterEnemy = enemies[i].GetComponent<CharacterEnemy>();
                    if (characterEnemy != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        // When the enemy being hit is the shooter itself and smallDamageForShooter
                        // is set, the falloff result is replaced with
                        // GameSettings.enemyBulletHitForce. This happens even if the shooter
                        // stands outside the radius, so the > 0 test then depends only on that
                        // setting.
                        if (shooter != null && smallDamageForShooter && enemies[i] == shooter.gameObject)
                            _damage = GameSettings.enemyBulletHitForce;
                        if (_damage > 0)
                        {
                            characterEnemy.HitCharacter(_damage,
                            shooter ? shooter : explosion, true,
                            explosion.position, explosionPhysicalForceForward, explosionPhysicalForceUp, false, damageType);
                        }
                    }
                }
            }
            //Civilians
            for (int i = 0; i < civilians.Length; i++)
            {
                if (civilians[i] != null)
                {
                    Vector3 hpos = new Vector3(0, 0, 0);
                    if (civilians[i].collider != null)
                        hpos = civilians[i].collider.ClosestPointOnBounds(explosion.position);
                    else
                        hpos = civilians[i].transform.Find("root_bone/pelvis_bone/WoundedHitCollider").collider.ClosestPointOnBounds(explosion.position);

                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    CharacterCivilian characterCivilian = civilians[i].GetComponent<CharacterCivilian>();
                    if (characterCivilian != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            characterCivilian.HitCharacter(_damage,
                            shooter ? shooter : explosion, true,
                            explosion.position, explosionPhysicalForceForward, explosionPhysicalForceUp, false, damageType);
                        }
                    }
                }
            }
            //Civilian soldiers
            if (LevelStatics.isLevelGameOn)
            {
                for (int i = 0; i < civilianSoldiers.Length; i++)
                {
                    if (civilianSoldiers[i] != null)
                    {
                        Vector3 hpos = new Vector3(0, 0, 0);
                        if (civilianSoldiers[i].collider != null)
                            hpos = civilianSoldiers[i].collider.ClosestPointOnBounds(explosion.position);
                        else
                            hpos = civilianSoldiers[i].transform.Find("root_bone/pelvis_bone/WoundedHitCollider").collider.ClosestPointOnBounds(explosion.position);

                        float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                        CharacterCivilian characterCivilian = civilianSoldiers[i].GetComponent<CharacterCivilian>();
                        if (characterCivilian != null)
                        {
                            float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                            if (_damage > 0)
                            {
                                characterCivilian.HitCharacter(_damage,
                                shooter ? shooter : explosion, true,
                                explosion.position, explosionPhysicalForceForward, explosionPhysicalForceUp, false, damageType);
                            }
                        }
                    }
                }
            }
            //EnemyDestructibleBuilding
            for (int i = 0; i < buildings.Length; i++)
            {
                if (buildings[i] != null)
                {
                    // Buildings, mines, grenades, vehicles, jets and animals read collider with no
                    // check, so each is expected to carry one. Barrels, repair boxes, snowmen and
                    // target boards test for a missing collider and are skipped without one.
                    Vector3 hpos = buildings[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    BuildingState buildingState = buildings[i].GetComponent<BuildingState>();
                    if (buildingState != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            buildingState.HitBuilding(_damage, explosion, damageType);
                        }
                    }
                }
            }
            //Mines
            for (int i = 0; i < mines.Length; i++)
            {
                if (mines[i] != null && mines[i] != explosion)
                {
                    Vector3 hpos = mines[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    // Mines take no amount. Any positive falloff value queues the mine's own
                    // Explosion after delayTime, so mines set each other off in a chain.
                    // isExploded is read when the call is queued, and WaitToAreaDamage later
                    // checks only that the component still exists.
                    AreaDamage areaDamage = mines[i].GetComponent<AreaDamage>();
                    if (areaDamage != null && !areaDamage.isExploded)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            StartCoroutine(WaitToAreaDamage(delayTime, areaDamage));
                        }
                    }
                }
            }
            //Grenades
            GameObject[] grenades = GameObject.FindGameObjectsWithTag("Grenade");
            for (int i = 0; i < grenades.Length; i++)
            {
                if (grenades[i] != null && grenades[i] != explosion)
                {
                    Vector3 hpos = grenades[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    AreaDamage areaDamage = grenades[i].GetComponent<AreaDamage>();
                    // Grenades ignore the falloff and use a fixed reach of 1.2 times radius,
                    // compared in squared form. With radius 5, a grenade whose bounds come within
                    // 6 units (sqrDistance under 36) is set off, whatever damage or
                    // reductionDistance are.
                    if (areaDamage != null && !areaDamage.isExploded && 
                        sqrDistance < radius * 1.2f * (radius * 1.2f))
                    {
                        StartCoroutine(WaitToAreaDamage(delayTime, areaDamage));
                    }
                }
            }
            //Tanks
            for (int i = 0; i < tanks.Length; i++)
            {
                if (tanks[i] != null)
                {
                    Vector3 hpos = tanks[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    Tank tankScript = tanks[i].GetComponent<Tank>();
                    if (tankScript != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            tankScript.HitVehicle(_damage, explosion, damageType);
                        }
                    }
                }
            }
            //Technicals
            for (int i = 0; i < technicals.Length; i++)
            {
                if (technicals[i] != null)
                {
                    Vector3 hpos = technicals[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    Technical technicalScript = technicals[i].GetComponent<Technical>();
                    if (technicalScript != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            technicalScript.HitVehicle(_damage, explosion, damageType);
                        }
                    }
                }
            }
            //TrainContainers
            for (int i = 0; i < trainContainers.Length; i++)
            {
                if (trainContainers[i] != null)
                {
                    Vector3 hpos = trainContainers[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    TrainContainer trainContainerScript = trainContainers[i].GetComponent<TrainContainer>();
                    if (trainContainerScript != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            trainContainerScript.HitVehicle(_damage, explosion, damageType);
                        }
                    }
                }
            }
            //MovingBarracks
            for (int i = 0; i < movingBarracks.Length; i++)
            {
                if (movingBarracks[i] != null)
                {
                    Vector3 hpos = movingBarracks[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    MovingBarrack MovingBarrackScript = movingBarracks[i].GetComponent<MovingBarrack>();
                    if (MovingBarrackScript != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            MovingBarrackScript.HitVehicle(_damage, explosion, damageType);
                        }
                    }
                }
            }
            //Jet
            for (int i = 0; i < migs.Length; i++)
            {
                if (migs[i] != null)
                {
                    Vector3 hpos = migs[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    Mig MigScript = migs[i].GetComponent<Mig>();
                    if (MigScript != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            MigScript.HitVehicle(_damage, explosion, damageType);
                        }
                    }
                }
            }
            //Animals
            GameObject[] animals = GameObject.FindGameObjectsWithTag("Animal");
            for (int i = 0; i < animals.Length; i++)
            {
                if (animals[i] != null)
                {
                    Vector3 hpos = animals[i].collider.ClosestPointOnBounds(explosion.position);

                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    AnimalBase animalBase = animals[i].GetComponent<AnimalBase>();
                    if (animalBase != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            // Animals receive the amount, the explosion transform and the type,
                            // but no force values.
                            animalBase.HitAnimal(_damage, explosion, true, damageType);
                        }
                    }
                }
            }
            //DestructibleFences
            for (int i = 0; i < fences.Length; i++)
            {
                if (fences[i] != null)
                {
                    Vector3 hpos = fences[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    DestructibleFence destructibleFenceScript = fences[i].GetComponent<DestructibleFence>();
                    if (destructibleFenceScript != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            // Fences, snowmen and target boards are given only the amount and the
                            // type, with no source transform.
                            destructibleFenceScript.HitFence(_damage, damageType);
                        }
                    }
                }
            }
            //ExplosiveBarrels
            for (int i = 0; i < barrels.Length; i++)
            {
                if (barrels[i] != null && barrels[i].collider != null)
                {
                    Vector3 hpos = barrels[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    ExplosiveBarrel explosiveBarrelScript = barrels[i].GetComponent<ExplosiveBarrel>();
                    if (explosiveBarrelScript != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            // Barrels keep the amount and type computed now but receive them after
                            // delayTime. A barrel set off by another barrel's blast therefore
                            // reacts one delay later rather than in the same frame.
                            StartCoroutine(WaitToBarrel(delayTime, explosiveBarrelScript, _damage, damageType));
                        }
                    }
                }
            }
            //RepairBoxes
            for (int i = 0; i < repairBoxes.Length; i++)
            {
                if (repairBoxes[i] != null && repairBoxes[i].collider != null)
                {
                    Vector3 hpos = repairBoxes[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    RepairBox repairBoxScript = repairBoxes[i].GetComponent<RepairBox>();
                    if (repairBoxScript != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            // Repair boxes are the only non-character group credited to the
                            // shooter rather than to the explosion.
                            repairBoxScript.HitBox(_damage, shooter ? shooter : explosion, damageType);
                        }
                    }
                }
            }
            //SnowMan
            for (int i = 0; i < snowmans.Length; i++)
            {
                if (snowmans[i] != null && snowmans[i].collider != null)
                {
                    Vector3 hpos = snowmans[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    Snowman snowmanScript = snowmans[i].GetComponent<Snowman>();
                    if (snowmanScript != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            snowmanScript.HitSnowman(_damage, damageType);
                        }
                    }
                }
            }
            //Target board
            for (int i = 0; i < targetBoards.Length; i++)
            {
                if (targetBoards[i] != null && targetBoards[i].collider != null)
                {
                    Vector3 hpos = targetBoards[i].collider.ClosestPointOnBounds(explosion.position);
                    float sqrDistance = (hpos - explosion.position).sqrMagnitude;

                    TargetBoard targetBoardScript = targetBoards[i].GetComponent<TargetBoard>();
                    if (targetBoardScript != null)
                    {
                        float _damage = GetDamageSectorValue(sqrDistance, radius, damage, reductionDistance);
                        if (_damage > 0)
                        {
                            targetBoardScript.HitBoard(_damage, damageType);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The coroutine runs on this component, so it stops if this object is disabled or destroyed
    /// before the delay ends. The null test uses Unity's overloaded ==, so a mine or grenade
    /// destroyed during the wait is skipped.
    /// </summary>
    IEnumerator WaitToAreaDamage(float seconds, AreaDamage areaDamage)
    {
        yield return new WaitForSeconds(seconds);

        if (areaDamage != null)
        {
            areaDamage.Explosion();
        }
    }

    /// <summary>
    /// Same pattern as WaitToAreaDamage, carrying the damage computed at blast time into the
    /// delayed HitBarrel call.
    /// </summary>
    IEnumerator WaitToBarrel(float seconds, ExplosiveBarrel explosiveBarrel, float damage, DamageType damageType)
    {
        yield return new WaitForSeconds(seconds);

        if (explosiveBarrel != null)
        {
            explosiveBarrel.HitBarrel(damage, damageType);
        }
    }

    /// <summary>
    /// distance is the squared distance, while radius and reductionDistance are plain distances
    /// squared here. Inside radius the full damage is returned and beyond radius plus
    /// reductionDistance zero. In between, a cubic ease-in-out curve falls from damage to 0,
    /// passing half damage at the middle of the band. With reductionDistance 0 the middle branch
    /// cannot be reached, so the division never sees zero.
    /// </summary>
    float GetDamageSectorValue(float distance, float radius, float damage, float reductionDistance)
    {
        if (distance <= radius * radius)
        {
            return damage;
        }
        else if (distance <= (radius + reductionDistance) * (radius + reductionDistance))
        {
            // Fraction of the falloff band covered, 0 at its inner edge and 1 at its outer.
            // Dividing by 0.5 stretches it to 0..2 so the two cubic halves meet at 1.
            float startValue = (Mathf.Sqrt(distance) - radius) / reductionDistance;
            startValue = startValue / 0.5f;
            // b is the total drop and c the end value; with c fixed at 0 the drop is the whole
            // damage.
            float b = damage;
            float c = 0;
            b = b - c;
            // Take radius 5, reductionDistance 4 and damage 100. A point 6 units away gives sqr
            // 36, fraction 0.25 and stretched value 0.5, so the result is 100 - 50 * 0.125 =
            // 93.75.
            if (startValue < 1) return damage - b / 2f * startValue * startValue * startValue + c;
            // Second half of the curve. At 8 units the stretched value 1.5 becomes -0.5, its cube
            // -0.125 plus 2 is 1.875, and the result is 100 - 50 * 1.875 = 6.25. At exactly 1 the
            // result is 50, and at the outer edge it is exactly 0, which the callers' > 0 test
            // drops.
            startValue -= 2;
            return damage - (b / 2f * (startValue * startValue * startValue + 2) + c);
        }
        else
        {
            // Outside the falloff band; every caller treats zero as no hit.
            return 0;
        }
    }

    /// <summary>
    /// True only for Grenade, Bazooka and SoldierAirStrike. AreaDamage negates it to decide whether
    /// soldiers and soldier vehicles take damage, so these three types leave them untouched.
    /// </summary>
    public bool IsHurtMyself(DamageType Type)
    {
        bool isHurt = Type == DamageType.Grenade || Type == DamageType.Bazooka || Type == DamageType.SoldierAirStrike;

        return isHurt;
    }
}
