using UnityEngine;
using System.Collections;

// once the trigger box is triggered, an enemy emerges after a certain amount of time

[System.Serializable]
public class SpawnMinion : MonoBehaviour
{
	public int spawnGroupID = 0;
	public Transform prefab;		// enemy prefab
	public float delay = 1.0f;		// delay in seconds
	public bool debugDraw = false;	
	public MyTriggerBox myTriggerBox;
	public bool canSpawn = true;
	public bool saveSystemEnabled = false;
	public Transform minionSummonAudio;

	void Start()
	{
		// turn off mesh renderer if debug is false
		MeshRenderer mr = (MeshRenderer)this.gameObject.GetComponent(typeof(MeshRenderer));
		mr.enabled = debugDraw;
	}

	void Update()
	{
		if(myTriggerBox.isTriggered)
			StartCoroutine(SpawnEnemy());
	}

	IEnumerator SpawnEnemy()
	{
		// Only the first call passes this check; canSpawn is cleared before any yield, so the
		// coroutines that Update keeps starting each frame while triggered end at once.
		if(canSpawn && SaveSystem.current.saveInfo.currLevelInfo.undefeatedEnemyGroups[spawnGroupID])
		{
			canSpawn = false;
			GameObject fireParticleGO = transform.FindChild("FireParticles").gameObject;
			fireParticleGO.SetActive(true);
			Instantiate(minionSummonAudio, this.gameObject.transform.position, Quaternion.identity);
			yield return new WaitForSeconds(delay);
			Instantiate(prefab, this.gameObject.transform.position, Quaternion.identity);
			StartCoroutine(SetGroupDefeated());
		}
	}

	/// <summary>
	/// Waits one frame before clearing the group's flag and saving, and does nothing at all when
	/// saveSystemEnabled is false.
	/// </summary>
	IEnumerator SetGroupDefeated()
	{
		if(saveSystemEnabled)
		{
			yield return null;
			// Once saved as false, this spawn group is skipped by the check in SpawnEnemy from
			// then on.
			SaveSystem.current.saveInfo.currLevelInfo.undefeatedEnemyGroups[spawnGroupID] = false;
			SaveSystem.current.SaveGameInfo();
		}
	}
}
