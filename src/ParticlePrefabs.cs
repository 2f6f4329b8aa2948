/*
 * Holds inspector-set dust prefabs, a spawn height offset and timing for the motor's particles.
 * runTimer_ and fallTimer_ are unsaved countdowns that start at -1, so the first check finds them
 * already expired.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticlePrefabs
{
    public Transform prefabRunParticles_;
    public Transform prefabJumpParticles_;
    public Transform prefabLandParticles_;
    public Transform prefabFallParticles_;
    public Transform prefabDodgeParticles_;
    public float offsetY_;
    public float runParticleInterval_;
    public float fallParticleDelay_;
    [NonSerialized]
    public float runTimer_;
    [NonSerialized]
    public float fallTimer_;

    public ParticlePrefabs() {
        this.offsetY_ = 0.25f;
        this.runParticleInterval_ = 0.35f;
        this.fallParticleDelay_ = 0.35f;
        this.runTimer_ = -1f;
        this.fallTimer_ = -1f;
    }
}
