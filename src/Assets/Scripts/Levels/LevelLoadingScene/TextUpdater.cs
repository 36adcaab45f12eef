using UnityEngine;

public class TextUpdater : MonoBehaviour
{
	public void SetText(string text)
	{
		GetComponent<SpriteText>().Text = text;
	}
}
