// Stand-in for Unity's API (not Unity): Unity 4's shortcut properties, each a GetComponent.
namespace UnityEngine
{
	public partial class Component
	{
		public Rigidbody rigidbody { get { return go.GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public Collider collider { get { return go.GetComponent(typeof(Collider)) as Collider; } }
		public Renderer renderer { get { return go.GetComponent(typeof(Renderer)) as Renderer; } }
		public AudioSource audio { get { return go.GetComponent(typeof(AudioSource)) as AudioSource; } }
		public Camera camera { get { return go.GetComponent(typeof(Camera)) as Camera; } }
		public Light light { get { return go.GetComponent(typeof(Light)) as Light; } }
	}

	public sealed partial class GameObject
	{
		/// <summary>
		/// Unity 4 also gives GameObject camera and light and gives Component particleSystem; this
		/// stub lacks them.
		/// </summary>
		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
		public ParticleSystem particleSystem { get { return GetComponent(typeof(ParticleSystem)) as ParticleSystem; } }
	}
}
