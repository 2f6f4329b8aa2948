using UnityEngine;
using UnityScript.Lang;

//put this on your main camera
public class ViewTriggerRaycast : MonoBehaviour {
	//don't change this stuff
	[HideInInspector]
	public int raycastLength = 50;
	/// <summary>
	/// Assigned by ViewTriggerZone on player entry; Update reads it, so it must be set before this
	/// component is enabled.
	/// </summary>
	[HideInInspector]
	public ViewTriggerChecker viewTriggerChecker;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		//reset boolean
		viewTriggerChecker.inView = false;

		RaycastHit hit;

		RaycastHit[] allHits = null;
		var hits = new Array();

		//get all hits from raycast
		allHits = Physics.RaycastAll(transform.position, transform.forward, raycastLength);
		// RaycastAll's order is undefined: nearest first, so hits[0] is the first thing in view.
		System.Array.Sort(allHits, (a, b) => a.distance.CompareTo(b.distance));

		//only add hits without this tag
		foreach(RaycastHit h in allHits)
		{
			// Zone volumes are skipped so the camera's own enclosing trigger does not block the
			// view check.
			if (h.transform.gameObject.tag != "ViewTriggerZone")
				hits.push(h);
		}

		if (hits.length >= 1){
			hit = (RaycastHit)hits[0];
			if (hit.transform.gameObject == viewTriggerChecker.gameObject)
			{
				viewTriggerChecker.inView = true;
			}
		}
	}
}
