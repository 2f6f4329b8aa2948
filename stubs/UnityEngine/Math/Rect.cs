// Stand-in for Unity's API (not Unity): Rect, GUI space (x right, y down from the top-left).
namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float left, float top, float width, float height) { x = left; y = top; this.width = width; this.height = height; }
	}
}
