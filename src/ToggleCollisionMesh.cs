using UnityEngine;

[System.Serializable]
public class ToggleCollisionMesh : MonoBehaviour 
{
    public bool toggleMesh = true;
    private MeshRenderer meshRenderer;
	// Use this for initialization
	public virtual void Start () 
    {
        // Shows or hides the mesh only once at start; changing toggleMesh later has no effect.
        meshRenderer = (MeshRenderer) gameObject.GetComponent(typeof(MeshRenderer));
        meshRenderer.enabled = toggleMesh;
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {
	
	}
}
