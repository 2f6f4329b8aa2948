using UnityEngine;

/// <summary>
/// Marks a tutorial as wanted again when the player enters, so it can be shown once more.
/// </summary>
public class ResetTutorial : MonoBehaviour {
	TutorialPopup _tutorialPopup;
	bool _canTrigger = true;
	public bool debugDraw;
	public TutorialType tutorialType;
	public bool repeat;

	// Use this for initialization
	void Start () {
		_tutorialPopup = GameObject.Find("TutorialPopup").GetComponent(typeof(TutorialPopup)) as TutorialPopup;

		MeshRenderer mr = gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		mr.enabled = debugDraw;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.CompareTag("Player"))
		{
			if(_canTrigger)
				_tutorialPopup.ResetTutorial((int)tutorialType);
		}
		// Only the player uses up a non-repeating box.
		if(!repeat && other.gameObject.CompareTag("Player"))
			_canTrigger = false;
	}
}
