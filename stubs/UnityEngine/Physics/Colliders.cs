// Stand-in for the Unity engine: Collider family and CharacterController (each collider is an axis-aligned world box).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

	public class Collider : Component
	{
		bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		public Bounds bounds
		{
			get
			{
				// A disabled collider, or one on an inactive object, has an empty box (centre and size zero).
				if (!enabled || !gameObject.activeInHierarchy) return new Bounds();
				float[] b = WorldBox();
				Bounds r = new Bounds();
				r.SetMinMax(new Vector3(b[0], b[1], b[2]), new Vector3(b[3], b[4], b[5]));
				return r;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			float[] b = WorldBox();
			return new Vector3(Mathf.Clamp(position.x, b[0], b[3]), Mathf.Clamp(position.y, b[1], b[4]), Mathf.Clamp(position.z, b[2], b[5]));
		}

		// World box as { minX, minY, minZ, maxX, maxY, maxZ }.
		internal float[] WorldBox()
		{
			Vector3 c, e;
			Shape(out c, out e);
			return new float[] { c.x - e.x, c.y - e.y, c.z - e.z, c.x + e.x, c.y + e.y, c.z + e.z };
		}

		// World center and half extents. A collider without a shape of its own (MeshCollider: the mesh is not kept) is a unit box.
		internal virtual void Shape(out Vector3 center, out Vector3 extents) { OrientedBox(Vector3.zero, Vector3.one, out center, out extents); }

		// The world box around a local box turned and scaled with the transform.
		internal void OrientedBox(Vector3 localCenter, Vector3 localSize, out Vector3 center, out Vector3 extents)
		{
			Transform t = transform;
			center = t.TransformPoint(localCenter);
			Vector3 h = Vector3.Scale(localSize, t.lossyScale) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(h.x, 0f, 0f), ay = r * new Vector3(0f, h.y, 0f), az = r * new Vector3(0f, 0f, h.z);
			extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
		}

		internal static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Shape(out Vector3 c, out Vector3 e) { OrientedBox(center, size, out c, out e); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void Shape(out Vector3 c, out Vector3 e)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * MaxAbs(MaxAbs(s.x, s.y), s.z);
			c = transform.TransformPoint(center);
			e = new Vector3(r, r, r);
		}
	}

	public class MeshCollider : Collider
	{
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		CollisionFlags flags;
		Vector3 velocityValue;

		public CollisionFlags collisionFlags { get { return flags; } }
		public bool isGrounded { get { return (flags & CollisionFlags.Below) != 0; } }
		public Vector3 velocity { get { return velocityValue; } }

		// An upright box: radius across x and z, height along y.
		internal override void Shape(out Vector3 c, out Vector3 e)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * MaxAbs(s.x, s.z);
			c = transform.TransformPoint(center);
			e = new Vector3(r, Math.Max(height * Math.Abs(s.y) * 0.5f, r), r);
		}

		/// <summary>Moves by motion, x then y then z, stopping against solid boxes; sends OnControllerColliderHit for each stop.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled || !gameObject.activeInHierarchy)
			{
				Debug.LogError("CharacterController.Move called on inactive controller");
				return CollisionFlags.None;
			}
			List<KeyValuePair<Collider, int>> hits = new List<KeyValuePair<Collider, int>>();
			Vector3 moved = Physics.Sweep(new List<Collider> { this }, transform, motion, out flags, hits);
			transform.position = transform.position + moved;
			float dt = Time.deltaTime;
			velocityValue = dt > 0f ? moved / dt : Vector3.zero;
			foreach (KeyValuePair<Collider, int> h in hits)
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit(this, h.Key, h.Value, motion), SendMessageOptions.DontRequireReceiver);
			return flags;
		}
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; private set; }
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Vector3 normal { get; private set; }
		public Vector3 moveDirection { get; private set; }
		public float moveLength { get; private set; }

		internal ControllerColliderHit(CharacterController controller, Collider collider, int axis, Vector3 motion)
		{
			this.controller = controller;
			this.collider = collider;
			float along = axis == 0 ? motion.x : axis == 1 ? motion.y : motion.z;
			float n = along > 0f ? -1f : 1f;
			normal = new Vector3(axis == 0 ? n : 0f, axis == 1 ? n : 0f, axis == 2 ? n : 0f);
			moveDirection = motion.normalized;
			moveLength = motion.magnitude;
		}
	}

	public class Collision
	{
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }

		internal Collision(Collider other) { collider = other; }
	}
}
