// Replacement for the A* Pathfinding Project 3.x Path: the points a search found and whether it failed.
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		public Vector3[] vectorPath;
		public bool error;
	}
}
