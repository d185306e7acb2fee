// Stand-in for Unity's physics, kept plain: colliders are their world bounds, Raycast and
// OverlapSphere test those bounds, a Rigidbody moves by its velocity each fixed step (gravity when
// it uses it, resting on what it lands on), and overlaps raise the trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		/// <summary>
		/// Layer names come from this fixed list. Unity reads them from the project's tag and layer
		/// settings, so a layer added there is unknown here.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain", "Enemy", "Player", "Family", "OnlineEnemy", "Food", "Ground" };

		[SerializeField] int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		/// <summary>
		/// This is always the hit collider's own Transform here. Unity gives the Transform of the
		/// attached Rigidbody when the collider has one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			Physics.colliders.Add(this);
		}

		internal override void OnEngineDestroy() { Physics.colliders.Remove(this); }

		internal bool Live { get { return !destroyed && m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

		// As transform is null without a live owner, so is this; else the walk up is GetComponentInParent's.
		public Rigidbody attachedRigidbody { get { return gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null; } }

		/// <summary>World axis-aligned bounds of the local box the collider covers.</summary>
		public Bounds bounds { get { return BoundsOf(LocalBox()); } }

		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }

		internal Bounds BoundsOf(Bounds local)
		{
			Transform t = transform;
			Vector3 lo = local.min, hi = local.max;
			Bounds b = new Bounds(t.TransformPoint(lo), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
			return b;
		}

		internal virtual bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// Boxes, capsules, character controllers and meshes are all tested as their world
			// axis-aligned bounds. A rotated shape is therefore hit in empty corners that Unity's
			// exact shapes leave out.
			Bounds b = bounds;
			float d;
			// As in Unity, a ray that starts inside a collider does not hit it.
			if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > maxDistance) return false;
			Vector3 p = ray.GetPoint(d);
			Vector3 n = Vector3.up;
			float best = float.MaxValue;
			Vector3 lo = b.min, hi = b.max;
			for (int i = 0; i < 3; i++) {
				Vector3 axis = Vector3.zero;
				axis[i] = 1f;
				if (Math.Abs(p[i] - lo[i]) < best) { best = Math.Abs(p[i] - lo[i]); n = -axis; }
				if (Math.Abs(p[i] - hi[i]) < best) { best = Math.Abs(p[i] - hi[i]); n = axis; }
			}
			hit.point = p; hit.normal = n; hit.distance = d; hit.collider = this;
			return true;
		}

		internal virtual bool OverlapsSphere(Vector3 center, float radius)
		{
			return (bounds.ClosestPoint(center) - center).sqrMagnitude <= radius * radius;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal float WorldRadius {
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * radius * 2f); }

		internal override bool OverlapsSphere(Vector3 c, float r)
		{
			float sum = r + WorldRadius;
			return (transform.TransformPoint(center) - c).sqrMagnitude <= sum * sum;
		}

		internal override bool RaycastShape(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			if (q <= 0f || b > 0f) return false;
			float disc = b * b - q;
			if (disc < 0f) return false;
			float d = -b - (float)Math.Sqrt(disc);
			if (d > maxDistance) return false;
			hit.point = ray.GetPoint(d);
			hit.normal = (hit.point - c).normalized;
			hit.distance = d;
			hit.collider = this;
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override Bounds LocalBox()
		{
			Vector3 size = Vector3.one * radius * 2f;
			size[direction] = Math.Max(height, radius * 2f);
			return new Bounds(center, size);
		}
	}

	public class Mesh : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		/// <summary>
		/// With no mesh, this collider still covers a unit box. In Unity, a MeshCollider without a
		/// mesh collides with nothing.
		/// </summary>
		internal override Bounds LocalBox() { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one); }
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Vector3 moveDirection { get; internal set; }
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 velocity { get; private set; }
		public bool isGrounded { get; private set; }

		internal override Bounds LocalBox() { return new Bounds(center, new Vector3(radius * 2f, height, radius * 2f)); }

		/// <summary>Moves by the motion given; it counts as grounded when something solid is just below.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			// The move is applied in full with no sweep, so it passes through colliders, never
			// reports Sides or Above, and sends no OnControllerColliderHit. Unity stops or slides
			// the capsule at what it meets.
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			Bounds b = bounds;
			RaycastHit hit;
			isGrounded = Physics.RaycastIgnoring(new Ray(b.center, Vector3.down), b.extents.y + 0.05f, Physics.DefaultRaycastLayers, this, out hit);
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;
		Vector3 force;

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			Physics.bodies.Add(this);
		}

		internal override void OnEngineDestroy() { Physics.bodies.Remove(this); }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }

		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode) {
			case ForceMode.Force: force += f; break;
			case ForceMode.Acceleration: force += f * mass; break;
			case ForceMode.Impulse: velocity += f / mass; break;
			case ForceMode.VelocityChange: velocity += f; break;
			}
		}

		internal void Integrate(float dt)
		{
			if (isKinematic) { force = Vector3.zero; return; }
			if (useGravity) velocity += Physics.gravity * dt;
			velocity += force / mass * dt;
			force = Vector3.zero;
			if (drag > 0f) velocity *= Math.Max(0f, 1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
			Vector3 move = velocity * dt;
			if (move == Vector3.zero && !useGravity) return;
			Collider[] own = gameObject.GetComponentsInChildren<Collider>();
			Bounds body = new Bounds();
			bool hasBody = false;
			foreach (Collider c in own)
				if (c.Live && !c.isTrigger) {
					if (!hasBody) { body = c.bounds; hasBody = true; } else { body.Encapsulate(c.bounds.min); body.Encapsulate(c.bounds.max); }
				}
			Vector3 pos = transform.position + move;
			// Only landing on top of static or kinematic colliders is resolved. Sideways motion
			// and dynamic bodies meeting each other pass straight through, and rotation never
			// changes, unlike in Unity's solver.
			if (hasBody && move.y <= 0f) {
				float bottom = body.min.y + move.y;
				float centerY = body.center.y;
				float support = float.NegativeInfinity;
				foreach (Collider other in Physics.colliders.ToArray()) {
					if (!other.Live || other.isTrigger || Array.IndexOf(own, other) >= 0) continue;
					Rigidbody otherBody = other.attachedRigidbody;
					if (otherBody != null && !otherBody.isKinematic) continue;
					Bounds otherBounds = other.bounds;
					if (otherBounds.max.x < body.min.x + move.x || otherBounds.min.x > body.max.x + move.x || otherBounds.max.z < body.min.z + move.z || otherBounds.min.z > body.max.z + move.z) continue;
					float top = otherBounds.max.y;
					if (top >= bottom && top <= centerY && top > support) support = top;
				}
				if (support > float.NegativeInfinity) {
					pos.y += support - bottom;
					if (velocity.y < 0f) velocity.y = 0f;
				}
			}
			transform.position = pos;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers = true;
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> contacts = new Dictionary<long, KeyValuePair<Collider, Collider>>();
		const float contactSlop = 0.05f;

		internal static void Reset()
		{
			colliders.Clear();
			bodies.Clear();
			contacts.Clear();
		}

		static bool Hits(Collider c, int layerMask, QueryTriggerInteraction q)
		{
			if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) return false;
			if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) return false;
			return true;
		}

		/// <summary>The nearest hit among the colliders Hits lets through, leaving out ignore (null leaves out none).</summary>
		static bool NearestHit(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q, Collider ignore, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in colliders.ToArray()) {
				if (c == ignore || !Hits(c, layerMask, q)) continue;
				RaycastHit h;
				if (c.RaycastShape(ray, maxDistance, out h) && (!found || h.distance < hitInfo.distance)) {
					hitInfo = h;
					found = true;
				}
			}
			return found;
		}

		internal static bool RaycastIgnoring(Ray ray, float maxDistance, int layerMask, Collider ignore, out RaycastHit hitInfo)
		{
			return NearestHit(ray, maxDistance, layerMask, QueryTriggerInteraction.Ignore, ignore, out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			// With ignore null, c == ignore holds only for a destroyed collider, which Hits turns away anyway.
			return NearestHit(ray, maxDistance, layerMask, queryTriggerInteraction, null, out hitInfo);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in colliders.ToArray())
				if (Hits(c, layerMask, queryTriggerInteraction) && c.OverlapsSphere(position, radius)) found.Add(c);
			return found.ToArray();
		}

		/// <summary>One fixed step: bodies move, then overlaps raise Enter/Stay/Exit on both sides.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in bodies.ToArray())
				if (!rb.destroyed && rb.gameObject.activeInHierarchy) rb.Integrate(dt);

			Collider[] all = colliders.ToArray();
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
			Dictionary<Collider, Bounds> boundsOf = new Dictionary<Collider, Bounds>();
			foreach (Collider c in all)
				if (c.Live) { bodyOf[c] = c.attachedRigidbody; boundsOf[c] = c.bounds; }
			foreach (Collider a in bodyOf.Keys) {
				Rigidbody bodyA = bodyOf[a];
				if (bodyA == null || !bodyA.detectCollisions) continue;
				Bounds ba = boundsOf[a];
				ba.extents += Vector3.one * contactSlop;
				foreach (Collider b in bodyOf.Keys) {
					if (a == b) continue;
					Rigidbody bodyB = bodyOf[b];
					if (bodyB == bodyA) continue;
					if (bodyB != null && b.GetInstanceID() < a.GetInstanceID()) continue;
					if (!ba.Intersects(boundsOf[b])) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && bodyA.isKinematic && (bodyB == null || bodyB.isKinematic)) continue;
					now[Key(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
				}
			}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in now) {
				bool stay = contacts.ContainsKey(pair.Key);
				Raise(pair.Value.Key, pair.Value.Value, stay ? "Stay" : "Enter");
			}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in contacts) {
				if (now.ContainsKey(pair.Key)) continue;
				Collider a = pair.Value.Key, b = pair.Value.Value;
				if (a.Live && b.Live) Raise(a, b, "Exit");
			}
			contacts.Clear();
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in now) contacts[pair.Key] = pair.Value;
		}

		static long Key(Collider a, Collider b)
		{
			long x = Math.Min(a.GetInstanceID(), b.GetInstanceID()), y = Math.Max(a.GetInstanceID(), b.GetInstanceID());
			return (x << 32) | (uint)y;
		}

		static void Raise(Collider a, Collider b, string phase)
		{
			// A collider switched off by an earlier message of this step raises nothing more.
			if (!a.Live || !b.Live) return;
			if (a.isTrigger || b.isTrigger) {
				Send(a, "OnTrigger" + phase, b);
				Send(b, "OnTrigger" + phase, a);
			} else {
				Send(a, "OnCollision" + phase, MakeCollision(a, b));
				Send(b, "OnCollision" + phase, MakeCollision(b, a));
			}
		}

		static Collision MakeCollision(Collider self, Collider other)
		{
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector3 v = (ro != null ? ro.velocity : Vector3.zero) - (rs != null ? rs.velocity : Vector3.zero);
			// Each collision carries a single contact taken from the two bounds, not the contact
			// points Unity's solver reports.
			Vector3 p = other.bounds.ClosestPoint(self.bounds.center);
			ContactPoint cp = new ContactPoint { point = p, normal = (self.bounds.center - p).normalized, thisCollider = self, otherCollider = other };
			return new Collision { collider = other, relativeVelocity = v, contacts = new ContactPoint[] { cp } };
		}

		static void Send(Collider self, string message, object arg)
		{
			if (!self.Live) return;
			Messages.SendToObject(self.gameObject, message, arg);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject && rb.gameObject.activeInHierarchy)
				Messages.SendToObject(rb.gameObject, message, arg);
		}
	}
}
