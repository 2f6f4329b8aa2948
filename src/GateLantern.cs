/*
 * Lights a lantern when it is enabled, provided its cost is met with a stock of 0, which means
 * only when costToActivate is 0 or less. If the cost is met, it disables the linked switch button
 * and asks the gate whether all of its lanterns are lit. Otherwise the component disables itself.
 */
using UnityEngine;
using System.Collections;

public class GateLantern : MonoBehaviour 
{
	public int costToActivate = 0;
	public KongMingGate gate;
	
	public Light lanternLight;
	private float lanternStrength = 5f;
	
	public GateSwitchState gateSwitchState;
	
	public bool activated;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnEnable() {
	    if (CheckActivationCostMet(0))
	    {
	        StartCoroutine(LightLantern());
	        // This must be set before gate.ReadyToOpen runs, because the gate reads every
	        // lantern's activated flag.
	        activated = true;
			gateSwitchState.SetSwitchState(false); 
			if(gate) gate.ReadyToOpen();
	    }
	    else
	        this.enabled = false;
	}
	
	IEnumerator LightLantern() {
	    if(lanternLight)
	        while(lanternLight.intensity < lanternStrength)
	        {
	            // Intensity rises by 1 per second and is clamped at 5, so a lantern starting from
	            // 0 takes about five seconds to reach full strength.
	            lanternLight.intensity += Time.deltaTime;
				
				if(lanternLight.intensity > lanternStrength)
					lanternLight.intensity = lanternStrength;
				
	            yield return null;
	        }
	}
	
	public bool CheckActivationCostMet(int stock)
    {
        if (stock >= costToActivate)
            return true;
        return false;
    }
}
