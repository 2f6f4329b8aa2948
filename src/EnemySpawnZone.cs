/*
 * Spawns enemies into an area once its TriggerListener reports entry, and drives combat music by
 * the player's distance. Start sorts the direct children by name into hidden spawn points, the
 * wander root and the combat audio, then hooks TriggerOn and TriggerOff to the listener. Update
 * spawns one enemy per elapsed interval at a random point, parents it to the zone and links its
 * EnemyTarget back here with leash settings. enemiesAlive_ counts them for AdjustCombatAudio. A
 * count of -1 switches to pre-placed child enemies instead of spawning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(TriggerListener))]
public class EnemySpawnZone : MonoBehaviour
{
    [NonSerialized]
    public List<Transform> spawnPoints_ = new List<Transform>();

    public Transform prefabEnemyToSpawn_ = null;

    public int numEnemiesToSpawn_ = 4;

    public float spawnInterval_ = 1f;

    public float maxWanderDistance_ = 10f;
    
    public float maxCombatAudioRange_ = 20f;

    public bool enabled_ = false;

    /// <summary>
    /// Raised here for each spawned or pre-placed enemy; the audio checks read it as the number
    /// still alive.
    /// </summary>
    [NonSerialized]
    public int enemiesAlive_;

    private int numEnemiesSpawned_;

    private float spawnIntervalTimer_;

    private Transform wanderRootTrans_;
    
    private CombatAudio combatAudio_;
    
    private Transform playerTrans_;
    
    private bool inCombat_ = false;

    private bool combatCleared_ = false;

    public virtual void Start()
    {
        Transform trans;
        GameObject obj;
        // Enumerating a Transform visits only its direct children.
        IEnumerator iterator = UnityRuntimeServices.GetEnumerator(transform);
        while (iterator.MoveNext())
        {
            var item = iterator.Current;
            trans = (Transform) RuntimeServices.Coerce(item, typeof(Transform));
            obj = trans.gameObject;
            UnityRuntimeServices.Update(iterator, trans);
            if (obj.name == "SpawnPoint")
            {
                spawnPoints_.Add(obj.transform);
                obj.renderer.enabled = false;
            }
            else
            {
                if (obj.name == "WanderRoot")
                {
                    wanderRootTrans_ = obj.transform;
                    obj.renderer.enabled = false;
                }
                else
                {
                    if (obj.name == "CombatAudio")
                    {
                        combatAudio_ = obj.GetComponent("CombatAudio") as CombatAudio;
                    }
                }
            }
        }

        TriggerListener trigListener = GetComponent("TriggerListener") as TriggerListener;
        trigListener.TriggerOn = TriggerOn;
        trigListener.TriggerOff = TriggerOff;
        GameObject playerObj = GameObject.FindWithTag("Player");
        playerTrans_ = playerObj.GetComponent("Transform") as Transform;
        // Both counters become -1, so the spawn check in Update (-1 < -1) never passes, while the
        // nonzero spawned count still lets combat audio run.
        if (numEnemiesToSpawn_ == -1)
        {
            numEnemiesSpawned_ = -1;
            Transform otherTrans;
            EnemyTarget enemyTargetComp;
            IEnumerator iterator2 = UnityRuntimeServices.GetEnumerator(transform);
            while (iterator2.MoveNext())
            {
                var item2 = iterator2.Current;
                otherTrans = (Transform) RuntimeServices.Coerce(item2, typeof(Transform));
                enemyTargetComp = otherTrans.GetComponent("EnemyTarget") as EnemyTarget;
                UnityRuntimeServices.Update(iterator2, otherTrans);
                // Children without EnemyTarget, such as the markers, are not counted.
                if (enemyTargetComp)
                {
                    enemiesAlive_++;
                    enemyTargetComp.enemySpawnZone_ = this;
                    // Enemies share the combat audio range as their leash distance from the wander
                    // root.
                    enemyTargetComp.maxDistFromRoot_ = maxCombatAudioRange_;
                    if (wanderRootTrans_)
                        enemyTargetComp.rootPos_ = wanderRootTrans_.position;
                }
            }
        }
    }

    public virtual void Update()
    {
        if (enabled_ && (numEnemiesSpawned_ < numEnemiesToSpawn_))
        {
            // The timer starts at zero, so the first enemy appears once more than spawnInterval_
            // has accumulated, and the spawning frame adds no time. With 4 enemies and an interval
            // of 1, the last appears a little over 4 seconds after the zone enables.
            if (spawnIntervalTimer_ > spawnInterval_)
            {
                spawnIntervalTimer_ = 0;
                // The int overload of Random.Range excludes its upper bound, so any spawn point
                // index from 0 to Count-1 can be chosen.
                int spawnLocIndex = UnityEngine.Random.Range(0, spawnPoints_.Count);
                var newEnemy = (Transform) UnityEngine.Object.Instantiate(prefabEnemyToSpawn_,
                    spawnPoints_[spawnLocIndex].position, Quaternion.Euler(0, 0, 0));
                EnemyTarget enemyTargetComp = newEnemy.GetComponent("EnemyTarget") as EnemyTarget;
                enemyTargetComp.maxDistFromRoot_ = maxCombatAudioRange_;
                enemyTargetComp.enemySpawnZone_ = this;
                if (wanderRootTrans_)
                {
                    enemyTargetComp.rootPos_ = wanderRootTrans_.position;
                }

                newEnemy.parent = transform;
                // Wander settings apply only when the prefab carries PatrolWander; GetStartPos is
                // called after the enemy is placed and parented.
                PatrolWander wanderComp = newEnemy.GetComponent("PatrolWander") as PatrolWander;
                if (wanderComp != null)
                {
                    wanderComp.GetStartPos();
                    wanderComp.maxWanderDistance_ = maxWanderDistance_;
                }

                numEnemiesSpawned_++;
                enemiesAlive_++;
            }
            else
            {
                spawnIntervalTimer_ += Time.deltaTime;
            }
        }
        
        // Audio updates wait until something has spawned, or until the zone is using pre-placed
        // enemies.
        if (combatAudio_ && numEnemiesSpawned_ != 0)
        {
            AdjustCombatAudio();
        }
    }

    public virtual void OnDrawGizmosSelected()
    {
        if (wanderRootTrans_ != null)
        {
            // Editor aid shown when selected: a translucent yellow sphere marks the wander radius
            // and a translucent red one the combat audio radius, both around the wander root.
            Gizmos.color = new Color(1, 0.92f, 0.016f, 0.2f);
            Gizmos.DrawSphere(wanderRootTrans_.position, maxWanderDistance_);
            Gizmos.color = new Color(0.92f, 0.016f, 0.016f, 0.2f);;
            Gizmos.DrawSphere(wanderRootTrans_.position, maxCombatAudioRange_);
        }
    }

    public virtual void TriggerOn()
    {
        enabled_ = true;
    }

    public virtual void TriggerOff()
    {
        enabled_ = false;
    }

    public virtual void AdjustCombatAudio()
    {
        // Distance is measured from the wander root, not from the zone itself.
        float distToThisSpawnZone = (playerTrans_.position - wanderRootTrans_.position).magnitude;
        if (enemiesAlive_ > 0)
        {
            if (distToThisSpawnZone < maxCombatAudioRange_)
            {
                // While in range, a silent track is started, and a playing one gets a new fade-in
                // coroutine every frame it stays in range.
                if (!combatAudio_.IsPlaying())
                {
                    print("startAudio");
                    StartCoroutine_Auto(combatAudio_.StartCombatAudio());
                }
                else
                {
                    StartCoroutine_Auto(combatAudio_.FadeInCombatAudio());
                }
            }
            else
            {
                if (combatAudio_.IsPlaying())
                {
                    StartCoroutine_Auto(combatAudio_.FadeOutCombatAudio());
                }
            }
        }

        // Once the count reaches zero, the end routine is started each frame the audio still
        // reports playing.
        if ((enemiesAlive_ <= 0) && (combatAudio_.IsPlaying()))
        {
            print("callEnd");
            StartCoroutine_Auto(combatAudio_.EndCombatAudio());
        }
    }

    public virtual void Main()
    {
    }
}
