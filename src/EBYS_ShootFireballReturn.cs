/*
 * After a shot, the boss keeps bobbing and facing the player while its head target is active. Hit
 * is called from outside and sets a flag that fsmUpdate checks each frame. On exit the state
 * clears the IsShooting flag that EBYS_ShootFireball set, hides the head target and stops the
 * looping return sound.
 */
using UnityEngine;

/// <summary>
/// Recovery state after a shot. The head can be hit here, and a hit switches to FlinchPhase1 instead of
/// Idle.
/// </summary>
public class EBYS_ShootFireballReturn : MonoBehaviour 
{
    private Enemy_BossYao bossYao_;
    private bool inMecanimState_;
    private bool hit_;

    private float startY_;
    private bool sinTimerIncreasing_ = true;
    private float sinTimer_;
    private float bobWaveSpeed_ = 1.5f;
    private float bobWaveMagnitude_ = 1f;

    private EBYS_FlinchPhase1 ebys_flinchPhase1;

    public void Start()
    {
        bossYao_ = GetComponent(typeof(Enemy_BossYao)) as Enemy_BossYao;
        bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_ShootFireballReturn, fsmStart, fsmUpdate, fsmExit);

        ebys_flinchPhase1 = (EBYS_FlinchPhase1)GetComponent(typeof(EBYS_FlinchPhase1));
    }

    public void Hit(bool val)
    {
        hit_ = val;
    }

    public void fsmStart()
    {
        inMecanimState_ = false;
        // Clearing the flag on entry stops a Hit call from an earlier cycle from sending the boss
        // straight to a flinch.
        hit_ = false;

        ebys_flinchPhase1.headTarget_.Activate(true); // if Yao is in the shoot fireball return mode, you can hit his head
        bossYao_.sfxManager_.PlayLoop("YaoReturn");

        // Bobbing restarts from the height the boss holds on entry, so it carries on from where
        // the shot state left it.
        startY_ = transform.position.y;
        sinTimer_ = 0f;
        sinTimerIncreasing_ = true;
    }

    public void fsmUpdate()
    {
        bossYao_.FacePlayer(1.5f);

        BobVertically();

        // The hit is checked before the animation, so a hit wins in any frame where both happen.
        if (hit_)
            bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_FlinchPhase1);
        else
            inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.FireBall Return", (int)EnemyBossYaoStates.ES_Idle);
    }

    public void fsmExit()
    {
        bossYao_.anim_.SetBool("IsShooting", false);
        ebys_flinchPhase1.headTarget_.Activate(false);
        bossYao_.sfxManager_.Stop("YaoReturn");
    }

    public void BobVertically() // this is sine wave bobbing
    {
        if (sinTimerIncreasing_)
        {
            sinTimer_ += Time.deltaTime;
            if (sinTimer_ > Mathf.PI / 2f)
                sinTimerIncreasing_ = false;
        }
        else
        {
            sinTimer_ -= Time.deltaTime;
            if (sinTimer_ < 0f)
                sinTimerIncreasing_ = true;
        }

        Vector3 pos = transform.position;
        pos.y = startY_ + Mathf.Sin(sinTimer_ * bobWaveSpeed_) * bobWaveMagnitude_;
        transform.position = pos;
    }
}
