/*
 * Starts the listed vehicles the first time a collider with a CharacterSoldier enters, and ignores
 * later entries. With useAnimation set, each vehicle's animation plays. Otherwise TriggerVehicle
 * is called on its VehicleMove. Vehicles that report themselves already triggered are skipped.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Triggers/VehicleActivateTrigger")]
public class VehicleActivateTrigger : MonoBehaviour {
	
	private bool isTriggered;
	
	public Transform[] vehicles;
	public string animationString;
	
	public bool useAnimation = true;
	
	public bool showGizmo = true;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
		if(!isTriggered){
			CharacterSoldier characterSoldier = other.transform.GetComponent<CharacterSoldier>();
			if(characterSoldier != null){
				isTriggered = true;
			
				if(vehicles != null){
					for (int i=0; i<vehicles.Length; i++) {
						if(vehicles[i] != null){
							
							if(useAnimation){
								VehicleBase vehicle = vehicles[i].GetComponent<VehicleBase>();
								if(vehicle != null && !vehicle.IsVehicleTriggered()){
									// An empty animationString plays the default clip instead of a
									// named one.
									if(animationString != string.Empty){
										vehicles[i].animation.Play(animationString);
									}
									else{
										vehicles[i].animation.Play();
									}
								}
							}
							else{
								VehicleMove vehicle = vehicles[i].GetComponent<VehicleMove>();
								if(vehicle != null && !vehicle.IsTriggered()){
									vehicle.TriggerVehicle();
								}
							}
						
						}
					}
				}
			}
		}
	}
}
