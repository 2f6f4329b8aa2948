using UnityEngine;
using System.Collections;

/// <summary>
/// Flickers a light between random intensities. Flicker picks a new target at random intervals
/// between minInterval and maxInterval. Every frame, Update lerps toward that target, so the
/// default 0.9 closes 90% of the gap per frame.
/// </summary>
public class LightFlicker : MonoBehaviour {
	public float maxIntensity = 1;
	public float minIntensity = 0;
	public float maxRange = 12;
	public float minRange = 8;
	public float minInterval = 0;
	public float maxInterval = 0.3f;
	public float flickerSpeed = 0.9f;
	
	private float targetIntensity;
	private float targetRange;

	// Use this for initialization
	void Start () {
		StartCoroutine(Flicker());
	}
	
	// Update is called once per frame
	void Update () {
		light.intensity = Mathf.Lerp(light.intensity, targetIntensity, flickerSpeed);
	}
	
	IEnumerator Flicker() {
		while(true) {
			targetIntensity = Random.Range(minIntensity, maxIntensity);
			yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
		}
	}
}
