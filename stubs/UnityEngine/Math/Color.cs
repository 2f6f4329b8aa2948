// Stand-in for Unity's API (not Unity): Color, RGBA floats in 0..1.
namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		/// <summary>
		/// Unity's three-argument constructor, which sets alpha to 1, is missing here.
		/// </summary>
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
	}
}
