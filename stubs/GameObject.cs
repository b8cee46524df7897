// Stand-in for Unity's UnityEngine.GameObject: components, activation (Awake/OnEnable/OnDisable), tags, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_IsActive = true;
		internal bool m_WasActive; // activeInHierarchy as last synced
		string m_Tag = "Untagged";
		int m_Layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool active)
		{
			this.name = name;
			m_IsActive = active;
			m_WasActive = active;
			Host.objects.Add(this);
			m_Transform = new Transform();
			Attach(m_Transform);
			m_Transform.m_Awoken = true;
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub accepts and compares any tag string, unlike Unity, where assigning a tag that
		/// is not defined in the project throws; the layer is also stored without Unity's 0 to 31
		/// range check.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }
		public bool activeSelf { get { return m_IsActive; } }

		public bool activeInHierarchy
		{
			get
			{
				for (GameObject go = this; go != null; go = go.m_Transform.m_Parent != null ? go.m_Transform.m_Parent.m_GameObject : null)
					if (!go.m_IsActive || go.m_Destroyed) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_IsActive == value) return;
			m_IsActive = value;
			Host.SyncTree(this);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour) Host.behaviours.Add((MonoBehaviour)c);
			if (c is Collider) Host.colliders.Add((Collider)c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
					ReplaceTransform(new RectTransform());
				return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Host.SyncComponent(c);
			return c;
		}

		// Adding a RectTransform replaces the Transform: parent, children and local pose are kept.
		internal void ReplaceTransform(RectTransform rt)
		{
			Transform old = m_Transform;
			rt.m_GameObject = this;
			rt.m_Awoken = true;
			rt.m_LocalPosition = old.m_LocalPosition;
			rt.m_LocalRotation = old.m_LocalRotation;
			rt.m_LocalScale = old.m_LocalScale;
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			foreach (Transform child in old.m_Children) { child.m_Parent = rt; rt.m_Children.Add(child); }
			old.m_Children.Clear();
			old.m_Parent = null;
			m_Components[m_Components.IndexOf(old)] = rt;
			m_Transform = rt;
			old.m_Destroyed = true;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		// Depth-first: this object, then its children; only objects active in hierarchy.
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in m_Transform.m_Children)
			{
				found = child.m_GameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		// First object with that name among objects active in hierarchy, in creation order.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName) { Send(methodName, false, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Send(methodName, true, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, false, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, true, value, options); }

		internal void Send(string methodName, bool hasValue, object value, SendMessageOptions options)
		{
			bool received = false;
			if (!m_Destroyed && activeInHierarchy)
				foreach (Component c in m_Components.ToArray())
					if (c is MonoBehaviour && !c.m_Destroyed && Messenger.SendMessage((MonoBehaviour)c, methodName, hasValue, value))
						received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
