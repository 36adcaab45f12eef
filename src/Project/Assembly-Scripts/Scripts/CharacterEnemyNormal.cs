/*
 * Drives a regular enemy soldier on top of CharacterEnemy. Start tunes speeds and randomises
 * per-instance values. While the level is live, Update runs one of three behaviours each frame:
 * stand, charge, or a dynamic mode that cycles through stand, charge and evade. Observation runs
 * on the shared observing cooldown and calls ObserveTargets, which picks a target, may start a
 * path and sets seesEnemy; Update then acts on that flag. An evade moves the enemy to a random
 * ground point at boosted speed, then restores its speed and turns it to face
 * enemyDynamicEvadeStopLookAtPoint. WatchOutGrenade starts the same kind of evade through two
 * timed coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Troopers/Enemy/CharacterEnemyNormal")]

public class CharacterEnemyNormal : CharacterEnemy {
  /// <summary>
  /// When set, Start skips the first shuffle-bag draw and begins the dynamic mode in Evade.
  /// </summary>
  public bool firstBehaveTypeEvade;

  public enum EnemyBehaveType {
    Stand,
    Charge,
    Dynamic,
  } 
  public EnemyBehaveType enemyBehaveType = EnemyBehaveType.Charge;

  private enum EnemyDynamicBehaveType {
    Stand,
    Charge,
    Evade,
  } 
  private EnemyDynamicBehaveType enemyDynamicBehaveType = EnemyDynamicBehaveType.Charge;

  /// <summary>
  /// Start fills it with each dynamic behaviour three times; Next picks the behaviour once a Stand
  /// period ends.
  /// </summary>
  private ShuffleBagInt enemyDynamicBehaveShuffleBag;
  
  /// <summary>
  /// Seconds a dynamic enemy spends in Stand before it draws a new behaviour.
  /// </summary>
  private float enemyDynamicWaitCooldownToGetNewBehave = 6.0f;
  private float enemyDynamicWaitCooldownCounterToGetNewBehave;

  /// <summary>
  /// Scale for the evade offset. The offset is a unit sine/cosine vector plus the search direction,
  /// so it is at most twice this value, 40 units.
  /// </summary>
  private float enemyDynamicEvadeDistance = 20.0f;
  /// <summary>
  /// Evade ends once the path follower passes this waypoint index, even if the enemy is still
  /// moving.
  /// </summary>
  private int enemyDynamicEvadeMaxWaypoint = 10;

  /// <summary>
  /// isEnemyDynamicEvade marks that an evade has begun and blocks observation in Update.
  /// isEnemyDynamicEvadePointSet marks that a destination was found and run speed applied. An evade
  /// counts as active only when both are true.
  /// </summary>
  private bool isEnemyDynamicEvade;
  private bool isEnemyDynamicEvadePointSet;

  private float enemyDynamicEvadeAngle = 90.0f;

  private Vector3 enemyDynamicEvadeStopLookAtPoint;
  /// <summary>
  /// Counts frames in which no evade point was found; once it passes 5 the enemy falls back to
  /// Stand.
  /// </summary>
  private int enemyDynamicEvadeCounter;

  public bool canDodgeGrenade = true;
  /// <summary>
  /// The last grenade reacted to, so repeated warnings about the same grenade start only one evade.
  /// </summary>
  private Transform grenadeNoticed;
  
  /// <summary>
  /// Seconds until the next GoToNear call while charging.
  /// </summary>
  private float goToNearCooldownCounter;
  public float observeGoToDistance = 20.0f;
  public float goToNearCooldown = 1.0f;

  private string moveAnimationName = "move";

  /// <summary>
  /// On hard difficulty (three stars) both path speeds are scaled before base.Start runs.
  /// EvadePointGenerated later divides by the same factor, so the evade run speed does not compound
  /// with it.
  /// </summary>
  protected override void Start() {
    int difficulty = LevelStatics.GetLevelStars();

    if(difficulty == 3){
      astarSpeed *= GameSettings.enemyAstarSpeedFactorHard;
      astarSpeedWater *= GameSettings.enemyAstarSpeedFactorHard;
    }
    
    base.Start();

    // Enemies that have a move2 clip use it half the time, which varies the walk cycles.
    if(animation["move2"] != null && Random.value <= 0.5f){
      moveAnimationName = "move2";
    }

    // A random offset of 0 to 1 second, so enemies spawned together do not all call GoToNear on
    // the same frame.
    goToNearCooldownCounter = Random.value;

    // Each enemy stops at a slightly different range; with the default of 20 it ends up between 18
    // and 22.
    observeGoToDistance = Random.Range(observeGoToDistance * 0.9f, observeGoToDistance * 1.1f);

    enemyDynamicBehaveShuffleBag = new ShuffleBagInt();
    enemyDynamicBehaveShuffleBag.Add((int)EnemyDynamicBehaveType.Charge, 3);
    enemyDynamicBehaveShuffleBag.Add((int)EnemyDynamicBehaveType.Stand, 3);
    enemyDynamicBehaveShuffleBag.Add((int)EnemyDynamicBehaveType.Evade, 3);

    if(!firstBehaveTypeEvade){
      enemyDynamicBehaveType = (EnemyDynamicBehaveType)enemyDynamicBehaveShuffleBag.Next();
    } else {
      enemyDynamicBehaveType = EnemyDynamicBehaveType.Evade;
    }

    enemyDynamicWaitCooldownCounterToGetNewBehave = enemyDynamicWaitCooldownToGetNewBehave;
  }

  /// <summary>
  /// Behaviour runs only while the enemy is alive and unwounded and the level is on; base.Update at
  /// the end runs in every case.
  /// </summary>
  protected override void Update() {
    if(!isDead && ! isWounded && LevelStatics.isLevelGameOn == true){
      if(isMoving){
        animation.CrossFade(moveAnimationName);
      }

      // Without normal targets the enemy only watches observeTargets[0]. It starts shooting at it
      // when in range and faces it while standing, but never plans a path.
      if(!useNormalTargets){
        if(observeTargets != null && observeTargets.Length > 0 && observeTargets[0] != null){

          ObservingCooldownCounter();

          if(observingCooldownCounter <= 0.0f){
            observingCooldownCounter = observingCooldown;

            // Squared distance, the same form CheckShootingDistance receives everywhere else in
            // this class.
            float checkDistance = (observeTargets[0].transform.position - myTransform.position).sqrMagnitude;

            if(!isShooting && observeTargets[0] != null && CheckShootingDistance(checkDistance)){
              SetShootingTarget(observeTargets[0].transform);
              isShooting = true;
              shootCount = maxShootCount;
            }
          }

          // The look-at runs only on frames where updateLookAtSkipCounter is a multiple of
          // updateLookAtSkipCount, which spreads out the rotation work. The y is flattened so the
          // enemy turns only about the vertical axis.
          if(!isMoving && shootingTarget != null && (updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0)){
            Vector3 lookAtPos = observeTargets[0].transform.position;
            lookAtPos.y = myTransform.position.y;
            myTransform.LookAt(lookAtPos);
          }
        }
      } else {
        if(isObserving){
          if(seesEnemy){
            switch(enemyBehaveType){
              case EnemyBehaveType.Stand: {
                if(shootingTarget != null && (updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0)){
                  Vector3 lookAtPos = shootingTarget.position;
                  lookAtPos.y = myTransform.position.y;
                  myTransform.LookAt(lookAtPos);
                }
              } break;
              case EnemyBehaveType.Charge: {
                // GoToNear runs at most once every goToNearCooldown seconds; between calls the
                // counter just counts down.
                if(goToNearCooldownCounter <= 0.0f){
                  goToNearCooldownCounter = goToNearCooldown;
                  GoToNear();
                } else {
                  GoToNearCooldownCounter();
                }

                if(!isMoving && shootingTarget != null && (updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0)){
                  Vector3 lookAtPos = shootingTarget.position;
                  lookAtPos.y = myTransform.position.y;
                  myTransform.LookAt(lookAtPos);
                }
              } break;
              case EnemyBehaveType.Dynamic: {
                switch(enemyDynamicBehaveType){
                  case EnemyDynamicBehaveType.Charge: {
                    if(goToNearCooldownCounter <= 0.0f){
                      goToNearCooldownCounter = goToNearCooldown;
                      GoToNear();
                    } else {
                      GoToNearCooldownCounter();
                    }
                    
                    if(!isMoving && shootingTarget != null && (updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0)){
                      Vector3 lookAtPos = shootingTarget.position;
                      lookAtPos.y = myTransform.position.y;
                      myTransform.LookAt(lookAtPos);
                    }

                  } break;
                  case EnemyDynamicBehaveType.Stand: {
                    if(shootingTarget != null && (updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0)){
                      Vector3 lookAtPos = shootingTarget.position;
                      lookAtPos.y = myTransform.position.y;
                      myTransform.LookAt(lookAtPos);
                    }

                    // Only Stand counts down. Charge stays until a grenade evade sets Evade, and
                    // Evade returns to Stand when it finishes.
                    enemyDynamicWaitCooldownCounterToGetNewBehave -= Time.deltaTime;

                    if(enemyDynamicWaitCooldownCounterToGetNewBehave <= 0.0f){
                      enemyDynamicWaitCooldownCounterToGetNewBehave = enemyDynamicWaitCooldownToGetNewBehave;
                      enemyDynamicBehaveType = (EnemyDynamicBehaveType)enemyDynamicBehaveShuffleBag.Next();

                      // Clears the evade failure count so the next Evade starts fresh.
                      enemyDynamicEvadeCounter = 0;
                    }
                  } break;
                  case EnemyDynamicBehaveType.Evade: {
                    if(!isEnemyDynamicEvade || !isEnemyDynamicEvadePointSet){
                      // Searches for a point behind the enemy, within 90/360 of TAU on either side
                      // of backward. On success the path has already been started and isMoving
                      // set.
                      if(GenerateRandomEvadePoint(-myTransform.forward, -enemyDynamicEvadeAngle/360.0f * TAU, enemyDynamicEvadeAngle/360.0f * TAU)){
                        EvadePointGenerated();
                      } else {
                        // Gives up after more than 5 failed frames in a row. The seventh failure
                        // switches to Stand with a fresh wait, and the increment below leaves the
                        // counter at 1.
                        if(enemyDynamicEvadeCounter > 5){
                          isMoving = false;
                          enemyDynamicBehaveType = EnemyDynamicBehaveType.Stand;

                          isEnemyDynamicEvadePointSet = false;
                          isEnemyDynamicEvade = false;
                          enemyDynamicWaitCooldownCounterToGetNewBehave = enemyDynamicWaitCooldownToGetNewBehave;

                          enemyDynamicEvadeCounter = 0;
                        }
                        enemyDynamicEvadeCounter++;
                      }
                    } else if(isEnemyDynamicEvade && isEnemyDynamicEvadePointSet){
                      // lose observe target if find target while evading
                      seesEnemy = false;
                    }

                  } break;
                }
              } break;
            }
          } else {
            // if enemy is in evade mode and sees no enemy, wait to stop 
            if(enemyBehaveType == EnemyBehaveType.Dynamic && enemyDynamicBehaveType == EnemyDynamicBehaveType.Evade && isEnemyDynamicEvade && isEnemyDynamicEvadePointSet){
              // Ends the evade once the path is finished or the enemy has passed
              // enemyDynamicEvadeMaxWaypoint (for example at waypoint 11 with the default of 10).
              // It then restores walk speed and animation, starts a full Stand wait and faces the
              // stored look point.
              if(!isMoving || currentWaypoint > enemyDynamicEvadeMaxWaypoint){
                isMoving = false;
                enemyDynamicBehaveType = EnemyDynamicBehaveType.Stand;
                
                isEnemyDynamicEvadePointSet = false;
                isEnemyDynamicEvade = false;
                enemyDynamicWaitCooldownCounterToGetNewBehave = enemyDynamicWaitCooldownToGetNewBehave;
                
                characterSpeed = astarSpeed;
                if(animation["move"]){
                  animation["move"].speed = animationMoveSpeedOriginal;
                }
                if(animation["move2"]){
                  animation["move2"].speed = animationMoveSpeedOriginal;
                }
                Vector3 lookAtPos = enemyDynamicEvadeStopLookAtPoint;
                lookAtPos.y = myTransform.position.y;
                myTransform.LookAt(lookAtPos);
              }
            }
          }

          ObservingCooldownCounter();

          // No new observation happens while isEnemyDynamicEvade is set, so a target spotted
          // mid-evade cannot pull the enemy into another behaviour.
          if(!isEnemyDynamicEvade && observingCooldownCounter <= 0.0f){
            observingCooldownCounter = observingCooldown;
            ObserveTargets();
          }
        }
      }
    }

    base.Update();
  }

  /// <summary>
  /// Runs on the observing cooldown, and only when the enemy is not already shooting. A found
  /// target triggers the level music and gets a 0 to 1.5 second shooting delay if it is new. It is
  /// then handled according to the current behaviour. When no target is found, seesEnemy is
  /// cleared.
  /// </summary>
  private void ObserveTargets() {
    if(!isShooting){

      Transform target = null;
      target = Observe();

      if(target != null){
        if(levelMusic != null){
          levelMusic.TriggerAction();
        }

        if(target != shootingTarget){
          SetShootingCooldownCounter(Random.value * 1.5f);
        }
        SetShootingTarget(target);


        switch(enemyBehaveType){
          case EnemyBehaveType.Stand: seesEnemy = true; break;
          case EnemyBehaveType.Charge: {

            // Squared comparison: with observeGoToDistance at 20 the limit is 400. A target 25
            // away (625) gets a fresh path, and one 15 away (225) makes the enemy stop where it
            // is.
            float checkDistance = (shootingTarget.position - myTransform.position).sqrMagnitude;

            if(checkDistance > observeGoToDistance * observeGoToDistance){
              SetMovementTarget(target.position);
              path = null;
              seeker.StartPath(myTransform.position, target.position, MyCompleteFunction);
              currentWaypoint = 0;

              seesEnemy = true;
              isMoving = true;
            } else {
              isMoving = false;
            }
          } break;
          case EnemyBehaveType.Dynamic: {
            switch(enemyDynamicBehaveType){
              case EnemyDynamicBehaveType.Charge: {

                float checkDistance = (shootingTarget.position - myTransform.position).sqrMagnitude;
                
                if(checkDistance > observeGoToDistance * observeGoToDistance){
                  SetMovementTarget(target.position);
                  path = null;
                  seeker.StartPath(myTransform.position, target.position, MyCompleteFunction);
                  currentWaypoint = 0;
                  
                  seesEnemy = true;
                  isMoving = true;
                } else {
                  isMoving = false;
                }
              } break;
              case EnemyDynamicBehaveType.Stand: seesEnemy = true; break;
              case EnemyDynamicBehaveType.Evade: {
                // Only flags the evade and stores the target position to face afterwards. Update's
                // Evade branch picks the point on the next frame, because
                // isEnemyDynamicEvadePointSet is still false.
                isEnemyDynamicEvade = true;

                seesEnemy = true;

                enemyDynamicEvadeStopLookAtPoint = target.position;
              } break;
            }
          } break;
        }

        // Shooting starts on range alone, whatever movement was chosen above.
        if(CheckShootingDistance((target.position - myTransform.position).sqrMagnitude)){
          isShooting = true;
          shootCount = maxShootCount;
        }

        YellHelp();
      } else {
        seesEnemy = false;
      } 
    }
  }

  // move toward the shooting target until within observeGoToDistance
  protected void GoToNear() {
    // Without a target the enemy stops and drops seesEnemy, so observation takes over.
    if(shootingTarget == null){
      seesEnemy = false;
      isMoving = false;
      return;
    }

    // When the target is in view: inside observeGoToDistance the enemy stops and both paths are
    // cleared. Otherwise it keeps any path the seeker already has and requests one only if the
    // seeker has none.
    if(LookTarget(shootingTarget, observeAngle, observeDistance)){
      if((shootingTarget.position - myTransform.position).sqrMagnitude < observeGoToDistance * observeGoToDistance){
        seeker.path = null;
        path = null;
        currentWaypoint = 0;

        isMoving = false;
      } else {

          // if didn't get assigned a path from before, assign one
          if(seeker.path == null){
            SetMovementTarget(shootingTarget.position);
            path = null;
            seeker.StartPath(myTransform.position, shootingTarget.position, MyCompleteFunction);
            currentWaypoint = 0;
          }

          isMoving = true;
      }
    } else {
      // When the target is out of view, a new path is requested on every call while the enemy is
      // still far away. seesEnemy is cleared, so the next observation must find a target again.
      SetMovementTarget(shootingTarget.position);

      if((shootingTarget.position - myTransform.position).sqrMagnitude < observeGoToDistance * observeGoToDistance){
        seeker.path = null;
        path = null;
        currentWaypoint = 0;

        isMoving = false;
      } else {
        SetMovementTarget(shootingTarget.position);
        path = null;
        seeker.StartPath(myTransform.position, shootingTarget.position, MyCompleteFunction);
        currentWaypoint = 0;

        isMoving = true;
      }

      seesEnemy = false;
    }
  }

  private void GoToNearCooldownCounter() {
    goToNearCooldownCounter -= Time.deltaTime;
  }

  /// <summary>
  /// Sends the enemy toward a point. Without a seeker no path is requested, but isMoving is still
  /// set.
  /// </summary>
  public void GoToPoint(Vector3 targetPoint) {
    SetMovementTarget(targetPoint);

    if(seeker != null){
      path = null;
      seeker.StartPath(myTransform.position, targetPoint, MyCompleteFunction);
      currentWaypoint = 0;
    }

    isMoving = true;
  }

  /// <summary>
  /// Builds an offset from a random angle between a and b: x is its sine and z its cosine in world
  /// axes. The direction is added, the result is scaled by enemyDynamicEvadeDistance and then
  /// raised 0.5. With direction (0,0,-1) and an angle of a quarter turn, the offset is (1,0,-1)*20
  /// plus the lift, giving (20,0.5,-20).
  /// </summary>
  private bool GenerateRandomEvadePoint(Vector3 direction, float a, float b) {
    Vector3 randomEvadePosition = new Vector3(0.0f, 0.0f, 0.0f);
    float randomEvadeAngle = Random.Range(a, b);

    randomEvadePosition.x = Mathf.Sin(randomEvadeAngle);
    randomEvadePosition.z = Mathf.Cos(randomEvadeAngle);
    randomEvadePosition += direction;
    randomEvadePosition *= enemyDynamicEvadeDistance;

    randomEvadePosition += new Vector3(0.0f, 0.5f, 0.0f);

    RaycastHit rayHit;

    int evadeRandomGeneratorLayerMask = 1 << LayerMask.NameToLayer("Ground");

    // The downward ray is only 1 unit long and starts 0.5 up, so a point is accepted only where
    // Ground lies within half a unit of the enemy's own height. On a hit the path starts toward
    // that point and the evade flag is set.
    if(Physics.Raycast(myTransform.position + randomEvadePosition, Vector3.down, out rayHit, 1.0f, evadeRandomGeneratorLayerMask)){
      SetMovementTarget(rayHit.point);

      path = null;
      seeker.StartPath(myTransform.position, rayHit.point, MyCompleteFunction);
      currentWaypoint = 0;

      seesEnemy = false;
      isMoving = true;

      isEnemyDynamicEvade = true;

      return true;
    }

    return false;
  }

  /// <summary>
  /// Applies the running speed for an evade. On hard, astarSpeed already holds base speed times the
  /// hard factor, and dividing extraSpeedRun by that factor cancels it. Either way the result is
  /// base speed times 1.75, and the move clips play 1.5 times faster. Call this only after a
  /// successful GenerateRandomEvadePoint, because it sets isEnemyDynamicEvadePointSet.
  /// </summary>
  private void EvadePointGenerated() {
      float extraSpeedRun = 1.75f;
      int difficulty = LevelStatics.GetLevelStars();

    if(difficulty == 3){
      extraSpeedRun /= GameSettings.enemyAstarSpeedFactorHard;
    }
      characterSpeed = astarSpeed * extraSpeedRun;
      if(animation["move"]){
        animation["move"].speed = animationMoveSpeedOriginal * 1.5f;
      }
      if(animation["move2"]){
        animation["move2"].speed = animationMoveSpeedOriginal * 1.5f;
      }
      isEnemyDynamicEvadePointSet = true;
  }

  /// <summary>
  /// Reacts only when all of these hold: dodging is allowed, the enemy uses normal targets and is
  /// Dynamic or Charge, and the grenade is new and within noticeGrenadeDistance (a squared
  /// comparison). If the grenade's shooter is known, it becomes the point to face after the evade.
  /// The evade itself starts after a random delay of 0 to 1 second.
  /// </summary>
  public void WatchOutGrenade(Transform grenade, Vector3 position) {
    if(canDodgeGrenade){
      if(useNormalTargets && (enemyBehaveType == EnemyBehaveType.Dynamic || enemyBehaveType == EnemyBehaveType.Charge)){
        if(grenade != null && grenadeNoticed != grenade && (position - myTransform.position).sqrMagnitude < GameSettings.noticeGrenadeDistance * GameSettings.noticeGrenadeDistance){
          grenadeNoticed = grenade;

          AreaDamage areaDamage = grenadeNoticed.GetComponent<AreaDamage>();
          if(areaDamage != null){
            Transform damageShooter = areaDamage.GetShooter();
            if(damageShooter != null){
              enemyDynamicEvadeStopLookAtPoint = damageShooter.position;
            }
          }

          StartCoroutine(WaitToStartGrenadeEvade(Random.value));
        } 
      }
    }
  }

  /// <summary>
  /// After the delay, a living enemy switches to Evade and searches for a point all around it (zero
  /// direction), then schedules the stop 2.5 seconds later. If no point is found, no stop is
  /// scheduled and the type stays Evade; Update retries that only for Dynamic enemies.
  /// </summary>
  private IEnumerator WaitToStartGrenadeEvade(float seconds) {

    yield return new WaitForSeconds(seconds);

    if(!isDead){
      enemyDynamicBehaveType = EnemyDynamicBehaveType.Evade;
      enemyDynamicEvadeCounter = 0;
      if(GenerateRandomEvadePoint(Vector3.zero, 0.0f, 360.0f)){
        EvadePointGenerated();
        StartCoroutine(WaitToStopGrenadeEvade(2.5f));
      }
    }
  }

  /// <summary>
  /// Ends a grenade evade the same way Update ends a dynamic one: the enemy stops, enters Stand
  /// with a full wait, gets its original speeds back and faces the stored look point.
  /// </summary>
  private IEnumerator WaitToStopGrenadeEvade(float seconds) {
    yield return new WaitForSeconds(seconds);

    if(!isDead){
      isMoving = false;
      enemyDynamicBehaveType = EnemyDynamicBehaveType.Stand;
      
      isEnemyDynamicEvadePointSet = false;
      isEnemyDynamicEvade = false;
      enemyDynamicWaitCooldownCounterToGetNewBehave = enemyDynamicWaitCooldownToGetNewBehave;
      
      characterSpeed = astarSpeed;
      if(animation["move"]){
        animation["move"].speed = animationMoveSpeedOriginal;
      }
      if(animation["move2"]){
        animation["move2"].speed = animationMoveSpeedOriginal;
      }
      Vector3 tempLookAt = enemyDynamicEvadeStopLookAtPoint;
      tempLookAt.y = myTransform.position.y;
      myTransform.LookAt(tempLookAt);
    }
  }

  public override void SetObserveTargetsToEnemiesTarget (Vector3 startPoint) {
    base.SetObserveTargetsToEnemiesTarget (startPoint);
  }

  /// <summary>
  /// True only when an evade has both begun and found its destination.
  /// </summary>
  public bool IsDynamicEvadeOn() {
    return isEnemyDynamicEvade && isEnemyDynamicEvadePointSet;
  }

  /// <summary>
  /// Editor marker colour: red for Dynamic, yellow for Charge, blue for Stand.
  /// </summary>
  void OnDrawGizmos() {
    if(enemyBehaveType == EnemyBehaveType.Dynamic){
      Gizmos.color = Color.red;
    } else if (enemyBehaveType == EnemyBehaveType.Charge){
      Gizmos.color = Color.yellow;
    } else if (enemyBehaveType == EnemyBehaveType.Stand){
      Gizmos.color = Color.blue;
    }
    Gizmos.DrawSphere(transform.position, 2);
  }
}
