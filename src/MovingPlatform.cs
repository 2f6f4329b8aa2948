/*
 * Holds a platform flag, true by default, and runtime-only platform state.
 */
using System;
using UnityEngine;

[Serializable]
public class MovingPlatform
{
    public bool enabled_;
    [NonSerialized]
    public bool isMovingPlatform_;
    [NonSerialized]
    public Transform currPlatform_;

    public MovingPlatform() {
        this.enabled_ = true;
    }
}
