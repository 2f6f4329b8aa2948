/*
 * Serializable tuning values for an engage movement pattern; contains no logic.
 */
using System;

[Serializable]
public class EngagePattern
{
    public bool enabled_ = false;

    public float waveSpeed_ = 2;

    public float waveMagnitude_ = 12;

    public float slowFactorAtSides_ = 80;
}
