/*
 * Handles the death of every kind of character. The static Kill method reads the target's tag and
 * sends it to a matching Kill routine, which awards command points, takes the dead object out of
 * other units' observe lists and lowers or removes its touch collider. Kill then starts a death
 * blink and schedules destruction, or for some enemies starts a delayed explosion instead. Start
 * caches the Features object and the LevelEndCheck in static fields, and the soldier and
 * civilian-soldier routines read them. Until some instance has run Start, those fields stay null
 * and the medic and rescue-follow steps are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterCematery : MonoBehaviour
{
    /// <summary>
    /// Cached by Start and read only by KillSoldier, which asks its Medievac component to call a
    /// medic; a null value skips that step.
    /// </summary>
    private static GameObject features;
    
    /// <summary>
    /// Optional; it stays null when no object is tagged LevelEnd, and the rescue-mission follower
    /// updates are then skipped.
    /// </summary>
    private static LevelEndCheck levelEndCheck;
    
    /// <summary>
    /// Runs per instance but writes static fields, so the last instance to start decides the cached
    /// references.
    /// </summary>
    void Start()
    {
        features = GameObject.FindGameObjectWithTag("Features");
        GameObject levelEndObject = GameObject.FindGameObjectWithTag("LevelEnd");
        if (levelEndObject != null)
        {
            levelEndCheck = levelEndObject.transform.GetComponent<LevelEndCheck>();
        }
    }

    /// <summary>
    /// Dispatches on the tag, and a target with any other tag is left untouched and not destroyed.
    /// Each branch runs its Kill routine before reading components or scheduling destruction, so
    /// the per-kind cleanup always sees the live object.
    /// </summary>
    public static void Kill(GameObject target, float destroyTime, bool isSuicide, CommandPoints.CommandPointsType commandPointsType)
    {
        if (target.transform.tag == "Soldier")
        {
            KillSoldier(target, commandPointsType);
            // A literal "Soldier" is passed because KillSoldier may already have retagged the
            // target to "WoundedSoldier".
            Blink blink = target.transform.GetComponent<Blink>();
            if (blink != null)
            {
                blink.DeathBlinkObject(destroyTime, "Soldier", false);
            }
            Destroy(target, destroyTime);
        }
        else if (target.transform.tag == "Enemy")
        {
            // KillEnemy runs first and may retag an unwounded enemy to "DeadEnemy", so the blink
            // below receives that new tag rather than "Enemy".
            KillEnemy(target, commandPointsType);
            CharacterBase characterBase = target.transform.GetComponent<CharacterBase>();
            Blink blink = target.transform.GetComponent<Blink>();
            if (blink != null)
            {
                blink.DeathBlinkObject(destroyTime, target.transform.tag, characterBase.isWounded);
            }
            // A suicide or flamer enemy that has not yet exploded gets no Destroy call here. Its
            // explosion starts after half the destroy time instead, for example 1.0 for a
            // destroyTime of 2.0.
            CharacterEnemySuicide characterEnemySuicide = target.transform.GetComponent<CharacterEnemySuicide>();
            if (characterEnemySuicide != null) 
            {
                if (characterEnemySuicide.isExploded == false)
                {
                    characterEnemySuicide.LateSuicideExplosion(false, destroyTime * 0.5f);
                }
                else
                {
                    Destroy(target, destroyTime);
                }
            }
            else
            {
                CharacterEnemyFlamer characterEnemyFlamer = target.transform.GetComponent<CharacterEnemyFlamer>();
                if (characterEnemyFlamer != null) 
                {
                    if (characterEnemyFlamer.isExploded == false)
                    {
                        characterEnemyFlamer.LateFlamerExplosion(false, destroyTime * 0.5f);
                    }
                    else
                    {
                        Destroy(target, destroyTime);
                    }
                }
                else
                {
                    Destroy(target, destroyTime);
                }

            }
            
        }
        else if (target.transform.tag == "Civilian")
        {
            // Civilians and civilian soldiers share this shape: cleanup, a blink that is told
            // whether the character was wounded, then timed destruction.
            KillCivilian(target, commandPointsType);
            CharacterBase characterBase = target.transform.GetComponent<CharacterBase>();
            Blink blink = target.transform.GetComponent<Blink>();
            if (blink != null)
            {
                blink.DeathBlinkObject(destroyTime, target.transform.tag, characterBase.isWounded);
            }
            Destroy(target, destroyTime);
        }
        else if (target.transform.tag == "CivilianSoldier")
        {
            KillCivilianSoldier(target, commandPointsType);
            CharacterBase characterBase = target.transform.GetComponent<CharacterBase>();
            Blink blink = target.transform.GetComponent<Blink>();
            if (blink != null)
            {
                blink.DeathBlinkObject(destroyTime, target.transform.tag, characterBase.isWounded);
            }
            Destroy(target, destroyTime);
        }
        else if (target.transform.tag == "Animal")
        {
            // Animals get no blink; only the cleanup and timed destruction.
            KillAnimal(target, commandPointsType);
            Destroy(target, destroyTime);
        }
    }

    /// <summary>
    /// Points come from GameSettings by command-point type rather than from a per-character value,
    /// and zombie animals award nothing.
    /// </summary>
    private static void KillAnimal(GameObject target, CommandPoints.CommandPointsType commandPointsType)
    {
        AnimalBase animalBase = target.transform.GetComponent<AnimalBase>();
        if (animalBase != null && animalBase.isZombie == false)
        {
            LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(commandPointsType), target.transform.position, 5.0f, commandPointsType);
        }
        // Removing the CharacterController stops the corpse from moving or blocking like a live
        // character while it waits for destruction.
        Destroy(target.transform.GetComponent<CharacterController>());
        // The touch collider is lowered by 1.5 units instead of removed; a collider at y 2.0 ends
        // at y 0.5.
        Transform touchRaycastColliderTransform = target.transform.Find("TouchRaycastCollider");
        if (touchRaycastColliderTransform != null)
        {
            Vector3 newPosition = touchRaycastColliderTransform.position;
            newPosition.y -= 1.5f;
            touchRaycastColliderTransform.position = newPosition;
        }
    }

    private static void KillCivilian(GameObject target, CommandPoints.CommandPointsType commandPointsType)
    {
        // Unlike enemies, civilians award their points with no zombie check.
        CharacterBase characterBase = target.transform.GetComponent<CharacterBase>();
        if (characterBase != null)
        {
            LevelStatics.AddCommandPoints(characterBase.GetCommandPointsValue(), target.transform.position, 5.0f, commandPointsType);
        }
        Transform touchRaycastColliderTransform = target.transform.Find("TouchRaycastCollider");
        if (touchRaycastColliderTransform != null)
        {
            // An unwounded civilian loses its touch collider entirely. A wounded one, or one with
            // no CharacterBase, keeps a collider lowered by 1.5 units.
            if (characterBase != null && characterBase.isWounded == false)
            {
                Destroy(touchRaycastColliderTransform.gameObject);
            }
            else
            {
                Vector3 newPosition = touchRaycastColliderTransform.position;
                newPosition.y -= 1.5f;
                touchRaycastColliderTransform.position = newPosition;
            }
        }
        // The layer changes only when the object has a collider; 24 is the layer every Kill
        // routine except KillAnimal assigns.
        if (target.transform.collider != null)
        {
            target.transform.gameObject.layer = 24;
        }
    }

    /// <summary>
    /// A civilian soldier can be observed by enemies, guards and both turret types, so it is
    /// removed from each of their observe lists.
    /// </summary>
    private static void KillCivilianSoldier(GameObject target, CommandPoints.CommandPointsType commandPointsType)
    {
        CharacterBase characterBase = target.transform.GetComponent<CharacterBase>();
        if (characterBase != null)
        {
            LevelStatics.AddCommandPoints(characterBase.GetCommandPointsValue(), target.transform.position, 5.0f, commandPointsType);
        }
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == target)
            {
                continue;
            }
            CharacterEnemy characterEnemy = enemies[i].GetComponent<CharacterEnemy>();
            if (characterEnemy != null)
            {
                characterEnemy.RemoveObserveTarget(target);
            }
        }
        // Guards are handled through their CharacterEnemy component here, while KillSoldier uses
        // CharacterEnemyGuard for the same tag.
        GameObject[] enemiesGuard = GameObject.FindGameObjectsWithTag("EnemyGuard");
        for (int i = 0; i < enemiesGuard.Length; i++)
        {
            if (enemiesGuard[i] == target)
            {
                continue;
            }
            CharacterEnemy characterEnemy = enemiesGuard[i].GetComponent<CharacterEnemy>();
            if (characterEnemy != null)
            {
                characterEnemy.RemoveObserveTarget(target);
            }
        }
        GameObject[] tankTurrets = GameObject.FindGameObjectsWithTag("TankTurret");
        for (int i = 0; i < tankTurrets.Length; i++)
        {
            if (tankTurrets[i] == target)
            {
                continue;
            }
            TankTurret tankTurret = tankTurrets[i].GetComponent<TankTurret>();
            if (tankTurret != null)
            {
                tankTurret.RemoveObserveTarget(target);
            }
        }
        GameObject[] technicalTurrets = GameObject.FindGameObjectsWithTag("TechnicalTurret");
        for (int i = 0; i < technicalTurrets.Length; i++)
        {
            if (technicalTurrets[i] == target)
            {
                continue;
            }
            TechnicalTurret technicalTurret = technicalTurrets[i].GetComponent<TechnicalTurret>();
            if (technicalTurret != null)
            {
                technicalTurret.RemoveObserveTarget(target);
            }
        }

        // In a rescue mission, civilian soldiers that followed the dead one are re-targeted. When
        // the dead one was itself following another civilian, its followers inherit that target:
        // if A follows B and B follows C, then A follows C after B dies. Otherwise they search for
        // a new soldier.
        if (levelEndCheck != null && levelEndCheck.IsResqueMission())
        {
            GameObject[] soldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");
            for (int i = 0; i < soldiers.Length; i++)
            {
                CharacterCivilianSoldier characterCivilianSoldier = soldiers[i].transform.GetComponent<CharacterCivilianSoldier>();

                if (characterCivilianSoldier.targetToFollow == target)
                {
                    CharacterCivilianSoldier targetCivilianSoldier = target.transform.GetComponent<CharacterCivilianSoldier>();
                    if (targetCivilianSoldier != null && targetCivilianSoldier.isFollowOtherCivilian)
                    {
                        characterCivilianSoldier.SetNewCivilianToFollow(targetCivilianSoldier.targetToFollow);
                    }
                    else
                    {
                        characterCivilianSoldier.FindNewSoldierToFollow();
                    }
                }
            }
        }

        // The corpse keeps a touch collider, lowered by 1.5 units, so it can still be hit by touch
        // raycasts.
        Transform touchRaycastColliderTransform = target.transform.Find("TouchRaycastCollider");
        if (touchRaycastColliderTransform != null)
        {
            Vector3 newPosition = touchRaycastColliderTransform.position;
            newPosition.y -= 1.5f;
            touchRaycastColliderTransform.position = newPosition;
        }
        if (target.transform.collider != null)
        {
            target.transform.gameObject.layer = 24;
        }
    }

    /// <summary>
    /// Zombie enemies award neither command points nor soldier XP, but still go through the tag,
    /// collider and observer cleanup.
    /// </summary>
    private static void KillEnemy(GameObject target, CommandPoints.CommandPointsType commandPointsType)
    {
        CharacterBase characterBase = target.transform.GetComponent<CharacterBase>();
        if (characterBase != null)
        {
            if (characterBase.isZombie == false) 
            {
                LevelStatics.AddCommandPoints(characterBase.GetCommandPointsValue(), target.transform.position, 5.0f, commandPointsType);
            }
            // Only an unwounded enemy is retagged "DeadEnemy" and loses its touch collider. A
            // wounded one keeps the "Enemy" tag, so later searches for that tag still return it,
            // and its collider is lowered instead.
            if (characterBase.isWounded == false)
            {
                target.tag = "DeadEnemy";
            }
            Transform touchRaycastColliderTransform = target.transform.Find("TouchRaycastCollider");
            if (touchRaycastColliderTransform != null)
            {
                if (characterBase.isWounded == false)
                {
                    Destroy(touchRaycastColliderTransform.gameObject);
                }
                else
                {
                    Vector3 newPosition = touchRaycastColliderTransform.position;
                    newPosition.y -= 1.5f;
                    touchRaycastColliderTransform.position = newPosition;
                }

            }
        }

        // XP goes to all active soldiers, not to whoever made the kill.
        CharacterEnemy characterEnemy = target.transform.GetComponent<CharacterEnemy>();
        if (characterEnemy != null && characterEnemy.isZombie == false)
        {
            SoldierStorage.AddXPToActiveSoldiers(characterEnemy.GetXPValue());
        }

        // Civilians are the only observers cleared for an enemy; soldiers and turrets are not
        // touched here.
        GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
        for (int i = 0; i < civilians.Length; i++)
        {
            if (civilians[i] == target)
            {
                continue;
            }
            CharacterCivilian characterCivilian = civilians[i].GetComponent<CharacterCivilian>();
            if (characterCivilian != null)
            {
                characterCivilian.RemoveObserveTarget(target);
            }
        }
        if (target.transform.collider != null)
        {
            target.transform.gameObject.layer = 24;
        }
    }

    /// <summary>
    /// Besides the cleanup shared with the other routines, a soldier death logs an analytics event,
    /// updates the soldier roster, may call a medic and may move the camera.
    /// </summary>
    private static void KillSoldier(GameObject target, CommandPoints.CommandPointsType commandPointsType)
    {
        // In zombie missions the soldier is registered for respawning by its object name. This
        // assumes the LevelEnd object carries a ZombieEndCheck.
        if (MenuProperties.nextMissionIsZombie)
        {
            GameObject levelEndCheckObject = GameObject.FindGameObjectWithTag("LevelEnd");
            ZombieEndCheck zombieEndCheck = levelEndCheckObject.transform.GetComponent<ZombieEndCheck>();
            zombieEndCheck.SetCharacterToRespawning(target.transform.name);
        }

        GameObject featuresGameObject = GameObject.FindGameObjectWithTag("Features");
        // The death position is sent as a map grid string. For level number 3 the event is
        // "Level_3_GamePlay", or "Level_Zombie_3_GamePlay" in a zombie mission.
        string positionString = featuresGameObject.GetComponent<Map>().PositionToGridString(target.transform.position);
        Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
        flurryParameters.Add("SOLDIER_DIE_POSITION", positionString);
        if (MenuProperties.nextMissionIsZombie) 
        {
            GameObject levelSettings = GameObject.FindGameObjectWithTag("Settings");
            FlurryAgent.LogEventWithParameters("Level_Zombie_" + levelSettings.GetComponent<LevelSettings>().levelNumber + "_GamePlay", flurryParameters);
        }
        else
        {
            GameObject levelSettings = GameObject.FindGameObjectWithTag("Settings");
            FlurryAgent.LogEventWithParameters("Level_" + levelSettings.GetComponent<LevelSettings>().levelNumber + "_GamePlay", flurryParameters);
        }

        CharacterBase characterBase = target.transform.GetComponent<CharacterBase>();
        // Command points for a lost soldier are applied only outside zombie missions.
        if (characterBase != null && MenuProperties.nextMissionIsZombie == false)
        {
            LevelStatics.AddCommandPoints(characterBase.GetCommandPointsValue(), target.transform.position, 5.0f, commandPointsType);
        }
        SoldierStatics soldierStatics = target.transform.GetComponent<SoldierStatics>();
        if (soldierStatics != null)
        {
            // The roster entry is marked dead by the soldier's ID from SoldierStatics; a soldier
            // without that component is not updated.
            SoldierStorage.KillActiveSoldier(soldierStatics.GetID());
        }

        // Every unit type that can track a soldier, including moving barracks, drops this target;
        // each loop skips the target itself in case it carries that tag.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == target)
            {
                continue;
            }
            CharacterEnemy characterEnemy = enemies[i].GetComponent<CharacterEnemy>();
            if (characterEnemy != null)
            {
                characterEnemy.RemoveObserveTarget(target);
            }
        }
        GameObject[] civilians = GameObject.FindGameObjectsWithTag("Civilian");
        for (int i = 0; i < civilians.Length; i++)
        {
            if (civilians[i] == target)
            {
                continue;
            }
            CharacterCivilian characterCivilian = civilians[i].GetComponent<CharacterCivilian>();
            if (characterCivilian != null)
            {
                characterCivilian.RemoveObserveTarget(target);
            }
        }
        GameObject[] enemiesGuard = GameObject.FindGameObjectsWithTag("EnemyGuard");
        for (int i = 0; i < enemiesGuard.Length; i++)
        {
            if (enemiesGuard[i] == target)
            {
                continue;
            }
            CharacterEnemyGuard characterEnemyGuard = enemiesGuard[i].GetComponent<CharacterEnemyGuard>();
            if (characterEnemyGuard != null)
            {
                characterEnemyGuard.RemoveObserveTarget(target);
            }
        }
        GameObject[] tankTurrets = GameObject.FindGameObjectsWithTag("TankTurret");
        for (int i = 0; i < tankTurrets.Length; i++)
        {
            if (tankTurrets[i] == target)
            {
                continue;
            }
            TankTurret tankTurret = tankTurrets[i].GetComponent<TankTurret>();
            if (tankTurret != null)
            {
                tankTurret.RemoveObserveTarget(target);
            }
        }
        GameObject[] technicalTurrets = GameObject.FindGameObjectsWithTag("TechnicalTurret");
        for (int i = 0; i < technicalTurrets.Length; i++)
        {
            if (technicalTurrets[i] == target)
            {
                continue;
            }
            TechnicalTurret technicalTurret = technicalTurrets[i].GetComponent<TechnicalTurret>();
            if (technicalTurret != null)
            {
                technicalTurret.RemoveObserveTarget(target);
            }
        }
        GameObject[] movingBarracks = GameObject.FindGameObjectsWithTag("MovingBarrack");
        for (int i = 0; i < movingBarracks.Length; i++)
        {
            if (movingBarracks[i] == target)
            {
                continue;
            }
            MovingBarrack movingBarrack = movingBarracks[i].GetComponent<MovingBarrack>();
            if (movingBarrack != null)
            {
                movingBarrack.RemoveObserveTarget(target);
            }
        }

        // Rescue-mission civilian soldiers that have no leader, or whose leader is the dead
        // soldier, search again for a soldier to follow.
        if (levelEndCheck != null && levelEndCheck.IsResqueMission())
        {
            GameObject[] soldiers = GameObject.FindGameObjectsWithTag("CivilianSoldier");
            for (int i = 0; i < soldiers.Length; i++)
            {
                CharacterCivilianSoldier characterCivilianSoldier = soldiers[i].transform.GetComponent<CharacterCivilianSoldier>();
                
                if (characterCivilianSoldier.targetToFollow == null || characterCivilianSoldier.targetToFollow == target)
                {
                    characterCivilianSoldier.FindNewSoldierToFollow();
                }
            }
        }

        // With a Medievac present, a medic is called and the soldier is retagged "WoundedSoldier".
        // The object is still destroyed after destroyTime by Kill.
        if (features != null) 
        {
            Medievac medievac = features.GetComponent<Medievac>();
            if (medievac != null && characterBase != null)
            {
                medievac.YellMedic(target);
                target.transform.tag = "WoundedSoldier";
            }
        }
        // If the camera was following the dead soldier, it switches to the first other soldier not
        // marked dead, in the order the tag search returns them. When none qualifies, the target
        // is left unchanged.
        CameraFollowTarget cameraFollowTarget = (CameraFollowTarget)LevelStatics.myMainCamera.GetComponent("CameraFollowTarget");
        if (cameraFollowTarget != null && cameraFollowTarget.target != null && cameraFollowTarget.target.gameObject == target)
        {
            GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
            for (int i = 0; i < soldiers.Length; i++)
            {
                // The explicit check against the target is needed when no Medievac ran. When one
                // did, the retag has already removed the target from this "Soldier" search.
                if (soldiers[i] != target && soldiers[i].GetComponent<CharacterSoldier>().isDead == false)
                {
                    cameraFollowTarget.SetTarget(soldiers[i].transform);
                    break;
                }
            }
        }
        // The layer move comes last, after the observer and camera updates have used the object.
        if (target.transform.collider != null)
        {
            target.transform.gameObject.layer = 24;
        }
    }
}
