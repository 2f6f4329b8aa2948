using UnityEngine;

[System.Serializable]
public class EBYS_DashAnticipation : MonoBehaviour 
{	
	// object components
	
	Enemy_BossYao bossYao_;
	EBYS_Dash ebys_dash;
	
	// FSM variables
	bool inMecanimState_;
	Vector3 startPos_;
	Vector3 destPos_;
	float offsetY_;
	
	// Reference variables
	EnemyBossYaoStates prevState_;
	
	
	// Use this for initialization
	public EBYS_DashAnticipation () {
		offsetY_ = 5.0f;
	}
	
	public void Start () 
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));

		// Declare FSM state
		// void fsmState(){} to set and update variables
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_DashAnticipation, fsmStart, fsmUpdate, fsmExit);
	}
	
	public void fsmStart()
	{
		inMecanimState_ = false;
		
		// Looked up on each entry rather than in Start, so it is set before the line below writes
		// into it.
		ebys_dash = (EBYS_Dash)GetComponent(typeof(EBYS_Dash));

		bossYao_.anim_.SetBool("IsDashing", true);
		
		startPos_ = transform.position;
		destPos_ = new Vector3(transform.position.x, transform.position.y + offsetY_, transform.position.z);
		
		// Captured on entry because fsm_.prev_ changes once this state hands over to ES_Dash.
		prevState_ = (EnemyBossYaoStates)bossYao_.fsm_.prev_;
	}
	
	public void fsmUpdate ()
	{
		// Animation

		bossYao_.FacePlayerAll(6.0f);
		
		Vector3 delta = destPos_ - startPos_;
		float mag = delta.magnitude;
		// Divides by a distance fixed at entry as offsetY_ (5), so this never divides by zero
		// unless the offset is 0.
		Vector3 dir = delta / mag;
		transform.Translate(dir * 5.0f * Time.deltaTime, Space.World);

		// Holds at the destination once the rise is done.
		if ((destPos_ - transform.position).magnitude < bossYao_.closeToPointCheckDist_)
			transform.position = destPos_;
		
		ebys_dash.prevState_ = prevState_;
		// Leaves for ES_Dash once the named animation clip has finished.
		inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.DashAnticipation_2", (int)EnemyBossYaoStates.ES_Dash);
	}
	
	public void fsmExit()
	{
	}
}
