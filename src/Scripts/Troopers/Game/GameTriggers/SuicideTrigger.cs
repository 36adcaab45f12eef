/*
 * Sits on a child of a suicide enemy: when a Soldier or CivilianSoldier enters, the parent's
 * CharacterEnemySuicide, if alive, stops and throws dynamite at it.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Triggers/SuicideTrigger")]
public class SuicideTrigger : MonoBehaviour {
	
	void OnTriggerEnter(Collider other){
		if(other.transform.tag == "Soldier" || other.transform.tag == "CivilianSoldier"){
			
			CharacterEnemySuicide charSuicide = transform.parent.GetComponent<CharacterEnemySuicide>();
			if(charSuicide != null && !charSuicide.isDead){
				charSuicide.StopAndThrowDynamite(other.transform);
			}
		}
	}
}
