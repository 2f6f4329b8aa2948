using UnityEngine;
using System.Collections;

/// <summary>
/// Lives on the object named "AudioManager". Holds the volume modifier of each VolumeType, which
/// SoundCue and VolumeControl read, and plays the background music on this object's AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
	// Indexed by (int)VolumeType. Follows Globals each frame, so muting and pausing reach every sound.
	public float[] volumeTypeModifier = new float[] { 1.0f, 1.0f, 1.0f };
	// Indexed by (int)BGMClips.
	public AudioClip[] bgmClips = new AudioClip[0];

	private Globals globals_;
	private AudioSource bgmSource_;
	private float bgmLevel_ = 0;	// the music's own level, before the BGM modifier
	private int fadeId_ = 0;		// each new fade stops an older one

	void Awake()
	{
		bgmSource_ = (AudioSource)GetComponent(typeof(AudioSource));
	}

	void Start()
	{
		// A scene without a Globals object keeps the modifiers as they are.
		GameObject obj = GameObject.FindWithTag("Globals");
		if (obj)
			globals_ = (Globals)obj.GetComponent(typeof(Globals));
		ApplyVolumes();
	}

	void Update()
	{
		ApplyVolumes();
	}

	void ApplyVolumes()
	{
		if (globals_)
		{
			volumeTypeModifier[(int)VolumeType.BGM] = globals_.bgmVolumeGlobal;
			// Background sounds follow the effects setting; the menu has only the two.
			volumeTypeModifier[(int)VolumeType.BGS] = globals_.sfxVolumeGlobal;
			volumeTypeModifier[(int)VolumeType.SFX] = globals_.sfxVolumeGlobal;
		}
		if (bgmSource_)
			bgmSource_.volume = bgmLevel_ * volumeTypeModifier[(int)VolumeType.BGM];
	}

	/// <summary>
	/// Starts a BGMClips clip from silence and fades it up to volume over time seconds (0: at once).
	/// </summary>
	public void FadeInBGM(int clip, float time, float volume, bool loop)
	{
		if (!bgmSource_)
			return;
		bgmSource_.clip = (clip >= 0 && clip < bgmClips.Length) ? bgmClips[clip] : null;
		bgmSource_.loop = loop;
		bgmLevel_ = 0;
		bgmSource_.Play();
		StartCoroutine(FadeBGM(volume, time));
	}

	/// <summary>
	/// Fades the music to volume over time seconds; reaching 0 stops it. KongMingGate's (0, 1)
	/// fades it out over a second.
	/// </summary>
	public IEnumerator FadeOutBGM(float volume, float time)
	{
		return FadeBGM(volume, time);
	}

	IEnumerator FadeBGM(float to, float time)
	{
		int id = ++fadeId_;
		float from = bgmLevel_;
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			bgmLevel_ = Mathf.Lerp(from, to, t / time);
			ApplyVolumes();
			yield return null;
			if (id != fadeId_)
				yield break;
		}
		bgmLevel_ = to;
		ApplyVolumes();
		if (to <= 0 && bgmSource_)
			bgmSource_.Stop();
	}
}
