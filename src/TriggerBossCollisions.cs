/*
 * Relays TriggerOn and TriggerOff to every entry in trigList_. Null or destroyed entries are
 * skipped, because Unity treats them as false.
 */
using UnityEngine;

public class TriggerBossCollisions : MonoBehaviour 
{
	public System.Collections.Generic.List<TriggeredCollisionAndParticles> trigList_ = new System.Collections.Generic.List<TriggeredCollisionAndParticles>();
	void Start () {
	}
	
	void Update () {
	
	}
	
	public void TriggerOn()
	{
		for (int i=0; i<trigList_.Count; i++)
		{
			if (trigList_[i])
				trigList_[i].TriggerOn();
		}
	}
	
	public void TriggerOff()
	{
		for (int i=0; i<trigList_.Count; i++)
		{
			if (trigList_[i])
				trigList_[i].TriggerOff();
		}
	}
}
