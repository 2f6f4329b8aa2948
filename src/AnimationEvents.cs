using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DummyActorEvents : MonoBehaviour 
{

	/*
	 * The general container which holds the different instances of the ActorDummy class.
	 * 
	 * The int j variables in all functions passed in represent the index of the instance in the
	 * General container.
	 */
	public List<ActorDummy> dummyActors = new List<ActorDummy>();
	
	public virtual void Start () 
	{
	}
	
	public virtual void Update () 
	{
	}
	
	/* Spawn a Dummy */
	public virtual void EnableDummy(int j)
	{
		dummyActors[j].EnableDummy(true);
	}
	
	/* Finish Spawning a Dummy */
	public virtual void DisableDummy(int j)
	{
		dummyActors[j].EnableDummy(false);
	}
	
	/* Set Dummy, update to final position and rotation, disable dummy Object */
	public virtual void DropDummy(int j)
	{
		dummyActors[j].DropDummy();
	}
	
	/* Dummy Play Animation Event Function */
	public virtual void DummyPlayAnimation(AnimationEvent e)
	{
		// AnimationEvent packs the dummy index in intParameter and the animation name in
		// stringParameter.
		dummyActors[e.intParameter].DummyPlayAnimation(e.stringParameter, true);
	}
	
	/* Dummy Stop Animation Event Function */
	public virtual void DummyStopAnimation(AnimationEvent e)
	{
		dummyActors[e.intParameter].DummyPlayAnimation(e.stringParameter, false);
	}
	
	/* Dummy Control Activate Event Function - Sets the State Controller of the dummy actor to true */
	public virtual void DummyControlActive(AnimationEvent e)
	{
		dummyActors[e.intParameter].DummyControlActive();
	}
	
	/* Dummy Control Deactivate Event Function - Sets the State Controller of the dummy actor to false */
	public virtual void DummyControlInactive(AnimationEvent e)
	{
		dummyActors[e.intParameter].DummyControlInactive();
	}
}

[System.Serializable]
public class GeneralAnimEvent : MonoBehaviour 
{
	public List<Transform> objects = new List<Transform>();
	
	[NonSerialized]
	public Transform currObj;
	
	public virtual void Start () 
	{
	}
	
	public virtual void Update () 
	{	
	}
	
	public virtual void MoveToLocation(string location)
	{
	}
	
	// Event Functions
	public virtual void HideObject(Transform obj)
	{
	}
	
	public virtual void RevealObject(Transform obj)
	{
	}
	
	public virtual void EventObject(AnimationEvent obj)
	{
	}
	
	public virtual void CustomObject(Transform obj)
	{
		
	}
}

[System.Serializable]
public class HouyiCineControls : MonoBehaviour 
{
	public CharController playerCharControl;
	
	public virtual void Start () 
	{
		// Needs an object tagged Player carrying CharController at start.
		playerCharControl = (GameObject.FindGameObjectWithTag("Player").
			GetComponent(typeof(CharController))as CharController);
	}
	
	public virtual void Update () 
	{
	}
	
	public virtual void SetPlayerControlActive()
	{
		playerCharControl.PlayerControlActive(true);		
	}
	
	public virtual void SetPlayerControlInactve()
	{
		playerCharControl.PlayerControlActive(false);		
	}
}

[System.Serializable]
public class Event_FusangBird : MonoBehaviour 
{

	public Transform player;
	public CharController playerCharControl;
	
	public List<Transform> pointList = new List<Transform>();
	
	public virtual void Start () 
	{
		player = GameObject.FindGameObjectWithTag("Player").transform;
		playerCharControl = ((player.GetComponent(typeof(CharController)))as CharController);
	}
	
	public virtual void Update () 
	{
	}
	
	public virtual void MoveEvent(AnimationEvent e)
	{
		// intParameter selects the point, floatParameter is passed to MoveToPoint, and
		// stringParameter names the animation; player control is removed for the move.
		Vector3 pos = pointList[e.intParameter].position;
		
		playerCharControl.MoveToPoint(pos, e.floatParameter);
		playerCharControl.SetPlayerAnimation(e.stringParameter, true);
		playerCharControl.PlayerControlActive(false);
	}
	
	public virtual void StopMoveEvent(AnimationEvent e)
	{
		playerCharControl.SetPlayerAnimation(e.stringParameter, false);
	}
	
	public virtual void SetPlayerControlActive(int j)
	{
		// Zero disables player control, any other value enables it.
		if(j == 0)
			playerCharControl.PlayerControlActive(false);
		else
			playerCharControl.PlayerControlActive(true);
	}
}
