/*
 * Pairs a joint Transform with a float effect weight.
 */
using System;
using UnityEngine;

[Serializable]
public class NonAffectedJoints
{
    public Transform joint;
    public float effect;
}
