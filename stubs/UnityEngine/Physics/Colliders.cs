// Stand-in for Unity's API (not Unity): colliders; physics sees each as its world box (AABB) built from the transform.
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
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds WorldBounds()
		{
			float r = radius * MaxAbs(transform.lossyScale);
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		// 0 = X, 1 = Y, 2 = Z.
		public int direction = 1;
		internal override Bounds WorldBounds()
		{
			Vector3 size = new Vector3(radius, radius, radius) * 2f;
			size[direction] = Mathf.Max(height, radius * 2f);
			return Box(center, size);
		}
	}

	// No mesh here: the host gives it the box of its mesh.
	public class MeshCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds() { return Box(center, size); }
	}
}
