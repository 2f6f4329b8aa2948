// Stand-in for Unity's API (not Unity): immediate-mode GUI that records what each frame draws, with tooltips and clicks from the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter }
	public enum ScaleMode { StretchToFill }

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
	}

	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
	}

	public class GUISkin : Object { }

	// The GUI event OnGUI is called for: the frame loop makes one GUI pass a frame, the one that draws.
	public enum EventType { Repaint }

	public class Event
	{
		public static readonly Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
	}

	public static class GUI
	{
		// What this frame's OnGUI calls drew, one line each; cleared before they run.
		public static List<string> Drawn = new List<string>();
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static bool enabled = true;
		public static GUISkin skin = new GUISkin();
		public static string tooltip = "";

		internal static void Begin()
		{
			Drawn.Clear();
			tooltip = "";
			ResetState();
		}

		// The state each script's OnGUI starts from.
		internal static void ResetState()
		{
			color = Color.white;
			matrix = Matrix4x4.identity;
			depth = 0;
			enabled = true;
		}

		// Is the mouse over this rect? GUI space has y down, and the rect is placed by GUI.matrix.
		static bool Hover(Rect r)
		{
			Vector3 m = Input.mousePosition;
			Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(m.x, Screen.height - m.y, 0f));
			return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
		}

		static string Name(Texture t) { return t != null ? t.name : "null"; }

		// Records a control (fully transparent ones draw nothing) and takes its tooltip if the mouse is over it.
		static bool Control(string kind, Rect position, GUIContent content)
		{
			bool over = Hover(position);
			if (over && !string.IsNullOrEmpty(content.tooltip)) tooltip = content.tooltip;
			string what = !string.IsNullOrEmpty(content.text) ? content.text : content.image != null ? "[texture " + Name(content.image) + "]" : null;
			if (what != null && color.a > 0f)
				Drawn.Add(kind + ": " + what + (string.IsNullOrEmpty(content.tooltip) ? "" : " tip=" + content.tooltip));
			return over;
		}

		public static void Label(Rect position, string text) { Control("label", position, new GUIContent(text)); }
		public static void Label(Rect position, Texture image) { Control("label", position, new GUIContent(image)); }
		public static void Label(Rect position, GUIContent content) { Control("label", position, content); }
		public static void Label(Rect position, string text, GUIStyle style) { Control("label", position, new GUIContent(text)); }

		// True when the left mouse button went down over the button this frame.
		public static bool Button(Rect position, GUIContent content)
		{
			return Control("button", position, content) && enabled && Input.GetMouseButtonDown(0);
		}

		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image)); }

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			if (image != null && color.a > 0f) Drawn.Add("texture: " + Name(image));
		}
	}
}
