/*
 * On entry the fireball shot starts the shoot animation and sounds and parents a charge effect to
 * the Fireball_Spawner child. While active, the boss turns toward the player and bobs on a sine
 * wave from the height it entered at. The fireball itself is spawned in fsmExit, so it launches
 * whenever the state is left, aimed at the player's head height and pushed by fireballForceAmt_.
 * IsShooting is not cleared here; EBYS_ShootFireballReturn clears it when that state exits.
 */
using UnityEngine;

public class EBYS_ShootFireball : MonoBehaviour 
{
    private Enemy_BossYao bossYao_;
    public Transform prefabFireCharge_;
    public Transform prefabFireball_;  
    [System.NonSerialized]
    public Transform fireballSpawnerTrans_; // this is referenced in other scripts

    public bool knockDown_ = true;
    public float fireballForceAmt_ = 2000f;

    private float startY_;

    private bool inMecanimState_;

    private bool sinTimerIncreasing_ = true;
    private float sinTimer_;
    private float bobWaveSpeed_ = 1.5f;
    private float bobWaveMagnitude_ = 1f;

    private EBYS_FlinchPhase1 ebys_flinchPhase1;

    public void Start()
    {
        bossYao_ = GetComponent(typeof(Enemy_BossYao)) as Enemy_BossYao;
        bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_ShootFireball, fsmStart, fsmUpdate, fsmExit);

        ebys_flinchPhase1 = (EBYS_FlinchPhase1)GetComponent(typeof(EBYS_FlinchPhase1));

        // The first child named Fireball_Spawner is kept. EBYS_ShootFlameWave also reads it to
        // place its breath and charge.
        foreach (Transform trans in GetComponentsInChildren(typeof(Transform)))
        {
            if (trans.name == "Fireball_Spawner")
            {
                fireballSpawnerTrans_ = trans;
                break;
            }
        }
    }

    public void fsmStart()
    {
        bossYao_.anim_.SetBool("IsShooting", true);
        bossYao_.sfxManager_.PlayOnce("YaoShoot");

        inMecanimState_ = false;
        bossYao_.sfxManager_.PlayOnce("YaoFireLaunch");
        // Place the charge in between Yao's hands
        Transform chargeTrans = (Transform)Instantiate(prefabFireCharge_, fireballSpawnerTrans_.position, Quaternion.Euler(0f, 0f, 0f));
        // Parenting makes the charge follow the spawner as the boss turns and bobs.
        chargeTrans.parent = fireballSpawnerTrans_;

        startY_ = transform.position.y;
        sinTimer_ = 0f;
        sinTimerIncreasing_ = true;
    }

    public void fsmUpdate()
    {
        bossYao_.FacePlayer(2f);

        BobVertically();

        inMecanimState_ = bossYao_.CheckAnimationFinished(inMecanimState_, "Base.FireBall", (int)EnemyBossYaoStates.ES_ShootFireballReturn);
    }

    public void fsmExit()
    {
        Transform fireballTrans = (Transform)Instantiate(prefabFireball_, fireballSpawnerTrans_.position, Quaternion.Euler(0f, 0f, 0f));
        GameObject fireball = fireballTrans.gameObject;
        Projectile_Enemy projectileEnemy = fireball.GetComponent("Projectile_Enemy") as Projectile_Enemy;
        projectileEnemy.enemyTrans_ = gameObject.transform;
        projectileEnemy.knockDown_ = knockDown_;
        // Make the fireball face the player
        Quaternion lookRotation = new Quaternion();
        // The aim point is the player's position raised by playerHeight_, not their feet.
        lookRotation = Quaternion.LookRotation((new Vector3(bossYao_.playerTrans_.position.x,
            bossYao_.playerTrans_.position.y + bossYao_.playerController_.playerHeight_, bossYao_.playerTrans_.position.z)
            - fireballTrans.position)); // finds the rotation from the spawner to the player
        // The fireball spawns with identity rotation, so this product equals lookRotation and its
        // forward points at that spot.
        fireballTrans.rotation = lookRotation * fireballTrans.rotation;

        fireball.rigidbody.AddForce(fireballTrans.forward * fireballForceAmt_);

        // Ignore collisions with the boss
        Physics.IgnoreCollision(fireball.collider, ebys_flinchPhase1.headTarget_.collider);
        if (collider.enabled)
            Physics.IgnoreCollision(fireball.collider, collider);
    }

    public void BobVertically() // this is sine wave bobbing
    {
        if (sinTimerIncreasing_)
        {
            sinTimer_ += Time.deltaTime;
            // sinTimer_ runs from 0 to about π/2 and back. Scaled by 1.5, the sine peaks at 1 when
            // sinTimer_ is about 1.05 and reads about 0.71 at the turn. So Y swings between
            // startY_ and startY_ + 1, and each half of the cycle takes about 1.57 s.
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
