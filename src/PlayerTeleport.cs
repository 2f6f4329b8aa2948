/*
 * Moves the Player-tagged object to this object's position, either at Start or after a countdown,
 * and hides this renderer when it fires.
 */
using UnityEngine;

[System.Serializable]
public class PlayerTeleport : MonoBehaviour{
	public bool enabled_;
	public float	delayedTeleportTime_;
	public PlayerTeleport(){
		enabled_ = true;
		delayedTeleportTime_ = -1;		
	}
		

	
	// Use this for initialization
	public void  Start (){
		if ( ! ( delayedTeleportTime_  >=  0 ) ) {
			TeleportPlayer ();
		}
	}
	
	// Update is called once per frame
	public void  Update (){
		// A positive delay counts down, so 2 fires after about two seconds and -1 then stops
		// repeats; a delay of exactly 0 never fires.
		if ( ! ( delayedTeleportTime_  <=  0 ) ) {
			delayedTeleportTime_ -= Time.deltaTime;
			if ( ! ( delayedTeleportTime_  >=  0 ) ) {
				delayedTeleportTime_ = -1;
				TeleportPlayer ();
			}
		}
		
	}
	
	public void  TeleportPlayer (){
		GameObject player  = GameObject.FindWithTag ("Player");
		GetComponent<Renderer>().enabled = false;
		if ( enabled_) {
			player.transform.position = transform.position;
		}
	}
}
