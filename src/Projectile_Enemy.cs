/*
 * Drives an enemy fireball that homes on the player for timerMax_ seconds, then dies. It is itself
 * an EnemyTarget: Start raises incomingHitToPlayer_, and Die clears it and removes the target from
 * the player's enemyList_ before destroying the object. Each Update steers toward the player
 * unless the player dodges or flinches, after which it flies straight along the line recorded at
 * spawn. A collision hits the player, with knockback away from the firing enemy, and then destroys
 * the fireball, except for colliders with the ignored tags.
 */
using System;
using UnityEngine;

[Serializable]
public class Projectile_Enemy : MonoBehaviour
{
    private CharController playerController_;

    private Transform playerTrans_;

    /// <summary>
    /// Homing aims this far above the player's pivot.
    /// </summary>
    private float playerHeight_ = 1.5f;

    private EnemyTarget enemyTarget_;

    private float timer_;

    private Vector3 startPos_ = Vector3.zero;

    private Vector3 startAttackPos_ = Vector3.zero;

    private bool dodged_;

    public float timerMax_ = 1;

    /// <summary>
    /// Knockback is pushed away from enemyTrans_ while this is true; with no enemyTrans_ set, the
    /// player takes no hit.
    /// </summary>
    private bool knockbackFromEnemy_ = true;

    public float knockbackForce_ = 10f;

    [NonSerialized]
    public bool knockDown_;

    public Transform enemyTrans_ = null;

    public float homingForce_ = 8f;

    public float speed_ = 30f;

    public Transform hitVFX_ = null;
    
    public Transform FireballOnHitAudio;

    public virtual void Start()
    {
        GameObject playerObj = GameObject.FindWithTag("Player");
        playerController_ = playerObj.GetComponent("CharController") as CharController;
        playerTrans_ = playerObj.GetComponent("Transform") as Transform;
        enemyTarget_ = GetComponent("EnemyTarget") as EnemyTarget;
        enemyTarget_.incomingHitToPlayer_ = true;
        startPos_ = transform.position;
        // Recorded once; the straight flight after a dodge follows the line from the spawn point
        // to this spot, not the current heading.
        startAttackPos_ = playerTrans_.position;
        // Turns off collisions between the enemy and player projectile layers for the whole scene,
        // not only this object, and the change is never undone.
        Physics.IgnoreLayerCollision((int)GameLayers.PROJECTILEENEMY, (int)GameLayers.PROJECTILEPLAYER, true);
    }

    public virtual void Update()
    {
        timer_ = timer_ + Time.deltaTime;
        // Once timer_ reaches timerMax_, for example after 1 second with the default, the fireball
        // dies whatever it is doing.
        if (!(timer_ < timerMax_))
        {
            Die();
        }
        else
        {
            // The player's dodge and flinch states stop homing. Once dodged_ is set, the fireball
            // flies straight for the rest of its life, even after the player leaves those states.
            if ((playerController_.fsm_.curr_ != (int)PlayerStates.PS_Dodge) && (playerController_.fsm_.curr_ != (int)PlayerStates.PS_Flinch) &&
                !dodged_)
            {
                HomeTowardsPlayer(playerTrans_.position);
            }
            else
            {
                if ((playerController_.fsm_.curr_ == (int)PlayerStates.PS_Dodge) || (playerController_.fsm_.curr_ == (int)PlayerStates.PS_Flinch) ||
                    dodged_)
                {
                    var vec = startAttackPos_ - startPos_;
                    vec.Normalize();
                    // Velocity is set again every frame at full speed_.
                    rigidbody.velocity = vec * speed_;
                    dodged_ = true;
                }
            }
        }
    }

    public virtual void OnCollisionExit(Collision collInfo)
    {
    }

    public virtual void OnCollisionEnter(Collision collInfo)
    {
        if (collInfo.collider.CompareTag("CollisionPlayerOnly") ||
            collInfo.collider.CompareTag("IgnoreCamClipping") ||
            collInfo.collider.CompareTag("Arrow"))
        {
            // The pair stops colliding from now on, so later contacts with that collider are
            // skipped entirely.
            Physics.IgnoreCollision(collider, collInfo.collider, true);
        }
        else
        {
            if (enemyTarget_.ableToAttack_ && collInfo.collider.CompareTag("Player") &&
                !playerController_.GotHit())
            {
                if (knockbackFromEnemy_ == false)
                {
                    playerController_.GotHit(knockDown_,
                        (playerController_.transform.position - transform.position).normalized,
                        knockbackForce_);
                }
                else
                {
                    if (enemyTrans_)
                    {
                        playerController_.GotHit(knockDown_,
                            (playerController_.transform.position - enemyTrans_.position).normalized,
                            knockbackForce_);
                    }
                }
            }

            // Every collision reaching this branch destroys the fireball, whether or not the
            // player was hit.
            if (((((!collInfo.collider.CompareTag("CollisionPlayerOnly")) &&
                    (!collInfo.collider.CompareTag("IgnoreCamClipping"))) &&
                   (!collInfo.collider.CompareTag("Arrow")))))
            {
                Die();
            }
        }
    }

    public virtual void OnCollisionStay(Collision collInfo)
    {
    }

    public virtual void Die()
    {
        var trail = GetComponent("TrailRenderer") as TrailRenderer;
        if (trail)
        {
            trail.enabled = false;
        }
        
        // The hit audio prefab is spawned only together with hitVFX_.
        if (hitVFX_)
        {
            Instantiate(hitVFX_, transform.position, Quaternion.identity);
            Instantiate(FireballOnHitAudio, gameObject.transform.position, Quaternion.identity);
        }

        enemyTarget_.incomingHitToPlayer_ = false;
        // Removing it keeps the player's target list free of the destroyed object.
        playerController_.enemyList_.Remove(enemyTarget_);
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void HomeTowardsPlayer(Vector3 pos)
    {
        var targetPos = pos;
        targetPos.y += playerHeight_;
        var rel = targetPos - transform.position;
        var lookRot = Quaternion.LookRotation(rel, transform.up);
        // The lerp turns a fixed share of the remaining angle each frame: with homingForce_ 8 at
        // 60 frames per second, about 13 percent. Setting velocity along the new forward keeps the
        // speed at speed_, so turning changes only the direction.
        transform.rotation = Quaternion.Lerp(transform.rotation, lookRot,
            (Time.deltaTime * homingForce_));
        rigidbody.velocity = transform.forward * speed_;
    }

    public virtual void Main()
    {
    }
}
