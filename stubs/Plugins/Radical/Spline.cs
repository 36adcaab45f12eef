// Replacement for the Radical (whydoidoit / UnityGems) Spline: a Catmull-Rom curve through a path's points, travelled at a speed with sine easing at the ends asked for.
using UnityEngine;

public enum EasingType { EaseInOutSine }

public static class Spline
{
	// pathPosition is the share of the path already travelled (0 to 1); smoothnessFactor is how many pieces the curve is measured in
	public static Vector3 MoveOnPath(Transform[] path, Vector3 currentPosition, ref float pathPosition, ref Quaternion rotation, float speed, float smoothnessFactor, EasingType ease, bool easeIn, bool easeOut)
	{
		Vector3[] points = new Vector3[path.Length];
		for (int i = 0; i < path.Length; i++) points[i] = path[i].position;
		Vector3[] curve = Sample(points, Mathf.Max(1, (int)smoothnessFactor));
		float length = Length(curve);
		pathPosition = length > 0f ? Mathf.Min(1f, pathPosition + speed * Time.deltaTime / length) : 1f;
		Vector3 next = AtDistance(curve, Ease(ease, pathPosition, easeIn, easeOut) * length);
		if (next != currentPosition) rotation = Quaternion.LookRotation(next - currentPosition);
		return next;
	}

	public static void GizmoDraw(Vector3[] points, float t, EasingType ease, bool easeIn, bool easeOut)
	{
		Vector3[] curve = Sample(points, 20 * points.Length);
		for (int i = 1; i < curve.Length; i++) Gizmos.DrawLine(curve[i - 1], curve[i]);
		Gizmos.DrawWireSphere(AtDistance(curve, Ease(ease, t, easeIn, easeOut) * Length(curve)), 0.5f);
	}

	static float Ease(EasingType ease, float t, bool easeIn, bool easeOut)
	{
		if (easeIn && easeOut) return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
		if (easeIn) return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		if (easeOut) return Mathf.Sin(t * Mathf.PI / 2f);
		return t;
	}

	static Vector3 Interp(Vector3[] p, float t)
	{
		int last = p.Length - 1;
		if (last < 1) return p[0];
		int i = Mathf.Min((int)(t * last), last - 1);
		float u = t * last - i;
		Vector3 a = p[Mathf.Max(i - 1, 0)], b = p[i], c = p[i + 1], d = p[Mathf.Min(i + 2, last)];
		return 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * (u * u) + (3f * b - a - 3f * c + d) * (u * u * u));
	}

	static Vector3[] Sample(Vector3[] points, int pieces)
	{
		Vector3[] curve = new Vector3[pieces + 1];
		for (int i = 0; i <= pieces; i++) curve[i] = Interp(points, (float)i / pieces);
		return curve;
	}

	static float Length(Vector3[] curve)
	{
		float length = 0f;
		for (int i = 1; i < curve.Length; i++) length += Vector3.Distance(curve[i - 1], curve[i]);
		return length;
	}

	static Vector3 AtDistance(Vector3[] curve, float distance)
	{
		for (int i = 1; i < curve.Length; i++)
		{
			float piece = Vector3.Distance(curve[i - 1], curve[i]);
			if (distance <= piece && piece > 0f) return Vector3.Lerp(curve[i - 1], curve[i], distance / piece);
			distance -= piece;
		}
		return curve[curve.Length - 1];
	}
}
