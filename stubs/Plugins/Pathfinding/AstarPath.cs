// Replacement for the A* Pathfinding Project 3.x AstarPath: the scene's pathfinder. It has no graph, so a region to update has nothing to rescan and is only recorded.
using System.Collections.Generic;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	public List<Bounds> updatedBounds = new List<Bounds>();

	void Awake()
	{
		active = this;
	}

	public void UpdateGraphs(Bounds bounds)
	{
		updatedBounds.Add(bounds);
	}
}
