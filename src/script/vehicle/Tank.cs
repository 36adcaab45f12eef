/*
 * Extends VehicleBase so that any hit wakes the tank's turret. A destroying hit also counts toward
 * the tank-hunter achievement and swaps in a wreck. The tank_turret child is found in Start, and
 * its TurretBase is fetched on the first hit. The wreck's tank_turret_destroyed child is turned to
 * match the live turret, so the wreck faces where the turret last pointed.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Vehicle/Tank")]
public class Tank : VehicleBase
{
    #region private variables
    private Transform tankTurret;
    private TurretBase turretBase;
    #endregion

    #region monobehaviour methods

    protected override void Start ()
    {
        base.Start ();
        tankTurret = myTransform.Find("tank_turret");
    }
    #endregion

    #region own methods

    public override bool HitVehicle (float hitForce, Transform enemyTarget, CountAreaDamage.DamageType damageType)
    {
        //wake up tank turret
        if(turretBase == null && tankTurret != null)
        {
            // Fetched lazily on the first hit and cached for later hits.
            turretBase = tankTurret.GetComponent<TurretBase>();
        }

        if(turretBase != null && !turretBase.isShooting)
        {
            // The turret is woken toward the attacker only when it is not already shooting, and
            // before damage is checked, so even a fatal hit turns it first.
            turretBase.WakeUpTurret(enemyTarget);
        }

        if(base.HitVehicle(hitForce, enemyTarget, damageType))
        {
            AchievementAgent.IncreaseAndCheck(AchievementAgent.AchievementType.TANK_HUNTER);
            StartCoroutine(WaitToSetBroken(base.destroyedPrefabAppearsTime));
            return true;
        }
        return false;
    }

    IEnumerator WaitToSetBroken(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if(destroyedPrefab != null)
        {
            // The local instance shadows the destroyedPrefab field; this.destroyedPrefab is the
            // prefab, and the local is the new wreck.
            Transform destroyedPrefab = (Transform)Instantiate(this.destroyedPrefab, myTransform.position, myTransform.rotation);
            Transform destroyedTankTurret = destroyedPrefab.transform.Find("tank_turret_destroyed");
            if(this.tankTurret != null && destroyedTankTurret != null)
            {
                destroyedTankTurret.rotation = this.tankTurret.rotation;
            }
        }
        Destroy(myTransform.gameObject);
    }
    #endregion
}
