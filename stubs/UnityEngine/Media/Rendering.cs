// Stand-in for Unity's API (not Unity): renderers, materials, lights, particles, cloth, fog and gizmos only store their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null when no shader of
		/// that name is found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, object> props = new Dictionary<string, object>();

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; props = new Dictionary<string, object>(source.props); }

		T Get<T>(string name, T fallback) { return props.TryGetValue(name, out object v) && v is T t ? t : fallback; }

		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { props[propertyName + "_ST.offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string propertyName, Vector2 scale) { props[propertyName + "_ST.scale"] = scale; }

		public Color color { set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[0];
		int instancedFor; // the renderer (by instance id) whose materials are its own copies

		public Material[] sharedMaterials { set { shared = value ?? new Material[0]; instancedFor = 0; } }
		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}

		// Like Unity, the first use of material(s) gives this renderer its own copies of the shared ones.
		public Material[] materials
		{
			get
			{
				if (instancedFor != GetInstanceID())
				{
					shared = System.Array.ConvertAll(shared, m => m != null ? new Material(m) : null);
					instancedFor = GetInstanceID();
				}
				return (Material[])shared.Clone();
			}
			set { shared = value ?? new Material[0]; instancedFor = GetInstanceID(); }
		}

		public Material material
		{
			get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
			set { materials = new[] { value }; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class ClothRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Cloth : Component
	{
		public bool enabled = true;
	}

	public class InteractiveCloth : Cloth { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startSpeed = 5f;

		/// <summary>
		/// Stop does nothing in this stub, unlike Unity, where it halts emission.
		/// </summary>
		public void Stop() { }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogEndDistance;

		static RenderSettings() { Reset(); }

		internal static void Reset()
		{
			fog = false;
			fogEndDistance = 300f;
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		/// <summary>
		/// Empty here, unlike Unity, which draws a solid sphere in the Scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
