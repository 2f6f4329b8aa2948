/*
 * Shows a subtitle through the shared manager when any collider enters and fades it out when one
 * leaves. A non-repeating box shows its subtitle only once, but each exit still calls EndSubtitle.
 */
using UnityEngine;

public class SubtitleTriggerBox : MonoBehaviour {
	bool canTrigger = true;
	private SubtitleManager _subtitleManager;
	public bool repeat;
	public string subtitleToShow = "default subtitle";
	public float fadeTime = 1f;
	public float duration = 3;

	// Use this for initialization
	void Start () {
		_subtitleManager = SubtitleManager.GetInstance();
	}
	
	void OnTriggerEnter (Collider other) {
		if(canTrigger){
			_subtitleManager.ShowSubtitle(subtitleToShow, fadeTime, duration);
			if (!repeat)
				canTrigger = false;
		}
	}

	void OnTriggerExit(Collider other){
		_subtitleManager.EndSubtitle(fadeTime);
	}
}
