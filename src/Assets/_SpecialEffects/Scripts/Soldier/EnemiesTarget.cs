using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Soldier/EnemiesTarget")]
public class EnemiesTarget : Blink {
	private bool isDestroyed = false; // is enemy target destroyed?	
	private HitIndicator hitIndicator; // Hit indicator script
	
	public Transform destroyedPrefab; // destoyed prefab that will be loaded after exploding
	public float destroyedPrefabAppearsTime; // exploding aspect time for enemy to change to destroyedPrefab
		
	private bool isSelectFail = false;

	protected override void Start() {
		base.Start();

		// Checks healthBar object and gets healthbar script if available
		Transform healthBarTransform = myTransform.Find("HealthBarPosition");
		if (healthBarTransform != null) { 
			healthBar = healthBarTransform.GetComponent<HealthBar>();
		}
		#region Hit indicator
		GameObject featureObject = GameObject.FindGameObjectWithTag("Features");
		if (featureObject != null) {
			hitIndicator = featureObject.GetComponent<HitIndicator>();
		}
		#endregion
	}
	
	protected override void Update() {
		// The bar shows only while alive, and the fill is hit points over the original, e.g. 25 of
		// 100 gives 0.25.
		if (healthBar != null && hitPoints > 0)
		{
			healthBar.ShowHealthBar();
			healthBar.UpdateHealthBar(hitPoints / GetOriginalHitPoints());
		}
	}
	
	// method to deal damage to target
	public void HitTarget(float hitForce, Transform enemyTarget, CountAreaDamage.DamageType damageType)
	{
		if (hitPoints > 0) {
			// make me Blink
			HitBlink();
		}
		
		// Decrease hit point
		if (hitPoints - hitForce <= 0.5f) {
			hitPoints = 0.5f;

			GameObject levelEndObject = GameObject.FindGameObjectWithTag("LevelEnd");
			if (levelEndObject != null && !isSelectFail) {
				levelEndObject.GetComponent<LevelEndCheck>().ShowContinue(LevelEndCheck.FailType.FailType_DelayWithTarget);
				return;
			}
		}
		hitPoints -= hitForce;

		// Decrease multiplier points
		LevelStatics.DecreaseMultiplierPoints(GameSettings.enemiesTargetMultiplierPointsDecrease);

		// Update health bar
		if (healthBar != null && hitPoints <= 0)
		{
			healthBar.DeathHealthBar();
			healthBar.UpdateHealthBar(hitPoints / GetOriginalHitPoints());
		}
		
		// flash hit indicators
		if (hitIndicator != null) {
			hitIndicator.FlashIndicators();
		}
		
		// set this object is destroyed
		if (hitPoints <= 0  &&  isDestroyed == false) {
			// The flag makes sure the delayed destroy starts only once, even if hits keep coming.
			isDestroyed = true;
			// Clearing the tag keeps tag searches from finding the target during the destroy
			// delay.
			myTransform.tag = "Untagged";
			
			StartCoroutine(WaitToSetBroken(destroyedPrefabAppearsTime));
		}
	}
	
	// This is here to delay destroyed prefab appearing
	private IEnumerator WaitToSetBroken(float seconds) {
		yield return new WaitForSeconds(seconds);

		if (destroyedPrefab != null) {
			destroyedPrefab = Instantiate(destroyedPrefab, myTransform.position, myTransform.rotation) as Transform;
			// The broken prefab takes the fourth ancestor's rotation only when that whole parent
			// chain exists.
			if (myTransform.parent != null && myTransform.parent.parent != null && myTransform.parent.parent.parent != null && myTransform.parent.parent.parent.parent != null) {
				destroyedPrefab.rotation = myTransform.parent.parent.parent.parent.rotation;
			}
		}

		// destroying object
		Destroy(myTransform.gameObject);
	}
	
    public override void OnDestroy()
    {
        // The health bar object is removed together with this target.
        if (healthBar != null)
	    {
		    Destroy(healthBar.gameObject);
	    }
        base.OnDestroy();
    }
	
	public void SetGotoFail()
	{
		// Zero hit points plus isSelectFail let the next hit go on to destruction instead of
		// stopping at the continue screen.
		SetHitPoints(0);
		isSelectFail = true;
	}
}
