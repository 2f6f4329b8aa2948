/*
 * Wanders a rigidbody around a start point. Start takes that point from a sibling named
 * "WanderRoot", or from the object's own position if there is none. Update steers toward
 * targetRotation and pushes forward up to maxSpeed_. Past maxWanderDistance_ it switches to
 * returning: it turns toward the start and pushes until within one fifth of that distance. Main
 * re-rolls the heading every directionChangeInterval seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PatrolWander : MonoBehaviour
{
	public bool active_ = true;
	/// <summary>
	/// Applied with ForceMode.Acceleration, so mass does not change it.
	/// </summary>
	public float acceleration = 5;
	/// <summary>
	/// Used both as the re-roll period in Main and as the heading blend rate in Update.
	/// </summary>
	public float directionChangeInterval = 1;
	public float maxHeadingChange = 30;
	public float heading = 0;
	public Vector3 targetRotation;
	public float maxWanderDistance_ = 30.0f;
	public float maxSpeed_ = 5;
	
	private bool movingBack_ = false;
	private Vector3 startPos_ = Vector3.zero;
	private float closeToPointCheckDist_ = 2.0f;
	private float rotateInterpTimer_;
	private Transform wanderRootTrans_;
	
	
	// Use this for initialization
	public virtual void Awake ()
	{
		// Randomize starting rotation
		if( active_ )
			transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
		// Rolls an initial heading; it does nothing while inactive.
		NewHeadingRoutine();
	}
	
	public virtual void Start() {
		GetStartPos();
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if( !active_ ) {
			// Clearing the flag means reactivation resumes plain wandering.
			movingBack_ = false;
			return;
		}
		
		// Zeroing the x and z quaternion parts keeps the body from tipping.
		if( Mathf.Abs(transform.rotation.x) > float.Epsilon ) {
			var rot = transform.rotation;
			rot.x = 0;
			transform.rotation = rot;
		}
		if( Mathf.Abs(transform.rotation.z) > float.Epsilon ) {
			var rot = transform.rotation;
			rot.z = 0;
			transform.rotation = rot;
		}
		var dirToReturnPoint = startPos_ - transform.position;
		var dist = dirToReturnPoint.magnitude;
		
		// Check if the enemy is returning to spawn point or just moving around
		if( !movingBack_ )
		{
			// Check if enemy surpassed max distance
			if( dist > maxWanderDistance_ )
			{
				movingBack_ = true;
				rigidbody.velocity = Vector3.zero;
				rotateInterpTimer_ = 0.0f;
				// Snaps the yaw to the wander heading; the return branch then turns it toward the
				// start point from there.
				transform.eulerAngles = targetRotation;
			}
			else // Enemy is wandering around at this point
			{
				// Blends a fraction deltaTime * directionChangeInterval per frame toward the
				// target heading.
				transform.eulerAngles = Vector3.Lerp( transform.eulerAngles, targetRotation, Time.deltaTime * directionChangeInterval );
	
				var forward = transform.TransformDirection(Vector3.forward);
				forward.y = 0;
				
				// At or over maxSpeed_ it only steers and adds no force this frame.
				if( rigidbody.velocity.magnitude >= maxSpeed_ )
					return;
				
				rigidbody.AddForce( forward * acceleration, ForceMode.Acceleration );
			}
		}
		else
		{
			// Move back to start position
			var dirToReturnPointNormalized = dirToReturnPoint.normalized;
						
			// Set next direction change
			rotateInterpTimer_ += Time.deltaTime * 0.2f;
			// Grows at 0.2 per second, so the turn toward home tightens to a full snap after 5 s.
			if( rotateInterpTimer_ > 1.0f ) rotateInterpTimer_ = 1.0f;
			var endRot = Quaternion.LookRotation( dirToReturnPointNormalized, transform.up );
			transform.rotation = Quaternion.Lerp( transform.rotation, endRot, rotateInterpTimer_ );
			
			if( rigidbody.velocity.magnitude < maxSpeed_ )
				rigidbody.AddForce( dirToReturnPointNormalized * acceleration, ForceMode.Acceleration );
			
			// Check if enemy is close to returning point
			if( dist < maxWanderDistance_ / 5.0f )
			{
				movingBack_ = false;
				rigidbody.velocity = Vector3.zero;
				rotateInterpTimer_ = 0.0f;
			}
		}
	}
	
	public virtual void NewHeadingRoutine ()
	{
		if( !active_ ) return;
		
    	// Clamped to 0–360, so a heading near 0 cannot go negative; e.g. heading 10 with change 30
    	// rolls in 0 to 40.
    	float floor = Mathf.Clamp (heading - maxHeadingChange, 0, 360);
    	float ceil = Mathf.Clamp (heading + maxHeadingChange, 0, 360);
    	heading = Random.Range (floor, ceil);
    	targetRotation = new Vector3(0, heading, 0);	
	}
	
	public virtual void GetStartPos() {
		var foundWanderRoot = false;
		var parentTransform = transform.parent;
		if ( parentTransform ) {
			foreach(Transform child in parentTransform)
			{
				// The first child named "WanderRoot" under the parent wins.
				if(child != null && child.name == "WanderRoot") {
					wanderRootTrans_ = child;
					startPos_ = wanderRootTrans_.position;
					foundWanderRoot = true;
					break;
				}
			}			
		}
		
		if( !foundWanderRoot ) startPos_ = transform.position;
	}

	public virtual void Activate(bool active)
	{
		active_ = active;
		if( !active_ )
			rigidbody.velocity = Vector3.zero;
	}


	public virtual IEnumerator Main() {
		// Loops for as long as the coroutine runs, re-rolling the heading each interval.
		while( true ) {
			NewHeadingRoutine();
			yield return new WaitForSeconds( directionChangeInterval );
		}
	}
}
