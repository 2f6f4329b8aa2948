/*
 * Keys 6 to 9 each flip the enabled flag of one assigned behaviour while the game runs, and an
 * empty slot is skipped.
 */
using UnityEngine;

// for toggling only

public class CamFXToggle : MonoBehaviour {

	public MonoBehaviour	component1;
	public MonoBehaviour	component2;
	public MonoBehaviour	component3;
	public MonoBehaviour	component4;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (KeyPress("6"))
			ToggleComponent(component1);
			
		if (KeyPress("7"))
			ToggleComponent(component2);
			
		if (KeyPress("8"))
			ToggleComponent(component3);
			
		if (KeyPress("9"))
			ToggleComponent(component4);
		
	}
	
	public bool KeyPress (string s)
	{
		// Only the frame the key is released counts, so holding a key down toggles once.
		return Input.GetKeyUp(s);
	}
	
	public void ToggleComponent (MonoBehaviour c)
	{
		if (c != null)
		{
			c.enabled = !c.enabled;
		}
	}
}
