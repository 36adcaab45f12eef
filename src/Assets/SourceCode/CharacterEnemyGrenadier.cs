/*
 * Drives a grenade-throwing enemy. It finds a target, charges it along refreshed paths and, within
 * throwDistance, stops to throw. Update runs two states. In the charge state the enemy keeps its
 * suicide target valid and moving toward it. In the throw state, entered through
 * StopAndThrowGrenade, the throw animation and sound start once, then the enemy waits
 * throwCooldown seconds while facing the target. A coroutine releases a physics grenade partway
 * through the clip, hides the in-hand model and shows it again later. Targets come from
 * ObserveTargets or from an outside SetSuicideTargetAndCharge call.
 */
using System.Collections;
using UnityEngine;
using Pathfinding;
//<summary>
//Manages grenade-throwing enemies.
//</summary>
[AddComponentMenu("Troopers/Enemy/CharacterEnemyGrenadier")]
public class CharacterEnemyGrenadier : CharacterEnemy
{	
	//public float values
	public float suicidePathfindingCooldown=1;
		
	//private float values
	private Transform suicideTarget;
	/// <summary>
	/// Throw range in units; compared squared (35² = 1225) and also used to scale throw force.
	/// </summary>
	private float throwDistance=35.0f;
	/// <summary>
	/// Seconds spent in the throw state before the enemy resumes moving.
	/// </summary>
	private float throwCooldown=3.0f;
	
	//bool values
	private bool suicideCharge;
	/// <summary>
	/// Reset to 0 by StopAndThrowGrenade, so the first charge frame after a throw requests a fresh
	/// path immediately.
	/// </summary>
	private float suicidePathfindingCooldownCounter;
	
	private bool isThrowGrenade;//throw grenade?
	/// <summary>
	/// Makes sure the animation, sound and release coroutine start only once per throw state.
	/// </summary>
	private bool isGrenadeThrown;//is grenade thrown
	
	private Transform throwTarget;//throw grenade this target
	
	private float throwCooldownCounter;//cooldown after each grenade throw

	/// <summary>
	/// The in-hand model is hidden when the physics grenade is spawned and shown again half a clip
	/// later.
	/// </summary>
	public Transform grenadeInHand;//created grenade is shown only after it is thrown
	public Transform grenade;//grenade
	 
	public bool isExploded;//is exploded
			
	public Transform throwAudioPosition;//grenade audio
	
	public AudioClip[] throwAudioClips;//grenade throw random audio if exists

	/// <summary>
	/// Stored unscaled in Start so that each throw can reapply the global effect volume without
	/// compounding it.
	/// </summary>
	private float throwAudioOriginalVolume;//grenade audio original volume
	
	//Override default start for more control
	protected override void Start()
	{
		// On 3-star levels both path speeds are multiplied by the hard factor before base.Start.
		int levelStarsTemp = LevelStatics.GetLevelStars();
		switch (levelStarsTemp)
		{
			case 3:
				 this.astarSpeed = this.astarSpeed * GameSettings.enemyAstarSpeedFactorHard;
				 this.astarSpeedWater = this.astarSpeedWater * GameSettings.enemyAstarSpeedFactorHard;
				 break;
		}
		// Starts the counter at the full cooldown, so the first throw state lasts throwCooldown
		// seconds.
		throwCooldownCounter=throwCooldown;
		if(this.animation["throw"]!=null)
		{
			this.animation["throw"].layer=10;
		}
		if(this.throwAudioPosition!=null)
		{
			if(this.throwAudioPosition.audio!=null)
			{
				this.throwAudioOriginalVolume=this.throwAudioPosition.audio.volume;
				this.throwAudioPosition.audio.volume*=GameSettings.audioEffectVolume;//fake3d soundsystem
			}
		}
		base.Start();
	}
	//Override default update for more control
	protected override void Update()
	{
		
		// Nothing but base.Update runs while the enemy is dead or wounded or the level is not
		// running.
		if((!isDead)&&(!isWounded)&&(LevelStatics.isLevelGameOn))
		{
			if(isMoving)
			{
				this.animation.CrossFade("run");//runing animation
			}
			if(!isThrowGrenade)
			{
				if(suicideCharge)
				{
					if(this.suicideTarget==null)
					{
						this.suicideCharge=false;
					}
					else
					{
						CharacterBase tempSuicideTargetCharacterBase=this.suicideTarget.GetComponent<CharacterBase>();
						SoldierTechnical tempSuicideTargetSoldierTechnical=this.suicideTarget.GetComponent<SoldierTechnical>();
						EnemiesTarget tempSuicideTest=this.suicideTarget.GetComponent<EnemiesTarget>();
						// A target stays valid while it is an alive, unwounded character, an alive
						// technical, or any object with EnemiesTarget; otherwise the charge ends.
						if(((tempSuicideTargetCharacterBase!=null)&&(tempSuicideTargetCharacterBase.isDead==false)&&(tempSuicideTargetCharacterBase.isWounded==false))||((tempSuicideTargetSoldierTechnical!=null)&&(tempSuicideTargetSoldierTechnical.isDead==false))||(tempSuicideTest!=null))//isn't target dead
						{
							if(this.levelMusic!=null)
							{
								this.levelMusic.TriggerAction();
							}
							SetMovementTarget(this.suicideTarget.position);
							SuicidePathfindingCooldownCounter();
							// Paths are re-requested every suicidePathfindingCooldown seconds, or
							// sooner when the current path's waypoints run out.
							if(this.suicidePathfindingCooldownCounter<=0.0f)
							{
								this.suicidePathfindingCooldownCounter=this.suicidePathfindingCooldown;
						        path = null;
								seeker.StartPath (myTransform.position, this.suicideTarget.position, MyCompleteFunction, -1);
					        	currentWaypoint = 0;
							}
							else if(path!=null)
							{
								if(currentWaypoint>=path.vectorPath.Length)
								{
									path = null;
									seeker.StartPath (myTransform.position, this.suicideTarget.position, MyCompleteFunction, -1);
						        	currentWaypoint = 0;
								}
							}
							isMoving=true;
							// Within 35 units, and only when the on-screen check allows it, the
							// enemy faces the target on the horizontal plane and enters the throw
							// state.
							if((this.suicideTarget.position-this.myTransform.position).sqrMagnitude<=this.throwDistance*this.throwDistance)
							{
								if(LevelStatics.myMainCamera!=null)
								{
									Vector3 tempCheckCanShootRendererPosition=(this.checkCanShootRenderer!=null)?LevelStatics.myMainCamera.WorldToViewportPoint(this.checkCanShootRenderer.transform.position):Vector3.zero;
									if((this.checkCanShootRenderer==null)||((checkCanShootRenderer!=null)&&(checkCanShootRenderer.isVisible==true)&&(Functions.CheckCanEnemyShoot(tempCheckCanShootRendererPosition,GameSettings.EnemyCancelShootingType.Character))))
									{
										Vector3 tempSuicideTargetPosition=this.suicideTarget.position;
										tempSuicideTargetPosition.y=this.myTransform.position.y;
										this.myTransform.LookAt(tempSuicideTargetPosition);
										StopAndThrowGrenade(this.suicideTarget);
										ShowHealthBar();
									}
								}
							}
						}
						else
						{
							suicideCharge=false;
						}
					}
				}
				else if(isObserving)//is observiong towards enemies
				{
					ObservingCooldownCounter();
					if(observingCooldownCounter<=0.0f)
					{
						observingCooldownCounter=observingCooldown;
						ObserveTargets();
					}
				}
			}
			else
			{
				if(isGrenadeThrown==false)
				{
					isGrenadeThrown=true;
					// Release happens at 32% of the throw clip, e.g. 0.32 s into a 1 s clip;
					// StopAll cuts the run animation.
					StartCoroutine(WaitToHideAndThrowGrenade(this.animation["throw"].length*0.32f));
					this.animation["throw"].wrapMode=(WrapMode.Once);
					this.animation.Play("throw",PlayMode.StopAll);
					if(this.throwAudioPosition!=null)
					{
						// A random clip is chosen only when any are assigned; otherwise the audio
						// source's current clip plays.
						if(throwAudioClips!=null&&throwAudioClips.Length>0)
						{
							int randomThrowSoundIndex=Functions.GetRandomIndexFromArray(throwAudioClips.Length);
							this.throwAudioPosition.audio.clip=throwAudioClips[randomThrowSoundIndex];
						}
						this.throwAudioPosition.audio.volume= throwAudioOriginalVolume*GameSettings.audioEffectVolume;//fake3d soundsystem
						this.throwAudioPosition.audio.Play();
					}
				}
				// Stays in the throw state until the counter runs out, then resets it and resumes
				// the charge; isMoving is set so the run animation restarts.
				if(throwCooldownCounter<=0.0f)
				{
					throwCooldownCounter=throwCooldown;
					isThrowGrenade=false;
					isGrenadeThrown=false;
					isMoving=true;
				}
				else
				{
					if(updateLookAtSkipCounter%GameSettings.updateLookAtSkipCount==0)
					{
						if(this.throwTarget!=null)
						{
							Vector3 tempThrowtargetPosition=this.throwTarget.position;
							tempThrowtargetPosition.y=this.myTransform.position.y;
							this.myTransform.LookAt(tempThrowtargetPosition);
						}
					}
					throwCooldownCounter-=Time.deltaTime;
				}
			}
		}

		base.Update();
	}
	private void SetGrenadeRenderer(bool enabled)
	{
		if(this.grenadeInHand!=null)
		{
			this.grenadeInHand.renderer.enabled=enabled;
		}
	}
	private IEnumerator WaitToHideAndThrowGrenade(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		// The grenade is skipped if the target disappeared during the windup.
		if((this.grenadeInHand!=null)&&(this.throwTarget!=null))
		{
			Transform tempGrenade=(Transform)Instantiate(this.grenade,this.grenadeInHand.position,this.grenadeInHand.rotation);
			tempGrenade.GetComponent<AreaDamage>().SetShooter(this.myTransform);
			Rigidbody dynamiteRigidBody=tempGrenade.GetComponent<Rigidbody>();
			if(dynamiteRigidBody!=null)
			{
				// Aims 20 units above a point within ±10 units of the target on x and z, so throws
				// arc and scatter.
				Vector3 direction=(new Vector3((this.throwTarget.position.x+UnityEngine.Random.Range(-10.0f,10.0f)),this.throwTarget.position.y+20.0f,(this.throwTarget.position.z+UnityEngine.Random.Range(-10.0f,10.0f)))-tempGrenade.position).normalized;
				// Force scales with squared distance relative to throw range: a target at 17.5
				// units gives a ratio of 0.25, so 550 to 750 instead of 2200 to 3000.
				dynamiteRigidBody.AddForce(direction*(UnityEngine.Random.Range(2200.0f,3000.0f)*((this.throwTarget.position-tempGrenade.position).sqrMagnitude/(this.throwDistance*this.throwDistance))));
				dynamiteRigidBody.AddTorque(tempGrenade.TransformDirection(Vector3.up)*4000.0f);
			}
			// Every spawned grenade is destroyed 6 seconds later, whatever its own components do.
			Destroy((UnityEngine.Object)tempGrenade.gameObject,6.0f);
			SetGrenadeRenderer(false);
			StartCoroutine(WaitToShowGrenade(this.animation["throw"].length*0.5f));
		}
	}
	private IEnumerator WaitToShowGrenade(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		SetGrenadeRenderer(true);
	}
	//time between new path finds
	private void SuicidePathfindingCooldownCounter()
	{
		this.suicidePathfindingCooldownCounter-=Time.deltaTime;
	}
	
	//if suicide enemies are triggered, this is called from SuicideTrigger script in prefab
	public void SetSuicideTargetAndCharge(Transform target)
	{
		this.suicideTarget=target;
		this.suicideCharge=true;
	}
	
	private void ObserveTargets()
	{
		// Overwrites the current target with whatever the search returns.
		this.suicideTarget=Observe();
		if(this.suicideTarget!=null)
		{
			if(this.levelMusic!=null)
			{
				this.levelMusic.TriggerAction();
			}
			this.suicideCharge=true;
			// Enables the child SuicideTrigger when found. An immediate throw in range also needs
			// that child, and it skips the on-screen check used in Update.
			Transform tempSuicideTransform=this.myTransform.Find("SuicideTrigger");
			if(tempSuicideTransform!=null)
			{
				SuicideTrigger tempSuicideTrigger=tempSuicideTransform.GetComponent<SuicideTrigger>();
				if(tempSuicideTrigger!=null)
				{
					tempSuicideTrigger.enabled=true;
				}
				if((this.suicideTarget.position-this.myTransform.position).sqrMagnitude<=this.throwDistance*this.throwDistance)
				{
					Vector3 tempSuicideTargetPosition=this.suicideTarget.position;
					tempSuicideTargetPosition.y=this.myTransform.position.y;
					this.myTransform.LookAt(tempSuicideTargetPosition);
					StopAndThrowGrenade(this.suicideTarget);
				}
			}
		}
	}

	public void StopAndThrowGrenade(Transform target)
	{
		this.throwTarget=target;
		this.isThrowGrenade=true;
		// Stops the charge and enters the throw state; Update's throw branch handles the rest.
		this.isMoving=false;
		this.suicidePathfindingCooldownCounter=0.0f;
	}
	
	private IEnumerator WaitToDestroy(float seconds,Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
		if(someTransform!=null)
		{
			// After the delay, switches off emission on the transform's own emitter, or else on
			// each direct child's emitter; every child is assumed to have one.
			ParticleEmitter tempPE=someTransform.GetComponent<ParticleEmitter>();
			if(tempPE!=null)
			{
				someTransform.GetComponent<ParticleEmitter>().emit=false;
			}
			else
			{
				int childCount=someTransform.GetChildCount();
				for(int i=0;i<childCount;i++)
				{
					someTransform.GetChild(i).GetComponent<ParticleEmitter>().emit=false;
				}
			}
		}
	}
}
