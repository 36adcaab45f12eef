/*
 * Drops paratroopers above a living soldier and reports how many soldiers the level has and may
 * have. The cap comes from a per-level table, plus one when specialists are full. The current
 * count adds living Soldier-tagged characters to paratroopers still in the air.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Soldier/Paratroopers")]
public class Paratroopers : MonoBehaviour {	
	public Transform paratrooperPrefab;
	private int maxSoldierCount;
	
	// Use this for initialization
	void Start () {
		// The table is indexed by levelNumber − 1, so level 1 reads entry 0.
		maxSoldierCount = SoldiersGlobalData.soldierCountInLevel[GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelNumber - 1];
		if (PlayerPurchasedStuff.IsSpecialistsFull()) {
			maxSoldierCount++;
		}
	}
	
	// paratrooper soldier
	public void CallParatrooper(int yIncreaseFactor) {
		// At least one Soldier-tagged object must exist; the drop is placed above the first one
		// found.
		GameObject soldier = GameObject.FindGameObjectWithTag("Soldier");
		CallParatrooper(soldier.transform.position, yIncreaseFactor);
		
		SoldierSeparator soldierSeparator = GameObject.FindGameObjectWithTag("Features").transform.GetComponent<SoldierSeparator>();
		soldierSeparator.Dodge(soldier.transform, false);
	}
	
	void CallParatrooper(Vector3 target, int yIncreaseFactor) {
		Vector3 targetPosition = target;
		// Each step of yIncreaseFactor adds 24 units, so factor 2 drops 48 units above the base
		// air-drop height and stacks several drops.
		targetPosition.y += GameSettings.airDropYValue + 24 * yIncreaseFactor;
		Transform paratrooper = Instantiate(paratrooperPrefab, targetPosition, paratrooperPrefab.rotation) as Transform;		
		SpawnSoldiersToStart.SetStarsRelatedSettingsToSoldier(paratrooper, "paratrooper");
		SpawnSoldiersToStart.SetUpgradesToSoldier(paratrooper);
	}

	// gets soldier count in level
	public int GetSoldierCount() {
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		GameObject[] paratroopers = GameObject.FindGameObjectsWithTag("SoldierParatrooper");
		int soldierCount = 0;
		for (int i = 0; i < soldiers.Length; i++) { if (soldiers[i].GetComponent<CharacterBase>() != null && soldiers[i].GetComponent<CharacterBase>().isDead == false) soldierCount++; }
		// Every object still tagged as an airborne paratrooper counts, because Paratrooper clears
		// its tag only on landing.
		for (int i = 0; i < paratroopers.Length; i++) { soldierCount++; }
		return soldierCount;
	}

	// gets soldier count that we can have in level
	public int GetMaxSoldierCount() {
		return maxSoldierCount;
	}
}
