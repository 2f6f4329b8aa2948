using UnityEngine;

[System.Serializable]
public class Falling : MonoBehaviour 
{
    public float speed_ = 2f;
	// Use this for initialization
	public virtual void Start () 
    {
	}
	
	// Update is called once per frame
	public virtual void Update () 
    {
        Vector3 pos = transform.position;
        // Moves straight down at speed_ units per second, frame-rate independent.
        pos.y = transform.position.y - speed_ * Time.deltaTime;
        transform.position = pos;
	}
}

public class falling : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
