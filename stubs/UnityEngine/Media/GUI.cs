// Stand-in for Unity's API (not Unity): immediate-mode GUI that records what each frame draws, with tooltips and clicks from the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";
		public static GUIContent none = new GUIContent();

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public static GUIStyle none { get { return new GUIStyle(); } }

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle;
			alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText;
			normal = other.normal; hover = other.hover; active = other.active;
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
		public GUIStyle box = new GUIStyle { name = "box", alignment = TextAnchor.UpperCenter };
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
	}

	public static class GUI
	{
		// What this frame's OnGUI calls drew, one line each; cleared before they run.
		public static List<string> Drawn = new List<string>();
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static Color backgroundColor = Color.white;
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
			color = contentColor = backgroundColor = Color.white;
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
		public static void Label(Rect position, Texture image, GUIStyle style) { Control("label", position, new GUIContent(image)); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Control("label", position, content); }

		public static void Box(Rect position, string text) { Control("box", position, new GUIContent(text)); }
		public static void Box(Rect position, Texture image) { Control("box", position, new GUIContent(image)); }
		public static void Box(Rect position, GUIContent content) { Control("box", position, content); }
		public static void Box(Rect position, string text, GUIStyle style) { Control("box", position, new GUIContent(text)); }

		// True when the left mouse button went down over the button this frame.
		public static bool Button(Rect position, GUIContent content)
		{
			return Control("button", position, content) && enabled && Input.GetMouseButtonDown(0);
		}

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text)); }
		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image)); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, content); }

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			if (image != null && color.a > 0f) Drawn.Add("texture: " + Name(image));
		}
	}
}
