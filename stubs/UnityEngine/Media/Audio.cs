// Stand-in for Unity's API (not Unity): audio and movie clocks (no sound, no picture): a clip plays for its length.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float time;
		bool playing, paused;
		float oneShot;
		int started;

		// One-shots count as playing for their clip's length.
		public bool isPlaying { get { return playing || oneShot > 0f; } }

		// Play resumes a paused source; otherwise the clip starts from its beginning.
		public void Play()
		{
			if (!paused) time = 0f;
			paused = false;
			playing = clip != null;
		}

		public void Stop() { playing = paused = false; time = 0f; }
		public void Pause() { if (playing) paused = true; playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// The volume scale is ignored here, unlike Unity, which plays the one-shot louder or
		/// softer by it; only the clip's length is kept, to time isPlaying.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) oneShot = Mathf.Max(oneShot, clip.length); }

		internal void Step(float dt)
		{
			if (started != GetInstanceID())
			{
				started = GetInstanceID();
				if (playOnAwake && !playing && !paused) Play();
			}
			oneShot -= dt;
			if (!playing) return;
			if (clip == null) { playing = false; return; }
			time += dt;
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}

	public class MovieTexture : Texture
	{
		public float duration;
		internal float time;
		bool playing, paused;
		internal static readonly List<MovieTexture> Running = new List<MovieTexture>();

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (!paused) time = 0f;
			paused = false;
			playing = true;
			if (!Running.Contains(this)) Running.Add(this);
		}

		public void Pause() { if (playing) paused = true; playing = false; }
		public void Stop() { playing = paused = false; time = 0f; Running.Remove(this); }

		internal void Step(float dt)
		{
			if (!playing) return;
			time += dt;
			if (time >= duration) Stop();
		}
	}
}
