/*
 * Moves the object along a UniformBSpline taken from a sibling named "BSpline", running the
 * parameter t from 0 to 1 once every time_ seconds and then starting over.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PatrolBSpline : MonoBehaviour
{
    public bool active_ = true;
    public UniformBSpline path_;
    public float time_;

    public virtual void Start() {
        foreach(Transform child in transform.parent)
        {
            if(child.name == "BSpline")
                path_ = child.GetComponent("UniformBSpline") as UniformBSpline;
        }
        StartCoroutine( Move() );
    }

    public virtual IEnumerator Move() {

        float t = 0;
        while( t < 1.05f ) {
            // Re-initialized every frame while it has control points, so changes to the points
            // show up right away.
            if( path_.m_controlPoints.Count > 0 ) path_.Initialize();
            
            // While inactive, t stops advancing and the object stays put.
            if( active_ )
            {
                transform.position = path_.Evaluate( t );
                // Example: time_ 10 advances t by 0.1 per second, so each lap takes 10 s.
                t += Time.deltaTime * ( 1 / time_ );
                if( t >= 1.0f ) t = 0;
            }
            yield return null;
        }
        if( active_ ) transform.position = path_.Evaluate( 1.0f );
    }

    public virtual void Main() {
    }
}
