using UnityEngine;
using System.Collections;

public class SecondVillageSwellTrigger : MonoBehaviour {

	public AudioSource gongSwellShort;
	
	[HideInInspector]
	public bool canPlayMusic;
	
	private BGMClips bgmClip = BGMClips.BGM2;
	private float time;
	public float volume = 0.5f;
	private bool loop;
	private bool musicNotPlaying = true;
	
	private AudioManager audioManager;
	
	// Use this for initialization
	void Start () {
		audioManager = (AudioManager)GameObject.Find("AudioManager").GetComponent(typeof(AudioManager));
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	
	/// <summary>
	/// Declared as a coroutine so it can wait after the gong before the music fades in.
	/// </summary>
	IEnumerator OnTriggerEnter(Collider collider) {
		
		// musicNotPlaying stays true until music starts, so entries before the music trigger only
		// replay the gong.
		if(collider.gameObject.tag == "Player" && musicNotPlaying) {
			if(!gongSwellShort.isPlaying) gongSwellShort.Play();
			yield return new WaitForSeconds(2.5f);
			// Checked after the 2.5 s wait, so arming during the wait still counts; an earlier
			// entry's wait may have started the music already.
			if(canPlayMusic && musicNotPlaying) {
				// time and loop are never assigned here and keep their defaults, 0 and false.
				audioManager.FadeInBGM((int)bgmClip, time, volume, loop);
				musicNotPlaying = false;
			}
		}
	}
}
