/*
 * The wind-up before the chase attack raises the IsChaseAttacking animator flag on entry and
 * clears it on exit.
 */
using UnityEngine;

public class EBYS_ChaseAttackAnticipation : MonoBehaviour 
{
    private Enemy_BossYao bossYao_;

    private bool inMecanimState_;

    public void Start()
    {
        bossYao_ = GetComponent(typeof(Enemy_BossYao)) as Enemy_BossYao;
        bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_ChaseAttackAnticipation, fsmStart, fsmUpdate, fsmExit);
    }

    public void fsmStart()
    {
        inMecanimState_ = false;

        bossYao_.anim_.SetBool("IsChaseAttacking", true);
    }

    public void fsmUpdate()
    {
        // inMecanimState_ is fed back each frame, and ES_ChaseAttack is named as the state to
        // follow Base.ChaseAttackAnticipation.
        inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.ChaseAttackAnticipation", (int)EnemyBossYaoStates.ES_ChaseAttack);
    }

    public void fsmExit()
    {
        bossYao_.anim_.SetBool("IsChaseAttacking", false);
    }
}
