// Replacement (small working version) for Unity Standard Assets' UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager: virtual axes by name.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public class VirtualAxis
		{
			float m_Value;
			public string name { get; private set; }
			public VirtualAxis(string name) { this.name = name; }
			public void Update(float value) { m_Value = value; }
			public float GetValue { get { return m_Value; } }
		}

		static readonly Dictionary<string, VirtualAxis> s_Axes = new Dictionary<string, VirtualAxis>();

		public static void RegisterVirtualAxis(VirtualAxis axis)
		{
			if (s_Axes.ContainsKey(axis.name)) Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
			else s_Axes.Add(axis.name, axis);
		}


		// The registered axis, or null.
		public static VirtualAxis VirtualAxisReference(string name)
		{
			VirtualAxis axis;
			return name != null && s_Axes.TryGetValue(name, out axis) ? axis : null;
		}

		// 0 for an axis nobody registered (there is no hardware input).
		public static float GetAxis(string name)
		{
			VirtualAxis axis = VirtualAxisReference(name);
			return axis != null ? axis.GetValue : 0f;
		}

		internal static void Reset() { s_Axes.Clear(); }
	}
}
