/*
 * EnableTargets sets each listed behaviour's enabled flag to setEnable, so one call can switch
 * several events on, or off when setEnable is false.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EventTrigger : UnityEngine.MonoBehaviour
{
    public bool setEnable = true;

    public List<UnityEngine.Behaviour> targetEvents = new List<UnityEngine.Behaviour>();

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void EnableTargets()
    {
        for (int i = 0; i < targetEvents.Count; i++)
        {
            // Empty list slots are skipped.
            if (targetEvents[i] != null)
            {
                targetEvents[i].enabled = setEnable;
            }
        }
    }

    public virtual void Main()
    {
    }
}
