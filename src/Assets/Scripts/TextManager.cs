using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Texts of the language file Resources/Languages/<file>.txt: one KEY=Text a line, "//" lines skipped, \n a line break.
public static class TextManager
{
	public static string language = string.Empty;
	public static bool isStarted = false;

	private static Dictionary<string, string> texts = new Dictionary<string, string>();

	public static void LoadLanguage(string file)
	{
		TextAsset languageAsset = (TextAsset)Resources.Load("Languages/" + file, typeof(TextAsset));
		if (languageAsset == null)
		{
			Debug.Log(file + " language file not found.");
			return;
		}
		texts.Clear();
		StringReader stringReader = new StringReader(languageAsset.text);
		for (string line = stringReader.ReadLine(); line != null; line = stringReader.ReadLine())
		{
			int split = line.IndexOf('=');
			if (split > 0 && !line.StartsWith("//"))
			{
				texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Replace("\\n", "\n");
			}
		}
		language = file;
		isStarted = true;
	}

	// A key the file lacks comes back as itself.
	public static string GetText(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
