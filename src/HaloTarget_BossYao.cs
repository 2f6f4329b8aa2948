/*
 * Arrow weak spot for the boss's ground-idle phase. Enemy must be given the boss before Activate
 * or any hit, because it fetches the EBYS_GroundIdle component and the weak-spot particles.
 * Activating makes the target damageable, shows the particles and drops the boss shield; an arrow
 * striking it while active reports a hit to EBYS_GroundIdle and deactivates it.
 */
using UnityEngine;

[System.Serializable]
public class HaloTarget_BossYao : MonoBehaviour
{
	[System.NonSerialized]
	public Enemy_BossYao enemy_;
	[System.NonSerialized]
	public Transform weakSpotTrans_ = null;
	
	private ParticleSystem weakSpotParticles_ = null;
	
	private EBYS_GroundIdle ebys_groundIdle;
	private EnemyTarget enemyTarget_;
	
	public bool active_ = false;
	/// <summary>
	/// Once set, nothing here clears it again.
	/// </summary>
	private bool hit_ = false;
	
	
	public virtual void Start()
	{
		enemyTarget_ = GetComponent(typeof(EnemyTarget)) as EnemyTarget;
	}
	
	public virtual void Activate( bool active )
	{
		active_ = active;
		enemyTarget_.invincible_ = !active_;
		if (weakSpotParticles_) weakSpotParticles_.active = active_;
		// After a hit, deactivating leaves the shield down instead of raising it again.
		if (!hit_)
			enemy_.ActivateShield (!active_);
		else
			enemy_.ActivateShield (false);
	}
	
	public virtual void Enemy( Enemy_BossYao val ) {
		enemy_ = val;
		ebys_groundIdle = enemy_.GetComponent(typeof(EBYS_GroundIdle)) as EBYS_GroundIdle;
		if( weakSpotTrans_ ) {
			weakSpotParticles_ = weakSpotTrans_.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
			// Particles stay hidden until Activate(true).
			weakSpotParticles_.active = false;
		}
	}
	
	public virtual void EnemyTargetEnable( bool enabled ) {
		enemyTarget_.enabled_ = enabled;
	}
	
	public virtual void OnCollisionExit( Collision collInfo ) {
	}
	
	public virtual void OnCollisionEnter( Collision collInfo ) {
		if( active_ && collInfo.collider.CompareTag("Arrow") )
		{
			ebys_groundIdle.Hit( true );
			hit_ = true;
			Activate (false);
		}
	}
	
	public virtual void OnCollisionStay( Collision collInfo ) {
	}
	
	
	public virtual void Main()
	{
	}
}
