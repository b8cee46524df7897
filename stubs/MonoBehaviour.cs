// Stand-in for Unity's UnityEngine.MonoBehaviour and UnityEngine.ScriptableObject: script base classes with coroutines and messages.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartByName(methodName, false, null); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartByName(methodName, true, value); }

		Coroutine StartByName(string methodName, bool hasValue, object value)
		{
			if (!Scheduler.CanStart(this)) return null;
			IEnumerator routine = Messenger.CallForRoutine(this, methodName, hasValue, value);
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Scheduler.Start(this, routine, methodName);
		}

		// Stops every coroutine started by that name on this behaviour.
		public void StopCoroutine(string methodName) { Scheduler.StopWhere(c => c.owner == this && c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Scheduler.StopWhere(c => c.owner == this && c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) Scheduler.StopWhere(c => c == routine); }
	}

	public class ScriptableObject : Object
	{
		internal bool m_EnableCalled;

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		// Runs Awake then OnEnable; the host tracks the instance so Host.Clear destroys it.
		public static ScriptableObject CreateInstance(Type type)
		{
			// An abstract type makes Activator.CreateInstance throw here, where Unity logs an
			// error and returns null.
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Init(so);
			return so;
		}

		internal static void Init(ScriptableObject so)
		{
			Host.scriptables.Add(so);
			Messenger.Send(so, "Awake");
			if (so.m_Destroyed) return;
			so.m_EnableCalled = true;
			Messenger.Send(so, "OnEnable");
		}
	}
}
