// Stand-in for Unity's API (not Unity): rigid bodies integrated plainly each fixed step, and joints that hold them.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		// Forces waiting for the next step: acceleration (× dt) and velocity change.
		internal Vector3 accel, deltaV;
		internal int stillSteps;

		public bool freezeRotation
		{
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		// Every body has a unit mass (the game sets none).
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) accel += force;
			else deltaV += force;
			stillSteps = 0;
		}

		// Asleep after a few steps at rest.
		public bool IsSleeping() { return stillSteps >= 5; }
		public void WakeUp() { stillSteps = 0; }

		// One step of forces, gravity, drag and spin; the move itself is done by Physics with push-out.
		internal void Integrate(float dt)
		{
			if (isKinematic) { accel = deltaV = Vector3.zero; return; }
			velocity += deltaV + accel * dt + (useGravity ? Physics.gravity * dt : Vector3.zero);
			accel = deltaV = Vector3.zero;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			for (int i = 0; i < 3; i++)
			{
				if (((int)constraints & (2 << i)) != 0) velocity[i] = 0f;
				if (((int)constraints & (16 << i)) != 0) angularVelocity[i] = 0f;
			}
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}

	public class Joint : Component
	{
		public float breakForce = float.PositiveInfinity;
		internal bool broken;
	}

	// Holds its body where it sat when first seen.
	public class FixedJoint : Joint
	{
	}
}
