/*
 * Places ground decals (explosion scorches, blood, char and zombie stains, footsteps) from fixed
 * pools of reusable objects. Each pool is a nested Decal that creates all of its objects once in
 * Start and parks them at the origin. It then reuses them in ring order, so once the pool is full
 * each new placement takes over the oldest one. AddDecal drops the requested position straight
 * down onto the ground and hands the hit to the matching pool. Update lets fade-in pools raise
 * alpha and scale each frame, and ResetDecals parks the objects again. The zombie pool is only
 * started, updated and reset when the next mission is a zombie mission.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Props/DecalSystem")]
public class DecalSystem : MonoBehaviour {
	

	public int explosionMax;
	public Transform explosionPrefab;
	private Decal explosion = new Decal();

	public int bloodStainMax;
	public Transform bloodStainPrefab;
	private Decal bloodStain = new Decal();

	public int zombieStainMax = 0;
	public Transform zombieStainPrefab;
	private Decal zombieStain = new Decal();

	public int charStainMax;
	public Transform charStainPrefab;
	private Decal charStain = new Decal();

	public int foodStepMax = 0;
	public Transform foodStepPrefab;
	private Decal foodStep = new Decal();
	public float footStepTimer = 0.8f;

	/// <summary>
	/// A pool must be started before its Update or NewDecal runs. The bool chooses whether its new
	/// decals start transparent and fade in.
	/// </summary>
	void Start (){
		explosion.Start(explosionPrefab, explosionMax, false, DecalType.Grenade);
		bloodStain.Start(bloodStainPrefab, bloodStainMax, true, DecalType.BloodStain);	
		charStain.Start(charStainPrefab, charStainMax, true, DecalType.CharStain);
		// The same zombie-mission check guards Update and ResetDecals, so an unstarted zombie pool
		// is never touched.
		if(MenuProperties.nextMissionIsZombie){
			zombieStain.Start(zombieStainPrefab, zombieStainMax, true, DecalType.ZombieStain);
		}
	}

	void Update (){
		explosion.Update();
		bloodStain.Update();
		charStain.Update();
		if(MenuProperties.nextMissionIsZombie){
			zombieStain.Update();
		}
	}
	
	public void AddDecal(DecalType type, Vector3 pos){
		// On low iPhone generations no decal is placed at all.
		if(GameSettings.IsLowiPhoneGeneration()){
			return;
		}
		
		RaycastHit hit = new RaycastHit();
		
		if(DecalType.Grenade.Equals(type)){
			// Water is in the mask so a ray over water stops at the water surface, and the tag
			// check below drops it instead of marking the ground underneath.
			int layerMask = 1 << LayerMask.NameToLayer("Ground")
						  | 1 << LayerMask.NameToLayer("Water");
			// The ray starts 2 units above pos and runs 7 down, so it finds ground up to 5 units
			// below the point; for pos.y = 10 it covers 12 down to 5.
			if (Physics.Raycast(pos + new Vector3(0, 2, 0), -Vector3.up, out hit, 7, layerMask)){
				if(!hit.transform.tag.Equals("Water")){
					explosion.NewDecal(hit);
				}
			}
		}
		if(DecalType.BloodStain.Equals(type)){
			int layerMask = 1 << LayerMask.NameToLayer("Ground")
							| 1 << LayerMask.NameToLayer("Water");
			if (Physics.Raycast(pos + new Vector3(0, 2, 0), -Vector3.up, out hit, 7, layerMask)){
				if(!hit.transform.tag.Equals("Water")){
					bloodStain.NewDecal(hit);
				}
			}
			
		}
		if(DecalType.ZombieStain.Equals(type)){
			int layerMask = 1 << LayerMask.NameToLayer("Ground")
							| 1 << LayerMask.NameToLayer("Water");
			if (Physics.Raycast(pos + new Vector3(0, 2, 0), -Vector3.up, out hit, 7, layerMask)){
				if(!hit.transform.tag.Equals("Water")){
					zombieStain.NewDecal(hit);
				}
			}
			
		}
		if(DecalType.CharStain.Equals(type)){
			int layerMask = 1 << LayerMask.NameToLayer("Ground")
							| 1 << LayerMask.NameToLayer("Water");
			if (Physics.Raycast(pos + new Vector3(0, 2, 0), -Vector3.up, out hit, 7, layerMask)){
				if(!hit.transform.tag.Equals("Water")){
					charStain.NewDecal(hit);
				}
			}	
		}
		if(DecalType.Footstep.Equals(type)){
			// Footsteps test only Ground, from 1 above through 6, which also reaches 5 below, and
			// have no water check.
			int layerMask = 1 << LayerMask.NameToLayer("Ground");
			if (Physics.Raycast(pos + new Vector3(0, 1, 0), -Vector3.up, out hit, 6, layerMask)){
				foodStep.NewDecal(hit);
			}
		}
	}
	
	/// <summary>
	/// Only the positions and rotations go back to the start; each pool's counter is kept, so the
	/// ring goes on from where it stopped.
	/// </summary>
	public void ResetDecals(){
		explosion.Reset();
		bloodStain.Reset();
		charStain.Reset();
		if(MenuProperties.nextMissionIsZombie){
			zombieStain.Reset();
		}
	}




	/// <summary>
	/// Ring-buffer pool for one decal kind; counter always points at the slot the next NewDecal
	/// will reuse.
	/// </summary>
	public class Decal{

		public DecalType decalType;
		/// <summary>
		/// Pool size; at zero or below, NewDecal and Update return at once.
		/// </summary>
		public int MAX_AMOUNT;
		public Transform objectPrefab;

		private int counter = 0;
		private Transform[] prefabArray;
		private float fade;

		private bool fadeIn;

		/// <summary>
		/// The prefab's own scale, which fade-in growth scales toward as alpha rises.
		/// </summary>
		private float sizeFactorX = 1;
		private float sizeFactorY = 1;
		private float sizeFactorZ = 1;


		/// <summary>
		/// Instantiates all max copies at the origin up front, so the prefab must be set; with max
		/// 0 the array is empty.
		/// </summary>
		public void Start(Transform prefab, int max, bool FadeIn, DecalType decalType){

			this.decalType = decalType;
			fadeIn = FadeIn;
			MAX_AMOUNT = max;
			objectPrefab = prefab;
			prefabArray = new Transform[MAX_AMOUNT];

			sizeFactorX = objectPrefab.localScale.x;
			sizeFactorY = objectPrefab.localScale.y;
			sizeFactorZ = objectPrefab.localScale.z;

			for(int i = 0; i < MAX_AMOUNT; i++){
				prefabArray[i] = Object.Instantiate(objectPrefab, Vector3.zero, objectPrefab.rotation) as Transform;
			}
			fade = 1;
		}
		
		public void Reset(){
			for(int i = 0; i < MAX_AMOUNT; i++){
				prefabArray[i].position = Vector3.zero;
				prefabArray[i].rotation = objectPrefab.rotation;
			}
			fade = 1;
		}
		
		public void NewDecal(RaycastHit hit){
		
			if(MAX_AMOUNT <= 0){
				return;
			}
			
			// A recycled object gets alpha 0 in fade-in pools, so Update can raise it, and alpha 1
			// otherwise.
			Color color = prefabArray[counter].transform.renderer.material.color;
			if(fadeIn){
				color.a = 0;
			}else{
				color.a = 1;
			}
			prefabArray[counter].transform.renderer.material.color = color;
			
			Transform transform = prefabArray[counter];
		
			// Lifted 0.25 above the hit point, turned so its up axis follows the surface normal,
			// then spun by a random angle around that normal.
			transform.position = hit.point + new Vector3(0, 0.25f, 0);
			transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
			transform.Rotate(new Vector3(0, Random.value * 360, 0), Space.Self);
			
			
			// Wraps the ring; with a size of 3 the slots go 0, 1, 2, 0, overwriting the oldest.
			counter ++;
			counter = counter % MAX_AMOUNT;
			fade = 1;
			
		}


		public void Update(){
			
			if(MAX_AMOUNT <= 0){
				return;
			}
			
			int index;
			Color color;
			
			// Alpha rises by 0.25 per second, so a new decal is fully visible after 4 seconds.
			// Scale follows alpha from zero to the prefab's size, except for char stains, which
			// keep their scale.
			if(fadeIn){
				for(int i = 0; i < MAX_AMOUNT; i ++){
					index = i;
					if(i >= MAX_AMOUNT){
						index -= MAX_AMOUNT;
					}
					
					color = prefabArray[index].transform.renderer.material.color;
					if(color.a < 1.0f){
						color.a += Time.deltaTime * 0.25f;
						if(color.a > 1.0f){
							color.a = 1.0f;
						}
						if(decalType != DecalType.CharStain){
							prefabArray[index].transform.localScale = new Vector3(color.a * sizeFactorX, color.a * sizeFactorY, color.a * sizeFactorZ);
						}
						prefabArray[index].transform.renderer.material.color = color;
					}
				}
			}
			
			
			// Takes the slot one past the next one to be reused, wrapping to 0 at the end of the
			// pool.
			index = counter + 1;
			if(index >= MAX_AMOUNT){
				index = 0;
			}
			color = prefabArray[index].transform.renderer.material.color;
			prefabArray[index].transform.renderer.material.color = color;
			color.a -= Time.deltaTime * (1f+1f/3f);
			if(color.a < 0f){
				color.a = 0f;
			}
		}


	}
	
	/// <summary>
	/// Kinds that AddDecal dispatches on.
	/// </summary>
	public enum DecalType{
		Grenade,
		BloodStain,
		Footstep,
		ZombieStain,
		CharStain
	}


}
