using UnityEngine;

public class PlaySoundOnTrigger : MonoBehaviour {

	public AudioSource[] audioSourceList;
	public bool repeat;

	private bool _canPlay = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag == "Player" && _canPlay){
			// Without repeat, the first player entry disables every later play.
			if(!repeat) _canPlay = false;
			for (int x=0; x<audioSourceList.Length; x++) {
				AudioSource a = audioSourceList[x];
				// Sources that are already playing are skipped rather than restarted.
				if (!a.isPlaying) a.Play();
			}
		}
	}
}
