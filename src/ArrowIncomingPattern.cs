/*
 * Holds tuning values and runtime timers for a dodge made in reaction to an incoming arrow; only
 * the enable flag, force, drag and recover time are serialized, and the others keep their code
 * defaults.
 */
using System;
using UnityEngine;

[Serializable]
public class ArrowIncomingPattern
{
    public bool enabled_ = false;

    public float dodgeForce_ = 60;

    public float dodgeDrag_ = 12;

    [NonSerialized]
    public float dodgeTimerMax_ = 2.5f;

    public float dodgeRecoverTimerMax_ = 1.5f;

    [NonSerialized]
    public float dodgeTimer_;

    [NonSerialized]
    public float dodgeEndTimerMax_ = 0.8f;

    [NonSerialized]
    public float dodgeEndZeroTimerMax_ = 0.1f;

    [NonSerialized]
    public float dodgeEndTimer_;

    [NonSerialized]
    public float dodgeRecoverTimer_;

    [NonSerialized]
    public Vector3 dodgeVec_ = new Vector3(0, 0, 0);

    [NonSerialized]
    public bool dodgeForceApplied_ = false;

    public ArrowIncomingPattern()
    {
        // Both countdowns start full.
        dodgeTimer_ = dodgeTimerMax_;
        dodgeRecoverTimer_ = dodgeRecoverTimerMax_;
    }
}
