/*
 * Plays a helicopter's fly-in animation and rotor sound, shows and then stops a landing dust
 * effect, and releases the start camera, all on fixed timers started by StartHelicopter.
 * StartHelicopter runs at Start unless a CinematicCameraStart-tagged object exists; in that case
 * another caller has to invoke it. While the animation runs, Update keeps the sound in step with
 * the pause state. Once the animation finishes, Update parks the parent far away, stops the
 * listener follow and destroys the parent a second later. Awake hands the parent's EndPoint child
 * to the main camera's AudioListenerMaker.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Vehicle/Helicopter")]
public class Helicopter : MonoBehaviour 
{
	private bool isActive = false;
	private Transform dust;

	public Texture snowLandingTexture;
	private AudioListenerMaker audioListenerMaker;
	
	void Awake()
	{
		if(Camera.mainCamera != null)
		{
			this.audioListenerMaker = Camera.mainCamera.GetComponent<AudioListenerMaker>();
			if(this.audioListenerMaker != null && transform.parent != null)
			{
				this.audioListenerMaker.SetHelicopterEndPointFollow(transform.parent.FindChild("EndPoint"));
			}
		}
	}

	void Start () 
	{
		if(GameObject.FindGameObjectWithTag("CinematicCameraStart") == null)
		{
			StartHelicopter ();
		}
	}

	public void StartHelicopter()
	{
		// Dust is looked up on the parent, not on this object. The level-type check needs a
		// Settings-tagged object carrying LevelSettings.
		dust = transform.parent.Find("Dust");
		if(dust != null)
		{
			if(GameObject.FindGameObjectWithTag("Settings").GetComponent<LevelSettings>().levelType == LevelSettings.LevelType.Snow)
			{
				dust.renderer.material.mainTexture = snowLandingTexture;
			}
		}

		if (audio != null)
		{
			audio.volume *= GameSettings.audioEffectVolume;
		}

		// Timeline from this call: animation and sound at 0 s, dust on at 3 s and off at 7.5 s (3
		// + 4.5), camera follow ended at 5 s.
		StartCoroutine(WaitToStart(0.0f));

		StartCoroutine(WaitToStartDust(3.0f));

		//end follow
		StartCoroutine(WaitToEndFollow(5.0f));
	}
	
	void Update () 
	{
		if (isActive) 
		{
			// While active, pausing pauses the sound, and unpausing resumes it because Play is
			// reissued whenever the source is not playing.
			if(PauseGame.IsPaused())
			{
				audio.Pause();
			}
			else if (!audio.isPlaying)
			{
				audio.Play();
			}
		}

		// isActive is set only by WaitToStart and cleared here, so this teardown runs once, on the
		// first frame after the animation stops.
		if (isActive && !animation.isPlaying)
		{
			isActive = false;
			audio.Stop();
			// Moves the parent to 999,999,999 so it is out of view during the one-second wait
			// before Destroy removes it.
			transform.parent.position = new Vector3(999, 999, 999);
			if (this.audioListenerMaker != null && transform.parent != null)
			{
				this.audioListenerMaker.StopHelicopterEndPointFollow();
			}
			if (transform.parent != null)
			{
				Destroy(transform.parent.gameObject, 1.0f);
			}
		}
	}
	
	IEnumerator WaitToStart(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		animation.Play();
		audio.Play();
		isActive = true;
	}

	IEnumerator WaitToStartDust(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if(dust != null)
		{
			// Handles both the legacy ParticleEmitter and the ParticleSystem; the emitter is used
			// when both are present.
			if(dust.particleEmitter != null)
			{
				dust.particleEmitter.emit = true;
			}
			else if(dust.particleSystem != null)
			{
				dust.particleSystem.Play();
			}
		}

		StartCoroutine(WaitToStopDust(4.5f));
	}

	IEnumerator WaitToStopDust(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if(dust != null)
		{
			if(dust.particleEmitter != null)
			{
				dust.particleEmitter.emit = false;
			}
			else if(dust.particleSystem != null)
			{
				dust.particleSystem.Stop();
			}
		}
	}
	
	IEnumerator WaitToEndFollow(float seconds)
	{

		yield return new WaitForSeconds(seconds);
		GameObject cameraInStart = GameObject.FindGameObjectWithTag("CameraInStart");
		if(cameraInStart != null)
		{
			CameraFollowTargetInStart cameraFollowTargetInStart = cameraInStart.GetComponent<CameraFollowTargetInStart>();
			if(cameraFollowTargetInStart != null)
			{
				cameraFollowTargetInStart.EndFollow();
			}
		}
	}
}
