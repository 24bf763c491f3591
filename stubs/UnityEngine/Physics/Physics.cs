// Stand-in for the Unity engine: Physics (queries, ignore rules and the fixed step; every collider is a world box).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Queries and the fixed-step contact loop work on each enabled collider's world axis-aligned
	/// box rather than on the real shape as in Unity, so a sphere or turned box is hit, swept and
	/// overlapped as the box around it. Ignore rules and the current trigger and collision pairs
	/// are static state kept across steps until Reset. Simulate compares each step's pairs with the
	/// last to choose Enter, Stay or Exit.
	/// </summary>
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		const float Eps = 0.001f, ContactOffset = 0.01f;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers = true;

		static readonly bool[] ignoredLayers = new bool[32 * 32];
		static readonly HashSet<Pair> ignoredPairs = new HashSet<Pair>();
		static HashSet<Pair> triggerPairs = new HashSet<Pair>(), collisionPairs = new HashSet<Pair>();

		// An unordered pair of colliders, compared by reference.
		struct Pair : IEquatable<Pair>
		{
			public readonly Collider a, b;
			public Pair(Collider x, Collider y)
			{
				bool swap = x.GetInstanceID() > y.GetInstanceID();
				a = swap ? y : x; b = swap ? x : y;
			}
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return a.GetInstanceID() * 31 + b.GetInstanceID(); }
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (!collider1 || !collider2) throw new NullReferenceException("IgnoreCollision needs two colliders.");
			if (ignore) ignoredPairs.Add(new Pair(collider1, collider2));
			else ignoredPairs.Remove(new Pair(collider1, collider2));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
				throw new ArgumentException("Layer numbers must be between 0 and 31.");
			ignoredLayers[layer1 * 32 + layer2] = ignore;
			ignoredLayers[layer2 * 32 + layer1] = ignore;
		}

		/// <summary>Clears the ignore rules and the contacts in progress (a fresh world).</summary>
		internal static void Reset()
		{
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
			ignoredPairs.Clear(); triggerPairs.Clear(); collisionPairs.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
			queriesHitTriggers = true;
		}

		// ---- Queries ----

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Cast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		// The nearest box the ray enters within maxDistance. As in the engine, a collider that holds the origin is not hit.
		static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			hitInfo = new RaycastHit();
			float len = direction.magnitude;
			if (len < 1e-6f || maxDistance < 0f) return false;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x / len, direction.y / len, direction.z / len };
			bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((c.isTrigger && !triggers) || ((layerMask >> (c.gameObject.layer & 31)) & 1) == 0) continue;
				float[] box = c.WorldBox();
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { miss = o[i] < box[i] || o[i] > box[i + 3]; continue; }
					float t1 = (box[i] - o[i]) / d[i], t2 = (box[i + 3] - o[i]) / d[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
					miss = tmin > tmax;
				}
				if (miss || axis < 0 || tmin < 0f || tmin > best) continue;
				best = tmin;
				found = true;
				float[] n = new float[3];
				n[axis] = d[axis] > 0f ? -1f : 1f;
				// The normal is the face of the box the ray entered and always lies along one
				// axis, unlike Unity, which gives the surface normal of the collider's real shape.
				hitInfo = new RaycastHit { point = origin + new Vector3(d[0], d[1], d[2]) * tmin, normal = new Vector3(n[0], n[1], n[2]), distance = tmin, collider = c };
			}
			return found;
		}

		// ---- Shared box work ----

		internal static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled) list.Add(c);
			return list;
		}

		// Overlap on one axis; a flat box (no thickness on that axis) counts when it touches.
		static bool Over(float amin, float amax, float bmin, float bmax, float margin)
		{
			if (amax - amin <= 0f || bmax - bmin <= 0f) { margin = Math.Max(margin, 0f); return amin <= bmax + margin && bmin <= amax + margin; }
			return amin < bmax + margin && bmin < amax + margin;
		}

		static bool Overlap(float[] a, float[] b, float margin)
		{
			for (int i = 0; i < 3; i++) if (!Over(a[i], a[i + 3], b[i], b[i + 3], margin)) return false;
			return true;
		}

		static bool InHierarchy(Transform t, Transform root)
		{
			for (; t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		internal static bool Ignored(Collider a, Collider b)
		{
			return ignoredLayers[(a.gameObject.layer & 31) * 32 + (b.gameObject.layer & 31)] || ignoredPairs.Contains(new Pair(a, b));
		}

		/// <summary>
		/// Moves the given boxes by motion, one axis at a time (x, y, z), stopping each axis against the first solid box
		/// ahead of it. Colliders under owner's transform don't block. Returns the motion made and the flags of the axes stopped.
		/// </summary>
		internal static Vector3 Sweep(List<Collider> movers, Transform owner, Vector3 motion, out CollisionFlags flags, List<KeyValuePair<Collider, int>> hits)
		{
			flags = CollisionFlags.None;
			List<float[]> boxes = new List<float[]>();
			foreach (Collider m in movers) boxes.Add(m.WorldBox());
			List<Collider> obstacles = new List<Collider>();
			List<float[]> obBoxes = new List<float[]>();
			foreach (Collider c in LiveColliders())
			{
				if (c.isTrigger || InHierarchy(c.transform, owner)) continue;
				bool ignored = false;
				foreach (Collider m in movers) ignored |= Ignored(m, c);
				if (ignored) continue;
				obstacles.Add(c); obBoxes.Add(c.WorldBox());
			}
			float[] want = { motion.x, motion.y, motion.z }, off = new float[3];
			// Unlike Unity's CharacterController, which moves a capsule, slides along slopes and
			// climbs steps, each axis here just stops short of the nearest box ahead. For example,
			// a motion of (1, -1, 0) toward a floor 0.5 below keeps x = 1 and gives y = -0.5.
			for (int axis = 0; axis < 3; axis++)
			{
				float d = want[axis];
				if (d == 0f) continue;
				Collider hit = null;
				foreach (float[] m in boxes)
					for (int k = 0; k < obstacles.Count; k++)
					{
						float[] o = obBoxes[k];
						bool side = true;
						for (int j = 0; j < 3 && side; j++)
							if (j != axis) side = Over(m[j] + off[j], m[j + 3] + off[j], o[j], o[j + 3], -Eps);
						if (!side) continue;
						if (d > 0f && o[axis] >= m[axis + 3] - Eps && o[axis] - m[axis + 3] < d) { d = Math.Max(o[axis] - m[axis + 3], 0f); hit = obstacles[k]; }
						else if (d < 0f && o[axis + 3] <= m[axis] + Eps && o[axis + 3] - m[axis] > d) { d = Math.Min(o[axis + 3] - m[axis], 0f); hit = obstacles[k]; }
					}
				off[axis] = d;
				if (hit == null) continue;
				flags |= axis != 1 ? CollisionFlags.Sides : want[axis] < 0f ? CollisionFlags.Below : CollisionFlags.Above;
				if (hits != null) hits.Add(new KeyValuePair<Collider, int>(hit, axis));
			}
			return new Vector3(off[0], off[1], off[2]);
		}

		// ---- The fixed step ----

		/// <summary>Called by the frame loop once per fixed step, after FixedUpdate: moves rigidbodies, then sends contact messages.</summary>
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(dt);

			List<Collider> live = LiveColliders();
			List<float[]> boxes = new List<float[]>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Collider c in live) { boxes.Add(c.WorldBox()); bodies.Add(c.attachedRigidbody); }
			HashSet<Pair> triggers = new HashSet<Pair>(), collisions = new HashSet<Pair>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					bool trigger = a.isTrigger || b.isTrigger;
					// Unlike Unity, where trigger messages need a Rigidbody or CharacterController
					// on one side, any two overlapping colliders with a trigger among them pair
					// here, even two static ones. Trigger boxes must overlap by more than Eps
					// (0.001), while solid boxes count as touching up to ContactOffset (0.01)
					// apart.
					if (!Overlap(boxes[i], boxes[j], trigger ? -Eps : ContactOffset)) continue;
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (a.gameObject == b.gameObject || (ra != null && ReferenceEquals(ra, rb)) || Ignored(a, b)) continue;
					if (trigger) triggers.Add(new Pair(a, b));
					else if ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)) collisions.Add(new Pair(a, b));
				}
			HashSet<Pair> oldTriggers = triggerPairs, oldCollisions = collisionPairs;
			triggerPairs = triggers; collisionPairs = collisions;
			foreach (Pair p in triggers) SendBoth(p, oldTriggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", false);
			foreach (Pair p in oldTriggers) if (!triggers.Contains(p)) SendBoth(p, "OnTriggerExit", false);
			foreach (Pair p in collisions) SendBoth(p, oldCollisions.Contains(p) ? "OnCollisionStay" : "OnCollisionEnter", true);
			foreach (Pair p in oldCollisions) if (!collisions.Contains(p)) SendBoth(p, "OnCollisionExit", true);
		}

		static void SendBoth(Pair p, string message, bool collision)
		{
			Send(p.a, p.b, message, collision);
			Send(p.b, p.a, message, collision);
		}

		// To the collider's object and, when it differs, its rigidbody's object; the argument describes the other side.
		static void Send(Collider self, Collider other, string message, bool collision)
		{
			if (!self || !self.gameObject) return;
			object arg = other;
			if (collision) arg = new Collision(other);
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
