/*
 * Two-particle arrow weak spot tied to the boss's fireball-return state. Enemy must be given the
 * boss first, because it fetches EBYS_ShootFireballReturn and both particle systems. Activating
 * enables targeting, shows both effects and drops the boss shield; deactivating reverses all
 * three. An arrow striking it while active reports a hit and deactivates it.
 */
using UnityEngine;

[System.Serializable]
public class HeadTarget_BossYao : MonoBehaviour
{
	[System.NonSerialized]
	public Enemy_BossYao enemy_;
	[System.NonSerialized]
	public Transform weakSpotTrans1_ = null;
	[System.NonSerialized]
	public Transform weakSpotTrans2_ = null;
	
	private ParticleSystem weakSpotParticles1_ = null;
	private ParticleSystem weakSpotParticles2_ = null;
	
	private EBYS_ShootFireballReturn ebys_shootFireballReturn;
	private EnemyTarget enemyTarget_;
	
	public bool active_ = false;
	
	
	public virtual void Start()
	{
		enemyTarget_ = GetComponent(typeof(EnemyTarget)) as EnemyTarget;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Activate( bool active )
	{
		active_ = active;
		// Switches enabled_ on the EnemyTarget, where the halo and knee targets switch
		// invincible_.
		enemyTarget_.enabled_ = active_;
		// Only the first system is checked, so both weak-spot transforms must be set together or
		// neither.
		if (weakSpotParticles1_) {
			weakSpotParticles1_.active = active_;
			weakSpotParticles2_.active = active_;
		}
		// The shield always mirrors the target: down while vulnerable, back up once deactivated.
		enemy_.ActivateShield (!active_);
	}
	
	public virtual void Enemy( Enemy_BossYao val ) {
		enemy_ = val;
		ebys_shootFireballReturn = enemy_.GetComponent(typeof(EBYS_ShootFireballReturn)) as EBYS_ShootFireballReturn;
		if( weakSpotTrans1_ ) {
			weakSpotParticles1_ = weakSpotTrans1_.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
			weakSpotParticles2_ = weakSpotTrans2_.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
			weakSpotParticles1_.active = false;
			weakSpotParticles2_.active = false;
		}
	}
	
	public virtual void OnCollisionExit( Collision collInfo ) {
	}
	
	public virtual void OnCollisionEnter( Collision collInfo ) {
		if (active_ && collInfo.collider.CompareTag("Arrow")) {
			// A hit passes true to EBYS_ShootFireballReturn.Hit and then raises the shield again
			// through Activate(false).
			ebys_shootFireballReturn.Hit( true );
			Activate (false);
		}
	}
	
	public virtual void OnCollisionStay( Collision collInfo ) {
	}
	
	
	public virtual void Main()
	{
	}
}
