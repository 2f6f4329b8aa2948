/*
 * Marks an object as something the player can target and that takes arrow damage. Start registers
 * it in the player's enemyList_; spawn zones fill in the zone link, leash root and distance, and
 * projectile code sets incomingHitToPlayer_. An arrow collision subtracts the arrow's damage_ from
 * hp_ and sets flinching_ unless the target is invincible or enabled_ is false. hp_ can fall to
 * zero or below without anything here reacting.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyTarget : MonoBehaviour
{
    public bool enabled_ = true;

    public bool ableToAttack_ = true;

    [NonSerialized]
    public Transform trans_ = null;

    [NonSerialized]
    public Transform arrowIncomingTrans_ = null;

    [NonSerialized]
    public EnemySpawnZone enemySpawnZone_ = null;

    [NonSerialized]
    public bool isEngagingPlayer_ = false;

    [NonSerialized]
    public bool incomingHitToPlayer_ = false;

    [NonSerialized]
    public bool flinching_ = false;

    public bool invincible_ = false;

    public float enemyHeight_ = 0;

    public float maxDistFromRoot_ = 30f;

    [NonSerialized]
    public Vector3 rootPos_;

    public bool arrowStay_ = true;

    public bool arrowStayCenter_ = false;

    public Vector3 arrowStayCenterOffset_ = new Vector3(0, 0.2f, 0);

    public Vector3 targetIndicatorOffset_ = new Vector3(0, 0.5f, 1);

    public float threatPriority_ = 0;

    public int hp_ = 1;

    private CharController playerController_;

    private Transform playerTrans_;

    // The default leash root is the enemy's own start position, taken in Awake (inside
    // Instantiate), so the spawn zone's WanderRoot written after Instantiate is kept.
    public virtual void Awake()
    {
        rootPos_ = transform.position;
    }

    public virtual void Start()
    {
        trans_ = transform;
        GameObject playerObj = GameObject.FindWithTag("Player");
        playerController_ = playerObj.GetComponent("CharController") as CharController;
        playerTrans_ = playerObj.GetComponent("Transform") as Transform;
        // Every target adds itself once, in Start.
        playerController_.enemyList_.Push(this);
    }

    public virtual void Update()
    {
    }

    public virtual void OnCollisionExit(Collision collInfo)
    {
    }

    public virtual void OnCollisionEnter(Collision collInfo)
    {
        if (!invincible_)
        {
            if (enabled_)
            {
                // With hp_ 1 and an arrow damage_ of 1, one hit leaves hp_ at 0.
                if (collInfo.collider.CompareTag("Arrow"))
                {
                    Arrow arrow = null;
                    arrow = collInfo.collider.GetComponent("Arrow") as Arrow;
                    hp_ = hp_ - arrow.damage_;
                    flinching_ = true;
                }
            }
        }
    }

    public virtual void OnCollisionStay(Collision collInfo)
    {
    }

    public virtual void Main()
    {
    }
}
