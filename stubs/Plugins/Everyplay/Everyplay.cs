// Stand-in for the Everyplay SDK: no recording is ever made, so there is nothing to play; calls are recorded in Calls.
using System.Collections.Generic;

public class Everyplay
{
	public static readonly Everyplay SharedInstance = new Everyplay();
	public static readonly List<string> Calls = new List<string>();

	public void PlayLastRecording() { Calls.Add("PlayLastRecording()"); }
}
