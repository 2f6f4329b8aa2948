/*
 * Runs a button the player presses with Fire2 while standing in its trigger. Each use spends
 * costToActivate fire through SaveSystem. Because the check short-circuits, UseFire is only called
 * on a press. The player is walked to the button at the player's own height and plays Interact.
 * After 0.75 seconds, the button clears the subtitle and enables the target components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Button : MonoBehaviour {
	public int costToActivate = 0;
	public List<Behaviour> targetComponents = new List<Behaviour>();	// NOTE: ENSURE IT IS INITIALLY DISABLED
	public bool reuseable = true;
	public string useText = "press X to use";
	public bool showUseTooltip = true;
	
	private bool inrange = false;
	private bool used = false;
	
	private CharController playerController_;
	
	public virtual void Awake () {
	}

	public virtual void Start () {
		GameObject player = GameObject.FindWithTag("Player");
		
		// This expects an object tagged Player that has a CharController.
		playerController_ = (CharController)player.GetComponent(typeof(CharController));
	}
	
	public virtual void Update () {
		if (inrange) {
			if(reuseable || !used) {
				if (Input.GetButtonUp("Fire2") && SaveSystem.current.UseFire(costToActivate)) {
					if(playerController_.CheckIfCanInteract() && !used)
					{
						Vector3 destination = new Vector3(gameObject.transform.position.x, playerController_.transform.position.y, gameObject.transform.position.z);
						playerController_.MoveToPoint(destination, 2f);
						playerController_.SetPlayerAnimation("Interact", true);
					}
					
					StartCoroutine(UseButton());			
				}
			}
		}
	}
	
	public virtual IEnumerator UseButton()
	{
		yield return new WaitForSeconds(0.75f);
		SubtitleManager.GetInstance().EndSubtitle(1f);
		for(int i = 0; i < targetComponents.Count; ++i) {
			targetComponents[i].enabled = true;
			// used becomes true only if at least one target is listed. A reusable button can be
			// pressed again and costs fire each time.
			used = true;
		}
	}
	
	public virtual void OnTriggerEnter(Collider collData) {
		if(collData.gameObject.CompareTag("Player")) {
			inrange = true;
		
			// The tooltip is not shown again once the button has been used.
			if(!used && showUseTooltip)
				SubtitleManager.GetInstance().ShowSubtitle(useText, 1, 0);
		}
	}
	
	public virtual void OnTriggerExit(Collider collData) {
		if(collData.gameObject.CompareTag("Player")) {
			inrange = false;
			if(!used)
				SubtitleManager.GetInstance().EndSubtitle(1f);
		}
	}
}
