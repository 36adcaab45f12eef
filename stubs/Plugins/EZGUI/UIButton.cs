// Replacement for the EZ GUI asset: UIButton and its kinds (UIActionBtn, UIListItem), buttons with a
// control state: pressed they are ACTIVE, released NORMAL again; DISABLED ones take no input.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED, SELECTED, FOCUSED }

	public CONTROL_STATE controlState;

	protected override bool IsDisabled { get { return controlState == CONTROL_STATE.DISABLED; } }

	public void SetControlState(CONTROL_STATE s)
	{
		controlState = s;
	}

	protected override void OnInput(ref POINTER_INFO ptr)
	{
		SetControlState(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG ? CONTROL_STATE.ACTIVE : CONTROL_STATE.NORMAL);
		base.OnInput(ref ptr);
	}
}

public class UIActionBtn : UIButton
{
}

public class UIListItem : UIButton
{
}
