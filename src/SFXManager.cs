/*
 * Plays named sound cues: Awake copies the inspector list into an array, and each public call
 * finds a cue by name with a linear scan, then forwards to that cue's own play, loop, pause or
 * stop.
 */
using UnityEngine;
using System.Collections;

public class SFXManager : MonoBehaviour {

	public SoundCue[] soundCueList;
	private UnityScript.Lang.Array soundCueArray;

	void Awake(){
		soundCueArray = new UnityScript.Lang.Array();
		for (int n = 0; n < soundCueList.Length; n++) {
			soundCueArray.Push(soundCueList[n]);
		}
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// A name that is not in the cue list does nothing (IsPlaying says false); only PlayOnce
	/// reports it.
	/// </summary>
	public void Play(string soundName) {
		SoundCue soundCue = LookThruList(soundName);
		if(soundCue) soundCue.Play();
	}

	public void PlayOnce(string soundName) {
		SoundCue soundCue = LookThruList(soundName);
		if (soundCue == null) {
			print(transform.parent.name + " has missing " + soundName);
			return;
		}
		// With loop cleared, SoundCue.Update will not restart the cue once its clip ends.
		soundCue.loop = false;
		soundCue.Play();
	}

	public void PlayLoop(string soundName) {
		SoundCue soundCue = LookThruList(soundName);
		if(!soundCue) return;
		// With loop set, SoundCue.Update replays the cue each time its clip finishes, picking
		// another clip when it has several.
		soundCue.loop = true;
		soundCue.Play();
	}

	public void Stop(string soundName) {
		SoundCue soundCue = LookThruList(soundName);
		if(soundCue) soundCue.Stop();
	}

	/// <summary>
	/// A coroutine, so it runs only when passed to StartCoroutine; it waits out the rest of the
	/// clip, e.g. 1.5 s into a 4 s clip waits 2.5 s, then stops, which also ends looping.
	/// </summary>
	public IEnumerator FinishAndStop(string soundName) {
		SoundCue soundCue = LookThruList(soundName);
		yield return new WaitForSeconds(soundCue.audioSource.clip.length - soundCue.audioSource.time);
		soundCue.Stop();
	}

	public void Pause(string soundName){
		SoundCue soundCue = LookThruList(soundName);
		if(soundCue) soundCue.Pause();
	}

	public void Unpause(string soundName){
		SoundCue soundCue = LookThruList(soundName);
		if(soundCue) soundCue.Unpause();
	}

	public bool IsPlaying(string soundName){
		SoundCue soundCue = LookThruList(soundName);
		return soundCue && soundCue.IsPlaying();
	}

	private SoundCue LookThruList(string soundName){
		SoundCue soundCue = null;
		SoundCue testSoundCue = null;
		for (int i = 0; i < soundCueArray.length; i++) {
			testSoundCue = soundCueArray[i] as SoundCue;
			// Matches the cue's GameObject name; the first match wins and null is returned when
			// none match.
			if(testSoundCue.name == soundName) {
				soundCue = testSoundCue;
				break;
			}
		}
		
		return soundCue;
	}
}
