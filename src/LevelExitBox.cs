/*
 * A trigger that sends the player to another scene through LevelTransition. The destination is
 * either toLevelName or the level saved with the last checkpoint. It can also reset the checkpoint
 * to -1 and mark firstTimeStartup.
 */
using UnityEngine;

[System.Serializable]
public class LevelExitBox : MonoBehaviour 
{
    public bool returnToLastLevel = false;
    public string toLevelName;
    public bool resetCheckpoint = true;
    public bool resetMenus = false;
    /// <summary>
    /// This keeps each exit box to a single transition, even if the player enters again during the
    /// fade.
    /// </summary>
    private bool untriggered = true;
	// Use this for initialization
	public virtual void Start () 
    {
        
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {
        
    }

    //enter box
    public virtual void OnTriggerEnter(Collider collData)
    {
        if (untriggered && collData.gameObject.CompareTag("Player"))
        {
            untriggered = false;
            GoToLevel();
        }
    }

    public virtual void GoToLevel()
    {
        if (resetMenus)
        {
            SaveSystem.current.saveInfo.checkpoint = -1;
            SaveSystem.current.firstTimeStartup = true;
        }
        // currLevelName is written when a checkpoint is set, so this returns the player to the
        // level of the last checkpoint reached.
        if (returnToLastLevel)
            StartCoroutine(LevelTransition.current.GoToLevel(SaveSystem.current.saveInfo.currLevelName));
        else
            StartCoroutine(LevelTransition.current.GoToLevel(toLevelName));
    }
}
