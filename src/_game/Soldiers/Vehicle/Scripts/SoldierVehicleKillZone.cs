/*
 * A trigger zone under a vehicle. While the parent SoldierTechnical is moving, any character,
 * explosive barrel or animal entering the zone takes 1000 damage tagged as VehicleKillZone, with
 * this zone's transform as the source. Awake caches the transform and Start finds the parent
 * vehicle.
 */
using UnityEngine;



[AddComponentMenu( "Troopers/Soldier/SoldierVehicleKillZone" )]
public class SoldierVehicleKillZone : MonoBehaviour
{
	Transform myTransform;
	SoldierTechnical soldierTechnical;


	void Awake()
	{
		myTransform = transform;
	}


	void Start()
	{
		// The parent must carry SoldierTechnical.
		soldierTechnical = transform.parent.GetComponent<SoldierTechnical>();
	}


	void OnTriggerEnter( Collider other )
	{
		if (soldierTechnical.isMoving) {
			CharacterBase targetCharacter = other.transform.GetComponent<CharacterBase>();
			if(targetCharacter != null){
				targetCharacter.HitCharacter(1000, myTransform, true, myTransform.position, 0, 0, false ,CountAreaDamage.DamageType.VehicleKillZone);

			}

			// Each check is separate, so a collider with several of these components is hit once
			// per component.
			ExplosiveBarrel barrel = other.transform.GetComponent<ExplosiveBarrel>();
			if(barrel != null){
				barrel.HitBarrel(1000, CountAreaDamage.DamageType.VehicleKillZone);
			}

			AnimalBase animalBase = other.transform.GetComponent<AnimalBase>();
			if(animalBase != null){
				animalBase.HitAnimal(1000, myTransform, true, CountAreaDamage.DamageType.VehicleKillZone);

			}
		}
	}
}
