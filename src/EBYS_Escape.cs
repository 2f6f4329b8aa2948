/*
 * Flies the boss away as the ES_Escape state. On entry it removes the boss's targets from the
 * player controller's enemy list, starts the fly loop, ends combat audio and activates the
 * battle-end object. Each frame it turns toward and moves to a point 80 units above
 * objectToFlyTo_, speeding up and climbing faster over time. From 4.8 seconds it shrinks, and
 * after 5.5 seconds it switches off the collision triggers and the boss and destroys its own
 * object. It reads targets collected by the flinch components, so those must sit on the same
 * object.
 */
using UnityEngine;

public class EBYS_Escape : MonoBehaviour {
	Enemy_BossYao bossYao_;
    EBYS_FlinchPhase1 ebys_flinchPhase1;
    EBYS_FlinchPhase2 ebys_flinchPhase2;
    EBYS_FlinchPhase3 ebys_flinchPhase3;

	private float escapeTimer_;

    public Transform objectToFlyTo_;
    public float escapeSpeed_ = 0.2f;

    public TriggeredCollisionAndParticles yaoCollisionTL1;
    public TriggeredCollisionAndParticles yaoCollisionTL2;
    public TriggeredCollisionAndParticles yaoCollisionTL3;
    public TriggeredCollisionAndParticles yaoCollisionTL4;
    public TriggeredCollisionAndParticles yaoCollisionTL5;

    public CombatAudio combatAudio;

    public Transform bossBattleEndEvent;

	// Use this for initialization
	public void Start () {
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_Escape,
		                       fsmStart,
		                       fsmUpdate,
		                       fsmExit);

        ebys_flinchPhase1 = (EBYS_FlinchPhase1)GetComponent(typeof(EBYS_FlinchPhase1));
        ebys_flinchPhase2 = (EBYS_FlinchPhase2)GetComponent(typeof(EBYS_FlinchPhase2));
        ebys_flinchPhase3 = (EBYS_FlinchPhase3)GetComponent(typeof(EBYS_FlinchPhase3));
    }

    public void fsmStart()
    {
        // After these four removals, none of the boss's targets remain in the player controller's
        // enemy list while it leaves.
        bossYao_.playerController_.enemyList_.Remove(ebys_flinchPhase1.headTarget_);
        bossYao_.playerController_.enemyList_.Remove(ebys_flinchPhase2.kneeTarget_);
        bossYao_.playerController_.enemyList_.Remove(ebys_flinchPhase3.haloTarget_);
        bossYao_.playerController_.enemyList_.Remove(bossYao_.enemyTarget_);

        // Only the timer is reset on entry; escapeSpeed_ keeps whatever value it has grown to.
        escapeTimer_ = 0;
        bossYao_.sfxManager_.PlayLoop("YaoFly");
        if (combatAudio)
            StartCoroutine(combatAudio.EndCombatAudio());
        if (bossBattleEndEvent)
            bossBattleEndEvent.gameObject.SetActive(true);
    }

    public void fsmUpdate()
    {
        escapeTimer_ += Time.deltaTime;

        Vector3 seekOpposite = new Vector3();
        if (objectToFlyTo_)
        {
            Vector3 objtopos = objectToFlyTo_.position;
            objtopos.y = objtopos.y + 80;
            // If objectToFlyTo_ is unset, the direction stays the zero vector and the boss gets no
            // movement from it.
            seekOpposite = (objtopos - this.transform.position).normalized;
        }

        Quaternion lookOpposite = Quaternion.LookRotation(seekOpposite, this.transform.up);

        // The speed is a per-frame step, not scaled by deltaTime, and it grows by 1.2 per second:
        // after 2 seconds a starting 0.2 becomes about 2.6 units per frame.
        escapeSpeed_ = escapeSpeed_ + Time.deltaTime * 1.2f;

        // Rotation
        Vector3 tmpEulerAngle = this.transform.rotation.eulerAngles;
        // The blend factor is the elapsed time itself, so at 0.5 seconds each frame moves halfway
        // to the target rotation; from 0.95 seconds the rotation snaps.
        if (escapeTimer_ < 0.95f)
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, lookOpposite, escapeTimer_);
        else
            this.transform.rotation = lookOpposite;

        // Position
        this.transform.position += seekOpposite * escapeSpeed_;
        // The climb grows with time: at 2 seconds the boss rises 0.8 units per frame on top of the
        // move above.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + escapeTimer_ * 0.4f , this.transform.position.z);

        // Keeps only the yaw from the new rotation; pitch and roll stay as they were.
        this.transform.rotation = Quaternion.Euler(tmpEulerAngle.x, this.transform.rotation.eulerAngles.y, tmpEulerAngle.z);

        if (escapeTimer_ > 4.8f)
        {
            if (escapeTimer_ > 5.5f)
            {
                // Setting the timer to -1 puts it below both thresholds.
                escapeTimer_ = -1.0f;
                if (yaoCollisionTL1)
                    yaoCollisionTL1.TriggerOff();
                if (yaoCollisionTL2)
                    yaoCollisionTL2.TriggerOff();
                if (yaoCollisionTL3)
                    yaoCollisionTL3.TriggerOff();
                if (yaoCollisionTL4)
                    yaoCollisionTL4.TriggerOff();
                if (yaoCollisionTL5)
                    yaoCollisionTL5.TriggerOff();
                bossYao_.TriggerOff();
                Destroy(this.gameObject);
            }
            else
            {
                // Between 4.8 and 5.5 seconds the scale falls by 4 per second, and shrinking stops
                // once x is at or below 0.1.
                if (this.transform.localScale.x > 0.1f)
                {
                    float scaleVal = Time.deltaTime * 4;
                    this.transform.localScale -= new Vector3(scaleVal, scaleVal, scaleVal);
                }
            }
        }
    }

	public void fsmExit()
	{
        // Stops the fly loop started in fsmStart.
        bossYao_.sfxManager_.Stop("YaoFly");
    }
}
