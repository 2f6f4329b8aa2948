using UnityEngine;

public class CameraCheckHeatDistortion : MonoBehaviour {

	public bool checkHeatDistortions_ = true;

	/// <summary>
	/// 999 acts as "none found yet".
	/// </summary>
	float shortestDistance_ = 999;
	float distanceCheck_ = 2.5f;
	MeshRenderer heatRenderer_;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!checkHeatDistortions_) return;
		
		// Once the camera moves more than 2.5 units away, the hidden effect is shown again and the
		// search starts over.
		if (heatRenderer_) {
			if ((heatRenderer_.transform.position - transform.position).magnitude > distanceCheck_) {
				if (heatRenderer_)heatRenderer_.enabled = true;
				heatRenderer_ = null;
				shortestDistance_ = 999;
			}
		}
		
		GameObject[] go;
		// Scans every object in the scene each frame; only objects named exactly HeatDistortion
		// count.
		go = (GameObject[])FindObjectsOfType(typeof(GameObject));
		
		for (int i = 0; i < go.Length; i++) {
			if (go[i].name == "HeatDistortion") {
				
				float dist = (go[i].transform.position - transform.position).magnitude;
				if (dist < distanceCheck_ && dist < shortestDistance_) {
					// Only enabled ones are picked, so the effect already hidden is not chosen
					// again.
					if (go[i].renderer && go[i].renderer.enabled) {
						shortestDistance_ = dist;
						// A farther one hidden before is shown again, as only the nearest is hidden.
						if (heatRenderer_) heatRenderer_.enabled = true;
						heatRenderer_ = (MeshRenderer)go[i].renderer;
						// The nearest one within range is hidden while the camera is close.
						heatRenderer_.enabled = false;
					}
				}
				
			}
		}
		
	}
}
