// Replacement for the A* Pathfinding Project 3.x Seeker: with no graph to search, a path is the straight line from start to end, handed to the callback on the next frame.
using UnityEngine;

public delegate void OnPathDelegate(Pathfinding.Path p);

public class Seeker : MonoBehaviour
{
	// the points of a path are this far apart, as the nodes of a grid graph would be
	const float nodeSize = 1f;

	public Pathfinding.Path path;
	OnPathDelegate callback;

	public Pathfinding.Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
	{
		return StartPath(start, end, callback, -1);
	}

	public Pathfinding.Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback, int graphMask)
	{
		int steps = Mathf.Max(1, Mathf.CeilToInt(Vector3.Distance(start, end) / nodeSize));
		path = new Pathfinding.Path();
		path.vectorPath = new Vector3[steps + 1];
		for (int i = 0; i <= steps; i++) path.vectorPath[i] = Vector3.Lerp(start, end, (float)i / steps);
		this.callback = callback;
		return path;
	}

	void Update()
	{
		if (callback == null) return;
		OnPathDelegate done = callback;
		callback = null;
		// only the seeker's latest path is delivered; one its owner has cleared is dropped
		if (path != null) done(path);
	}
}
