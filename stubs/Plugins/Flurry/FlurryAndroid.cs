// Stand-in for the Prime31 Flurry plugin (Android): nothing is sent anywhere; each call is recorded in Calls.
using System.Collections.Generic;
using System.Linq;

public static class FlurryAndroid
{
	public static readonly List<string> Calls = new List<string>();

	public static void onStartSession(string apiKey) { Calls.Add("onStartSession(" + apiKey + ")"); }
	public static void onEndSession() { Calls.Add("onEndSession()"); }
	public static void logEvent(string eventName, bool isTimed) { Calls.Add("logEvent(" + eventName + ", " + isTimed + ")"); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Calls.Add("logEvent(" + eventName + ", " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + ", " + isTimed + ")");
	}

	public static void endTimedEvent(string eventName) { Calls.Add("endTimedEvent(" + eventName + ")"); }
}
