// Stand-in for UnityEngine.PlayerPrefs (Unity 4): a real key store, kept in the file the host
// names (FilePath); without a file (tests) it lives in memory only.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class PlayerPrefsException : System.Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}

	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string filePath;

		/// <summary>The file the keys are kept in; setting it loads what the file holds.</summary>
		public static string FilePath
		{
			get { return filePath; }
			set
			{
				filePath = value;
				values.Clear();
				if (filePath != null && File.Exists(filePath)) Read();
			}
		}

		public static void SetInt(string key, int value) { values[key] = value; Write(); }
		public static void SetFloat(string key, float value) { values[key] = value; Write(); }
		public static void SetString(string key, string value) { values[key] = value ?? ""; Write(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Write(); }
		public static void DeleteAll() { values.Clear(); Write(); }
		public static void Save() { Write(); }

		/// <summary>The keys held, for the host's listing.</summary>
		public static IEnumerable<KeyValuePair<string, object>> All() { return values; }

		static void Write()
		{
			if (filePath == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(filePath, sb.ToString());
		}

		static void Read()
		{
			foreach (string line in File.ReadAllLines(filePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				if (parts[0] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				else values[key] = text;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
