// A stand-in for the Unity engine, written for the game's scripts in src/: input, camera, screen, IMGUI and gizmos
// recorded as text, placeholder assets, PlayerPrefs, level loading, animation, audio, lines and meshes.
// Nothing is rendered or played: what the game draws is kept as lines of text for the host to read.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 600 in this stub; Unity gives the current window size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	public static class Input
	{
		internal static Vector3 s_nextPosition;
		internal static bool s_nextHeld;
		internal static float s_nextWheel;
		static bool s_held, s_wasHeld;
		static float s_wheel;

		public static Vector3 mousePosition { get; private set; }

		internal static void NextFrame()
		{
			s_wasHeld = s_held;
			s_held = s_nextHeld;
			mousePosition = s_nextPosition;
			s_wheel = s_nextWheel;
			s_nextWheel = 0;
		}

		/// <summary>
		/// Only button 0 is tracked here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_held && !s_wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_held && s_wasHeld; }
		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		/// <summary>
		/// Every axis but Mouse ScrollWheel reads 0 here, while Unity returns the other axes set up
		/// in its input manager and throws for names not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? s_wheel : 0; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main {
			get {
				foreach (GameObject g in Player.SceneObjects) {
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled && g.tag == "MainCamera" && g.activeInHierarchy) return c;
				}
				return null;
			}
		}

		float TanHalf { get { return (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 d = new Vector3((p.x / Screen.width * 2 - 1) * TanHalf * aspect, (p.y / Screen.height * 2 - 1) * TanHalf, 1);
			return new Ray(transform.position, transform.rotation * d);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * TanHalf * aspect) + 1) * 0.5f * Screen.width, (l.y / (l.z * TanHalf) + 1) * 0.5f * Screen.height, l.z);
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Material : Object { }
	public class GUISkin : Object { }
	public class AnimationClip : Object { }

	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		public static Matrix4x4 matrix;
		public static Color color = Color.white;
		static readonly Stack<Vector2> s_groups = new Stack<Vector2>();
		static Vector2 s_offset;
		internal static List<string> s_drawn = new List<string>();

		internal static void Reset()
		{
			matrix = new Matrix4x4();
			color = Color.white;
			s_groups.Clear();
			s_offset = new Vector2(0, 0);
		}

		public static void BeginGroup(Rect position)
		{
			s_groups.Push(s_offset);
			s_offset = s_offset + new Vector2(position.x, position.y);
		}

		public static void EndGroup() { s_offset = s_groups.Pop(); }

		public static void DrawTexture(Rect position, Texture image) { Record("texture", image, position); }
		public static void Label(Rect position, string text) { Record("label", text, position); }

		// True in the frame the left button is released inside it.
		public static bool Button(Rect position, Texture image) { return Record("button", image, position).Contains(Mouse) && Input.GetMouseButtonUp(0); }

		// True while the left button is held inside it.
		public static bool RepeatButton(Rect position, Texture image) { return Record("repeat_button", image, position).Contains(Mouse) && Input.GetMouseButton(0); }

		static Vector2 Mouse { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }

		static Rect Record(string kind, object what, Rect r)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 4; i++) {
				Vector3 p = matrix.MultiplyPoint(new Vector3(s_offset.x + r.x + (i % 2) * r.width, s_offset.y + r.y + (i / 2) * r.height));
				for (int k = 0; k < 2; k++) {
					min[k] = System.Math.Min(min[k], p[k]);
					max[k] = System.Math.Max(max[k], p[k]);
				}
			}
			Rect screen = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
			s_drawn.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} a={3:0.00}", kind, what is Object ? ((Object)what).name : what, screen, color.a));
			return screen;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one) * Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, angle), Vector3.one)
				* Matrix4x4.TRS(-(Vector3)pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix;

		internal static void Reset()
		{
			color = Color.white;
			matrix = new Matrix4x4();
		}

		static void Record(string kind, Vector3 a, string rest)
		{
			GUI.s_drawn.Add(string.Format(CultureInfo.InvariantCulture, "gizmo {0} {1} {2} {3}", kind, matrix.MultiplyPoint(a), rest, color));
		}

		public static void DrawLine(Vector3 from, Vector3 to) { Record("line", from, matrix.MultiplyPoint(to).ToString()); }
		public static void DrawRay(Vector3 from, Vector3 direction) { DrawLine(from, from + direction); }
		public static void DrawSphere(Vector3 center, float radius) { Record("sphere", center, "r=" + radius.ToString(CultureInfo.InvariantCulture)); }
		public static void DrawWireSphere(Vector3 center, float radius) { Record("wire_sphere", center, "r=" + radius.ToString(CultureInfo.InvariantCulture)); }
		public static void DrawCube(Vector3 center, Vector3 size) { Record("cube", center, size.ToString()); }
		public static void DrawWireCube(Vector3 center, Vector3 size) { Record("wire_cube", center, size.ToString()); }
	}

	public static class PlayerPrefs
	{
		// Kept for the run, in key order so that the host can list them.
		internal static readonly SortedDictionary<string, object> s_values = new SortedDictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { object v; return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetFloat(string key, float value) { s_values[key] = value; }
		public static void DeleteAll() { s_values.Clear(); }
		public static IEnumerable<KeyValuePair<string, object>> All { get { return s_values; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		// The load takes place at the start of the next frame.
		public static void LoadLevel(string name)
		{
			if (Player.Builders.ContainsKey(name)) Player.s_pendingLevel = name;
			else Player.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play only sets the flag, so isPlaying stays true until Stop; Unity's turns false when a
		/// clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Likewise isPlaying stays true until Stop, where Unity's turns false once the clip has
		/// played.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class LineRenderer : Component
	{
		public Material material;
		Vector3 m_start, m_end;
		Color m_startColor = Color.white;

		public void SetPosition(int index, Vector3 position)
		{
			// Every index but 0 writes the one end point, unlike Unity's LineRenderer, which holds
			// as many positions as its set count.
			if (index == 0) m_start = position;
			else m_end = position;
		}

		public Vector3 GetPosition(int index) { return index == 0 ? m_start : m_end; }

		/// <summary>
		/// The end colour is dropped here, unlike Unity.
		/// </summary>
		public void SetColors(Color start, Color end) { m_startColor = start; }

		public Color startColor { get { return m_startColor; } }

		public void SetWidth(float start, float end) { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;

		public void Clear()
		{
			vertices = null;
			triangles = null;
			uv = null;
		}

		/// <summary>
		/// These do nothing here; in Unity they recompute bounds and normals and reorder the mesh
		/// data.
		/// </summary>
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}
}
