/*
 * Keeps activated as the inverse of SetSwitchState's argument, and enables btn only while the
 * switch is not activated.
 */
using UnityEngine;

public class GateSwitchState : MonoBehaviour 
{
	public bool activated;
	
	public Button btn;
	// Use this for initialization
	void Start () {
		SetSwitchState(!activated);
	}
	
	public void SetSwitchState(bool b)
	{
		activated = !b;
		btn.enabled = b;
	}
	
	void Update () {
	}
	
}
