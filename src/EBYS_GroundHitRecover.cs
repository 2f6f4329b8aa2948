/*
 * Runs the ES_GroundHitRecover state without setting any animator flag. It only resets its flag on
 * entry, then each frame passes "Base.GroundHitRecover" and ES_Escape to CheckAnimationFinished.
 */
using UnityEngine;

public class EBYS_GroundHitRecover : MonoBehaviour
{
    Enemy_BossYao bossYao_;
    private bool inMecanimState_ = false;
    
    // Use this for initialization
    public void Start ()
    {
        bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
        bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_GroundHitRecover,
                               fsmStart,
                               fsmUpdate,
                               fsmExit);
    }
    
    public void fsmStart()
    {
        inMecanimState_ = false;
    }
    
    public void fsmUpdate()
    {
        // The returned flag is kept and passed back in on the next frame.
        inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.GroundHitRecover", (int)EnemyBossYaoStates.ES_Escape);
    }

    public void fsmExit()
    {
    }
}
