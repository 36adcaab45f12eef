/*
 * Draws a spinning ground marker under a character. Start clones the plane prefab under a separate
 * parent object, and Update moves that parent onto the ground or water below the character using
 * downward raycasts. Show starts an intro in which the plane spins and shrinks from twice its base
 * size. The plane then spins and pulses between 80% and 100% of that size until Hide, or the
 * timeout three seconds after Show, plays an outro that grows and fades it out. The marker is
 * destroyed when the character dies without being wounded or the level ends.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Misc/AttackIndicator")]
public class AttackIndicator : MonoBehaviour {

    private Transform myTransform;
    public Transform attackIndicatorPlane;

    /// <summary>
    /// Set in Start from the plane's x scale: max is the resting size, min is 0.8 of it, and the
    /// rotate-start size is twice it.
    /// </summary>
    private float maxLocalScaleWhenRotateStart;
    private float maxLocalScale;
    private float minLocalScale;

    [Range(0.0f, 10.0f)]
    public float sizeFactor = 1.0f;

    private float yIncrease = 0.2f;

    private float maxSizeFactorWhenRotateStart = 2.0f;
    private float minSizeFactor = 0.8f;
    /// <summary>
    /// The intro and outro each last until a counter, advancing at animationSpeed per second,
    /// reaches rotateTime: 0.175 / 0.8, or about 0.22 real seconds.
    /// </summary>
    private float rotateTime = 0.175f; //Definitions
    private float rotateSpeed = 400.0f;
    private float rotateSpeedInBeat = 100.0f;
    /// <summary>
    /// Scale units per second while pulsing. For example, a max of 2 and a min of 1.6 give 0.8
    /// seconds for each half beat.
    /// </summary>
    private float beatSpeed = 0.5f;
    private float rotateTimeCounter;
    private float animationSpeed = 0.8f; //Definitions

    private float maxAlpha = 1.0f; //Definitions

    private Vector3 newLocalScale;
    private Quaternion newLocalRotation;
    private Color myColor;

    private RaycastHit rayHit;

    private float maxShowTime = 3.0f; //Definitions

    private GameObject parentObject;

    //Rotate to rotate
    private bool isRotating = true;
    /// <summary>
    /// Read together with isRotating: both true is the intro, both false is the pulsing loop, and
    /// isRotating true with rotateFlag false is the outro.
    /// </summary>
    private bool rotateFlag = true;

    //Beat
    private bool beatFlag = true;

    CharacterBase characterBase;
    LevelEndCheck levelEndCheck;

    /// <summary>
    /// Set while the level is not running, so that the next Show restarts the intro.
    /// </summary>
    bool hideFlag;
    float showTime;

    void Awake()
    {
        myTransform = transform;
    }

	// Use this for initialization
	void Start () 
    {
        // Without an assigned prefab, every method of this component does nothing.
        if (attackIndicatorPlane != null)
        {
            // The field now refers to the scene clone instead of the prefab.
            attackIndicatorPlane = (Transform)Instantiate(attackIndicatorPlane, myTransform.position, myTransform.rotation);
            attackIndicatorPlane.renderer.enabled = false;

            //Initialize local scale
            newLocalScale = attackIndicatorPlane.localScale;
            // With a uniform prefab scale of 1 and a sizeFactor of 2, x becomes 2 and z becomes 1
            // × 2 = 2.
            newLocalScale.x = newLocalScale.x * sizeFactor;
            newLocalScale.z = newLocalScale.z * newLocalScale.x; 
            attackIndicatorPlane.localScale = newLocalScale;

            //Initialize definitions
            maxLocalScale = attackIndicatorPlane.localScale.x;
            minLocalScale = maxLocalScale * minSizeFactor;
            maxLocalScaleWhenRotateStart = maxLocalScale * maxSizeFactorWhenRotateStart;
            //

            //Create parent object
            parentObject = new GameObject("AttackIndicatorParent");
            parentObject.transform.position = myTransform.position;
            attackIndicatorPlane.parent = parentObject.transform;
            //

            characterBase = transform.GetComponent<CharacterBase>();

            GameObject endLevel = GameObject.FindGameObjectWithTag("LevelEnd");

            if (endLevel != null)
            {
                levelEndCheck = endLevel.transform.GetComponent<LevelEndCheck>();
            }
        }
	}

     // Update is called once per frame
    void Update()
    {
        if (attackIndicatorPlane != null)
        {
            if (LevelStatics.isLevelGameOn)
            {
                // A wounded character keeps its marker. Destroying the parent also removes the
                // plane clone beneath it.
                if ((characterBase != null && characterBase.isDead && !characterBase.isWounded) || (levelEndCheck != null && levelEndCheck.IsLevelEnded()))
                {
                    Destroy(parentObject);
                    return;
                }

                if (attackIndicatorPlane.renderer.enabled)
                {
                    parentObject.transform.position = myTransform.position;

                    bool itHitWater = false;

                    //Waterwalker activity
                    if (characterBase != null && characterBase.isWaterWalking)
                    {
                        // Rays start 3 units above the character and reach 50 units down, so a
                        // surface up to 47 units below still counts.
                        Vector3 myPosition = myTransform.position + new Vector3(0.0f, 3.0f, 0.0f);

                        if (Physics.Raycast(myPosition, Vector3.down, out rayHit, 50.0f) && rayHit.transform.tag == "Water")
                        {
                            itHitWater = true;

                            parentObject.transform.position = rayHit.point + new Vector3(0.0f, yIncrease, 0.0f);
                            parentObject.transform.rotation = Quaternion.FromToRotation(Vector3.up, rayHit.normal);
                        }
                    }

                    if (!itHitWater)
                    {
                        //Only check ground
                        int groundLayerMask = 1 << LayerMask.NameToLayer("Ground");

                        Vector3 myPosition = myTransform.position + new Vector3(0.0f, 3.0f, 0.0f);

                        if (Physics.Raycast(myPosition, Vector3.down, out rayHit, 50.0f, groundLayerMask))
                        {
                            // If the character is more than 0.5 above the ground hit and is not on
                            // layer 25, the marker takes the character's own height and rotation
                            // instead of lying on the ground.
                            if (myTransform.position.y - rayHit.point.y > 0.5f && gameObject.layer != 25)
                            {
                                parentObject.transform.position = myTransform.position + new Vector3(0.0f, yIncrease, 0.0f);
                                parentObject.transform.rotation = myTransform.rotation;
                            }
                            else
                            {
                                parentObject.transform.position = rayHit.point + new Vector3(0.0f, yIncrease, 0.0f);
                                parentObject.transform.rotation = Quaternion.FromToRotation(Vector3.up, rayHit.normal);
                            }
                        }
                    }

                    #region Ability disable
                    // showTime is reset before Hide, so a Hide that is ignored during the intro is
                    // tried again three seconds later.
                    if (Time.time - showTime > maxShowTime)
                    {
                        showTime = Time.time;
                        Hide();
                    }
                    #endregion

                    #region Animation
                    if (isRotating)
                    {
                        //Large circle rotate to small circle and disappear
                        if (rotateFlag)
                        {
                            // Intro: the plane spins at rotateSpeed while its scale runs from the
                            // rotate-start size down to the resting size. Once the counter passes
                            // rotateTime, the scale snaps to the resting size and pulsing begins.
                            rotateTimeCounter += Time.deltaTime * animationSpeed;

                            newLocalScale = attackIndicatorPlane.localScale;

                            if (rotateTimeCounter >= rotateTime)
                            {
                                isRotating = false;
                                rotateFlag = false;
                                rotateTimeCounter = 0.0f;

                                //Finalize local scale
                                newLocalScale.x = maxLocalScale;
                                newLocalScale.z = newLocalScale.x;

                                attackIndicatorPlane.localScale = newLocalScale;
                            }
                            else
                            {
                                //Changing plane animation
                                attackIndicatorPlane.Rotate(Vector3.up * Time.deltaTime * rotateSpeed, Space.Self);
                                // With a base size of 2, the scale goes from 4 to 2 and is 3
                                // halfway through.
                                newLocalScale.x = Mathf.Lerp(maxLocalScaleWhenRotateStart, maxLocalScale, rotateTimeCounter / rotateTime);
                                newLocalScale.z = newLocalScale.x;

                                attackIndicatorPlane.localScale = newLocalScale;

                            }
                        }
                        //Small circle appear and disappear
                        else
                        {
                            // Outro: the scale grows from the resting size back to the
                            // rotate-start size while alpha falls from 1 to 0 over the same time.
                            rotateTimeCounter += Time.deltaTime * animationSpeed;

                            newLocalScale = attackIndicatorPlane.localScale;
                            myColor = attackIndicatorPlane.renderer.material.color;
                            
                            if (rotateTimeCounter >= rotateTime)
                            {
                                // Finishing the outro hides the plane and leaves isRotating and
                                // rotateFlag both true, so the next Show plays the intro. The
                                // scale and alpha are reset ready for it.
                                rotateFlag = true;
                                attackIndicatorPlane.renderer.enabled = false;
                                rotateTimeCounter = 0.0f;

                                //Finalize local scale
                                newLocalScale.x = maxLocalScaleWhenRotateStart;
                                newLocalScale.z = newLocalScale.x;

                                attackIndicatorPlane.localScale = newLocalScale;

                                myColor.a = maxAlpha;
                                attackIndicatorPlane.renderer.material.color = myColor;
                            }
                            else
                            {
                                newLocalScale.x = Mathf.Lerp(maxLocalScale, maxLocalScaleWhenRotateStart, rotateTimeCounter / rotateTime);
                                newLocalScale.z = newLocalScale.x;

                                attackIndicatorPlane.localScale = newLocalScale;

                                myColor.a = Mathf.Lerp(maxAlpha, 0.0f, rotateTimeCounter / rotateTime);
                                attackIndicatorPlane.renderer.material.color = myColor;
                            }
                        }
                    }
                    else
                    {


                        //Small circle is rotating and beating until we call for enable it
                        attackIndicatorPlane.Rotate(Vector3.up * Time.deltaTime * rotateSpeedInBeat, Space.Self);

                        // When beatFlag is true the plane shrinks toward min, and when it is false
                        // it grows toward max. At each limit x and z snap to that limit and the
                        // direction flips.
                        if (beatFlag)
                        {
                            newLocalScale = attackIndicatorPlane.localScale;
                            if (newLocalScale.x <= minLocalScale)
                            {
                                newLocalScale.x = minLocalScale;
                                newLocalScale.z = newLocalScale.x;

                                attackIndicatorPlane.localScale = newLocalScale;

                                beatFlag = false;
                            }
                            else
                            {
                                newLocalScale.x = newLocalScale.x - (Time.deltaTime * beatSpeed);
                                newLocalScale.z = newLocalScale.z - (Time.deltaTime * beatSpeed);

                                attackIndicatorPlane.localScale = newLocalScale;
                            }
                        }
                        else
                        {
                            newLocalScale = attackIndicatorPlane.localScale;
                            if (newLocalScale.x >= maxLocalScale)
                            {
                                newLocalScale.x = maxLocalScale;
                                newLocalScale.z = newLocalScale.x;

                                attackIndicatorPlane.localScale = newLocalScale;

                                beatFlag = true;
                            }
                            else
                            {
                                newLocalScale.x = newLocalScale.x + (Time.deltaTime * beatSpeed);
                                newLocalScale.z = newLocalScale.z + (Time.deltaTime * beatSpeed);

                                attackIndicatorPlane.localScale = newLocalScale;
                            }
                        }
                    }
                    #endregion
                }
            }
            else
            {
                // While the level is not running, the plane is only hidden and the animation state
                // is left as it is.
                attackIndicatorPlane.renderer.enabled = false;
                hideFlag = true;
            }

        }
    }

    /// <summary>
    /// Places the marker on the ground below the character and restarts it at the rotate-start size
    /// and full alpha. The flags are reset only if the plane is visible or hideFlag is set.
    /// Otherwise it is hidden either from the start or after a finished outro, and in both cases
    /// the flags already select the intro.
    /// </summary>
    public void Show()
    {
        if (attackIndicatorPlane != null)
        {
            parentObject.transform.position = myTransform.position;

			int groundLayerMask = 1 << LayerMask.NameToLayer("Ground");
			Vector3 myPosition = myTransform.position + new Vector3(0.0f, 3.0f, 0.0f);

            if (Physics.Raycast(myPosition, Vector3.down, out rayHit, 50.0f, groundLayerMask))
			{
                parentObject.transform.position = rayHit.point + new Vector3(0.0f, yIncrease, 0.0f);
                parentObject.transform.rotation = Quaternion.FromToRotation(Vector3.up, rayHit.normal);
            }

            myColor = attackIndicatorPlane.renderer.material.color;
            myColor.a = maxAlpha;
            attackIndicatorPlane.renderer.material.color = myColor;

            //Finalize local scale
            newLocalScale.x = maxLocalScaleWhenRotateStart;
            newLocalScale.z = newLocalScale.x;
            attackIndicatorPlane.localScale = newLocalScale;

            if (attackIndicatorPlane.renderer.enabled || hideFlag)
            {
                hideFlag = false;
                isRotating = true;
                rotateFlag = true;
                beatFlag = true;
                rotateTimeCounter = 0.0f;
            }

            attackIndicatorPlane.renderer.enabled = true;

            showTime = Time.time;
        }
    }

    /// <summary>
    /// Acts only during the pulsing loop; a call during the intro or the outro is ignored.
    /// </summary>
    public void Hide()
    {
        if (attackIndicatorPlane != null)
        {
            if (attackIndicatorPlane.renderer.enabled)
            {
                if (!isRotating && !rotateFlag)
                {
                    isRotating = true;
                    rotateFlag = false;
                    rotateTimeCounter = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// Cleans up only the instantiated clone: its material copy, created when renderer.material is
    /// read, and its parent object.
    /// </summary>
    void OnDestroy()
    {
        if (attackIndicatorPlane != null)
        {
            if (attackIndicatorPlane.name.Contains("(Clone)"))
            {
                if (attackIndicatorPlane.renderer != null && attackIndicatorPlane.renderer.material != null)
                {
                    Destroy(attackIndicatorPlane.renderer.material);
                }

                if (parentObject != null)
                {
                    Destroy(parentObject);
                }            
            }
        }
    }
}
