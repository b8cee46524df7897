// Stand-in for Unity's coroutine machinery: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame and their scheduling.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Of Unity's yield instructions this stub defines only WaitForSeconds, WaitForEndOfFrame and
	/// Coroutine; there is no WaitForFixedUpdate, WaitUntil or WaitWhile, and any other yielded
	/// object is handled as a wait for the next frame.
	/// </summary>
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Running, NextFrame, Seconds, EndOfFrame, Routine }
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Wait wait;
		internal int resumeFrame;
		internal double resumeTime;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	internal static class Scheduler
	{
		static readonly List<Coroutine> s_All = new List<Coroutine>();

		internal static bool CanStart(MonoBehaviour owner)
		{
			if (owner.m_GameObject != null && owner.m_GameObject.activeInHierarchy && !owner.m_Destroyed) return true;
			Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
			return false;
		}

		// Runs the routine synchronously up to its first yield, as Unity does.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (methodName == null && !CanStart(owner)) return null;
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			s_All.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			co.wait = Coroutine.Wait.Running;
			object current;
			try
			{
				if (!co.routine.MoveNext()) { Finish(co, true); return; }
				current = co.routine.Current;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(co, false);
				return;
			}
			if (co.done) return; // stopped from inside
			Schedule(co, current);
		}

		static void Schedule(Coroutine co, object current)
		{
			int frame = Host.frameCount;
			co.resumeFrame = frame + 1;
			if (current is WaitForSeconds)
			{
				co.wait = Coroutine.Wait.Seconds;
				co.resumeTime = Host.s_Time + ((WaitForSeconds)current).m_Seconds;
			}
			else if (current is WaitForEndOfFrame)
			{
				co.wait = Coroutine.Wait.EndOfFrame;
				if (Host.s_InFrame && !Host.s_InEndOfFrame) co.resumeFrame = frame;
			}
			else if (current is Coroutine || current is IEnumerator)
			{
				Coroutine inner = current as Coroutine ?? Start(co.owner, (IEnumerator)current, null);
				if (inner == null || inner.done) co.wait = Coroutine.Wait.NextFrame;
				else { co.wait = Coroutine.Wait.Routine; inner.waiters.Add(co); }
			}
			else co.wait = Coroutine.Wait.NextFrame;
		}

		static void Finish(Coroutine co, bool wakeWaiters)
		{
			co.done = true;
			s_All.Remove(co);
			if (!wakeWaiters) return;
			foreach (Coroutine w in co.waiters.ToArray())
				if (!w.done && w.wait == Coroutine.Wait.Routine) Step(w);
			co.waiters.Clear();
		}

		internal static void StopWhere(Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_All.ToArray())
				if (match(co)) { co.done = true; s_All.Remove(co); }
		}

		internal static void StopObject(GameObject go) { StopWhere(c => c.owner.m_GameObject == go); }

		// Coroutines waiting on null / WaitForSeconds (after Update).
		internal static void RunFrame()
		{
			int frame = Host.frameCount;
			foreach (Coroutine co in s_All.ToArray())
			{
				if (co.done || co.resumeFrame > frame) continue;
				if (co.wait == Coroutine.Wait.NextFrame || (co.wait == Coroutine.Wait.Seconds && Host.s_Time >= co.resumeTime - 1e-5))
					Step(co);
			}
		}

		internal static void RunEndOfFrame()
		{
			int frame = Host.frameCount;
			foreach (Coroutine co in s_All.ToArray())
				if (!co.done && co.wait == Coroutine.Wait.EndOfFrame && co.resumeFrame <= frame) Step(co);
		}

		internal static void Reset()
		{
			foreach (Coroutine co in s_All) co.done = true;
			s_All.Clear();
		}
	}
}
