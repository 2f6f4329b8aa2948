/*
 * Moves an area camera along a spline to follow the player. Enabling switches the main camera to
 * its AreaCamera behaviour, seeded with the track camera transform and ease values; disabling
 * returns to the main behaviour. Each Update finds the two control points nearest the player,
 * projects the player onto the segment between them and places the camera pivot at the matching
 * spline parameter.
 */
using System;
using UnityEngine;

[Serializable]
public class TrackCamEvent : MonoBehaviour
{
    public Transform trackCamXform = null;

    public Transform trackCamPivot = null;

    public UniformBSpline track = null;

    public Transform trackTarget = null;

    [NonSerialized]
    public CameraController camController = null;

    [NonSerialized]
    public AreaCamera areaCamBehaviour = null;

    public float cameraEase = 1;

    public float easeIn = 0;

    public float easeOut = 0;

    public Transform lookTarget = null;

    private TrackClosestPoint cPt1 = new TrackClosestPoint();

    private TrackClosestPoint cPt2 = new TrackClosestPoint();

    public virtual void Awake()
    {
        InitInfo();
    }

    public virtual void InitInfo()
    {
        camController = (CameraController)
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent
            (typeof(CameraController));
        areaCamBehaviour = (AreaCamera) camController.GetComponent(typeof(AreaCamera));
        // Without a separate pivot, the camera transform itself is moved along the track.
        if (!trackCamPivot) trackCamPivot = trackCamXform;
        // The tracked target is always replaced by the tagged player, overriding any inspector
        // value.
        trackTarget = GameObject.FindGameObjectWithTag("Player").transform;
    }
    
    public virtual void OnEnable()
    {
        camController.SwitchCam((int)CamBehaviours.area);
        areaCamBehaviour.Init(trackCamXform, cameraEase, easeIn, easeOut);
        if (lookTarget != null)
        {
            areaCamBehaviour.SetCameraLookTarget(lookTarget);
        }
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void OnDisable()
    {
        camController.SwitchCam((int)CamBehaviours.main);
    }
    
    public virtual void Update()
    {
        SortPoints();
    }

    public virtual void SortPoints()
    {
        // The first two control points seed the nearest and second-nearest slots, ordered by
        // squared distance; the track needs at least two points.
        cPt1.pos = track.m_controlPoints[0].gameObject.transform.position;
        cPt1.vec = trackTarget.position - cPt1.pos;
        cPt1.index = 0;
        cPt2.pos = track.m_controlPoints[1].gameObject.transform.position;
        cPt2.vec = trackTarget.position - cPt2.pos;
        cPt2.index = 1;
        if (cPt2.vec.sqrMagnitude < cPt1.vec.sqrMagnitude)
        {
            var t1 = cPt1.Copy();
            // Copies keep the two slots as separate objects, since TrackClosestPoint is a
            // reference type.
            cPt1 = cPt2.Copy();
            cPt2 = t1.Copy();
        }

        for (int i = 2; i < track.m_controlPoints.Count; i++)
        {
            Vector3 d = trackTarget.position - track.m_controlPoints[i].gameObject.transform.position;
            if (d.sqrMagnitude < cPt1.vec.sqrMagnitude)
            {
                // A new nearest point demotes the old nearest to second place; the copy is needed
                // because cPt1 is then overwritten in place.
                cPt2 = cPt1.Copy();
                cPt1.pos = track.m_controlPoints[i].gameObject.transform.position;
                cPt1.vec = d;
                cPt1.index = i;
            }
            else if ((i != cPt1.index) && (d.sqrMagnitude < cPt2.vec.sqrMagnitude))
            {
                cPt2.pos = track.m_controlPoints[i].gameObject.transform.position;
                cPt2.vec = d;
                cPt2.index = i;
            }
        }

        Debug.DrawRay(cPt1.pos, cPt1.vec, Color.blue);
        Debug.DrawRay(cPt2.pos, cPt2.vec, Color.green);
        TrackClosestPoint pA = cPt1;
        TrackClosestPoint pB = cPt2;
        // pA is the lower-indexed point, so the segment runs in the track's direction.
        if (cPt1.index > cPt2.index)
        {
            pA = cPt2;
            pB = cPt1;
        }

        // Assumes control points sit at even steps of the spline parameter from 0 to 1; with 3
        // points, each segment spans 0.5.
        float percFrac = 1.0f / (track.m_controlPoints.Count - 1);
        Vector3 segmentVec = pB.pos - pA.pos;
        Vector3 trgProj = Vector3.Project(pA.vec, segmentVec);
        Debug.DrawRay(pA.pos, segmentVec, Color.black);
        Debug.DrawRay(pA.pos, trgProj, Color.white);
        // Segment start plus the fraction of the player's projection along the segment. For
        // example, with 5 points, index 2 and halfway along: 0.5 + 0.5×0.25 = 0.625. The
        // projection is signed, so a player behind pA moves the parameter back.
        float f = (pA.index * percFrac) + (((Vector3.Dot(trgProj, segmentVec) / segmentVec.sqrMagnitude) * percFrac));
        trackCamPivot.position = track.Evaluate(f);
    }

    public virtual void Main()
    {
    }
}
