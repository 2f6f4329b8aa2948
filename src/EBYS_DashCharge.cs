/*
 * Runs a charging swoop at the player. On entry the swoop starts offsetHeight_ above the boss and
 * aims at the player's position at that moment. Each frame the boss moves along that fixed line at
 * dashSpeed_ and spawns gust particles on a timer. When it drops below hitY_ it is clamped to that
 * height and handed to ES_DashLand.
 */
using UnityEngine;

/// <summary>
/// Holds the gust particle settings. gustTimer_ is runtime-only and counts down to the next spawn.
/// </summary>
[System.Serializable]
public class EBYS_DashChargeParticles
{
	// Motion Particle Holder

	public Transform prefabGustParticles_;
	public float gustParticleInterval_;
	[System.NonSerialized]
	public float gustTimer_;
	
	public EBYS_DashChargeParticles()
	{
		gustParticleInterval_ = 0.05f;
		// Starts full, so the first gust appears one interval after the charge begins.
		gustTimer_ = gustParticleInterval_;
	}
}

[System.Serializable]
public class EBYS_DashCharge : MonoBehaviour 
{	
	// object components
	
	Enemy_BossYao bossYao_;
	
	// FSM variables
	Vector3 attackPosition_;
	Vector3 attackFromPosition_;
	bool inFSMState_;
	bool hitPlayer_;
	float offsetHeight_;
	
	public EBYS_DashChargeParticles particles_;
	
	// Inspector variables
	public float dashSpeed_;
	public float knockbackForce_;
	public float hitY_;

	
	public EBYS_DashCharge()
	{
		offsetHeight_ = 7.0f;
		particles_ = new EBYS_DashChargeParticles();
		
		dashSpeed_ = 100.0f;
		knockbackForce_ = 8.0f;
		hitY_ = 38.0f;
	}

	
	// Use this for initialization
	public void Start () 
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_DashCharge, fsmStart, fsmUpdate, fsmExit);
	}
	
	public void fsmStart()
	{
		attackPosition_ = bossYao_.playerTrans_.position;
		// Raising the start point makes the line slope more steeply downward. For example, with
		// the boss at y 50 and the player at 40, the line runs from 57 to 40.
		attackFromPosition_ = new Vector3(transform.position.x, transform.position.y + offsetHeight_, transform.position.z);
		
		collider.enabled = true;
		inFSMState_ = true;
		hitPlayer_ = false;
		
		transform.LookAt(attackPosition_);
		transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
	}
	
	public void fsmUpdate ()
	{
		// Animation
		
		Vector3 delta = attackPosition_ - attackFromPosition_;
		float mag = delta.magnitude;
		// Both end points are fixed at entry, so dir is the same every frame of the charge.
		Vector3 dir = delta / mag;
		transform.Translate(dir * dashSpeed_ * Time.deltaTime, Space.World);
		
		// hitY_ works as a floor. Crossing it ends the swoop, and the boss is placed exactly at
		// that height.
		if (transform.position.y < hitY_)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
			transform.position = new Vector3(transform.position.x, hitY_, transform.position.z);
			
			// The swoop ends on the floor, and the boss lands.
			attackFromPosition_.y -= offsetHeight_;
			bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_DashLand);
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
	}
	
	public void OnCollisionEnter(Collision collInfo)
    {
		// Hits only while this state is active, at most once per charge, and never while GotHit()
		// reports true.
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
