/*
 * Lowers or raises the boss straight to the height stopY_ at landSpeed_, keeping x and z, then
 * switches to ES_Idle. The dashing animation flag stays set for the whole state.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_DashLand : MonoBehaviour 
{	
	// object components
	
	Enemy_BossYao bossYao_;
	
	// Inspector variables
	public float landSpeed_;
	public float stopY_;

	// FSM variables
	Vector3 destPosition_;
	
	
	// Use this for initialization
	public EBYS_DashLand()
	{
		landSpeed_ = 5.0f;
		stopY_ = 44.0f;
	}
	
	public void Start () 
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_DashLand, fsmStart, fsmUpdate, fsmExit);
	}
	
	public void fsmStart()
	{
		bossYao_.anim_.SetBool("IsDashing", true);
		
		destPosition_ = new Vector3(transform.position.x, stopY_, transform.position.z);
	}
	
	public void fsmUpdate ()
	{
		Vector3 delta = destPosition_ - transform.position;
		float mag = delta.magnitude;
		Vector3 dir = delta / mag;
		transform.Translate(dir * landSpeed_ * Time.deltaTime, Space.World);
		
		// mag is measured before this frame's move. Within closeToPointCheckDist_ the boss snaps
		// onto the destination.
		if (mag < bossYao_.closeToPointCheckDist_)
		{
			transform.position = destPosition_;
			bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Idle);
		}
	}
	
	public void fsmExit()
	{
		bossYao_.anim_.SetBool("IsDashing", false);
	}
}
