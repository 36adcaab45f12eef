// Replacement for the EZ GUI asset: the other controls the game uses, a radio button (state 0 is
// chosen, 1 not; tapping one chooses it and unchooses its sibling radio buttons), a progress bar
// (a value in 0..1) and a text field (its text, shown by the SpriteText under it).
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
	public int state = 1;

	public void SetState(int s)
	{
		state = s;
	}

	protected override void OnInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (transform.parent != null)
				foreach (Transform sibling in transform.parent)
				{
					UIRadioBtn other = sibling.GetComponent<UIRadioBtn>();
					if (other != null) other.SetState(1);
				}
			SetState(0);
		}
		base.OnInput(ref ptr);
	}
}

public class UIProgressBar : AutoSpriteControlBase
{
	[SerializeField] float progress;

	public float Value
	{
		get { return progress; }
		set { progress = Mathf.Clamp01(value); }
	}
}

public class UITextField : AutoSpriteControlBase
{
	public SpriteText spriteText;
	[SerializeField] string text = "";

	public string Text
	{
		get { return text; }
		set
		{
			text = value;
			if (spriteText == null) spriteText = GetComponentInChildren<SpriteText>();
			if (spriteText != null) spriteText.Text = value;
		}
	}
}
