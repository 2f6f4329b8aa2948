/*
 * Fades a head-look effect in and out as the character nears or leaves attractor points, using a
 * four-state machine held in fsm_. DefaultUpdate picks an enabled attractor within its activation
 * distance. The later states raise headLookController_.effect to 1, hold it, and lower it back to
 * 0 when the attractor leaves range, is disabled, or enabled_ is cleared. LateUpdate keeps the
 * head target on the chosen attractor. Main must register the handlers before fsm_.OnUpdate,
 * called from Update, can run any state.
 */
using System;
using UnityEngine;

[Serializable]
public class CharIKAttraction : MonoBehaviour
{
    /// <summary>
    /// Untyped list; each entry is cast to IK_Attractor when it is scanned.
    /// </summary>
    public UnityScript.Lang.Array ikAttractorList_;
    /// <summary>
    /// Weight gained per second while turning toward an attractor; at 2 the fade from 0 to 1 takes
    /// half a second.
    /// </summary>
    public float rotateToSpeed_;
    public float rotateBackSpeed_;
    /// <summary>
    /// Separate from the component's own enabled property; when false, DefaultUpdate stops scanning
    /// and the other states return to state 0.
    /// </summary>
    public bool enabled_;
    private HeadLookController headLookController_;
    private float headInterp_;
    private bool hasCurrentIkAttraction_;
    private IK_Attractor currentIkAttraction_;
    public FSM fsm_;

    public CharIKAttraction() {
        this.ikAttractorList_ = new UnityScript.Lang.Array();
        this.rotateToSpeed_ = 2f;
        this.rotateBackSpeed_ = 2f;
        this.enabled_ = true;
        this.fsm_ = new FSM();
    }

    public virtual void Start()
    {
        this.headLookController_ = this.GetComponent("HeadLookController") as HeadLookController;
    }

    public virtual void Update()
    {
        this.fsm_.OnUpdate();
    }

    public virtual void LateUpdate()
    {
        // Runs after animation each frame, so the head aim follows an attractor that moves.
        if (this.hasCurrentIkAttraction_)
        {
            this.headLookController_.target = this.currentIkAttraction_.trans_.position;
        }
    }

    public virtual void DefaultStart()
    {
        this.headInterp_ = 0;
        this.headLookController_.effect = this.headInterp_;
        this.headLookController_.overrideAnimation = false;
    }

    public virtual void DefaultUpdate()
    {
        // With an empty list or enabled_ cleared, the previous hasCurrentIkAttraction_ value is
        // left as it was.
        if (((this.ikAttractorList_.length == 0) || !(this.enabled_)))
        {
            return;
        }
        this.hasCurrentIkAttraction_ = false;
        var k = 0;
        // Every entry is checked and later matches overwrite earlier ones, so the last qualifying
        // attractor in list order wins.
        while ((k < this.ikAttractorList_.length))
        {
            var ikA = this.ikAttractorList_[k] as IK_Attractor;
            if ((((ikA.trans_.position - this.transform.position).magnitude <= ikA.playerDistToActivate_) && (ikA.enabled_ == true)))
            {
                this.hasCurrentIkAttraction_ = true;
                this.currentIkAttraction_ = ikA;
            }
            k += 1;
        }
        if (this.hasCurrentIkAttraction_)
        {
            this.fsm_.ChangeState((int)IKAStates.IKA_DtoA);
        }
    }

    public virtual void DefaultExit()
    {
    }

    public virtual void DtoAStart()
    {
        this.headInterp_ = 0;
        this.headLookController_.overrideAnimation = true;
    }

    public virtual void DtoAUpdate()
    {
        if (!this.hasCurrentIkAttraction_)
        {
            this.fsm_.ChangeState((int)IKAStates.IKA_DtoA);
        }
        // Example: at 60 frames per second with rotateToSpeed_ 2, each frame adds about 0.033,
        // reaching 1 after about 30 frames.
        this.headInterp_ += (Time.deltaTime * this.rotateToSpeed_);
        this.headLookController_.effect = this.headInterp_;
        // Overshoot is clamped and written again so the controller ends on exactly 1 before the
        // held state begins.
        if ((this.headInterp_ > 1f))
        {
            this.headInterp_ = 1f;
            this.headLookController_.effect = this.headInterp_;
            this.fsm_.ChangeState((int)IKAStates.IKA_Attracted);
        }
        else
        {
            if ((((this.currentIkAttraction_.trans_.position - this.transform.position).magnitude > this.currentIkAttraction_.playerDistToActivate_) || (this.currentIkAttraction_.enabled_ == false)))
            {
                this.fsm_.ChangeState((int)IKAStates.IKA_AtoD);
            }

            if (!(this.enabled_))
            {
                this.fsm_.ChangeState((int)IKAStates.IKA_Default);
            }
        }
    }

    public virtual void DtoAExit()
    {
    }

    public virtual void AttractedStart()
    {
    }

    public virtual void AttractedUpdate()
    {
        if ((((this.currentIkAttraction_.trans_.position - this.transform.position).magnitude > this.currentIkAttraction_.playerDistToActivate_) || (this.currentIkAttraction_.enabled_ == false)))
        {
            this.fsm_.ChangeState((int)IKAStates.IKA_AtoD);
        }

        if (!(this.enabled_))
        {
            this.fsm_.ChangeState((int)IKAStates.IKA_Default);
        }

    }

    public virtual void AttractedExit()
    {
    }

    public virtual void AtoDStart()
    {
        // The fade back always starts from full weight.
        this.headInterp_ = 1f;
    }

    public virtual void AtoDUpdate()
    {
        if (!this.hasCurrentIkAttraction_)
        {
            this.fsm_.ChangeState((int)IKAStates.IKA_Default);
        }
        this.headInterp_ -= (Time.deltaTime * this.rotateBackSpeed_);
        this.headLookController_.effect = this.headInterp_;
        // The weight is clamped to 0 before returning to the default state, which hands the head
        // back to the animation.
        if ((this.headInterp_ < 0))
        {
            this.headInterp_ = 0;
            this.headLookController_.effect = this.headInterp_;
            this.fsm_.ChangeState((int)IKAStates.IKA_Default);
        }
        else if (!(this.enabled_))
        {
            this.fsm_.ChangeState((int)IKAStates.IKA_Default);
        }
    }

    public virtual void AtoDExit()
    {
        // Clearing the flag stops LateUpdate from steering the head target.
        this.hasCurrentIkAttraction_ = false;
    }

    public virtual void Main()
    {
        // Handlers are pushed as start, update, exit triples; the IKAStates passed to ChangeState
        // elsewhere (0 default, 1 turning toward, 2 attracted, 3 turning back) follow this order.
        this.fsm_.stateList.Push(new System.Action(DefaultStart));
        this.fsm_.stateList.Push(new System.Action(DefaultUpdate));
        this.fsm_.stateList.Push(new System.Action(DefaultExit));
        this.fsm_.stateList.Push(new System.Action(DtoAStart));
        this.fsm_.stateList.Push(new System.Action(DtoAUpdate));
        this.fsm_.stateList.Push(new System.Action(DtoAExit));
        this.fsm_.stateList.Push(new System.Action(AttractedStart));
        this.fsm_.stateList.Push(new System.Action(AttractedUpdate));
        this.fsm_.stateList.Push(new System.Action(AttractedExit));
        this.fsm_.stateList.Push(new System.Action(AtoDStart));
        this.fsm_.stateList.Push(new System.Action(AtoDUpdate));
        this.fsm_.stateList.Push(new System.Action(AtoDExit));
    }
}
