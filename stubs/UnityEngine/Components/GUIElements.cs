// Stand-in for Unity 4's GUI elements and text holders (GUIText, GUITexture, TextMesh, TextAsset, Font):
// they keep what the game sets.
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return false; }
		public Rect GetScreenRect() { return new Rect(0f, 0f, 0f, 0f); }
	}

	public sealed class GUIText : GUIElement
	{
		public string text = "";
		public Material material;
		public Font font;
		public int fontSize;
		public Color color = Color.white;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public RectOffset border;
	}

	public sealed class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public sealed class Font : Object
	{
		public Material material;
	}

	public class TextAsset : Object
	{
		readonly string textValue;
		public TextAsset() { textValue = ""; }
		public TextAsset(string text) { textValue = text ?? ""; }
		public string text { get { return textValue; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(textValue); } }
		public override string ToString() { return textValue; }
	}
}
