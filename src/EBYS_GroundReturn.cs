/*
 * Flies the boss back to EBYS_Hover.prevPosition_ as the ES_GroundReturn state, then switches to
 * ES_Hover. Horizontal motion is a straight line at returnSpeed_. Vertical motion climbs until
 * half the horizontal distance is left and then descends, while its shared speed keeps falling.
 * Once the boss is close on the ground plane, the remaining height gap is eased closed and the
 * position snaps.
 */
using UnityEngine;

public class EBYS_GroundReturn : MonoBehaviour
{
    Enemy_BossYao bossYao_;
    EBYS_Hover ebys_hover;

    public float returnSpeed_ = 8f;
    private float returnToStartYSpeed_ = 1.5f;
    private float halfLatDist_;
    private float increaseYSpeed_ = 3f;
    private float decreaseYAcc_ = 120f;
    private float currentYSpeed_;
    private float currentYAcc_;

    // Use this for initialization
    public void Start ()
    {
        bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
        bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_GroundReturn,
                               fsmStart,
                               fsmUpdate,
                               fsmExit);

        ebys_hover = (EBYS_Hover)GetComponent(typeof(EBYS_Hover));
    }

    public void fsmStart()
    {
        bossYao_.sfxManager_.PlayLoop("YaoFly");

        Vector3 startPos = new Vector3(this.transform.position.x, 0, this.transform.position.z);
        Vector3 destPos = new Vector3(ebys_hover.prevPosition_.x, 0, ebys_hover.prevPosition_.z);
        // The checkpoint for where the boss is halfways apart between the target and the start position.
        halfLatDist_ = (destPos - startPos).magnitude / 2;
        // Speed and deceleration both scale with distance. For 20 horizontal units, the half is
        // 10, so vertical speed starts at 30 and falls by 12 per second. At 8 units per second the
        // halfway point comes after 1.25 seconds, when the speed is 15, so the descent is slower
        // than the climb.
        currentYSpeed_ = increaseYSpeed_ * halfLatDist_;
        currentYAcc_ = decreaseYAcc_ / halfLatDist_;
    }

    public void fsmUpdate()
    {
        Vector3 currentPos = new Vector3(this.transform.position.x, 0, this.transform.position.z);
        Vector3 destPos = new Vector3(ebys_hover.prevPosition_.x, 0, ebys_hover.prevPosition_.z);
        float dist = ( destPos - currentPos ).magnitude;

        // Arrival is tested on the ground plane against half the boss's check distance; height is
        // handled separately below.
        if(dist < bossYao_.closeToPointCheckDist_ / 2)
        {
            if (Mathf.Abs(this.transform.position.y - ebys_hover.prevPosition_.y) >= bossYao_.closeToPointCheckDist_ / 2)
            {
                // Lerping by deltaTime times 1.5 closes about 2.5 percent of the height gap per
                // frame at 60 frames per second, so the approach slows as it nears the target
                // height.
                this.transform.position = new Vector3(this.transform.position.x, 
                                                          Mathf.Lerp(this.transform.position.y, ebys_hover.prevPosition_.y, Time.deltaTime * returnToStartYSpeed_),
                                                          this.transform.position.z);
            }
            else
            {
                this.transform.position = ebys_hover.prevPosition_;
                bossYao_.fsm_.ChangeState((int)EnemyBossYaoStates.ES_Hover);
            }
        }
        else
        {
            Vector3 dirUnit = ebys_hover.prevPosition_ - this.transform.position;
            dirUnit.y = 0;
            dirUnit = dirUnit.normalized;
            this.transform.Translate(dirUnit * returnSpeed_ * Time.deltaTime, Space.World);
            
            // Compares the current horizontal distance with the halfway mark, so the boss climbs
            // while more than half remains and descends afterwards.
            if (dist > halfLatDist_)
                this.transform.Translate(Vector3.up * currentYSpeed_ * Time.deltaTime, Space.World);
            else
                this.transform.Translate(Vector3.down * currentYSpeed_ * Time.deltaTime, Space.World);

            currentYSpeed_ -= currentYAcc_ * Time.deltaTime;

            // The floor of 1 keeps the vertical speed positive, so the descent never stops or
            // turns into a climb.
            if (currentYSpeed_ < 1.0f)
                currentYSpeed_ = 1.0f;
        }
    }

    public void fsmExit()
    {
		bossYao_.sfxManager_.Stop("YaoFly");
    }
}
