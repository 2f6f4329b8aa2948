/*
 * The boss flies back at returnSpeed_ to the position stored in EBYS_Hover.prevPosition_, snaps
 * onto it when close, and returns to the hover state. Entering and leaving this state do nothing.
 */
using UnityEngine;

public class EBYS_ChaseReturn : MonoBehaviour 
{
    public float returnSpeed_ = 16f;

    private Enemy_BossYao bossYao_;
    private EBYS_Hover ebys_hover;

    public void Start()
    {
        bossYao_ = GetComponent(typeof(Enemy_BossYao)) as Enemy_BossYao;
        bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_ChaseReturn, fsmStart, fsmUpdate, fsmExit);
        ebys_hover = (EBYS_Hover)GetComponent(typeof(EBYS_Hover));
    }

    public void fsmStart()
    {
    }

    public void fsmUpdate()
    {
        // The target is read every frame, so if prevPosition_ changes during the flight, the boss
        // heads for the new spot.
        Vector3 distance = ebys_hover.prevPosition_ - transform.position;
        float distMag = distance.magnitude;
        Vector3 moveDir = distance / distMag; // Vector with distance of 1
        transform.Translate(moveDir * returnSpeed_ * Time.deltaTime, Space.World);

        if (distMag < bossYao_.closeToPointCheckDist_)
        {
            transform.position = ebys_hover.prevPosition_;
            bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Hover);
        }
    }

    public void fsmExit()
    {
    }
}
