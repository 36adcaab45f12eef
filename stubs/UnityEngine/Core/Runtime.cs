// Stand-in for the Unity 4 player loop: the scene's objects, the frame loop (Awake, OnEnable,
// Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, OnGUI, destruction at the end of the
// frame), messages found by name, Instantiate's deep copy and level loading. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Runtime
	{
		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static List<GameObject> objects = new List<GameObject>();
		static List<CoroutineState> coroutines = new List<CoroutineState>();
		static List<InvokeState> invokes = new List<InvokeState>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static string pendingLevel;
		static int pendingLevelIndex;
		static List<AsyncOperation> pendingAsync = new List<AsyncOperation>();

		/// <summary>Every line the game logs, in order.</summary>
		public static readonly List<string> LogLines = new List<string>();
		/// <summary>Every exception thrown by a script and every error logged.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Where each log line goes as it happens (the host prints it).</summary>
		public static Action<string> LogHandler;
		/// <summary>Told of each level load, with the level's name.</summary>
		public static Action<string> LevelLoadHandler;
		/// <summary>Names of the build's levels by index, for LoadLevel(int).</summary>
		public static readonly List<string> LevelNames = new List<string>();
		public static int FrameCount;
		static float fixedAccumulator;

		/// <summary>Clears the whole scene, the assets and the engine's state.</summary>
		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			assets.Clear();
			pendingAsync.Clear();
			pendingLevel = null;
			LogLines.Clear();
			Errors.Clear();
			FrameCount = 0;
			Time.ResetClock();
			fixedAccumulator = 0f;
			Input.ResetAll();
			Application.ResetState();
			PlayerPrefs.DeleteAll();
			Device.Reset();
		}

		// ---------- objects ----------

		internal static void Register(GameObject go) { objects.Add(go); }

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (Object.IsAlive(go) && !go.isAsset && !IsUnderAsset(go)) yield return go;
		}

		static bool IsUnderAsset(GameObject go)
		{
			for (Transform t = go.transform; !ReferenceEquals(t, null); t = t.parentValue)
				if (t.gameObjectValue.isAsset) return true;
			return false;
		}

		public static void RegisterAsset(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (!ReferenceEquals(go, null))
			{
				List<Behaviour> before = ActiveBehaviours(go);
				if (!ReferenceEquals(go.transform.parentValue, null)) go.transform.SetParent(null, true);
				go.isAsset = true;
				Reflect(before, new List<Behaviour>());
				go.SetActiveSilently(true);
			}
			assets[path] = asset;
		}

		public static Object LoadAsset(string path)
		{
			Object o;
			return assets.TryGetValue(path, out o) && Object.IsAlive(o) ? o : null;
		}

		internal static Component AddComponent(GameObject go, Type type, Action<Component> init)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.Name));
				return null;
			}
			if (type == typeof(Transform)) return go.transform;
			foreach (object attr in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent req = (RequireComponent)attr;
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && go.GetComponent(t) == null) AddComponent(go, t, null);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectValue = go;
			if (!IsEngineType(type)) InitSerialized(c, 0);
			go.components.Add(c);
			if (init != null) init(c);
			Behaviour b = c as Behaviour;
			if (!ReferenceEquals(b, null) && go.activeInHierarchy)
			{
				Awaken(b);
				if (b.isActiveAndEnabled && !b.enabledCalled) CallEnable(b);
			}
			return c;
		}

		/// <summary>Adds a component whose fields are set before its Awake, as a scene's are.</summary>
		public static Component AddComponentWith(GameObject go, Type type, Action<Component> init)
		{
			return AddComponent(go, type, init);
		}

		public static Type FindType(string name)
		{
			Type found;
			if (typeCache.TryGetValue(name, out found)) return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name, false);
				if (t == null) t = asm.GetType("UnityEngine." + name, false);
				if (t != null) { found = t; if (asm.GetName().Name == "Assembly-CSharp") break; }
			}
			if (found == null)
			{
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type t in types)
						if (t != null && t.Name == name && typeof(Object).IsAssignableFrom(t)) { found = t; break; }
					if (found != null) break;
				}
			}
			if (found != null) typeCache[name] = found;
			return found;
		}

		internal static List<Object> FindObjects(Type type, bool includeInactive)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in SceneObjects())
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components.ToArray())
					if (Object.IsAlive(c) && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in SceneObjects())
				{
					if (!go.activeInHierarchy || !ReferenceEquals(go.transform.parentValue, null) || go.name != rootName) continue;
					if (slash < 0) return go;
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (!ReferenceEquals(t, null) && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}

		/// <summary>Finds an object by its path from a root, active or not (the host's way).</summary>
		public static GameObject FindByPath(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in SceneObjects())
			{
				if (!ReferenceEquals(go.transform.parentValue, null) || go.name != parts[0]) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && !ReferenceEquals(t, null); i++) t = t.Find(parts[i]);
				if (!ReferenceEquals(t, null)) return t.gameObject;
			}
			foreach (KeyValuePair<string, Object> kv in assets)
			{
				GameObject go = kv.Value as GameObject;
				if (ReferenceEquals(go, null) || go.name != parts[0]) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && !ReferenceEquals(t, null); i++) t = t.Find(parts[i]);
				if (!ReferenceEquals(t, null)) return t.gameObject;
			}
			return null;
		}

		// ---------- activation ----------

		internal static List<Behaviour> ActiveBehaviours(GameObject root)
		{
			List<Behaviour> list = new List<Behaviour>();
			CollectActive(root, list);
			return list;
		}

		static void CollectActive(GameObject go, List<Behaviour> list)
		{
			foreach (Component c in go.components)
			{
				Behaviour b = c as Behaviour;
				if (!ReferenceEquals(b, null) && b.isActiveAndEnabled) list.Add(b);
			}
			foreach (Transform child in go.transform.children) CollectActive(child.gameObjectValue, list);
		}

		internal static void ActivationChanged(GameObject root, List<Behaviour> before)
		{
			if (root.activeInHierarchy) AwakenTree(root);
			Reflect(before, ActiveBehaviours(root));
		}

		static void Reflect(List<Behaviour> before, List<Behaviour> after)
		{
			HashSet<Behaviour> was = new HashSet<Behaviour>(before);
			HashSet<Behaviour> now = new HashSet<Behaviour>(after);
			foreach (Behaviour b in before)
				if (!now.Contains(b) && b.enabledCalled)
				{
					b.enabledCalled = false;
					StopCoroutinesOfInactive(b);
					CallMessage(b, "OnDisable");
				}
			foreach (Behaviour b in after)
				if (!was.Contains(b) && !b.enabledCalled) CallEnable(b);
		}

		static void StopCoroutinesOfInactive(Behaviour b)
		{
			if (b.gameObjectValue.activeInHierarchy) return;
			foreach (CoroutineState s in coroutines)
				if (ReferenceEquals(s.owner, b)) s.Stop();
		}

		static void AwakenTree(GameObject go)
		{
			if (!go.activeSelf) return;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (!ReferenceEquals(b, null) && !b.awoken) Awaken(b);
			}
			foreach (Transform child in go.transform.children.ToArray()) AwakenTree(child.gameObjectValue);
		}

		static void Awaken(Behaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			CallMessage(b, "Awake");
		}

		static void CallEnable(Behaviour b)
		{
			b.enabledCalled = true;
			CallMessage(b, "OnEnable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (ReferenceEquals(b.gameObjectValue, null) || !b.gameObjectValue.activeInHierarchy) return;
			if (b.enabled && !b.enabledCalled)
			{
				Awaken(b);
				CallEnable(b);
			}
			else if (!b.enabled && b.enabledCalled)
			{
				b.enabledCalled = false;
				CallMessage(b, "OnDisable");
			}
		}

		// ---------- messages ----------

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AllInstance | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						if (found == null || m.GetParameters().Length < found.GetParameters().Length) found = m;
					}
				if (found != null) break;
			}
			methodCache[key] = found;
			return found;
		}

		static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
		{
			MethodInfo best = FindMethod(type, name);
			if (best == null || !hasValue || best.GetParameters().Length == 1) return best;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(AllInstance | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == name && ps.Length == 1 && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) return m;
				}
			return best;
		}

		/// <summary>Calls a message method by name; an IEnumerator result runs as a coroutine.</summary>
		internal static bool CallMessage(Component target, string name)
		{
			return CallMessage(target, name, null, false);
		}

		internal static bool CallMessage(Component target, string name, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(target.GetType(), name, value, hasValue);
			if (m == null) return false;
			if (!hasValue && m.GetParameters().Length == 1)
			{
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
				return true;
			}
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { Coerce(value, m.GetParameters()[0].ParameterType) };
			object result = Guard(target, m, args);
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if (routine != null && !ReferenceEquals(mb, null)) StartCoroutine(mb, routine, name);
			return true;
		}

		static object Coerce(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			try { return Convert.ChangeType(value, type); } catch { return value; }
		}

		static object Guard(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException ?? e);
				return null;
			}
		}

		public static void ReportException(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(text);
			Write(text);
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), name, value, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { Coerce(value, m.GetParameters()[0].ParameterType) };
			return Guard(target, m, args) as IEnumerator;
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!Object.IsAlive(c)) continue;
				if (c is Behaviour && !go.activeInHierarchy) continue;
				if (CallMessage(c, name, value, hasValue)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			List<Component> all = new List<Component>();
			go.CollectInChildren(typeof(Component), false, all);
			bool received = false;
			foreach (Component c in all)
				if (Object.IsAlive(c) && CallMessage(c, name, value, hasValue)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		// ---------- logging ----------

		internal static void Write(string line)
		{
			LogLines.Add(line);
			if (LogHandler != null) LogHandler(line);
		}

		internal static void WriteError(string line)
		{
			Errors.Add(line);
			Write(line);
		}

		// ---------- coroutines and Invoke ----------

		class CoroutineState
		{
			public MonoBehaviour owner;
			public string name;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public IEnumerator root;
			public Coroutine handle = new Coroutine();
			public object waitingOn;
			public float resumeTime;
			public int resumeFrame;

			public void Stop() { handle.stopped = true; handle.done = true; }
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			CoroutineState s = new CoroutineState();
			s.owner = owner;
			s.name = name;
			s.root = routine;
			s.stack.Push(routine);
			if (!owner.gameObjectValue.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				s.Stop();
				return s.handle;
			}
			Advance(s);
			if (!s.handle.done) coroutines.Add(s);
			return s.handle;
		}

		static void Advance(CoroutineState s)
		{
			while (s.stack.Count > 0)
			{
				if (s.handle.stopped || !Object.IsAlive(s.owner)) { s.Stop(); return; }
				IEnumerator top = s.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { ReportException(e); s.Stop(); return; }
				if (!more) { s.stack.Pop(); continue; }
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { s.stack.Push(nested); continue; }
				s.waitingOn = y;
				s.resumeFrame = FrameCount + 1;
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null) s.resumeTime = Time.time + wait.seconds;
				return;
			}
			s.handle.done = true;
		}

		static bool Ready(CoroutineState s)
		{
			object y = s.waitingOn;
			if (y is WaitForSeconds) return Time.time >= s.resumeTime;
			Coroutine c = y as Coroutine;
			if (c != null) return c.done;
			AsyncOperation op = y as AsyncOperation;
			if (op != null) return op.isDone;
			WWW www = y as WWW;
			if (www != null) return www.isDone;
			return FrameCount >= s.resumeFrame;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name, IEnumerator routine)
		{
			foreach (CoroutineState s in coroutines)
				if (ReferenceEquals(s.owner, owner) && (name == null || s.name == name) && (routine == null || ReferenceEquals(s.root, routine)))
					s.Stop();
		}

		class InvokeState
		{
			public MonoBehaviour owner;
			public string name;
			public float time;
			public float repeat;
			public bool cancelled;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat)
		{
			InvokeState s = new InvokeState();
			s.owner = owner;
			s.name = name;
			s.time = Time.time + delay;
			s.repeat = repeat;
			invokes.Add(s);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			foreach (InvokeState s in invokes)
				if (ReferenceEquals(s.owner, owner) && (name == null || s.name == name)) s.cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			foreach (InvokeState s in invokes)
				if (!s.cancelled && ReferenceEquals(s.owner, owner) && (name == null || s.name == name)) return true;
			return false;
		}

		// ---------- the frame ----------

		static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Behaviour b = c as Behaviour;
					if (!ReferenceEquals(b, null) && b.isActiveAndEnabled) list.Add(b);
				}
			}
			return list;
		}

		/// <summary>Runs one frame of the given length in seconds (before Time.timeScale).</summary>
		public static void Step(float seconds)
		{
			FrameCount++;
			Time.Advance(seconds);
			Input.BeginFrame();
			Device.Deliver();
			List<Behaviour> live = LiveBehaviours();
			foreach (Behaviour b in live)
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					CallMessage(b, "Start");
				}
			fixedAccumulator += Time.deltaTime;
			Time.inFixedStep = true;
			for (int i = 0; i < 10 && fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f; i++)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				foreach (Behaviour b in live)
					if (b.started && b.isActiveAndEnabled) CallMessage(b, "FixedUpdate");
			}
			if (fixedAccumulator > Time.fixedDeltaTime) fixedAccumulator = 0f;
			Time.inFixedStep = false;
			foreach (Behaviour b in live)
				if (b.started && b.isActiveAndEnabled)
				{
					if (b is IEngineTicking) ((IEngineTicking)b).Tick();
					CallMessage(b, "Update");
				}
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is IEngineTicking && !(c is Behaviour) && Object.IsAlive(c)) ((IEngineTicking)c).Tick();
			RunCoroutines();
			RunInvokes();
			foreach (Behaviour b in live)
				if (b.started && b.isActiveAndEnabled) CallMessage(b, "LateUpdate");
			foreach (Behaviour b in live)
				if (b.started && b.isActiveAndEnabled) CallMessage(b, "OnGUI");
			EndOfFrame();
			Input.ClearFrame();
		}

		static void RunCoroutines()
		{
			foreach (CoroutineState s in coroutines.ToArray())
			{
				if (s.handle.done) continue;
				if (!Object.IsAlive(s.owner) || !s.owner.gameObjectValue.activeInHierarchy) { s.Stop(); continue; }
				if (Ready(s)) Advance(s);
			}
			coroutines.RemoveAll(s => s.handle.done);
		}

		static void RunInvokes()
		{
			foreach (InvokeState s in invokes.ToArray())
			{
				if (s.cancelled) continue;
				if (!Object.IsAlive(s.owner)) { s.cancelled = true; continue; }
				if (!s.owner.gameObjectValue.activeInHierarchy || Time.time < s.time) continue;
				if (s.repeat > 0f) s.time += s.repeat;
				else if (s.repeat == 0f) s.time = Time.time + 0.0001f;
				else s.cancelled = true;
				CallMessage(s.owner, s.name);
			}
			invokes.RemoveAll(s => s.cancelled);
		}

		// ---------- destruction ----------

		internal static void Destroy(Object obj, float delay)
		{
			if (!Object.IsAlive(obj)) return;
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void EndOfFrame()
		{
			List<KeyValuePair<Object, float>> due = pendingDestroy.FindAll(p => p.Value <= Time.time);
			pendingDestroy.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
			if (pendingLevel != null) LoadPendingLevel();
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (!ReferenceEquals(go, null))
			{
				List<Behaviour> before = ActiveBehaviours(go);
				Reflect(before, new List<Behaviour>());
				DestroyTree(go);
				Transform p = go.transform.parentValue;
				if (!ReferenceEquals(p, null)) p.children.Remove(go.transform);
			}
			else if (!ReferenceEquals(comp, null))
			{
				if (comp is Transform) return;
				Behaviour b = comp as Behaviour;
				if (!ReferenceEquals(b, null) && b.enabledCalled) { b.enabledCalled = false; CallMessage(b, "OnDisable"); }
				if (!ReferenceEquals(b, null) && b.awoken) CallMessage(b, "OnDestroy");
				comp.isDestroyed = true;
				comp.gameObjectValue.components.Remove(comp);
			}
			else obj.isDestroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObjectValue);
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (!ReferenceEquals(b, null) && b.awoken) CallMessage(b, "OnDestroy");
			}
			foreach (Component c in go.components) c.isDestroyed = true;
			go.isDestroyed = true;
			objects.Remove(go);
		}

		// ---------- levels ----------

		internal static void RequestLevel(string name, int index, AsyncOperation op)
		{
			pendingLevel = name;
			pendingLevelIndex = index;
			if (op != null) pendingAsync.Add(op);
		}

		internal static string LevelName(int index)
		{
			return index >= 0 && index < LevelNames.Count ? LevelNames[index] : "Level" + index;
		}

		internal static int LevelIndex(string name)
		{
			int i = LevelNames.IndexOf(name);
			return i;
		}

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			int index = pendingLevelIndex;
			pendingLevel = null;
			foreach (GameObject go in SceneObjects())
				if (ReferenceEquals(go.transform.parentValue, null) && !go.keepOnLoad && Object.IsAlive(go)) DestroyNow(go);
			pendingDestroy.RemoveAll(p => !Object.IsAlive(p.Key));
			Application.SetLoadedLevel(name, index);
			foreach (AsyncOperation op in pendingAsync) op.doneValue = true;
			pendingAsync.Clear();
			if (LevelLoadHandler != null) LevelLoadHandler(name);
			foreach (Behaviour b in LiveBehaviours()) CallMessage(b, "OnLevelWasLoaded", index, true);
		}

		// ---------- Instantiate ----------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (!ReferenceEquals(srcComp, null)) srcGo = srcComp.gameObjectValue;
			if (ReferenceEquals(srcGo, null))
			{
				Object copy = (Object)CloneSerializable(original, new Dictionary<Object, Object>(), 0, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneStructure(srcGo, null, map);
			clone.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
				if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (clone.activeInHierarchy)
			{
				AwakenTree(clone);
				Reflect(new List<Behaviour>(), ActiveBehaviours(clone));
			}
			return ReferenceEquals(srcComp, null) ? (Object)clone : map[srcComp];
		}

		static GameObject CloneStructure(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.SetActiveSilently(src.activeSelf);
			if (!ReferenceEquals(parent, null))
			{
				dst.transform.parentValue = parent;
				parent.children.Add(dst.transform);
			}
			objects.Add(dst);
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || !Object.IsAlive(c)) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObjectValue = dst;
				dst.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
				if (Object.IsAlive(child)) CloneStructure(child.gameObjectValue, dst.transform, map);
			return dst;
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		// As Unity's serializer does, a new script's unset serialized strings, arrays, lists and
		// [Serializable] objects get empty values.
		static void InitSerialized(object o, int depth)
		{
			for (Type t = o.GetType(); t != null && !IsEngineType(t) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(o) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (depth < 7 && ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !ft.IsGenericType && !typeof(Object).IsAssignableFrom(ft)
						&& !typeof(Delegate).IsAssignableFrom(ft) && ft.Assembly != typeof(object).Assembly && ft.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(ft);
						InitSerialized(value, depth + 1);
						f.SetValue(o, value);
					}
				}
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), false).Length == 0) continue;
					if (!engine && !Serializable(f.FieldType)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map, 0));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (IsEngineType(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsSerializable && !t.IsGenericType && t.Namespace != "System.Collections";
		}

		static object Remap(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			Array arr = value as Array;
			if (arr != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(Remap(item, map, depth + 1));
				return copy;
			}
			if (t.IsValueType || depth > 8) return value;
			if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)) return CloneSerializable(value, map, depth + 1, false);
			return value;
		}

		static object CloneSerializable(object value, Dictionary<Object, Object> map, int depth, bool all)
		{
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
			for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral) continue;
					object v = f.GetValue(value);
					if (all || !f.IsNotSerialized) v = Remap(v, map, depth);
					f.SetValue(copy, v);
				}
			Object uo = copy as Object;
			if (!ReferenceEquals(uo, null)) uo.ResetIdentity();
			return copy;
		}
	}

	/// <summary>An engine component that does its own work each frame (animations, sounds).</summary>
	internal interface IEngineTicking
	{
		void Tick();
	}
}
