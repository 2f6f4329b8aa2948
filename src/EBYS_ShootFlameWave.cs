/*
 * The flame wave attack runs on a timer, with fbTimer_ counting from entry. After targetGetTime_
 * the player's ground position is locked. At flameBreathTimeStart_ a breath effect at the fireball
 * spawner switches on and tracks the player. At flameWallCreateTime_ a hidden floor wall built in
 * Start moves to the locked spot and shows with its hit box, and at flameBreathTimeEnd_ the breath
 * stops. The stages advance only in fsmUpdate, while the state is active, but the wall's fade is
 * timed in Update so it can outlast the state. The boss bobs throughout and goes idle when
 * Base.FlameWave ends.
 */
using UnityEngine;

public class EBYS_ShootFlameWave : MonoBehaviour 
{
    private Enemy_BossYao bossYao_;

    public Transform prefabFlameBreath_;
    public Transform prefabFlameWall_;
    public Transform prefabFireCharge_;

    public float targetGetTime_ = 1f; // when to find the player position (mostly for debug)

    public float flameBreathTimeStart_ = 2.25f; // when the breath is activated
    public float flameWallCreateTime_ = 2.75f; // when the wall is created
    public float flameBreathTimeEnd_ = 3f; // when the breath ends

    public bool knockDown_ = false;
    public float knockbackForce_ = 10f;
    public float flameWallReloadTime_ = 1f;

    public float flameWallPosY_ = 46.3f;
    public float flameWallStayTime_ = 2f;

    private float startY_;

    private bool sinTimerIncreasing_ = true;
    private float sinTimer_;
    private float bobWaveSpeed_ = 1.5f;
    private float bobWaveMagnitude_ = 1f;

    private EBYS_ShootFireball ebys_shootFireball;

    private bool inMecanimState_;

    private float fbTimer_; // timer for the fsm (will also determine firing flames)
    private int flameBreathState_ = (int)FlameWaveStates.FW_None; // 0: haven't started yet, 1: breath started, 2: breath and flame floor started, 3: flames over but player is in the range, resets until finished
    // 4 is total finish
    private Transform flameBreathTrans_;

    private FlameWave_HitBox hitBox_;
    private float fwTimer_; // timer for after the attack when the flames will be left there

    private bool targetLocked_ = false;
    private Vector3 targetPos_;
    private Transform floorBurnTrans_;

    public void Start()
    {
        bossYao_ = GetComponent(typeof(Enemy_BossYao)) as Enemy_BossYao;
        bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_ShootFlameWave, fsmStart, fsmUpdate, fsmExit);

        ebys_shootFireball = (EBYS_ShootFireball)GetComponent(typeof(EBYS_ShootFireball));

        // The wall is built once and reused for every attack. It starts hidden at x and z zero, at
        // height flameWallPosY_.
        Vector3 pos = new Vector3(0f, flameWallPosY_, 0f);
        floorBurnTrans_ = (Transform)Instantiate(prefabFlameWall_, pos, Quaternion.Euler(0f, 0f, 0f));

        if (floorBurnTrans_)
        {
            EnableParticleSystems(floorBurnTrans_, false); // disable particle systems
            EnableRenderers(floorBurnTrans_, false);

            foreach (Transform trans in floorBurnTrans_.GetComponentsInChildren(typeof(Transform)))
            {
                if (trans.name == "Coll")
                {
                    // The first child named Coll supplies the hit box. It receives the boss and
                    // these settings only once, so later changes to knockDown_, knockbackForce_ or
                    // flameWallReloadTime_ do not reach it.
                    hitBox_ = (FlameWave_HitBox)trans.GetComponent(typeof(FlameWave_HitBox));
                    hitBox_.bossYao_ = bossYao_;
                    hitBox_.enabled_ = false;
                    hitBox_.knockDown_ = knockDown_;
                    hitBox_.knockbackForce_ = knockbackForce_;
                    hitBox_.reloadTime_ = flameWallReloadTime_;
                    break;
                }
            }
        }
    }

    public void Update()
    {
        // Update runs every frame while the component is enabled, whatever the boss's state. With
        // the defaults, fwTimer_ only counts once the breath ends at about 3 s, so the wall, shown
        // at about 2.75 s, disappears about 5 s after the attack began.
        if (flameBreathState_ == (int)FlameWaveStates.FW_FadeFlameWall) // this is the staying fire (for like 2 seconds) after the attack for hitting the player
        {
            if (fwTimer_ < flameWallStayTime_)
                fwTimer_ += Time.deltaTime;
            else
            {
                if (floorBurnTrans_) // reset
                {
                    EnableParticleSystems(floorBurnTrans_, false); // disable particle systems
                    EnableRenderers(floorBurnTrans_, false);
                    hitBox_.EnableHitBox(false);
                }
                flameBreathState_ = (int)FlameWaveStates.FW_End; // final stage in attack 1
            }
        }
    }

    public void EnableParticleSystems(Transform entityTrans, bool enable)
    {
        foreach(ParticleSystem ps in entityTrans.GetComponentsInChildren(typeof(ParticleSystem)))
        {
            // Turning enableEmission off only stops new particles; those already emitted live out
            // their lifetime.
            ps.enableEmission = enable;
        }
    }

    public void EnableRenderers(Transform entityTrans, bool enable)
    {
        foreach(MeshRenderer mr in entityTrans.GetComponentsInChildren(typeof(MeshRenderer)))
        {
            if(!mr.collider) // ignore ones with colliders as they are the hit boxes
                mr.enabled = enable;
        }
    }

    public void fsmStart()
    {
        fbTimer_ = 0f;
        flameBreathState_ = (int)FlameWaveStates.FW_None;
        targetLocked_ = false;
        // Re-entry resets the stage, the timers and the target lock, so each attack replays the
        // same timeline.
        fwTimer_ = 0f;

        bossYao_.anim_.SetBool("IsFlameWaving", true);

        // Create flame breath
        if (!flameBreathTrans_)
        {
            flameBreathTrans_ = (Transform)Instantiate(prefabFlameBreath_, ebys_shootFireball.fireballSpawnerTrans_.position, Quaternion.Euler(0f, 0f, 0f));
            EnableParticleSystems(flameBreathTrans_, false); // disable particle systems
        }

        bossYao_.sfxManager_.PlayOnce("YaoFlamewave");

        Transform chargeTrans = (Transform)Instantiate(prefabFireCharge_, ebys_shootFireball.fireballSpawnerTrans_.position, Quaternion.Euler(0f, 0f, 0f));
        chargeTrans.parent = ebys_shootFireball.fireballSpawnerTrans_;

        startY_ = transform.position.y;
        sinTimer_ = 0f;
        sinTimerIncreasing_ = true;
    }

    public void fsmUpdate()
    {
        BobVertically();

        #region determine position of wall and breath states
        fbTimer_ += Time.deltaTime;

        // The lock happens once per attack. targetGetTime_ must stay below flameWallCreateTime_
        // for the wall to use this attack's position.
        if (!targetLocked_ && fbTimer_ > targetGetTime_)
        {
            // Y comes from the wall itself, so the wall keeps its flameWallPosY_ height under the
            // player's x and z.
            targetPos_ = new Vector3(bossYao_.playerTrans_.position.x, floorBurnTrans_.position.y, bossYao_.playerTrans_.position.z);
            targetLocked_ = true;
        }
        // The else-if chain advances at most one stage per frame. With the defaults it enters
        // FW_ShootFire after 2.25 s, FW_CreateFlameWall after 2.75 s and FW_FadeFlameWall after 3
        // s.
        if (flameBreathState_ == (int)FlameWaveStates.FW_None && fbTimer_ > flameBreathTimeStart_)
        {
            flameBreathState_ = (int)FlameWaveStates.FW_ShootFire;
            EnableParticleSystems(flameBreathTrans_, true); // enable particle systems
        }
        else if (flameBreathState_ == (int)FlameWaveStates.FW_ShootFire && fbTimer_ > flameWallCreateTime_)
        {
            flameBreathState_ = (int)FlameWaveStates.FW_CreateFlameWall;
            if (floorBurnTrans_)
            {
                EnableParticleSystems(floorBurnTrans_, true); // enable particle systems
                EnableRenderers(floorBurnTrans_, true);
                floorBurnTrans_.position = targetPos_;
                // LookAt also pitches the wall toward the boss's height. Restoring the previous x
                // angle keeps only the turn toward the boss.
                float tiltX = floorBurnTrans_.eulerAngles.x;
                floorBurnTrans_.LookAt(transform.position);
                Vector3 tempV = floorBurnTrans_.eulerAngles;
                tempV.x = tiltX;
                floorBurnTrans_.eulerAngles = tempV;
                hitBox_.EnableHitBox(true);
                fwTimer_ = 0f;
            }
        }
        else if (flameBreathState_ == (int)FlameWaveStates.FW_CreateFlameWall && fbTimer_ > flameBreathTimeEnd_)
        {
            flameBreathState_ = (int)FlameWaveStates.FW_FadeFlameWall;
            EnableParticleSystems(flameBreathTrans_, false); // disable particle systems
        }

        // During FW_ShootFire the breath follows the player; from FW_CreateFlameWall on it keeps
        // its last aim.
        if (flameBreathState_ == (int)FlameWaveStates.FW_ShootFire)
        {
            flameBreathTrans_.rotation = Quaternion.identity;
            flameBreathTrans_.LookAt(bossYao_.playerTrans_.position);
        }
        #endregion

        inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.FlameWave", (int)EnemyBossYaoStates.ES_Idle);

        // The breath follows the spawner every frame, even after its aim stops updating at the end
        // of FW_ShootFire.
        flameBreathTrans_.position = ebys_shootFireball.fireballSpawnerTrans_.position;
    }

    public void fsmExit()
    {
        bossYao_.anim_.SetBool("IsFlameWaving", false);
    }

    public void BobVertically() // this is sine wave bobbing
    {
        if (sinTimerIncreasing_)
        {
            // This is the same wave as in EBYS_ShootFireball: Y runs between startY_ and startY_ +
            // 1, from the height held on entry.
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
