using UnityEngine;

[System.Serializable]
public class EBYS_HoverUp : MonoBehaviour 
{	
	// object components
	
	Enemy_BossYao bossYao_;
	
	
	// Inspector variables
	public float hoverUpHeight_; // via Inspector
	public float hoverUpTime_;
	
	// FSM variables
	float oriY_;
	float startTime_;
	
	
	public EBYS_HoverUp ()
	{
		hoverUpHeight_ = 6.0f;
		hoverUpTime_ = 3.0f;
	}

	// Use this for initialization
	public void Start () 
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		
		// Declare FSM state
		// void fsmState(){} to set and update variables
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_HoverUp, fsmStart, fsmUpdate, fsmExit);
	}
	
	public void fsmStart ()
	{
		oriY_ = transform.position.y;
		
		startTime_ = Time.time;
	}
	
	public void fsmUpdate ()
	{		
		// Time-based, not frame-based: e.g. 1.5 s into 3 s puts the boss 3 of its 6 units up.
		float elapsedSinceStart = (Time.time - startTime_) / hoverUpTime_;
		float completeFact = Mathf.Clamp01(elapsedSinceStart);
		transform.position = new Vector3 (transform.position.x, Mathf.Lerp(oriY_, oriY_ + hoverUpHeight_, completeFact), transform.position.z);

		// completed, change to next state
		if (elapsedSinceStart >= 1)
		{
			// Pins the exact top height before handing over, since Hover records its bob base on
			// entry.
			transform.position = new Vector3 (transform.position.x, oriY_ + hoverUpHeight_, transform.position.z);
			bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Hover);
		}
	}
	
	public void fsmExit()
	{
	}
}
