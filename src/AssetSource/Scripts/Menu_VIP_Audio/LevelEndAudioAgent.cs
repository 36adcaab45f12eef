/*
 * Plays end-of-level music that outlives the scene, then fades it out and destroys the object. The
 * fade is triggered by the second scene load seen, by the clip nearing its end, or by a call to
 * DestroyLevelEndAudio. isKilled ensures that only the first trigger starts the fade.
 */
using UnityEngine;
using System.Collections;

public class LevelEndAudioAgent : MonoBehaviour
{
	public float fadeTime = 4.0f;
	public float fadeTimeFast = 1.0f;
	
	private AudioSource endMusic;
	private float defaultVolume;
	private int levelChangeCount = 0;
	private bool isKilled = false;
	
	void Awake ()
	{
		// Keeps the object across scene loads so the music plays on into the next scene.
		DontDestroyOnLoad (this);
	}
	
	void Start ()
	{
		endMusic = GetComponent<AudioSource>();
		// The base volume is the source volume scaled by the music setting; for example, 0.8 × 0.5
		// = 0.4. The fade starts from this value.
		defaultVolume = endMusic.volume * GameSettings.audioMusicVolume;
		audio.volume = defaultVolume;

		// I dont know why but BootCamp was appearing in the GameHandler list.
		if (Application.loadedLevelName == GameSettings.bootCampSceneName)
			levelChangeCount ++;
	}

	void OnLevelWasLoaded (int level)
	{
		levelChangeCount ++;
		// Counting from 1 in BootCamp means the first load after it already fades. Elsewhere, the
		// second load does.
		if (!isKilled && levelChangeCount > 1)
		{
			isKilled = true;
			StartCoroutine(FadeAudioOutAndDestroy(fadeTimeFast));
		}
	}
	
	void Update ()
	{
		if (!isKilled)
		{
			// Fades once fewer than 2 seconds of the clip remain.
			if (endMusic.time + 2 > endMusic.clip.length)
			{
				isKilled = true;
				StartCoroutine(FadeAudioOutAndDestroy(fadeTimeFast));
			}
		}
	}
	
	public void DestroyLevelEndAudio ()
	{
		if (!isKilled)
		{
			
			isKilled = true;
			StartCoroutine(FadeAudioOutAndDestroy(fadeTimeFast));
		}
	}
	
	IEnumerator FadeAudioOutAndDestroy (float timer)
	{
		float start = defaultVolume;
		float end = 0.0f;
		
		float i = 0.0f;
        // With a timer of 1 and a 0.02 s frame, i grows by 0.02 per step, which takes about 50
        // steps. Each step also waits that long again before continuing.
        float step = 1.0f / timer;

        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            endMusic.volume = Mathf.Lerp(start, end, i);
			
			
			
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
		
		Destroy (gameObject);
	}
}
