// A stand-in for the Unity engine, written for the game's scripts in src/: objects, components, behaviours,
// transforms and messages, with only the members the scripts or the example call. The frame loop is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		public string name;
		internal bool m_destroyed;

		internal static bool IsNull(Object o) { return o is null || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here; any other original fails the cast, whereas
			// Unity also clones components.
			return Player.Instantiate((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj, float t = 0) { Player.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Player.DestroyNow(obj); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			// No active or destroyed check is made here, while Unity leaves out components on
			// inactive objects.
			foreach (GameObject g in Player.SceneObjects)
				foreach (Component c in g.m_components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_prefab;
		public string tag = "Untagged";

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Player.Created(this);
			foreach (Type t in components) AddComponent(t);
		}

		internal bool IsPrefab { get { return transform.root.gameObject.m_prefab; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy {
			get { return m_active && !m_destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			if (!value) Player.Deactivate(this);
			m_active = value;
			if (value) Player.Activate(this);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			// The name is copied once, so renaming the GameObject later leaves its components'
			// names unchanged; in Unity a component's name is always its GameObject's.
			c.name = name;
			m_components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Player.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in m_components)
				if (c is T && !c.m_destroyed) found.Add((T)c);
			return found.ToArray();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SendMessage(string methodName) { Player.Send(this, methodName, null, false, true); }
		public void SendMessage(string methodName, object value) { Player.Send(this, methodName, value, true, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { Player.Send(this, methodName, null, false, options == SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Player.Send(this, methodName, value, true, options == SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Player.SceneObjects)
				if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken, m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public AudioSource audio { get { return m_gameObject.audio; } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled {
			get { return m_enabled; }
			set {
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_awoken && !m_destroyed && m_gameObject.activeInHierarchy) Player.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.AddInvoke(this, methodName, time, repeatRate); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Player.AddCoroutine(this, routine); }
	}

	public class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal float m_wakeAt;
	}

	public class WaitForSeconds
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public class Transform : Component, IEnumerable
	{
		Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform root { get { return m_parent is null ? this : m_parent.root; } }

		public Transform parent {
			get { return m_parent; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (!(m_parent is null)) m_parent.m_children.Remove(this);
				m_parent = value;
				if (!(value is null)) value.m_children.Add(this);
				position = p;
				rotation = r;
				localScale = m_parent is null ? s : Divide(s, m_parent.lossyScale);
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			for (int i = 0; i < 3; i++) a[i] = b[i] == 0 ? 0 : a[i] / b[i];
			return a;
		}

		public Vector3 position {
			get { return m_parent is null ? localPosition : m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition) + m_parent.position; }
			set { localPosition = m_parent is null ? value : Divide(Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position), m_parent.lossyScale); }
		}

		public Quaternion rotation {
			get { return m_parent is null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return m_parent is null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

		/// <summary>
		/// Matches only a direct child's exact name, while Unity also accepts a path such as "a/b".
		/// </summary>
		public Transform FindChild(string name)
		{
			foreach (Transform t in m_children)
				if (t.name == name) return t;
			return null;
		}

		public Transform GetChild(int index) { return m_children[index]; }
		public int GetChildCount() { return m_children.Count; }
		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Translate(Vector3 translation, Space relativeTo) { position = position + (relativeTo == Space.World ? translation : rotation * translation); }
	}
}
