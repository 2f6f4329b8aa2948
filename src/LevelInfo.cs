/*
 * Per-level save record: scene name, checkpoint, and one flag per enemy spawn group.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelInfo
{
    public string levelName;
    public int checkpoint;
    public List <bool> undefeatedEnemyGroups = new List<bool>();
}
