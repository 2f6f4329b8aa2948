using UnityEngine;

[System.Serializable]
public class FlameWallCollHit : MonoBehaviour {
	
	private CharController playerController_;
	private float knockbackForce_ = 6.0f;
	public bool knockDown_ = false;	

	// Use this for initialization
	public virtual void Start () {
		var player = GameObject.FindWithTag("Player");
		playerController_ = player.GetComponent("CharController") as CharController;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}
	
	public virtual void OnCollisionEnter( Collision other ) {
		// Knocks the player back along the wall's forward direction on the flat plane, and only if
		// the player is not already hit or flinching (the player has no dead state).
		if (other.gameObject.CompareTag ("Player") && !playerController_.GotHit () && (playerController_.fsm_.curr_ != (int)PlayerStates.PS_Flinch)) {
			Vector3 dir = transform.forward;
			dir.y = 0;
			dir.Normalize ();
			playerController_.GotHit (knockDown_, dir, knockbackForce_);
		}		
	}
	
	public virtual void Main()
	{
	}
}
