// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform), written from what the game's scripts call. As in Unity,
// a destroyed object compares equal to null and tests false, and Instantiate copies an object with
// its children, pointing the references inside the copy at the copied objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public static T Instantiate<T>(T original) where T : Object { return Cloner.Copy(original); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { EngineLoop.QueueDestroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.scene = 0;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return EngineLoop.ActiveObjects().SelectMany(go => go.components).OfType<T>().FirstOrDefault(c => c);
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool asset;
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal int scene;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool detached)
		{
			this.name = name;
			// Unity gives a plain Transform here except on UI objects; every object in this stub
			// gets a RectTransform.
			components.Add(new RectTransform { owner = this });
			if (!detached) EngineLoop.AddRoot(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			// Unity sends OnDisable when an object stops being active in the hierarchy; this stub
			// sends nothing on deactivation.
			if (!was && activeInHierarchy) EngineLoop.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour mb) EngineLoop.Wake(mb);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>()
		{
			foreach (T c in components.OfType<T>()) return c;
			foreach (Transform child in transform.children)
			{
				if (!child.gameObject.activeSelf) continue;
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		/// <summary>Finds an active object by name.</summary>
		public static GameObject Find(string name)
		{
			return EngineLoop.ActiveObjects().FirstOrDefault(go => go.name == name);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }

		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field here: unlike Unity's enabled property, changing it sends neither
		/// OnEnable nor OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

		/// <summary>Calls the named method of this script, private ones too, after the delay in seconds.</summary>
		public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time); }

		/// <summary>Cancels every pending Invoke of this script.</summary>
		public void CancelInvoke() { EngineLoop.CancelInvoke(this); }

		/// <summary>
		/// Unity's print always logs; this one goes through Debug.Log, which prints only when
		/// UNITY_LOG is set.
		/// </summary>
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine { }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		/// <summary>
		/// worldPositionStays is ignored, and localPosition and localScale stay as they are; Unity,
		/// given true, changes them to keep the world position.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			GameObject go = gameObject;
			bool was = go.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this); else EngineLoop.RemoveRoot(go);
			parentTransform = p;
			if (p != null) p.children.Add(this); else EngineLoop.AddRoot(go);
			if (!was && go.activeInHierarchy) EngineLoop.Activate(go);
		}

		internal void Attach(Transform p)
		{
			parentTransform = p;
			p.children.Add(this);
		}

		internal void Detach()
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = null;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Rect rect;
	}
}
