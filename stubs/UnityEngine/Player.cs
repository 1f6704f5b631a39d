// A stand-in for the Unity engine, written for the game's scripts in src/: the host-facing part that Unity's
// player would be. It keeps the scene, runs the frame loop, delivers messages by name, and lets the host load
// levels through registered scene builders, mark prefabs, give input and read what the game drew.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public const float FrameTime = 0.02f;

		// Scene builders by level name, as the scenes of Unity's build settings.
		public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		// What OnGUI drew in the last frame, a line a draw.
		public static readonly List<string> Drawn = new List<string>();
		// What the stand-in wrote to standard error.
		public static readonly List<string> Errors = new List<string>();

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at, repeat;
		}

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Behaviour> s_pendingStart = new List<Behaviour>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static bool s_building;
		static int s_frame;
		internal static string s_pendingLevel;

		public static List<GameObject> SceneObjects {
			get { return s_objects.FindAll(g => !g.m_destroyed && !g.IsPrefab); }
		}

		public static void MakePrefab(GameObject g) { g.m_prefab = true; }

		public static void SetMouse(Vector3 screenPosition, bool held) { Input.s_nextPosition = screenPosition; Input.s_nextHeld = held; }
		public static void Scroll(float delta) { Input.s_nextWheel = delta; }

		public static void Play(float seconds)
		{
			// Play(1) runs Math.Round(1 / 0.02) = 50 frames, and each frame advances time by a
			// fixed 0.02 times timeScale, where Unity's frame time varies with real time.
			for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Frame();
		}

		public static void Frame()
		{
			if (s_pendingLevel != null) Load();
			s_frame++;
			Input.NextFrame();
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			// FixedUpdate and the physics step run exactly once a frame here while timeScale is
			// positive; Unity runs FixedUpdate zero or more times a frame, as many fixed timesteps
			// as fit into the elapsed time.
			if (Time.timeScale > 0) {
				ForEach("FixedUpdate");
				Physics.Step();
			}
			ForEach("Update");
			RunInvokes();
			RunCoroutines();
			ForEach("LateUpdate");
			Drawn.Clear();
			GUI.s_drawn = Drawn;
			// OnGUI runs once a frame here, with GUI state reset before each call; Unity calls
			// OnGUI several times a frame, at least for layout and for repaint, and again for each
			// input event.
			ForEach("OnGUI", GUI.Reset);
			RunDestroys();
		}

		// OnDrawGizmos of every behaviour, as Unity's editor calls it; gives back what they drew.
		public static List<string> DrawGizmos()
		{
			List<string> drawn = new List<string>();
			GUI.s_drawn = drawn;
			foreach (GameObject g in SceneObjects)
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour && g.activeInHierarchy) {
						Gizmos.Reset();
						Call(c, "OnDrawGizmos");
					}
			return drawn;
		}

		internal static void LogError(string text)
		{
			Console.Error.WriteLine(text);
			Errors.Add(text);
		}

		static void Load()
		{
			string level = s_pendingLevel;
			s_pendingLevel = null;
			// Every root object, prefab or not, is destroyed here on a level load, whereas Unity
			// keeps objects marked with DontDestroyOnLoad across a load.
			foreach (GameObject g in s_objects.ToArray())
				if (g.transform.parent is null) DestroyNow(g);
			s_invokes.Clear();
			s_coroutines.Clear();
			s_pendingStart.Clear();
			s_destroys.Clear();
			Physics.s_contacts.Clear();
			Application.loadedLevelName = level;
			s_building = true;
			try {
				Builders[level]();
			} finally {
				s_building = false;
			}
			foreach (GameObject g in s_objects.ToArray())
				if (!g.IsPrefab && g.activeInHierarchy) WakeObject(g);
		}

		internal static void Created(GameObject g) { s_objects.Add(g); }

		internal static void Added(Component c)
		{
			if (!s_building && c is Behaviour && !c.gameObject.IsPrefab && c.gameObject.activeInHierarchy) Wake((Behaviour)c);
		}

		static void Wake(Behaviour b)
		{
			Call(b, "Awake");
			b.m_awoken = true;
			if (b.enabled && !b.m_destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
			s_pendingStart.Add(b);
		}

		static void WakeObject(GameObject g)
		{
			foreach (Component c in g.m_components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b == null) continue;
				if (!b.m_awoken) Wake(b);
				else if (b.enabled) Call(b, "OnEnable");
			}
		}

		// Each object of the subtree, the root first; with activeOnly, those active in the hierarchy below the root.
		static List<GameObject> Tree(GameObject g, bool activeOnly, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform t in g.transform.m_children)
				if (!activeOnly || t.gameObject.m_active) Tree(t.gameObject, activeOnly, into);
			return into;
		}

		internal static void Activate(GameObject g)
		{
			if (s_building || g.IsPrefab || !g.activeInHierarchy) return;
			foreach (GameObject o in Tree(g, true, new List<GameObject>())) WakeObject(o);
		}

		internal static void Deactivate(GameObject g)
		{
			if (s_building || g.IsPrefab || !g.activeInHierarchy) return;
			foreach (GameObject o in Tree(g, true, new List<GameObject>()))
				foreach (Component c in o.m_components.ToArray())
					if (c is Behaviour && c.m_awoken && ((Behaviour)c).enabled) Call(c, "OnDisable");
		}

		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = Copy(original, null, map);
			clone.name = original.name + " (Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Object o in map.Values) {
				if (!(o is Component) || o is Transform) continue;
				foreach (FieldInfo f in Fields(o.GetType())) {
					Object value = f.GetValue(o) as Object, copy;
					if (!(value is null) && map.TryGetValue(value, out copy)) f.SetValue(o, copy);
				}
			}
			Activate(clone);
			return clone;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(original.name);
			g.tag = original.tag;
			g.m_active = original.m_active;
			Transform t = g.transform, from = original.transform;
			map[original] = g;
			map[from] = t;
			if (!(parent is null)) t.parent = parent;
			t.localPosition = from.localPosition;
			t.localRotation = from.localRotation;
			t.localScale = from.localScale;
			foreach (Component c in original.m_components) {
				if (c is Transform) continue;
				Component k = (Component)Activator.CreateInstance(c.GetType(), true);
				foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(k, f.GetValue(c));
				g.Attach(k);
				map[c] = k;
			}
			foreach (Transform child in from.m_children) Copy(child.gameObject, t, map);
			return g;
		}

		// Every field a component declares, public or private, below Component itself.
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!Object.IsNull(obj)) s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj) || obj is Transform) return;
			GameObject g = obj as GameObject;
			if (g != null) {
				Deactivate(g);
				foreach (GameObject o in Tree(g, false, new List<GameObject>())) {
					foreach (Component c in o.m_components.ToArray())
						if (c.m_awoken) Call(c, "OnDestroy");
					foreach (Component c in o.m_components) c.m_destroyed = true;
					o.m_destroyed = true;
					s_objects.Remove(o);
				}
				if (!(g.transform.parent is null)) g.transform.parent.m_children.Remove(g.transform);
				return;
			}
			Component k = obj as Component;
			if (k != null) {
				if (k is Behaviour && k.m_awoken && ((Behaviour)k).enabled && k.gameObject.activeInHierarchy) Call(k, "OnDisable");
				if (k.m_awoken) Call(k, "OnDestroy");
				k.gameObject.m_components.Remove(k);
			}
			obj.m_destroyed = true;
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
				if (d.Value <= Time.time + 1e-4f) {
					s_destroys.Remove(d);
					DestroyNow(d.Key);
				}
		}

		static void RunStarts()
		{
			for (bool ran = true; ran; ) {
				ran = false;
				foreach (Behaviour b in s_pendingStart.ToArray()) {
					if (b.m_destroyed) s_pendingStart.Remove(b);
					if (b.m_destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
					s_pendingStart.Remove(b);
					b.m_started = true;
					IEnumerator routine = Call(b, "Start") as IEnumerator;
					if (routine != null) AddCoroutine((MonoBehaviour)b, routine);
					ran = true;
				}
			}
		}

		static void ForEach(string message, Action before = null)
		{
			foreach (GameObject g in SceneObjects)
				foreach (Component c in g.m_components.ToArray()) {
					Behaviour b = c as Behaviour;
					if (b == null || !b.m_started || !b.enabled || b.m_destroyed || !g.activeInHierarchy || Find(b.GetType(), message) == null) continue;
					if (before != null) before();
					Call(b, message);
				}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToArray()) {
				if (i.owner.m_destroyed) s_invokes.Remove(i);
				if (i.owner.m_destroyed || i.at > Time.time + 1e-4f) continue;
				if (i.repeat < 0) s_invokes.Remove(i);
				else i.at += i.repeat;
				Call(i.owner, i.method);
			}
		}

		internal static Coroutine AddCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_owner = owner, m_routine = routine };
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try {
				more = c.m_routine.MoveNext();
			} catch (Exception e) {
				LogError(e.ToString());
				more = false;
			}
			if (!more) {
				s_coroutines.Remove(c);
				return;
			}
			WaitForSeconds w = c.m_routine.Current as WaitForSeconds;
			c.m_wakeAt = w != null ? Time.time + w.m_seconds : -s_frame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray()) {
				if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy) s_coroutines.Remove(c);
				else if (c.m_wakeAt < 0 ? s_frame > -c.m_wakeAt : c.m_wakeAt <= Time.time + 1e-4f) Step(c);
			}
		}

		// The most derived declaration of a script's method by name, public or not.
		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) {
						found = m;
						break;
					}
			return s_methods[key] = found;
		}

		internal static object Call(Component c, string name) { return Call(c, Find(c.GetType(), name), null, false); }

		static object Call(Component c, MethodInfo m, object value, bool hasValue)
		{
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { hasValue || !ps[0].HasDefaultValue ? value : ps[0].DefaultValue };
			try {
				return m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				LogError(m.DeclaringType.Name + "." + m.Name + ": " + e.InnerException);
			} catch (ArgumentException e) {
				LogError(m.DeclaringType.Name + "." + m.Name + ": " + e.Message);
			}
			return null;
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue, bool require)
		{
			if (Object.IsNull(g) || g.IsPrefab || !g.activeInHierarchy) return;
			bool found = false;
			foreach (Component c in g.m_components.ToArray()) {
				MethodInfo m = Find(c.GetType(), name);
				if (m == null || c.m_destroyed) continue;
				found = true;
				Call(c, m, value, hasValue);
			}
			if (!found && require) LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
