// Stand-in for UnityEngine.Resources (Unity 4): an object the host registered under the path (the
// host plays the asset database); a text of the game's own Resources folder as a TextAsset; a missing
// texture or material is a blank placeholder; else null.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".csv", ".xml", ".json", ".bytes", ".html", ".htm", ".yaml" };

		/// <summary>The folder holding the game's own resource texts.</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object registered = Runtime.LoadAsset(path);
			if (registered != null)
			{
				if (systemTypeInstance.IsInstanceOfType(registered)) return registered;
				GameObject go = registered as GameObject;
				if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
				return null;
			}
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
			{
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file))
					{
						TextAsset text = new TextAsset(File.ReadAllText(file));
						text.name = Path.GetFileName(path);
						return text;
					}
				}
			}
			if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
			{
				Texture2D blank = new Texture2D(1, 1);
				blank.name = Path.GetFileName(path);
				return blank;
			}
			if (systemTypeInstance == typeof(Material))
			{
				Material blank = new Material(Shader.Find("Diffuse"));
				blank.name = Path.GetFileName(path);
				return blank;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Runtime.FindObjects(type, true).ToArray();
		}

		public static void UnloadUnusedAssets() { }
	}
}
