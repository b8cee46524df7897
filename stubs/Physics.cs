// Stand-in for Unity's physics: Collider, BoxCollider, Rigidbody, Collision, Ray, RaycastHit, LayerMask and Physics (box-overlap triggers, no simulation).
#pragma warning disable CS0649 // hit and collision values stay empty: nothing is simulated
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		// The nearest Rigidbody on this object or a parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_Parent)
				{
					Rigidbody rb = t.m_GameObject.GetComponent<Rigidbody>();
					if (rb != null && !rb.m_Destroyed) return rb;
				}
				return null;
			}
		}

		// World box: centre and half extents; a plain Collider has no shape.
		internal virtual bool GetWorldBox(out Vector3 center, out Vector3 extents)
		{
			center = extents = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center = Vector3.zero;
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		// Rotation is ignored: position + Scale(center, lossyScale), extents Scale(size, lossyScale) / 2.
		internal override bool GetWorldBox(out Vector3 c, out Vector3 e)
		{
			Vector3 s = transform.lossyScale;
			c = transform.position + Vector3.Scale(m_Center, s);
			e = Vector3.Scale(m_Size, s) / 2f;
			e = new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
			return true;
		}
	}

	/// <summary>
	/// Only holds values: gravity, velocity and isKinematic are never applied, so nothing moves,
	/// unlike Unity. The Rigidbody matters only as attachedRigidbody when trigger messages are
	/// delivered.
	/// </summary>
	public class Rigidbody : Component
	{
		[SerializeField] bool m_UseGravity = true;
		[SerializeField] bool m_IsKinematic;
		[SerializeField] Vector3 m_Velocity;

		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
	}

	// Values only: no collisions are simulated.
	public class Collision
	{
		internal Collider m_Collider;
		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	public struct Ray
	{
		Vector3 m_Origin, m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal Vector2 m_UV;
		public Collider collider { get { return m_Collider; } }
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector2 textureCoord { get { return m_UV; } }
	}

	public struct LayerMask
	{
		static readonly string[] s_Builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		int m_Mask;
		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int value) { return new LayerMask { m_Mask = value }; }

		// Unity's built-in layers; -1 for any other name.
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < s_Builtin.Length; i++)
				if (s_Builtin[i] != null && s_Builtin[i] == layerName) return i;
			return -1;
		}
	}

	public static class Physics
	{
		// Casts never hit anything: there is no physics scene.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}

		static List<(Collider, Collider)> s_Pairs = new List<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> s_PairSet = new HashSet<(Collider, Collider)>();

		static bool Usable(Collider c)
		{
			return !c.m_Destroyed && c.m_Enabled && c.m_GameObject != null && c.m_GameObject.activeInHierarchy;
		}

		// The trigger step: exits of ended pairs, then enter (new) or stay (continuing) for overlapping pairs, in creation order.
		internal static void Step()
		{
			List<Collider> cols = new List<Collider>();
			List<Vector3> centers = new List<Vector3>(), extents = new List<Vector3>();
			foreach (Collider c in Host.colliders.ToArray())
			{
				Vector3 center, ext;
				if (Usable(c) && c.GetWorldBox(out center, out ext)) { cols.Add(c); centers.Add(center); extents.Add(ext); }
			}
			List<(Collider, Collider)> now = new List<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// Unity sends trigger messages only when at least one of the two colliders has
					// a Rigidbody; this step needs only that one of them is a trigger. Pairs of
					// two solid colliders are skipped, so OnCollisionEnter and its kin never fire.
					if (a.m_GameObject == b.m_GameObject || !(a.isTrigger || b.isTrigger)) continue;
					Vector3 d = centers[i] - centers[j], e = extents[i] + extents[j];
					if (Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z) now.Add((a, b));
				}
			HashSet<(Collider, Collider)> nowSet = new HashSet<(Collider, Collider)>(now);
			List<(Collider, Collider)> before = s_Pairs;
			HashSet<(Collider, Collider)> beforeSet = s_PairSet;
			s_Pairs = now;
			s_PairSet = nowSet;
			foreach (var p in before)
				if (!nowSet.Contains(p) && Usable(p.Item1) && Usable(p.Item2)) Notify(p.Item1, p.Item2, "OnTriggerExit");
			foreach (var p in now)
				if (Usable(p.Item1) && Usable(p.Item2)) Notify(p.Item1, p.Item2, beforeSet.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
		}

		// Each side hears the other collider, and so does the side's Rigidbody object when it is another object.
		static void Notify(Collider a, Collider b, string message)
		{
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			Deliver(a.m_GameObject, message, b);
			if (ra != null && ra.m_GameObject != a.m_GameObject) Deliver(ra.m_GameObject, message, b);
			Deliver(b.m_GameObject, message, a);
			if (rb != null && rb.m_GameObject != b.m_GameObject) Deliver(rb.m_GameObject, message, a);
		}

		static void Deliver(GameObject go, string message, Collider other)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed) Messenger.Send(c, message, other);
		}

		internal static void Reset()
		{
			s_Pairs = new List<(Collider, Collider)>();
			s_PairSet = new HashSet<(Collider, Collider)>();
		}
	}
}
