/*
 * Plays the one-off effects of a destroyed building as soon as it starts: a camera shake, a
 * randomly picked break sound, and explosion and smoke particles raised above the pivot. The
 * sound's volume is either the clip volume times the settings volume or, with useFake3DAudio, a
 * falloff by squared distance to the audio listener found through the main camera. Smoke is
 * skipped when GameSettings reports a low iPhone generation.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Building broken counter.
/// </summary>
[AddComponentMenu("Troopers/Building/BuildingBroken")]
public class BuildingBroken : MonoBehaviour {			
	
	//active brocken, show once when building destroyed
	public AudioClip[] brokenClips;
    public Transform explosionPrefab;
    public Transform smokePrefab;
    public float explosionPositionYFromPivot = 8;
    public float smokePositionYFromPivot = 8;
	public bool useFake3DAudio;
	public float fake3DAudioVolumeMax = 1;
	public float fake3DAudioDistanceMax = 75;
	
    public Transform rotatingPart;
	
	Transform myTransform;
    Transform audioListener;

	void Awake()
	{
        myTransform = transform;
	}

    void Start()
    {
        if (LevelStatics.myMainCamera != null)
        {
            AudioListenerMaker audioListenerMaker = LevelStatics.myMainCamera.transform.GetComponent<AudioListenerMaker>();
            if (audioListenerMaker != null)
            {
                // audioListener stays null if the main camera or its AudioListenerMaker is
                // missing, and then the fake 3D volume below is never set.
                audioListener = audioListenerMaker.GetAudioListener();
            }

            LevelStatics.myMainCamera.transform.GetComponent<CameraFollowTarget>().Shake();
            
        }

        //set audio when brocken
        if (audio != null && brokenClips != null && brokenClips.Length > 0)
        {
            int randomClip = Functions.GetRandomIndexFromArray(brokenClips.Length);
            audio.clip = brokenClips[randomClip];
        }

        if (useFake3DAudio)
        {
            if (audio != null && audioListener != null)
            {
                // With the defaults, a listener 50 units away gives 1 - 2500/5625 ≈ 0.56 of
                // fake3DAudioVolumeMax before the settings multiplier.
                audio.volume = fake3DAudioVolumeMax * (1 - (audioListener.position - myTransform.position).sqrMagnitude / (fake3DAudioDistanceMax * fake3DAudioDistanceMax));
                audio.volume *= GameSettings.audioEffectVolume;
            }
        }
        else if (audio != null)
        {
            // Without fake 3D audio, the clip keeps its own volume, scaled by the settings.
            audio.volume *= GameSettings.audioEffectVolume;
        }
        if (audio != null)
            audio.Play();

        //check + spawn Explosion & Smoke
        if (explosionPrefab != null)
        {
            // Explosion and smoke spawn straight above the pivot by their Y offsets, 8 units each
            // by default, keeping the prefab rotation.
            Transform explosionClone = (Transform)Instantiate(explosionPrefab, myTransform.position + new Vector3(0, explosionPositionYFromPivot, 0), explosionPrefab.rotation);
            if (explosionClone.particleEmitter != null)
            {
                explosionClone.particleEmitter.emit = true;
                explosionClone.GetComponent<ParticleAnimator>().autodestruct = true;
            }
        }

        if (!GameSettings.IsLowiPhoneGeneration())
        {
            if (smokePrefab != null)
            {
				Transform smokeClone = (Transform)Instantiate(smokePrefab, myTransform.position + new Vector3(0, smokePositionYFromPivot, 0), smokePrefab.rotation);
				if (smokeClone.particleEmitter != null)
				{
					smokeClone.particleEmitter.emit = true;
					smokeClone.GetComponent<ParticleAnimator>().autodestruct = true;
				}
			}
		}
	}
	
	IEnumerator WaitToDestroy(float seconds, Transform someTransform)
	{
		yield return new WaitForSeconds(seconds);
		
		if (someTransform != null)
        {
			someTransform.GetComponent<ParticleEmitter> ().emit = false;
		}
	}
}
