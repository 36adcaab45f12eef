/*
 * Ties this object's audio to its legacy particle emitter: sound starts while it emits, stops once
 * emission ends and pauses while the game is paused.
 */
using UnityEngine;

public class PlayAudioWhenEmit : MonoBehaviour 
{
	private float myAudioOriginalVolume;
	
	void Start () 
	{	
		if(audio != null)
		{
			myAudioOriginalVolume = audio.volume;
		
			audio.volume *= GameSettings.audioEffectVolume;
		}
	}
	
	void Update ()
	{
		if(audio != null)
		{
			if(PauseGame.IsPaused())
			{
				audio.Pause();	
			}
			else
			{
				if(!audio.isPlaying)
				{
					if(particleEmitter != null && particleEmitter.emit)
					{
						// Volume is recomputed from the stored original on each start, so changed
						// effect settings apply.
						audio.volume = myAudioOriginalVolume * GameSettings.audioEffectVolume;
						audio.Play();
					}	
				}
				else
				{
					if(particleEmitter != null && !particleEmitter.emit)
					{
						audio.Stop();
					}
				}
			}
		}
	}
}
