/*
 * Serializable gust particle settings. The constructor starts gustTimer_ at the interval, which is
 * 0.05 by default.
 */
using UnityEngine;

[System.Serializable]
public class EBYS_DashParticles
{
    public Transform prefabGustParticles_;

    [System.NonSerialized]
    public float gustTimer_;
    public float gustParticleInterval_ = 0.05f;

    public EBYS_DashParticles()
    {
        gustTimer_ = gustParticleInterval_;
    }
}
