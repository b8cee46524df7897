// Stand-in for Unity's script message dispatch: finds Awake/Update/OnTriggerEnter/SendMessage targets by name, any visibility, walking base classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messenger
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, Type), MethodInfo> s_Cache = new Dictionary<(Type, string, Type), MethodInfo>();
		static readonly object[] s_NoArgs = new object[0];

		// The most derived method of that name taking no parameter (argType null) or one parameter accepting argType
		// (a parameterless one is the fallback, as Unity allows OnTriggerEnter() without the collider).
		internal static MethodInfo Find(Type type, string name, Type argType)
		{
			var key = (type, name, argType);
			MethodInfo found;
			if (s_Cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
			{
				MethodInfo none = null;
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (argType != null && ps.Length == 1 && (ps[0].ParameterType.IsAssignableFrom(argType) || (argType == typeof(void) && !ps[0].ParameterType.IsValueType))) { found = m; break; }
					if (ps.Length == 0) none = m;
				}
				if (found == null) found = none;
			}
			s_Cache[key] = found;
			return found;
		}

		static object[] Args(MethodInfo m, object arg) { return m.GetParameters().Length == 0 ? s_NoArgs : new object[] { arg }; }

		// Calls the method, logging any exception as Unity does; an IEnumerator result runs as a coroutine.
		static void Invoke(MethodInfo m, Object target, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour)
				{
					MonoBehaviour mb = (MonoBehaviour)target;
					if (mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy) mb.StartCoroutine((IEnumerator)result);
				}
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Send(Object target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, null);
			if (m != null) Invoke(m, target, s_NoArgs);
		}

		internal static void Send(Object target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name, arg.GetType());
			if (m != null) Invoke(m, target, Args(m, arg));
		}

		// SendMessage: with a value, a one-parameter method accepting it (or a parameterless one); returns whether a receiver existed.
		internal static bool SendMessage(MonoBehaviour target, string name, bool hasValue, object value)
		{
			Type argType = hasValue ? (value != null ? value.GetType() : typeof(void)) : null;
			MethodInfo m = Find(target.GetType(), name, argType);
			if (m == null) return false;
			Invoke(m, target, Args(m, value));
			return true;
		}

		// StartCoroutine(string): calls the named method to obtain its IEnumerator.
		internal static IEnumerator CallForRoutine(MonoBehaviour target, string name, bool hasValue, object value)
		{
			Type argType = hasValue ? (value != null ? value.GetType() : typeof(void)) : null;
			MethodInfo m = Find(target.GetType(), name, argType);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
			try { return (IEnumerator)m.Invoke(target, Args(m, value)); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}
	}
}
