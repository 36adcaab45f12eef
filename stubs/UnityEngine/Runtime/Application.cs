// Stand-in for UnityEngine.Application (Unity 4): level loading (the scene's objects are destroyed but
// those kept by DontDestroyOnLoad, and the host is told), the platform (Android, the game's target)
// and the settings a device would give.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, LinuxPlayer = 13, FlashPlayer = 15,
		MetroPlayerX86 = 18, WP8Player = 20, BlackBerryPlayer = 22, TizenPlayer = 23
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown, Hungarian = Hugarian
	}

	public static class Application
	{
		static string loadedLevelNameValue = "";
		static int loadedLevelValue;

		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath = System.IO.Path.GetTempPath();
		public static string dataPath = System.AppContext.BaseDirectory;
		public static string temporaryCachePath = System.IO.Path.GetTempPath();
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		/// <summary>The URLs the game asked to open, in order.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Set when the game asked to quit.</summary>
		public static bool QuitRequested;

		public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; } }
		public static bool isPlaying { get { return true; } }
		public static bool isLoadingLevel { get { return false; } }
		public static string loadedLevelName { get { return loadedLevelNameValue; } }
		public static int loadedLevel { get { return loadedLevelValue; } }
		public static int levelCount { get { return Runtime.LevelNames.Count; } }
		public static string unityVersion { get { return "4.6.9f1"; } }

		public static void LoadLevel(string name) { Runtime.RequestLevel(name, Runtime.LevelIndex(name), null); }
		public static void LoadLevel(int index) { Runtime.RequestLevel(Runtime.LevelName(index), index, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Runtime.RequestLevel(name, Runtime.LevelIndex(name), op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Runtime.RequestLevel(Runtime.LevelName(index), index, op);
			return op;
		}

		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
			Runtime.Write("[Application.OpenURL] " + url);
		}

		public static void Quit()
		{
			QuitRequested = true;
			Runtime.Write("[Application.Quit]");
		}

		internal static void SetLoadedLevel(string name, int index)
		{
			loadedLevelNameValue = name;
			loadedLevelValue = index;
			Time.MarkLevelLoad();
		}

		/// <summary>Sets the level the game starts in (the scene the host plays), without a load.</summary>
		public static void SetStartLevel(string name)
		{
			loadedLevelNameValue = name;
			loadedLevelValue = Runtime.LevelIndex(name);
		}

		internal static void ResetState()
		{
			loadedLevelNameValue = "";
			loadedLevelValue = 0;
			OpenedUrls.Clear();
			QuitRequested = false;
			platform = RuntimePlatform.Android;
		}
	}
}
