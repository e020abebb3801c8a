// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour and MonoBehaviour, with
// Unity's fake null, deferred Destroy, deep-copying Instantiate and placeholder components.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceID = 1;
		[NonSerialized] readonly int instanceID = nextInstanceID++;
		[NonSerialized] internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceID;
		}

		internal static bool IsNull(Object o)
		{
			return o is null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return o is Object && this == (Object)o || o is null && IsNull(this); }

		public override int GetHashCode() { return instanceID; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Deferred to the end of the frame, as in Unity.
		public static void Destroy(Object obj)
		{
			Engine.DestroyLater(obj, 0);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.DestroyLater(obj, t);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Copy(original);
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Copy(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Copy(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		// A blank object of a scene that has no file: it gets the stand-in components it is asked for.
		internal bool placeholder;
		internal bool asset;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { go = this });
			Engine.AddRoot(this);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			components.Add(new Transform { go = this });
			if (register)
			{
				Engine.AddRoot(this);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
				{
					if (!t.go.active)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				Engine.Refresh(this);
			}
		}

		public static GameObject Find(string name)
		{
			return Engine.Find(name);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			if (placeholder && !destroyed && Engine.IsStandIn(type))
			{
				return AddComponent(type);
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return transform.GetComponentsInChildren<T>(false);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.Attach(c);
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		// Calls the method on every script of the object that has it.
		public void SendMessage(string methodName)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					Engine.Send((MonoBehaviour)c, methodName);
				}
			}
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in go.components)
			{
				if (c is T)
				{
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Engine.Walk(go, includeInactive, g => found.AddRange(g.transform.GetComponents<T>()));
			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					if (this is MonoBehaviour)
					{
						Engine.Refresh((MonoBehaviour)this);
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool live;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.StopCoroutine(routine);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
