/*
 * A stationary enemy. Update faces the current target while seesEnemy holds, and on the observing
 * cooldown calls ObserveTargets, which picks a target, starts shooting when in range and calls
 * YellHelp.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Enemy/CharacterEnemyStand")]

public class CharacterEnemyStand : CharacterEnemy {
  protected override void Start() {
    base.Start();
  }

  protected override void Update() {
    if(!isDead && !isWounded && LevelStatics.isLevelGameOn == true && isObserving == true){
      if(seesEnemy == true){
        if(shootingTarget != null && (updateLookAtSkipCounter % GameSettings.updateLookAtSkipCount == 0)){
          Vector3 lookAtPos = shootingTarget.position;
          lookAtPos.y = myTransform.position.y;
          myTransform.LookAt(lookAtPos);
        }
      }

      ObservingCooldownCounter();

      if(observingCooldownCounter <= 0.0f){
        observingCooldownCounter = observingCooldown;

        ObserveTargets();
      }
    }

    base.Update();
  }

  private void ObserveTargets() {
    if(!isShooting){
      Transform target = null;
      target = Observe();

      if(target != null){
        if(levelMusic != null){
          levelMusic.TriggerAction();
        }

        // A newly picked target gets a random shooting delay of 0 to 2.5 seconds; keeping the same
        // target does not reset it.
        if(target != shootingTarget){
          SetShootingCooldownCounter(Random.value * 2.5f);
        }
        SetShootingTarget(target);

        if(CheckShootingDistance((target.position - myTransform.position).sqrMagnitude)){
          isShooting = true;
        }

        seesEnemy = true;

        // shootCount is refilled on every sighting, even when the target is out of shooting range.
        shootCount = maxShootCount;

        YellHelp();
      } else {
        seesEnemy = false;
      } 
    }
  }

  /// <summary>
  /// Shows observeShortRadius in the editor while the enemy is selected.
  /// </summary>
  void OnDrawGizmosSelected() {
    Gizmos.color = Color.red;
    Gizmos.DrawWireSphere(transform.position, observeShortRadius);
  }
}
