/*
 * Once enabled, spawns the vfx prefab at this object's position every interval seconds. The first
 * spawn comes after one full interval, and enabling the component again starts another loop.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VFX_TestEmitter : MonoBehaviour 
{
    public Transform vfx;
    public float interval = 3.0f;
	// Use this for initialization
	public virtual void Start () 
    {
        
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {
        
	}

    public virtual void OnEnable()
    {
        StartCoroutine(Emit());
    }

    public virtual IEnumerator Emit()
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            Instantiate(vfx, transform.position, Quaternion.identity);
        }
    }
}
