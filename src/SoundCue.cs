using UnityEngine;

/// <summary>
/// Volume follows the manager's SFX modifier times the source's starting volume.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundCue : MonoBehaviour {
	[HideInInspector]
	public AudioSource audioSource;
	public AudioClip[] audioClips;
	public bool loop;
	
	private float currVolume;
	
	private AudioManager audioManager;
	
	private float baseVolume;
	
	private AudioClip currClip;
	
	// Use this for initialization
	public void Awake(){
		audioSource = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
		audioSource.playOnAwake = false;
		audioManager = (AudioManager)GameObject.Find("AudioManager").GetComponent(typeof(AudioManager));
	}

	public void Start () {
		// An empty clip list throws here when the source has no clip assigned.
		if(audioSource.clip == null) audioSource.clip = audioClips[0] ;
		baseVolume = audioSource.volume;
		currVolume = baseVolume * audioManager.volumeTypeModifier[(int)VolumeType.SFX];
		audioSource.volume = currVolume;
		currClip = audioSource.clip;
	}
	
	// Update is called once per frame
	public void Update () {

		if(loop){
			if(audioSource.clip == null) print(gameObject.name);
			// Manual looping lets each repeat pick another clip; this fires once the clip has
			// played to its end, where the source stops and its time goes back to 0 (a paused
			// source keeps its time; Stop ends the loop).
			if(!audioSource.isPlaying && audioSource.time == 0){	
				// With one clip the same one repeats; with several the loop below redraws until
				// the clip differs from the last.
				if(audioClips.Length > 1)//if we have more than one audio clip to choose from 
					while (audioSource.clip == currClip)//choose a different clip than the one just played
						audioSource.clip = audioClips[Random.Range(0,audioClips.Length)];
				audioSource.Play();
				currClip = audioSource.clip;//store the clip that was played
			}
		}
		
		// The volume is rewritten only when the product changes; Start wrote the first one.
		if(currVolume != baseVolume * audioManager.volumeTypeModifier[(int)VolumeType.SFX]){
			currVolume = baseVolume * audioManager.volumeTypeModifier[(int)VolumeType.SFX];
			audioSource.volume = currVolume;
		}
	}
	
	public void Play() {
		if(!audioSource.isPlaying){
			// A random clip is picked on each new start; a call while already playing does
			// nothing.
			audioSource.clip = audioClips[Random.Range(0,audioClips.Length)];
			audioSource.Play();
		}
	}
	
	public void Stop() {
		loop = false;
		if(audioSource.isPlaying) audioSource.Stop();
	}
	
	public void Pause() {
		if(audioSource.isPlaying) audioSource.Pause();
	}
	
	/// <summary>
	/// Unity's Play resumes a paused source, so playback continues where it stopped.
	/// </summary>
	public void Unpause(){
		if(!audioSource.isPlaying)  audioSource.Play();
	}	
	
	public bool IsPlaying() {
		return audioSource.isPlaying;
	}
}
