// Unity エンジンの代役 (stand-in): Instantiate の複製。階層ごと写し、元の階層を指すフィールドは複製側を指させる。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original)
		{
			GameObject root = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool wasCloning = Host.Cloning;
			bool wasAssets = Host.BuildingAssets;
			Host.Cloning = true;
			Host.BuildingAssets = false;
			GameObject copy;
			try
			{
				copy = CopyTree(root, null, map);
				copy.name = root.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
				copy.transform.position = root.transform.position;
				copy.transform.rotation = root.transform.rotation;
			}
			finally
			{
				Host.Cloning = wasCloning;
				Host.BuildingAssets = wasAssets;
			}
			if (!wasCloning && copy.activeInHierarchy)
				foreach (GameObject o in Host.Tree(copy).Where(o => o.activeInHierarchy).ToArray())
					foreach (Component c in o.components.ToArray()) Host.Awaken(c);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			map[src] = dst;
			dst.tag = src.tag;
			dst.layer = src.layer;
			if (!src.activeSelf) dst.SetActive(false);
			if (parent != null) dst.transform.SetParent(parent, false);
			map[src.transform] = dst.transform;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = Host.CreateComponent(c.GetType(), dst);
			foreach (Transform child in src.transform) CopyTree(child.gameObject, dst.transform, map);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
					if (engine ? !EngineField(f) : !Serialized(f)) continue;
					f.SetValue(dst, Copy(f.GetValue(src), map, 0));
				}
			}
		}

		static bool EngineField(FieldInfo f)
		{
			return f.DeclaringType != typeof(Transform) || (f.Name != "parentT" && f.Name != "children");
		}

		static bool Serialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || depth > 8) return value;
			if (value is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (value is IList list && t.IsGenericType)
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in list) r.Add(Copy(e, map, depth + 1));
				return r;
			}
			// A value whose type is not serializable is shared with the original here; in Unity
			// such a value is not copied into the clone.
			if (!Serializable(t)) return value;
			object copy = t.IsValueType ? value : (t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t));
			// Nested objects copy every field not marked NonSerialized, private ones included,
			// while Unity copies only public fields and fields marked SerializeField.
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(Fields))
					if (!f.IsLiteral && !f.IsNotSerialized) f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
			return copy;
		}
	}
}
