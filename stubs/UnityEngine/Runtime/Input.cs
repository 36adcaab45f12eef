// Stand-in for UnityEngine.Input (Unity 4): keys, mouse and touches that the host sets;
// a key press lasts one frame, a tap begins in one frame and ends in the next, a drag moves over a few.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		class FrameInput
		{
			public List<KeyCode> keys = new List<KeyCode>();
			public bool mouseDown, mouseHeld, mouseUp;
			public Vector3 mouse;
			public List<Touch> touches = new List<Touch>();
		}

		static Queue<FrameInput> queued = new Queue<FrameInput>();
		static FrameInput current = new FrameInput();
		static Vector3 lastMouse;
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool multiTouchEnabled { get; set; }

		public static bool GetKeyDown(KeyCode key) { return current.keys.Contains(key); }
		public static bool GetKey(KeyCode key) { return current.keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return current.keys.Exists(k => k.ToString().ToLower() == name.ToLower()); }
		public static bool GetKey(string name) { return GetKeyDown(name); }
		public static bool GetButtonDown(string name) { return false; }
		public static bool GetButton(string name) { return false; }

		public static bool anyKey { get { return current.keys.Count > 0 || current.mouseHeld; } }
		public static bool anyKeyDown { get { return current.keys.Count > 0 || current.mouseDown; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && current.mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && current.mouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && current.mouseUp; }
		public static Vector3 mousePosition { get { return current.mouse; } }

		public static int touchCount { get { return current.touches.Count; } }
		public static Touch[] touches { get { return current.touches.ToArray(); } }
		public static Touch GetTouch(int index) { return current.touches[index]; }

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		// --- the host's side ---

		static FrameInput Frame(int ahead)
		{
			while (queued.Count <= ahead) queued.Enqueue(new FrameInput { mouse = lastMouse });
			return new List<FrameInput>(queued)[ahead];
		}

		/// <summary>Presses a key for the next frame. An Android phone (the game's target) has only its
		/// Back (Escape) and Menu keys: any other key is refused there (false).</summary>
		public static bool PressKey(KeyCode key)
		{
			if (Application.platform == RuntimePlatform.Android && key != KeyCode.Escape && key != KeyCode.Menu) return false;
			Frame(0).keys.Add(key);
			return true;
		}

		/// <summary>A tap at screen point (x, y): the finger is down in the next frame and up in the one after.</summary>
		public static void Tap(float x, float y)
		{
			Vector3 p = new Vector3(x, y, 0f);
			FrameInput down = Frame(0);
			down.mouse = p; down.mouseDown = true; down.mouseHeld = true;
			down.touches.Add(new Touch { position = p, phase = TouchPhase.Began, tapCount = 1 });
			FrameInput up = Frame(1);
			up.mouse = p; up.mouseUp = true;
			up.touches.Add(new Touch { position = p, phase = TouchPhase.Ended, tapCount = 1 });
			lastMouse = p;
		}

		/// <summary>A swipe: the finger is down at (x1, y1) in the next frame and lifts at (x2, y2) in the one after.</summary>
		public static void Swipe(float x1, float y1, float x2, float y2)
		{
			Tap(x1, y1);
			Vector3 p = new Vector3(x2, y2, 0f);
			FrameInput up = Frame(1);
			up.mouse = p;
			up.touches[up.touches.Count - 1] = new Touch { position = p, deltaPosition = new Vector2(x2 - x1, y2 - y1), phase = TouchPhase.Ended, tapCount = 1 };
			lastMouse = p;
		}

		/// <summary>A drag: the finger is down at (x1, y1) in the next frame, moves in a straight line to (x2, y2)
		/// over the 4 frames after it and lifts there in the one after those.</summary>
		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Vector3 from = new Vector3(x1, y1, 0f), to = new Vector3(x2, y2, 0f), last = from;
			for (int i = 0; i <= 5; i++)
			{
				Vector3 p = Vector3.Lerp(from, to, Mathf.Min(i, 4) / 4f);
				FrameInput frame = Frame(i);
				frame.mouse = p; frame.mouseDown = i == 0; frame.mouseHeld = i < 5; frame.mouseUp = i == 5;
				TouchPhase phase = i == 0 ? TouchPhase.Began : i < 5 ? TouchPhase.Moved : TouchPhase.Ended;
				frame.touches.Add(new Touch { position = p, deltaPosition = new Vector2(p.x - last.x, p.y - last.y), phase = phase });
				last = p;
			}
			lastMouse = to;
		}

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		/// <summary>Takes the next frame's input (called by the frame loop as a frame begins).</summary>
		internal static void BeginFrame()
		{
			current = queued.Count > 0 ? queued.Dequeue() : new FrameInput { mouse = lastMouse };
		}

		internal static void ClearFrame()
		{
			current = new FrameInput { mouse = lastMouse };
		}

		internal static void ResetAll()
		{
			queued.Clear();
			axes.Clear();
			lastMouse = Vector3.zero;
			ClearFrame();
		}
	}
}
