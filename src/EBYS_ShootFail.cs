/*
 * Adds ES_ShootFail, played when a fireball fails. It raises FireBallFailed, plays the fail sound
 * and spawns smoke at the fireball spawner from EBYS_ShootFireball. The boss bobs until the clip
 * ends. On level 1 it then returns to flight. On other levels it goes to ES_FlinchPhase1 and tells
 * EBYS_Hover to begin with a minion spawn.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_ShootFail : MonoBehaviour
{
	private Enemy_BossYao bossYao_;
	
	private EBYS_Hover ebys_hover;
	
	private bool inMecanimState_;
	
	private EBYS_ShootFireball ebys_shootFireball;
	
	public Transform prefabSmokeParticles_;
	
	private float startY_;
	private bool sinTimerIncreasing_ = true;
	private float sinTimer_;
	private float bobWaveSpeed_ = 1.5f;
	private float bobWaveMagnitude_ = 1f;
	
	public virtual void  Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		ebys_hover = (EBYS_Hover)GetComponent(typeof(EBYS_Hover));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_ShootFail, fsmStart, fsmUpdate, fsmExit);
		ebys_shootFireball = (EBYS_ShootFireball)GetComponent(typeof(EBYS_ShootFireball));
	}
	
	public virtual void fsmStart()
	{
		inMecanimState_ = false;
		bossYao_.anim_.SetBool("FireBallFailed", true);
		bossYao_.sfxManager_.PlayOnce("YaoShootFail");
		
		// Parenting the smoke to the spawner makes it follow the spawner as the boss moves.
		Transform smokeInst = (Transform)Instantiate(prefabSmokeParticles_, ebys_shootFireball.fireballSpawnerTrans_.position, Quaternion.Euler(0,0,0));
		smokeInst.parent = ebys_shootFireball.fireballSpawnerTrans_;
		
		bossYao_.sfxManager_.PlayLoop("YaoIdle");
		
		startY_ = transform.position.y;
		sinTimer_ = 0;
		sinTimerIncreasing_ = true;
	}
	
	public virtual void fsmUpdate()
	{
		BobVertically();
		
		// Level 1 goes back to Flight. Other levels set startWithSpawnMinion_ and go to ES_FlinchPhase1
		// instead.
		if (bossYao_.bossLevel_ == BossLevel.BL_Level_1)
			inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_,"Base.FireBall Fail",(int)EnemyBossYaoStates.ES_Flight);
		else
		{
			// This is set on every frame of the failure, not only once.
			ebys_hover.startWithSpawnMinion_ = true;
			inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_,"Base.FireBall Fail",(int)EnemyBossYaoStates.ES_FlinchPhase1);
		}
			
	}
	
	public virtual void fsmExit()
	{
		bossYao_.anim_.SetBool("FireBallFailed", false);
		
		// On level 1 Flight is raised here so the animator is already flying when ES_Flight
		// starts.
		if (bossYao_.bossLevel_ == BossLevel.BL_Level_1)
			bossYao_.anim_.SetBool("Flight", true);
		
		bossYao_.sfxManager_.Stop("YaoIdle");
	}
	
	/// <summary>
	/// Same ping-pong as the other states: the timer runs between 0 and about PI/2, giving a rise
	/// of up to 1 unit above the entry height.
	/// </summary>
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
