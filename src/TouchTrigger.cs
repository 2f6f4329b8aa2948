/*
 * This enables targetComponent when a Player-tagged collider enters the trigger, and disables it
 * on exit when disableOnExit is set.
 */
using UnityEngine;

public class TouchTrigger : MonoBehaviour {

	public MonoBehaviour targetComponent;

	
	public bool repeat = true;
	public bool disableOnExit = true;
	
	[System.NonSerialized]
	public int triggeredCount;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// With repeat false, only the first entry enables the target. triggeredCount rises on each
	/// entry that does.
	/// </summary>
	void OnTriggerEnter(Collider collider) {
		
		if (collider.gameObject.tag == "Player")
			if ( repeat || triggeredCount == 0) {
				triggeredCount++;
				targetComponent.enabled = true;
			}
		
		
	}
	
	void OnTriggerExit(Collider collider) {
		
		// Exit disables the target even after repeat has stopped any re-enabling.
		if (disableOnExit && collider.gameObject.tag == "Player")
			targetComponent.enabled = false;
		
	}




	
}
