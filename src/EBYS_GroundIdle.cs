/*
 * Keeps the fallen boss on the ground as the ES_GroundIdle state. On entry it enables its collider
 * and the halo target, disables the head target's collider, starts the struggle loop and spawns
 * dust. Each frame it then lifts the body slightly and waits. A call to Hit(true) sends the boss
 * to ES_FlinchPhase3; otherwise, after onGroundTimeMax_ seconds, it goes to ES_GroundRecover.
 * fsmExit reverses the collider, target and sound changes.
 */
using UnityEngine;

public class EBYS_GroundIdle : MonoBehaviour
{
    Enemy_BossYao bossYao_;
    EBYS_FlinchPhase1 ebys_flinchPhase1;
    EBYS_FlinchPhase3 ebys_flinchPhase3;

    private float groundTimer_;
    private bool hit_ = false;
    public float onGroundTimeMax_ = 6;

    private Vector3 startPos_;
    private Vector3 destPos_;
    private float offsetY_ = 0.2f;
    private bool stopMovingY_ = false;

    public Transform prefabGroundDust_;
    private Transform groundDust_;

	// Use this for initialization
	public void Start ()
	{
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_GroundIdle,
		                       fsmStart,
		                       fsmUpdate,
		                       fsmExit);

		ebys_flinchPhase1 = (EBYS_FlinchPhase1)GetComponent(typeof(EBYS_FlinchPhase1));
		ebys_flinchPhase3 = (EBYS_FlinchPhase3)GetComponent(typeof(EBYS_FlinchPhase3));
	}

	/// <summary>
	/// Only sets a flag, which fsmUpdate consumes and clears, so several calls before one update
	/// count as one hit.
	/// </summary>
	public void Hit(bool val)
	{
		hit_ = val;
	}
	
    public void fsmStart()
    {
        groundTimer_ = 0;
        // Clearing the flag here stops a hit from before entry from causing an immediate flinch.
        hit_ = false;

        // Enable the collider once it has fallen to the ground
        collider.enabled = true;
        ebys_flinchPhase3.haloTarget_.Activate(true);
        ebys_flinchPhase3.haloTarget_.EnemyTargetEnable(true);
        ebys_flinchPhase1.headTarget_.collider.enabled = false;
        
        startPos_ = this.transform.position;
        destPos_ = new Vector3(this.transform.position.x, this.transform.position.y + offsetY_, this.transform.position.z);
        stopMovingY_ = false;

        bossYao_.sfxManager_.PlayLoop("YaoGroundStruggle");
        groundDust_ = (Transform)Instantiate(prefabGroundDust_, this.transform.position, Quaternion.Euler(0, 0, 0));
    }

    public void fsmUpdate()
    {
        if (!stopMovingY_)
        {
            // The path is always offsetY_, 0.2 units straight up, so dist is not zero. At 0.25
            // units per second the lift takes about 0.8 seconds, unless closeToPointCheckDist_
            // lets it snap sooner.
            Vector3 dirUnit = destPos_ - startPos_;
            float dist = dirUnit.magnitude;
            dirUnit /= dist;
            this.transform.Translate(dirUnit * 0.25f * Time.deltaTime, Space.World);
            
            // Stops once the body is within the check distance of the destination.
            if ((destPos_ - this.transform.position).magnitude < bossYao_.closeToPointCheckDist_)
            {
                this.transform.position = destPos_;
                stopMovingY_ = true;
            }
        }
		
		
        if (hit_)
        {
            hit_ = false;
            bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_FlinchPhase3);
            bossYao_.sfxManager_.PlayOnce("YaoWeaknessOnHit");
        }
        else
        {
            // The timer counts only on frames without a hit; with the default of 6, the boss
            // recovers after about 6 seconds.
            groundTimer_ += Time.deltaTime;

            if(groundTimer_ > onGroundTimeMax_)
                bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_GroundRecover);
        }
    }
    /// <summary>
    /// Needs groundDust_ from fsmStart, and the dust prefab must carry a Temporary component, whose
    /// life is set to 1 here.
    /// </summary>
    public void fsmExit()
    {
        collider.enabled = false;  
        ebys_flinchPhase1.headTarget_.collider.enabled = true;
        ebys_flinchPhase3.haloTarget_.Activate(false);
        ebys_flinchPhase3.haloTarget_.EnemyTargetEnable(false);
        bossYao_.sfxManager_.Stop("YaoGroundStruggle");
        ((Temporary)groundDust_.GetComponent(typeof(Temporary))).life = 1;
    }
}
