using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using UnityEngine;

// Keeps a [Serializable] object as XML in PlayerPrefs, under the given key or else its type's name.
public static class LocalDataManager
{
	public static void saveData<T>(T data, string key = null)
	{
		StringWriter text = new StringWriter();
		using (XmlWriter writer = XmlWriter.Create(text))
		{
			new DataContractSerializer(typeof(T)).WriteObject(writer, data);
		}
		PlayerPrefs.SetString(key ?? typeof(T).Name, text.ToString());
	}

	public static T readData<T>(string key = null)
	{
		key = key ?? typeof(T).Name;
		if (!PlayerPrefs.HasKey(key))
		{
			return default(T);
		}
		using (XmlReader reader = XmlReader.Create(new StringReader(PlayerPrefs.GetString(key))))
		{
			return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
		}
	}
}
