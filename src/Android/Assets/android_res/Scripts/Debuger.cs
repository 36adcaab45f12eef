using UnityEngine;

public static class Debuger
{
	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}
