using UnityEngine;

// A box of spare parts (tag "RepairBox"): shot or blown up, it repairs the soldiers' vehicles.
[AddComponentMenu("Troopers/Props/RepairBox")]
public class RepairBox : Blink
{
	public Transform explosionPrefab;
	public float explosionYIncrement = 2.0f;
	
	private bool isDestroyed;
	
	public void HitBox(float hitForce, Transform attacker, CountAreaDamage.DamageType damageType)
	{
		if(isDestroyed)
		{
			return;
		}
		
		HitBlink();
		hitPoints -= hitForce;
		if(healthBar != null)
		{
			if(hitPoints <= 0)
			{
				healthBar.DeathHealthBar();
			}
			else
			{
				healthBar.ShowHealthBar();
			}
			healthBar.UpdateHealthBar(hitPoints / GetOriginalHitPoints());
		}
		
		if(hitPoints <= 0)
		{
			isDestroyed = true;
			if(explosionPrefab != null)
			{
				Transform explosion = Instantiate(explosionPrefab, myTransform.position + new Vector3(0, explosionYIncrement, 0), explosionPrefab.rotation) as Transform;
				if(explosion.audio != null)
				{
					explosion.audio.volume *= GameSettings.audioEffectVolume;
					explosion.audio.Play();
				}
			}
			
			GameObject[] soldierVehicles = GameObject.FindGameObjectsWithTag("SoldierVehicle");
			for(int i = 0; i < soldierVehicles.Length; i++)
			{
				SoldierTechnical soldierTechnical = soldierVehicles[i].GetComponent<SoldierTechnical>();
				if(soldierTechnical != null && !soldierTechnical.isDead)
				{
					soldierTechnical.AddHitPoints(soldierTechnical.GetOriginalHitPoints() * GameSettings.hpFromRepairBox);
					soldierTechnical.ShowHealthBar();
				}
			}
			
			Destroy(myTransform.gameObject);
		}
	}
}
