/*
 * Moves a vehicle or soldier in one of two modes. In spline mode, Update carries the object along
 * a chain of path sections, each a transform whose name-sorted children are the waypoints. When a
 * section ends, the next starts after its pathStartDelay entry or, for a negative delay, once the
 * next trigger target reports no targets left; after the last section the object loops, stops, or
 * for soldiers simply halts. In pathfinding mode (soldierVehicleControl), StartMoving asks a
 * Seeker for a route and FixedUpdate steers along its points through Move. FixedUpdate also
 * derives a speed from the distance covered, which spins the wheels and raises engine pitch. The
 * dust effect plays only while the object is moving and visible, and isMoving, pathIndex and
 * tweenTime are shared by Update, the start coroutines and the pause methods.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Vehicle/VehicleMove")]

public class VehicleMove : Blink
{
	public float gizmoPointSize = 1f;
	
	public iTween.EaseType showEaseType = iTween.EaseType.easeInOutQuad;
	public Transform shootingTarget;
	public bool isSoldier;
	public bool loop;
	public bool isDead;
	public bool isMoving;
	private bool isCheckTriggers;
	public Transform[] vehiclePath;
	/// <summary>
	/// Indexed by path section, so it needs at least as many entries as vehiclePath; a negative
	/// entry makes that section wait for a trigger instead of a timer.
	/// </summary>
	public float[] pathStartDelay;
	/// <summary>
	/// Consumed in order, one per negative-delay section, through triggerIndex, which advances
	/// separately from pathIndex.
	/// </summary>
	public Transform[] pathStartTriggerTargets;
	private int pathIndex = 0;
	private int triggerIndex = 0;
	private Transform[] pathTransforms;
	private Vector3 startPoint;
	public float moveSpeed = 10;
	public float engineAudioPitchFactor = 1.5f;
	/// <summary>
	/// Wheel speed used until the first measurement; afterwards it holds the last measured value,
	/// so a restart resumes at that speed.
	/// </summary>
	private float startSpeed = 0.09f;
	public float wheelRotateSpeedFactor = 0.006f;
	public Transform[] leftWheels;
	public Transform[] rightWheels;
	float calculatedSpeed;
	float lastUpdateTime;
	private float speedUpdateTime = 0.75f;
	private Vector3 oldLocation;
	/// <summary>
	/// Progress along the current section, advanced by Spline.MoveOnPath; the section is finished
	/// when it reaches 1.
	/// </summary>
	private float tweenTime;
	public float smoothnessFactor = 1000f;
	private SmoothQuaternion smoothQuaternion;
	public bool soldierVehicleControl;
	public bool useTrigger;
	/// <summary>
	/// Makes TriggerVehicle act only once.
	/// </summary>
	private bool isTriggered;
	private bool isMovementDustActive;
	protected Transform movementDust;
	private float speedBoostMoveFactor = 1.5f;
	private float speedBoostShootFactor = 0.5f;
	private bool isSpeedBoost;
	private float speedBoostCooldownCounter;
	public float speedMoveFactor = 1f;
	public float astarSpeed = 600;
	public float astarSpeedWater = 300;
	
	public float nextWaypointDistance    = 3;	//! < The max distance from the AI to a waypoint for it to continue to the next waypoint
	private bool shouldStop = false;
	
	protected int currentWaypoint = 0;
	public Pathfinding.Path path;
	
	public float turningSmoothing = 0.3f;
	
	protected float characterSpeed;
	protected override void Awake()
	{
		base.Awake();
		// Recorded before any movement so the gizmo can draw the first section from where the
		// object began.
		startPoint = myTransform.position;
	}
	protected override void Start()
	{
		base.Start();
		// SmoothQuaternion converts to and from Quaternion; setting Value later eases the rotation
		// over the 0.1 s duration.
		smoothQuaternion = myTransform.rotation;
		smoothQuaternion.Duration = 0.1f;
		movementDust = myTransform.Find("MovementDust");

		// Triggered vehicles wait for TriggerVehicle; others start the first section after its
		// delay.
		if (!useTrigger)
		{
			ActivateMove();
		}

		calculatedSpeed = startSpeed;
		lastUpdateTime = Time.time;
		oldLocation = myTransform.position;
	}
	
	protected override void Update()
	{
		base.Update();
		if (isMoving && !isDead)
		{
			if (soldierVehicleControl)
			{
			}
			else
			{
				if (tweenTime < 1)
				{
					Quaternion calculatedRotation = myTransform.rotation;
					// MoveOnPath returns the new position and updates tweenTime and the rotation
					// through ref.
					myTransform.position = Spline.MoveOnPath(pathTransforms, myTransform.position, ref tweenTime, ref calculatedRotation, moveSpeed, smoothnessFactor, EasingType.EaseInOutSine, true, true);
					smoothQuaternion.Value = calculatedRotation;
					
					myTransform.rotation = smoothQuaternion;
				}
				else
				{
					isMoving = false;
					if (pathIndex < vehiclePath.Length - 1)
					{
						pathIndex++;
						
						// Next path can be started after the delay
						if (pathStartDelay[pathIndex] < 0)
						{
							isCheckTriggers = true;
						}
						else
						{
							StartCoroutine(WaitToStartNextPath(pathStartDelay[pathIndex]));
						}
	                    DeactivateMovementDust();
					}
					else
					{
						End();	
					}
				}
			}
		}
		else if (isCheckTriggers)
		{
			CheckTriggers();
		}
	}
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (!PauseGame.IsPaused())
		{
		if (soldierVehicleControl)
		{
			if (!isDead && LevelStatics.isLevelGameOn && isMoving)
			{
				Move();
			}
		}
		else
		{
			// Update the speed by checking distances	
			if (isMoving)
			{
				// Example: 15 units in 0.75 s is 20 units per second; times 0.006 this gives 0.12
				// as the wheel turn per step and a pitch of 1 + 0.12 * 1.5 = 1.18.
				if (lastUpdateTime < Time.time-speedUpdateTime)
				{
					
					float distance = Vector3.Distance(myTransform.position, oldLocation);
					
					calculatedSpeed = (distance / (Time.time - lastUpdateTime));
					calculatedSpeed *= wheelRotateSpeedFactor;
					startSpeed = calculatedSpeed;
					 lastUpdateTime = Time.time;
					oldLocation = myTransform.position;
				}
				Rotatewheel();
				audio.pitch = 1 + (calculatedSpeed * engineAudioPitchFactor);
			}
			else
			{
				// While stopped, the timer keeps pace so the first measurement after restarting
				// covers only moving time.
				lastUpdateTime = Time.time;
				calculatedSpeed = startSpeed;
				audio.pitch = 1;
			}
		}
		}
	}
	
	public void ActivateMove()
	{
		// Uses the delay of the current section, which is section 0 unless earlier sections have
		// already run.
		StartCoroutine(WaitToStart(pathStartDelay[pathIndex]));
	}
	
	public void DeactivateMove()
	{
		isMoving = false;
		VehicleBase vehicleBase=myTransform.GetComponent<VehicleBase>();
		if (vehicleBase != null)
		{
		vehicleBase.SetAnimationCheckForKillZone(true);
		vehicleBase.DeactivateVehicle();
		}
		DeactivateMovementDust();
	}
	
	/// <summary>
	/// Acts only while moving; UnpauseMove resumes the current section or route where it stopped,
	/// without rerunning the start coroutines.
	/// </summary>
	public void PauseMove()
	{
		if (isMoving)
		{
			DeactivateMove();
		    DeactivateMovementDust();
		}
	}
	
	public void UnpauseMove()
	{
		if (!isMoving)
		{
			isMoving = true;
			VehicleBase vehicleBase=myTransform.GetComponent<VehicleBase>();
			if (vehicleBase != null)
			{
				vehicleBase.SetAnimationCheckForKillZone(false);
				vehicleBase.ActivateVehicle();
			}
			ActivateMovementDust();
		}
	}
	
	private void CheckTriggers()
	{
		// While the trigger target's CheckTargets returns true the section keeps waiting; once it
		// returns false the next section starts after 2 s. With no trigger targets left, the
		// section starts at once.
		if (pathStartTriggerTargets.Length > triggerIndex)
		{
			if (!pathStartTriggerTargets[triggerIndex].GetComponent<SoldierTechnicalStartPathTrigger>().CheckTargets())
			{
				isCheckTriggers = false;
				triggerIndex++;
				StartCoroutine(WaitToStartNextPath(2));
			}
		}
		else
		{
			isCheckTriggers = false;
			StartCoroutine(WaitToStartNextPath(0));
		}
	}
	
	private void SetPathTransforms()
	{
		if (vehiclePath != null && vehiclePath.Length > 0)
		{
			// Children are sorted by name as strings, so "p10" sorts before "p2". For duplicate
			// names, the last matching child fills every slot with that name.
			string[] names = new string[vehiclePath[pathIndex].childCount];
			for (int i=0; i<vehiclePath[pathIndex].childCount; i++)
			{
				names[i] = vehiclePath[pathIndex].GetChild(i).name;
			}
			
			System.Array.Sort(names);
			pathTransforms = new Transform[names.Length];
			
			for (int i=0; i<names.Length; i++)
			{
				for (int n=0; n<names.Length; n++)
				{
					if (vehiclePath[pathIndex].GetChild(n).name == names[i])
					{
						pathTransforms[i] = vehiclePath[pathIndex].GetChild(n);
					}
				}
			}
		}
	}
	
	private void Rotatewheel()
	{
		for (int i=0;i<leftWheels.Length;i++)
		{
			if (leftWheels[i] != null)
			{
				// The measured speed is used directly as the turn angle for each fixed step.
				leftWheels[i].RotateAround(-leftWheels[i].right,calculatedSpeed);
			}
		}
		
		for (int i=0;i<rightWheels.Length;i++)
		{
			if (rightWheels[i] != null)
			{
		  		rightWheels[i].RotateAround(rightWheels[i].right,calculatedSpeed);
			}
		}
	}
	
	IEnumerator WaitToStart(float seconds)
    {
		yield return new WaitForSeconds(seconds);
		// Soldiers skip VehicleBase activation.
		if (!isSoldier)
		{
			VehicleBase vehicleBase = myTransform.GetComponent<VehicleBase>();
			if (vehicleBase != null)
			{
				vehicleBase.SetAnimationCheckForKillZone(false);
				vehicleBase.ActivateVehicle();
			}
		}
		SetPathTransforms();
		isMoving = true;
	    ActivateMovementDust();
	}
	
	private IEnumerator WaitToStartNextPath(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		SetPathTransforms();
		// Resets progress so the new section starts from its beginning.
		tweenTime = 0;
		isMoving = true;
	    ActivateMovementDust();
	}
	
	private void End()
	{ 
		// Soldiers simply halt after the last section; isMoving is already false.
		if (isSoldier)
		{
		}
		else if (loop)
		{
			// Looping restarts section 0 at once, without its start delay, and reuses the trigger
			// targets from the first.
			tweenTime = 0;
			pathIndex = 0;
			triggerIndex = 0;
			SetPathTransforms();
			isMoving = true;
		}
		else
		{
			VehicleBase vehicleBase = myTransform.GetComponent<VehicleBase>();
			if (vehicleBase != null)
			{
				vehicleBase.SetAnimationCheckForKillZone(true);
				vehicleBase.DeactivateVehicle();
			}
	        DeactivateMovementDust();
		}
	}
	
	/// <summary>
	/// Same name-sorted order as SetPathTransforms but returns positions; a null path gives an
	/// empty array.
	/// </summary>
	private Vector3[] GetPathArray(Transform path)
	{
		Vector3[] pathArray = new Vector3[0];
		if (path != null)
		{
			string[] names = new string[path.childCount];
			for (int i=0; i<path.childCount; i++)
			{
				names[i] = path.GetChild(i).name;
			}
			
			System.Array.Sort(names);
			Transform[] tempPaths = new Transform[names.Length];
			
			for (int i=0; i<names.Length; i++)
			{
				for (int n=0; n<names.Length; n++)
				{
					if (path.GetChild(n).name == names[i])
					{
						tempPaths[i] = path.GetChild(n);
					}
				}
			}
			
			pathArray = new Vector3[tempPaths.Length];
			for (int i=0; i< tempPaths.Length; i++)
			{
				pathArray[i] = tempPaths[i].position;
			}
		}
		return pathArray;
	}
	
	public void ActivateMovementDust()
	{
		if (movementDust != null && movementDust.particleSystem != null)
		{
			isMovementDustActive = true;
			// If the object is not visible the flag is still set, so OnBecameVisible starts the
			// dust later.
			if (myTransform.renderer != null && myTransform.renderer.isVisible)
			{
				movementDust.particleSystem.Play();
			}
		}
	}
	
	public void DeactivateMovementDust()
	{
		if (movementDust != null && movementDust.particleSystem != null)
		{
			isMovementDustActive = false;
			movementDust.particleSystem.Stop();
		}
	}
	
	private void OnBecameVisible()
	{
		if (isMovementDustActive && movementDust != null && movementDust.particleSystem != null)
		{
			movementDust.particleSystem.Play();
		}
	}
	
	private void OnBecameInvisible()
	{
		if (isMovementDustActive && movementDust != null && movementDust.particleSystem != null)
		{
			// Stops only the effect; the flag stays set so the dust resumes when visible again.
			movementDust.particleSystem.Stop();
		}
	}
	
	public void TriggerVehicle()
	{
		// Acts once, and only on vehicles set to wait for a trigger.
		if (!isTriggered && useTrigger)
		{
			isTriggered = true;
			VehicleBase vehicleBase = myTransform.GetComponent<VehicleBase>();
			if (vehicleBase != null)
			{
				vehicleBase.SetAnimationCheckForKillZone(false);
				vehicleBase.ActivateVehicle();
			}
			ActivateMove();
			ActivateMovementDust();
		}
	}
	
	public bool IsTriggered()
	{
		return isTriggered;
	}
	
	void OnDrawGizmos()
	{
		if (vehiclePath != null && vehiclePath.Length > 0)
		{
			for (int i=0; i<vehiclePath.Length; i++)
			{
				Vector3[] pathArray = GetPathArray(vehiclePath[i]);
				
				Vector3[] drawPathArray = new Vector3[pathArray.Length + 1];
				// Each section is drawn from where the previous one ends; while playing, the first
				// starts at the recorded start point, because the object has since moved.
				if (i == 0)
				{
					if (Application.isPlaying)
					{
						drawPathArray[0] = startPoint;
					}
					else
					{
						drawPathArray[0] = transform.position;
					}
				}
				else
				{
					Vector3[] oldPathArray = GetPathArray(vehiclePath[i-1]);
					drawPathArray[0] = oldPathArray[oldPathArray.Length-1];
				}
				
				for (int n=0; n<pathArray.Length; n++)
				{
					drawPathArray[n + 1] = pathArray[n];
				}
				
				Spline.GizmoDraw(drawPathArray, tweenTime, EasingType.EaseInOutSine, true, true);
			}
			
			// Draw the normal lines and diamond
			for (int i=0; i<vehiclePath.Length; i++)
			{
				Vector3[] pathArray = GetPathArray(vehiclePath[i]);
				for (int n=0; n<pathArray.Length-1; n++)
				{
					// Shades from magenta for the first section to black for the last.
					Gizmos.color = Color.Lerp(Color.magenta, Color.black, (float)i / (float)(vehiclePath.Length -1));
					Gizmos.DrawSphere(pathArray[n], 3f);
					Gizmos.DrawLine(pathArray[n], pathArray[n + 1]);
				}
			}
		}
	}
	
	// So dirty way to handle different needs of soldier and vehicle, :D
	public void StartMoving(Vector3 target, bool resetOldPath, bool useSoldierCompleteFunction)
	{
		Debug.Log("StartMoving():" + target + "," + resetOldPath + "," + useSoldierCompleteFunction);
		
		Seeker seeker = gameObject.GetComponent(typeof(Seeker)) as Seeker;
		if (seeker != null) 
		{
			// In soldier mode isMoving is set only when the route arrives; otherwise it is set at
			// once and Move waits while path is null.
			if (useSoldierCompleteFunction)
			{
				seeker.StartPath(myTransform.position,target, SoldierCompleteFunction);
			}
			else
			{
				if (resetOldPath)
				{
				path=null;
				}
				
					seeker.StartPath(myTransform.position,target, MyCompleteFunction);
				
				if (resetOldPath)
				{
					currentWaypoint = 0;
				}
				isMoving = true;
					
				Debug.Log(Time.time + "move ##################");
					
				shouldStop = false;
			}
		}
	}
	
	public void MyCompleteFunction (Pathfinding.Path p) {
		if (!p.error)
		{
			path = p;
				
				currentWaypoint = 0;
		}
	}
	
	public void SoldierCompleteFunction (Pathfinding.Path p) {
		if (!p.error)
		{
			path = p;
			// Starts at the third route point, skipping the first two.
			currentWaypoint = 2;
				isMoving = true;
				Debug.Log(Time.time + "move ##################");
					
				shouldStop = false;
		}
	}
	
	protected void Move()
	{
		if (path == null)
		{
			return;
		}
		
		// Past the last point the route is finished: movement stops and the index resets.
		if (currentWaypoint >= path.vectorPath.Length)
		{
			currentWaypoint = 0;
			isMoving = false;
			return;
		}
		
		// Direction to the next waypoint
		Vector3 dir = ( path.vectorPath[currentWaypoint] - myTransform.position).normalized;
							
		float useSpeedMoveFactor = 1f;

		useSpeedMoveFactor = speedMoveFactor;
		
		if (isSpeedBoost)
		{
			useSpeedMoveFactor = speedBoostMoveFactor;
		}
		
		// Example: characterSpeed 400, factor 1 and a 0.02 s step give a length of 8, which the
		// Translate below scales by 0.025 to 0.2 units per step; a speed boost replaces
		// speedMoveFactor with 1.5.
		dir *= characterSpeed * useSpeedMoveFactor * Time.fixedDeltaTime;
		
		if (isSoldier)
		{
		// Turning aims at the point after the current one, flattened to the object's own height,
		// and only for interior points; a turningSmoothing of 0.3 turns 30 percent of the
		// remaining angle each step.
		if (currentWaypoint < path.vectorPath.Length-1 && currentWaypoint > 0)
		{
			// A soldier keeps its facing while it has a live shooting target.
			if (shootingTarget == null || (shootingTarget.GetComponent<CharacterBase>() != null && shootingTarget.GetComponent<CharacterBase>().isDead))
			{
		    Vector3 direction2 = path.vectorPath[currentWaypoint+1];
		    direction2.y = myTransform.position.y;
				
			myTransform.Rotate(Vector3.up * Functions.AngleAroundAxis(myTransform.forward, (direction2 - myTransform.position).normalized, Vector3.up)*turningSmoothing);
			}
			}
			// Adds the squared step length scaled by 0.001, not the distance itself.
			PermanentStatistics.walkingDistance += dir.sqrMagnitude * 0.001f;
		}
		else
		{
		
			if (currentWaypoint < path.vectorPath.Length-1 && currentWaypoint > 0)
			{
		    Vector3 direction2 = path.vectorPath[currentWaypoint+1];
		    direction2.y = myTransform.position.y;
				myTransform.Rotate(Vector3.up * Functions.AngleAroundAxis(myTransform.forward, (direction2 - myTransform.position).normalized, Vector3.up)*turningSmoothing);

			}
		}
		
		myTransform.Translate(dir*0.025f, Space.World);
	
		// Squared distances are compared: with the default 3, the next point becomes the target
		// once this one is within 9 squared units.
		if ((path.vectorPath[currentWaypoint] - myTransform.position).sqrMagnitude < nextWaypointDistance*nextWaypointDistance
		)
		{
			currentWaypoint++;
			return;
		}
	}
}
