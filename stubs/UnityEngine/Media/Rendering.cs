// Stand-in for Unity's API (not Unity): renderers, materials, lights, particles, cloth, fog and gizmos only store their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public class Shader : Object
	{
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

		public bool HasProperty(string propertyName) { return props.ContainsKey(propertyName); }
		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { props[propertyName + "_ST.offset"] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string propertyName, Vector2 scale) { props[propertyName + "_ST.scale"] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST.scale", Vector2.one); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		Material[] shared = new Material[0];
		int instancedFor; // the renderer (by instance id) whose materials are its own copies

		public Material[] sharedMaterials { get { return shared; } set { shared = value ?? new Material[0]; instancedFor = 0; } }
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

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public bool autodestruct;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
		public Color color = Color.white;
	}

	public class Cloth : Component
	{
		public bool enabled = true;
	}

	public class InteractiveCloth : Cloth { }

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop = true;
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;
		public float playbackSpeed = 1f;
		public float duration = 5f;
		public float time;
		bool playing = true, paused;

		public bool isPlaying { get { return playing; } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !playing && !paused; } }
		public int particleCount { get { return 0; } }

		public void Play() { playing = true; paused = false; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { playing = paused = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Pause() { if (playing) paused = true; playing = false; }
		public void Clear() { }
		public void Emit(int count) { }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor, ambientLight;
		public static float fogDensity, fogStartDistance, fogEndDistance;
		public static FogMode fogMode;

		static RenderSettings() { Reset(); }

		internal static void Reset()
		{
			fog = false;
			fogColor = Color.gray;
			ambientLight = Color.black;
			fogDensity = 0.01f;
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			fogMode = FogMode.ExponentialSquared;
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
