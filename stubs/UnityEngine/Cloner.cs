// Stand-in for Unity's Object.Instantiate: copies a game object with its children and components. As
// Unity's serializer does, it copies the public and [SerializeField] fields, points references to
// objects inside the original at their copies, and gives a copied string field that is null "".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		public static T Copy<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			// Unity also clones a component passed on its own and returns the copy's component;
			// this stub takes only a GameObject, and anything else fails on this cast.
			var source = (GameObject)(Object)original;
			GameObject copy = Build(source, null, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			EngineLoop.AddRoot(copy);
			if (copy.activeInHierarchy) EngineLoop.Activate(copy);
			return (T)map[original];
		}

		static GameObject Build(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, true) { active = source.activeSelf };
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			if (parent != null) go.transform.Attach(parent);
			foreach (Transform child in source.transform.children)
				Build(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					f.SetValue(to, Remap(f.GetValue(from), f.FieldType, map));
				}
			}
		}

		static object Remap(object value, Type type, Dictionary<Object, Object> map)
		{
			if (value == null) return type == typeof(string) ? "" : null;
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array)
			{
				var result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), type.GetElementType(), map), i);
				return result;
			}
			if (value is IList list && type.IsGenericType)
			{
				var result = (IList)Activator.CreateInstance(type);
				foreach (object item in list) result.Add(Remap(item, type.GetGenericArguments()[0], map));
				return result;
			}
			// Unity's serializer copies a nested serializable class by value; this stub returns
			// the same instance, so the original and the copy share it.
			return value;
		}
	}
}
