using UnityEngine;

public static class Pointer
{
	static int lastFrame = -1;
	static bool isDown;
	static bool wasDown;

	// Samples the pointer once a frame (MyDeviceOrientation calls it every frame), so a release is seen whoever asks first.
	public static void Update()
	{
		if (lastFrame == Time.frameCount) return;
		lastFrame = Time.frameCount;
		wasDown = isDown;
		if (Input.touchCount > 0)
		{
			TouchPhase phase = Input.GetTouch(0).phase;
			isDown = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
		}
		else
		{
			isDown = Input.GetMouseButton(0);
		}
	}

	public static int Count()
	{
		if (Input.touchCount > 0) return Input.touchCount;
		return IsPointerDown() ? 1 : 0;
	}

	public static Vector2 Position()
	{
		return Position(0);
	}

	public static Vector2 Position(int index)
	{
		if (Input.touchCount > index) return Input.GetTouch(index).position;
		return new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}

	public static bool IsPointerDown()
	{
		Update();
		return isDown;
	}

	// true in the frame the pointer is released
	public static bool IsClicked()
	{
		Update();
		return wasDown && !isDown;
	}
}
