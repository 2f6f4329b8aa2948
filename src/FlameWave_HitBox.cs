/*
 * Hurts the player standing inside a flame-wave trigger. While enabled_ is set and timer_ has
 * reached reloadTime_, a player in the trigger is knocked back horizontally away from the box and
 * the timer restarts. When bossYao_ is set, the player comes from the boss and is skipped while
 * already hit or flinching; otherwise the CharController is read from the collider.
 */
using UnityEngine;

[System.Serializable]
public class FlameWave_HitBox : MonoBehaviour {
	
	/// <summary>
	/// Never read.
	/// </summary>
	private bool hitPlayer_ = false;
	/// <summary>
	/// Starts at 0, so the first hit can land only reloadTime_ seconds after spawn.
	/// </summary>
	private float timer_ = 0.0f;
	[System.NonSerialized]
	public Enemy_BossYao bossYao_ = null;
	public bool enabled_ = false;
	public float knockbackForce_ = 8.0f;
	[System.NonSerialized]
	public float reloadTime_ = 1.0f;
	public bool knockDown_ = false;
		
	// Use this for initialization
	public virtual void Start () {
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// Update timer
		if (timer_ < reloadTime_)
			timer_ += Time.deltaTime;
	}
	
	public virtual void EnableHitBox( bool enabled )
	{
		enabled_ = enabled;
		// Toggles the collider on this same GameObject, so no trigger callbacks arrive while the
		// hit box is disabled.
		collider.enabled = enabled_;
	}
	
	public virtual void OnTriggerExit( Collider other ) {
	}
	
	public virtual void OnTriggerEnter( Collider other ) {
	}
	
	public virtual void OnTriggerStay( Collider other ) {
		var dir = new Vector3();
		if (bossYao_) {
			// Check if it's player in boss fight
			if (enabled_ && timer_ >= reloadTime_) {
				if (other.gameObject.CompareTag ("Player") && !bossYao_.playerController_.GotHit () && (bossYao_.playerController_.fsm_.curr_ != (int)PlayerStates.PS_Flinch)) {
					// Pushes away from the box centre, flattened so the knockback stays on the
					// ground plane.
					dir = bossYao_.playerTrans_.position - transform.position;
					dir.y = 0;
					dir.Normalize ();
					bossYao_.playerController_.GotHit (knockDown_, dir, knockbackForce_);
					// Resetting limits hits to one per reloadTime_, which is 1 s by default.
					timer_ = 0;				
				}
			}
		}
		else {
			// Check if it's player in boss fight
			if (enabled_ && timer_ >= reloadTime_) {
				if (other.gameObject.CompareTag ("Player")) {
					dir = other.gameObject.transform.position - transform.position;
					dir.y = 0;
					dir.Normalize ();
					(other.gameObject.GetComponent(typeof(CharController)) as CharController).GotHit (knockDown_, dir, knockbackForce_);
					timer_ = 0;
				}
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
