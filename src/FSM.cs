/*
 * Runs a state machine that stores three callbacks for each state (start, update, exit) in one
 * flat list at index 3n, 3n+1 and 3n+2. FSMTest fills the list in push order, starts state 0 with
 * OnInit, ticks the machine every frame and requests state 0, 1 or 2 from input buttons.
 * ChangeState only records the request in next_. OnUpdate then runs the old state's exit, the new
 * state's start and its update. The list must be filled before OnInit or OnUpdate index into it.
 */
using UnityEngine;
using UnityScript.Lang;

public class FSMTest : MonoBehaviour {
	
	public int blah = 1;
	
	public FSM finiteStateMachine = new FSM();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		finiteStateMachine.OnUpdate();
		
		if (Input.GetButton("Jump")) finiteStateMachine.ChangeState(0);
		if (Input.GetButton("Fire1")) finiteStateMachine.ChangeState(1);
		if (Input.GetButton("Fire2")) finiteStateMachine.ChangeState(2);
	}
	
	// state one
	public void OnNearStateStart () { blah = 2; }
	public void OnNearStateUpdate () { }
	public void OnNearStateExit () { }
	
	// state two
	public void OnFarStateStart () { blah = 3; }
	public void OnFarStateUpdate () { }
	public void OnFarStateExit () { }
	
	// state three
	public void OnMovingStateStart () { blah = 4; }
	public void OnMovingStateUpdate () { }
	public void OnMovingStateExit () { }
	
	public void Main ()
	{
		// Push order fixes the indices: these three become state 0 at slots 0 to 2, the next group
		// becomes state 1 at slots 3 to 5, and the last becomes state 2 at slots 6 to 8.
		finiteStateMachine.stateList.Push(new System.Action(OnNearStateStart));
		finiteStateMachine.stateList.Push(new System.Action(OnNearStateUpdate));
		finiteStateMachine.stateList.Push(new System.Action(OnNearStateExit));
		
		finiteStateMachine.stateList.Push(new System.Action(OnFarStateStart));
		finiteStateMachine.stateList.Push(new System.Action(OnFarStateUpdate));
		finiteStateMachine.stateList.Push(new System.Action(OnFarStateExit));
		
		finiteStateMachine.stateList.Push(new System.Action(OnMovingStateStart));
		finiteStateMachine.stateList.Push(new System.Action(OnMovingStateUpdate));
		finiteStateMachine.stateList.Push(new System.Action(OnMovingStateExit));
		
		finiteStateMachine.OnInit(0);
	}
}

[System.Serializable]
public class FSM {

	public int curr_;
	public int next_;
	public int prev_;
	
	public Array stateList;
	
	// constructor
	public FSM ()
	{
		stateList = new Array();
	}
	
	public virtual void OnInit(int startState)
	{
		curr_ = startState;
		prev_ = curr_;
		
		var state_func = stateList[curr_ * 3] as System.Action;
		state_func();
	}
	
	public virtual void OnUpdate()
	{	
		// A change requested outside OnUpdate (a hit, a dodge) is made first, so the old state's
		// update cannot overwrite it.
		if (next_ != curr_)
		{
			var state_func_pending_exit = stateList[curr_*3 + 2] as System.Action;
			state_func_pending_exit();
			curr_ = next_;
		}
		
		// In a switch from state 0 to state 2, exit slot 2 runs and curr_ becomes 2. Then start
		// slot 6 runs, and prev_ is set to 2 so the start runs only once.
		if (prev_ != curr_)
		{
			if(stateList[curr_ * 3] == null)
				throw new System.Exception("FSM State " + curr_ + " not added!");
		
			var state_func_start = stateList[curr_ * 3] as System.Action;
			state_func_start();
			
			prev_ = curr_;
		}
		
		var state_func_update = stateList[curr_ * 3 + 1] as System.Action;
		state_func_update();
		
		if (next_ != curr_)
		{
			var state_func_exit = stateList[curr_*3 + 2] as System.Action;
			state_func_exit();
			
			curr_ = next_;
		}
	}
	
	public virtual void ChangeState (int newState)
	{
		next_ = newState;
	}
	
	public virtual void AddState(int index, System.Action f_start, System.Action f_update, System.Action f_exit)
	{
		stateList[index*3] = f_start;
		stateList[index*3+1] = f_update;
		stateList[index*3+2] = f_exit;
	}
}
