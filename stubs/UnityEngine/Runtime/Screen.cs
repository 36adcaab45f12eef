// Stand-in for UnityEngine.Screen and SystemInfo (Unity 4): the device's screen and identity are settings.
namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public sealed class Screen
	{
		public static int width = 960;
		public static int height = 640;
		public static float dpi = 160f;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
		public static int sleepTimeout;
		public static bool fullScreen = true;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier = "standin-device-0001";
		public static string deviceModel = "StandIn Android";
		public static string deviceName = "standin";
		public static string operatingSystem = "Android OS 4.4";
		public static int systemMemorySize = 2048;
		public static int graphicsMemorySize = 512;
		public static int processorCount = 4;
	}
}
