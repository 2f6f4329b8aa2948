using UnityEngine;

public class SecondVillageMusicTrigger : MonoBehaviour {
	
	public SecondVillageSwellTrigger swell;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Only arms the swell trigger; the music itself starts there.
	/// </summary>
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag == "Player") swell.canPlayMusic = true;
	}
}
