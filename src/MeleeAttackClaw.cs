/*
 * A claw hitbox that knocks the player back once each time it is armed. Active arms or disarms it
 * and toggles its collider with it. Arrows are made to pass through. enemyTrans_ and
 * knockbackForce_ must be set by the owner before a hit.
 */
using UnityEngine;

[System.Serializable]
public class MeleeAttackClaw : MonoBehaviour
{
	private CharController playerController_;
	public bool active_;
	
	[System.NonSerialized]
	public Transform enemyTrans_;
	[System.NonSerialized]
	public float knockbackForce_;
	
	
	public virtual void  Start ()
	{
		GameObject playerObj = GameObject.FindWithTag("Player");
		playerController_ = playerObj.GetComponent("CharController") as CharController;
	}
	
	public virtual void  Update ()
	{
		
	}
	
	public virtual void  Active ( bool val  )
	{
		active_ = val;
		// The collider follows the flag, so a disarmed claw gets no collision callbacks at all.
		collider.enabled = active_;
	}
	
	public virtual  void  OnCollisionExit ( Collision collInfo  ){}
	
	public virtual void  OnCollisionEnter ( Collision collInfo  )
	{
		if (collInfo.collider.CompareTag("Arrow"))
			Physics.IgnoreCollision(collider, collInfo.collider, true);
		
		if (active_ && collInfo.collider.CompareTag("Player"))
		{
			// Only one hit lands per arming, since Active(false) runs right after. If the player
			// is already hit or flinching, collision with that collider is ignored from then on.
			if (!playerController_.GotHit() && playerController_.fsm_.curr_ != (int)PlayerStates.PS_Flinch)
			{
				// Knockback points from the enemy toward the player and is normalized, so only
				// knockbackForce_ sets its strength.
				Vector3 knockbackDir = playerController_.transform.position-enemyTrans_.position;
				playerController_.GotHit(true, knockbackDir.normalized, knockbackForce_);
				Active(false);
			}
			else
				Physics.IgnoreCollision(collider, collInfo.collider, true);
		}
	}
	
	public virtual  void  OnCollisionStay ( Collision collInfo  ){}
	
	public virtual void  Main (){}
}
