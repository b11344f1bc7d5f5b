// Stand-in for the engine's MonoBehaviour: Invoke on scaled time and coroutines, run by Engine.Step.
using System.Collections;

namespace UnityEngine {
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal float waitUntil = -1;
		internal int waitFrame;
		internal Coroutine waitFor;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, enableSent;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			object r = Engine.Call(this, methodName, value == null ? new object[0] : new[] { value });
			return Engine.StartCoroutine(this, r as IEnumerator, methodName);
		}
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public static void print(object message) { Debug.Log(message); }
		internal override void ResetForClone() { base.ResetForClone(); awoken = started = enableSent = false; }
	}
}
