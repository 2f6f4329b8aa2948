/*
 * Each time the object is enabled, this waits delayTime seconds and then sets enabled to setEnable
 * on every non-null entry of targetComponents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComponentEnabler : MonoBehaviour {

	public bool setEnable = true;
	
	public float delayTime;
	
	public List<Behaviour> targetComponents = new List<Behaviour>();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnEnable() {
		
		// Every enable starts a fresh wait.
		StartCoroutine(EnableTargets());

	}
	
	IEnumerator EnableTargets() {
		
		yield return new WaitForSeconds(delayTime);

		for (int i = 0; i < targetComponents.Count; i++) {
			// Null entries, such as destroyed components, are skipped.
			if (targetComponents[i] != null)
				targetComponents[i].enabled = setEnable;
		}
		
	}
	
	
}
