using UnityEngine;

/// <summary>
/// Starts the assigned source every time this object or component is enabled, not just the first
/// time.
/// </summary>
public class PlayAudioOnEnabled : MonoBehaviour {

	public AudioSource audioSource;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable() {
		audioSource.Play();
	}
}
