/*
 * Lowers the boss over hoverDownTime_ seconds from its height at entry to the y of EBYS_Idle's
 * fromVec_. On completion it places the boss exactly at that height, syncs the boss's oriY_ to it,
 * and switches to ES_Idle.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_HoverDown : MonoBehaviour 
{	
	// object components
	
	Enemy_BossYao bossYao_;
	EBYS_Idle ebys_idle;
	
	
	// FSM variables
	float oriY_;
	float startTime_;
	public float hoverDownTime_;
	
	

	// Use this for initialization
	public EBYS_HoverDown ()
	{
		hoverDownTime_ = 3.0f;
	}
	
	public void Start () 
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		
		// Declare FSM state
		// void fsmState(){} to set and update variables
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_HoverDown, fsmStart, fsmUpdate, fsmExit);
		
		ebys_idle = (EBYS_Idle)GetComponent(typeof(EBYS_Idle));
	}
	
	public void fsmStart ()
	{
		oriY_ = transform.position.y;
		
		startTime_ = Time.time;
		
		bossYao_.anim_.SetBool("ReturnToIdle", true);
	}
	
	public void fsmUpdate ()
	{
		// A fraction of the total time. For example, 1.5 s into a 3 s descent gives 0.5, which
		// places the boss halfway between the two heights.
		float elapsedSinceStart = (Time.time - startTime_) / hoverDownTime_;

		// completed, change to next state
		if (elapsedSinceStart >= 1)
		{
			// The final frame sets the height exactly rather than interpolating, so the boss ends
			// on the idle height even if the last frame ran past the total time.
			transform.position = new Vector3 (transform.position.x, ebys_idle.fromVec_.y, transform.position.z);
			bossYao_.oriY_ = ebys_idle.fromVec_.y;
			bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Idle);
		}
		else
		{
			float completeFact = Mathf.Clamp01(elapsedSinceStart);
			transform.position = new Vector3 (transform.position.x, Mathf.Lerp(oriY_, ebys_idle.fromVec_.y, completeFact), transform.position.z);
		}
	}
	
	public void fsmExit()
	{
		bossYao_.anim_.SetBool("ReturnToIdle", false);
	}
}
