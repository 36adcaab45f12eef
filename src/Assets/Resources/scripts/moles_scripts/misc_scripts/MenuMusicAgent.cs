/*
 * Keeps one music source alive across scene loads and fades its volume in or out. Start waits one
 * fixed update, scales the source's own volume by the music setting and fades in. Loading the
 * loading or credits scene fades out, and loading the main menu fades back in if nothing is
 * playing. Fades run as coroutines that queue behind each other through the shared fading flag,
 * and a fade out ends by pausing the source.
 */
using UnityEngine;
using System.Collections;

public class MenuMusicAgent : MonoBehaviour 
{
	private enum Fade
	{
		In,
		Out,
	}
	
	public float fadeTime = 4f;
	public float fadeTimeFaster = 1f;
	
	private bool fadeOutNextLevel = false;
	private bool fadeInNextLevel = false;
	
	private float defaultVolume = 0f;
	private float originalVolume;
	private bool fading = false;
	
	private void Awake()
	{	
		Object.DontDestroyOnLoad(this);
	}
	
	private IEnumerator FadeAudio( float timer, Fade fadeType) 
	{
		// A second fade waits here until the running one clears the flag, so two fades never write
		// the volume at once.
		while(fading)
		{
			yield return null;
		}
		
		fading = true;
		
		float start = fadeType == Fade.In ? 0.0f : defaultVolume;
        float end = fadeType == Fade.In ? defaultVolume : 0.0f;
        float i = 0.0f;
        float step = 1.0f / timer;
		
		if(fadeType == Fade.In)
		{
			audio.volume = 0f;	
			audio.Play();
		}
		
        // i climbs from 0 past 1 at step per second, so the fade lasts about timer seconds; with
        // fadeTime 4, step is 0.25.
        while (i <= 1.0f) 
		{
            i += step*Time.deltaTime;
            audio.volume = Mathf.Lerp(start, end, i);
            yield return new WaitForSeconds(step*Time.deltaTime);
        }
		
		if(fadeType == Fade.Out)
		{
			audio.Pause();
		}
		
		fading = false;
	}
	
	public void FadeOut()
	{
		StartCoroutine(FadeAudio(fadeTime, Fade.Out));
	}
	
	private void OnLevelWasLoaded(int level)
	{
		string levelName = Application.loadedLevelName;
		
		if(levelName == "LevelLoadingScene" || levelName == "Credits" )
		{
			StartCoroutine(FadeAudio(fadeTime, Fade.Out));	
		}
		else if( levelName == GameSettings.mainMenuSceneName && !audio.isPlaying)
		{
			StartCoroutine(FadeAudio(fadeTime, Fade.In));	
		}
	}
	
	void Start() 
	{
		StartCoroutine(WaitToStart());
	}
	
	private IEnumerator WaitToStart()
	{	
		yield return new WaitForFixedUpdate();
		
		// originalVolume keeps the unscaled level so UpdateMusicVolume can rescale from it instead
		// of multiplying the setting in twice.
		originalVolume = audio.volume;
	
		audio.volume *= GameSettings.audioMusicVolume;
		
		defaultVolume = audio.volume;
		
    	StartCoroutine(FadeAudio(fadeTime, Fade.In));
	}
	
	public void UpdateMusicVolume()
	{
		audio.volume = originalVolume * GameSettings.audioMusicVolume;
		
		defaultVolume = audio.volume;
	}
}
