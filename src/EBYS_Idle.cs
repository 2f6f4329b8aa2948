/*
 * Runs the boss's idle state: it faces the player, bobs in place and emits gust particles at a
 * fixed interval. Once shotInterval_ has passed, it either moves to another point or rolls an
 * attack. Flinch counts come from EBYS_FlinchPhase1, and reaching phase1FlinchMax_ sends the boss
 * to phase 2 before anything else happens.
 */
using UnityEngine;

[System.Serializable]

public class EBYS_IdleParticles
{
	public Transform prefabGustParticles_;
	
	public float gustParticleInterval_ = 0.05f;
	[System.NonSerialized]
	public float gustTimer_;
	
	public EBYS_IdleParticles ()
	{
		// The countdown starts full, so the first gust comes one interval after creation.
		gustTimer_ = gustParticleInterval_;
	}
}


[System.Serializable]
public class EBYS_Idle : MonoBehaviour
{
	private Enemy_BossYao bossYao_;

	private EBYS_FlinchPhase1 ebys_flinchPhase1;
	
	public EBYS_IdleParticles particles_ = new EBYS_IdleParticles();
	
	private float shotTimer_;
	private bool movedFromPoint_;
	
	[System.NonSerialized]
	public int chanceToShootFlameWave_;
	[System.NonSerialized]
	public Vector3 fromVec_;
	
	public int chanceToShootFireball_ = 70;
	public int chanceToDashCharge_ = 30;
	public int chanceToMove_ = 60;
	
	public float shotInterval_ = 2;
	
	private float startY_;
	private bool sinTimerIncreasing_ = true;
	private float sinTimer_;
	private float bobWaveSpeed_ = 1.5f;
	private float bobWaveMagnitude_ = 1f;
	
	
	public virtual void  Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_Idle, fsmStart, fsmUpdate, fsmExit);
		
		ebys_flinchPhase1 = (EBYS_FlinchPhase1)GetComponent(typeof(EBYS_FlinchPhase1));
		
		// The flame wave gets whatever share is left. With the defaults 70 and 30 it is 0.
		chanceToShootFlameWave_ = 100-chanceToShootFireball_-chanceToDashCharge_;
		// The idle height HoverDown brings the boss back to.
		fromVec_ = transform.position;
	}
	
	public virtual void fsmStart()
	{
		shotTimer_ = 0;
		collider.enabled = true;
		
	    // An idle reached from ES_MoveToPoint goes straight to attacking. Any other idle may first
	    // roll to move.
	    if (bossYao_.fsm_.prev_ == (int)EnemyBossYaoStates.ES_MoveToPoint)
			movedFromPoint_ = true;
		else
			movedFromPoint_ = false;

		
		
		bossYao_.sfxManager_.PlayLoop("YaoIdle");
		
		startY_ = transform.position.y;
		sinTimer_ = 0;
		sinTimerIncreasing_ = true;
	}
	
	public virtual void fsmUpdate()
	{
		// Checked first every frame; the switch to phase 2 ends this update, so no move or
		// attack chosen below can override it.
		if (ebys_flinchPhase1.flinchTimes_ >= bossYao_.phase1FlinchMax_)
		{
			ebys_flinchPhase1.flinchTimes_ = 0;
			bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_FlinchPhase2);
			return;
		}
		
		bossYao_.FacePlayer(6f);
		BobVertically();
		
		// The timer runs while it is within the interval. It also runs whenever the player is
		// reported hit, so no move or attack is chosen on those frames.
		if (shotTimer_ <= shotInterval_ || bossYao_.playerController_.GotHit())
			shotTimer_ += Time.deltaTime;
		else
		{
			shotTimer_ = 0;
			
			if (!movedFromPoint_)
			{
				// Random.Range with integers gives 0 to 99. With chanceToMove_ 60, rolls 0 to 59
				// move the boss. Any higher roll allows attacks from the next interval on.
				var chance = Random.Range(0, 100);
				if (chance < chanceToMove_)
					bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_MoveToPoint);
				else
					movedFromPoint_ = true;
			}
			else if (ebys_flinchPhase1.flinchTimes_ < bossYao_.phase1FlinchMax_)
			{
				chanceToShootFlameWave_ = 100-chanceToShootFireball_-chanceToDashCharge_;
				// With defaults 70/0/30, rolls 0 to 69 shoot a fireball. The flame-wave range 70
				// to 69 is empty, so rolls 70 to 99 dash.
				var chance = Random.Range(0, 100);
				if (chance < chanceToShootFireball_)
					bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_ShootFireball);
				else if (chance < (chanceToShootFireball_+chanceToShootFlameWave_))
					bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_ShootFlameWave);
				else
					bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_DashCharge);
			}
		}
		// Gust particles are spawned at a fixed interval that does not depend on the shot timer.
		if (particles_.gustTimer_ <= 0)
		{
			particles_.gustTimer_ = particles_.gustParticleInterval_;
			bossYao_.CreateParticles(particles_.prefabGustParticles_, bossYao_.particlePrefabs_.genericParticleOffsetY_, Quaternion.LookRotation(transform.forward));
		}
		else
			particles_.gustTimer_ -= Time.deltaTime;
	}
	
	public virtual void fsmExit()
	{
		// The collider is on only during idle, matching fsmStart turning it on.
		collider.enabled = false;
		bossYao_.sfxManager_.Stop("YaoIdle");
	}
	
	public virtual void BobVertically()
	{
		if (sinTimerIncreasing_)
		{
			sinTimer_ += Time.deltaTime;
			if (sinTimer_ > Mathf.PI/2)
			{
				sinTimerIncreasing_ = false;
			}
		}
		else 
		{
			sinTimer_ -= Time.deltaTime;
			if (sinTimer_ < 0)
			{
				sinTimerIncreasing_ = true;
			}
		}
		
		Vector3 bobPos = transform.position;
		bobPos.y = startY_ + (Mathf.Sin(sinTimer_*bobWaveSpeed_)*bobWaveMagnitude_);
		transform.position = bobPos;
	}
	
	public virtual void  Main (){}
}
