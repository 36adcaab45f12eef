// Stand-in for Unity 4's yield instructions: Coroutine, WaitForSeconds, WaitForFixedUpdate,
// WaitForEndOfFrame and AsyncOperation (a level loaded asynchronously).
namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
		internal bool stopped;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool doneValue;
		public bool isDone { get { return doneValue; } }
		public float progress { get { return doneValue ? 1f : 0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; }
		internal AsyncOperation() { allowSceneActivation = true; }
	}
}
