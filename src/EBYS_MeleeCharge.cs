/*
 * Dives the boss in a straight line at the player position captured on entry, at meleeChargeSpeed_
 * units per second. When its height drops below hitY_, it is set to hitY_, keeps only its yaw, and
 * the state changes to ES_MeleeStuck. While the state is active, gust particles are spawned on a
 * timer, and the collider, enabled only between fsmStart and fsmExit, lands at most one knockback
 * on the player per charge.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_MeleeChargeParticles 
{
	public Transform prefabGustParticles_;
	public float gustParticleInterval_;
	/// <summary>
	/// Not serialized and not reset on entry, so the countdown carries over from one charge to the
	/// next.
	/// </summary>
	[System.NonSerialized]
	public float gustTimer_;
	
	public EBYS_MeleeChargeParticles()
	{
		gustParticleInterval_ = 0.05f;
		gustTimer_ = gustParticleInterval_;
	}
}

[System.Serializable]
public class EBYS_MeleeCharge : MonoBehaviour {
	
	// Script references
	private Enemy_BossYao bossYao_;
	
	// State variables
	private bool inFSMState_;
	private bool hitPlayer_;
	private Vector3 startPos_;

	private Vector3 attackPosition_;
	
	// Parameters
	public EBYS_MeleeChargeParticles particles_;
	
	public float meleeChargeSpeed_;
	public float knockbackForce_;
	public float hitY_;
	
	[System.NonSerialized]
	public float offsetHeight_;
	
	public EBYS_MeleeCharge ()
	{
		particles_ = new EBYS_MeleeChargeParticles();

		meleeChargeSpeed_ = 80.0f;
		knockbackForce_ = 5.0f;
		hitY_ = 42.0f;
		offsetHeight_ = 0.8f;
	}
	
	//************************************************************
	// Unity Functions
	
	public void Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent (typeof (Enemy_BossYao));
		bossYao_.fsm_.AddState ((int)EnemyBossYaoStates.ES_MeleeCharge, fsmStart, fsmUpdate, fsmExit);
	}
	
	//************************************************************
	// Overridden Functions
	
	public void fsmStart ()
	{
		// cache attack position of player
		attackPosition_ = bossYao_.playerTrans_.position;

		// collider must be set true at start or wrong exiting trajectory
		collider.enabled = true;

		inFSMState_ = true;	
		hitPlayer_ = false;
		transform.LookAt (attackPosition_);

		Vector3 eulerAngles;
		Quaternion fixedRotation;
		// Only the yaw is kept after LookAt, so a player below the boss makes it turn toward them
		// but not tilt down.
		eulerAngles = new Vector3(0,transform.rotation.eulerAngles.y,0);
		fixedRotation = transform.rotation;
		fixedRotation.eulerAngles = eulerAngles;
		transform.rotation = fixedRotation;

		// The dive direction runs from this point, 0.8 units above the boss, to attackPosition_.
		// Both ends are fixed on entry, so the direction stays the same for the whole charge.
		startPos_ = new Vector3(transform.position.x, transform.position.y + offsetHeight_, transform.position.z);

		// stop idle
		bossYao_.sfxManager_.Stop ("YaoIdle");
	}

	public void fsmUpdate ()
	{
		// calculate direction of charge
		Vector3 direction = attackPosition_ - startPos_;
		float magnitude = direction.magnitude;
		Vector3 normal = direction / magnitude;

		// At 80 units per second and 60 frames per second, each step is about 1.33 units.
		transform.Translate (normal * meleeChargeSpeed_ * Time.deltaTime, Space.World);

		// hitY_ is an absolute world height (42 by default), not measured from startPos_.
		if(transform.position.y < hitY_)
		{
			Vector3 eulerAngles;
			Quaternion fixedRotation;
			eulerAngles = new Vector3(0,transform.rotation.eulerAngles.y,0);
			fixedRotation = transform.rotation;
			fixedRotation.eulerAngles = eulerAngles;
			transform.rotation = fixedRotation;

			transform.position = new Vector3(transform.position.x, hitY_, transform.position.z);
			bossYao_.fsm_.ChangeState ((int)EnemyBossYaoStates.ES_MeleeStuck);			
		}	

		// Spawn gust trails at intervals
		if(particles_.gustTimer_ <= 0)
		{
			// A gust is spawned once the timer has been counted down from gustParticleInterval_ to
			// zero or below, and then the timer is reset.
			particles_.gustTimer_ = particles_.gustParticleInterval_;
			bossYao_.CreateParticles (particles_.prefabGustParticles_, bossYao_.particlePrefabs_.genericParticleOffsetY_, Quaternion.LookRotation (transform.forward));
		}
		else
			particles_.gustTimer_ -= Time.deltaTime;
	}

	public void fsmExit ()
	{
		// inFSMState_ and the disabled collider keep collisions outside the charge from hitting
		// the player.
		collider.enabled = false;
		inFSMState_ = false;
	}

	public void OnCollisionEnter (Collision collInfo)
	{
		if(inFSMState_)
		{
			// The player is skipped while GotHit() reports true, and after the first hit of this
			// charge.
			if(!hitPlayer_ && (collInfo.collider.CompareTag ("Player") && !bossYao_.playerController_.GotHit ()))
			{
				// calculate knockback direction, based on forward of Yao for now
				Vector3 normal = transform.position - startPos_;
				normal.Normalize();
				normal.y = 0;

				// give knockback according to boss_yao forward
				bossYao_.playerController_.GotHit (true, transform.forward, knockbackForce_);

				// Setting the flag and disabling the collider stops a second knockback during the
				// same charge.
				hitPlayer_ = true;
				collider.enabled = false;
			}
		}
	}
}
