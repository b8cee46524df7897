// Stand-in for Unity's UnityEngine.Object: names, Unity's null semantics for destroyed objects, Instantiate, Destroy.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal readonly int m_InstanceID = ++s_NextId;
		string m_Name = "";
		internal bool m_Destroyed;

		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null) return c.m_GameObject != null ? c.m_GameObject.name : "";
				return m_Name;
			}
			set
			{
				Component c = this as Component;
				if (c != null) { if (c.m_GameObject != null) c.m_GameObject.name = value; }
				else m_Name = value;
			}
		}


		// A destroyed object compares equal to null, as in Unity.
		static bool Same(Object a, Object b)
		{
			bool aNull = (object)a == null, bNull = (object)b == null;
			if (aNull && bNull) return true;
			if (bNull) return a.m_Destroyed;
			if (aNull) return b.m_Destroyed;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return (object)o != null && !o.m_Destroyed; }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null) return false;
			return Same(this, o);
		}

		public override int GetHashCode() { return m_InstanceID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation); }

		// Takes effect at the end of the current frame (outside a frame: at the end of the next one).
		public static void Destroy(Object obj) { Host.QueueDestroy(obj); }

	}
}
