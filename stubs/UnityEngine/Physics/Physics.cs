// Stand-in for Unity's API (not Unity): Physics settings and queries (rays against collider boxes, round spheres and capsules).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		// The body's transform when the collider has one, as in Unity.
		public Transform transform
		{
			get
			{
				if (collider == null) return null;
				Rigidbody rb = collider.attachedRigidbody;
				return rb != null ? rb.transform : collider.transform;
			}
		}
	}

	// Two colliders in a fixed order (by instance id), compared by reference.
	internal readonly struct ColliderPair : IEquatable<ColliderPair>
	{
		public readonly Collider a, b;
		public ColliderPair(Collider x, Collider y)
		{
			if (x.GetInstanceID() <= y.GetInstanceID()) { a = x; b = y; }
			else { a = y; b = x; }
		}
		public bool Equals(ColliderPair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
		public override bool Equals(object o) { return o is ColliderPair p && Equals(p); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) * 397 ^ RuntimeHelpers.GetHashCode(b); }
	}

	public static partial class Physics
	{
		public const int DefaultRaycastLayers = -5;
		static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity = DefaultGravity;
		static readonly HashSet<ColliderPair> ignored = new HashSet<ColliderPair>();
		// Bit l2 of layerCollides[l1]: layers l1 and l2 collide.
		static readonly int[] layerCollides = NewLayerTable();
		// Overlaps up to this deep count as touching, not as penetration.
		internal const float Skin = 1e-4f;

		static int[] NewLayerTable() { int[] t = new int[32]; for (int i = 0; i < 32; i++) t[i] = -1; return t; }

		// Back to a fresh scene's settings (Engine.Reset).
		internal static void Reset()
		{
			gravity = DefaultGravity;
			ignored.Clear();
			for (int i = 0; i < 32; i++) layerCollides[i] = -1;
			contacts.Clear();
			anchors.Clear();
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (collider1 == null || collider2 == null) return;
			if (ignore) ignored.Add(new ColliderPair(collider1, collider2));
			else ignored.Remove(new ColliderPair(collider1, collider2));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			layer1 &= 31; layer2 &= 31;
			if (ignore) { layerCollides[layer1] &= ~(1 << layer2); layerCollides[layer2] &= ~(1 << layer1); }
			else { layerCollides[layer1] |= 1 << layer2; layerCollides[layer2] |= 1 << layer1; }
		}

		internal static bool Collides(Collider a, Collider b)
		{
			return (layerCollides[a.gameObject.layer & 31] & (1 << (b.gameObject.layer & 31))) != 0 && !ignored.Contains(new ColliderPair(a, b));
		}

		// Every enabled collider on an active object.
		internal static List<Collider> LiveColliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Engine.LiveObjects)
				if (go != null && go.activeInHierarchy)
					foreach (Component c in go.GetComponents(typeof(Collider)))
						if (c != null && ((Collider)c).enabled) list.Add((Collider)c);
			return list;
		}

		// ---- queries ----

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (RaycastHit h in Cast(origin, direction, distance, layerMask))
				if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
			return any;
		}

		// Nearest first (ViewTriggerRaycast reads them in that order).
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = Cast(origin, direction, distance, layerMask).ToArray();
			Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
		}

		// Every collider the ray meets within maxDistance; triggers included, a collider holding the start skipped.
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			if (direction.sqrMagnitude < 1e-12f) return hits;
			Vector3 d = direction.normalized;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << (c.gameObject.layer & 31))) == 0) continue;
				if (Hit(c, origin, d, out float dist) && dist <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = dist, point = origin + d * dist });
			}
			return hits;
		}

		// Where the ray first meets the collider: spheres and capsules round, other colliders as their box. A start
		// inside it, or within Skin of it (a foot on its own collider's base), is no hit, as in Unity.
		static bool Hit(Collider c, Vector3 o, Vector3 d, out float dist)
		{
			dist = 0f;
			if (c.Round(out Vector3 a, out Vector3 b, out float r)) return RoundHit(a, b, r, o, d, out dist);
			Bounds box = c.bounds, near = box;
			near.Expand(2f * Skin);
			if (near.Contains(o)) return false;
			Vector3 lo = box.min, hi = box.max;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tNear) { tNear = t1; axis = i; }
				tFar = Mathf.Min(tFar, t2);
			}
			if (axis < 0 || tNear < 0f || tNear > tFar) return false;
			dist = tNear;
			return true;
		}

		// The same for a capsule round the segment a-b (a sphere when a = b): its side, then its two round ends. A ray
		// that only grazes it (a camera offset by the player's radius) passes, as it dips less than Skin into it.
		static bool RoundHit(Vector3 a, Vector3 b, float r, Vector3 o, Vector3 d, out float dist)
		{
			dist = float.PositiveInfinity;
			Vector3 ab = b - a, m = o - a;
			float len = ab.magnitude;
			Vector3 u = len > 1e-6f ? ab / len : Vector3.zero;
			if ((m - u * Mathf.Clamp(Vector3.Dot(m, u), 0f, len)).sqrMagnitude <= (r + Skin) * (r + Skin)) return false;
			r -= Skin;
			Vector3 mp = m - u * Vector3.Dot(m, u), dp = d - u * Vector3.Dot(d, u);
			float qa = dp.sqrMagnitude, qb = Vector3.Dot(mp, dp), qc = mp.sqrMagnitude - r * r;
			if (len > 1e-6f && qa > 1e-12f && qb * qb - qa * qc >= 0f)
			{
				float t = (-qb - Mathf.Sqrt(qb * qb - qa * qc)) / qa, along = Vector3.Dot(m + d * t, u);
				if (t >= 0f && along >= 0f && along <= len) dist = t;
			}
			foreach (Vector3 e in new[] { a, b })
			{
				Vector3 me = o - e;
				float bq = Vector3.Dot(me, d), cq = me.sqrMagnitude - r * r;
				if (bq > 0f || bq * bq < cq) continue;
				float t = -bq - Mathf.Sqrt(bq * bq - cq);
				if (t >= 0f && t < dist) dist = t;
			}
			return dist < float.PositiveInfinity;
		}

		// ---- shared by the step and CharacterController ----

		// Smallest move along one axis that takes box a out of box b, and its direction (axes whose bit is in frozen not used); false when they only touch or are apart.
		internal static bool Depenetrate(Bounds a, Bounds b, int frozen, out Vector3 push, out Vector3 normal)
		{
			push = normal = Vector3.zero;
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			float best = float.PositiveInfinity, sign = 0f;
			int axis = -1;
			bool overlap = true;
			for (int i = 0; i < 3; i++)
			{
				float up = bmax[i] - amin[i], down = amax[i] - bmin[i];
				if (up <= Skin || down <= Skin) overlap = false;
				if ((frozen & (1 << i)) != 0) continue;
				if (up < best) { best = up; axis = i; sign = 1f; }
				if (down < best) { best = down; axis = i; sign = -1f; }
			}
			if (axis < 0) return false;
			push[axis] = sign * best;
			normal[axis] = sign;
			return overlap;
		}

		// Where a side is a sphere: how deep collider a (box ab) is in b (box bb), negative when apart, and a's way out,
		// by the sphere (the other side by its box); false for two boxes or a centre inside the other's box (boxes decide).
		internal static bool SphereDepth(Collider a, Bounds ab, Collider b, Bounds bb, out float depth, out Vector3 normal)
		{
			bool sa = a is SphereCollider, sb = b is SphereCollider;
			depth = 0f;
			normal = Vector3.zero;
			if (!sa && !sb) return false;
			Vector3 pa = sa ? ab.center : ab.ClosestPoint(bb.center);
			Vector3 n = pa - (sb ? bb.center : bb.ClosestPoint(pa));
			float d = n.magnitude;
			if (d < Skin) return false;
			depth = (sa ? ab.extents.x : 0f) + (sb ? bb.extents.x : 0f) - d;
			normal = n / d;
			return true;
		}

		// The move that takes collider a (box ab) out of b (box bb): a sphere by its sphere, else Depenetrate; false when they only touch or are apart.
		internal static bool PushOut(Collider a, Bounds ab, Collider b, Bounds bb, int frozen, out Vector3 push, out Vector3 normal)
		{
			if (!SphereDepth(a, ab, b, bb, out float depth, out normal)) return Depenetrate(ab, bb, frozen, out push, out normal);
			push = normal * depth;
			for (int i = 0; i < 3; i++)
				if ((frozen & (1 << i)) != 0) push[i] = 0f;
			return depth > Skin;
		}

		// How many pieces a move is cut into so a box never jumps more than half its size along an axis.
		internal static int Substeps(Bounds box, Vector3 move)
		{
			Vector3 size = box.size;
			float n = 1f;
			for (int i = 0; i < 3; i++) n = Mathf.Max(n, Mathf.Ceil(Mathf.Abs(move[i]) / Mathf.Max(size[i] * 0.5f, 0.01f)));
			return (int)Mathf.Min(n, 64f);
		}

		// How much of a push out of a body's collider box a can take before it would enter a static collider it was not in (a shove cannot pass a wall).
		internal static Vector3 Shove(Bounds a, Vector3 push, IEnumerable<Collider> others)
		{
			int n = Substeps(a, push);
			for (int s = 1; s <= n; s++)
			{
				Bounds b = a;
				b.center += push * ((float)s / n);
				foreach (Collider c in others)
					if (c.attachedRigidbody == null && Depenetrate(b, c.bounds, 0, out _, out _) && !Depenetrate(a, c.bounds, 0, out _, out _)) return push * ((float)(s - 1) / n);
			}
			return push;
		}

		// Non-trigger colliders that stop a CharacterController: not its own object's, its children's or its body's.
		internal static List<Collider> Blockers(CharacterController cc)
		{
			var list = new List<Collider>();
			Rigidbody own = cc.attachedRigidbody;
			foreach (Collider c in LiveColliders())
			{
				if (c.isTrigger || ReferenceEquals(c, cc) || !Collides(cc, c)) continue;
				if (own != null && ReferenceEquals(c.attachedRigidbody, own)) continue;
				bool mine = false;
				for (Transform t = c.transform; t != null && !mine; t = t.parent) mine = ReferenceEquals(t, cc.transform);
				if (!mine) list.Add(c);
			}
			return list;
		}
	}
}
