// Replacement for the EZ GUI asset: the pointer events a control hands to its input delegates.
public struct POINTER_INFO
{
	public enum INPUT_EVENT { PRESS, RELEASE, TAP, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public interface IUIObject
{
	void AddInputDelegate(EZInputDelegate del);
	void RemoveInputDelegate(EZInputDelegate del);
}
