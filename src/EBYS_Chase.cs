/*
 * While the boss is in the chase state, each frame it turns toward the player, slides level toward
 * them at chaseSpeed_, and once it is within attackDist_ it hands over to the attack anticipation
 * state. Start registers the state's three callbacks with the boss's state machine.
 */
using UnityEngine;

public class EBYS_Chase : MonoBehaviour 
{
    public float chaseSpeed_ = 4f;
    public float attackDist_ = 5f; // how close Yao needs to get to the player before attacking

    private Enemy_BossYao bossYao_;

    public void Start()
    {
        bossYao_ = GetComponent(typeof(Enemy_BossYao)) as Enemy_BossYao;
        bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_Chase, fsmStart, fsmUpdate, fsmExit);
    }

    public void fsmStart()
    {
        bossYao_.anim_.SetBool("IsChasing", true);
    }

    public void fsmUpdate()
    {
        bossYao_.FacePlayer(5f);

        Vector3 target = bossYao_.playerTrans_.position;
        // The target height is set to the boss's own, so movement stays level and distMag is the
        // horizontal gap only.
        target.y = transform.position.y;
        Vector3 distance = target - transform.position;
        float distMag = distance.magnitude;
        Vector3 moveDir = distance / distMag; // Vector with distance of 1
        transform.Translate(moveDir * chaseSpeed_ * Time.deltaTime, Space.World);

        if (distMag < attackDist_)
        {
            // This keeps only the yaw and zeroes pitch and roll before the state change.
            Vector3 tempRot = new Vector3(0f, transform.rotation.eulerAngles.y, 0f);
            Quaternion tempQuat = transform.rotation;
            tempQuat.eulerAngles = tempRot;
            transform.rotation = tempQuat;

            bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_ChaseAttackAnticipation);
        }
    }

    public void fsmExit()
    {
        bossYao_.anim_.SetBool("IsChasing", false);
    }
}
