// Base of the tests: the game keeps its state in statics, so each test starts from a cleared engine
// and from the game's statics as they were before the first test ran.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	static Dictionary<FieldInfo, object> initial;

	protected GameTest()
	{
		if (initial == null) initial = Snapshot();
		else Restore();
		Runtime.Reset();
		UnityEngine.Random.seed = 1;
	}

	public virtual void Dispose() { }

	protected static GameObject Make(string name, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		return go;
	}

	protected static void Frames(int count, float step = 0.05f)
	{
		for (int i = 0; i < count; i++) Runtime.Step(step);
	}

	static IEnumerable<FieldInfo> StaticFields()
	{
		foreach (Assembly asm in new[] { typeof(MenuProperties).Assembly, typeof(iTween).Assembly, typeof(GameObject).Assembly })
			foreach (Type t in asm.GetTypes())
			{
				if (t.IsGenericTypeDefinition) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral) yield return f;
			}
	}

	static Dictionary<FieldInfo, object> Snapshot()
	{
		Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
		foreach (FieldInfo f in StaticFields()) values[f] = Copy(f.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
		return values;
	}

	static void Restore()
	{
		foreach (KeyValuePair<FieldInfo, object> kv in initial)
		{
			object value = Copy(kv.Value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
			if (!kv.Key.IsInitOnly) { kv.Key.SetValue(null, value); continue; }
			object current = kv.Key.GetValue(null);
			if (current is IList && value is IList && !(current is Array)) { ((IList)current).Clear(); foreach (object o in (IList)value) ((IList)current).Add(o); }
			else if (current is IDictionary && value is IDictionary) { ((IDictionary)current).Clear(); foreach (DictionaryEntry e in (IDictionary)value) ((IDictionary)current)[e.Key] = e.Value; }
			else if (current is Array && value is Array) Array.Copy((Array)value, (Array)current, ((Array)value).Length);
		}
	}

	/// <summary>A deep copy of plain data; engine objects and delegates are kept as they are.</summary>
	static object Copy(object value, Dictionary<object, object> seen)
	{
		if (value == null || value is string || value is UnityEngine.Object || value is Delegate || value is Type || value is MemberInfo) return value;
		Type t = value.GetType();
		if (t.IsPrimitive || t.IsEnum || value is decimal || value is DateTime || value is TimeSpan) return value;
		object done;
		if (seen.TryGetValue(value, out done)) return done;
		if (value is Array)
		{
			Array a = (Array)value;
			Array c = (Array)a.Clone();
			seen[value] = c;
			if (a.Rank == 1) for (int i = 0; i < a.Length; i++) c.SetValue(Copy(a.GetValue(i), seen), i);
			return c;
		}
		object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		if (!t.IsValueType) seen[value] = copy;
		for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
			foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(copy, Copy(f.GetValue(value), seen));
		return copy;
	}
}
