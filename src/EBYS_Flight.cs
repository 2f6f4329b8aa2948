/*
 * Adds ES_Flight to the boss's state machine and, one frame later, makes it the starting state. On
 * entry it sets the flight animator bool and looping sound that match the boss level. On exit it
 * clears both flight bools, switches to the idle loop and stops both flight loops.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EBYS_Flight : MonoBehaviour
{
	private Enemy_BossYao bossYao_;
	
	public  virtual IEnumerator Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_Flight, fsmStart, fsmUpdate, fsmExit);
		
		// Waiting to the end of the frame lets the other state components on this object run Start
		// and register their states before OnInit selects ES_Flight.
		yield return new WaitForEndOfFrame();
		
		bossYao_.fsm_.OnInit((int)EnemyBossYaoStates.ES_Flight);
	}
	
	public virtual void fsmStart()
	{
		if (bossYao_.bossLevel_ == BossLevel.BL_Level_1)
		{
			bossYao_.anim_.SetBool("Flight", true);
			bossYao_.sfxManager_.PlayLoop("YaoFly");
		}
		else if (bossYao_.bossLevel_ == BossLevel.BL_Level_2)
		{
			bossYao_.anim_.SetBool("IsInjuredFlight", true);
			bossYao_.sfxManager_.PlayLoop("YaoInjuredFly");
		}
	}
	
	public virtual void fsmUpdate()
	{
		
	}
	
	public virtual void fsmExit()
	{
		bossYao_.anim_.SetBool("Flight", false);
		bossYao_.anim_.SetBool("IsInjuredFlight", false);
		bossYao_.sfxManager_.PlayLoop("YaoIdle");
		
		// Both loops are stopped because fsmExit does not check which level started one.
		bossYao_.sfxManager_.Stop("YaoInjuredFly"); bossYao_.sfxManager_.Stop("YaoFly");
	}

	public virtual void  Main (){}
}
