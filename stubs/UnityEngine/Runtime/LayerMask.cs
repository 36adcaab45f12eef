// Stand-in for UnityEngine.LayerMask (Unity 4): Unity's built-in layers, plus the names a setting adds.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>Layer names by number: Unity's built-in ones, then the game's own in the order it names them.</summary>
		public static readonly Dictionary<int, string> Names = new Dictionary<int, string>
		{
			{ 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" }
		};

		int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			foreach (KeyValuePair<int, string> kv in Names)
				if (kv.Value == layerName) return kv.Key;
			for (int layer = 8; layer < 32; layer++)
				if (!Names.ContainsKey(layer)) { Names[layer] = layerName; return layer; }
			return -1;
		}

		public static string LayerToName(int layer)
		{
			string name;
			return Names.TryGetValue(layer, out name) ? name : "";
		}
	}
}
