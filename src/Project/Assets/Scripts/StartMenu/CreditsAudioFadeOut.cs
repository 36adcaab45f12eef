/*
 * Keeps the credits music object across scene loads. Once the current level is not Credits, it
 * fades the music out and destroys the object. The fade starts when such a level loads, or when
 * the clip is within two seconds of its end. isKilled ensures the fade coroutine starts at most
 * once.
 */
using UnityEngine;
using System.Collections;

public class CreditsAudioFadeOut : MonoBehaviour {
	
	private AudioSource creditsMusic;
	
	public float fadeTimeFast = 1;
	
	private float defaultVolume;
	
	private bool isKilled;
	
	// Use this for initialization
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	void Start () {
		
		creditsMusic = GetComponent<AudioSource>();
		defaultVolume = creditsMusic.volume;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Application.loadedLevelName != "Credits" && !isKilled)
		{
			// Triggers the fade when fewer than two seconds of the clip remain, e.g. at 58.5
			// seconds of a 60-second clip.
			if(creditsMusic.time + 2 > creditsMusic.clip.length)
			{
				isKilled = true;
				
				StartCoroutine(FadeAudioOutAndDestroy(fadeTimeFast));
			}
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		if(!isKilled)
		{
			if(Application.loadedLevelName != "Credits")
			{
				isKilled = true;
				
				StartCoroutine(FadeAudioOutAndDestroy(fadeTimeFast));
			}
		}
	}
	
	IEnumerator FadeAudioOutAndDestroy(float timer)
	{
		float start = defaultVolume;
		float end = 0.0f;
		
		
		float i = 0.0f;
		// i grows by deltaTime / timer each iteration, so with fadeTimeFast of 1 the volume
		// reaches zero after about one second of frame time.
		float step = 1.0f/timer;
		while (i <= 1.0f) 
		{
			i += step * Time.deltaTime;
			
			creditsMusic.volume = Mathf.Lerp(start, end, i);
			
			yield return new WaitForSeconds(step * Time.deltaTime);
		}
		
		Destroy(gameObject);
	}
}
