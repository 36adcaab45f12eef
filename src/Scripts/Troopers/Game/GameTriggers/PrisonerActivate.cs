/*
 * Frees prisoners once: the first Activate call clears this object's tag, makes each listed
 * civilian follow the soldiers, and spawns one enemy at each listed spawn point. Later calls do
 * nothing.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Triggers/PrisonerActivate")]
public class PrisonerActivate : MonoBehaviour {
	
	public GameObject[] civilians;
	public GameObject[] enemySpawnPoints;
	
	private bool isActivated = false;
	
	public void Activate(){
		if(!isActivated){
			isActivated = true;
			// If this object carried the PrisonerActivate tag, untagging it keeps it out of the
			// search below.
			transform.tag = "Untagged";
			
			if(civilians != null && civilians.Length > 0){
				for (int i=0; i<civilians.Length; i++) {
					if(civilians[i] != null){
						CharacterCivilianSoldier charCivilian = civilians[i].GetComponent<CharacterCivilianSoldier>();
						if(charCivilian != null){
							charCivilian.StartFollowSoldiers();
						}
					
						// Once no PrisonerActivate-tagged object is left, the level end point for
						// civilian soldiers is enabled; the LevelEnd object must exist at that
						// point.
						GameObject prisonerActivateGO = GameObject.FindGameObjectWithTag("PrisonerActivate");
						if(prisonerActivateGO == null){
							GameObject gobject = GameObject.FindGameObjectWithTag("LevelEnd");
							gobject.transform.GetComponent<LevelEndCheck>().ActivateCivilianSoldierEndPoint();
						}
					
					}
				}
			}
			
			if(enemySpawnPoints != null && enemySpawnPoints.Length > 0){
				for (int i=0; i<enemySpawnPoints.Length; i++) {
					if(enemySpawnPoints[i] != null){
					
						EnemySpawnPoint eSpawn = enemySpawnPoints[i].GetComponent<EnemySpawnPoint>();
						if(eSpawn != null){
							
							eSpawn.SpawnEnemy(true);
						}
					}
				}
			}
		}
	}
}
