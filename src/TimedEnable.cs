/*
 * Each time the object is enabled, this waits time seconds, 10 by default, and then sets enabled
 * to setEnable on every component in targetComponents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimedEnable : MonoBehaviour {

	public float time = 10.0f;
	
	public bool setEnable = true;
	
	public List<Behaviour> targetComponents = new List<Behaviour>();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnEnable() {
		
		// Every enable starts its own separate wait.
		StartCoroutine(WaitToEnable());

	}
	
	IEnumerator WaitToEnable() {
		
		yield return new WaitForSeconds(time);
		
		EnableTargets();
		
	}
	
	void EnableTargets() {
		
		for (int i = 0; i < targetComponents.Count; i++)
			targetComponents[i].enabled = setEnable;
		
	}
	
}
