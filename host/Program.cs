// The host: plays Unity's part for the game's scripts. It reads commands, one a line, from standard
// input, builds the objects they name as a scene would, runs the engine stand-in's frame loop and
// prints each log line and level load as it happens. It holds no game content of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

public static class Host
{
	const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	static float defaultStep = 0.05f;
	static int lineNumber;

	const string Usage = @"usage: Host [--prefs FILE] [--step SECONDS] [--device NAME=VALUE ...] < commands
PlayerPrefs are kept in FILE (default prefs.txt), so a saved game comes back at the next start.
--device sets one of the device's settings before the start (repeatable): AppId, UserId, PackageName,
VersionName, Imsi, CommunityState, LargePay, UseTalkingData, UnityExit.
Commands, one a line (# starts a comment; quote values with spaces: name=""a b""):
  new PATH                    make a GameObject (a/b: b is a child of a; missing parents are made)
  tag PATH TAG | active PATH true|false | layer PATH NAME|NUMBER
  add PATH CLASS [f=v ...]    add a component (the game's, a plugin's or the engine's); its fields are
                              set before its Awake, as a scene's are (settable properties just after)
  set PATH CLASS.member VALUE set a field or property (CLASS may be GameObject)
  asset RES PATH              register the object at PATH as the prefab Resources.Load(RES) gives;
                              build a prefab inactive (active PATH false) before adding components
                              so that no Awake runs on it
  level NAME | levels NAME... the level the run is in (no load) | the build's levels by index
  frames N [STEP]             run N frames of STEP seconds (default --step, 0.05)
  click PATH                  press the GUI control at PATH (its Click())
  drag PATH X Y               a finger down on the GUI control at PATH, moved and lifted at X Y over
                              the next 6 frames (the control gets PRESS, DRAG and RELEASE_OFF)
  key NAME | touch X Y        press a key / tap the screen, for the next frame
  swipe X1 Y1 X2 Y2           a finger down at X1 Y1 in the next frame, lifted at X2 Y2 in the one after
  send PATH METHOD [ARG]      SendMessage (ARG: int, float, true|false, else a string)
  trigger PATH OTHER [Enter|Stay|Exit]   OnTriggerXxx(OTHER's collider) to PATH's components
  collide PATH OTHER [Enter|Stay|Exit]   OnCollisionXxx(a Collision with OTHER's collider)
  show PATH | static TYPE.member[.member...] | prefs | help | quit
Values: numbers, strings, true|false, enum names, vectors and colors 1,2,3[,4] (colors also by
name), arrays a,b,c (a;b;c when the items are vectors or plain classes), a plain class's public fields
as Name:value/Name:value (guessItems=Name:cp500/Worth:1/Probability:0.5;Name:medal5/Worth:2/Probability:0.5),
null, @path (the object, or the component of the field's type on it), @path:Class (that component),
an AnimationClip or AudioClip NAME:LENGTH, a Texture (also for an Object field) or Material NAME,
a TextAsset its text.
Awake runs as a component is added: to let the scripts of a scene see each other in Awake as in
Unity, make the scene's root inactive, add everything, then make it active.";

	class CommandError : Exception
	{
		public CommandError(string message) : base(message) { }
	}

	public static int Main(string[] args)
	{
		string prefs = "prefs.txt";
		List<string> device = new List<string>();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else if (args[i] == "--device" && i + 1 < args.Length) device.Add(args[++i]);
			else if (args[i] == "--step" && i + 1 < args.Length && float.TryParse(args[i + 1], NumberStyles.Float, Inv, out defaultStep)) i++;
			else { Console.WriteLine(Usage); return args[i] == "--help" ? 0 : 1; }
		}
		Start(prefs);
		try
		{
			foreach (string setting in device) SetDevice(setting);
		}
		catch (CommandError e)
		{
			Console.WriteLine(e.Message);
			return 1;
		}
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Execute(line)) break;
		return 0;
	}

	public static void Start(string prefsFile)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = Inv;
		Console.OutputEncoding = new UTF8Encoding(false);
		foreach (string name in new string[] { "Plugins", "Assembly-CSharp" })
			Assembly.Load(name);
		PlayerPrefs.FilePath = prefsFile == null ? null : Path.GetFullPath(prefsFile);
		Runtime.LogHandler = text => Console.WriteLine(text);
		Runtime.LevelLoadHandler = level => Console.WriteLine("[level] " + level);
	}

	// A device setting NAME=VALUE; the billing answer is not one.
	static void SetDevice(string setting)
	{
		int eq = setting.IndexOf('=');
		FieldInfo f = eq > 0 ? typeof(Device).GetField(setting.Substring(0, eq), BindingFlags.Static | BindingFlags.Public) : null;
		if (f == null || f.IsLiteral || f.IsInitOnly || f.Name == "PayAnswer") throw new CommandError("'" + setting + "' is not a device setting NAME=VALUE (help lists them)");
		f.SetValue(null, Parse(setting.Substring(eq + 1), f.FieldType));
	}

	// Runs one command line; false on quit.
	public static bool Execute(string line)
	{
		lineNumber++;
		List<bool> quoted = new List<bool>();
		List<string> words = Split(line, quoted);
		if (words.Count == 0 || words[0].StartsWith("#")) return true;
		if (words[0] == "quit") return false;
		try
		{
			Run(words, quoted);
		}
		catch (TargetInvocationException e)
		{
			Runtime.ReportException(e.InnerException ?? e);
		}
		catch (Exception e)
		{
			Console.WriteLine("! line " + lineNumber + ": " + (e is CommandError ? "" : e.GetType().Name + ": ") + e.Message);
		}
		return true;
	}

	static List<string> Split(string line, List<bool> quoted)
	{
		List<string> words = new List<string>();
		StringBuilder word = new StringBuilder();
		bool inQuotes = false, any = false, wasQuoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (inQuotes && c == '\\' && i + 1 < line.Length)
			{
				char next = line[++i];
				word.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
			}
			else if (c == '"') { inQuotes = !inQuotes; any = wasQuoted = true; }
			else if (!inQuotes && char.IsWhiteSpace(c))
			{
				if (any) { words.Add(word.ToString()); quoted.Add(wasQuoted); }
				word.Clear();
				any = wasQuoted = false;
			}
			else { word.Append(c); any = true; }
		}
		if (any) { words.Add(word.ToString()); quoted.Add(wasQuoted); }
		return words;
	}

	static void Run(List<string> w, List<bool> quoted)
	{
		switch (w[0])
		{
			case "help": Console.WriteLine(Usage); return;
			case "new": Need(w, 2); Create(w[1]); return;
			case "tag": Need(w, 3); Find(w[1]).tag = w[2]; return;
			case "active": Need(w, 3); Find(w[1]).SetActive((bool)Parse(w[2], typeof(bool))); return;
			case "layer":
				Need(w, 3);
				int layer;
				Find(w[1]).layer = int.TryParse(w[2], NumberStyles.Integer, Inv, out layer) ? layer : LayerMask.NameToLayer(w[2]);
				return;
			case "level": Need(w, 2); Application.SetStartLevel(w[1]); return;
			case "levels": Runtime.LevelNames.Clear(); Runtime.LevelNames.AddRange(w.GetRange(1, w.Count - 1)); return;
			case "add": Need(w, 3); Add(Find(w[1]), w[2], w.GetRange(3, w.Count - 3)); return;
			case "set": Need(w, 4); Set(Find(w[1]), w[2], string.Join(" ", w.GetRange(3, w.Count - 3))); return;
			case "asset": Need(w, 3); Runtime.RegisterAsset(w[1], Find(w[2])); return;
			case "frames":
				Need(w, 2);
				int count = (int)Parse(w[1], typeof(int));
				float step = w.Count > 2 ? (float)Parse(w[2], typeof(float)) : defaultStep;
				for (int i = 0; i < count; i++) Runtime.Step(step);
				return;
			case "click": Need(w, 2); Click(Find(w[1])); return;
			case "drag": Need(w, 4); Drag(Find(w[1]), (float)Parse(w[2], typeof(float)), (float)Parse(w[3], typeof(float))); return;
			case "key":
				Need(w, 2);
				if (!Input.PressKey((KeyCode)Parse(w[1], typeof(KeyCode)))) throw new CommandError("an Android phone has no key " + w[1] + " (only Escape, the Back key, and Menu)");
				return;
			case "touch": Need(w, 3); Input.Tap((float)Parse(w[1], typeof(float)), (float)Parse(w[2], typeof(float))); return;
			case "swipe": Need(w, 5); Input.Swipe((float)Parse(w[1], typeof(float)), (float)Parse(w[2], typeof(float)), (float)Parse(w[3], typeof(float)), (float)Parse(w[4], typeof(float))); return;
			case "send":
				Need(w, 3);
				GameObject target = Find(w[1]);
				if (Device.AnswersBilling(target.name, w[2]) || w[2] == "paycode" && target.GetComponent<MMSDK>() || w[2] == "CallPurchaseResult" && target.GetComponent<IAPdebugBuy>()) throw new CommandError("the billing answer to " + w[1] + "." + w[2] + " comes from the device only");
				if (w.Count == 3) target.SendMessage(w[2]);
				else if (w.Count == 4 && !quoted[3]) target.SendMessage(w[2], Typed(w[3]));
				else target.SendMessage(w[2], string.Join(" ", w.GetRange(3, w.Count - 3)));
				return;
			case "trigger":
			case "collide":
				Need(w, 3);
				GameObject receiver = Find(w[1]);
				Collider other = Find(w[2]).GetComponent<Collider>();
				if (other == null) throw new CommandError("'" + w[2] + "' has no Collider");
				string phase = w.Count > 3 ? w[3] : "Enter";
				if (phase != "Enter" && phase != "Stay" && phase != "Exit") throw new CommandError("'" + phase + "' is not Enter, Stay or Exit");
				if (w[0] == "trigger") receiver.SendMessage("OnTrigger" + phase, other, SendMessageOptions.DontRequireReceiver);
				else receiver.SendMessage("OnCollision" + phase, new Collision { collider = other }, SendMessageOptions.DontRequireReceiver);
				return;
			case "show": Need(w, 2); Show(Find(w[1])); return;
			case "static": Need(w, 2); Console.WriteLine(w[1] + " = " + Format(Static(w[1]), 0)); return;
			case "prefs":
				List<KeyValuePair<string, object>> all = new List<KeyValuePair<string, object>>(PlayerPrefs.All());
				all.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
				foreach (KeyValuePair<string, object> kv in all) Console.WriteLine(kv.Key + " = " + Format(kv.Value, 0));
				return;
		}
		throw new CommandError("unknown command '" + w[0] + "' (help lists them)");
	}

	static void Need(List<string> w, int count)
	{
		if (w.Count < count) throw new CommandError(w[0] + " needs " + (count - 1) + " argument" + (count > 2 ? "s" : "") + " (help lists them)");
	}

	// ---------- objects ----------

	static GameObject Find(string path)
	{
		GameObject go = Runtime.FindByPath(path);
		if (go == null) throw new CommandError("no object '" + path + "'");
		return go;
	}

	static GameObject Create(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		Transform parent = null;
		for (int i = 0; i < parts.Length - 1; i++)
		{
			GameObject p = Runtime.FindByPath(string.Join("/", parts, 0, i + 1));
			if (p == null)
			{
				p = new GameObject(parts[i]);
				if (parent != null) p.transform.SetParent(parent, false);
			}
			parent = p.transform;
		}
		GameObject go = new GameObject(parts[parts.Length - 1]);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	static Type ComponentType(string name, bool adding)
	{
		Type type = Runtime.FindType(name);
		if (type == null) throw new CommandError("no class '" + name + "'");
		if (!typeof(Component).IsAssignableFrom(type) || adding && type.IsAbstract) throw new CommandError(name + " is not a component" + (adding ? " one can add" : ""));
		return type;
	}

	static void Add(GameObject go, string className, List<string> assignments)
	{
		Type type = ComponentType(className, true);
		List<KeyValuePair<MemberInfo, object>> before = new List<KeyValuePair<MemberInfo, object>>();
		List<KeyValuePair<MemberInfo, object>> after = new List<KeyValuePair<MemberInfo, object>>();
		foreach (string a in assignments)
		{
			int eq = a.IndexOf('=');
			if (eq <= 0) throw new CommandError("'" + a + "' is not field=value");
			MemberInfo m = Member(type, a.Substring(0, eq));
			object value = Parse(a.Substring(eq + 1), MemberType(m));
			(m is PropertyInfo && m.Name != "enabled" ? after : before).Add(new KeyValuePair<MemberInfo, object>(m, value));
		}
		Component c = Runtime.AddComponentWith(go, type, added =>
		{
			foreach (KeyValuePair<MemberInfo, object> kv in before) SetMember(added, kv.Key, kv.Value);
		});
		if (c == null) throw new CommandError(className + " was not added");
		foreach (KeyValuePair<MemberInfo, object> kv in after) SetMember(c, kv.Key, kv.Value);
	}

	static void Set(GameObject go, string member, string text)
	{
		int dot = member.IndexOf('.');
		if (dot <= 0) throw new CommandError("'" + member + "' is not CLASS.member");
		object target = go;
		string className = member.Substring(0, dot);
		if (className != "GameObject")
		{
			Component c = go.GetComponent(ComponentType(className, false));
			if (c == null) throw new CommandError("'" + PathOf(go) + "' has no " + className);
			target = c;
		}
		MemberInfo m = Member(target.GetType(), member.Substring(dot + 1));
		SetMember(target, m, Parse(text, MemberType(m)));
	}

	// A field a scene could set (public or [SerializeField]), else a settable public property.
	static MemberInfo Member(Type type, string name)
	{
		for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, AnyInstance);
			if (f != null && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) return f;
			PropertyInfo p = t.GetProperty(name, AnyInstance);
			if (p != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0) return p;
		}
		throw new CommandError(type.Name + " has no field or settable property '" + name + "'");
	}

	static Type MemberType(MemberInfo m)
	{
		return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
	}

	static void SetMember(object target, MemberInfo m, object value)
	{
		if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value);
		else ((PropertyInfo)m).SetValue(target, value);
	}

	static void Click(GameObject go)
	{
		if (!go.activeInHierarchy) throw new CommandError("'" + PathOf(go) + "' is not active");
		foreach (Component c in go.GetComponents(typeof(Component)))
		{
			MethodInfo click = c.GetType().GetMethod("Click", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (click == null) continue;
			click.Invoke(c, null);
			return;
		}
		throw new CommandError("'" + PathOf(go) + "' has no control to click");
	}

	static void Drag(GameObject go, float x, float y)
	{
		if (!go.activeInHierarchy) throw new CommandError("'" + PathOf(go) + "' is not active");
		AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
		if (control == null) throw new CommandError("'" + PathOf(go) + "' has no control to drag");
		control.Drag(x, y);
	}

	// ---------- values ----------

	static object Typed(string text)
	{
		int i;
		float f;
		if (int.TryParse(text, NumberStyles.Integer, Inv, out i)) return i;
		if (float.TryParse(text, NumberStyles.Float, Inv, out f)) return f;
		if (text == "true" || text == "false") return text == "true";
		return text;
	}

	static object Parse(string text, Type type)
	{
		if (type == typeof(string)) return text;
		if (typeof(Object).IsAssignableFrom(type)) return Reference(text, type);
		if (type.IsArray) return Items(text, type.GetElementType());
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object item in Items(text, type.GetGenericArguments()[0])) list.Add(item);
			return list;
		}
		if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)) return Fields(text, type);
		try
		{
			if (type == typeof(bool)) return bool.Parse(text);
			if (type.IsEnum) return Enum.Parse(type, text.Replace('|', ','), true);
			if (type.IsPrimitive) return Convert.ChangeType(text, type, Inv);
			if (type == typeof(Color) && text.Length > 0 && char.IsLetter(text[0]))
				return typeof(Color).GetProperty(text, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase).GetValue(null);
			if (type == typeof(LayerMask))
			{
				int mask = 0;
				if (int.TryParse(text, NumberStyles.Integer, Inv, out mask)) return (LayerMask)mask;
				foreach (string name in text.Split(',')) mask |= 1 << LayerMask.NameToLayer(name);
				return (LayerMask)mask;
			}
			float[] n = Array.ConvertAll(text.Split(','), s => float.Parse(s, Inv));
			if (type == typeof(Vector2) && n.Length == 2) return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3) && n.Length == 3) return new Vector3(n[0], n[1], n[2]);
			if (type == typeof(Vector4) && n.Length == 4) return new Vector4(n[0], n[1], n[2], n[3]);
			if (type == typeof(Quaternion) && n.Length == 3) return Quaternion.Euler(n[0], n[1], n[2]);
			if (type == typeof(Quaternion) && n.Length == 4) return new Quaternion(n[0], n[1], n[2], n[3]);
			if (type == typeof(Rect) && n.Length == 4) return new Rect(n[0], n[1], n[2], n[3]);
			if (type == typeof(Color) && (n.Length == 3 || n.Length == 4)) return new Color(n[0], n[1], n[2], n.Length == 4 ? n[3] : 1f);
		}
		catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is NullReferenceException)
		{
		}
		throw new CommandError("'" + text + "' is not a " + type.Name);
	}

	// A plain class's public fields, Name:value/Name:value (made as Unity's serializer makes it).
	static object Fields(string text, Type type)
	{
		object o = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		foreach (string pair in text.Split('/'))
		{
			int colon = pair.IndexOf(':');
			FieldInfo f = colon > 0 ? type.GetField(pair.Substring(0, colon), BindingFlags.Instance | BindingFlags.Public) : null;
			if (f == null) throw new CommandError("'" + pair + "' is not Field:value of a " + type.Name);
			f.SetValue(o, Parse(pair.Substring(colon + 1), f.FieldType));
		}
		return o;
	}

	static Array Items(string text, Type itemType)
	{
		bool compound = !itemType.IsPrimitive && !itemType.IsEnum && itemType != typeof(string) && !typeof(Object).IsAssignableFrom(itemType);
		string[] parts = text.Length == 0 ? new string[0] : text.Split(compound || text.Contains(";") ? ';' : ',');
		Array array = Array.CreateInstance(itemType, parts.Length);
		for (int i = 0; i < parts.Length; i++) array.SetValue(Parse(parts[i], itemType), i);
		return array;
	}

	static object Reference(string text, Type type)
	{
		if (text == "" || text == "null") return null;
		if (text.StartsWith("@"))
		{
			string path = text.Substring(1), className = null;
			int colon = path.LastIndexOf(':');
			if (colon >= 0) { className = path.Substring(colon + 1); path = path.Substring(0, colon); }
			GameObject go = Find(path);
			Object found = go;
			if (className != null)
			{
				found = go.GetComponent(ComponentType(className, false));
				if (found == null) throw new CommandError("'" + path + "' has no " + className);
			}
			if (type.IsInstanceOfType(found)) return found;
			if (type == typeof(GameObject)) return go;
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			throw new CommandError("'" + path + "' has no " + type.Name);
		}
		string[] parts = text.Split(':');
		float length = parts.Length > 1 && (type == typeof(AnimationClip) || type == typeof(AudioClip)) ? (float)Parse(parts[1], typeof(float)) : 0f;
		if (type == typeof(AnimationClip)) return AnimationClip.Create(parts[0], length);
		if (type == typeof(AudioClip)) return AudioClip.Create(parts[0], length);
		if (type == typeof(TextAsset)) return new TextAsset(text);
		Object asset = null;
		if (type == typeof(Texture) || type == typeof(Texture2D) || type == typeof(Object)) asset = new Texture2D(1, 1);
		if (type == typeof(Material)) asset = new Material(Shader.Find("Diffuse"));
		if (asset == null) throw new CommandError("a " + type.Name + " is given as @path or @path:Class");
		asset.name = text;
		return asset;
	}

	// ---------- printing ----------

	static void Show(GameObject go)
	{
		StringBuilder sb = new StringBuilder(PathOf(go));
		sb.Append(": active=").Append(Format(go.activeSelf, 0));
		if (go.activeSelf && !go.activeInHierarchy) sb.Append(go.transform.parent == null ? " (prefab)" : " (inactive parent)");
		sb.Append(" tag=").Append(go.tag).Append(" layer=").Append(go.layer).Append(" pos=").Append(go.transform.position);
		List<string> children = new List<string>();
		foreach (Transform child in go.transform) children.Add(child.name);
		if (children.Count > 0) sb.Append(" children=[").Append(string.Join(", ", children)).Append(']');
		Console.WriteLine(sb);
		foreach (Component c in go.GetComponents(typeof(Component)))
		{
			if (c is Transform) continue;
			sb = new StringBuilder("  " + c.GetType().Name);
			Behaviour b = c as Behaviour;
			if (b != null && !b.enabled) sb.Append(" (disabled)");
			sb.Append(':');
			foreach (KeyValuePair<string, object> kv in Values(c)) sb.Append(' ').Append(kv.Key).Append('=').Append(Format(kv.Value, 1));
			Console.WriteLine(sb);
		}
	}

	// A component's public and serialized fields, base classes first, and its text if it has one.
	static List<KeyValuePair<string, object>> Values(object o)
	{
		List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
		for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
		{
			int at = 0;
			foreach (FieldInfo f in t.GetFields(AnyInstance))
				if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
					values.Insert(at++, new KeyValuePair<string, object>(f.Name, f.GetValue(o)));
		}
		foreach (string name in new string[] { "text", "Text" })
			for (Type t = o.GetType(); t != null && !values.Exists(kv => kv.Key == name); t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(name, AnyInstance);
				if (p != null && p.PropertyType == typeof(string) && p.GetGetMethod() != null && p.GetIndexParameters().Length == 0)
					values.Add(new KeyValuePair<string, object>(name, p.GetValue(o)));
			}
		return values;
	}

	static string Format(object v, int depth)
	{
		if (v == null) return "null";
		Object o = v as Object;
		if (!ReferenceEquals(o, null))
		{
			if (!o) return "null";
			if (o is GameObject) return "@" + PathOf((GameObject)o);
			if (o is Component) return "@" + PathOf(((Component)o).gameObject) + ":" + o.GetType().Name;
			if (o is TextAsset) return "TextAsset:" + Format(((TextAsset)o).text, depth);
			return o.GetType().Name + ":" + o.name;
		}
		if (v is string) return "\"" + ((string)v).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
		if (v is LayerMask) return ((LayerMask)v).value.ToString(Inv);
		if (v is bool) return (bool)v ? "true" : "false";
		if (v is float || v is double)
		{
			string s = ((IFormattable)v).ToString("R", Inv);
			return s.IndexOfAny(new char[] { '.', 'E', 'N', 'I' }) < 0 ? s + ".0" : s;
		}
		if (v is IFormattable && v.GetType().IsPrimitive) return ((IFormattable)v).ToString(null, Inv);
		IDictionary dict = v as IDictionary;
		List<string> items = new List<string>();
		if (dict != null)
		{
			foreach (DictionaryEntry e in dict) items.Add(Format(e.Key, depth + 1) + ": " + Format(e.Value, depth + 1));
			return "{" + string.Join(", ", items) + "}";
		}
		IEnumerable list = v as IEnumerable;
		if (list != null)
		{
			foreach (object item in list) items.Add(Format(item, depth + 1));
			return "[" + string.Join(", ", items) + "]";
		}
		Type type = v.GetType();
		if (depth < 3 && !type.IsEnum && type.GetMethod("ToString", Type.EmptyTypes).DeclaringType == (type.IsValueType ? typeof(ValueType) : typeof(object)))
		{
			foreach (KeyValuePair<string, object> kv in Values(v)) items.Add(kv.Key + "=" + Format(kv.Value, depth + 1));
			return "{" + string.Join(", ", items) + "}";
		}
		return v.ToString();
	}

	// TYPE.member[.member...]: a static field or property, then the members of its value.
	static object Static(string expression)
	{
		string[] parts = expression.Split('.');
		for (int n = parts.Length - 1; n >= 1; n--)
		{
			Type type = Runtime.FindType(string.Join(".", parts, 0, n));
			if (type == null) continue;
			object value = Get(null, type, parts[n]);
			for (int i = n + 1; i < parts.Length; i++)
			{
				if (value == null) throw new CommandError(string.Join(".", parts, 0, i) + " is null");
				value = Get(value, value.GetType(), parts[i]);
			}
			return value;
		}
		throw new CommandError("no TYPE.member in '" + expression + "'");
	}

	static object Get(object target, Type type, string name)
	{
		BindingFlags flags = target == null ? AnyStatic : AnyInstance;
		for (Type t = type; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, flags);
			if (f != null) return f.GetValue(target);
			PropertyInfo p = t.GetProperty(name, flags);
			if (p != null && p.GetGetMethod(true) != null && p.GetIndexParameters().Length == 0) return p.GetValue(target);
		}
		throw new CommandError(type.Name + " has no " + (target == null ? "static " : "") + "field or property '" + name + "'");
	}
}
