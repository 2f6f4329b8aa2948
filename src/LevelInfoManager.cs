using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class LevelInfoManager : MonoBehaviour 
{
    public int id;
    public LevelInfo levelInfo = new LevelInfo();
    [System.NonSerialized] public SaveGameInfo saveInfo;
    [System.NonSerialized] public List<LevelInfo> levelList;
    [System.NonSerialized] public SpawnMinion[] enemySpawns;
	
    public virtual void Start () 
    {
        enemySpawns = FindObjectsOfType(typeof(SpawnMinion)) as SpawnMinion[];

        StartCoroutine(InitSaveLinkage());
	}

    public virtual void Update () 
    {
        
	}

    //load definition of level if present, else generate new level definition
    public virtual IEnumerator InitSaveLinkage()
    {
        //find active save
        while (SaveSystem.current == null)
            yield return null;
        saveInfo = SaveSystem.current.saveInfo;
        levelList = SaveSystem.current.saveInfo.levelList;
        // Grows the list so that index id is valid. For example, id 3 with 1 entry adds 3 new
        // ones.
        while (levelList.Count < id + 1)
            levelList.Add(new LevelInfo());
        levelInfo = levelList[id];

        //generate level info for new levels
            if (levelInfo.levelName != Application.loadedLevelName)
            {
                GenerateLevelInfo();
            }
        SaveSystem.current.SetCurrLevel(id);
        SetEnemySpawns();
    }

    //create new dynamic level info
    public virtual void GenerateLevelInfo()
    {
        levelInfo.levelName = Application.loadedLevelName;

        //add all spawn groups
        int groupCount = 0;
        // groupCount ends up as the highest group ID plus one. For example, IDs 0 and 2 give 3
        // slots.
        foreach (SpawnMinion enemySpawn in enemySpawns)
        {
            if (enemySpawn.spawnGroupID >= groupCount)
                groupCount = enemySpawn.spawnGroupID + 1;
        }
        // Only adds entries, so existing defeat flags are kept; new groups start as undefeated.
        while (levelInfo.undefeatedEnemyGroups.Count < groupCount)
            levelInfo.undefeatedEnemyGroups.Add(true);
    }

    //given preset info on spawn groups, determine which groups spawn
    public virtual void SetEnemySpawns()
    {
        foreach (SpawnMinion enemySpawn in enemySpawns)
        {
            // Every spawnGroupID must be below the list's count, or the index goes out of range.
            enemySpawn.canSpawn = levelInfo.undefeatedEnemyGroups[enemySpawn.spawnGroupID];
        }
    }
}
