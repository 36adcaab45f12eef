using UnityEngine;
/// <summary>
/// Soldier start parachute.
/// </summary>
[AddComponentMenu("Troopers/Soldier/SoldierStartLevelParachute")]
public class SoldierStartLevelParachute : MonoBehaviour
{
    /// <summary>
    /// Soldier parachuting to the start.
    /// </summary>
    private Transform myTransform;

    private bool isCollided;

    public Transform puffPrefab;
    public Transform splashPrefab;
    public Texture snowLandingTexture;
    private Transform landingEffect;
    private Transform soldierToCameraTarget;

    public float destroyParatrooperTime = 3f;

    private GameObject soldierStartPointToDestroy;
    private CharacterBase soldierCharacterBase;

    /// <summary>
    /// Called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        // grab a copy of our transform.  Using "myTransform" is faster than typing "transform".
        myTransform = transform;
    }
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        animation.CrossFade("parachute_idle");
        landingEffect = puffPrefab;
    }
    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter(Collider other)
    {
        // Only the first trigger contact lands the parachute, and the flag is never cleared. The
        // block must stay one-shot because it detaches the parent, and a second run would then
        // read a null parent.
        if (!isCollided)
        {
            isCollided = true;

            GameObject soldierStartPoint = GameObject.FindGameObjectWithTag("SoldierStartPoint");

            // The camera handoff needs SetSoldierToCameraTarget to have been called before
            // landing; otherwise the start camera keeps its current target.
            if (soldierStartPoint != null && soldierToCameraTarget != null)
            {
                SpawnSoldiersToStart spawnSoldiersToStart = soldierStartPoint.GetComponent<SpawnSoldiersToStart>();

                if (spawnSoldiersToStart != null)
                {
                    spawnSoldiersToStart.SetMainCameraTarget(soldierToCameraTarget);
                }
            }
            if(soldierCharacterBase != null)
            {
                soldierCharacterBase.isLanding = false;
            }
            if(soldierStartPointToDestroy != null)
            {
                Destroy(soldierStartPointToDestroy);
            }
            if(LevelStatics.isLevelGameOn == false)
            {
                LevelStatics.isLevelGameOn = true;
            }

            // Requires the parachute to still be parented to the soldier. The parent's body is
            // frozen in place with no drag or gravity and made kinematic, so it stops falling at
            // touch-down.
            if (myTransform.parent.rigidbody != null)
            {
                myTransform.parent.rigidbody.drag = 0;
                myTransform.parent.rigidbody.useGravity = false;
                myTransform.parent.rigidbody.isKinematic = true;
            }

            // spawn in a puff when landing
            Transform puff = Instantiate(landingEffect, myTransform.parent.position + new Vector3(0, 0.5f, 0) /* y+0.5f, To up butt from ground */, myTransform.rotation) as Transform;

            if (puff.audio != null)
            {
                puff.audio.volume *= GameSettings.audioEffectVolume;
            }

            ParticleEmitter puffPE = puff.GetComponent<ParticleEmitter>();

            if (puffPE != null)
            {
                // Needs an object tagged "Settings" that carries LevelSettings whenever the puff
                // has an emitter.
                LevelSettings.LevelType levelType = GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelType;

                if (levelType == LevelSettings.LevelType.Snow)
                {
                    // Snow levels turn the puff white and swap its texture. The edited colour
                    // array is assigned back so the animator uses it.
                    Color[] cols = puff.GetComponent<ParticleAnimator>().colorAnimation;

                    for (int colIndex = 0; colIndex < cols.Length; colIndex++)
                    {
                        cols[colIndex] = Color.white;
                    }

                    puff.GetComponent<ParticleAnimator>().colorAnimation = cols;
                    puff.GetComponent<ParticleRenderer>().materials[0].mainTexture = snowLandingTexture;
                }

                // Emission starts only after the snow changes, so no particle shows the default
                // look.
                puff.GetComponent<ParticleEmitter>().emit = true;
            }

            // Detach only after the parent's position and body have been used above. The parachute
            // then stays where it landed while it fades.
            myTransform.parent = null;

            animation.CrossFade("parachute_land");

            // Fade and destroy share destroyParatrooperTime, so the object is removed as the fade
            // finishes.
            iTween.FadeTo(myTransform.gameObject, 0.0f, destroyParatrooperTime);

            // we have landed and there is nothing left to do
            // so destroy the parachute
            Destroy(myTransform.gameObject, destroyParatrooperTime);
        }
    }
    /// <summary>
    /// Sets the soldier to camera target.
    /// </summary>
    /// <param name="soldier">Soldier.</param>
    public void SetSoldierToCameraTarget(Transform soldier)
    {
        GameObject cameraInStart = GameObject.FindGameObjectWithTag("CameraInStart");

        if (cameraInStart != null)
        {
            CameraFollowTargetInStart cameraFollowTargetInStart = null;
            cameraFollowTargetInStart = cameraInStart.GetComponent<CameraFollowTargetInStart>();

            if (cameraFollowTargetInStart != null)
            {
                cameraFollowTargetInStart.SetTarget(soldier);
            }
        }

        // Stored even when no start camera exists, so the handoff on landing still happens.
        soldierToCameraTarget = soldier;
    }
    /// <summary>
    /// Sets the soldier character base.
    /// </summary>
    /// <param name="characterBase">Character base.</param>
    public void SetSoldierCharacterBase(CharacterBase characterBase)
    {
        soldierCharacterBase = characterBase;

        if (soldierCharacterBase != null)
        {
            soldierCharacterBase.isLanding = true;
        }
    }
    /// <summary>
    /// Sets the soldier start point to destroy.
    /// </summary>
    /// <param name="soldierStartPoint">Soldier start point.</param>
    public void SetSoldierStartPointToDestroy(GameObject soldierStartPoint)
    {
        soldierStartPointToDestroy = soldierStartPoint;
    }
}
