// Stand-in for Unity's UnityEngine.Resources: there are no asset files, so Load answers what the host registered under that path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		// Host side: makes Load(path) answer this asset (null removes the entry).
		public static void Register(string path, Object asset)
		{
			if ((object)asset == null) s_Assets.Remove(path);
			else s_Assets[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			return path != null && s_Assets.TryGetValue(path, out asset) && asset ? asset : null;
		}

		// Null when the registered asset is not of that type.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		internal static void Reset() { s_Assets.Clear(); }
	}
}
