/*
 * Holds the landed boss with its knee target active and a looping sound playing, until it is hit
 * or stuckTimeMax_ seconds pass. Hit(true), called from outside, sets a flag that the next
 * fsmUpdate reads. Each hit adds to the flinchTimes_ count kept on EBYS_FlinchPhase2. Once that
 * count reaches phase2FlinchMax_, the count is reset and the state goes to ES_FallOnGround;
 * otherwise it goes to ES_FlinchPhase2. With no hit, it goes to ES_MeleeStuckRecover, and on exit
 * the knee target is switched off.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_MeleeStuckIdle : MonoBehaviour {
	
	// Script references
	private Enemy_BossYao bossYao_;
	private EBYS_FlinchPhase2 ebys_flinchPhase2;

	// State variables
	private float stuckTimer_;
	private bool hit_;
	
	// Parameters
	public float stuckTimeMax_;
	
	public EBYS_MeleeStuckIdle ()
	{
		stuckTimeMax_ = 4.0f;
	}
	
	//************************************************************
	// Unity Functions
	
	public void Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent (typeof (Enemy_BossYao));
		bossYao_.fsm_.AddState ((int)EnemyBossYaoStates.ES_MeleeStuckIdle, fsmStart, fsmUpdate, fsmExit);

		ebys_flinchPhase2 = (EBYS_FlinchPhase2)GetComponent (typeof (EBYS_FlinchPhase2));
	}
	
	//************************************************************
	// Global Functions
		
	public void Hit (bool val)
	{
		hit_ = val;
	}
	
	//************************************************************
	// Overridden Functions
	
	public void fsmStart ()
	{
		stuckTimer_ = 0;
		// Cleared on entry so that a Hit call from an earlier visit does not act at once.
		hit_ = false;

		ebys_flinchPhase2.kneeTarget_.Activate (true);
		ebys_flinchPhase2.kneeTarget_.EnemyTargetEnable (true);		
		
		bossYao_.sfxManager_.PlayLoop ("YaoMeleeIdle");
	}
	
	public void fsmUpdate ()
	{
		if(hit_)
		{
			bossYao_.sfxManager_.PlayOnce ("YaoWeaknessOnHit");

			ebys_flinchPhase2.flinchTimes_ ++;
				
			// flinchTimes_ persists across visits, so hits from separate landings add up; with
			// phase2FlinchMax_ at 3, the first two hits flinch and the third falls.
			if(ebys_flinchPhase2.flinchTimes_ >= bossYao_.phase2FlinchMax_)
			{
				ebys_flinchPhase2.flinchTimes_ = 0;
				bossYao_.fsm_.ChangeState ((int)EnemyBossYaoStates.ES_FallOnGround);
			}
			else
				bossYao_.fsm_.ChangeState ((int)EnemyBossYaoStates.ES_FlinchPhase2);
		}
		else
		{
			stuckTimer_ += Time.deltaTime;

			// Strictly greater, so with the default 4 s the boss recovers on the first frame after
			// 4 s have passed.
			if(stuckTimer_ > stuckTimeMax_)
			{
				bossYao_.fsm_.ChangeState ((int)EnemyBossYaoStates.ES_MeleeStuckRecover);
			}
		}
	}
	
	public void fsmExit ()
	{
		ebys_flinchPhase2.kneeTarget_.Activate (false);
		ebys_flinchPhase2.kneeTarget_.EnemyTargetEnable (false);
		
		bossYao_.sfxManager_.Stop ("YaoMeleeIdle");
	}
	
}
