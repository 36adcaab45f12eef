/*
 * Trigger volume that, once VehicleBase arms it through isActive, deals 100 kill-zone damage to
 * any entering character and 1000 to any entering animal.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Vehicle/VehicleKillZone")]
public class VehicleKillZone : MonoBehaviour{
	private Transform myTransform;
	
	public bool isActive = false;
	
	void Start () {
		myTransform = transform;
	}
	
	void Update () {
	}
	
	void OnTriggerEnter(Collider other){
		if(isActive){
			CharacterBase cb = other.transform.GetComponent<CharacterBase>();
			if(cb != null){
				cb.HitCharacter(100, myTransform, true, myTransform.position, 0, 0, false, CountAreaDamage.DamageType.VehicleKillZone);
			}
			AnimalBase animalBase = other.transform.GetComponent<AnimalBase>();
			if(animalBase != null){
				animalBase.HitAnimal(1000, myTransform, true, CountAreaDamage.DamageType.VehicleKillZone);
			}
		}
	}
}
