/*
 * Runs a technical's machine-gun turret. While shooting, it turns toward the target and checks
 * line of sight from the barrel every frame. It fires single pooled bullets in bursts of
 * maxShootRound, with shootingCooldown between shots and shootRoundCooldown between bursts. A
 * blocked, missing or out-of-range target clears the target and resets the counters, and when not
 * shooting the turret calls Observe on the observing cooldown. Each shot turns the barrel sideways
 * by an offset drawn from a ShuffleBag, then turns it back.
 */
using UnityEngine;
using System.Collections;
[AddComponentMenu("Troopers/Vehicle/TechnicalTurret")]
public class TechnicalTurret : TurretBase
{
    /// <summary>
    /// Shots left in the current burst; Shoot lowers it, and Update refills it when it reaches
    /// zero.
    /// </summary>
    private int shootCount;
    /// <summary>
    /// Seconds left in the pause between bursts; while positive, Update only counts it down.
    /// </summary>
    private float shootRoundCooldownCounter;
    protected ShuffleBag shootingShuffleBag;
    public float ammoSpeed = 70;
    public int maxShootRound = 5;
    public float shootRoundCooldown = 1.5f;
    /// <summary>
    /// Largest sideways spread, in degrees, that a shot may be turned from the target.
    /// </summary>
    public float shootingShuffleAngle = 7;
    public BulletHit.BulletShellType bulletShellType;
    public bool canUseBulletShells = true;
    public float muzzleFlameTime = 0.2f;
    private GameObject bulletShellParticle;
    private Transform muzzleFlame;
    private BulletStorage bulletStorage;
    private Technical technical;

    /// <summary>
    /// Volume at zero distance when fake 3D audio is on; it fades to zero at
    /// fake3DAudioDistanceMaxShoot.
    /// </summary>
    public float fake3DAudioVolumeMaxShoot = 1;
    public float fake3DAudioDistanceMaxShoot = 75;


    protected override void Start()
    {
        shootCount = maxShootRound;
        shootingShuffleBag = new ShuffleBag();
        if (shootingShuffleAngle != 0)
        {
            // Ten entries, symmetric around zero; larger offsets get smaller second arguments.
            // With the default 7, the offsets are 0, ±1.75, ±2.33, ±3.5 and ±7 degrees.
            shootingShuffleBag.Add(0, 20);
            shootingShuffleBag.Add(shootingShuffleAngle / 4, 12);
            shootingShuffleBag.Add(shootingShuffleAngle / 3, 9);
            shootingShuffleBag.Add(shootingShuffleAngle / 2, 6);
            shootingShuffleBag.Add(shootingShuffleAngle, 3);
            shootingShuffleBag.Add(0, 20);
            shootingShuffleBag.Add(-shootingShuffleAngle / 4, 12);
            shootingShuffleBag.Add(-shootingShuffleAngle / 3, 9);
            shootingShuffleBag.Add(-shootingShuffleAngle / 2, 6);
            shootingShuffleBag.Add(-shootingShuffleAngle, 3);
        }
        base.Start();

        if (barrel != null)
        {
            // The muzzle flame is the barrel child named particle_shoot.
            muzzleFlame = barrel.Find("particle_shoot");
        }
        // Shell casings are skipped when disabled on this turret or when GameSettings reports a
        // low-end iPhone.
        if (canUseBulletShells && !GameSettings.IsLowiPhoneGeneration())
        {
            bulletShellParticle = GameSettings.GetBulletShell(bulletShellType);
            if (bulletShellParticle != null && bulletShellParticle.transform.particleSystem != null)
            {
                // The copy is parented to the turret at a fixed local spot (2.6 up, 0.2 right, 1.9
                // forward). The look point differs only in its right offset, so casings eject
                // toward the turret's right.
                bulletShellParticle = Instantiate(bulletShellParticle, Vector3.zero, bulletShellParticle.transform.rotation) as GameObject;
                bulletShellParticle.transform.parent = myTransform;
                bulletShellParticle.transform.position = myTransform.position + (myTransform.up * 2.6f) + (myTransform.right * .2f) + (myTransform.forward * 1.9f);
                bulletShellParticle.transform.LookAt(myTransform.position + (myTransform.up * 2.6f) + (myTransform.right * 2f) + (myTransform.forward * 1.9f));
            }
        }
        // The bullet pool is found through the object tagged Features; Shoot uses it without a
        // null check, so it must exist.
        GameObject featuresGameObject = GameObject.FindGameObjectWithTag("Features");
        if (featuresGameObject != null)
        {
            bulletStorage = featuresGameObject.GetComponent<BulletStorage>();
        }
        if (myTransform.parent != null)
        {
            // The parent Technical, if any, has its health bar shown on each shot.
            technical = myTransform.parent.GetComponent<Technical>();
        }
    }

    protected override void Update()
    {
        base.Update();
        if (LevelStatics.isLevelGameOn && !PauseGame.IsPaused())
        {
            if (isShooting)
            {
                if(levelMusic!=null)
                    levelMusic.TriggerAction();
                RotateTurret();

                // Obstacle-only mask, without Soldiers, so any hit on the way to the target counts
                // as a blocked view.
                int shootable = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("Props and Buildings")) | (1 << LayerMask.NameToLayer("Vegetation")) | (1 << LayerMask.NameToLayer("Destructible Buildings")) | (1 << LayerMask.NameToLayer("BlockBullet"));
                RaycastHit hit;
                float distanceToTarget = 0;
                if (target != null)
                {
                    distanceToTarget = Vector3.Distance(barrel.position, target.position + new Vector3(0, target.collider.bounds.size.y * 0.8f, 0));
                }
                if ((target != null && distanceToTarget < maxShootingDistance) && target.collider != null)
                {

                    // The ray length equals the distance to the target, so obstacles behind the
                    // target are ignored.
                    if (!Physics.Raycast(barrel.position, (target.position + new Vector3(0, target.collider.bounds.size.y * 0.8f, 0) - barrel.position).normalized, out hit, distanceToTarget, shootable))
                    {
                        if (usePauseMove && !isMovePaused)
                        {
                            StartCoroutine(WaitToPauseMove(delayToStopMove));
                        }

                        // The burst pause is checked before the per-shot cooldown, so no shot
                        // fires while a round cooldown runs.
                        if (shootRoundCooldownCounter <= 0)
                        {
                            if (shootingCooldownCounter <= 0)
                            {
                                // The cooldown is restarted before Shoot, so even a shot that
                                // Shoot cancels waits a full cooldown before the next try.
                                shootingCooldownCounter = shootingCooldown;
                                Shoot();
                                // With maxShootRound 5, five fired shots empty the count. Then a
                                // 1.5-second round cooldown starts and the count is refilled;
                                // cancelled shots do not count.
                                if (shootCount <= 0)
                                {
                                    shootRoundCooldownCounter = shootRoundCooldown;
                                    shootCount = maxShootRound;
                                }
                            }
                            else
                            {
                                ShootingCooldownCounter();
                            }
                        }
                        else
                        {
                            ShootRoundCooldownCounter();
                        }
                    }
                    else
                    {
                        // With the view blocked, the target is dropped. The shooting cooldown is
                        // set to full, so the first shot of the next engagement also waits.
                        observingCooldownCounter = 0;
                        shouldShoot = false;

                        shootRoundCooldownCounter = 0;
                        shootingCooldownCounter = shootingCooldown;
                        target = null;

                        if (isMovePaused)
                        {
                            StartCoroutine(WaitToUnpauseMove(delayToStartMove));
                        }
                    }
                }
                else
                {
                    observingCooldownCounter = 0;
                    shouldShoot = false;

                    shootRoundCooldownCounter = 0;
                    shootingCooldownCounter = shootingCooldown;
                    target = null;

                    if (isMovePaused)
                    {
                        StartCoroutine(WaitToUnpauseMove(delayToStartMove));
                    }
                }
            }
            else
            {
                // Without a target, Observe runs each time the observing cooldown expires.
                ObservingCooldownCounter();
                if (observingCooldownCounter <= 0)
                {
                    observingCooldownCounter = observingCooldown;
                    Observe();
                }
            }
        }
    }
    private void Shoot()
    {
        // A turret off screen, or at a screen position CheckCanEnemyShoot rejects, cancels the
        // shot before any bullet is taken from the pool.
        if (checkCanShootRenderer != null && LevelStatics.myMainCamera != null)
        {
            Vector3 viewportPoint = LevelStatics.myMainCamera.WorldToViewportPoint(checkCanShootRenderer.transform.position);
            if ((!checkCanShootRenderer.isVisible) || (checkCanShootRenderer.isVisible && !Functions.CheckCanEnemyShoot(viewportPoint, GameSettings.EnemyCancelShootingType.Vehicle)))
            {
                isShooting = false;
                return;
            }
        }


        if (target != null && barrel != null)
        {
            CharacterBase targetCharacterBase = target.GetComponent<CharacterBase>();
            SoldierTechnical targetSoldierTechnical = target.GetComponent<SoldierTechnical>();
            // Only a live target is fired at; a dead one ends shooting.
            if ((targetCharacterBase != null && !targetCharacterBase.isDead) || (targetSoldierTechnical != null && !targetSoldierTechnical.isDead))
            {
                Vector3 barrelLookPosition = target.position;
                if (target.collider != null)
                {
                    // Aims at half the collider's height, while the line-of-sight check in Update
                    // uses 80%.
                    barrelLookPosition.y += target.collider.bounds.size.y / 2;
                }
                barrel.LookAt(barrelLookPosition);
                float someFloat = shootingShuffleBag.Next();
                // The spread offset is applied only while the bullet's start pose is copied; it is
                // undone after the bullet is set up.
                barrel.Rotate(0, someFloat, 0);
                Transform bulletTransform = bulletStorage.GetBullet(BulletStorage.BulletShooterType.EnemyTechnical);
                bulletTransform.position = barrel.transform.position;
                bulletTransform.rotation = barrel.transform.rotation;
                // The bullet ignores collisions with the technical it is fired from, but only when
                // both colliders exist and are enabled.
                if (bulletTransform.collider != null && bulletTransform.collider.enabled && myTransform.parent != null && myTransform.parent.collider != null && myTransform.parent.collider.enabled)
                {
                    Physics.IgnoreCollision(bulletTransform.collider, myTransform.parent.collider);
                }
                bulletTransform.GetComponent<BulletHit>().shooter = myTransform;
                BulletHit bulletHit = bulletTransform.GetComponent<BulletHit>();
                if (bulletHit != null)
                {
                    bulletHit.isMoving = true;
                    bulletHit.shooter = myTransform;
                    bulletHit.speed = ammoSpeed;
                    // The bullet goes back to the pool after ammoLifeTime seconds.
                    bulletHit.SetBulletToStorageWait(ammoLifeTime);
                    bulletHit.ActivateBulletTrail();
                }
                barrel.Rotate(0, -someFloat, 0);

                shootCount--;
                if (shootAudioClips != null && shootAudioClips.Length > 0)
                {
                    int randomIndex = Functions.GetRandomIndexFromArray(shootAudioClips.Length);
                    barrel.audio.clip = shootAudioClips[randomIndex];
                }

                if (useFake3DAudio)
                {
                    if (audioListener != null)
                    {
                        float distFBTemp = (audioListener.position - barrel.position).sqrMagnitude;
                        // Volume falls with squared distance: with max distance 75, a listener
                        // 37.5 away gives 1 - 1406.25 / 5625 = 0.75 of fake3DAudioVolumeMaxShoot.
                        barrel.audio.volume = fake3DAudioVolumeMaxShoot * (1 - distFBTemp / (fake3DAudioDistanceMaxShoot * fake3DAudioDistanceMaxShoot));
                        barrel.audio.volume *= GameSettings.audioEffectVolume;

                    }
                }
                else
                {
                    barrel.audio.volume = barrelAudioOriginalVolume * GameSettings.audioEffectVolume;
                }
                barrel.audio.Play();
                // Casings play only if the particle copy was created in Start.
                if (canUseBulletShells && bulletShellParticle != null)
                {
                    bulletShellParticle.transform.particleSystem.Play();
                }
                if (muzzleFlame != null)
                {
                    // The muzzle flame emits until WaitToSetMuzzleEmit turns it off after
                    // muzzleFlameTime seconds.
                    muzzleFlame.particleEmitter.emit = true;
                    StartCoroutine(WaitToSetMuzzleEmit(muzzleFlameTime));
                }
                if (technical != null)
                {
                    technical.ShowHealthBar();
                }
            }
            else
            {
                isShooting = false;
            }

        }
        else
        {
            isShooting = false;
        }

    }
    private void ShootRoundCooldownCounter()
    {
        // Counts the pause between bursts down by frame time; Update calls it only while the view
        // of the target is clear.
        shootRoundCooldownCounter -= Time.deltaTime;
    }
    private System.Collections.IEnumerator WaitToDestroy(float seconds, Transform someTransform)
    {
        yield return new WaitForSeconds(seconds);
        if (someTransform != null)
        {
            someTransform.GetComponent<ParticleEmitter>().emit = false;
        }
    }
    /// <summary>
    /// Turns off muzzle flame emission after the given delay.
    /// </summary>
    private System.Collections.IEnumerator WaitToSetMuzzleEmit(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (muzzleFlame != null)
        {
            muzzleFlame.particleEmitter.emit = false;
        }
    }
}
