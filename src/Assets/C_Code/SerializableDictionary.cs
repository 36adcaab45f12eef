/*
 * A generic Dictionary that XmlSerializer can write and read through IXmlSerializable. Each entry
 * becomes an item element holding key and value elements, and each key and value is serialized
 * with an XmlSerializer for its type. The value serializer also receives a fixed list of extra
 * types so that these can be handled inside TValue.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System;
using System.Collections.Generic;

[XmlRoot("dictionary")]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable {

	public System.Xml.Schema.XmlSchema GetSchema() {return null;}

	/// <summary>
	/// An empty element is consumed and adds nothing. Otherwise items are read until the closing
	/// element. Entries are added to the existing contents, and Dictionary.Add throws on a
	/// duplicate key.
	/// </summary>
	public void ReadXml(XmlReader reader) {
        System.Type[] extraTypes = new System.Type[8] {typeof(int), typeof(int[]), typeof(float[]), typeof(bool[]), typeof(SoldierStorage.SoldierData[]), typeof(bool[][]), typeof(long[]), typeof(ItemBase.ItemName[]) };
        XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue), extraTypes);
		
		bool wasEmpty = reader.IsEmptyElement;
		reader.Read();
		
		if (wasEmpty) {
			return;
		}
		
		while (reader.NodeType != XmlNodeType.EndElement) {
			reader.ReadStartElement("item");
			
			reader.ReadStartElement("key");
			TKey key = (TKey) keySerializer.Deserialize(reader);
			reader.ReadEndElement();

			reader.ReadStartElement("value");
			TValue value = (TValue) valueSerializer.Deserialize(reader);
			reader.ReadEndElement();
			
			this.Add(key, value);
			
			reader.ReadEndElement();
			reader.MoveToContent();
		}
		reader.ReadEndElement();
	}
	
	/// <summary>
	/// Writes only the item elements. The enclosing dictionary element is written by the caller's
	/// serializer.
	/// </summary>
	public void WriteXml(XmlWriter writer) {
        System.Type[] extraTypes = new System.Type[8] {typeof(int), typeof(int[]), typeof(float[]), typeof(bool[]), typeof(SoldierStorage.SoldierData[]), typeof(bool[][]), typeof(long[]), typeof(ItemBase.ItemName[]) };
		XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
        XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue), extraTypes);
		
		foreach (TKey key in this.Keys) {
			writer.WriteStartElement("item");
			
			writer.WriteStartElement("key");
			keySerializer.Serialize(writer, key);
			writer.WriteEndElement();
			
			writer.WriteStartElement("value");
			TValue value = this[key];
			valueSerializer.Serialize(writer, value);
			writer.WriteEndElement();
			
			writer.WriteEndElement();
		}
	}
}
