/*
 * Brings the boss back after a dash. With more than one patrol point in EBYS_MoveToPoint, it goes
 * to the nearest one. Otherwise it goes to the position the hover state last recorded. Each frame
 * it moves there at returnSpeed_ while facing the player, then resumes prevState_.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_DashReturn : MonoBehaviour 
{	
	// object components
	
	Enemy_BossYao bossYao_;
	EBYS_Hover ebys_hover;
	EBYS_MoveToPoint ebys_move;
	
	// FSM variables
	Vector3 destPos_;
	
	// Inspector variables
	public float returnSpeed_;
	
	// Reference variables
	[System.NonSerialized]
	public EnemyBossYaoStates prevState_;

	
	
	// Use this for initialization
	public EBYS_DashReturn () {
		returnSpeed_ = 16.0f;
	}
	
	public void Start () 
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		
		// Declare FSM state
		// void fsmState(){} to set and update variables
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_DashReturn, fsmStart, fsmUpdate, fsmExit);
		
		ebys_hover = (EBYS_Hover)GetComponent(typeof(EBYS_Hover));
		ebys_move = (EBYS_MoveToPoint)GetComponent(typeof(EBYS_MoveToPoint));
	}
	
	public void fsmStart ()
	{
		if (ebys_move.pointList_.Count > 1)
		{
			// initialize
			float minDist = 1000.0f;
			// Picks the nearest point and stores its index back into EBYS_MoveToPoint. Only points
			// closer than 1000 units can be picked, so otherwise the index keeps its earlier
			// value.
			for (int i = 0; i < ebys_move.pointList_.Count; ++i)
			{
				float thisDist = (ebys_move.pointList_[i] - transform.position).magnitude;
				if (thisDist < minDist)
				{
					minDist = thisDist;
					ebys_move.currentPointIndex_ = i;
				}
			}

			// set
			destPos_ = ebys_move.pointList_[ebys_move.currentPointIndex_];
		}
		else
		{
			// Taken when there are zero or one points. prevPosition_ is the spot where the hover
			// state last chose an action.
			destPos_ = ebys_hover.prevPosition_;
		}
	}
	
	public void fsmUpdate ()
	{
		// Animation
		
		bossYao_.FacePlayer(2.0f);
		
		Vector3 delta = destPos_ - transform.position;
		float mag = delta.magnitude;
		Vector3 dir = delta / mag;
		transform.Translate(dir * returnSpeed_ * Time.deltaTime, Space.World);

		if (mag < bossYao_.closeToPointCheckDist_)
		{
			transform.position = destPos_;
			
			// prevState_ is set by EBYS_Dash before it hands over to this state.
			bossYao_.fsm_.ChangeState((int)prevState_);
		}
	}
	
	public void fsmExit()
	{
	}
}
