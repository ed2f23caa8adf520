// Stand-in for UnityEngine.MonoBehaviour, coroutines and their yield instructions, and Invoke.
using System.Collections;

namespace UnityEngine
{
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		internal Coroutine waiter;     // the coroutine that yielded this one
		internal Coroutine waitingOn;
		internal double resumeTime;
		internal int resumeFrame;
		internal bool endOfFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			bool found;
			return Engine.StartCoroutine(this, Engine.Call(this, methodName, null, out found) as IEnumerator, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => ReferenceEquals(c.owner, this) && c.methodName == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(c => ReferenceEquals(c.owner, this)); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
	}
}
