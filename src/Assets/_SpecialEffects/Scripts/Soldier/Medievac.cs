using UnityEngine;
using System.Collections;

[AddComponentMenu("Troopers/Soldier/Medievac")]
public class Medievac : MonoBehaviour {
	public Transform medicYell; // Who is injured or died?
	public AudioClip[] medicYellAudioClips; // Medic audio clips
	private float medicYellAudioOriginalVolume; // medic audio original volume
	
	private float medicYellDelayTime = 0.5f; // delay time for waiting to yell medic (after exploding enemy killed)
	
	// Use this for initialization
	void Start () {
		if (medicYell != null) {
			medicYell = Instantiate(medicYell, transform.position, medicYell.rotation) as Transform;
			medicYell.parent = transform;
			medicYell.audio.playOnAwake = false;
			
			// saving medic audio volume
			medicYellAudioOriginalVolume = medicYell.audio.volume;
			
			// The original volume is kept so each yell rescales from it rather than multiplying
			// the effect volume again.
			medicYell.audio.volume *= GameSettings.audioEffectVolume;
			medicYell.audio.Pause();
		}
	}
	
	// method to call medic
	// target is who is injured or died (and probably "enemy")
	public void YellMedic(GameObject target) {
		// make sure we can't yell till the end of current medic audio
		if (medicYell != null && medicYell.audio.isPlaying == false) {
			// Playing is checked when called, before the 0.5 second delay starts.
			StartCoroutine(WaitToYellMedic(medicYellDelayTime));
		}
	}
	
	// This is here to delay enabling
	private IEnumerator WaitToYellMedic(float seconds) {
		yield return new WaitForSeconds(seconds);
		
		GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
		// There is no yell if no soldier is left after the delay.
		if (soldiers.Length > 0) {
			if (medicYellAudioClips != null && medicYellAudioClips.Length > 0) {
				int randomAudioIndex = Functions.GetRandomIndexFromArray(medicYellAudioClips.Length);
				medicYell.audio.clip = medicYellAudioClips[randomAudioIndex];
			}
			
			// play the sound
			medicYell.audio.volume = medicYellAudioOriginalVolume * GameSettings.audioEffectVolume;
			medicYell.audio.Play();
		}
	}
}
