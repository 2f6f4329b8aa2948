/*
 * When its trigger box fires, waits, shows fire particles and plays a summon sound, then spawns an
 * enemy after a further delay and, if enabled, marks its group defeated in the save data.
 */
using UnityEngine;
using System.Collections;

// once the trigger box is triggered, an enemy emerges after a certain amount of time

[System.Serializable]
public class SpawnMinionDelayed : MonoBehaviour
{
	public int spawnGroupID = 0;
	public Transform prefab;		// enemy prefab
	public float delay = 1.0f;		// delay in seconds
	public bool debugDraw = false;	
	public MyTriggerBox myTriggerBox;
	public bool canSpawn = true;
	public bool saveSystemEnabled = false;
	public Transform minionSummonAudio;
	public float timeDelayBeforeSpawn;

	void Start()
	{
		// turn off mesh renderer if debug is false
		MeshRenderer mr = (MeshRenderer)this.gameObject.GetComponent(typeof(MeshRenderer));
		mr.enabled = debugDraw;
	}

	void Update()
	{
		// A new coroutine starts every frame while triggered; canSpawn is cleared before the first
		// yield, so only the first one spawns.
		if(myTriggerBox.isTriggered)
			StartCoroutine(SpawnEnemy());
	}

	IEnumerator SpawnEnemy()
	{
		// Groups already marked false in the save data never spawn.
		if(canSpawn && SaveSystem.current.saveInfo.currLevelInfo.undefeatedEnemyGroups[spawnGroupID])
		{
			canSpawn = false;
			yield return new WaitForSeconds(timeDelayBeforeSpawn);
			GameObject fireParticleGO = transform.FindChild("FireParticles").gameObject;
			fireParticleGO.SetActive(true);
			Instantiate(minionSummonAudio, this.gameObject.transform.position, Quaternion.identity);
			yield return new WaitForSeconds(delay);
			Instantiate(prefab, this.gameObject.transform.position, Quaternion.identity);
			StartCoroutine(SetGroupDefeated());
		}
	}

	IEnumerator SetGroupDefeated()
	{
		if(saveSystemEnabled)
		{
			// Waits one frame after spawning before saving.
			yield return null;
			SaveSystem.current.saveInfo.currLevelInfo.undefeatedEnemyGroups[spawnGroupID] = false;
			SaveSystem.current.SaveGameInfo();
		}
	}
}
