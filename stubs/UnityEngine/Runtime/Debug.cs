// Stand-in for UnityEngine.Debug (Unity 4): each line goes to the engine's log, which the host prints.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Runtime.Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Runtime.Write("Warning: " + (message == null ? "Null" : message.ToString())); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Runtime.WriteError("Error: " + (message == null ? "Null" : message.ToString())); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(System.Exception exception) { Runtime.ReportException(exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}
}
