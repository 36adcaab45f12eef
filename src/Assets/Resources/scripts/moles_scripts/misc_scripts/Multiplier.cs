/*
 * Drops the level's multiplier points by a set amount whenever cooldownToDropMultiplier seconds
 * pass without MultiplierUpdated being called, and exposes the remaining time for display. The
 * cooldown restarts after each drop, so points keep falling step by step until they reach zero.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Misc/Multiplier")]
public class Multiplier : MonoBehaviour 
{
	public float cooldownToDropMultiplier = 20.0f;

    private float lastTimeMultiplierUpdated;

    private float timeLeft;
	
	void Start() 
	{		
		if(!guiText)
		{
			enabled = false;
			return;
		}
		
		transform.position = new Vector3(0.8f,0.9f, 0f);
		
		// Starting far in the past means that if points are already held, the first Update finds
		// the time run out and drops them at once.
		lastTimeMultiplierUpdated = -1000;
	}

    void Update() 
	{
		if(!PauseGame.IsPaused() || LevelStatics.isLevelGameOn)
		{	
	        bool myMultiplierCounterStarted = false;
			
			if(LevelStatics.GetMultiplierPoints() > 0)
			{
				timeLeft = (lastTimeMultiplierUpdated + cooldownToDropMultiplier) - Time.time; 
				
				myMultiplierCounterStarted = true;
			}
			else
			{
				timeLeft = 0;
			}
			
			if(timeLeft <= 0 && myMultiplierCounterStarted)
			{
				LevelStatics.DecreaseMultiplierPoints(GameSettings.timeMultiplierPointsDecrease);
				
	            MultiplierUpdated();
			}
		}
	}
	
	public void MultiplierUpdated()
	{
		timeLeft = 0;
		
		lastTimeMultiplierUpdated = Time.time;
	}
	
	public float GetMultiplierTimeLeft()
	{
		return timeLeft;
	}
	
	public float GetMultiplierTimeLeftAsPercentage()
	{
		return timeLeft / cooldownToDropMultiplier;
	}
}
