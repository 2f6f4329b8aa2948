/*
 * Registers this object at Start in the attractor list on the player's CharIKAttraction component.
 */
using UnityEngine;

[System.Serializable]
public class IK_Attractor : MonoBehaviour{
	public float playerDistToActivate_;
	public bool enabled_;
	public Transform trans_;
	public IK_Attractor(){
		playerDistToActivate_ = 4.5f;
		enabled_ = true;
	}
	
	// Use this for initialization
	public void  Start (){
		trans_ = transform;
		// A Player-tagged object carrying CharIKAttraction must exist when Start runs;
		// playerDistToActivate_ defaults to 4.5 and enabled_ to true.
		GameObject player  = GameObject.FindWithTag ("Player");
		CharIKAttraction charIKAttraction  = player.GetComponent ("CharIKAttraction") as CharIKAttraction;
		charIKAttraction.ikAttractorList_.Push (this);
	}
	
	// Update is called once per frame
	public void  Update (){
		
	}
}
