/*
 * Runs the boss's dash as one state of its state machine. On entry it fixes a target offsetY_
 * below the player, keeps only the horizontal heading toward it, and resets the speed. Each frame
 * the boss eases down toward that height while moving along the heading and speeding up toward
 * hmaxspeed_. Once it has moved more than maxLateralDistBeforeEnd_ sideways from where it started,
 * it passes prevState_ on to EBYS_DashReturn and switches to ES_DashReturn. Contact with the
 * player can land one hit per dash.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_Dash : MonoBehaviour 
{	
	// object components
	
	Enemy_BossYao bossYao_;
	EBYS_DashReturn ebys_dashReturn;
	
	// FSM variables
	Vector3 attackPosition_;
	Vector3 attackFromPosition_;
	/// <summary>
	/// inFSMState_ limits collision hits to this state, and hitPlayer_ limits them to one per dash.
	/// Both are reset in fsmStart.
	/// </summary>
	bool inFSMState_;
	bool hitPlayer_;
	public EBYS_DashParticles particles_;
	
	// UNTUCKED FSM variables
	Vector3 hdelta_; // moving towards
	/// <summary>
	/// Copied from hspeed_ in Start, so every dash starts again from the configured speed rather
	/// than from the last dash's top speed.
	/// </summary>
	float hspeedOri_;
	Vector3 pos_; // position to update; is Lerping
	
	// Inspector variables
	public float knockbackForce_;
	public float offsetY_;
	public float descendFactor_;
	public float hmaxspeed_;
	public float hspeed_;
	public float timeToMaxSpeed_;
	public float maxLateralDistBeforeEnd_;
	
	// Reference variables
	[System.NonSerialized]
	public EnemyBossYaoStates prevState_;

	
	/// <summary>
	/// Defaults only. Values serialized in the Inspector replace them after construction.
	/// </summary>
	public EBYS_Dash()
	{
		particles_ = new EBYS_DashParticles();
		
		knockbackForce_ = 8.0f;
		offsetY_ = -8.0f;
		descendFactor_ = 0.1f;
		hmaxspeed_ = 50;
		hspeed_ = 1;
		timeToMaxSpeed_ = 2;
		maxLateralDistBeforeEnd_ = 30.0f;
	}
	
	
	
	// Use this for initialization
	public void Start () 
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		ebys_dashReturn = (EBYS_DashReturn)GetComponent(typeof(EBYS_DashReturn));

		// Declare FSM state
		// void fsmState(){} to set and update variables
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_Dash, fsmStart, fsmUpdate, fsmExit);
		
		hspeedOri_ = hspeed_;
	}
	
	public void fsmStart()
	{
		// SFX
		bossYao_.sfxManager_.PlayOnce("YaoDash");
		bossYao_.sfxManager_.PlayOnce("YaoOnHit");

		attackPosition_ = bossYao_.playerTrans_.position;
		attackPosition_.y += offsetY_;
		attackFromPosition_ = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		
		pos_ = attackFromPosition_;
		// y is zeroed, so hdelta_ holds only the horizontal heading. The height is handled
		// separately by the Lerp in fsmUpdate.
		hdelta_ = attackPosition_ - attackFromPosition_;
		hdelta_.y = 0;
		hspeed_ = hspeedOri_;
		
		collider.enabled = true;
		inFSMState_ = true;
		hitPlayer_ = false;
		
		bossYao_.anim_.SetBool("IsDashing", true);
		transform.LookAt(attackPosition_);
		// Keeps only the yaw from LookAt, so the boss faces the target without tilting down toward
		// it.
		transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
	}
	
	public void fsmUpdate ()
	{
		// towards planar
		pos_.y = Mathf.Lerp(pos_.y, attackPosition_.y, descendFactor_);
		 		
		// untucked version
		hdelta_ = hdelta_.normalized * hspeed_ * Time.deltaTime;
		// hdelta_ is renormalized every frame, so its direction stays fixed and only its length
		// changes with the current speed. The Lerp above closes 10% of the remaining height gap
		// each frame, for example 8 to 7.2 to 6.48.
		pos_ += hdelta_;
		
		
		// Snaps to the target height and levels the boss once the gap is negligible. Until then
		// the boss turns slowly toward its direction of travel.
		if (Mathf.Abs(attackPosition_.y - pos_.y) < float.Epsilon)
		{
			pos_.y = attackPosition_.y;
			transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
		}
		else
		{
			// smooth rotation, slowly
			Quaternion newQuat = Quaternion.LookRotation((pos_ - transform.position).normalized);
			transform.rotation = Quaternion.Slerp(transform.rotation, newQuat, Time.deltaTime * 0.7f);
		}

		transform.position = pos_;
		
		// Accelerate
		if (hspeed_ < hmaxspeed_)
			hspeed_ += (hmaxspeed_ / timeToMaxSpeed_) * Time.deltaTime;
		else
			hspeed_ = hmaxspeed_;

		// Distance from spawn position
		// Flatten
		Vector3 dist1 = new Vector3(transform.position.x, 0, transform.position.z);
		Vector3 dist2 = new Vector3(attackFromPosition_.x, 0, attackFromPosition_.z);
		// Horizontal distance only, so the descent does not count toward ending the dash.
		float dist = (dist1 - dist2).magnitude;
		if (dist > maxLateralDistBeforeEnd_)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));

			// FSM
			ebys_dashReturn.prevState_ = prevState_;
			bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_DashReturn);
		}
		
		
		// particle
		if (particles_.gustTimer_ <= 0)
		{
			particles_.gustTimer_ = particles_.gustParticleInterval_;
			bossYao_.CreateParticles(particles_.prefabGustParticles_, bossYao_.particlePrefabs_.genericParticleOffsetY_, Quaternion.LookRotation(transform.forward));
		}
		else
		{
			particles_.gustTimer_ -= Time.deltaTime;
		}
	}
	
	public void fsmExit()
	{
		collider.enabled = false;
		inFSMState_ = false;

		bossYao_.anim_.SetBool("IsDashing", false);
	}
	
	public void OnCollisionEnter(Collision collInfo)
    {
		// GotHit() with no arguments is queried first, so a player already reported as hit is
		// skipped. The knockback direction is flattened to a horizontal unit vector.
		if (inFSMState_ && !hitPlayer_ && collInfo.collider.CompareTag("Player") && !bossYao_.playerController_.GotHit())
		{
			Vector3 direction = bossYao_.playerTrans_.position - transform.position;
			direction.y = 0;
			direction.Normalize();
			
			bossYao_.playerController_.GotHit(true, direction, knockbackForce_);
			hitPlayer_ = true;
		}
	}
}
