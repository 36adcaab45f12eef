/*
 * Collectible snowman that is removed at Start if its ID has already been collected. When its
 * Health drops to zero, HitSnowman records the ID as collected and plays an explosion whose volume
 * falls off with camera distance. It then awards command points, moves itself to the Default
 * layer, rescans the pathfinding graph over its bounds and destroys itself.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Props/Snowman")]
public class Snowman : MonoBehaviour {

	private Transform myTransform;
	private bool isDestroyed = false;
	public Transform explosionPrefab;
	private Health health;
	public int snowmanID = 0;
	public float commandPointsYIncrement = 5;
	public float fake3DAudioVolumeMaxAttack = 1.0f;
	public float fake3DAudioDistanceMaxAttack = 75.0f;


	private void Awake(){
		myTransform = transform;
	}

	private void Start(){
		health = myTransform.GetComponent<Health>();
		// Already-collected IDs are destroyed on load, so each snowman ID can be collected only
		// once.
		if(Snowmans.IsCollectedSnowman(snowmanID)){
			Object.Destroy(transform.gameObject);
		}
	}

	private void Update(){
	
	}

	public void HitSnowman(float hitForce, CountAreaDamage.DamageType damageType){
		// Without a Health component, hits are ignored.
		if(health != null){
	
			health.hitPoints -= hitForce;
			
			if(health.hitPoints <= 0 && !isDestroyed){
	
				isDestroyed = true;
				Snowmans.AddSnowmanToIsCollected(snowmanID);
	
	
				if(explosionPrefab != null){
					Transform explosionTransform = Object.Instantiate(explosionPrefab, myTransform.position, explosionPrefab.rotation) as Transform;
					if(explosionTransform.audio != null){
						// Volume falls with squared camera distance; with max volume 1 and
						// distance 75, a camera 37.5 away gives 1 × (1 − 0.25) = 0.75 before the
						// effects-volume setting.
						explosionTransform.audio.volume = (fake3DAudioVolumeMaxAttack * (1 - (LevelStatics.myMainCamera.transform.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMaxAttack * fake3DAudioDistanceMaxAttack))) * GameSettings.audioEffectVolume;
						explosionTransform.audio.Play();
					}
				}


				LevelStatics.AddCommandPoints(GameSettings.GetCommandPointsValue(CommandPoints.CommandPointsType.Snowman), myTransform.position, commandPointsYIncrement, CommandPoints.CommandPointsType.Snowman);
				
				if(myTransform.collider != null){
				
					Bounds originalBounds = myTransform.collider.bounds;
					// Moves the snowman to layer 0 before the rescan instead of removing its
					// collider.
					transform.gameObject.layer = 0;	//Default
					
					AstarPath.active.UpdateGraphs(originalBounds);
					
				}
				Destroy(myTransform.gameObject);
			}
		}
	}


}
