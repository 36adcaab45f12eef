// Stand-in for UnityEngine.Time (Unity 4): the clock advances by the host's step and honours timeScale.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		static float timeValue, realtimeValue, deltaValue, unscaledDeltaValue, levelLoadValue;
		static float timeScaleValue = 1f;
		static float fixedDeltaValue = 0.02f;
		internal static bool inFixedStep;

		public static float time { get { return timeValue; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaValue : deltaValue; } }
		public static float unscaledDeltaTime { get { return unscaledDeltaValue; } }
		public static float smoothDeltaTime { get { return deltaValue; } }
		public static float fixedTime { get { return timeValue; } }
		public static float realtimeSinceStartup { get { return realtimeValue; } }
		public static float timeSinceLevelLoad { get { return timeValue - levelLoadValue; } }
		public static int frameCount { get { return Runtime.FrameCount; } }
		public static float maximumDeltaTime { get; set; }

		public static float fixedDeltaTime
		{
			get { return fixedDeltaValue; }
			set { fixedDeltaValue = value; }
		}

		public static float timeScale
		{
			get { return timeScaleValue; }
			set { timeScaleValue = value < 0f ? 0f : value; }
		}

		internal static void Advance(float seconds)
		{
			unscaledDeltaValue = seconds;
			deltaValue = seconds * timeScaleValue;
			timeValue += deltaValue;
			realtimeValue += seconds;
		}

		internal static void MarkLevelLoad() { levelLoadValue = timeValue; }

		internal static void ResetClock()
		{
			timeValue = realtimeValue = deltaValue = unscaledDeltaValue = levelLoadValue = 0f;
			timeScaleValue = 1f;
			fixedDeltaValue = 0.02f;
		}
	}
}
