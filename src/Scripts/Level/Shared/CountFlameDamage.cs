using UnityEngine;

// The damage of a flame-thrower flame (tag "FlamethrowerFlame"): while the flame burns it hurts, every flame damage
// cooldown, the characters of the other side in front of it within its length.
[AddComponentMenu("Troopers/Weapons/CountFlameDamage")]
public class CountFlameDamage : MonoBehaviour
{
	public float flameLength = 12.0f;
	public float flameAngle = 25.0f;
	
	private Transform owner;
	private bool isSoldierFlame;
	private GameObject[] targetEnemies = new GameObject[0];
	private float damageCooldownCounter;
	
	public void SetCharacterSoldierScript(CharacterSoldierFlamer characterSoldierFlamer)
	{
		SetOwner(characterSoldierFlamer.transform, true);
	}
	
	public void SetCharacterSoldierScript(Transform soldier)
	{
		SetOwner(soldier, true);
	}
	
	public void SetCharacterEnemyScript(CharacterEnemyFlamer characterEnemyFlamer)
	{
		SetOwner(characterEnemyFlamer.transform, false);
	}
	
	private void SetOwner(Transform flamer, bool isSoldier)
	{
		owner = flamer;
		isSoldierFlame = isSoldier;
		targetEnemies = new GameObject[0];
		string[] tags = isSoldier ? new string[] { "Enemy", "EnemyGuard" } : new string[] { "Soldier", "CivilianSoldier", "Civilian" };
		for(int i = 0; i < tags.Length; i++)
		{
			GameObject[] found = GameObject.FindGameObjectsWithTag(tags[i]);
			for(int j = 0; j < found.Length; j++)
			{
				AddTargetEnemy(found[j]);
			}
		}
	}
	
	public void AddTargetEnemy(GameObject target)
	{
		GameObject[] targets = new GameObject[targetEnemies.Length + 1];
		targetEnemies.CopyTo(targets, 0);
		targets[targetEnemies.Length] = target;
		targetEnemies = targets;
	}
	
	void Update()
	{
		if(owner == null || (particleEmitter != null && !particleEmitter.emit))
		{
			return;
		}
		
		damageCooldownCounter -= Time.deltaTime;
		if(damageCooldownCounter > 0)
		{
			return;
		}
		damageCooldownCounter = GameSettings.flameDamageCooldown;
		
		for(int i = 0; i < targetEnemies.Length; i++)
		{
			if(targetEnemies[i] == null || isSoldierFlame == IsSoldierSide(targetEnemies[i]))
			{
				continue;
			}
			CharacterBase character = targetEnemies[i].GetComponent<CharacterBase>();
			Vector3 toTarget = targetEnemies[i].transform.position - transform.position;
			if(character == null || character.isDead || toTarget.sqrMagnitude > flameLength * flameLength
				|| Vector3.Angle(transform.forward, toTarget) > flameAngle)
			{
				continue;
			}
			character.HitCharacter(GameSettings.flameDamage, owner, true, transform.position, 0, 0, false, CountAreaDamage.DamageType.Flamethrower);
		}
	}
	
	private bool IsSoldierSide(GameObject target)
	{
		return target.CompareTag("Soldier") || target.CompareTag("CivilianSoldier") || target.CompareTag("Civilian");
	}
}
