using UnityEngine;

// Horizontal drag of the pointer, in pixels since the last frame, for turning the 3D previews.
public class PointerSlider : MonoBehaviour
{
	private float delta;
	private float lastX;
	private bool wasDown;

	void Update()
	{
		bool down = Pointer.IsPointerDown();
		float x = Pointer.Position().x;
		delta = (down && wasDown) ? x - lastX : 0;
		lastX = x;
		wasDown = down;
	}

	public float GetDelta()
	{
		return delta;
	}
}
