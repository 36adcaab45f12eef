// Replacement for the EZ GUI asset: UIScrollList, a list of item objects kept in order (sceneItems)
// with a scroll position (0 is the first item at the top, 1 the last), scrolled to an item over
// time; the input of the controls in it reaches its input delegate. Nothing is drawn or clipped.
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public GameObject[] sceneItems = new GameObject[0];
	public float itemSpacing;
	public float extraEndSpacing;
	public Vector2 viewableArea;
	float scrollPos;
	float scrollFrom, scrollTo, scrollTime, scrollElapsed;
	bool autoScrolling;
	bool isDragging;
	EZInputDelegate inputDelegate;

	public int Count { get { return sceneItems.Length; } }

	public bool IsDragging { get { return isDragging; } }

	public float ScrollPosition
	{
		get { return scrollPos; }
		set
		{
			autoScrolling = false;
			scrollPos = value;
		}
	}

	public void AddItem(GameObject item)
	{
		item.transform.parent = transform;
		System.Array.Resize(ref sceneItems, sceneItems.Length + 1);
		sceneItems[sceneItems.Length - 1] = item;
	}

	public void ScrollToItem(int index, float time)
	{
		scrollFrom = scrollPos;
		scrollTo = Count > 1 ? Mathf.Clamp01(index / (Count - 1f)) : 0f;
		scrollTime = time;
		scrollElapsed = 0f;
		autoScrolling = true;
		if (time <= 0f) Update();
	}

	public void ClipItems()
	{
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	internal void OnInput(ref POINTER_INFO ptr)
	{
		isDragging = ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG;
		if (inputDelegate != null) inputDelegate(ref ptr);
	}

	void Update()
	{
		if (!autoScrolling) return;
		scrollElapsed += Time.unscaledDeltaTime;
		float f = scrollTime > 0f ? Mathf.Clamp01(scrollElapsed / scrollTime) : 1f;
		scrollPos = scrollFrom + (scrollTo - scrollFrom) * f;
		autoScrolling = f < 1f;
	}
}

public class UIListItemContainer : MonoBehaviour
{
}

public class UIPanelManager : MonoBehaviour
{
	public static void SetLayerRecursively(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayerRecursively(child.gameObject, layer);
	}
}
