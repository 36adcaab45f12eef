using UnityEngine;

public static class PauseGame
{
	static bool isPaused = false;
	static float timeScaleBeforePause = 1.0f;

	public static void Pause()
	{
		if (isPaused) return;
		timeScaleBeforePause = Time.timeScale;
		Time.timeScale = 0;
		isPaused = true;
	}

	public static void Unpause()
	{
		if (!isPaused) return;
		Time.timeScale = timeScaleBeforePause;
		isPaused = false;
	}

	public static bool IsPaused()
	{
		return isPaused;
	}
}
