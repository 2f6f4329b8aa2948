/*
 * Anchors a stuck arrow to the object it hit by reparenting under it every frame, optionally
 * pinned at an offset.
 */
using UnityEngine;

[System.Serializable]
public class FakeArrowParent : MonoBehaviour
{
    public Transform parentTrans_ = null;
    public bool enabled_ = false;
    public bool arrowStayCenter_;
    public Vector3 arrowStayCenterOffset_;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Before enabled_ is set, a null parent only unparents instead of destroying.
        if (enabled_ && parentTrans_ == null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            transform.parent = parentTrans_;
            if(arrowStayCenter_)
                transform.localPosition = Vector3.zero + arrowStayCenterOffset_;
        }
    }
}
