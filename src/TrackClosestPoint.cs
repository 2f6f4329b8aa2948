/*
 * A small mutable record of a control point's position, the vector from it to the tracked target,
 * and its index. Both constructors end by calling SetCPt, the default one with zeros, and Copy
 * returns a new instance with the same values so holders do not share one object.
 */
using System;
using UnityEngine;

[Serializable]
public class TrackClosestPoint
{
    public Vector3 pos;

    public Vector3 vec;

    public int index;

    private bool ShouldAutoInitFields;

    public TrackClosestPoint()
    {
        if (ShouldAutoInitFields)
        {
        }
        else
        {
            pos = new Vector3(0, 0, 0);
            vec = new Vector3(0, 0, 0);
            ShouldAutoInitFields = true;
        }

        SetCPt(Vector3.zero, Vector3.zero, 0);
    }

    public TrackClosestPoint(Vector3 p, Vector3 d, int j)
    {
        if (ShouldAutoInitFields)
        {
        }
        else
        {
            pos = new Vector3(0, 0, 0);
            vec = new Vector3(0, 0, 0);
            ShouldAutoInitFields = true;
        }

        SetCPt(p, d, j);
    }

    public virtual void SetCPt(Vector3 p, Vector3 d, int j)
    {
        pos = p;
        vec = d;
        index = j;
    }

    public virtual TrackClosestPoint Copy()
    {
        return new TrackClosestPoint(pos, vec, index);
    }
}
