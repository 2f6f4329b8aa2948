/*
 * Serializable settings for a hammer attack with a ground-impact prefab and an area radius;
 * NonSerialized fields hold runtime state and a factor fixed to code defaults.
 */
using System;
using UnityEngine;

[Serializable]
public class AttackPattern
{
    public bool enabled_ = false;

    public float hammerForce_ = 20f;

    [NonSerialized]
    public float hammerForceAccFactor_ = 300f;

    [NonSerialized]
    public bool hammerDownwards_ = false;

    public Transform prefabHammerGroundImpact_ = null;

    [NonSerialized]
    public bool hammerDownParticlesCreated_ = false;

    [NonSerialized]
    public bool hammerDownAOEEnabled_ = true;

    public float hammerDownAOE_ = 10f;
}
