// Stand-in for Unity's API (not Unity): the frame loop's animation/audio/movie step and the start of the GUI pass.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static partial class Hooks
	{
		// Animators, legacy animations (their events call scripts), audio sources on active objects with the
		// component enabled; then the movie clocks.
		static partial void AnimationStep(float dt)
		{
			foreach (GameObject go in new List<GameObject>(Engine.LiveObjects))
			{
				if (!go || !go.activeInHierarchy) continue;
				foreach (Component c in go.GetComponents(typeof(Behaviour)))
				{
					if (!c || !((Behaviour)c).enabled || !go.activeInHierarchy) continue;
					if (c is Animator a) a.Step(dt);
					else if (c is Animation an) an.Step(dt);
					else if (c is AudioSource s) s.Step(dt);
				}
			}
			foreach (MovieTexture m in MovieTexture.Running.ToArray()) m.Step(dt);
		}

		// Back to a fresh start (for Engine.Reset): GUI state, movie clocks, fog.
		internal static void ResetMedia()
		{
			GUI.Begin();
			GUI.skin = new GUISkin();
			MovieTexture.Running.Clear();
			RenderSettings.Reset();
		}

		// Clears the last frame's GUI record and state; GUITextures on screen are recorded first.
		static partial void BeginGUI()
		{
			GUI.Begin();
			foreach (GameObject go in Engine.LiveObjects)
			{
				if (!go || !go.activeInHierarchy) continue;
				foreach (Component c in go.GetComponents(typeof(GUITexture)))
				{
					GUITexture t = (GUITexture)c;
					if (t.enabled && t.texture != null && t.color.a > 0f) GUI.Drawn.Add("guitexture: " + t.texture.name);
				}
			}
		}
	}
}
