/*
 * Drives a boss actor from a dummy. While the dummy is active, the actor copies the dummy's pose
 * every frame. Animation events show or hide the actor, and dropping the dummy releases the actor
 * and calls TriggerOn on its Enemy_BossYao.
 */
using System;
using UnityEngine;

[Serializable]
public class YaoDummy : MonoBehaviour 
{
	public Transform dummyTransform;
	public Transform actorTransform;
	public Animator actorAnim;

	public float dummyGizmoSize = 0.5f;
	
	/* Private Dummy Variables */
	[NonSerialized]
	public bool dummyActive = false;
	
	[NonSerialized]
	public Vector3 actorPos;
	[NonSerialized]
	public Vector3 dummyPos;
	
	public virtual void Start () 
	{
		actorPos = actorTransform.position;
		dummyPos = dummyTransform.position;
	}
	
	public virtual void Update () 
	{
		if (dummyActive)
		{
			actorTransform.position = dummyTransform.position;
			actorTransform.rotation = dummyTransform.rotation;
		}
	}
	
	public virtual void AE_EnableDummy(int j)
	{
		// Only 1 enables and only 0 disables; any other value does nothing.
		if (j == 1)
			EnableDummy(true);
		if (j == 0)
			EnableDummy(false);
	}
	
	public virtual void AE_DropDummy()
	{
		DropDummy();
		// The actor is released before the boss is triggered.
		StartYao();
	}
	
	public virtual void StartYao()
	{
		Enemy_BossYao yao = null;
		yao = (Enemy_BossYao)actorTransform.gameObject.GetComponent(typeof(Enemy_BossYao));
		// Nothing is triggered if the actor has no Enemy_BossYao component.
		if (yao != null) yao.TriggerOn();
	}

	public virtual void EnableDummy(bool b)
	{
		dummyActive = b;
		actorTransform.gameObject.SetActive(b);
	}
	
	public virtual void DropDummy()
	{
		dummyActive = false;
		actorTransform.gameObject.SetActive(true);
	}
	
	public virtual void OnDrawGizmos()
	{
	}
}
