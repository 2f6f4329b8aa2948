/*
 * Arrow weak spot tied to the boss's melee-stuck idle state. Enemy must be given the boss first to
 * fetch EBYS_MeleeStuckIdle and the particles. Activating makes the target damageable and drops
 * the boss shield; an arrow striking it while active reports a hit and deactivates it, which
 * raises the shield again.
 */
using UnityEngine;

[System.Serializable]
public class KneeTarget_BossYao : MonoBehaviour
{
	[System.NonSerialized]
	public Enemy_BossYao enemy_;
	[System.NonSerialized]
	public Transform weakSpotTrans_ = null;
	
	private ParticleSystem weakSpotParticles_ = null;
	
	private EBYS_MeleeStuckIdle ebys_meleeStuckIdle;
	private EnemyTarget enemyTarget_;
	
	public bool active_ = false;
	
	
	public virtual void Start()
	{
		enemyTarget_ = GetComponent(typeof(EnemyTarget)) as EnemyTarget;
	}
	
	public virtual void Activate( bool active )
	{
		active_ = active;
		// The EnemyTarget stays enabled; only its invincibility flips.
		enemyTarget_.invincible_ = !active_;
		if (weakSpotParticles_) weakSpotParticles_.active = active_;
		enemy_.ActivateShield (!active_);
	}
	
	public virtual void Enemy( Enemy_BossYao val ) {
		enemy_ = val;
		ebys_meleeStuckIdle = enemy_.GetComponent(typeof(EBYS_MeleeStuckIdle)) as EBYS_MeleeStuckIdle;
		if( weakSpotTrans_ ) {
			weakSpotParticles_ = weakSpotTrans_.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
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
			// Reports the hit before Activate(false) restores the shield.
			ebys_meleeStuckIdle.Hit( true );
			Activate (false);
		}
	}
	
	public virtual void OnCollisionStay( Collision collInfo ) {
	}
	
	
	public virtual void Main()
	{
	}
}
