/*
 * While the player is inside this zone, the camera's ViewTriggerRaycast is switched on and aimed
 * at the linked checker, and goSubtitle is enabled. Leaving the zone switches both off again.
 */
using UnityEngine;

public class ViewTriggerZone : MonoBehaviour {
	private ViewTriggerRaycast _viewTriggerRaycast;

	//DRAG IN
	public ViewTriggerChecker viewTriggerChecker;
	public GameObjectSubtitle goSubtitle;

	// Use this for initialization
	void Start () {

		_viewTriggerRaycast = Camera.main.GetComponent(typeof(ViewTriggerRaycast)) as ViewTriggerRaycast;
		if (_viewTriggerRaycast == null)
			print("camera does not have ViewTriggerRaycast Component");

		if (viewTriggerChecker == null)
			print("link the ViewTriggerChecker to it gameobject");

		goSubtitle.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player"){
			goSubtitle.enabled = true;
			_viewTriggerRaycast.enabled = true;
			_viewTriggerRaycast.viewTriggerChecker = this.viewTriggerChecker;
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject.tag == "Player"){
			// Ends any shown subtitle and detaches this zone's checker, so the raycast has no
			// target until another zone is entered.
			SubtitleManager.GetInstance().EndSubtitle(0);
			goSubtitle.enabled = false;
			_viewTriggerRaycast.enabled = false;
			_viewTriggerRaycast.viewTriggerChecker = null;
		}
	}
}
