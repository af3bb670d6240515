// Stands in for UnityEngine.MonoBehaviour and the coroutine yield instructions.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartByName(methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartByName(methodName, value, true); }

		// The name is looked up on the runtime type: IEnumerator methods with 0 or 1 parameter.
		Coroutine StartByName(string methodName, object value, bool withArg)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, mi => typeof(IEnumerator).IsAssignableFrom(mi.ReturnType) && mi.GetParameters().Length <= 1);
			if (m == null) { Engine.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(this, args); }
			catch (Exception e) { Engine.LogException(e is TargetInvocationException t ? t.InnerException : e); return null; }
			return Engine.StartRoutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopRoutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopRoutines(this, c => c.routine == routine); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Func<bool> ready;   // what the last yield waits for; null = the next frame
		internal bool endOfFrame;
		internal long yieldFrame, yieldTick;
		internal Coroutine inner;    // started by yielding an IEnumerator; stops with this one
		internal Coroutine waitingOn;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal AsyncOperation() { }
	}
}
