using UnityEngine;

[System.Serializable]
public class FakeArrow : MonoBehaviour
{
    public Transform parentTrans_ = null;
    public bool enabled_ = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Once enabled, the fake arrow is removed as soon as its parent object is gone; it copies
        // the parent's position and rotation every frame while it has one.
        if (enabled_ && parentTrans_ == null)
        {
            Destroy(this.gameObject);
        }
        else if (parentTrans_ != null)
        {
            transform.position = parentTrans_.position;
            transform.rotation = parentTrans_.rotation;
        }
    }
}
