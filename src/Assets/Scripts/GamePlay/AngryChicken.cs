/*
 * Enemy chicken that follows A* paths toward the object tagged "Soldier" and attacks it, either
 * with a close-range charge hit or by laying an egg grenade. FixedUpdate asks the Seeker for a
 * fresh path every cooldownToGetNewPath seconds and, in Run mode, steps along its waypoints.
 * Update samples the squared distance every attackCooldown seconds and switches to Attack when the
 * soldier is in range; reaching the end of a path also switches to Attack. FireAttack then runs
 * once, because canFireAttack stays false until WaitToStartMove returns the chicken to Run after
 * attackIdleTime.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;

[AddComponentMenu("Troopers/Animal/AngryChicken")]
public class AngryChicken : AnimalBase {

	public enum AngryChickenType
	{
		Charge,
		Bomber,
	};
	
    public AngryChickenType angryChickenType;

    public float attackCooldown = 1.5f;
    public float attackDistance = 6;
    public float hitDistance = 3;
    public float attackIdleTime = 2.5f;
    private float attackCooldownCounter;
    /// <summary>
    /// Squared distance to the target, written by Update and at the end of Run. The Charge hit test
    /// uses this last measurement, not the position at the moment of the attack.
    /// </summary>
    private float tempDistance;

    /// <summary>
    /// Cleared by FireAttack and set back by WaitToStartMove, so FixedUpdate fires only one attack
    /// per Attack phase.
    /// </summary>
    private bool canFireAttack = true;

    public float grenadePhysicalForce = 15;
    public float waitTimeToLayEgg = 1;

    //A* path
    public float astarSpeed = 300;
    //AI's position - the point where it thinks should be near to the waypoint
    public float nextWaypointDistance = 3;
    public float cooldownToGetNewPath = 1;//set 3 for not so active

    private GameObject target;
    private CharacterSoldier characterSoldier;
    public Transform grenadePrefab;

    //The A* stuffs
    protected Seeker seeker;
    public Path path;
    protected int currentWaypoint=0;
    private float cooldownToGetNewPathCounter;

    protected override void Start () {
        // With no Soldier-tagged object, target stays null and the chase and attack logic in
        // Update, FixedUpdate and GetNewPath is skipped.
        target = GameObject.FindGameObjectWithTag("Soldier");
        if (target != null)
        {
            characterSoldier = target.GetComponent<CharacterSoldier>();
        }

        seeker = GetComponent<Seeker>();
        cooldownToGetNewPathCounter = cooldownToGetNewPath;

        base.Start();
        GetNewPath();

        animalMode = AnimalMode.Run;
        animation.wrapMode = WrapMode.Loop;
        
        //charge
        animation["attack"].wrapMode = WrapMode.Once;
        // Layer 1 lets the one-shot attack clip play over the looping run clip.
        animation["attack"].layer = 1;//overide animation
        //bomb
        animation["lay_egg"].wrapMode = WrapMode.Once;
        animation["lay_egg"].layer = 1;//overide animation

        //Start
        base.Start();
    }

    protected override void Update()
    {
        //Check distance and set to attack
        if (target != null)
        {
            if (attackCooldownCounter <= 0)
            {
                // The counter is reloaded before the range test, so distance is sampled once per
                // attackCooldown whether or not the target is near. With attackDistance 6, a
                // soldier 5 units away (25 < 36) triggers Attack.
                attackCooldownCounter = attackCooldown;
                
                tempDistance = (target.transform.position - myTransform.position).sqrMagnitude;
                if (tempDistance < attackDistance*attackDistance)
                {
                    animalMode = AnimalMode.Attack;
                }
            }
            else
            {
                attackCooldownCounter -= Time.deltaTime;
            }
        }

        //Update base stuffs
        base.Update();
    }

    protected override void FixedUpdate()
    {
        if (target != null)
        {
            //if cooldown-time for get new path is ended
            if (cooldownToGetNewPathCounter <= 0)
            {
                cooldownToGetNewPathCounter = cooldownToGetNewPath;
                // GetNewPath clears path, so Run pauses until the Seeker delivers the new result
                // to MyCompleteFunction.
                GetNewPath();
            }
            else
            {
                cooldownToGetNewPathCounter -= Time.deltaTime;
            }

            switch (animalMode)
            {
                case AnimalMode.Run:
                    animation.CrossFade("run");
                    Run();
                    break;
                case AnimalMode.Attack:
                    if(canFireAttack)
                        FireAttack();
                    break;
            }
        }

        //Update base stuffs
        base.FixedUpdate();
    }

    //get path from A* for running function
    private void GetNewPath()
    {
        if (target != null)
        {
            path = null;//re-init the path

            // The path arrives later through MyCompleteFunction, which resets currentWaypoint
            // again.
            seeker.StartPath(myTransform.position, target.transform.position, MyCompleteFunction);
            currentWaypoint = 0;
        }
    }

    private void Run()
    {
        //Check if not has the path yet
        if (path == null) return;

        //Check path is OVER
        if (currentWaypoint >= path.vectorPath.Length)
        {
            // Reaching the last waypoint counts as arriving. tempDistance is refreshed here so the
            // Charge hit test uses the distance at arrival.
            currentWaypoint = 0;
            //path is over -> change mode
            animalMode = AnimalMode.Attack;
            tempDistance = (target.transform.position - myTransform.position).sqrMagnitude;
            return;
        }

        //Get the direction in vector3 float
        Vector3 dir = (path.vectorPath[currentWaypoint] - myTransform.position).normalized;
        // Each fixed step moves astarSpeed * fixedDeltaTime * 0.025 units. With 300 and a 0.02 s
        // step that is 0.15 units, about 7.5 units per second.
        dir *= astarSpeed * Time.fixedDeltaTime;

        // The chicken faces the waypoint after the current one, flattened to its own height so it
        // only turns about the vertical axis. On the last waypoint it keeps its previous heading.
        if (currentWaypoint < path.vectorPath.Length - 1)
        {
            Vector3 lookWaypoint = path.vectorPath[currentWaypoint + 1];
            lookWaypoint.y = myTransform.position.y;
            myTransform.LookAt(lookWaypoint);
        }
        
        myTransform.Translate(dir*0.025f, Space.World);

        //Check if close to next waypoint, we will switch to next target Waypoint
        if ((path.vectorPath[currentWaypoint] - myTransform.position).sqrMagnitude < nextWaypointDistance*nextWaypointDistance)
        {
            // A waypoint counts as reached within nextWaypointDistance; with 3 that is a squared
            // distance under 9.
            currentWaypoint++;
            return;
        }
    }

    //the method will be called when get new path

    public void MyCompleteFunction(Path p)
    {
        // A failed path is ignored and path stays null, so the chicken stands still until the next
        // request.
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }
    }

    private void FireAttack()
    {
        canFireAttack = false;

        switch(angryChickenType)
        {
            case AngryChickenType.Charge:
                animation.CrossFade("attack", 0.001f);

                // Only the Charge type damages directly, and only inside hitDistance. With 3, a
                // target last measured 5 units away (25 ≥ 9) is missed.
                if (tempDistance < hitDistance*hitDistance)
                {
                    characterSoldier.HitCharacter(1, myTransform, true, myTransform.position, 200, 200,false, CountAreaDamage.DamageType.AngryChicken);
                }
                break;
            case AngryChickenType.Bomber:
                // Facing the target and then turning 180 degrees about world up points the
                // chicken's back at the soldier before the egg drops.
                myTransform.LookAt(target.transform);
                myTransform.Rotate(new Vector3(0,180,0), Space.World);
                animation.CrossFade("lay_egg");
                StartCoroutine(WaitToLayEgg(waitTimeToLayEgg));
                break;
        }
        // Started for both types. It plays attack_idle, and after attackIdleTime it re-enables
        // attacks and returns to Run.
        StartCoroutine(WaitToStartMove(attackIdleTime));
    }

    IEnumerator WaitToStartMove(float seconds)
    {
        animation.CrossFade("attack_idle");
        yield return new WaitForSeconds(seconds);

        canFireAttack = true;
        animalMode = AnimalMode.Run;
    }

    IEnumerator WaitToLayEgg(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        Transform grenade = Instantiate(grenadePrefab, myTransform.position, grenadePrefab.rotation) as Transform;
        // TransformDirection uses the grenade's own rotation, which comes from the prefab rather
        // than the chicken, so it launches along the prefab's local -Z at grenadePhysicalForce.
        // The torque spins it about world up.
        grenade.rigidbody.velocity = grenade.TransformDirection(new Vector3(0, 0, -grenadePhysicalForce));
        grenade.rigidbody.AddTorque(Vector3.up*1000);
    }
}
