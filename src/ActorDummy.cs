/*
 * Lets a dummy object drive an actor. While the dummy is active, the actor copies the dummy's
 * position and rotation every frame. The other methods show or hide the actor, pass animation
 * names to its CharController, and switch player control on or off. Start reads actorTransform, so
 * it must be assigned first.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ActorDummy : MonoBehaviour 
{
	/* Overall Dummy System Parameters */
	public Transform actorTransform;
	public Animator actorAnim;
	public CharController actorControl;
	public float dummyGizmoSize = 0.5f;
	[NonSerialized]
	public bool dummyActive = false;
	
	/* Private Dummy Variables */
	[NonSerialized]
	public Vector3 actorPos;
	[NonSerialized]
	public Transform dummyTransform;
	[NonSerialized]
	public Vector3 dummyPos;
	
	public virtual void Start () 
	{
		actorPos = actorTransform.position;
		dummyTransform = this.transform;
		dummyPos = this.transform.position;
	}
	
	public virtual void Update () 
	{
		// When inactive, the actor simply keeps the last pose it copied.
		if (dummyActive)
		{
			actorTransform.position = dummyTransform.position;
			actorTransform.rotation = dummyTransform.rotation;
		}
	}
	
	public virtual void EnableDummy(bool b)
	{
		dummyActive = b;
		actorTransform.gameObject.SetActive(b);
	}
	
	/// <summary>
	/// Stops following but leaves the actor active, so it stays where the dummy last put it.
	/// </summary>
	public virtual void DropDummy()
	{
		dummyActive = false;
		actorTransform.gameObject.SetActive(true);
	}
	
	public virtual void DummyPlayAnimation(string animName, bool toAnim)
	{
		actorControl.SetPlayerAnimation(animName, toAnim);
	}
	
	public virtual void DummyControl(int k)
	{
		// Zero turns player control off; any other value turns it on.
		if(k == 0)
			actorControl.PlayerControlActive(false);
		else
			actorControl.PlayerControlActive(true);
	}
	
	public virtual void DummyControlActive()
	{
		actorControl.PlayerControlActive(true);
	}
	
	public virtual void DummyControlInactive()
	{
		actorControl.PlayerControlActive(false);
	}
	
	public virtual void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(this.transform.position, dummyGizmoSize);
	}
}
