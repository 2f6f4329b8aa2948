/*
 * Turns this object's collider on or off when its TriggerListener's callbacks run, and records the
 * state in active_.
 */
using UnityEngine;

///-----------------------------------------------------------------------------
/// Enables/disables collider
///-----------------------------------------------------------------------------
[System.Serializable]
[RequireComponent (typeof(TriggerListener))]
public class TriggeredCollision : MonoBehaviour
{
    public bool active_ = false;

	// Use this for initialization
	void Start ()
    {
		// Until a callback runs, the collider keeps its scene setting whatever active_ says.
		TriggerListener tl = GetComponent("TriggerListener") as TriggerListener;
		tl.TriggerOn = TriggerOn;
		tl.TriggerOff = TriggerOff;
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

	public void TriggerOn()
	{
		active_ = true;		
		collider.enabled = active_;
	}

	public void TriggerOff()
	{
		active_ = false;	
		collider.enabled = active_;
	}

}
