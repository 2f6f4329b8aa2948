/*
 * Adds ES_InjuredFlightToIdle, a transition state that keeps the boss facing the player. It resets
 * the clip-tracking flag on each entry.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_InjuredFlightToIdle : MonoBehaviour
{
	private Enemy_BossYao bossYao_;

	private bool inMecanimState_;

	public virtual void  Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_InjuredFlightToIdle, fsmStart, fsmUpdate, fsmExit);
	}
	
	public virtual void fsmStart()
	{
		// Cleared on entry so CheckAnimationFinished waits for the clip to be entered again rather
		// than reusing the previous run.
		inMecanimState_ = false;
	}
	
	public virtual void fsmUpdate()
	{
		bossYao_.FacePlayer(1.0f);
		
		// Moves to ES_Idle once the InjuredFlightToIdle clip has played through.
		inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_,"Base.InjuredFlightToIdle",(int)EnemyBossYaoStates.ES_Idle);
	}
	
	public virtual void fsmExit()
	{
	}
	
	public virtual void  Main (){}
}
