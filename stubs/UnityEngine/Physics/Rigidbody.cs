// Stand-in for the Unity engine: Rigidbody (moved by its velocity and gravity each fixed step), Rigidbody2D, HingeJoint2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; }
		public bool isKinematic { get; set; }
		public float mass { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		Vector3 force;

		public Rigidbody() { useGravity = true; mass = 1f; }

		public void AddForce(Vector3 force) { this.force += force; }

		// One fixed step: forces and gravity change the velocity, frozen axes stay still, and the body's solid
		// colliders stop against other solid boxes (the velocity along a stopped axis becomes zero).
		internal void Step(float dt)
		{
			Vector3 f = force;
			force = Vector3.zero;
			if (isKinematic) return;
			Vector3 v = velocity + f * (dt / Math.Max(mass, 1e-7f));
			if (useGravity) v += Physics.gravity * dt;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			Vector3 want = v * dt, moved = want;
			List<Collider> solid = new List<Collider>();
			foreach (Collider c in GetComponentsInChildren<Collider>())
				if (c.enabled && !c.isTrigger && c.attachedRigidbody == this) solid.Add(c);
			if (solid.Count > 0)
			{
				CollisionFlags flags;
				moved = Physics.Sweep(solid, transform, want, out flags, null);
				if (moved.x != want.x) v.x = 0f;
				if (moved.y != want.y) v.y = 0f;
				if (moved.z != want.z) v.z = 0f;
			}
			velocity = v;
			if (moved.x != 0f || moved.y != 0f || moved.z != 0f) transform.position = transform.position + moved;
		}
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
	}

	public class HingeJoint2D : Behaviour
	{
	}
}
