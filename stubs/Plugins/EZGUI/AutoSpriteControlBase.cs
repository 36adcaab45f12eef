// Replacement for the EZ GUI asset: AutoSpriteControlBase, the base of the clickable controls. Click()
// is the host's tap: PRESS then TAP go to the input delegates and to the scroll list holding the
// control, and on TAP the method named in methodToInvoke is invoked on scriptWithMethodToInvoke.
// Drag(x, y) is the host's drag: a finger goes down on the control (its point through renderCamera),
// moves and lifts at screen point (x, y) over the next frames (Input.Drag); the control follows that
// finger as EZ GUI does: PRESS, DRAG in each frame it moves, RELEASE_OFF when it lifts. A disabled
// control's input delegates still get them (the boot camp has the disabled bazooka button dragged).
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class AutoSpriteControlBase : MonoBehaviour, IUIObject
{
	public float width;
	public float height;
	public Color color = Color.white;
	public Camera renderCamera;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	protected EZInputDelegate inputDelegate;

	public Color Color
	{
		get { return color; }
		set { SetColor(value); }
	}

	public Vector3 TopLeft { get { return new Vector3(-width * 0.5f, height * 0.5f, 0f); } }
	public Vector3 BottomRight { get { return new Vector3(width * 0.5f, -height * 0.5f, 0f); } }

	protected virtual bool IsDisabled { get { return false; } }

	protected virtual void Start()
	{
		if (renderCamera == null) renderCamera = Camera.main;
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	public void Click()
	{
		if (!enabled || !gameObject.activeInHierarchy || IsDisabled) return;
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		OnInput(ref ptr);
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		OnInput(ref ptr);
	}

	public void Drag(float x, float y)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		Vector3 from = renderCamera != null ? renderCamera.WorldToScreenPoint(transform.position) : transform.position;
		Input.Drag(from.x, from.y, x, y);
		StartCoroutine(FollowFinger());
	}

	IEnumerator FollowFinger()
	{
		POINTER_INFO ptr = new POINTER_INFO();
		do
		{
			yield return null;
			if (Input.touchCount != 1) yield break;
			TouchPhase phase = Input.GetTouch(0).phase;
			ptr.evt = phase == TouchPhase.Began ? POINTER_INFO.INPUT_EVENT.PRESS : phase == TouchPhase.Moved ? POINTER_INFO.INPUT_EVENT.DRAG : POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
			OnInput(ref ptr);
		}
		while (ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE_OFF);
	}

	protected virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (inputDelegate != null) inputDelegate(ref ptr);
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			UIScrollList list = t.GetComponent<UIScrollList>();
			if (list != null)
			{
				list.OnInput(ref ptr);
				break;
			}
		}
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
	}
}
