// Stand-in for the Unity player loop (the host's own class, not a Unity API): runs frames, keeps the world, destroys objects, clears between tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public const float DefaultFrameTime = 0.02f;

		// Length of one frame in game seconds (Time.deltaTime and Time.fixedDeltaTime during frames).
		public static float frameTime = DefaultFrameTime;

		// Every Debug.LogError and Debug.LogException message since the last Clear.
		public static readonly List<string> errors = new List<string>();

		// Frames run since the last Clear.
		public static int frameCount { get; private set; }

		internal static double s_Time;
		internal static bool s_InFrame, s_InEndOfFrame;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();

		// One frame: Start, FixedUpdate, trigger step, Update, tweens, coroutines, end-of-frame coroutines, pending destroys.
		public static void Frame()
		{
			if (s_InFrame) throw new InvalidOperationException("Host.Frame() called from inside a frame");
			s_InFrame = true;
			try
			{
				frameCount++;
				// Game time advances by the fixed frameTime on every frame, whatever real time has
				// passed, whereas Unity's deltaTime measures the real length of each frame.
				float dt = frameTime;
				s_Time += dt;
				Time.deltaTime = dt;
				Time.fixedDeltaTime = dt;
				Time.time = (float)s_Time;
				RunStarts();
				// Unity runs FixedUpdate and its physics step zero or more times per frame, at
				// their own fixed step. Here both run exactly once per frame, and fixedDeltaTime
				// equals frameTime.
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.m_Started && b.isActiveAndEnabled) Messenger.Send(b, "FixedUpdate");
				Physics.Step();
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.m_Started && b.isActiveAndEnabled) Messenger.Send(b, "Update");
				LeanTween.Update(dt);
				Scheduler.RunFrame();
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (b.m_Started && b.isActiveAndEnabled) Messenger.Send(b, "LateUpdate");
				s_InEndOfFrame = true;
				Scheduler.RunEndOfFrame();
				// Unity destroys objects after the Update loop and before rendering, so before
				// WaitForEndOfFrame coroutines resume. Here destruction comes after the
				// end-of-frame coroutines, so those still see objects destroyed this frame as
				// alive.
				for (int pass = 0; pass < 100 && s_PendingDestroy.Count > 0; pass++)
				{
					Object[] pending = s_PendingDestroy.ToArray();
					s_PendingDestroy.Clear();
					foreach (Object o in pending) DestroyNow(o);
				}
			}
			finally
			{
				s_InFrame = false;
				s_InEndOfFrame = false;
			}
		}

		// Loads an asset as Unity does from its file: its data is set first, then Awake and OnEnable run.
		public static T LoadAsset<T>(Action<T> data) where T : ScriptableObject
		{
			T asset = (T)Activator.CreateInstance(typeof(T), true);
			data(asset);
			ScriptableObject.Init(asset);
			return asset;
		}

		// Runs frames until that much game time has passed.
		public static void Run(float seconds)
		{
			if (frameTime <= 0f) throw new InvalidOperationException("Host.frameTime must be positive");
			double end = s_Time + seconds;
			while (s_Time < end - 1e-6) Frame();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (b.m_Started || !b.m_Awoken || !b.isActiveAndEnabled) continue;
					b.m_Started = true;
					any = true;
					Messenger.Send(b, "Start");
				}
				if (!any) break;
			}
		}

		// Destroys every GameObject and ScriptableObject at once (OnDisable, then OnDestroy) and resets the engine state.
		public static void Clear()
		{
			if (s_InFrame) throw new InvalidOperationException("Host.Clear() called from inside a frame");
			GameObject[] gos = objects.ToArray();
			ScriptableObject[] sos = scriptables.ToArray();
			foreach (GameObject go in gos)
				foreach (Component c in go.m_Components.ToArray()) Disable(c);
			foreach (ScriptableObject so in sos)
				if (so.m_EnableCalled) { so.m_EnableCalled = false; Messenger.Send(so, "OnDisable"); }
			foreach (GameObject go in gos)
				foreach (Component c in go.m_Components.ToArray())
					if (c.m_Awoken && c is MonoBehaviour && !c.m_Destroyed) Messenger.Send(c, "OnDestroy");
			foreach (ScriptableObject so in sos)
				if (!so.m_Destroyed) Messenger.Send(so, "OnDestroy");
			foreach (GameObject go in objects.ToArray()) MarkDestroyed(go);
			foreach (ScriptableObject so in scriptables) so.m_Destroyed = true;
			objects.Clear();
			scriptables.Clear();
			behaviours.Clear();
			colliders.Clear();
			s_PendingDestroy.Clear();
			Scheduler.Reset();
			Physics.Reset();
			LeanTween.Reset();
			Resources.Reset();
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
			RenderTexture.active = null;
			Application.lastOpenedURL = null;
			frameTime = DefaultFrameTime;
			frameCount = 0;
			s_Time = 0;
			Time.time = 0f;
			Time.deltaTime = DefaultFrameTime;
			Time.fixedDeltaTime = DefaultFrameTime;
			errors.Clear();
		}

		internal static void QueueDestroy(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed || s_PendingDestroy.Contains(obj)) return;
			s_PendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			s_PendingDestroy.Remove(obj);
			if (obj is GameObject) DestroyGameObject((GameObject)obj);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component)
			{
				Component c = (Component)obj;
				Disable(c);
				if (c is MonoBehaviour) Scheduler.StopWhere(co => co.owner == c);
				if (c.m_Awoken && c is MonoBehaviour) Messenger.Send(c, "OnDestroy");
				if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
				Unregister(c);
			}
			else if (obj is ScriptableObject)
			{
				ScriptableObject so = (ScriptableObject)obj;
				if (so.m_EnableCalled) { so.m_EnableCalled = false; Messenger.Send(so, "OnDisable"); }
				Messenger.Send(so, "OnDestroy");
				scriptables.Remove(so);
				so.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject root)
		{
			List<GameObject> tree = Subtree(root);
			foreach (GameObject go in tree)
				foreach (Component c in go.m_Components.ToArray()) Disable(c);
			foreach (GameObject go in tree) Scheduler.StopObject(go);
			foreach (GameObject go in tree)
				foreach (Component c in go.m_Components.ToArray())
					if (c.m_Awoken && c is MonoBehaviour && !c.m_Destroyed) Messenger.Send(c, "OnDestroy");
			Transform t = root.m_Transform;
			if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; }
			foreach (GameObject go in Subtree(root)) MarkDestroyed(go);
		}

		static void Disable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.m_EnableCalled) { b.m_EnableCalled = false; Messenger.Send(b, "OnDisable"); }
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.m_Components) Unregister(c);
			go.m_Destroyed = true;
			objects.Remove(go);
		}

		static void Unregister(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
			if (c is Collider) colliders.Remove((Collider)c);
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(root, list);
			return list;
		}

		static void AddSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) AddSubtree(child.m_GameObject, list);
		}

		// Brings every object of the subtree in line with its activeInHierarchy (Awake once, OnEnable/OnDisable, coroutines stop).
		internal static void SyncTree(GameObject root)
		{
			foreach (GameObject go in Subtree(root))
			{
				if (go.m_Destroyed) continue;
				bool now = go.activeInHierarchy;
				if (go.m_WasActive && !now) Scheduler.StopObject(go);
				go.m_WasActive = now;
				foreach (Component c in go.m_Components.ToArray()) SyncComponent(c);
			}
		}

		internal static void SyncComponent(Component c)
		{
			if (c.m_Destroyed || c.m_GameObject == null) return;
			bool active = c.m_GameObject.activeInHierarchy;
			if (active && !c.m_Awoken)
			{
				c.m_Awoken = true;
				if (c is MonoBehaviour) Messenger.Send(c, "Awake");
				active = !c.m_Destroyed && c.m_GameObject.activeInHierarchy;
			}
			Behaviour b = c as Behaviour;
			if (b == null) return;
			bool want = active && b.m_Enabled && b.m_Awoken;
			if (want && !b.m_EnableCalled) { b.m_EnableCalled = true; if (b is MonoBehaviour) Messenger.Send(b, "OnEnable"); }
			else if (!want && b.m_EnableCalled) { b.m_EnableCalled = false; if (b is MonoBehaviour) Messenger.Send(b, "OnDisable"); }
		}
	}
}
