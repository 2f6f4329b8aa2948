using UnityEngine;
using System.Collections;

/// <summary>
/// Fades GUITextures. ScreenFade.use makes the one instance on first use and keeps it across
/// scene loads; callers run Alpha as their own coroutine.
/// </summary>
public class ScreenFade : MonoBehaviour
{
	private static ScreenFade use_;

	public static ScreenFade use
	{
		get
		{
			if (!use_)
			{
				GameObject obj = new GameObject("ScreenFade");
				DontDestroyOnLoad(obj);
				use_ = (ScreenFade)obj.AddComponent(typeof(ScreenFade));
			}
			return use_;
		}
	}

	/// <summary>
	/// Moves the texture's colour alpha from from to to over time seconds of game time; time 0
	/// sets to at once. Ends early if the texture is destroyed.
	/// </summary>
	public IEnumerator Alpha(GUITexture tex, float from, float to, float time)
	{
		for (float t = 0; t < time && tex; t += Time.deltaTime)
		{
			SetAlpha(tex, Mathf.Lerp(from, to, t / time));
			yield return null;
		}
		if (tex)
			SetAlpha(tex, to);
	}

	static void SetAlpha(GUITexture tex, float a)
	{
		Color c = tex.color;
		c.a = a;
		tex.color = c;
	}
}
