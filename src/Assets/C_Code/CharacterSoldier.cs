/*
 * Drives a soldier character on top of CharacterBase. It applies a uniform texture and picks move
 * or idle crossfades on each physics step. It can also switch into cheer, idle or random animation
 * loops that suspend the base update. StopMoving flags the other soldiers, and each of them halts
 * only after a stopWaitingTime countdown and once it is within stopDistance of its movement
 * target. Grenade and bazooka launches start above the squad's average position, or above the
 * soldier the camera follows. Hits are ignored during a timed no-damage window and otherwise flash
 * the hit indicator.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Soldier/CharacterSoldier")]
public class CharacterSoldier : CharacterBase 
{
	/// <summary>
	/// Length in seconds of the physics-step countdown in LateStopMoving. It is also the value the
	/// counter is reset to after a halt.
	/// </summary>
	private float stopWaitingTime = 1.5f;
	/// <summary>
	/// Compared squared against the distance to movementTarget, so 12 means a halt within 12 units
	/// (144 squared).
	/// </summary>
	private float stopDistance = 12;
	
	//Priate
	private bool shouldStop = false;
	private float stopWaitingTimeCounter;
	
	private HitIndicator hitIndicator;
	
	public HealthParticle healthParticle;
	
	/// <summary>
	/// Set by the three Start...Animation methods, and nothing shown here clears it. While it is
	/// true, Update skips base.Update and FixedUpdate skips movement and base.FixedUpdate.
	/// </summary>
	public bool isEndAnimationOn = false;
	/// <summary>
	/// Counts switches in the end-animation loop: even values pick idle, odd values pick a cheer,
	/// and the loop stops at 10.
	/// </summary>
	private int animationCounter = 0;
	private CameraFollowTarget cameraFollowTarget;

	private bool isNoDemage = false;
	/// <summary>
	/// Once set true by setUniform before Start runs, Start leaves the uniform alone instead of
	/// applying the GameSettings camo.
	/// </summary>
	private bool useCustomUniform = false;
	/// <summary>
	/// Specialists are left untouched. Every material on child "Cylinder002" whose name contains
	/// "soldier_final" gets the loaded texture as _MainTex. For "Uniforms/uniform_17", an instance
	/// of the "wushi_tou" prefab is also parented to the head bone with an identity local
	/// transform.
	/// </summary>
	public void setUniform(string UniformTex, bool CustomUniform){
		useCustomUniform = CustomUniform;
		if(!isSpecialist){
			Transform myMesh = myTransform.FindChild("Cylinder002");
			if(myMesh != null){
				for(int i=0; i<myMesh.renderer.materials.Length; i++){
					if(myMesh.renderer.materials[i].name.Contains("soldier_final")){
						myMesh.renderer.materials[i].SetTexture("_MainTex",(Texture2D)Resources.Load(UniformTex,typeof(Texture2D)) );
					}
				}
			}
			if(UniformTex.Equals("Uniforms/uniform_17")){						
				Transform head_gun_position = transform.FindChild("root_bone/spine_bone/head_bone");
				GameObject soldierObject = (GameObject)Instantiate(Resources.Load("wushi_tou") as GameObject);
				soldierObject.transform.parent = head_gun_position;
				soldierObject.transform.localScale = Vector3.one;
				soldierObject.transform.localPosition = Vector3.zero;
				soldierObject.transform.localRotation = Quaternion.identity;
			}
		}				
	}

	//Unity
	override protected void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	override protected void Start ()
	{
		base.Start();
		// Starting the counter full makes the first LateStopMoving wait the whole stopWaitingTime.
		stopWaitingTimeCounter = stopWaitingTime;
		
		GameObject features = GameObject.FindGameObjectWithTag("Features");
		if (features != null)
		{
			hitIndicator = features.GetComponent<HitIndicator>();
		}
		
		Transform myHealthUp = myTransform.Find("HealthUp");
		if (myHealthUp != null)
		{
			healthParticle = myHealthUp.GetComponent<HealthParticle>();
		}
		if (Camera.main != null)
		{
			cameraFollowTarget = Camera.main.GetComponent<CameraFollowTarget>();
		}
		// Objects whose root name contains "LuckyGuess" keep their current texture.
		if(!useCustomUniform && !transform.root.name.Contains("LuckyGuess")){
			setUniform(GameSettings.camoTextureName,false);
		}
		if(myTag == Blink.MyTags.Soldier)
		{
			// Weapon properties are applied only to non-specialist soldier-tagged characters, and
			// only when an equip weapon type is chosen.
			if(WeaponsManager.EquipWeapons != WeaponsManager.WeaponsType.None &&!isSpecialist)
			{
				WeaponEquip.SetWeaponProperty(this);
			}
		}
	}
	
	override protected void Update ()
	{
		if (!isEndAnimationOn)
		{
			base.Update();
		}
	}
	
	override protected void FixedUpdate ()
	{
		// Picks up the follow script later if Camera.main was missing at Start.
		if (cameraFollowTarget == null && LevelStatics.myMainCamera != null)
		{
			cameraFollowTarget = LevelStatics.myMainCamera.GetComponent<CameraFollowTarget>();
		}
		if (!isEndAnimationOn)
		{
			// Dead or covering soldiers keep whatever animation is playing. A soldier that is
			// shooting but not moving keeps its shooting animation.
			if (!isDead && !isCover)
			{
				if (isMoving)
				{
					animation.CrossFade("move");
				}
				else if (!isShooting)
				{
					animation.CrossFade(idleAnimationName);
				}
			}
			
			if (shouldStop)
			{
				LateStopMoving();
			}
			
			base.FixedUpdate();
		}
		else
		{
			// Runs on every physics step of the end animation: water walking is switched off and
			// every playing audio on Water-tagged objects is stopped.
			WaterWalkOff();
			
			GameObject[] waterGameObjects = GameObject.FindGameObjectsWithTag("Water");
			for (int i = 0; i < waterGameObjects.Length; i++)
			{
				if (waterGameObjects[i].audio != null && waterGameObjects[i].audio.isPlaying)
				{
					waterGameObjects[i].audio.Stop();
				}
			}
		}
	}
	
	public void StartEndAnimation()
	{
		string cheerAnimationName = "cheer";
		// The AnimationState converts to true only when a "cheer2" clip exists, and it is then
		// chosen half the time.
		if (animation["cheer2"] && UnityEngine.Random.value > 0.5f)
		{
			cheerAnimationName = "cheer2";
		}
		isEndAnimationOn = true;
		animation.CrossFade(cheerAnimationName);
		
		// Copying the soldier's own height into the camera position makes LookAt turn the soldier
		// only around the vertical axis.
		Vector3 cameraPosition = Camera.mainCamera.transform.position;
		cameraPosition.y = myTransform.position.y;
		myTransform.LookAt(cameraPosition);
		
		// Random.value lies in 0..1, so the first switch comes after 1 to 2 seconds.
		StartCoroutine(WaitToChangeEndAnimation(UnityEngine.Random.value + 1));
	}
	
	public void StartSpecialAnimation()
	{
		string soldierAnimationName = "cheer";
		if (animation["cheer2"] && UnityEngine.Random.value > 0.5f)
		{
			soldierAnimationName = "cheer2";
		}
		isEndAnimationOn = true;
		animation.CrossFade(soldierAnimationName);
		
		// Plays a single cheer, then falls back to idle after 2 to 3 seconds. isEndAnimationOn
		// stays true, so base updates remain suspended.
		StartCoroutine(WaitToChange(UnityEngine.Random.value + 2));
	}
	
	public void StartRandomAnimation()
	{
		string animationName = "idle";
		
		// A value below 0.3 picks move, below 0.7 idle, and otherwise cheer. The delay before the
		// next pick is Random.value plus randomNum, e.g. idle waits 5 to 6 s and cheer 0.5 to 1.5
		// s. The loop repeats through WaitToChangeRandomAnimation without end.
		float random = UnityEngine.Random.value;
		float randomNum = 5f;
		if(random < 0.3f){
			animationName = "move";
		}
		else if(random < 0.7f){
			animationName = "idle";
		}
		else {
			animationName = "cheer";
			randomNum = 0.5f;
		}
		
		// A missing clip falls back to idle.
		if (!animation[animationName])
		{
			animationName = "idle";
		}
		
		isEndAnimationOn = true;
		animation.CrossFade(animationName);
		
		StartCoroutine(WaitToChangeRandomAnimation(UnityEngine.Random.value + randomNum));
	}
	
	private IEnumerator WaitToChangeRandomAnimation(float time)
	{
		yield return new WaitForSeconds(time);
		StartRandomAnimation();
	}
	
	private IEnumerator WaitToChange(float time)
	{
		yield return new WaitForSeconds(time);
		animation.CrossFade(idleAnimationName);
	}
	
	private IEnumerator WaitToChangeEndAnimation(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		// Counter values 0, 2, … 8 pick idle and 1, 3, … 9 pick a cheer. After the switch at
		// counter 9 it reaches 10 and no further coroutine starts, so the loop ends on a cheer.
		if (animationCounter % 2 == 0)
		{
			animation.CrossFade(idleAnimationName);
		}
		else
		{
			string cheerAnimationName = "cheer";
			if (animation["cheer2"] && UnityEngine.Random.value > 0.5f)
			{
				cheerAnimationName = "cheer2";
			}
			animation.CrossFade(cheerAnimationName);
		}
		
		animationCounter++;
		
		if (animationCounter < 10)
		{
			StartCoroutine(WaitToChangeEndAnimation(UnityEngine.Random.value + 1));
		}
	}
	
	public void StopMoving()
	{
		// Every other soldier-tagged object that has a CharacterSoldier is only flagged and stops
		// later through LateStopMoving. This soldier stops at once.
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		for (int i = 0; i < soldiers.Length; i++)
		{
			if (myTransform.gameObject != soldiers[i])
			{
				CharacterSoldier characterSoldier = soldiers[i].GetComponent<CharacterSoldier>();
				if (characterSoldier != null)
				{
					characterSoldier.shouldStop = true;
				}
			}
		}
		
		isMoving = false;
	}
	
	/// <summary>
	/// Counts down by fixedDeltaTime. Once the count runs out, it checks distance on every step
	/// without resetting, so it halts on the first step within stopDistance. The counter is
	/// refilled only when the halt happens.
	/// </summary>
	private void LateStopMoving()
	{
		if (stopWaitingTimeCounter > 0)
		{
			stopWaitingTimeCounter -= Time.fixedDeltaTime;
		}
		else
		{
			if ((movementTarget - myTransform.position).sqrMagnitude < stopDistance * stopDistance)
			{
				stopWaitingTimeCounter = stopWaitingTime;
				
				isMoving = false;
				shouldStop = false;
			}
		}
	}
	
	/// <summary>
	/// Nothing happens without a seeker. With useSoldierCompleteFunction, isMoving is set only when
	/// SoldierCompleteFunction receives an error-free path, and resetOldPath has no effect.
	/// Otherwise the old path is cleared before the request, the waypoint is reset after it, and
	/// movement starts at once. The movement target is set in both branches.
	/// </summary>
	public void StartMoving(Vector3 target, bool resetOldPath, bool useSoldierCompleteFunction)
	{
		if (seeker != null)
		{
			if(useSoldierCompleteFunction)
			{
				seeker.StartPath(myTransform.position, target, SoldierCompleteFunction, -1);
			}	
			else
			{				
				if (resetOldPath)
				{
					path = null;
				}
				
				seeker.StartPath(myTransform.position, target, MyCompleteFunction, -1);
				
				if (resetOldPath)
				{
					currentWaypoint = 0;
				}
				
				isMoving = true;
				shouldStop = false;
			}
			
			SetMovementTarget(target);
		}
		
	}
	
	public void SoldierCompleteFunction(Pathfinding.Path p)
	{
		if (!p.error)
		{
			path = p;
			// Begins at index 2, skipping the path's first two points.
			currentWaypoint = 2;
			isMoving = true;
			shouldStop = false;
		}
	}
	
	public void StartMovingSeparation(Vector3 randomisation, bool resetOldPath)
	{
		if (seeker != null)
		{
			if (resetOldPath)
			{
				path = null;
			}
			
			// The path starts from the current position shifted by randomisation and leads to the
			// already stored movement target.
			seeker.StartPath(myTransform.position + randomisation, GetMovementTarget(), MyCompleteFunction, -1);
			
			if (resetOldPath)
			{
				currentWaypoint = 0;
			}
			
			isMoving = true;
			shouldStop = false;
		}
	}
	
	public void SetShootingDirectionTarget(Transform target)
	{
		isShooting = true;
		SetShootingTarget(target);
	}
	
	public override void ThrowGrenade(Vector3 startPosition, Transform shooter, Vector3 target, float accuracy)
	{
		// Replaces the launch origin with the average soldier position raised by 6, e.g. soldiers
		// at x=0 and x=10 give x=5. A soldier followed by the camera overrides this with its own
		// position plus 6. With no soldiers, nothing is thrown.
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		if (soldiers.Length > 0)
		{
			Vector3 averageSoldierPosition = soldiers[0].transform.position;
			for (int i = 1; i < soldiers.Length; i++)
			{
				averageSoldierPosition += soldiers[i].transform.position;
			}
			averageSoldierPosition /= soldiers.Length;
			
			averageSoldierPosition.y += 6;
			
			if (cameraFollowTarget != null)
			{
				for (int i = 0; i < soldiers.Length; i++)
				{
					if (soldiers[i].transform == cameraFollowTarget.target)
					{
						averageSoldierPosition = soldiers[i].transform.position + new Vector3(0, 6, 0);
					}
				}
			}
			
			base.ThrowGrenade(averageSoldierPosition, shooter, target, accuracy);
		}
	}
	
	public override void FireBazooka(Transform startPointTransform, Transform shooter, Vector3 target, float accuracy)
	{
		// Works like ThrowGrenade but raises the origin by 9, lowered by 3 when MM.getAppid() is
		// "9188". The scene object "ShootingTargetSpecial" is moved there, turned toward the
		// target and passed to the base as the start transform.
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		if (soldiers.Length > 0)
		{
			Vector3 averageSoldierPosition = soldiers[0].transform.position;
			for (int i = 1; i < soldiers.Length; i++)
			{
				averageSoldierPosition += soldiers[i].transform.position;
			}
			averageSoldierPosition /= soldiers.Length;
			
			averageSoldierPosition.y += 9;
			
			if (cameraFollowTarget != null)
			{
				for (int i = 0; i < soldiers.Length; i++)
				{
					if (soldiers[i].transform == cameraFollowTarget.target)
					{
						averageSoldierPosition = soldiers[i].transform.position + new Vector3(0, 9, 0);
					}
				}
			}
			
			if (MM.getAppid().Equals("9188")){
				averageSoldierPosition.y -= 3;
			}
			
			Transform specialTransform = GameObject.Find("ShootingTargetSpecial").transform;
			specialTransform.position = averageSoldierPosition;
			specialTransform.LookAt(target);
			
			base.FireBazooka(specialTransform, shooter, target, accuracy);
		}
	}
	
	public override void HitCharacter(float hitForce, Transform enemyTarget, bool showHit, Vector3 hitOrExplosionPosition, float hitPhysicalForceForward, float hitPhysicalForceUp, bool isBullet, CountAreaDamage.DamageType damageType)
	{
		if(isNoDemage){//无敌状态下不收到伤害
			return;
		}
		base.HitCharacter(hitForce, enemyTarget, showHit, hitOrExplosionPosition, hitPhysicalForceForward, hitPhysicalForceUp, isBullet, damageType);
		
		// The indicator flashes only after the base has applied the hit.
		if (hitIndicator != null)
		{
			hitIndicator.FlashIndicators();
		}
	}
	
	//无敌控制-----------------
	public void setNoDemageState(float time){
		// With overlapping calls, the first timer to finish turns the no-damage state off, even if
		// a later call asked for longer.
		isNoDemage = true;
		StartCoroutine(setDemageNormal(time));
	}
	private IEnumerator setDemageNormal(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		isNoDemage = false;
	}
	
	public override void OnDestroy()
	{
		// Reading renderer.materials yields per-renderer material instances, and these are
		// destroyed explicitly along with the soldier.
		Transform myMesh = myTransform.FindChild("Cylinder002");
		if (myMesh != null)
		{
			for (int i = 0; i < myMesh.renderer.materials.Length; i++)
			{
				Destroy(myMesh.renderer.materials[i]);
			}
		}
		
		base.OnDestroy();
	}
	
	public override void WaterWalkOn()
	{
		base.WaterWalkOn();
	}
	
	public override void WaterWalkOff()
	{
		base.WaterWalkOff();
	}
}
