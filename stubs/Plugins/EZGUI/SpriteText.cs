// Replacement for the EZ GUI asset: SpriteText, a text label that keeps its text, colour, anchor,
// size and font, and measures and wraps its lines as the font would (nothing is drawn).
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right }

	public string text = "";
	public Color color = Color.white;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public float characterSize = 1f;
	public float characterSpacing = 1f;
	public float maxWidth;
	public bool multiline = true;
	public TextAsset font;
	public Camera renderCamera;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public Anchor_Pos Anchor
	{
		get { return anchor; }
		set { anchor = value; }
	}

	public float CharacterSpacing
	{
		get { return characterSpacing; }
		set { characterSpacing = value; }
	}

	public Camera RenderCamera
	{
		get { return renderCamera; }
		set { renderCamera = value; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetFont(TextAsset newFont, Material fontMaterial)
	{
		font = newFont;
		renderer.sharedMaterial = fontMaterial;
	}

	// Width of a string in world units: half the character size for a narrow glyph, all of it for a wide (CJK) one.
	public float GetWidth(string s)
	{
		float width = 0f;
		foreach (char c in s)
			width += (c >= '\u2e80' ? 1f : 0.5f) * characterSize * characterSpacing;
		return width;
	}

	// Line breaks of the shown text: its own ones, and those made by wrapping at maxWidth.
	public int GetLineBreaksCount()
	{
		if (!multiline || string.IsNullOrEmpty(text)) return 0;
		string[] lines = text.Split('\n');
		int breaks = lines.Length - 1;
		if (maxWidth <= 0f) return breaks;
		foreach (string line in lines)
		{
			int start = 0, lastSpace = -1;
			for (int i = 0; i < line.Length; i++)
			{
				if (line[i] == ' ') lastSpace = i;
				if (i > start && GetWidth(line.Substring(start, i - start + 1)) > maxWidth)
				{
					start = lastSpace > start ? lastSpace + 1 : i;
					lastSpace = -1;
					breaks++;
				}
			}
		}
		return breaks;
	}
}
