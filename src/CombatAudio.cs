using UnityEngine;
using System.Collections;

/// <summary>
/// Combat music on this object's AudioSource. Callers may start these coroutines every frame: each
/// new fade takes over and the older one stops at its next step. Fades move at a fixed rate, so a
/// fade restarted every frame still ends after fadeTime.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class CombatAudio : MonoBehaviour
{
	public float maxVolume = 1.0f;
	public float fadeTime = 2.0f;		// seconds to fade between silence and maxVolume

	private AudioSource source_;
	private AudioManager audioManager_;
	private float level_ = 0;
	private int fadeId_ = 0;

	// Fetched on first use, since another object's OnEnable may call in before this Awake.
	AudioSource Source
	{
		get
		{
			if (!source_)
				source_ = (AudioSource)GetComponent(typeof(AudioSource));
			return source_;
		}
	}

	void Start()
	{
		GameObject obj = GameObject.Find("AudioManager");
		if (obj)
			audioManager_ = (AudioManager)obj.GetComponent(typeof(AudioManager));
	}

	void Update()
	{
		SetLevel(level_);
	}

	// The music follows the BGM modifier, so muting reaches it too.
	void SetLevel(float level)
	{
		level_ = level;
		Source.volume = level_ * (audioManager_ ? audioManager_.volumeTypeModifier[(int)VolumeType.BGM] : 1.0f);
	}

	public bool IsPlaying()
	{
		return Source.isPlaying;
	}

	// Starts the music from silence unless it already plays, then fades it in.
	public IEnumerator StartCombatAudio()
	{
		if (!Source.isPlaying)
		{
			SetLevel(0);
			Source.Play();
		}
		return Fade(maxVolume, false);
	}

	public IEnumerator FadeInCombatAudio()
	{
		return Fade(maxVolume, false);
	}

	// Keeps playing at silence, so IsPlaying stays true and coming back in range fades it in again.
	public IEnumerator FadeOutCombatAudio()
	{
		return Fade(0, false);
	}

	public IEnumerator EndCombatAudio()
	{
		return Fade(0, true);
	}

	IEnumerator Fade(float to, bool stop)
	{
		int id = ++fadeId_;
		while (level_ != to)
		{
			float step = fadeTime > 0 ? Time.deltaTime * maxVolume / fadeTime : float.MaxValue;
			SetLevel(Mathf.Abs(to - level_) <= step ? to : level_ + (to > level_ ? step : -step));
			if (level_ == to)
				break;
			yield return null;
			if (id != fadeId_)
				yield break;
		}
		if (stop)
			Source.Stop();
	}
}
