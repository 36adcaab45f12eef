// Replacement for the iTween asset (pixelplacement): each tween is an iTween component on its target that moves, scales, rotates, colours, shakes or punches it over frames, or counts a value, as its hash says.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
		easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc, easeInBack, easeOutBack, easeInOutBack,
		easeInBounce, easeOutBounce, easeInOutBounce, linear, spring
	}

	public enum LoopType { none, loop, pingPong }

	public string type;
	string method;

	Hashtable args;
	string channel;
	float time, delay, runningTime;
	EaseType easeType;
	LoopType loopType;
	bool isLocal, ignoreTimeScale, running, reverse, prepared;
	Vector4[] from, to;
	ArrayList slots = new ArrayList();

	static readonly string[] xyz = { "x", "y", "z" };
	static readonly string[] rgba = { "r", "g", "b", "a" };

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", "from"); }
	public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", "from"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to"); }
	public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args, "color", "from"); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), "punch", "scale"); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), "shake", "position"); }
	public static void ShakeRotation(GameObject target, Vector3 amount, float time) { ShakeRotation(target, Hash("amount", amount, "time", time)); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, "shake", "rotation"); }

	static void Launch(GameObject target, Hashtable hash, string type, string method)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.method = method;
		tween.Setup(hash);
	}

	void Setup(Hashtable hash)
	{
		// keys are read whatever their case ("easeType", "isLocal", "Color")
		args = new Hashtable();
		foreach (DictionaryEntry e in hash) args[((string)e.Key).ToLower()] = e.Value;
		channel = type == "punch" || type == "shake" ? method : type == "move" ? "position" : type == "rotate" ? "rotation" : type;
		time = F("time", 1f);
		delay = F("delay", 0f);
		easeType = args.Contains("easetype") ? Parse<EaseType>(args["easetype"]) : EaseType.easeOutExpo;
		loopType = args.Contains("looptype") ? Parse<LoopType>(args["looptype"]) : LoopType.none;
		isLocal = args.Contains("islocal") && (bool)args["islocal"];
		ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		if (channel == "color")
		{
			bool children = !args.Contains("includechildren") || (bool)args["includechildren"];
			foreach (Renderer r in children ? GetComponentsInChildren<Renderer>() : GetComponents<Renderer>())
				if (r.material != null) slots.AddRange(r.materials);
			slots.AddRange(children ? GetComponentsInChildren<GUITexture>() : GetComponents<GUITexture>());
		}
		if (method == "from")
		{
			// the target jumps to the given values at once and comes back to where it is now
			to = Read();
			from = Goal(to);
			Write(from);
			prepared = true;
		}
	}

	static T Parse<T>(object value)
	{
		return value is string ? (T)Enum.Parse(typeof(T), (string)value, true) : (T)value;
	}

	float F(string key, float otherwise)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	static Vector4 ToVector(object value)
	{
		return value is Vector3 ? (Vector4)(Vector3)value : new Vector4(Convert.ToSingle(value), 0f, 0f, 0f);
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!running)
		{
			delay -= dt;
			if (delay > 0f) return;
			Begin();
		}
		runningTime += dt;
		float p = time > 0f ? Mathf.Clamp01(runningTime / time) : 1f;
		Apply(reverse ? 1f - p : p);
		if (p < 1f) return;
		Callback("oncomplete", null);
		if (loopType == LoopType.none)
		{
			running = false;
			enabled = false;
			Destroy(this);
			return;
		}
		runningTime = 0f;
		if (loopType == LoopType.pingPong) reverse = !reverse;
	}

	void Begin()
	{
		running = true;
		// a new tween takes over from the one already driving the same thing on the object
		if (type != "value")
			foreach (iTween other in GetComponents<iTween>())
				if (other != this && other.running && other.channel == channel)
				{
					other.running = false;
					other.enabled = false;
					Destroy(other);
				}
		if (type == "value")
		{
			from = new Vector4[] { ToVector(args["from"]) };
			to = new Vector4[] { ToVector(args["to"]) };
		}
		else if (!prepared)
		{
			from = Read();
			to = type == "punch" || type == "shake" ? new Vector4[] { (Vector3)args["amount"] } : Goal(from);
		}
		if (type == "rotate")
			for (int c = 0; c < 3; c++) to[0][c] = from[0][c] + Mathf.DeltaAngle(from[0][c], to[0][c]);
		if (args.Contains("speed")) time = Vector3.Distance(from[0], to[0]) / F("speed", 1f);
		Callback("onstart", null);
	}

	Vector4[] Goal(Vector4[] current)
	{
		Vector4[] goal = new Vector4[current.Length];
		for (int i = 0; i < goal.Length; i++)
		{
			Vector4 v = method == "by" ? Vector4.zero : current[i];
			string key = method == "by" ? "amount" : channel;
			if (args.Contains(key)) v = key == "color" ? (Vector4)(Color)args[key] : (Vector4)(Vector3)args[key];
			string[] parts = channel == "color" ? rgba : xyz;
			for (int c = 0; c < parts.Length; c++)
				if (args.Contains(parts[c])) v[c] = F(parts[c], 0f);
			if (channel == "color") v.w = F("alpha", v.w);
			goal[i] = method == "by" ? current[i] + v : v;
		}
		return goal;
	}

	Vector4[] Read()
	{
		if (channel == "color")
		{
			Vector4[] colors = new Vector4[slots.Count];
			for (int i = 0; i < colors.Length; i++) colors[i] = slots[i] is Material ? ((Material)slots[i]).color : ((GUITexture)slots[i]).color;
			return colors;
		}
		if (channel == "position") return new Vector4[] { isLocal ? transform.localPosition : transform.position };
		if (channel == "scale") return new Vector4[] { transform.localScale };
		return new Vector4[] { isLocal ? transform.localEulerAngles : transform.eulerAngles };
	}

	void Write(Vector4[] values)
	{
		if (channel == "color")
		{
			for (int i = 0; i < values.Length; i++)
				if (slots[i] is Material) ((Material)slots[i]).color = values[i];
				else ((GUITexture)slots[i]).color = values[i];
		}
		else if (channel == "position")
		{
			if (isLocal) transform.localPosition = values[0];
			else transform.position = values[0];
		}
		else if (channel == "scale") transform.localScale = values[0];
		else if (isLocal) transform.localEulerAngles = values[0];
		else transform.eulerAngles = values[0];
	}

	void Apply(float p)
	{
		Vector4[] values = new Vector4[from.Length];
		for (int i = 0; i < values.Length; i++)
		{
			if (type == "punch") values[i] = from[i] + to[i] * Mathf.Sin(p * Mathf.PI * 4f) * (1f - p);
			else if (type == "shake") values[i] = from[i] + Vector4.Scale(to[i], new Vector4(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0f)) * (1f - p);
			else values[i] = from[i] + (to[i] - from[i]) * Ease(easeType, p);
		}
		if (type == "value")
		{
			Callback("onupdate", args["from"] is Vector3 ? (object)(Vector3)values[0] : values[0].x);
			return;
		}
		Write(values);
		Callback("onupdate", null);
	}

	void Callback(string name, object value)
	{
		if (!args.Contains(name)) return;
		GameObject target = args.Contains(name + "target") ? (GameObject)args[name + "target"] : gameObject;
		if (args.Contains(name + "params")) value = args[name + "params"];
		if (value == null) target.SendMessage((string)args[name], SendMessageOptions.DontRequireReceiver);
		else target.SendMessage((string)args[name], value, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType ease, float t)
	{
		if (ease == EaseType.linear) return t;
		if (ease == EaseType.spring) return 1f - Mathf.Cos(t * Mathf.PI * 2.5f) * Mathf.Exp(-6f * t);
		string name = ease.ToString();
		if (name.StartsWith("easeInOut"))
		{
			string family = name.Substring(9);
			return t < 0.5f ? EaseIn(family, 2f * t) / 2f : 1f - EaseIn(family, 2f - 2f * t) / 2f;
		}
		if (name.StartsWith("easeIn")) return EaseIn(name.Substring(6), t);
		return 1f - EaseIn(name.Substring(7), 1f - t);
	}

	static float EaseIn(string family, float t)
	{
		switch (family)
		{
			case "Quad": return t * t;
			case "Cubic": return t * t * t;
			case "Sine": return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case "Expo": return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case "Circ": return 1f - Mathf.Sqrt(1f - t * t);
			case "Back": return t * t * (2.70158f * t - 1.70158f);
			default: return 1f - BounceOut(1f - t);
		}
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
