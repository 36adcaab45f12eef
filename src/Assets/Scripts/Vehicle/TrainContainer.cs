/*
 * Handles a train container being hit. When VehicleBase reports the hit as destroying it, the
 * container is replaced after a delay by its destroyed prefab. The wreck is placed under the same
 * parent as the live container.
 */
using UnityEngine;
[AddComponentMenu("Troopers/Vehicle/TrainContainer")]
public class TrainContainer : VehicleBase
{
    protected override void Start()
    {
        base.Start();
    }
    public override bool HitVehicle(float hitForce, Transform enemyTarget,CountAreaDamage.DamageType damageType)
    {
        if (base.HitVehicle(hitForce, enemyTarget, damageType))
        {
            StartCoroutine(WaitToSetBroken(destroyedPrefabAppearsTime));
            return true;
        }
        return false;
    }
    private System.Collections.IEnumerator WaitToSetBroken(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (destroyedPrefab != null)
        {
            // The local variable shadows the field; this.destroyedPrefab is the prefab asset.
            Transform destroyedPrefab = (Transform)Instantiate(this.destroyedPrefab, myTransform.position, myTransform.rotation);
            destroyedPrefab.parent = myTransform.parent;
        }
        // The live container is destroyed even when no destroyed prefab is assigned.
        Destroy(myTransform.gameObject);
    }
}
