using UnityEngine;

public class PlaySoundOnCollision : MonoBehaviour {

	public AudioSource audioSource;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Only collisions with the "Player" tag play, and a sound already playing is not restarted.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == "Player")	
			if (!audioSource.isPlaying) audioSource.Play();
	}
}
