using UnityEngine;
using System.Collections.Generic;

public static class FlurryAgent {
	private static bool isInited;
	private static readonly string AndroidFlurryID = "fillthis";
	

	public static void Init() {
		if (isInited) {
			return;
		}
		Debug.Log("Flurry started");
		#if UNITY_ANDROID
		FlurryAndroid.onStartSession(AndroidFlurryID);		
		#endif
		
		isInited = true;
	}

	public static void LogEvent(string eventName) {
		if (!isInited) {
			return;
		}		
		#if UNITY_ANDROID
		FlurryAndroid.logEvent(eventName, false);	
		#endif
	}
	
	public static void LogTimedEvent(string eventName) {
		if (!isInited) {
			return;
		}		
		#if UNITY_ANDROID
		FlurryAndroid.logEvent(eventName, true);
		#endif
	}
	public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters) {
		if (!isInited) {
			return;
		}		
		#if UNITY_ANDROID
		FlurryAndroid.logEvent(eventName, parameters, false);
		#endif
	}
	
	public static void LogTimedEventWithParameters(string eventName, Dictionary<string, string> parameters) {
		if (!isInited) {
			return;
		}		
		#if UNITY_ANDROID
		FlurryAndroid.logEvent(eventName, parameters, true);
		#endif
	}
	
	public static void EndTimedEvent(string eventName) {
		if (!isInited) {
			return;
		}		
		#if UNITY_ANDROID
		FlurryAndroid.endTimedEvent(eventName);
		#endif
	}
	
	public static void EndTimedEventWithParameters(string eventName,  Dictionary<string, string> parameters) {
		if (!isInited) {
			return;
		}		
		#if UNITY_ANDROID
		FlurryAndroid.endTimedEvent(eventName);
		#endif
	}

	public static void CallOnEndSession() {
		if (!isInited) {
			return;
		}		
		#if UNITY_ANDROID
		FlurryAndroid.onEndSession();
		#endif
	}
}
