/*
 * Runs a gallery banner that enables its target components on Fire2, but only once the mural it
 * shows has been unlocked in the save data. It uses no fire. Until CheckUnlockedStatus confirms
 * the unlock, entering the trigger shows lockedSub. After that it shows subtitle, for fadeTime and
 * duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeavenBannerBtn : MonoBehaviour {
	public bool unlocked = false;
	public List<Behaviour> targetComponents = new List<Behaviour>();	// NOTE: ENSURE IT IS INITIALLY DISABLED
	public bool reuseable = true;
	public int muralNum = 0;
	
	public string subtitle = "default subtitle";
	public string lockedSub = "Find this mural in level 1 to unlock it.";
	public float fadeTime = 1f;
	public float duration = 3f;
	string txtDisplay;
	SubtitleManager subMgr;
	
	bool inrange = false;
	bool used = false;
	
	public virtual void Awake () {
	}

	public virtual void Start () {
		txtDisplay = lockedSub;
		StartCoroutine(CheckUnlockedStatus());
		subMgr = SubtitleManager.GetInstance();
	}
	
	public virtual void Update () {
		if (inrange) {
			if(reuseable || !used) {
				if (Input.GetButtonUp("Fire2") && unlocked) {			
					UseButton();
				}
			}
		}
	}
	
	public virtual void UseButton()
	{
		for(int i = 0; i < targetComponents.Count; ++i) {
			targetComponents[i].enabled = true;
			used = true;
		}
	}
	
	public virtual void OnTriggerEnter(Collider collData) {
		if(collData.gameObject.CompareTag("Player")) {
			inrange = true;
		
			subMgr.ShowSubtitle(txtDisplay, fadeTime, duration);
		}
	}
	
	public virtual void OnTriggerExit(Collider collData) {
		if(collData.gameObject.CompareTag("Player")) {
			inrange = false;
		
			subMgr.EndSubtitle(fadeTime);
		}
	}
	
	public virtual IEnumerator CheckUnlockedStatus()
	{
		// This waits whole frames, because SaveSystem.current may not exist yet when Start runs.
		while(SaveSystem.current == null) //wait until until save system is Awake()-ed
			yield return null;
		
		// An out-of-range muralNum leaves the banner locked. For example, muralNum 2 with an array
		// of length 2 stays locked.
		if(muralNum >= 0 && muralNum < SaveSystem.current.saveInfo.unlockedMurals.Length)
			if(SaveSystem.current.saveInfo.unlockedMurals[muralNum])
			{
				unlocked = true;
				txtDisplay = subtitle;
			}
			else
				unlocked = false;
		yield return null;
	}
}
