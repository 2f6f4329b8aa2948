// Stand-in for Unity's API (not Unity): colliders; physics sees each as its world box (AABB) built from the transform,
// and rays see spheres and capsules as round.
namespace UnityEngine
{
	public class Collider : Component
	{
		// Not a Behaviour in Unity, so it keeps its own switch.
		public bool enabled = true;
		public bool isTrigger;

		// Own Rigidbody or the nearest parent's.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent(typeof(Rigidbody)) as Rigidbody;
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return Box(Vector3.zero, Vector3.one); }

		// A round collider's segment a-b and radius (a sphere has a = b), for rays; false for a box.
		internal virtual bool Round(out Vector3 a, out Vector3 b, out float r) { a = b = Vector3.zero; r = 0f; return false; }

		// World AABB of a local box: its eight corners through the transform (rotation and lossyScale).
		internal Bounds Box(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 h = size * 0.5f, lo = Vector3.zero, hi = Vector3.zero;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(center + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z));
				if (i == 0) lo = hi = p;
				else { lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p); }
			}
			Bounds b = new Bounds();
			b.SetMinMax(lo, hi);
			return b;
		}

		internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds() { return Box(center, size); }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Bounds WorldBounds()
		{
			float r = radius * MaxAbs(transform.lossyScale);
			return new Bounds(transform.TransformPoint(Vector3.zero), new Vector3(r, r, r) * 2f);
		}
		internal override bool Round(out Vector3 a, out Vector3 b, out float r)
		{
			a = b = transform.TransformPoint(Vector3.zero);
			r = radius * MaxAbs(transform.lossyScale);
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		// Along its Y axis.
		internal override Bounds WorldBounds()
		{
			return Box(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));
		}
		internal override bool Round(out Vector3 a, out Vector3 b, out float r)
		{
			Vector3 s = transform.lossyScale;
			r = radius * Mathf.Max(Mathf.Abs(s.z), Mathf.Abs(s.x));
			Vector3 half = transform.TransformDirection(Vector3.up) * Mathf.Max(height * 0.5f * Mathf.Abs(s.y) - r, 0f);
			a = transform.TransformPoint(center) - half;
			b = a + half * 2f;
			return true;
		}
	}
}
