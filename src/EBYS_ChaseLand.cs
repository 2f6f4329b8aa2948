/*
 * The boss moves straight up or down to height stopY_ at landSpeed_, keeping x and z, with the
 * IsChasing animator flag on. It then snaps onto that point and switches to the chase state.
 */
using UnityEngine;

public class EBYS_ChaseLand : MonoBehaviour 
{
    private Enemy_BossYao bossYao_;

    private Vector3 destPosition_;

    public float landSpeed_ = 5f;
    public float stopY_ = 44f;

    public void Start()
    {
        bossYao_ = GetComponent(typeof(Enemy_BossYao)) as Enemy_BossYao;
        bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_ChaseLand, fsmStart, fsmUpdate, fsmExit);
    }

    public void fsmStart()
    {
        bossYao_.anim_.SetBool("IsChasing", true);

        destPosition_ = new Vector3(transform.position.x, stopY_, transform.position.z);
    }

    public void fsmUpdate()
    {
        Vector3 distance = destPosition_ - transform.position;
        float distMag = distance.magnitude;
        Vector3 moveDir = distance / distMag; // Vector with distance of 1
        transform.Translate(moveDir * landSpeed_ * Time.deltaTime, Space.World);

        // The snap closes the last gap below closeToPointCheckDist_. For example, with landSpeed_
        // 5 and a 0.02 s frame, each step covers 0.1 units.
        if (distMag < bossYao_.closeToPointCheckDist_)
        {
            transform.position = destPosition_;
            bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Chase);
        }
    }

    public void fsmExit()
    {
        bossYao_.anim_.SetBool("IsChasing", false);
    }
}
