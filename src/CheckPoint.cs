/*
 * Links a trigger volume to a numbered checkpoint in the shared save data. When the scene starts,
 * the player is moved here if this is the saved checkpoint. When the Player enters, this number
 * and the current level name are recorded and saved.
 */
using UnityEngine;

[System.Serializable]
public class CheckPoint : MonoBehaviour 
{
    public int checkpointNum = -1;

    public virtual void Awake()
    {
    }

	public virtual void Start () 
    {
        if (SaveSystem.current.saveInfo.checkpoint == checkpointNum)
        {
            MovePlayerToCP();
        }
	}
	
	public virtual void Update () 
    {
	}

    //when player walks into checkpoint
    public virtual void OnTriggerEnter(Collider collData)
    {
        if (collData.gameObject.CompareTag("Player"))
        {
            SetCheckpoint();
            // SetCheckpoint must run first so that the save includes the new checkpoint and level
            // name.
            SaveSystem.current.SaveGameInfo();
        }
    }

    public virtual void MovePlayerToCP()
    {
        GameObject player = GameObject.FindWithTag("Player");
        player.transform.position = transform.position;
    }

    public virtual void SetCheckpoint()
    {
        SaveSystem.current.saveInfo.checkpoint = checkpointNum;
        SaveSystem.current.saveInfo.currLevelName = Application.loadedLevelName;
    }
}
