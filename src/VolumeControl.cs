/*
 * Each frame sets each AudioSource found on this object at Start to baseAudio times the manager's
 * modifier for volumeType times the first source's starting volume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class VolumeControl : MonoBehaviour {

	public VolumeType volumeType; 
	
	private Component[] audioSources;
	
	private AudioManager audioManager;
	
	private AudioSource au;
	
	private float myVolumeLevel ;
	
	[HideInInspector]
	public float baseAudio = 1;
	
	// Use this for initialization
	void Start () {
	
		audioManager = (AudioManager)GameObject.Find("AudioManager").GetComponent(typeof(AudioManager));
		audioSources = gameObject.GetComponents(typeof(AudioSource));
		
		au = audioSources[0] as AudioSource;
		myVolumeLevel = au.volume; 
	}
	
	// Update is called once per frame
	void Update () {
		for (int x=0; x<audioSources.Length; x++) {
			AudioSource a = audioSources[x] as AudioSource;	
			// For example baseAudio 0.5, modifier 0.8 and a starting volume of 1 give 0.4.
			a.volume = baseAudio * audioManager.volumeTypeModifier[(int)volumeType] * myVolumeLevel;
		}

	}
}
