// Stand-in for the engine's coroutine types: Coroutine, YieldInstruction, WaitForSeconds and
// AsyncOperation; Host resumes them each frame.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		/// <summary>
		/// The progress is only ever 0 or 1 here, and setting allowSceneActivation to false holds
		/// nothing back. Unity reports partial progress and holds such a load at 0.9 with isDone
		/// false.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		internal void Finish() { isDone = true; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		object waitingFor;
		int frame;
		float until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal void Stop()
		{
			done = true;
			Host.Finished(this);
		}

		internal bool Ready()
		{
			switch (waitingFor)
			{
				case null: return Time.frameCount > frame;
				case WaitForSeconds _: return Time.time >= until - Host.FrameTime * 0.5f;
				case AsyncOperation op: return op.isDone;
				case Coroutine c: return c.done;
				default: return Time.frameCount > frame;
			}
		}

		internal void Advance()
		{
			bool more = false;
			Host.Guard(() => more = routine.MoveNext());
			if (done) return;
			if (!more)
			{
				Stop();
				return;
			}
			waitingFor = routine.Current;
			frame = Time.frameCount;
			if (waitingFor is WaitForSeconds w) until = Time.time + w.seconds;
			else if (waitingFor is IEnumerator nested) waitingFor = Host.StartCoroutine(owner, nested, null);
		}
	}
}
