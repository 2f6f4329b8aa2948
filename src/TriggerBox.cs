/*
 * Passes player entries to its listeners as alternating on/off states, and its own TriggerListener
 * can switch it on and off.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent (typeof(TriggerListener))]
public class TriggerBox : MonoBehaviour
{
	public bool enabled_ = true;
	public bool repeat_ = false;
	public List <TriggerListener> listeners_ = new List<TriggerListener>();
	private bool currentState_ = false;

	// Use this for initialization
	void Start ()
	{
		// Assigns this box's enable and disable methods as the on and off callbacks of the
		// listener on this object.
		TriggerListener tl = GetComponent("TriggerListener") as TriggerListener;
		tl.TriggerOn = TriggerOn;
		tl.TriggerOff = TriggerOff;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void OnTriggerExit(Collider other)
	{

	}

	void OnTriggerEnter(Collider other)
	{
		// send the event                
		if (enabled_ && other.gameObject.CompareTag("Player"))
		{
			// The first entry sends true, the next false, and so on.
			currentState_ = !currentState_;
			foreach (TriggerListener listener in listeners_)
			{                    
				listener.Trigger(currentState_);
			}

			if (!repeat_)
			{
				enabled_ = false;
			}
		}
	}

	void OnTriggerStay(Collider other)
	{

	}

	public void TriggerOn()
	{
		enabled_ = true;
	}

	public void TriggerOff()
	{
		enabled_ = false;
	}
}
