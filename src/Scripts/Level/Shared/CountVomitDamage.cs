using UnityEngine;
using System.Collections.Generic;

// The damage of a vomiting zombie's vomit (a trigger; the vomit and its child each have one): a soldier in it
// while the vomit flows is hit by the zombie, at most once a hit cooldown.
[AddComponentMenu("Troopers/Weapons/CountVomitDamage")]
public class CountVomitDamage : MonoBehaviour
{
	public float hitForceFactor = 1.0f;
	public float hitCooldown = 0.5f;
	
	private CharacterEnemyCharge characterEnemyCharge;
	private Dictionary<GameObject, float> lastHitTimes = new Dictionary<GameObject, float>();
	
	public void SetCharacterEnemyCharge(CharacterEnemyCharge zombie)
	{
		characterEnemyCharge = zombie;
	}
	
	void OnTriggerEnter(Collider other)
	{
		HitSoldier(other);
	}
	
	void OnTriggerStay(Collider other)
	{
		HitSoldier(other);
	}
	
	private void HitSoldier(Collider other)
	{
		if(characterEnemyCharge == null || characterEnemyCharge.isDead || !other.CompareTag("Soldier") || !IsVomiting())
		{
			return;
		}
		
		float lastHitTime;
		if(lastHitTimes.TryGetValue(other.gameObject, out lastHitTime) && Time.time - lastHitTime < hitCooldown)
		{
			return;
		}
		lastHitTimes[other.gameObject] = Time.time;
		characterEnemyCharge.VomitHitSoldier(other.gameObject, hitForceFactor);
	}
	
	private bool IsVomiting()
	{
		Transform vomit = transform;
		while(vomit != null && vomit.particleSystem == null)
		{
			vomit = vomit.parent;
		}
		return vomit == null || vomit.particleSystem.isPlaying;
	}
}
