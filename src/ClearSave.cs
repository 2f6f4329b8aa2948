using UnityEngine;

[System.Serializable]
public class ClearSave : MonoBehaviour 
{

	// Use this for initialization
	public virtual void Start () 
    {
        SaveSystem.current.ClearGameInfo();
        // Runs after ClearGameInfo so that this value is what stays in the cleared save.
        SaveSystem.current.saveInfo.checkpoint = 0;
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {
	}
}
