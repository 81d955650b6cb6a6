// A stand-in for Unity: behaviours, coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Runs the routine up to its first yield at once; the engine resumes it later.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		/// <summary>Starts the private or public method of that name, handing it the value if it takes one.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object[] args = method.GetParameters().Length == 1 ? new[] { value } : new object[0];
			return StartCoroutine((IEnumerator)method.Invoke(this, args));
		}

		public void StopAllCoroutines()
		{
			Engine.coroutines.RemoveAll(c => c.owner == this);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitUntil : YieldInstruction
	{
		internal readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int readyFrame;
		internal double readyTime;
		internal bool endOfFrame;
		internal Func<bool> until;

		/// <summary>Resumes the routine and notes what it waits for next; a finished one leaves the engine.</summary>
		internal void Step()
		{
			if (!routine.MoveNext())
			{
				Engine.coroutines.Remove(this);
				return;
			}
			object current = routine.Current;
			readyFrame = Engine.frameCount + 1;
			readyTime = current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
			endOfFrame = current is WaitForEndOfFrame;
			until = (current as WaitUntil)?.predicate;
		}

		internal bool Due
		{
			get
			{
				return !endOfFrame && Engine.frameCount >= readyFrame && Engine.time >= readyTime - 1e-6
					&& (until == null || until());
			}
		}
	}
}
