// Replacement for the Radical (whydoidoit / UnityGems) SmoothQuaternion: a rotation that turns toward the Value it is given, closing the gap over Duration seconds as the frames pass.
using UnityEngine;

public class SmoothQuaternion
{
	public float Duration = 0.5f;
	Quaternion current, target;
	float lastTime;

	public SmoothQuaternion(Quaternion value)
	{
		current = target = value;
		lastTime = Time.time;
	}

	public Quaternion Value
	{
		get { return target; }
		set { target = value; }
	}

	Quaternion Current
	{
		get
		{
			float elapsed = Time.time - lastTime;
			lastTime = Time.time;
			current = Duration > 0f ? Quaternion.Slerp(current, target, elapsed / Duration) : target;
			return current;
		}
	}

	public static implicit operator SmoothQuaternion(Quaternion value) { return new SmoothQuaternion(value); }
	public static implicit operator Quaternion(SmoothQuaternion smooth) { return smooth.Current; }
}
