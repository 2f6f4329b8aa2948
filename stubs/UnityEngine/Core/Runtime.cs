// Stand-in for Unity's API (not Unity): time, input set by the host, the application, screen and debug log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, fixedAcc;
		internal static float delta;
		internal static bool inFixed;
		static float scale = 1f;

		public static float time { get { return (float)now; } }
		// Inside FixedUpdate it is the fixed step, as in Unity.
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float fixedDeltaTime { get; set; } = 1f / 60f;
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			now = fixedAcc = 0;
			delta = 0f;
			scale = 1f;
			inFixed = false;
			fixedDeltaTime = 1f / 60f;
			frameCount = 0;
		}
	}

	// Axes, buttons, keys and the mouse, as the host sets them; the Down/Up flags last one Engine.Step.
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

		public static Vector3 mousePosition { get; set; }

		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetButton(string buttonName, bool isDown) { Set("b:" + buttonName, isDown); }
		public static void SetKey(string name, bool isDown) { Set("k:" + name.ToLowerInvariant(), isDown); }
		public static void SetMouseButton(int button, bool isDown) { Set("m:" + button, isDown); }

		static void Set(string id, bool isDown)
		{
			if (isDown && held.Add(id)) down.Add(id);
			else if (!isDown && held.Remove(id)) up.Add(id);
		}

		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		/// <summary>
		/// Returns the same value as GetAxis; in Unity, GetAxis is smoothed and GetAxisRaw is not.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetButton(string buttonName) { return held.Contains("b:" + buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains("b:" + buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains("b:" + buttonName); }
		public static bool GetKey(string name) { return held.Contains("k:" + name.ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return down.Contains("k:" + name.ToLowerInvariant()); }
		public static bool GetKeyUp(string name) { return up.Contains("k:" + name.ToLowerInvariant()); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("m:" + button); }
		public static bool anyKey { get { return held.Count > 0; } }

		internal static void EndFrame() { down.Clear(); up.Clear(); }

		internal static void Reset()
		{
			axes.Clear();
			held.Clear();
			EndFrame();
			mousePosition = default(Vector3);
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		// Deferred to the end of the frame; the host's builder matches names case-insensitively.
		public static void LoadLevel(string name) { Engine.RequestLoad(name, null); }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestLoad(levelName, op);
			return op;
		}

		/// <summary>
		/// Only sets QuitRequested, whereas Unity closes the player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log?.Invoke(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Both draw methods are empty here, so nothing is drawn; Unity draws these lines in the
		/// Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; set; }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;

		public static Resolution[] resolutions
		{
			get
			{
				// Always returns a fixed list of six sizes; Unity lists the modes the display
				// supports.
				int[] sizes = { 800, 600, 1024, 768, 1280, 720, 1366, 768, 1600, 900, 1920, 1080 };
				Resolution[] r = new Resolution[sizes.Length / 2];
				for (int i = 0; i < r.Length; i++) r[i] = new Resolution { width = sizes[2 * i], height = sizes[2 * i + 1] };
				return r;
			}
		}

		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			SetResolution(1280, 720, false);
			lockCursor = false;
			showCursor = true;
		}
	}

	public enum CursorMode { Auto }

	public static class Cursor
	{
		/// <summary>
		/// Empty in this stub, so the cursor image never changes, unlike Unity.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}
}
