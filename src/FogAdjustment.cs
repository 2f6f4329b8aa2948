/*
 * On start, raises the scene fog end distance toward targetFogEndDist and leaves it alone if it is
 * already there. The step per second uses integer division: 1100 / 2 gives 550 units per second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FogAdjustment : MonoBehaviour 
{

    public int targetFogEndDist = 1100;
    public int fogAdjustmentTime = 2;
	// Use this for initialization
	public virtual void Start ()
    {
        StartCoroutine(AdjustFogEndDist(targetFogEndDist));
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {	
	}

    public virtual void OnTriggerEnter()
    {

    }

    public virtual IEnumerator AdjustFogEndDist(int val)
    {
        while (RenderSettings.fogEndDistance < val)
        {
            RenderSettings.fogEndDistance += (val / fogAdjustmentTime) * Time.deltaTime;
            yield return null;
        }
    }
}
