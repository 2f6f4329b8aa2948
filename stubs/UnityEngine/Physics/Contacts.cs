// Stand-in for Unity's API (not Unity): the fixed physics step (bodies move and are pushed out, joints hold) and the contact messages.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// What one side of a collision is told about the other side.
	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	internal static partial class Hooks
	{
		static partial void PhysicsStep(float dt) { Physics.Step(dt); }
	}

	public static partial class Physics
	{
		sealed class Contact
		{
			public Collider a, b;
			public Rigidbody ra, rb;
			public bool trigger;
		}

		sealed class Anchor { public Vector3 at; }

		// A collider this step with its body (null when static).
		struct Entry { public Collider c; public Rigidbody rb; public Bounds box; }

		static Dictionary<ColliderPair, Contact> contacts = new Dictionary<ColliderPair, Contact>();
		static readonly ConditionalWeakTable<Joint, Anchor> anchors = new ConditionalWeakTable<Joint, Anchor>();
		const float TouchEpsilon = 0.01f;

		internal static void Step(float dt)
		{
			if (dt <= 0f) return;
			List<Collider> live = LiveColliders();
			var bodies = new List<Rigidbody>();
			var joints = new List<Joint>();
			foreach (GameObject go in Engine.LiveObjects)
			{
				if (go == null || !go.activeInHierarchy) continue;
				foreach (Component c in go.GetComponents(typeof(Rigidbody))) if (c != null) bodies.Add((Rigidbody)c);
				foreach (Component c in go.GetComponents(typeof(Joint))) if (c != null && !((Joint)c).broken) joints.Add((Joint)c);
			}
			var entries = new List<Entry>();
			foreach (Collider c in live) entries.Add(new Entry { c = c, rb = c.attachedRigidbody });

			// Joints remember where their body sat when first seen.
			foreach (Joint j in joints)
			{
				Rigidbody body = j.GetComponent(typeof(Rigidbody)) as Rigidbody;
				if (body != null && !anchors.TryGetValue(j, out _)) anchors.Add(j, new Anchor { at = body.transform.position });
			}

			foreach (Rigidbody body in bodies)
			{
				body.Integrate(dt);
				if (!body.isKinematic) MoveBody(body, entries, dt);
			}

			foreach (Joint j in joints) HoldJoint(j, dt);

			foreach (Rigidbody body in bodies)
				body.stillSteps = body.velocity.sqrMagnitude < 1e-4f && body.angularVelocity.sqrMagnitude < 1e-4f ? body.stillSteps + 1 : 0;

			UpdateContacts(entries);
		}

		// The body is put back where it sat; the force that takes (on a unit mass) breaks the joint when it reaches breakForce.
		static void HoldJoint(Joint j, float dt)
		{
			Rigidbody body = j.GetComponent(typeof(Rigidbody)) as Rigidbody;
			if (body == null || body.isKinematic || !anchors.TryGetValue(j, out Anchor an)) return;
			float force = body.velocity.magnitude / dt;
			if (force >= j.breakForce)
			{
				j.broken = true;
				Engine.SendMessageAll(j.gameObject, "OnJointBreak", force);
				Object.Destroy(j);
				return;
			}
			body.transform.position = an.at;
			body.velocity = Vector3.zero;
		}

		// Moves a body by its velocity in small pieces; after each, its solid colliders are pushed out of the others and the velocity into them is dropped.
		static void MoveBody(Rigidbody body, List<Entry> entries, float dt)
		{
			var own = new List<Collider>();
			var others = new List<Entry>();
			foreach (Entry e in entries)
			{
				if (e.c.isTrigger) continue;
				if (ReferenceEquals(e.rb, body)) own.Add(e.c);
				else others.Add(new Entry { c = e.c, rb = e.rb, box = e.c.bounds });
			}
			Transform t = body.transform;
			if (own.Count == 0 || others.Count == 0) { t.position += body.velocity * dt; return; }
			Bounds all = own[0].bounds;
			foreach (Collider c in own) all.Encapsulate(c.bounds);
			int n = Substeps(all, body.velocity * dt);
			int frozen = ((int)body.constraints >> 1) & 7;
			for (int s = 0; s < n; s++)
			{
				t.position += body.velocity * (dt / n);
				foreach (Collider c in own)
					foreach (Entry o in others)
					{
						if (ReferenceEquals(o.c.gameObject, c.gameObject) || !Collides(c, o.c)) continue;
						if (!PushOut(c, c.bounds, o.c, o.box, frozen, out Vector3 push, out Vector3 nrm)) continue;
						// Another body's collider pushes sideways, never down under the floor.
						if (push.y < 0f && o.rb != null && !PushOut(c, c.bounds, o.c, o.box, frozen | 2, out push, out nrm)) continue;
						if (o.rb != null) push = Shove(c.bounds, push, others.ConvertAll(e => e.c));
						t.position += push;
						for (int i = 0; i < 3; i++)
							if (push[i] * body.velocity[i] < 0f) body.velocity[i] = 0f;
					}
			}
		}

		// Boxes that meet or nearly; a sphere meets only within its radius (not at the corners of its own box).
		static bool Touching(Entry a, Entry b)
		{
			if (SphereDepth(a.c, a.box, b.c, b.box, out float depth, out _)) return depth >= -TouchEpsilon;
			Vector3 amin = a.box.min, amax = a.box.max, bmin = b.box.min, bmax = b.box.max;
			for (int i = 0; i < 3; i++)
				if (amin[i] > bmax[i] + TouchEpsilon || bmin[i] > amax[i] + TouchEpsilon) return false;
			return true;
		}

		static bool Dynamic(Entry e) { return e.c is CharacterController || e.rb != null && !e.rb.isKinematic; }

		// Pairs touching now (one side moving: a body or a CharacterController), compared with last step's: Enter, Stay, Exit.
		static void UpdateContacts(List<Entry> entries)
		{
			var now = new Dictionary<ColliderPair, Contact>();
			for (int i = 0; i < entries.Count; i++)
				entries[i] = new Entry { c = entries[i].c, rb = entries[i].rb, box = entries[i].c.bounds };
			for (int i = 0; i < entries.Count; i++)
				for (int k = i + 1; k < entries.Count; k++)
				{
					Entry a = entries[i], b = entries[k];
					if (a.rb == null && b.rb == null && !(a.c is CharacterController) && !(b.c is CharacterController)) continue;
					if (a.rb != null && ReferenceEquals(a.rb, b.rb) || ReferenceEquals(a.c.gameObject, b.c.gameObject)) continue;
					bool trigger = a.c.isTrigger || b.c.isTrigger;
					// Solid contacts need a side that really moves: a non-kinematic body or a CharacterController.
					if (!trigger && !Dynamic(a) && !Dynamic(b)) continue;
					if (!Touching(a, b) || !Collides(a.c, b.c)) continue;
					var pair = new ColliderPair(a.c, b.c);
					if (!ReferenceEquals(pair.a, a.c)) { Entry x = a; a = b; b = x; }
					now[pair] = new Contact { a = a.c, b = b.c, ra = a.rb, rb = b.rb, trigger = trigger };
				}
			Dictionary<ColliderPair, Contact> before = contacts;
			contacts = now;
			// A pair whose collider was made a trigger (or solid) while touching ends its old kind of contact and enters the new.
			foreach (KeyValuePair<ColliderPair, Contact> kv in before)
				if ((!now.TryGetValue(kv.Key, out Contact n) || n.trigger != kv.Value.trigger) && kv.Value.a != null && kv.Value.b != null) Send(kv.Value, "Exit");
			foreach (KeyValuePair<ColliderPair, Contact> kv in now)
				Send(kv.Value, before.TryGetValue(kv.Key, out Contact old) && old.trigger == kv.Value.trigger ? "Stay" : "Enter");
		}

		static void Send(Contact k, string phase)
		{
			if (k.trigger)
			{
				SendSide(k.a, k.ra, "OnTrigger" + phase, k.b);
				SendSide(k.b, k.rb, "OnTrigger" + phase, k.a);
				return;
			}
			SendSide(k.a, k.ra, "OnCollision" + phase, new Collision { collider = k.b });
			SendSide(k.b, k.rb, "OnCollision" + phase, new Collision { collider = k.a });
		}

		// To the collider's object and to its body's object when that is another one; inactive or destroyed objects get nothing.
		static void SendSide(Collider c, Rigidbody rb, string message, object arg)
		{
			GameObject go = c != null ? c.gameObject : null;
			if (go != null && go.activeInHierarchy) Engine.SendMessageAll(go, message, arg);
			if (rb != null && !ReferenceEquals(rb.gameObject, go) && rb.gameObject.activeInHierarchy) Engine.SendMessageAll(rb.gameObject, message, arg);
		}
	}
}
