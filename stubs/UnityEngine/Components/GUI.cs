// Stand-in for Unity 4's immediate-mode GUI (GUI, GUIUtility, Gizmos): nothing is drawn; a GUI.Button
// answers true in the frame where the host's tap falls inside its rectangle (screen space, top left
// origin, through GUI.matrix), and each frame's labels and buttons are kept for the host to show.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	public class GUIStyle
	{
		public int fontSize;
		public Font font;
		public bool wordWrap;
		public TextAnchor alignment;
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { }
	}

	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public class GUI
	{
		/// <summary>The labels and buttons drawn in the last OnGUI pass.</summary>
		public static readonly List<string> Drawn = new List<string>();
		static int drawnFrame = -1;

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		static void Record(string what)
		{
			if (drawnFrame != Time.frameCount) { Drawn.Clear(); drawnFrame = Time.frameCount; }
			Drawn.Add(what);
		}

		static bool Pressed(Rect position)
		{
			if (!enabled || !Input.GetMouseButtonDown(0)) return false;
			Vector3 m = Input.mousePosition;
			Vector3 gui = matrix.inverse.MultiplyPoint3x4(new Vector3(m.x, Screen.height - m.y, 0f));
			return position.Contains(new Vector2(gui.x, gui.y));
		}

		public static void Label(Rect position, string text) { Record("label: " + text); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Label(Rect position, GUIContent content) { Label(position, content.text); }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { Record("box: " + text); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, text); }
		public static void Box(Rect position, GUIContent content) { Box(position, content.text); }
		public static void Box(Rect position, Texture image) { }

		public static bool Button(Rect position, string text)
		{
			Record("button: " + text);
			return Pressed(position);
		}

		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static bool Button(Rect position, Texture image) { Record("button: (image)"); return Pressed(position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, image); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content.text); }

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

		public static string TextField(Rect position, string text) { Record("field: " + text); return text; }
		public static bool Toggle(Rect position, bool value, string text) { Record("toggle: " + text); return Pressed(position) ? !value : value; }
	}

	public class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Matrix4x4 m = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0f), Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0f), Quaternion.identity, Vector3.one);
			GUI.matrix = m * GUI.matrix;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Matrix4x4 m = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0f), Quaternion.identity, new Vector3(scale.x, scale.y, 1f))
				* Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0f), Quaternion.identity, Vector3.one);
			GUI.matrix = m * GUI.matrix;
		}

		public static int hotControl;
		public static int keyboardControl;
	}

	public sealed class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
