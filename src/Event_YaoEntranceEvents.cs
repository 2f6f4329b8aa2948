/*
 * YaoAttack calls TriggerOn on one Enemy_BossYao and on up to five TriggeredCollisionAndParticles
 * components in the same call.
 */
using System;
using UnityEngine;

[Serializable]
public class Event_YaoEntranceEvents : MonoBehaviour 
{
	public Transform yao;
	public Enemy_BossYao yaoTL;
	public TriggeredCollisionAndParticles yaoCollisionTL1;
	public TriggeredCollisionAndParticles yaoCollisionTL2;
	public TriggeredCollisionAndParticles yaoCollisionTL3;
	public TriggeredCollisionAndParticles yaoCollisionTL4;
	public TriggeredCollisionAndParticles yaoCollisionTL5;
	
	public virtual void Start () 
	{		
	}
	
	public virtual void Update () 
	{
	}
	
	public virtual void YaoAttack()
	{
		// yaoTL has no null check, so it must be assigned. Each collision slot is optional and is
		// skipped when it is empty.
		yaoTL.TriggerOn();
		if (yaoCollisionTL1)
			yaoCollisionTL1.TriggerOn();
		
		if (yaoCollisionTL2)
			yaoCollisionTL2.TriggerOn();

		if (yaoCollisionTL3)
			yaoCollisionTL3.TriggerOn();
		
		if (yaoCollisionTL4)
			yaoCollisionTL4.TriggerOn();

		if (yaoCollisionTL5)
			yaoCollisionTL5.TriggerOn();
	}
}
