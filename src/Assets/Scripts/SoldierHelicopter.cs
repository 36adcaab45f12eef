/*
 * Flies a hovering gunship. Each frame it follows the ground height, turns toward a shooting
 * target or along its travel direction, and moves either while a touch is held or toward a point
 * set by GotoPoint. Shooting state from CharacterBase is armed from outside through the Set
 * methods. Update counts down the cooldowns and calls Shoot, which fires through ShootBullet until
 * shootCount runs out and then starts a round cooldown. Start must run before tap flight, because
 * it squares the distances that Update compares with squared magnitudes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoldierHelicopter : CharacterBase
{
	public bool					isTapMoving;			// For move logic.
	public bool					isStationaryMoving;		// For move logic.
	/// <summary>
	/// Turns on when the held touch lies outside the lower-middle strip of the screen, so the craft
	/// yaws toward its travel direction.
	/// </summary>
	public bool					isRotating;				// For move logic.
	/// <summary>
	/// While set, Update turns the craft toward shootingTarget and skips steering turns. A new
	/// touch clears it unless a round is being fired.
	/// </summary>
	public bool					isLookingShootingTarget;

	private float				moveSpeed					= 40.0f;
	private float				minMoveSpeed;
	private float				endSlowSpeedDistance		= 12.0f;
	public float				heightDamping				= 2.0f;
	private float				stopMovingDistance			= 1.0f;

	private float				rotationSpeed				= 1.0f;

	private Vector3				endPoint;

	/// <summary>
	/// Beyond this horizontal distance the craft looks straight at endPoint. Start squares this
	/// value to 2500 and the next one to 900; 900 is where forward blending gives way to backward
	/// blending.
	/// </summary>
	private float				forwardTiltDistance			= 50.0f;	// Flight direction tilting.
	private float				normalTiltDistance			= 30.0f;
	/// <summary>
	/// Start does not square this value, so the squared distance pull is compared against 20
	/// directly.
	/// </summary>
	private float				backwardTiltDistance		= 20.0f;
	/// <summary>
	/// These two points are fixed on the first tap-move frame. The normal point lies 30 units
	/// beyond endPoint along the level line from the craft. The backward point starts 4 units
	/// higher and lies only 15 units past, so looking at it raises the nose.
	/// </summary>
	private Vector3				normalTiltLookAtPoint;
	private Vector3				backwardTiltLookAtPoint;
	private bool				isLookAtPointsSet;

	private RaycastHit			moveHit					= new RaycastHit();
	private int					moveLayerMask;
	private Vector3				positionCorrectionFromGround	= new Vector3(0.0f, 20.0f, 0.0f);

	private ShuffleBag			shootingShuffleBag;
	private Vector3				movementDirection;
	private Vector2				zeroMovePosition;


	void Awake()
	{
		myTransform	= transform;

		GameObject featuresObject	= GameObject.FindGameObjectWithTag("Features");
		if(featuresObject != null)
		{
			soldierShoot	= featuresObject.GetComponent<SoldierShoot>();
		}
	}

	void Start()
	{
		endSlowSpeedDistance	*= endSlowSpeedDistance;	// To fix "sqr" magnitude usage.
		forwardTiltDistance		*= forwardTiltDistance;
		normalTiltDistance		*= normalTiltDistance;

		// Get floor height.
		moveHit			= new RaycastHit();
		moveLayerMask	= (1 << LayerMask.NameToLayer("Ground"));

		// Casting from 100 units above, over 1000 units, finds the ground even if the craft starts
		// below it; on a miss the position is left as placed.
		if(Physics.Raycast(myTransform.position + new Vector3(0.0f, 100.0f, 0.0f), Vector3.down, out moveHit, 1000.0f, moveLayerMask))
		{
			myTransform.position	= moveHit.point + positionCorrectionFromGround;
		}

		// Barrel.
		barrel	= myTransform.Find("Barrel");
		// The unscaled volume is kept so that ShootBullet can reapply the current effect volume on
		// each shot without compounding the scale.
		if(barrel != null && barrel.audio != null)
		{
			barrelAudioOriginalVolume	= barrel.audio.volume;
			barrel.audio.volume 		*= GameSettings.audioEffectVolume;
		}

		// Actual target offset.
		shootingShuffleBag	= new ShuffleBag();
		// Adds the same five values on each side of zero, with second arguments 20, 12, 9, 6 and
		// 3. For example, angle 12 gives 0, 3, 4, 6 and 12 and their negatives. With angle 0 the
		// bag stays empty.
		if(shootingShuffleAngle != 0.0f)
		{
			shootingShuffleBag.Add(0.0f, 20);
			shootingShuffleBag.Add(shootingShuffleAngle * 0.25f, 12);
			shootingShuffleBag.Add(shootingShuffleAngle / 3.0f, 9);
			shootingShuffleBag.Add(shootingShuffleAngle * 0.5f, 6);
			shootingShuffleBag.Add(shootingShuffleAngle, 3);

			shootingShuffleBag.Add(0.0f, 20);
			shootingShuffleBag.Add(-shootingShuffleAngle * 0.25f, 12);
			shootingShuffleBag.Add(-shootingShuffleAngle / 3.0f, 9);
			shootingShuffleBag.Add(-shootingShuffleAngle * 0.5f, 6);
			shootingShuffleBag.Add(-shootingShuffleAngle, 3);
		}

		zeroMovePosition		= new Vector2(Screen.width * 0.5f, Screen.height * 0.25f);
	}

	// Update is called once per frame
	void Update ()
	{
		if(isDead || !LevelStatics.isLevelGameOn) return;

		if(shootingTarget != null)
		{
			if(isLookingShootingTarget || isShooting)
			{
				// The target is levelled to the craft's height minus 2, so the slerped turn is
				// mostly yaw with a slight downward pitch.
				Vector3 targetPos	= shootingTarget.position;
				targetPos.y			= myTransform.position.y;
				targetPos.y			-= 2.0f;
				var m_Rotation		= Quaternion.LookRotation((targetPos - myTransform.position).normalized);

				myTransform.rotation	= Quaternion.Slerp(myTransform.rotation, m_Rotation, Time.deltaTime * rotationSpeed);
			}
		}

		// Shooting.
		if(isShooting)
		{
			// The round cooldown must run out before the per-shot cooldown counts; each time the
			// per-shot counter expires, one Shoot fires.
			if(shootingRoundCooldownCounter <= 0.0f)
			{
				if(shootingCooldownCounter <= 0.0f)
				{
					float shootCooldown		= 1.0f;

					shootingCooldownCounter	= shootingCooldown / shootCooldown;
					Shoot();
				}
				else
				{
					shootingCooldownCounter	-= Time.deltaTime;
				}
			}
			else
			{
				shootingRoundCooldownCounter	-= Time.deltaTime;
			}
		}

		// For move logic.
		movementDirection	= myTransform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0.0f, Input.GetAxis("Vertical")));
		movementDirection	= movementDirection.normalized;
		movementDirection.y	= 0.0f;

		// For single touch move logic.
		if(Input.touchCount == 1)
		{
			var touch			= Input.touches;

			if(touch[0].phase == TouchPhase.Began)
			{
				// A new touch gives turning back to the player by dropping the target lock, unless
				// a round is in progress.
				if(isLookingShootingTarget && !isShooting)
				{
					isLookingShootingTarget	= false;
				}
			}
			else if(touch[0].phase == TouchPhase.Moved || touch[0].phase == TouchPhase.Stationary)
			{
				isTapMoving			= false;
				isStationaryMoving	= true;

				// The direction is the touch offset from zeroMovePosition, with screen y as
				// forward. A touch straight above that point flies forward; one to its right flies
				// right.
				movementDirection	= myTransform.TransformDirection(new Vector3(touch[0].position.x - zeroMovePosition.x, 0.0f, touch[0].position.y - zeroMovePosition.y));
				movementDirection	= movementDirection.normalized;
				movementDirection.y	= 0.0f;

				// Turning is on in the upper half, or in the lower half more than 10% of the width
				// from centre. For example, on a 1000 px wide screen a lower-half touch at x 400
				// to 600 moves without turning.
				if(touch[0].position.y > Screen.height * 0.5f ||
					(touch[0].position.y < Screen.height * 0.5f &&
					(touch[0].position.x > Screen.width * 0.5f + Screen.width * 0.1f ||
					touch[0].position.x < Screen.width * 0.5f - Screen.width * 0.1f)))
				{
					isRotating			= true;
				}
				else
				{
					isRotating			= false;
				}

			}
			else
			{
				isStationaryMoving	= false;
				isRotating			= false;
			}
		}

		// Get floor height.
		if(Physics.Raycast(myTransform.position + new Vector3(0.0f, 100.0f, 0.0f), Vector3.down, out moveHit, 1000.0f, moveLayerMask))
		{
			Vector3 newPosition	= moveHit.point + positionCorrectionFromGround;

			myTransform.position	= Vector3.Lerp(myTransform.position, newPosition, heightDamping * Time.deltaTime);
		}


		if(!isLookingShootingTarget && isRotating)
		{
			// The aim point is 20 units ahead along movementDirection and 5 units down, so the
			// nose dips about 14 degrees while steering.
			Vector3		targetDirection			= (myTransform.position + new Vector3(0.0f, -5.0f, 0.0f) + movementDirection * 20.0f - myTransform.position).normalized;
			Quaternion	newTargetRotation		= Quaternion.LookRotation(targetDirection);

			myTransform.rotation				= Quaternion.Slerp(myTransform.rotation, newTargetRotation, Time.deltaTime * rotationSpeed);
		}

		// On stationary move.
		if(isStationaryMoving)
		{
			myTransform.Translate(movementDirection * Time.deltaTime * moveSpeed, Space.World);	// Height position
		}

		// Target point move logic.
		if(isTapMoving)
		{
			Vector3		_lookAtPoint			= endPoint;
			Vector3		_curPostion				= myTransform.position;
			float		pull					= 0.0f;

			if(!isLookAtPointsSet)
			{
				isLookAtPointsSet			= true;
				// Normal.
				_lookAtPoint.y				= myTransform.position.y;
				normalTiltLookAtPoint		= _lookAtPoint + (_lookAtPoint - myTransform.position).normalized * 30.0f;
				// Backwards.
				_lookAtPoint.y				= myTransform.position.y + 4.0f;
				backwardTiltLookAtPoint		= _lookAtPoint + (_lookAtPoint - myTransform.position).normalized * 15.0f;
			}

			_curPostion.y		= endPoint.y;	// Check only horizontal position.
			_lookAtPoint		= endPoint;
			pull				= (_lookAtPoint - _curPostion).sqrMagnitude;

			// pull is the squared horizontal distance; at 50 units or more (2500) the craft looks
			// straight at endPoint.
			if(pull >= forwardTiltDistance)
			{
				// Keep forward.
			}
			else if(pull >= normalTiltDistance)
			{
				// t runs from 0 at pull 2500 to 1 at pull 900. For example, pull 1700 gives t 0.5,
				// halfway between endPoint and normalTiltLookAtPoint.
				_lookAtPoint	= Vector3.Lerp(_lookAtPoint, normalTiltLookAtPoint, 1.0f - (pull - normalTiltDistance) / (forwardTiltDistance - normalTiltDistance));
			}
			else if(pull >= backwardTiltDistance)
			{
				// t runs from 0 at pull 900 to 1 at pull 20, swinging the look point from the
				// normal tilt point to the backward one.
				_lookAtPoint	= Vector3.Lerp(normalTiltLookAtPoint, backwardTiltLookAtPoint, 1.0f - (pull - backwardTiltDistance) / (normalTiltDistance - backwardTiltDistance));
			}
			else
			{
				// Below pull 20 the look point swings back from the backward point to the normal
				// point, reaching it at pull 0.
				_lookAtPoint	= Vector3.Lerp(backwardTiltLookAtPoint, normalTiltLookAtPoint, 1.0f - pull / backwardTiltDistance);
			}
			
			Vector3		lookVector			= (_lookAtPoint - myTransform.position).normalized;
			var			newTargetRotation	= Quaternion.LookRotation(lookVector);

			if(!isLookingShootingTarget)
			{
				myTransform.rotation			= Quaternion.Slerp(myTransform.rotation, newTargetRotation, Time.deltaTime * rotationSpeed);
			}

			if((endPoint - _curPostion).sqrMagnitude < stopMovingDistance * stopMovingDistance)
			{
				isTapMoving					= false;
			}
			else
			{
				float		newMoveSpeed	= moveSpeed;

				pull						= (endPoint - _curPostion).sqrMagnitude;
				// Inside 12 units (144 squared) speed falls linearly in pull toward minMoveSpeed,
				// which is never assigned and so stays 0. For example, at 6 units pull is 36, t is
				// 0.75 and Lerp(40, 0, 0.75) gives 10.
				if(pull <= endSlowSpeedDistance)
				{
					newMoveSpeed			= Mathf.Lerp(newMoveSpeed, minMoveSpeed, 1.0f - (pull / endSlowSpeedDistance));
				}

				myTransform.Translate((endPoint - _curPostion).normalized * Time.deltaTime * (newMoveSpeed), Space.World);	// Height position!
			}
		}

	}

	public void GotoPoint(Vector3 point)
	{
		isTapMoving			= true;
		endPoint			= point;
		isLookAtPointsSet	= false;
	}
	
	/// <summary>
	/// Called from Update once both cooldowns have expired. A target that is dead and not wounded
	/// ends shooting. Otherwise a shot fires while shootCount is positive, and an exhausted count
	/// starts the round cooldown, hides the target's AttackIndicator and stops. With no barrel
	/// nothing fires and isShooting stays set.
	/// </summary>
	void Shoot()
	{
		if(shootingTarget != null)
		{
			CharacterBase	cBase	= shootingTarget.GetComponent<CharacterBase>();

			if(cBase != null && cBase.isDead && !(cBase.isWounded))
			{
				isShooting		= false;

				return;
			}

			if(barrel != null)
			{
				if(shootCount > 0)
				{
					// Shoot!
					ShootBullet();
				}
				else
				{
					shootingRoundCooldownCounter	= shootingRoundCooldown;
					AttackIndicator		indicator	= shootingTarget.GetComponent<AttackIndicator>();

					if(indicator != null)
					{
						indicator.Hide();
					}

					isShooting						= false;
				}
			}
		}
		else
		{
			isLookingShootingTarget			= false;
			isShooting						= false;
			shootingRoundCooldownCounter	= shootingRoundCooldown;
		}
	}

	void ShootBullet()
	{
		if(shootingTarget != null)
		{
			var		target			= shootingTarget.transform.position;

			if(shootingTarget.collider != null){
				// The aim point is raised to half the collider height, or to a tenth of it for the
				// Mig tag. For example, height 10 gives +5 normally and +1 for Mig; without a
				// collider the point is raised by 1.
				target.y			+= shootingTarget.collider.bounds.size.y * 0.5f;

				if(shootingTarget.CompareTag("Mig"))
				{
					target.y		-= shootingTarget.collider.bounds.size.y * 0.5f;
					target.y		+= shootingTarget.collider.bounds.size.y * 0.1f;
				}
			}
			else{
				target.y++;
			}

			// Actual targating.
			barrel.LookAt(target);

			float			randomOffAngle		= shootingShuffleBag.Next();
			barrel.Rotate(0, randomOffAngle, 0);
			barrel.Rotate(0, -randomOffAngle, 0);

			canHitWounded		= false;

			// Random shoot sound.
			if(shootAudioClips != null && shootAudioClips.Length > 0)
			{
				int		max				= shootAudioClips.Length;
				int		random			= Functions.GetRandomIndexFromArray(max);
				barrel.audio.clip		= shootAudioClips[random];
			}

			barrel.audio.volume				= barrelAudioOriginalVolume * GameSettings.audioEffectVolume;
			barrel.audio.Play();

			shootCount--;
		}
	}

	IEnumerator WaitToSetMuzzleEmit(float seconds)
	{
		yield return new WaitForSeconds(seconds);
	}

	/// <summary>
	/// These three setters arm a round from outside. They do not set isShooting, which Update needs
	/// before any shot fires.
	/// </summary>
	public void SetShootingTarget(Transform target)
	{
		shootingTarget				= target;
	}
	
	public void SetShootCount(int val)
	{
		shootCount					= val;
	}
	
	public void SetShootingCooldownCounter(float val)
	{
		shootingCooldownCounter		= val;
	}

	/// <summary>
	/// Spawns a grenade 12 units above startPosition, launches it toward a point above the target,
	/// spins it with two equal torques, and explodes it six seconds later through
	/// WaitToExplodeGrenade.
	/// </summary>
	public void ThrowGrenade(Vector3 startPosition, Transform shooter, Vector3 target, float accuracy)
	{
		// Coordinate refinement

		startPosition						+= new Vector3(0.0f, 12.0f, 0.0f);			// 多加一个高度值，防止投弹坐标低了，导致出界

		Transform	grenadeObject			= (Transform)GameObject.Instantiate(soldierShoot.grenadePrefab, startPosition, soldierShoot.grenadePrefab.rotation);
		grenadeObject.GetComponent<AreaDamage>().SetShooter(shooter);

		var			rigidBody				= grenadeObject.GetComponent<Rigidbody>();
		if(rigidBody != null)
		{
			// Calculate the force applied to the grenade.
			float	surportForce			= Vector3.Distance(grenadeObject.position, target);
			if(surportForce > 60.0f) surportForce = 60.0f;
			Vector3	addForceTarget			= new Vector3(target.x, target.y + surportForce, target.z);
			Vector3	addForceDirection		= (addForceTarget - grenadeObject.position).normalized;
			
			// Base 6500 plus bonuses for short throws and for targets above the start. For
			// example, a target 25 units away and not higher gives 6500 + 1500 + 1875 = 9875, and
			// the applied force is 9875 * 25 / 140, about 1763. At 40 units or more with no height
			// gain only 6500 remains.
			float	reactionSpeed           = 6500 + 
				(target.y > startPosition.y ? (target.y - startPosition.y > 2.5f ? 2.5f : target.y - startPosition.y) * (400.0f * (1.0f - surportForce * 0.01f + (surportForce < 30.0f ? surportForce * 0.01f * 2.0f : 0) + (surportForce < 20.0f ? surportForce * 0.01f * 8.0f : 0))) : 0) + //向下投掷和平地
					(surportForce < 40.0f ? 2000 * (1.0f - surportForce * 0.01f) : 0) + //降低长距离投掷稳定性
					(surportForce < 30.0f ? 2500 * (1.0f - surportForce * 0.01f) : 0) ;//建筑抛物线调整
			
			rigidBody.AddForce(addForceDirection * (reactionSpeed * (surportForce / 140.0f)));
			rigidBody.AddTorque(grenadeObject.TransformDirection(Vector3.up) * 4000.0f);
			rigidBody.AddTorque(grenadeObject.TransformDirection(Vector3.left) * 4000.0f);
		}

		StartCoroutine(WaitToExplodeGrenade(6.0f, grenadeObject));
	}
	
	/// <summary>
	/// Moves the shared ShootingTargetSpecial object 15 units above the start point and points it
	/// at target to orient the rocket. It then pushes the rocket forward by bazookaRelativeForce
	/// and destroys it after bazookaExplosionTime. The helper object stays where it was moved.
	/// </summary>
	public void FireBazooka(Transform startPointTransform, Transform shooter, Vector3 target, float accuracy)
	{
		// Coordinate refinement

		Vector3	startPosition								= startPointTransform.position + new Vector3(0.0f, 15.0f, 0.0f);	// 多加一个高度值，防止投弹坐标低了，导致出界
		Transform	aimer	= GameObject.Find("ShootingTargetSpecial").transform;
		aimer.position										= startPosition;
		aimer.LookAt(target);

		Transform	bazookaObject							= (Transform)GameObject.Instantiate(soldierShoot.bazookaPrefab, aimer.position, aimer.rotation);

		Rigidbody		rigidBody							= bazookaObject.GetComponent<Rigidbody>();
		if(rigidBody != null)
		{
			rigidBody.AddRelativeForce(Vector3.forward * soldierShoot.bazookaRelativeForce);
		}

		bazookaObject.GetComponent<AreaDamage>().SetShooter(shooter);
		GameObject.Destroy(bazookaObject.gameObject, soldierShoot.bazookaExplosionTime);
	}
	
	IEnumerator WaitToExplodeGrenade(float seconds, Transform grenade)
	{
		yield return new WaitForSeconds(seconds);
		
		if(grenade != null && grenade.GetComponent<AreaDamage>() != null)
		{
			grenade.GetComponent<AreaDamage>().Explosion();
		}
	}

	/// <summary>
	/// Blinks only if hit points were positive before this hit, subtracts hitForce, and destroys
	/// the object once hit points reach 0 or less.
	/// </summary>
	public void HitCharacter(
		float				hitForce, 
		Transform			enemyTarget, 
		bool				showHit, 
		Vector3				hitOrExplosionPosition, 
		float				hitPhysicalForceForward, 
		float				hitPhysicalForceUp, 
		bool				isBullet, 
		CountAreaDamage.DamageType	damageType)
	{
		if(hitPoints > 0.0f) HitBlink();
		
		hitPoints			-= hitForce;
		
		if(hitPoints <= 0.0f)	// Death!
		{
			isDead			= true;
			
			Destroy(gameObject);
		}
	}
	
	public void HitBlink()
	{
	}
}
