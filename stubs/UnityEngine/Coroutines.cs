// Stand-in for Unity's coroutine types (not Unity itself): what a coroutine may yield, and the handle
// that StartCoroutine returns. EngineHost resumes them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Root;
		internal string MethodName;
		internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
		internal object Waiting;
		internal float WakeAt;
		internal int YieldFrame;
		internal bool Done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		internal bool immediate;
		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}
}
