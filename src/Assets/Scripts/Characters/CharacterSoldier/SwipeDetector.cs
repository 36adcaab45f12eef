using UnityEngine;

public static class SwipeDetector
{
	public enum SwipeDirection { None, Up, Down, Left, Right }

	// a swipe is a stroke longer than this part of the screen height, done within maxSwipeTime
	const float minSwipeScreenPart = 0.1f;
	const float maxSwipeTime = 0.5f;

	static bool isSwiping;
	static Vector2 startPosition;
	static float startTime;

	public static SwipeDirection CheckSwipe()
	{
		if (Pointer.IsPointerDown())
		{
			if (!isSwiping)
			{
				isSwiping = true;
				startPosition = Pointer.Position();
				startTime = Time.realtimeSinceStartup;
			}
			return SwipeDirection.None;
		}
		if (!isSwiping) return SwipeDirection.None;
		isSwiping = false;

		Vector2 stroke = Pointer.Position() - startPosition;
		if (Time.realtimeSinceStartup - startTime > maxSwipeTime || stroke.magnitude < Screen.height * minSwipeScreenPart)
		{
			return SwipeDirection.None;
		}
		if (Mathf.Abs(stroke.x) > Mathf.Abs(stroke.y))
		{
			return stroke.x > 0 ? SwipeDirection.Right : SwipeDirection.Left;
		}
		return stroke.y > 0 ? SwipeDirection.Up : SwipeDirection.Down;
	}
}
