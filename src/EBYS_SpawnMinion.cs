using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Summon state: fires one orb per chosen spawn point from the fireball spawner, waits, then
/// returns to Hover.
/// </summary>
[System.Serializable]
public class EBYS_SpawnMinion : MonoBehaviour {
	
	// Script references
	private Enemy_BossYao bossYao_;
	private EBYS_ShootFireball ebys_shootFireball;

	// State variables
	private bool inMecanimState_;
	/// <summary>
	/// Delay in seconds before the orbs launch, counted from entering the state.
	/// </summary>
	private float timer_;
	private bool minionsSpawned_;
	
	// Parameters
	[System.NonSerialized]
	public List<Vector3> spawnPointList_ = new List<Vector3>();
	public Transform spawnPointListParent_;
	public Transform prefabMinion_;
	public Transform prefabSpawnMinionFireOrb_;
	
	[System.NonSerialized]
	public List<Transform> spawnMinionList_ = new List<Transform>();
	public int numSpawn_;
	public float spawnMinionTime_;
	/// <summary>
	/// Counted once the orbs are launched, or at once when there are too few spawn points; the
	/// state leaves afterSpawnDelayTime_ seconds later.
	/// </summary>
	private float afterSpawnTimer_;
	public float afterSpawnDelayTime_;
	
	public EBYS_SpawnMinion ()
	{
		numSpawn_ = 3;
		spawnMinionTime_ = 0.5f;
		afterSpawnDelayTime_ = 5.0f;
	}
	
	//************************************************************
	// Unity Functions
	
	public void Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent (typeof (Enemy_BossYao));
		bossYao_.fsm_.AddState ((int)EnemyBossYaoStates.ES_SpawnMinion, fsmStart, fsmUpdate, fsmExit);

		ebys_shootFireball = (EBYS_ShootFireball)GetComponent (typeof (EBYS_ShootFireball));
		
		// Create list of spawn points
		if(spawnPointListParent_)
		{
			Component[] tt;
			tt = spawnPointListParent_.GetComponentsInChildren (typeof(Transform));
			
			for (int i = 0; i < tt.Length; i ++)
			{
				// temporary fix to not render waypoints

				if(((Transform)tt[i]).renderer)
					((Transform)tt[i]).renderer.enabled = false;

				// Only children named exactly "Node" count as spawn points; the parent and other
				// children are hidden but ignored.
				if(((Transform)tt[i]).gameObject.name == "Node")
					spawnPointList_.Add (((Transform)tt[i]).position);
			}
		}
		else
			Debug.Log ("Boss Yao (EBYS_SpawnMinion): No spawn points for me to spawn minions!");

		if(numSpawn_ > spawnPointList_.Count)
			Debug.Log ("Boss Yao (EBYS_SpawnMinion): Not enough Spawn Points!");

		if(!prefabMinion_)
			Debug.Log ("Boss Yao (EBYS_SpawnMinion): No minion to spawn!");	

		if(!prefabSpawnMinionFireOrb_)
			Debug.Log ("Boss Yao (EBYS_SpawnMinion): No spawn minion fire orb to spawn!");	
	}
	
	//************************************************************
	// Overridden Functions
	
	public void fsmStart ()
	{
		inMecanimState_ = false;
		bossYao_.anim_.SetBool ("IsSpawningMinion", true);
		
		timer_ = 0;
		minionsSpawned_ = false;

		bossYao_.sfxManager_.PlayOnce ("YaoRoar");

		afterSpawnTimer_ = 0;
	}
	
	public void fsmUpdate ()
	{
		inMecanimState_ = CheckAnimationFinished (inMecanimState_, "Base.SpawnMinion");

		// Remove null objects from spawnMinionList_
		for(int i = 0; i < spawnMinionList_.Count; i ++)
		{
			// Remove takes out the first matching null and shifts the list, so the next element is
			// skipped this frame; the rest are caught on later frames.
			if(spawnMinionList_[i] == null)
				spawnMinionList_.Remove (spawnMinionList_[i]);
		}

		// Spawn minion
		if(!minionsSpawned_ && spawnPointList_.Count > 0 && numSpawn_ <= spawnPointList_.Count)
		{
			timer_ += Time.deltaTime;
	
			if(timer_ > spawnMinionTime_)
			{
				timer_ = 0;
				minionsSpawned_ = true;

				// Only spawn if list is empty (i.e. no minion spawned yet)
				if(spawnMinionList_.Count == 0)
				{
					// organize list

					// max length of list = lesser of: 
					// numSpawn_ or spawnPointList_.Count

					List<Vector3> spawnList = new List<Vector3>();

					for(int i = 0; i < spawnPointList_.Count; i ++)
						spawnList.Add (spawnPointList_[i]);

					// Number of points to drop at random; e.g. 5 points with numSpawn_ 3 removes
					// 2, leaving 3 distinct targets.
					int numToDrop = spawnPointList_.Count - numSpawn_;

					for(int i = 0; i < numToDrop; i ++)
						spawnList.Remove (spawnList[Random.Range(0, spawnList.Count)]);
				

					for(int i = 0; i < spawnList.Count; i ++)
					{
						Transform fireOrbTrans = (Transform)Instantiate (prefabSpawnMinionFireOrb_, ebys_shootFireball.fireballSpawnerTrans_.position, Quaternion.Euler(0,0,0));
						SpawnMinionFireOrb fireOrb = (SpawnMinionFireOrb)fireOrbTrans.GetComponent (typeof (SpawnMinionFireOrb));
						fireOrb.prefabMinion_ = prefabMinion_;
						fireOrb.endPt = spawnList[i];
						// Each orb gets a back-reference, giving it access to this state's
						// spawnMinionList_.
						fireOrb.ebys_spawnMinion = this;
					}
				}
			}
		}
		else
		{
			afterSpawnTimer_ += Time.deltaTime;

			if(afterSpawnTimer_ > afterSpawnDelayTime_)
			{
				afterSpawnTimer_ = 0;
				bossYao_.fsm_.ChangeState ((int)EnemyBossYaoStates.ES_Hover);
			}
		}
	}
	
	public void fsmExit ()
	{
		bossYao_.anim_.SetBool ("IsSpawningMinion", false);
	}
	
	/// <summary>
	/// Returns true while the named clip plays; once it has played and stopped, clears
	/// IsSpawningMinion so the animator can leave.
	/// </summary>
	public bool CheckAnimationFinished (bool inMecanimState, string stateToCheck)
	{
		if(bossYao_.anim_.GetCurrentAnimatorStateInfo(0).IsName(stateToCheck))
			return true;
		else
		{
			if(inMecanimState == true)
			{
				bossYao_.anim_.SetBool ("IsSpawningMinion", false);
			}
			return false;
		}
	}
}
