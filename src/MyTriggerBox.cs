/*
 * Raises isTriggered when an object tagged "Player" enters this trigger collider, and clears it
 * again a short time later. If repeat is false, only the first entry counts. The mesh renderer is
 * shown only when debugDraw is on.
 */
using UnityEngine;

[System.Serializable]
public class MyTriggerBox : MonoBehaviour {
	
	//trigger state
	[HideInInspector]
	public bool isTriggered;
	
	//will the trigger work again?
	public bool repeat;
	/// <summary>
	/// Becomes false after the first player entry when repeat is off, and is never set back.
	/// </summary>
	bool _canTrigger;
	
	//enable debug draw
	public bool debugDraw;
	
	//previous state
	bool _prevTriggered;
	bool _currTriggered;
	
	public MyTriggerBox()
	{
		_canTrigger = true;
	}
	
	// Use this for initialization
	public void Start () 
	{
		// Start throws if the object has no MeshRenderer.
		MeshRenderer meshRenderer = (MeshRenderer)gameObject.GetComponent (typeof(MeshRenderer));

		//turn on/off the mesh render, so we can see the red box if we want!
		meshRenderer.enabled = debugDraw;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// After a trigger, the first Update sees true with _prevTriggered false and keeps it; the
		// second sees it true twice and clears it, so readers have about two frames to notice it.
		_currTriggered = isTriggered;
		if(_prevTriggered && _currTriggered)
			isTriggered = false;
		_prevTriggered = _currTriggered;
	}
	
	/// <summary>
	/// OnTriggerEnter is called when the Collider other enters the trigger.
	/// </summary>
	/// <param name='other'>
	/// The other Collider involved in this collision.
	/// </param>
	public void OnTriggerEnter(Collider other)
	{
		if(_canTrigger)
		{
			// Only objects tagged "Player" count; other colliders are ignored.
			if(other.gameObject.tag == "Player")
			{
				isTriggered = true;
				if(!repeat)
					_canTrigger = false;
			}
		}
		
		
	}
}
