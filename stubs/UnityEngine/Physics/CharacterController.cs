// Stand-in for Unity's API (not Unity): a character controller, an upright box moved by Move and pushed out of colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 moveDirection;
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		bool grounded_;
		float fallSpeed_;

		// Upright whatever the rotation, like Unity's.
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
			float h = Mathf.Max(height * 0.5f * Mathf.Abs(s.y), r);
			return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(r, h, r) * 2f);
		}

		// An upright capsule to rays, like Unity's.
		internal override bool Round(out Vector3 a, out Vector3 b, out float r)
		{
			Bounds box = WorldBounds();
			r = box.extents.x;
			Vector3 half = Vector3.up * (box.extents.y - r);
			a = box.center - half;
			b = box.center + half;
			return true;
		}

		public void Move(Vector3 motion)
		{
			Transform t = transform;
			Vector3 start = t.position;
			if (motion.sqrMagnitude == 0f) return;
			bool grounded = false;
			var hits = new List<ControllerColliderHit>();
			if (!enabled || !gameObject.activeInHierarchy)
				t.position = start + motion;
			else
			{
				List<Collider> others = Physics.Blockers(this);
				int n = Physics.Substeps(bounds, motion);
				Vector3 step = motion / n;
				for (int s = 0; s < n; s++)
				{
					t.position += step;
					foreach (Collider o in others)
					{
						Bounds ob = o.bounds;
						if (!Physics.PushOut(this, bounds, o, ob, 0, out Vector3 push, out Vector3 nrm)) continue;
						// A body's collider (a boss landing on the player) pushes sideways, never down under the floor.
						if (push.y < 0f && o.attachedRigidbody != null && !Physics.PushOut(this, bounds, o, ob, 2, out push, out nrm)) continue;
						if (o.attachedRigidbody != null) push = Physics.Shove(bounds, push, others);
						t.position += push;
						grounded |= nrm.y > 0.5f;
						if (Vector3.Dot(step, nrm) < 0f) step -= nrm * Vector3.Dot(step, nrm);
						if (hits.Exists(h => ReferenceEquals(h.collider, o))) continue;
						hits.Add(new ControllerColliderHit { collider = o, moveDirection = motion.normalized });
					}
				}
			}
			grounded_ = grounded;
			foreach (ControllerColliderHit h in hits)
				if (this != null && gameObject.activeInHierarchy) Engine.SendMessageAll(gameObject, "OnControllerColliderHit", h);
		}

		// Horizontal speed in units per second; gravity builds while in the air.
		public void SimpleMove(Vector3 speed)
		{
			float dt = Time.deltaTime;
			fallSpeed_ = grounded_ ? Physics.gravity.y * dt : fallSpeed_ + Physics.gravity.y * dt;
			Move(new Vector3(speed.x, fallSpeed_, speed.z) * dt);
		}
	}
}
