/*
 * A parachute drop that, on its first collision, replaces itself with a ground unit built from
 * characterPrefab. While it falls, Update keeps a blob shadow on the Ground layer below it,
 * growing and fading with the height. Entering a Water trigger removes the shadow and switches the
 * landing effect from puff to splash, so the trigger has to fire before the collision for a splash
 * to play. On landing it spawns the effect, then either sets up a soldier and registers it with
 * every enemy, civilian, flame and camera script that tracks soldiers, or sets up an enemy. It
 * then hides its own character and weapon, fades the parachute and destroys itself after
 * destroyParatrooperTime.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Soldier/Paratrooper")]
public class Paratrooper : MonoBehaviour {
	private Transform myTransform;
	
	/// <summary>
	/// Spawned on landing; with isSoldier set it is treated as a soldier, otherwise as an enemy.
	/// </summary>
	public Transform characterPrefab; // character prefab, which will be parachuted and lay east paratrooper
	public Transform puffPrefab; // landing puff prefab
	public Transform splashPrefab; // landing splash prefab
	public Texture snowLandingTexture; // texture of landing in snow
	private Transform landingEffect;
	private bool isCollided;
	
	public float destroyParatrooperTime = 3; // destory paratrooper object after this time after landed
	
	// should i change character into soldier now
	public Transform characterTransformInThisPrefab; // character transform in this prefab
	public Transform weaponTransformInThisPrefab; // weapon transform in this prefab
	/// <summary>
	/// Chooses the landing branch in OnCollisionEnter: true builds a soldier, false builds an
	/// enemy.
	/// </summary>
	public bool isSoldier; // if character and weapon will be removed (set disabled) and my supporter/* scripts and paratrooper object will destroy
	
	// blob shadow
	public Transform blobShadow;
	private Transform myBlobShadow;
	/// <summary>
	/// Lifts the shadow 0.3 units above the ground hit point wherever it is placed.
	/// </summary>
	private Vector3 blobShadowPosition = new Vector3(0, 0.3f, 0);
	/// <summary>
	/// Length of the per-frame ground raycast, and the distance its squared value is divided by to
	/// get the fade and scale ratio.
	/// </summary>
	private float blobMaxDistance = 53f;
	/// <summary>
	/// At a squared-distance ratio of 1 the shadow is 1 + 5 = 6 times its starting scale.
	/// </summary>
	private float blobScaleFactor = 5f;
	private RaycastHit blobHit;
	private Vector3 blobShadowLocalScaleAtStart;
	public float blobShadowSizeFactor = 1;
	
	// Use this for initialization
	void Start() {
		myTransform = transform;
		
		#region Parachute animation
		Transform parachuteTransform = myTransform.Find("parachute");
		if (parachuteTransform != null) {
			parachuteTransform.animation.CrossFade("parachute_idle");
		}
		#endregion

		landingEffect = puffPrefab;

		#region Shill
		// Instantiating blobshadow
		if (blobShadow != null) {
			// Layer mask holding only the Ground layer, so the ray skips every other collider.
			int layer = 1 << LayerMask.NameToLayer("Ground");
			Vector3 point = myTransform.position;
			// A shadow is only created if ground lies within 1000 units below; otherwise
			// myBlobShadow stays null and Update leaves the shadow alone.
			if (Physics.Raycast(point, -Vector3.up, out blobHit, 1000, layer)) {
				myBlobShadow = Instantiate(blobShadow, blobHit.point + blobShadowPosition, myTransform.rotation) as Transform;

				Vector3 shadowScale = myBlobShadow.localScale;
				shadowScale.x *= blobShadowSizeFactor;
				// Copies x into z so the resized shadow keeps a square footprint.
				shadowScale.z = shadowScale.x;
				myBlobShadow.localScale = shadowScale;

				// Base scale that Update multiplies every frame, so the growth never builds up
				// from frame to frame.
				blobShadowLocalScaleAtStart = myBlobShadow.localScale;
			}
		}
		#endregion
	}
	
	// Update is called once per frame
	void Update() 
	{
		#region Shill
		// blob shadow
		if (myBlobShadow != null) {
			// If the ray below misses, the shadow stays at this position just under the
			// paratrooper.
			myBlobShadow.position = myTransform.position + blobShadowPosition;
			
			int layer = 1 << LayerMask.NameToLayer("Ground");
			Vector3 point = myTransform.position + new Vector3(0,3,0);
			// The ray starts 3 units above the paratrooper, so ground slightly above its pivot is
			// still found.
			if (Physics.Raycast(point, -Vector3.up, out blobHit, blobMaxDistance, layer)) {
				myBlobShadow.position = blobHit.point + blobShadowPosition;
				myBlobShadow.rotation = Quaternion.FromToRotation(Vector3.up, blobHit.normal);
				
				// Squared distance, compared with the squared maximum so no square root is needed.
				// Example: 20 units above ground gives 400 / 2809 ≈ 0.14.
				float dist = (blobHit.point - myTransform.position).sqrMagnitude;
				float blobMaxDist = blobMaxDistance * blobMaxDistance;
				if (dist < blobMaxDist) {
					// For the 0.14 example the scale is 1 + 5 × 0.14 ≈ 1.71, and the alpha set
					// below is 1 − 0.14 ≈ 0.86; at ground level these are 1 and 1.
					float scaleFactor = 1 + blobScaleFactor * dist / blobMaxDist;
					Vector3 blobScale = blobShadowLocalScaleAtStart;
					blobScale *= scaleFactor;
					myBlobShadow.localScale = blobScale;
					scaleFactor = 1 - dist / blobMaxDist;
					Color blobColor = myBlobShadow.renderer.material.color;
					blobColor.a = scaleFactor;
					myBlobShadow.renderer.material.color = blobColor;
				} else {
					myBlobShadow.localScale = Vector3.zero;
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Water only changes which effect the later collision spawns; the landing itself still happens
	/// in OnCollisionEnter.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (other.transform.tag == "Water") {
			DestroyBlobShadow();

			landingEffect = splashPrefab;
		}
	}

	void OnCollisionEnter(Collision collision) {
		// Guard so the landing runs once, even when further contacts follow before the destroy
		// delay runs out.
		if (isCollided == false) {
			isCollided = true;

			DestroyBlobShadow();

			// Clearing the tag keeps this object out of tag searches, such as the
			// SoldierParatrooper count in Paratroopers.
			myTransform.tag = "Untagged";

			// The effect is spawned 0.5 units above the contact point and its audio is scaled by
			// the global effect volume.
			Transform particleObject = Instantiate(landingEffect, myTransform.position + new Vector3(0, 0.5f, 0), landingEffect.rotation) as Transform;
			if (particleObject.audio != null) {
				particleObject.audio.volume *= GameSettings.audioEffectVolume;
			}

			ParticleEmitter particleEmitter = particleObject.GetComponent<ParticleEmitter>();
			if (particleEmitter != null) {
				// On snow levels the effect is expected to have a ParticleAnimator and a
				// ParticleRenderer next to its emitter. Every colour key becomes white and the
				// snow texture is used.
				if (GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelType == LevelSettings.LevelType.Snow) {
					Color[] colorAnimation = particleObject.GetComponent<ParticleAnimator>().colorAnimation;
					for (int i = 0; i < colorAnimation.Length; i++) {
						colorAnimation[i] = Color.white;
					}
					particleObject.GetComponent<ParticleAnimator>().colorAnimation = colorAnimation;
					particleObject.GetComponent<ParticleRenderer>().materials[0].mainTexture = snowLandingTexture;
				}
				particleObject.GetComponent<ParticleEmitter>().emit = true;
			}

			// Soldier branch: the new unit gets its stats and is then handed to each scene script
			// that follows or targets soldiers.
			if (isSoldier == true)  {
				// i'm soldier actually
				//---------------------
				
				Transform newCharacterPrefab = Instantiate(characterPrefab, myTransform.position, characterPrefab.rotation) as Transform;
				// An ID of -1 marks the soldier as coming from a paratrooper drop rather than from
				// the stored roster.
				SoldierStatics soldierStatics = newCharacterPrefab.GetComponent<SoldierStatics>();
				if (soldierStatics != null) 
					soldierStatics.SetID(-1);
				Health healthScript = newCharacterPrefab.transform.GetComponent<Health>();
				if (healthScript != null) {
					// Adds the bonus HP for "paratrooper" at the level's current star count on top
					// of the prefab's own hit points.
					healthScript.SetHitPoints(healthScript.hitPoints + SoldierStorage.GetHpIncreaseRelatedToStars("paratrooper", LevelStatics.GetLevelStars()));
				}
				CharacterSoldier characterSoldier = newCharacterPrefab.transform.GetComponent<CharacterSoldier>();
				if (characterSoldier != null) {
					// Adds the purchased speed upgrade to the movement factor.
					characterSoldier.speedMoveFactor += PlayerPurchasedStuff.GetUpgradeValue(PlayerPurchasedStuff.UpgradeType.Speed);
				}
								
				// adding soldier to aircraft user.follow array
				GameObject[] waterObject = GameObject.FindGameObjectsWithTag("Water");
				// Each loop below only reaches objects that already carry that tag at the moment
				// of landing; units spawned later do not know about this soldier.
				for (int i = 0; i < waterObject.Length; i++) {
					ColliderTriggerMovementSpeed aircraftSpeedGenerator = waterObject[i].GetComponent<ColliderTriggerMovementSpeed>();
					if (aircraftSpeedGenerator != null) {
						aircraftSpeedGenerator.AddSoldierToFollowArray(newCharacterPrefab.gameObject);
					}
				}
				
				// adding soldier to enemies observe array
				GameObject[] enemiesObject = GameObject.FindGameObjectsWithTag("Enemy");
				for (int i = 0; i < enemiesObject.Length; i++) {
					CharacterEnemy enemyScript = enemiesObject[i].GetComponent<CharacterEnemy>();
					if (enemyScript != null) {
						enemyScript.AddObserveTarget(newCharacterPrefab.gameObject);
					}
				}
				
				// adding soldier to flame array
				GameObject[] flamethrowerFlamesObject = GameObject.FindGameObjectsWithTag("FlamethrowerFlame");
				for (int i = 0; i < flamethrowerFlamesObject.Length; i++) {
					CountFlameDamage countFlameDamageScript = flamethrowerFlamesObject[i].GetComponent<CountFlameDamage>();
					if (countFlameDamageScript != null) {
						countFlameDamageScript.AddTargetEnemy(newCharacterPrefab.gameObject);
					}
				}
				
				// adding soldier to turret observe array
				GameObject[] enemyGuardsObject = GameObject.FindGameObjectsWithTag("EnemyGuard");
				for (int i = 0; i < enemyGuardsObject.Length; i++) {
					CharacterEnemyGuard characterEnemyGuard = enemyGuardsObject[i].GetComponent<CharacterEnemyGuard>();
					if (characterEnemyGuard != null) {
						characterEnemyGuard.AddObserveTarget(newCharacterPrefab.gameObject);
					}
				}

				// adding soldier to tank turret observe array
				GameObject[] tankTurretsObject = GameObject.FindGameObjectsWithTag("TankTurret");
				for (int index = 0; index < tankTurretsObject.Length; index++) {
					TankTurret tankTurret = tankTurretsObject[index].GetComponent<TankTurret>();
					if (tankTurret != null) {
						tankTurret.AddObserveTarget(newCharacterPrefab.gameObject);
					}
				}

				// adding soldier to technical turret observe array
				GameObject[] technicalTurretsObject = GameObject.FindGameObjectsWithTag("TechnicalTurret");
				for (int index = 0; index < technicalTurretsObject.Length; index++) {
					TechnicalTurret technicalTurret = technicalTurretsObject[index].GetComponent<TechnicalTurret>();
					if (technicalTurret != null) {
						technicalTurret.AddObserveTarget(newCharacterPrefab.gameObject);
					}
				}
								
				// adding soldier to moving barrack observe array
				GameObject[] movingBarracksObject = GameObject.FindGameObjectsWithTag("MovingBarrack");
				for (int index = 0; index < movingBarracksObject.Length; index++) {
					MovingBarrack movingBarrack = movingBarracksObject[index].GetComponent<MovingBarrack>();
					if (movingBarrack != null) {
						movingBarrack.AddObserveTarget(newCharacterPrefab.gameObject);
					}
				}
				
				// adding soldier to civilian follow array
				GameObject[] civiliansObject = GameObject.FindGameObjectsWithTag("Civilian");
				for (int i = 0; i < civiliansObject.Length; i++) {
					CharacterCivilian civilianScript = civiliansObject[i].GetComponent<CharacterCivilian>();
					if (civilianScript != null) {
						civilianScript.AddObserveTarget(newCharacterPrefab.gameObject);
					}
				}

				// making camera follow target
				GameObject[] soldiersObject = GameObject.FindGameObjectsWithTag("Soldier");
				if (soldiersObject != null) {
					CameraFollowTarget cameraFollowTarget = Camera.main.GetComponent<CameraFollowTarget>();
					if (cameraFollowTarget != null) {
						// The camera switches to the new soldier when it has no target or is still
						// following a paratrooper.
						if (cameraFollowTarget.target == null) {
							cameraFollowTarget.SetTarget(newCharacterPrefab);
						} else {
							Paratrooper paratrooperScript = cameraFollowTarget.target.transform.GetComponent<Paratrooper>();
							if (paratrooperScript != null) {
								cameraFollowTarget.SetTarget(newCharacterPrefab);
							} else if (characterSoldier != null && characterSoldier.isDead) {
								cameraFollowTarget.SetTarget(newCharacterPrefab);
							}
						}
					}
				}
				
				// dodging soldiers that are running to far paratrooper
				if (collision.collider.tag == "Soldier") {
					// Landing on a soldier starts a delayed dodge, so the two units separate after
					// 0.5 seconds.
					StartCoroutine(WaitToDodge(0.5f, newCharacterPrefab));
				}
			} else {
				// i'm enemy actually
				//-------------------
				
				Transform enemyGuardPrefab = Instantiate(characterPrefab, myTransform.position, myTransform.rotation) as Transform;
				// Enemy branch: it uses the paratrooper's own rotation, while the soldier branch
				// uses the prefab's rotation.
				CharacterEnemy enemyScript = enemyGuardPrefab.GetComponent<CharacterEnemy>();
				if (enemyScript != null) {
					// A 1000-unit short radius with long/short observing turned on lets the
					// dropped enemy notice targets from almost anywhere.
					enemyScript.observeShortRadius = 1000;
					enemyScript.isLongShortObserve = true;
				}

				// adding enemyguard to flame array
				GameObject[] flamethrowerFlamesObject = GameObject.FindGameObjectsWithTag("FlamethrowerFlame");
				for (int i = 0; i < flamethrowerFlamesObject.Length; i++) {
					CountFlameDamage countFlameDamageScript = flamethrowerFlamesObject[i].GetComponent<CountFlameDamage>();
					if (countFlameDamageScript != null) {
						countFlameDamageScript.AddTargetEnemy(enemyGuardPrefab.gameObject);
					}
				}
			}
			
			// become kinematic on ground
			myTransform.rigidbody.isKinematic = true;
			
			// play landing animation
			Transform parachuteTransform = myTransform.Find("parachute");
			if (parachuteTransform != null) {
				parachuteTransform.animation.CrossFade("parachute_land");
			}
			
			// disabling character and weapon
			characterTransformInThisPrefab.renderer.enabled = false;
			// Both renderers are required; only the parachute stays visible while it fades.
			weaponTransformInThisPrefab.renderer.enabled = false;
			
			// The fade time equals the destroy delay, so the parachute reaches zero alpha as the
			// object is removed.
			iTween.FadeTo(parachuteTransform.gameObject, 0, destroyParatrooperTime);
			
			// wait for for particle to finish and then destroy object 
			Destroy(myTransform.gameObject, destroyParatrooperTime);
		}
	}
	
	// This is here to dodge controlling soldiers that are running to far paratrooper
	private IEnumerator WaitToDodge(float seconds, Transform soldier) {
		// Features-tagged object must hold a SoldierSeparator when this resumes.
		yield return new WaitForSeconds(seconds);
		
		SoldierSeparator soldierSeparator = GameObject.FindGameObjectWithTag("Features").transform.GetComponent<SoldierSeparator>();
		soldierSeparator.Dodge(soldier, true);
	}
	
	// This is here to delay enabling to destroy particle
	private IEnumerator WaitToDestroy(float seconds, Transform someTransform) {
		// Stops emission after the delay: on the transform itself if it has an emitter, otherwise
		// on each direct child, each of which must then have one.
		yield return new WaitForSeconds(seconds);
		if (someTransform != null) {
			ParticleEmitter particleEmitter = someTransform.GetComponent<ParticleEmitter>();
			if (particleEmitter != null) {
				someTransform.GetComponent<ParticleEmitter>().emit = false;
			}
			else {
				int count = someTransform.GetChildCount();
				for (int i = 0; i < count; i++) {
					someTransform.GetChild(i).GetComponent<ParticleEmitter>().emit = false;
				}
			}
		}
	}
	
	// method to destroy blob shadow
	public void DestroyBlobShadow() {
		// destory blobshadow
		if (myBlobShadow != null) {
			// Reading renderer.material gives this object's own material instance, which is
			// destroyed separately so it is not left behind after the shadow object is gone.
			if (myBlobShadow.renderer != null && myBlobShadow.renderer.material != null) {
				Destroy(myBlobShadow.renderer.material);
			}
			Destroy(myBlobShadow.gameObject);
		}
	}
}
