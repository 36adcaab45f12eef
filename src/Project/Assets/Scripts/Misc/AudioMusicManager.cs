/*
 * Plays a looping music track at a reduced base volume and raises it toward a maximum while any
 * living enemy reports seeing its target. Start clones the music prefab and caches the enemy list
 * once. Update polls that list once per cooldown to choose a fade direction, then steps the volume
 * every frame.
 */
using UnityEngine;

public class AudioMusicManager : MonoBehaviour
{
	public Transform music;
	public AudioClip audio;
	
	public float maxVolume = 1.0f;
	public float normalVolumeFactor = 0.5f;

	private float normalVolume;

	public float cooldown = 0.5f;
	private float cooldownCounter;
	
	private float fadeInSpeed = 0.8f;
	private float fadeOutSpeed = 0.2f;
	
	private bool isFadeIn;
	private bool isFadeOut;
	
	private GameObject[] enemies;

	// Use this for initialization
	void Start () 
	{
		// With the defaults, 1.0 × 0.5 gives a base volume of 0.5.
		normalVolume = maxVolume * normalVolumeFactor;
		
		if(music != null)
		{
			music = (Transform)Instantiate(music, Vector3.zero, music.rotation);
			
			if(audio != null)
			{
				music.audio.clip = audio;	
			}
			
			music.audio.playOnAwake = true;
			music.audio.loop = true;
			music.audio.volume = normalVolume;
			music.audio.Play();
			
			// Enemies are gathered only here, so enemies spawned later are never polled.
			enemies = GameObject.FindGameObjectsWithTag("Enemy");
		}
	}
	
	void Update ()
	{
		if(cooldownCounter <= 0.0f)
		{				
			// Polling happens at most once per cooldown (0.5 s by default), and the chosen fade
			// direction persists between polls.
			cooldownCounter = cooldown;
			
			isFadeIn = false;
			isFadeOut = false;
			bool sees = false;
			for(int i = 0; i < enemies.Length; i++)
			{
				if(enemies[i] != null
					&& !enemies[i].transform.GetComponent<CharacterEnemy>().isDead
					&& enemies[i].transform.GetComponent<CharacterEnemy>().SeesEnemy())
				{
					sees = true;
					break;
				}
				
			}
			
			if(sees)
			{
				isFadeIn = true;
			}
			else
			{
				isFadeOut = true;
			}
		}
		else
		{
			cooldownCounter -= Time.deltaTime;
		}
		
		if(music != null)
		{
			if(isFadeIn || isFadeOut)
			{
				if(isFadeIn)
				{
					// At 0.8 per second, fading from 0.5 to 1.0 takes about 0.6 s.
					if(music.audio.volume < maxVolume)
						music.audio.volume += Time.deltaTime * fadeInSpeed;
				}
				else if(isFadeOut)
				{
					if(music.audio.volume > normalVolume)
						music.audio.volume -= Time.deltaTime * fadeOutSpeed;
					else
					{
						// Once the volume reaches the base level, it is set to exactly that level
						// and fading stops until the next poll.
						music.audio.volume = normalVolume;
						isFadeOut = false;
					}
				}
			}
		}
	}
}
