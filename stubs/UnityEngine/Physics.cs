// A stand-in for the Unity engine, written for the game's scripts in src/: a plain physics of box colliders,
// raycasts, rigidbodies, a fixed joint, and trigger and collision messages. Only what the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		// The body on its own object or the nearest ancestor's.
		public new Rigidbody rigidbody {
			get {
				for (Transform t = transform; !(t is null); t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		// The oriented box: its centre, half extents and rotation in the world.
		internal abstract void Box(out Vector3 center, out Vector3 half, out Quaternion rotation);

		// The world-aligned bounds.
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c, h;
			Quaternion q;
			Box(out c, out h, out q);
			Vector3 e = Vector3.zero;
			for (int j = 0; j < 3; j++) {
				Vector3 axis = Vector3.zero;
				axis[j] = h[j];
				axis = q * axis;
				for (int i = 0; i < 3; i++) e[i] += Math.Abs(axis[i]);
			}
			min = c - e;
			max = c + e;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void Box(out Vector3 c, out Vector3 half, out Quaternion rotation)
		{
			Vector3 s = transform.lossyScale;
			rotation = transform.rotation;
			c = transform.position + rotation * Vector3.Scale(s, center);
			half = Vector3.Scale(s, size) * 0.5f;
			for (int i = 0; i < 3; i++) half[i] = Math.Abs(half[i]);
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		internal Vector3 m_acceleration, m_angularAcceleration;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) force /= mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) m_acceleration += force;
			else velocity += force;
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			// Torque is divided by mass here; Unity divides it by the body's inertia tensor, which
			// also depends on its shape.
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) torque /= mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) m_angularAcceleration += torque;
			else angularVelocity += torque;
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - this.position, force), mode);
		}

		/// <summary>
		/// MovePosition and MoveRotation move at once here; Unity applies them in the next physics
		/// step.
		/// </summary>
		public void MovePosition(Vector3 p) { position = p; }
		public void MoveRotation(Quaternion q) { rotation = q; }
		/// <summary>
		/// Bodies never sleep here and WakeUp does nothing; Unity puts bodies at rest to sleep.
		/// </summary>
		public bool IsSleeping() { return false; }
		public void WakeUp() { }

		internal void Step(float dt)
		{
			velocity += m_acceleration * dt;
			if (useGravity) velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			angularVelocity += m_angularAcceleration * dt;
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			m_acceleration = m_angularAcceleration = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				if (((int)constraints & (2 << i)) != 0) velocity[i] = 0;
				if (((int)constraints & (16 << i)) != 0) angularVelocity[i] = 0;
			}
			if (velocity != Vector3.zero) position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-5f) rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * rotation;
		}
	}

	public class FixedJoint : Component
	{
		Rigidbody m_connectedBody;
		Vector3 m_position;
		Quaternion m_rotation;

		// Keeps the pose relative to the connected body that it had when the body was set.
		public Rigidbody connectedBody {
			get { return m_connectedBody; }
			set {
				m_connectedBody = value;
				if (value == null) return;
				Quaternion inverse = Quaternion.Inverse(value.rotation);
				m_position = inverse * (transform.position - value.position);
				m_rotation = inverse * transform.rotation;
			}
		}

		internal void Hold()
		{
			if (m_connectedBody == null) return;
			transform.position = m_connectedBody.rotation * m_position + m_connectedBody.position;
			transform.rotation = m_connectedBody.rotation * m_rotation;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody { get { return collider.rigidbody; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		const float SKIN = 0.01f;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		// Pairs of colliders in contact, with whether the pair is a trigger pair.
		internal static readonly Dictionary<Tuple<Collider, Collider>, bool> s_contacts = new Dictionary<Tuple<Collider, Collider>, bool>();

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			direction = direction.normalized;
			foreach (Collider c in Colliders()) {
				Vector3 center, half, normal;
				Quaternion q;
				c.Box(out center, out half, out q);
				Quaternion inverse = Quaternion.Inverse(q);
				Vector3 o = inverse * (origin - center), d = inverse * direction;
				if (Math.Abs(o.x) <= half.x + 1e-4f && Math.Abs(o.y) <= half.y + 1e-4f && Math.Abs(o.z) <= half.z + 1e-4f) continue;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				normal = Vector3.zero;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					if (Math.Abs(d[i]) < 1e-9f) {
						miss = Math.Abs(o[i]) > half[i];
						continue;
					}
					float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
					if (Math.Min(t1, t2) > near) {
						near = Math.Min(t1, t2);
						normal = Vector3.zero;
						normal[i] = d[i] > 0 ? -1 : 1;
					}
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (miss || near > far || near < 0 || near > maxDistance || near >= hit.distance) continue;
				hit = new RaycastHit { point = origin + direction * near, normal = q * normal, distance = near, collider = c };
			}
			return hit.collider != null;
		}

		static List<Collider> Colliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject g in Player.SceneObjects)
				if (g.activeInHierarchy)
					foreach (Collider c in g.GetComponents<Collider>())
						if (c.enabled) found.Add(c);
			return found;
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (GameObject g in Player.SceneObjects) {
				Rigidbody r = g.rigidbody;
				if (r != null && !r.isKinematic && g.activeInHierarchy) r.Step(dt);
			}
			foreach (GameObject g in Player.SceneObjects) {
				FixedJoint j = g.GetComponent<FixedJoint>();
				if (j != null && g.activeInHierarchy) j.Hold();
			}
			Contacts();
		}

		static void Contacts()
		{
			List<Collider> all = Colliders();
			HashSet<Tuple<Collider, Collider>> seen = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.rigidbody, rb = b.rigidbody;
					if (ra == null && rb == null || ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynamic = ra != null && !ra.isKinematic || rb != null && !rb.isKinematic;
					if (!trigger && !dynamic) continue;
					Vector3 minA, maxA, minB, maxB, overlap = Vector3.zero, point = Vector3.zero;
					// Contacts use world-aligned bounds, so a rotated box counts as its larger
					// enclosing box; Unity tests the rotated shapes.
					a.Bounds(out minA, out maxA);
					b.Bounds(out minB, out maxB);
					int axis = 0;
					for (int k = 0; k < 3; k++) {
						overlap[k] = Math.Min(maxA[k], maxB[k]) - Math.Max(minA[k], minB[k]);
						point[k] = (Math.Min(maxA[k], maxB[k]) + Math.Max(minA[k], minB[k])) * 0.5f;
						if (overlap[k] < overlap[axis]) axis = k;
					}
					if (overlap[axis] <= -SKIN) continue;
					Tuple<Collider, Collider> key = Tuple.Create(a, b);
					bool first = !s_contacts.ContainsKey(key);
					s_contacts[key] = trigger;
					seen.Add(key);
					if (trigger) {
						if (first) Both(a, b, "OnTriggerEnter");
						if (!Object.IsNull(a) && !Object.IsNull(b)) Both(a, b, "OnTriggerStay");
						continue;
					}
					// The normal from b to a along the shallowest axis.
					Vector3 normal = Vector3.zero;
					normal[axis] = (minA[axis] + maxA[axis]) > (minB[axis] + maxB[axis]) ? 1 : -1;
					if (overlap[axis] > 0) {
						bool da = ra != null && !ra.isKinematic, db = rb != null && !rb.isKinematic;
						float share = da && db ? 0.5f : 1;
						// Overlap is removed by moving the body and cancelling its speed into the
						// contact, with none of the friction or bounce that Unity's solver
						// applies.
						if (da) PushOut(ra, normal, overlap[axis] * share);
						if (db) PushOut(rb, -normal, overlap[axis] * share);
					}
					// Only OnCollisionEnter is sent; Unity also sends OnCollisionStay while solid
					// colliders touch and OnCollisionExit when they part.
					if (first) {
						Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { new ContactPoint { point = point, normal = normal } } });
						Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { new ContactPoint { point = point, normal = -normal } } });
					}
				}
			foreach (KeyValuePair<Tuple<Collider, Collider>, bool> pair in new List<KeyValuePair<Tuple<Collider, Collider>, bool>>(s_contacts)) {
				if (seen.Contains(pair.Key)) continue;
				s_contacts.Remove(pair.Key);
				Collider a = pair.Key.Item1, b = pair.Key.Item2;
				if (pair.Value && Alive(a) && Alive(b)) Both(a, b, "OnTriggerExit");
			}
		}

		static bool Alive(Collider c) { return !Object.IsNull(c) && c.enabled && c.gameObject.activeInHierarchy; }

		static void PushOut(Rigidbody r, Vector3 normal, float depth)
		{
			r.position += normal * depth;
			float into = Vector3.Dot(r.velocity, normal);
			if (into < 0) r.velocity -= normal * into;
		}

		static void Both(Collider a, Collider b, string message)
		{
			Send(a, message, b);
			Send(b, message, a);
		}

		// To every behaviour, enabled or not, of the collider's object and, when different, its body's object.
		static void Send(Collider c, string message, object value)
		{
			if (!Alive(c)) return;
			Rigidbody r = c.rigidbody;
			GameObject g = c.gameObject;
			Player.Send(g, message, value, true, false);
			if (r != null && r.gameObject != g) Player.Send(r.gameObject, message, value, true, false);
		}
	}
}
