/*
 * Moves the boss between named waypoints and then returns to the state it came from. PushPositions
 * must fill pointList_ before the state is used. Each entry steps one waypoint forward or back at
 * random, wrapping at the ends. The boss glides toward the point across the ground, bobbing as it
 * goes. Near the point it eases to the point's height, snaps onto it, and changes back to the
 * saved previous state.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_MoveToPoint : MonoBehaviour
{
	private Enemy_BossYao bossYao_;
	
	private Vector3 nextPoint_;
	private EnemyBossYaoStates prevState_;
	
	[System.NonSerialized]
	public int currentPointIndex_ = -1;
	[System.NonSerialized]
	public System.Collections.Generic.List<Vector3> pointList_ = new System.Collections.Generic.List<Vector3>();
	
	public Transform pointListParent_;
	
	public float moveSpeed_ = 4f;
	
	private float startY_;
	private float sinTimer_;
	private bool sinTimerIncreasing_ = true;
	private float returnToStartYSpeed_ = 2.5f;
	public float bobWaveSpeed_ = 1.5f;
	public float bobWaveMagnitude_ = 20f;
	
	public virtual void  Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_MoveToPoint, fsmStart, fsmUpdate, fsmExit);
		
		if (pointListParent_)
		{
			var transArr = pointListParent_.GetComponentsInChildren(typeof(Transform));
			
			foreach (Transform pointTrans in transArr)
			{
				// Marker renderers are hidden so the waypoints are not drawn in play.
				if (pointTrans.renderer)
					pointTrans.renderer.enabled = false;
			}
		}
		else
			Debug.Log("Boss Yao (EBYS_MoveToPoint): No movement points for me to cycle through!");
	}
	
	/// <summary>
	/// Positions are ordered Node1, Node2 and so on. The search tries as many numbers as there are
	/// transforms, and the parent itself is one of them. A number with no child adds nothing, and a
	/// duplicate name adds that point twice.
	/// </summary>
	public virtual void PushPositions()
	{
		if (currentPointIndex_ == -1)
		{
			currentPointIndex_ = 0;
			
			if (pointListParent_)
			{
				var transArr = pointListParent_.GetComponentsInChildren(typeof(Transform));
				var transArrLength = transArr.Length;
				
				for (var i = 0; i < transArrLength; i++)
				{
					foreach (Transform pointTrans in transArr)
					{
						if (pointTrans.name == ("Node" + (i+1)))
							pointList_.Add(pointTrans.position);
					}
				}
			}
		}
	}
	
	public virtual void fsmStart()
	{
		bossYao_.anim_.SetBool("IsMovingToPoint", true);
		
		prevState_ = (EnemyBossYaoStates)bossYao_.fsm_.prev_;
		collider.enabled = false;
		
		bossYao_.sfxManager_.PlayLoop("YaoFly");
		
		// Example: with 4 points at index 0, a roll of 0 wraps to index 3 and a roll of 1 goes to
		// index 1. With one point or none, nextPoint_ keeps its old value.
		if (pointList_.Count > 1)
		{
			var t = Random.Range(0,2);
			if (t == 0)
			{
				currentPointIndex_--;
				if (currentPointIndex_ < 0)
					currentPointIndex_ = pointList_.Count-1;
			}
			else
			{
				currentPointIndex_++;
				if (currentPointIndex_ > pointList_.Count-1)
					currentPointIndex_ = 0;
			}
			
			nextPoint_ = pointList_[currentPointIndex_];
		}
		
		
		startY_ = transform.position.y;
		sinTimer_ = 0;
		sinTimerIncreasing_ = true;
	}
	
	public virtual void fsmUpdate()
	{
		if (bossYao_.fsm_.curr_ != (int)EnemyBossYaoStates.ES_Death && bossYao_.fsm_.curr_ != (int)EnemyBossYaoStates.ES_DeathLoop)
		{
			bossYao_.FacePlayer(6f);
			
			if (pointListParent_ && pointList_.Count > 1)
			{
				var point = nextPoint_;
				var currentPoint = new Vector3(transform.position.x,0,transform.position.z);
				var nextPointNoY = new Vector3(point.x,0,point.z);
				var dist = (nextPointNoY-currentPoint).magnitude;
				
				// Distance is measured only on the ground plane, so height is handled separately
				// below.
				if (dist < bossYao_.closeToPointCheckDist_)
				{
					// Vertical tolerance is half the ground tolerance. Until height is within it,
					// only y is eased toward the point.
					if (Mathf.Abs(transform.position.y-point.y) < bossYao_.closeToPointCheckDist_/2)
					{
						transform.position = point;
						bossYao_.fsm_.ChangeState((int)prevState_);
					}
					else
					{
						var yPos = Mathf.Lerp(transform.position.y, point.y, Time.deltaTime*returnToStartYSpeed_);
						Vector3 returnYPos = transform.position;
						returnYPos.y = yPos;
						transform.position = returnYPos;
					}
				}
				else
				{
					transform.position = Vector3.Lerp(transform.position, point, Time.deltaTime*moveSpeed_);
					// The bob offset is scaled by deltaTime. With magnitude 20, the vertical drift
					// peaks near 20 units per second.
					transform.position = transform.position+(BobVertically()*Time.deltaTime);
				}
			}
			else
				bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Hover);
		}
	}
	
	public virtual void fsmExit()
	{
		bossYao_.anim_.SetBool("IsMovingToPoint", false);
		bossYao_.sfxManager_.Stop("YaoFly");
		
		// IsHovering is restored only when the boss is returning to ES_Hover.
		if (prevState_ == EnemyBossYaoStates.ES_Hover)
			bossYao_.anim_.SetBool("IsHovering", true);
		else
			bossYao_.anim_.SetBool("IsHovering", false);
	}
	
	public virtual Vector3 BobVertically()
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
		
		Vector3 vec = Vector3.zero;
		vec.y = Mathf.Sin(sinTimer_*bobWaveSpeed_)*bobWaveMagnitude_;
		
		return vec;
	}
	
	public virtual void  Main (){}
}
