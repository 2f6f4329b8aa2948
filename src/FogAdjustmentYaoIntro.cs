/*
 * When something enters the trigger, pushes the fog end distance out toward targetFogEndDist.
 * After duration seconds it pulls the fog back toward defaultFog.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FogAdjustmentYaoIntro : MonoBehaviour 
{

    public int targetFogEndDist = 1100;
    public int fogTime = 2;
    public int duration = 5;
    public int defaultFog = 200;
    private bool increaseFog = true;
	// Use this for initialization
	public virtual void Start () 
    {	
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {	
	}

    public virtual void OnTriggerEnter()
    {
        StartCoroutine(AdjustFogEndDist(targetFogEndDist));
        StartCoroutine(ResetFog());
    }

    public virtual IEnumerator AdjustFogEndDist(int val)
    {
        if (increaseFog)
        {
            while (RenderSettings.fogEndDistance < val)
            {
                // With the defaults, the fog grows by 1100 / 2 = 550 units per second.
                RenderSettings.fogEndDistance += (val / fogTime) * Time.deltaTime;
                yield return null;
            }
        }
    }

    public virtual IEnumerator ResetFog()
    {
        yield return new WaitForSeconds(duration);
        // Once this flag is cleared, later trigger entries no longer push the fog out.
        increaseFog = false;
        StartCoroutine(AdjustFogEndDist2(defaultFog));
    }

    public virtual IEnumerator AdjustFogEndDist2(int val)
    {
        if (!increaseFog)
        {
            while (RenderSettings.fogEndDistance > val)
            {
                // The rate comes from the lower target: 200 / 2 = 100 units per second, so going
                // from 1100 down to 200 takes about 9 seconds.
                RenderSettings.fogEndDistance -= (val / fogTime) * Time.deltaTime;
                yield return null;
            }
        }
    }
}
