using UnityEngine;
using System.Collections;

/// <summary>
/// Return state: flies the boss back to its earlier hover position along a four-node arc, then goes
/// to Hover.
/// </summary>
[System.Serializable]
public class EBYS_MeleeReturn : MonoBehaviour {

	// Script references
	private Enemy_BossYao bossYao_;
	private EBYS_Hover ebys_hover;

	// B-Spline Controller
	public YaoUniformBSpline bSpline_;
	/// <summary>
	/// Found by child name in Start; a missing node stays null and makes fsmStart fail when it sets
	/// that node's position.
	/// </summary>
	private Transform node1_, node2_, node3_, node4_;

	// Parameters
	public float returnSpeed_;
	
	private float maxHeight_;
	private float time_;
	
	public EBYS_MeleeReturn ()
	{
		returnSpeed_ = 12.0f;
		maxHeight_ = 14.0f;
		// Spline duration in seconds; the coroutine advances t by deltaTime / time_, so 3 means
		// three seconds whatever the distance.
		time_ = 3.0f; // time to complete entire spline
	}

	//************************************************************
	// Unity Functions
		
	public void Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent (typeof (Enemy_BossYao));
		bossYao_.fsm_.AddState ((int)EnemyBossYaoStates.ES_MeleeReturn, fsmStart, fsmUpdate, fsmExit);
		
		ebys_hover = (EBYS_Hover)GetComponent (typeof (EBYS_Hover));

		if(!bSpline_)
			Debug.Log ("EBYS_MeleeReturn: No B-spline for me to return with");
		else
		{
			Component[] tt;
			tt = bSpline_.GetComponentsInChildren (typeof(Transform));
			
			for (int i = 0; i < tt.Length; i++)
			{
				if (((Transform)tt[i]).name == "Node1")	node1_ = tt[i] as Transform;
				if (((Transform)tt[i]).name == "Node2")	node2_ = tt[i] as Transform;
				if (((Transform)tt[i]).name == "Node3")	node3_ = tt[i] as Transform;
				if (((Transform)tt[i]).name == "Node4")	node4_ = tt[i] as Transform;
			}
		}
	}
	
	//************************************************************
	// Overridden Functions
	
	public void fsmStart ()
	{
		bossYao_.sfxManager_.PlayLoop ("YaoFly");

		if(bSpline_)
		{
			// Calc spline position for return:
			// 	1. Find displacement vector
			//	2. Map green nodes along displacement vector
			//	3. Make sure to add y_offset calc

			node1_.position = transform.position;

			// A quarter of the way back. The inner nodes sit at 1/4 and 3/4 of the path, lifted by
			// maxHeight_ to form the arc.
			Vector3 disp = (ebys_hover.prevPosition_ - transform.position)/4.0f;
			Vector3 point1 = transform.position + disp;
			Vector3 point2 = transform.position + (disp*3);

			node2_.position = point1 + (Vector3.up * maxHeight_);
			node3_.position = point2 + (Vector3.up * maxHeight_);
			node4_.position = ebys_hover.prevPosition_;

			bSpline_.Initialize ();
		}	

		// Move runs even without a spline, and then calls Evaluate on an unset spline.
		StartCoroutine ( Move () );
	}

	public void fsmUpdate ()
	{
	}

	public void fsmExit ()
	{
		bossYao_.sfxManager_.Stop ("YaoFly");
	}

	public IEnumerator Move ()
	{
		float t = 0.0f;

		while(t < 1.0f)
		{
			transform.position = bSpline_.Evaluate (t);

			t += (Time.deltaTime * (1/time_));
			yield return null;
		}
		
		// The final evaluation at t = 1 lands the boss exactly on the end node, because the loop
		// usually stops just short of or past 1.
		transform.position = bSpline_.Evaluate(1.0f);

		bossYao_.fsm_.ChangeState ((int)EnemyBossYaoStates.ES_Hover);
	}
}
