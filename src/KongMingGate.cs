/*
 * Opens the gate once every listed lantern is activated. An empty lantern list counts as ready.
 * Opening enables componentEnabler and, if the animation is not already playing, can fade the
 * background music, plays gateBGM, then waits animStartDelay seconds before playing the animation
 * and the open sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KongMingGate : MonoBehaviour 
{
	public List<GateLantern> lanterns = new List<GateLantern>();			// All the lanterns in the gate
	public Animation anim;
	public float animStartDelay = 3f;
	
	public ComponentEnabler componentEnabler;
	public AudioSource gateOpenAudio;
	
	public AudioSource gateBGM;
	public bool turnOffBGM = false;
	AudioManager _audioManager;
	
	// Use this for initialization
	void Start () {
		// This needs a scene object named AudioManager that carries an AudioManager component.
		_audioManager = (AudioManager)GameObject.Find("AudioManager").GetComponent(typeof(AudioManager));
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void ReadyToOpen() {
		bool ready = true;
		for(int i = 0; i < lanterns.Count; ++i) {
			if(!lanterns[i].activated) {
				ready = false;
			}
		}
		
		if(ready)
			StartCoroutine(OpenSesame());
	}
	
	IEnumerator OpenSesame() {
		if(componentEnabler != null)
			componentEnabler.enabled = true;
		if(anim && !anim.isPlaying){
			if(turnOffBGM)
				StartCoroutine(_audioManager.FadeOutBGM(0,1));
			gateBGM.Play();
			yield return new WaitForSeconds(animStartDelay);
			anim.Play();
			gateOpenAudio.Play();
		}
	}
}
