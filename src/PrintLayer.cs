using UnityEngine;

public class PrintLayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Logs the layer number once at start.
		print(this.gameObject.layer);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
