using UnityEngine;

// The level's music (its own AudioSource, tag "LevelMusic"): quiet while nothing happens, loud for a while after
// an enemy engages (TriggerAction), faded out when the level ends (Deactivate), scaled by the music volume option.
[AddComponentMenu("Troopers/Levels/LevelMusic")]
public class LevelMusic : MonoBehaviour
{
	public float maxVolume = 1.0f;
	public float normalVolumeFactor = 0.5f;
	public float actionTime = 8.0f;
	public float fadeInSpeed = 0.8f;
	public float fadeOutSpeed = 0.2f;
	
	private float volumeFactor;
	private float actionTimeCounter;
	private bool isDeactivated;
	
	void Start()
	{
		volumeFactor = normalVolumeFactor;
		audio.loop = true;
		UpdateMusicVolume();
		audio.Play();
	}
	
	void Update()
	{
		float wantedVolumeFactor = normalVolumeFactor;
		if(isDeactivated)
		{
			wantedVolumeFactor = 0.0f;
		}
		else if(actionTimeCounter > 0.0f)
		{
			actionTimeCounter -= Time.deltaTime;
			wantedVolumeFactor = 1.0f;
		}
		
		volumeFactor = Mathf.MoveTowards(volumeFactor, wantedVolumeFactor, ((wantedVolumeFactor > volumeFactor) ? fadeInSpeed : fadeOutSpeed) * Time.deltaTime);
		UpdateMusicVolume();
		
		if(isDeactivated && volumeFactor <= 0.0f && audio.isPlaying)
		{
			audio.Stop();
		}
	}
	
	public void TriggerAction()
	{
		if(!isDeactivated)
		{
			actionTimeCounter = actionTime;
		}
	}
	
	public void Deactivate()
	{
		isDeactivated = true;
	}
	
	public void UpdateMusicVolume()
	{
		audio.volume = maxVolume * volumeFactor * GameSettings.audioMusicVolume;
	}
}
