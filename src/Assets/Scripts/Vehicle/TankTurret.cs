/*
 * Runs a tank turret each frame. It drops a target that is dead, out of view or blocked, turns
 * toward a live target, and uses a barrel raycast to check that a soldier stands in the line of
 * fire. It then fires one physics shell after a fixed delay. Update, the WaitToShoot coroutine and
 * Shoot communicate through TurretBase state (target, isShooting, isRotating and the cooldown
 * counters). isShootDelayOn holds all shooting and observing logic while a shot is pending. In the
 * boot_camp level the turret fires once at most, and it also stops when its target is not in
 * cover.
 */
using UnityEngine;
[AddComponentMenu("Troopers/Vehicle/TankTurret")]
public class TankTurret : TurretBase
{
    /// <summary>
    /// Set when a shot is committed and cleared by WaitToShoot after Shoot has run, whether or not
    /// the shot was cancelled; while true, Update skips the whole shooting and observing block.
    /// </summary>
    private bool isShootDelayOn;
    /// <summary>
    /// Force applied along the shell's own forward axis at spawn, so a larger value launches it
    /// faster.
    /// </summary>
    public float tankAmmoRelativeForce = 3000;
    /// <summary>
    /// Seconds between committing to a shot and firing it; the shell aims at the position recorded
    /// at commit time, so a target that moves during this delay is not tracked.
    /// </summary>
    public float shootDelay = 1.2f;
    /// <summary>
    /// Target position captured when the shot is committed; Shoot points the barrel here instead of
    /// at the target's current position.
    /// </summary>
    private Vector3 tankShootingTargetPosition;
    /// <summary>
    /// Tank on the parent object, if any, whose health bar is shown each time a shell is fired.
    /// </summary>
    private Tank tank;
    private bool isTutorial;
    /// <summary>
    /// Once set, nothing in this class clears it, so turning and firing stay off for the rest of
    /// this turret's life.
    /// </summary>
    private bool shootingAndRotateStopped;

    protected override void Start()
    {
        base.Start();
        // The boot_camp level turns on tutorial rules: a single shot at most, and no shot at a
        // character that is not in cover.
        if (Application.loadedLevelName == "boot_camp")
        {
            isTutorial = true;
        }
        // The Tank is looked up only on the direct parent; without one, tank stays null and firing
        // shows no health bar.
        if (myTransform.parent != null)
        {
            tank = myTransform.parent.GetComponent<Tank>();
        }
    }
    protected override void Update()
    {
        base.Update();
        if (LevelStatics.isLevelGameOn && !PauseGame.IsPaused())
        {
            // Line-of-sight mask with terrain and obstacle layers only, no Soldiers, so any
            // raycast hit means something blocks the view of the target.
            int shootable = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Props and Buildings")) | (1 << LayerMask.NameToLayer("Vegetation")) | (1 << LayerMask.NameToLayer("Destructible Buildings")) | (1 << LayerMask.NameToLayer("BlockBullet"));
            RaycastHit hit;
            float distanceToTarget = 0;
            float distanceForLinecast = 0;
            float lookOutsideRange = 14;
            if (target != null)
            {
                // The aim point is lifted to 80% of the target collider's height, e.g. a
                // 2-unit-tall collider gives a point 1.6 above its pivot.
                distanceToTarget = Vector3.Distance(myTransform.position, target.position + new Vector3(0, target.collider.bounds.size.y * 0.8f, 0));
                distanceForLinecast = distanceToTarget;
                // With observeDistance 40, maxShootingDistance 50 and a target 60 away, 60 exceeds
                // 40 + 14, so the cast length becomes 50 + 14 = 64.
                distanceForLinecast = distanceForLinecast > observeDistance + lookOutsideRange ? maxShootingDistance + lookOutsideRange : distanceForLinecast;
            }
            if (target != null)
            {
                CharacterBase targetBase = target.GetComponent<CharacterBase>();
                SoldierTechnical targetSoldierTechnical = target.GetComponent<SoldierTechnical>();
                // A dead, too distant or hidden target resumes a paused move, but it is only
                // dropped below when it is also at or past maxShootingDistance; a hidden target
                // within that range is kept.
                if ((targetBase != null && targetBase.isDead) || (targetSoldierTechnical != null && targetSoldierTechnical.isDead) || distanceForLinecast >= observeDistance || Physics.Raycast(myTransform.position, (target.position + new Vector3(0, target.collider.bounds.size.y * 0.8f, 0) - myTransform.position).normalized, out hit, distanceForLinecast, shootable))
                {
                    if (isMovePaused)
                    {
                        StartCoroutine(WaitToUnpauseMove(delayToStartMove));
                    }
                    if (distanceToTarget >= maxShootingDistance)
                    {
                        target = null;
                        isShooting = false;
                        isRotating = false;
                        observingCooldownCounter = 0;
                    }
                }

            }

            // While a shot is pending, neither shooting nor observing runs, so the turret cannot
            // queue a second shot.
            if (!isShootDelayOn)
            {
                if (isShooting)
                {
                    if (levelMusic != null)
                        levelMusic.TriggerAction();
                    // Movement pauses only while the line of sight from the turret to the target
                    // is clear.
                    if (usePauseMove && !isMovePaused && target != null)
                    {
                        if (!Physics.Raycast(myTransform.position, (target.position + new Vector3(0, target.collider.bounds.size.y * 0.8f, 0) - myTransform.position).normalized, out hit, distanceForLinecast, shootable))
                        {
                            StartCoroutine(WaitToPauseMove(delayToStopMove));
                        }
                    }
                    if (!shootingAndRotateStopped)
                    {
                        RotateTurret();
                    }
                    if (shootingCooldownCounter <= 0)
                    {

                        // The target was dropped above; clearing isShooting with the observing
                        // counter at zero makes the observe branch call Observe on the next frame.
                        if (target == null)
                        {
                            isShooting = false;
                            observingCooldownCounter = 0;
                        }
                        else if (!isRotating && canShoot && !shootingAndRotateStopped)
                        {
                            bool foundValidTarget = true;
                            // In tutorial mode a character out of cover stops the turret for good,
                            // and this frame's shot is skipped.
                            if (isTutorial)
                            {
                                CharacterBase targetCharacterBase = target.GetComponent<CharacterBase>();
                                if (targetCharacterBase != null && !targetCharacterBase.isCover)
                                {
                                    StopShootingAndRotate();
                                    foundValidTarget = false;
                                }
                            }
                            if (foundValidTarget)
                            {
                                // Second mask adds Soldiers so the barrel ray can stop on a
                                // soldier; a shot is committed only when the first thing hit is
                                // tagged Soldier or SoldierVehicle, which need not be the target
                                // itself.
                                shootable = (1 << LayerMask.NameToLayer("Soldiers")) | (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Props and Buildings")) | (1 << LayerMask.NameToLayer("Vegetation")) | (1 << LayerMask.NameToLayer("Destructible Buildings")) | (1 << LayerMask.NameToLayer("BlockBullet"));
                                if (target != null)
                                {
                                    distanceToTarget = Vector3.Distance(barrel.position, target.position + new Vector3(0, target.collider.bounds.size.y * 0.8f, 0));
                                }
                                if (target.collider != null)
                                {
                                    // Cast from the barrel to the target's aim point, up to 1000
                                    // units.
                                    if (Physics.Raycast(barrel.position, (target.position + new Vector3(0, target.collider.bounds.size.y * 0.8f, 0) - barrel.position).normalized, out hit, 1000, shootable))
                                    {
                                        if (hit.transform.tag == "Soldier" || hit.transform.tag == "SoldierVehicle")
                                        {
                                            CharacterBase targetCharacterBase = target.GetComponent<CharacterBase>();
                                            SoldierTechnical targetSoldierTechnical = target.GetComponent<SoldierTechnical>();
                                            // The target must still be alive through either of its
                                            // two possible components before a shot is queued.
                                            if ((targetCharacterBase != null && !targetCharacterBase.isDead) || (targetSoldierTechnical != null && !targetSoldierTechnical.isDead))
                                            {
                                                isShootDelayOn = true;
                                                tankShootingTargetPosition = target.position;
                                                StartCoroutine(WaitToShoot(shootDelay));
                                                if (isTutorial)
                                                {
                                                    // In the tutorial the turret stops right after
                                                    // committing, so this single queued shot is the only
                                                    // one it fires.
                                                    StopShootingAndRotate();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Counts the shooting cooldown down until the next shot is allowed.
                        ShootingCooldownCounter();
                    }
                }
                else
                {
                    // With no active target, Observe runs each time the observing cooldown
                    // expires, and the counter is then refilled.
                    ObservingCooldownCounter();
                    if (observingCooldownCounter <= 0)
                    {
                        observingCooldownCounter = observingCooldown;
                        Observe();
                    }
                }
            }
        }
    }
    private void Shoot()
    {
        // Outside the tutorial, a turret renderer that is off screen, or a screen position
        // CheckCanEnemyShoot rejects, cancels the shot; the shooting cooldown is left untouched,
        // so a fresh search can start next frame.
        if (!isTutorial)
        {
            if (checkCanShootRenderer != null && LevelStatics.myMainCamera != null)
            {
                Vector3 viewportPoint = LevelStatics.myMainCamera.WorldToViewportPoint(checkCanShootRenderer.transform.position);
                if ((!checkCanShootRenderer.isVisible) || (checkCanShootRenderer.isVisible && !Functions.CheckCanEnemyShoot(viewportPoint, GameSettings.EnemyCancelShootingType.Vehicle)))
                {
                    isShooting = false;
                    observingCooldownCounter = 0;
                    return;
                }
            }
        }

        if (barrel != null)
        {
            // Aims the barrel at the position captured when the shot was committed.
            barrel.LookAt(tankShootingTargetPosition);
            Transform ammoTransform = (Transform)Instantiate(ammoPrefab, barrel.position, barrel.rotation);
            Rigidbody ammoRigidbody = ammoTransform.GetComponent<Rigidbody>();
            if (ammoRigidbody != null)
            {
                ammoRigidbody.AddRelativeForce(Vector3.forward * tankAmmoRelativeForce);
            }
            // The ammo prefab must carry AreaDamage, because its result is used without a null
            // check.
            ammoTransform.GetComponent<AreaDamage>().SetShooter(myTransform);
            if (shootAudioClips != null && shootAudioClips.Length > 0)
            {
                // Picks one of the clips at random for each shot.
                int randomIndex = Functions.GetRandomIndexFromArray(shootAudioClips.Length);
                barrel.audio.clip = shootAudioClips[randomIndex];
            }
            // Volume is scaled by the game's effect-volume setting.
            barrel.audio.volume = barrelAudioOriginalVolume * GameSettings.audioEffectVolume;
            barrel.audio.Play();
            if (tank != null)
            {
                tank.ShowHealthBar();
            }
            // The shell is removed after ammoLifeTime seconds even if it has not exploded.
            Destroy(ammoTransform.gameObject, ammoLifeTime);
        }
        // A fired shot restarts the shooting cooldown and returns the turret to observing.
        shootingCooldownCounter = shootingCooldown;
        isShooting = false;
        observingCooldownCounter = 0;
    }
    /// <summary>
    /// Delays Shoot by the given seconds, then releases isShootDelayOn so Update can resume.
    /// </summary>
    private System.Collections.IEnumerator WaitToShoot(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Shoot();
        isShootDelayOn = false;
    }
    /// <summary>
    /// Public entry point for halting the turret; it is also called by the tutorial rules in
    /// Update.
    /// </summary>
    public void StopShootingAndRotate()
    {
        shootingAndRotateStopped = true;
    }
}
