/*
 * Runs an enemy spotter that calls down artillery instead of shooting. Start prebuilds three hit
 * markers and three ammo objects, parked far away with effects and damage off. Once ObserveTargets
 * finds a target, Update faces it and, on a timer, calls ArtilleryFire. ArtilleryFire places each
 * marker around the target, aims a shell at it and chains coroutines for launch, marker fade and
 * sound. SetArtilleryAmmosToStorage returns a shell to its parked state, and OnDestroy removes the
 * pooled objects.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Enemy/CharacterEnemySpotter")]

public class CharacterEnemySpotter : CharacterEnemy {
  /// <summary>
  /// Seconds between volleys; the actual wait is this plus a random whole number from -2 to 1.
  /// </summary>
  public float artilleryFireTime = 8.0f;
  private float artilleryFireTimeCounter;

  public Transform hitPositionIndicator;
  public float hitPositionIndicatorPositionY = 0.7f;
  public float hitPositionIndicatorLifeTime = 2.5f;
  public float randomDistanceFromCenter = 10.0f;
  private Transform[] hitPositionIndicators;

  public GameObject ammoPrefab;
  private GameObject[] artilleryAmmos;
  /// <summary>
  /// A distant parking spot for idle ammo between volleys.
  /// </summary>
  private Vector3 storagePosition = new Vector3(999.0f, 999.0f, 999.0f);
  /// <summary>
  /// The unscaled ammo volume, kept so the audio can be rescaled by the current effect volume each
  /// time it plays.
  /// </summary>
  private float ammoAudioOriginalVolume;
  public float audioDelay = 2.0f;

  public AudioClip[] artilleryLaunchAudioClips;

  private RaycastHit rayHit;

  protected override void Start() {

    // A random 0 to 1 second, so the first volley comes soon after spotting and spotters do not
    // fire in step.
    artilleryFireTimeCounter = Random.value;

    // The template's emitter is switched off before cloning, so the three clones start hidden.
    hitPositionIndicators = new Transform[3];

    ((ParticleEmitter)hitPositionIndicator.GetComponent(typeof(ParticleEmitter))).emit = false;

    for(int i = 0; i < hitPositionIndicators.Length; ++i){
      hitPositionIndicators[i] = (Transform)Instantiate(hitPositionIndicator, Vector3.zero, hitPositionIndicator.rotation);
    }

    artilleryAmmos = new GameObject[hitPositionIndicators.Length];
    for(int i = 0; i < hitPositionIndicators.Length; ++i){
      // Every ammo is a clone of ammoPrefab, so the recorded original volume is the same whichever
      // clone sets it last.
      artilleryAmmos[i] = Instantiate(ammoPrefab, storagePosition, ammoPrefab.transform.rotation) as GameObject;
      if(artilleryAmmos[i].audio != null){
        ammoAudioOriginalVolume = artilleryAmmos[i].audio.volume;
        artilleryAmmos[i].audio.volume *= GameSettings.audioEffectVolume;
      }
      artilleryAmmos[i].GetComponent<AreaDamage>().enabled = false;
      artilleryAmmos[i].transform.GetChild(0).particleEmitter.emit = false;
    }

    // base.Start runs only after the pools exist.
    base.Start();
  }

  protected override void Update() {
    if(!isDead && ! isWounded && LevelStatics.isLevelGameOn == true && isObserving == true){
      if(seesEnemy == true){
        if(shootingTarget != null){
          if(updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0){
            Vector3 lookAtPos = shootingTarget.position;
            lookAtPos.y = myTransform.position.y;
            myTransform.LookAt(lookAtPos);
          }

          if(artilleryFireTimeCounter <= 0.0f){
            // The integer Random.Range excludes its maximum, so with the default of 8 the next
            // volley comes after 6 to 9 seconds.
            artilleryFireTimeCounter = artilleryFireTime + Random.Range(-2, 2);

            // A target without a CharacterSoldier, or one already dead, ends the engagement so
            // that observation resumes.
            CharacterSoldier enemy = shootingTarget.GetComponent<CharacterSoldier>();

            if(enemy != null && !enemy.isDead){
              if(levelMusic != null){
                levelMusic.TriggerAction();
              }

              ArtilleryFire(); 
              ShowHealthBar();
            } else {
              isShooting = false;
              shootingTarget = null;
              seesEnemy = false;
            }
          } else {
            artilleryFireTimeCounter -= Time.deltaTime;
          }
        } else {
          isShooting = false;
          shootingTarget = null;
          seesEnemy = false;
        }
      } else {

        ObservingCooldownCounter();

        if(observingCooldownCounter <= 0.0f){
          observingCooldownCounter = observingCooldown;

          ObserveTargets();
        }
      }
    }

    base.Update();
  }

  private void ObserveTargets() {
    // A found target starts shooting at once, with no range check. This is called only from Update
    // while seesEnemy is false.
    if(!isShooting){

      Transform target = null;
      target = Observe();

      if(target != null){
        if(levelMusic != null){
          levelMusic.TriggerAction();
        }

        SetShootingTarget(target);

        isShooting = true;

        seesEnemy = true;

        YellHelp();
      } else {
        seesEnemy = false;
      } 
    }
  }

  /// <summary>
  /// Each marker is placed at a random distance, up to randomDistanceFromCenter, from the target.
  /// Its angle starts at a random 0 to 0.7 and steps by TAU/5 plus up to 0.35, so the three markers
  /// spread around the target.
  /// </summary>
  private void ArtilleryFire() {
    Vector3 centerPos = shootingTarget.position;

    float randomDistance;

    float randomStart = Random.Range(0.0f, 0.7f);

    for(int i = 0; i < hitPositionIndicators.Length; ++i){
      randomDistance = Random.value * randomDistanceFromCenter;

      randomStart += TAU/(hitPositionIndicators.Length + 2) + Random.Range(0.0f, 0.35f);
      hitPositionIndicators[i].position = centerPos + new Vector3(Mathf.Sin(randomStart) * randomDistance, hitPositionIndicatorPositionY, Mathf.Cos(randomStart) * randomDistance);

      int hitTargetLayerMask = 1 << LayerMask.NameToLayer("Ground");

      // Casts down from 60 above over 200 units to snap the marker onto Ground, keeping the 0.7
      // lift. With no hit, the marker stays at target height plus the lift.
      Vector3 rayVec = hitPositionIndicators[i].position + new Vector3(0.0f, 60.0f, 0.0f);

      if(Physics.Raycast(rayVec, Vector3.down, out rayHit, 200.0f, hitTargetLayerMask)){
        hitPositionIndicators[i].position = rayHit.point + new Vector3(0.0f, hitPositionIndicatorPositionY, 0.0f);
      }

      ((ParticleEmitter)hitPositionIndicators[i].GetComponent(typeof(ParticleEmitter))).emit = true;



      float startForceDelay = Random.value * 1.5f;

      if(artilleryAmmos[i] != null){
        Transform artilleryAmmo = artilleryAmmos[i].transform;
        AreaDamage ad = artilleryAmmo.GetComponent<AreaDamage>();
        ad.enabled = true;
        ad.moveToYPosition = hitPositionIndicators[i].position.y;
        // The shell starts 150 right and 180 up from the marker, about 234 units away, which is
        // inside the 300-unit ray below.
        artilleryAmmo.position = hitPositionIndicators[i].position + Vector3.right * 150.0f + Vector3.up * 180.0f;
        artilleryAmmo.LookAt(hitPositionIndicators[i]);

        ad.SetShooter(myTransform);

        int enemyRayCastLayers = 1 << LayerMask.NameToLayer("Ground") |
                                 1 << LayerMask.NameToLayer("Props and Buildings") |
                                 1 << LayerMask.NameToLayer("Vegetation") | 
                                 1 << LayerMask.NameToLayer("Destructible Buildings");

        Vector3 rayStart = artilleryAmmo.position;

        RaycastHit assRaycastHit;
        // The first obstacle on the flight line sets the height where the shell stops, and that
        // obstacle's layer chooses the explosion type.
        if(Physics.Raycast(rayStart, hitPositionIndicators[i].position - rayStart, out assRaycastHit, 300.0f, enemyRayCastLayers)){
          ad.moveToYPosition = assRaycastHit.point.y;
          if(assRaycastHit.transform.gameObject.layer != 13 && assRaycastHit.transform.gameObject.layer != 15){
            ad.UseNoSandExplosion();
          } else {
            ad.UseNormalExplosion();
          }
        }

        StartCoroutine(WaitToSetForce(startForceDelay, artilleryAmmo));
      }

      // The marker stays lit for its lifetime plus the same launch delay as its shell.
      StartCoroutine(WaitToSetHitPositionIndicatorOff(hitPositionIndicatorLifeTime + startForceDelay, hitPositionIndicators[i]));
    }

    if(artilleryLaunchAudioClips != null && artilleryLaunchAudioClips.Length > 0){
      int randomIndex = Functions.GetRandomIndexFromArray(artilleryLaunchAudioClips.Length);
      // The launch sound plays at the world origin at effect volume.
      AudioSource.PlayClipAtPoint(artilleryLaunchAudioClips[randomIndex], Vector3.zero, GameSettings.audioEffectVolume);
    }
  }

  // hitPositionIndicators
  IEnumerator WaitToSetHitPositionIndicatorOff(float seconds, Transform indicator) {
    // Stops the marker's particles without moving it; the same marker is reused in the next
    // volley.
    yield return new WaitForSeconds(seconds);
    ((ParticleEmitter)indicator.GetComponent(typeof(ParticleEmitter))).emit = false;
  }

  // artilleryAmmos
  IEnumerator WaitToSetForce(float seconds, Transform ammo) {
    // After the launch delay the shell starts moving and its trail emits; its sound follows
    // audioDelay seconds later.
    yield return new WaitForSeconds(seconds);
    ((AreaDamage)ammo.GetComponent(typeof(AreaDamage))).isMoving = true;
    ((ParticleEmitter)ammo.GetChild(0).particleEmitter).emit = true;

    StartCoroutine(WaitToPlayAudio(audioDelay, ammo));
  }

  IEnumerator WaitToPlayAudio(float seconds, Transform ammo) {
    yield return new WaitForSeconds(seconds);
    // The volume is recomputed here so that a changed effect setting takes effect.
    ammo.audio.volume = ammoAudioOriginalVolume * GameSettings.audioEffectVolume;
    ammo.audio.Play();
  }

  /// <summary>
  /// Puts a shell back in storage: parked, its damage values reset and disabled, its trail off,
  /// ready for the next ArtilleryFire.
  /// </summary>
  public void SetArtilleryAmmosToStorage(Transform ammo){
    ammo.position = storagePosition;
    AreaDamage ad = ((AreaDamage)ammo.GetComponent(typeof(AreaDamage)));
    ad.ResetValues();
    ad.enabled = false;
    ammo.GetChild(0).particleEmitter.emit = false;
  }

  public override void OnDestroy() {
    // The markers and shells are separate scene objects, not children of the spotter, so they are
    // destroyed here along with it.
    if(hitPositionIndicators != null && hitPositionIndicators.Length > 0){
      for(int i = 0; i < hitPositionIndicators.Length; ++i){
        if(hitPositionIndicators[i] != null){
          Destroy(hitPositionIndicators[i].gameObject);
        }
      }
    }
    if(artilleryAmmos != null && artilleryAmmos.Length > 0){
      for(int i = 0; i < artilleryAmmos.Length; ++i){
        if(artilleryAmmos[i] != null){
          Destroy(artilleryAmmos[i]);
        }
      }
    }

    base.OnDestroy();
  }
}
