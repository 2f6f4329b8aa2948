/*
 * On entry the chase attack arms the child melee hit box and aims for height stopY_ directly above
 * or below, keeping x and z. It eases there at 5 units per second and leaves for the return state
 * when the attack animation ends. The hit box is disarmed on exit.
 */
using UnityEngine;

public class EBYS_ChaseAttack : MonoBehaviour 
{
    private Enemy_BossYao bossYao_;

    private bool inMecanimState_;

    private Vector3 destPosition_;
    private bool stopMovingY_;

    public float knockbackForce_ = 3f;
    public float stopY_ = 44.8f;

    [System.NonSerialized]
    public MeleeAttackClaw meleeHit_;

    public void Start()
    {
        bossYao_ = GetComponent(typeof(Enemy_BossYao)) as Enemy_BossYao;
        bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_ChaseAttack, fsmStart, fsmUpdate, fsmExit);

        // The first child named MeleeHit is used. If there is none, meleeHit_ stays null and the
        // Active calls in fsmStart and fsmExit are skipped.
        foreach (Transform child in GetComponentsInChildren(typeof(Transform)))
        {
            if (child.name == "MeleeHit")
            {
                meleeHit_ = child.GetComponent(typeof(MeleeAttackClaw)) as MeleeAttackClaw;
                meleeHit_.enemyTrans_ = gameObject.transform;
                // The force is copied once here, so changing knockbackForce_ after Start does not
                // reach the hit box.
                meleeHit_.knockbackForce_ = knockbackForce_;
                break;
            }
        }
    }

    public void fsmStart()
    {
        inMecanimState_ = false;

        destPosition_ = new Vector3(transform.position.x, stopY_, transform.position.z);
        stopMovingY_ = false;

        if (meleeHit_)
            meleeHit_.Active(true);
    }

    public void fsmUpdate()
    {
        if (!stopMovingY_)
        {
            Vector3 distance = destPosition_ - transform.position;
            float distMag = distance.magnitude;
            Vector3 moveDir = distance / distMag; // Vector with distance of 1
            transform.Translate(moveDir * 5f * Time.deltaTime, Space.World);

            // Once within the boss's closeness distance, the boss snaps onto the point and stops
            // moving vertically for the rest of the state.
            if (distMag < bossYao_.closeToPointCheckDist_)
            {
                transform.position = destPosition_;
                stopMovingY_ = true;
            }
        }

        // The animation check runs every frame, whether or not the boss is still moving.
        inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.ChaseAttack", (int)EnemyBossYaoStates.ES_ChaseReturn);
    }

    public void fsmExit()
    {
        if (meleeHit_)
            meleeHit_.Active(false);
    }
}
