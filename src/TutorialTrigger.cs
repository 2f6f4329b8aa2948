/*
 * Starts the popup's delayed ShowTutorial for this box's type when the player enters; the box mesh
 * is visible only when debugDraw is set.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {
	//editor
	public TutorialType tutorialType;
	public float delay = 3;
	public bool repeat;
	public bool debugDraw;

	TutorialPopup tutorialPopup;
	bool canTrigger = true;

	// Use this for initialization
	void Start () {
		tutorialPopup = GameObject.Find("TutorialPopup").GetComponent(typeof(TutorialPopup)) as TutorialPopup;

		MeshRenderer mr = gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		mr.enabled = debugDraw;
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.CompareTag("Player")){
			if(canTrigger)
				StartCoroutine(tutorialPopup.ShowTutorial((int)tutorialType, delay));
		}
		// Only the player disarms a non-repeating box, on its first entry.
		if(!repeat && other.gameObject.CompareTag("Player"))
			canTrigger = false;
	}
}
