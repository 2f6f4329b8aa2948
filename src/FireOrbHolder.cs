using UnityEngine;

[System.Serializable]
public class FireOrbHolder : MonoBehaviour 
{
    public Transform fireOrbPrefab;
	// Use this for initialization
	public virtual void Start () 
    {
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {
	}

    /// <summary>
    /// Spawns one orb where the given transform stands, at world rotation.
    /// </summary>
    public virtual void ParentDestroyed(Transform parentTransform)
    {
        Instantiate(fireOrbPrefab, parentTransform.position, Quaternion.identity);
    }
}
