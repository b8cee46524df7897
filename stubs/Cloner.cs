// Stand-in for Unity's Instantiate copying: the hierarchy is rebuilt and serialized fields are copied as Unity's serializer would.
#pragma warning disable SYSLIB0050 // [Serializable] and [NonSerialized] are what Unity reads
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 10;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (src == null)
			{
				Object copy = (Object)New(original.GetType());
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject) ScriptableObject.Init((ScriptableObject)copy);
				return copy;
			}
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject root = CopyTree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var (from, to) in pairs) CopyFields(from, to, map);
			Transform t = root.m_Transform;
			t.m_LocalPosition = position ?? src.m_Transform.position;
			t.m_LocalRotation = rotation ?? src.m_Transform.rotation;
			root.m_IsActive = src.m_IsActive;
			Host.SyncTree(root); // Awake then OnEnable on the copies active in hierarchy
			return (Object)map[original];
		}

		// Builds the copy inactive, so no message runs before the fields are in place.
		static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			foreach (Component c in src.m_Components)
			{
				if (c.m_Destroyed) continue;
				Component copy;
				if (c is Transform)
				{
					if (c is RectTransform) go.ReplaceTransform(new RectTransform());
					copy = go.m_Transform;
				}
				else
				{
					copy = (Component)New(c.GetType());
					go.Attach(copy);
				}
				map[c] = copy;
				pairs.Add((c, copy));
			}
			if (parent != null)
			{
				go.m_Transform.m_Parent = parent.m_Transform;
				parent.m_Transform.m_Children.Add(go.m_Transform);
				go.m_IsActive = src.m_IsActive;
			}
			foreach (Transform child in src.m_Transform.m_Children)
				if (!child.m_GameObject.m_Destroyed) CopyTree(child.m_GameObject, go, map, pairs);
			return go;
		}

		static object New(Type t)
		{
			if (t.IsValueType || t.GetConstructor(Flags, null, Type.EmptyTypes, null) != null) return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// Public fields and [SerializeField] ones, walking base classes; not static/const/readonly/[NonSerialized], of a serializable type.
		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (s_Fields.TryGetValue(type, out result)) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
						list.Add(f);
			return s_Fields[type] = list.ToArray();
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.FieldType, f.GetValue(from), map, 0));
		}

		internal static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly;
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly;
		}

		static bool IsElement(Type e) { return !e.IsArray && !IsList(e) && IsSerializable(e); }
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		// Object refs into the copied hierarchy point at the copies; collections and [Serializable] instances are copied anew.
		static object CopyValue(Type type, object value, Dictionary<object, object> map, int depth)
		{
			// A null array, list or [Serializable] class value stays null in this stub's copy,
			// unlike Unity, whose serializer gives the clone an empty array or list and a new
			// instance of the class in place of null.
			if (value == null) return null;
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (type.IsPrimitive || type.IsEnum || value is string || (type.IsValueType && type.Namespace == "UnityEngine")) return value;
			if (type.IsArray)
			{
				Type e = type.GetElementType();
				Array a = (Array)value, copy = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(e, a.GetValue(i), map, depth), i);
				return copy;
			}
			if (IsList(type))
			{
				Type e = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(CopyValue(e, item, map, depth));
				return copy;
			}
			if (depth >= MaxDepth) return type.IsValueType ? Activator.CreateInstance(type) : null;
			object result = New(type);
			foreach (FieldInfo f in SerializedFields(type))
				f.SetValue(result, CopyValue(f.FieldType, f.GetValue(value), map, depth + 1));
			return result;
		}
	}
}
