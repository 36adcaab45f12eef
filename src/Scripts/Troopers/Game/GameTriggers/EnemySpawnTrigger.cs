/*
 * Spawns enemies in timed waves once activated, either by a Soldier-tagged collider entering the
 * trigger or by a call to Trigger(). While active, with enemies left and the level running, each
 * frame notifies the level music and either counts the cooldown down or starts a wave. A wave
 * plays the parent's animation and schedules a delayed spawn at every spawn point that has an
 * EnemySpawnPoint. Each spawned enemy may then be sent to the next unused waypoint.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Triggers/EnemySpawnTrigger")]
public class EnemySpawnTrigger : MonoBehaviour {
	
	private bool isActive;
	
	public float delayToSpawn = 0.5f;
	public float spawnCooldown = 5f;
	
	public int enemyCount = 5;
	
	public Transform[] spawnPoints;
	/// <summary>
	/// Starts at zero, so the first wave begins on the first active frame; later waves wait
	/// spawnCooldown seconds (5 by default).
	/// </summary>
	private float spawnCooldownCounter;
	
	public Transform[] enemyWaypoints;
	/// <summary>
	/// Next waypoint to hand out: each spawned CharacterEnemyNormal takes one in spawn order, and
	/// enemies spawned after all waypoints are used get none.
	/// </summary>
	private int enemyWaypointIndex = 0;
	
	private LevelMusic levelMusic;
	
	public bool showGizmo = true;
	
	void Start(){
		GameObject levelMusicBGO = GameObject.FindGameObjectWithTag("LevelMusic");
		if(levelMusicBGO != null){
			levelMusic = levelMusicBGO.GetComponent<LevelMusic>();
		}
	}
	
	void Update () {
		if(isActive && enemyCount > 0 && LevelStatics.isLevelGameOn){
			if(levelMusic != null){
				levelMusic.TriggerAction();
			}
			
			// The counter is reset before the wave is scheduled, so the next wave comes
			// spawnCooldown seconds after this one.
			if(spawnCooldownCounter <= 0){
				spawnCooldownCounter = spawnCooldown;
					
				for (int i=0; i<spawnPoints.Length; i++) {
					if(spawnPoints[i] != null){
					
						EnemySpawnPoint eSpawn = spawnPoints[i].GetComponent<EnemySpawnPoint>();
						if(eSpawn != null){
							
							transform.parent.animation.Play();
							StartCoroutine(WaitToSpawn(delayToSpawn, eSpawn));
						}
					}
				}
			}
			else{
				SpawnCooldownCounter();
			}
		}
	}
	
	IEnumerator WaitToSpawn(float seconds, EnemySpawnPoint enemySpawnPoint){
		yield return new WaitForSeconds(seconds);
		
		
		Transform enemy = enemySpawnPoint.SpawnEnemy(true);
		// The count drops once per spawn point in a wave, after the delay, not once per wave.
		enemyCount -= 1;
		
		if(enemyWaypoints.Length > enemyWaypointIndex && enemy != null){
			CharacterEnemyNormal characterEnemyNormal = enemy.GetComponent<CharacterEnemyNormal>();
			if(characterEnemyNormal != null){
				
				// The move order is sent 0.7 s later, and WaitToGoPoint checks the enemy again
				// because it may have been destroyed by then.
				StartCoroutine(WaitToGoPoint(0.7f, characterEnemyNormal, enemyWaypoints[enemyWaypointIndex].position));
				enemyWaypointIndex++;
			
			}
		}
	}
	
	IEnumerator WaitToGoPoint(float seconds, CharacterEnemyNormal characterEnemyNormal, Vector3 pointPosition){
		yield return new WaitForSeconds(seconds);
		
		if(characterEnemyNormal != null){
			characterEnemyNormal.GoToPoint(pointPosition);
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(!isActive){
			if(other.transform.tag == "Soldier"){
				isActive = true;
			}
		}
	}
	
	void SpawnCooldownCounter(){
		spawnCooldownCounter -= Time.deltaTime;
	}
	
	public void Trigger(){
		isActive = true;
	}
	
	public void DeactivateBarracks(){
		isActive = false;
	}
	
	public bool IsTriggered(){
		return isActive;
	}
}
