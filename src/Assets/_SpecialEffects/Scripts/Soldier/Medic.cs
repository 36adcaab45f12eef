using UnityEngine;

[AddComponentMenu("Troopers/Soldier/Medic")]
public class Medic : MonoBehaviour {

	private Transform myTransform; // my transform
	private float healTimeCounter; // to measure heal cool down time
	
	public float healCooldownTime = 15; // heal cooldown time, which means every 15 seconds, media pack appears and heals soldiers.
	
	private CharacterBase characterBase;

	// media pack appears sound
	public AudioClip collectedAudio;  // audio to play when picked 

	void Awake () {
		myTransform = transform;
	}

	// Use this for initialization
	void Start () {
		// The counter starts full, so the first heal comes one cooldown after Start.
		healTimeCounter = healCooldownTime;
		characterBase = myTransform.GetComponent<CharacterBase>();
	}
	
	// Use this for physics frame
	void FixedUpdate () 
	{
		// A dead medic neither heals nor counts down.
		if (characterBase.isDead == false && healTimeCounter <= 0) {
			healTimeCounter = healCooldownTime;
			
			bool someHpReceived = false;
			GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
			for (int index = 0; index < soldiers.Length; index++) {
				// The medic skips itself.
				if (soldiers[index].transform != myTransform) {
					CharacterSoldier characterSoldier = soldiers[index].GetComponent<CharacterSoldier>();
					if (characterSoldier != null && characterSoldier.isDead == false) {
						// The call comes before the OR, so every soldier is still healed after one
						// has reported true; the sound plays once if any took health.
						someHpReceived = characterSoldier.healthParticle.ShowHealthParticle(characterSoldier.GetOriginalHitPoints() * GameSettings.hpFromMedic) || someHpReceived;
					}
				}
			}
			if (someHpReceived) {
				AudioSource.PlayClipAtPoint(collectedAudio, Vector3.zero, GameSettings.audioEffectVolume);
			}
		} else {
			healTimeCounter -= Time.fixedDeltaTime;
		}
	}
}
