/*
 * Hooks this object's TriggerListener to two methods in Start, so a trigger-on plays the sibling
 * Animation's default clip and a trigger-off does nothing.
 */
using UnityEngine;

[System.Serializable]
public class EnvAnimControls : MonoBehaviour {

	[System.NonSerialized]
	public Animation anim;

	public virtual void Start () {
		anim = (Animation)GetComponent("Animation");
		TriggerListener triggerListener = (TriggerListener)GetComponent("TriggerListener");
		triggerListener.TriggerOn = TriggerOn;
		triggerListener.TriggerOff = TriggerOff;
	}
	public virtual void Update () {
	}
	public virtual void TriggerOn () {
		    anim.Play();
	}
	public virtual void TriggerOff () {
	}
	public virtual void Main () {
	}
}
