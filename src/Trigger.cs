/*
 * Switches a target behaviour on at entry and off at exit. Start turns it off. EntryAction enables
 * it only while this component is enabled and, unless repeatable, only on the first firing, since
 * complete is then set. ExitAction disables it, also only while enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class Trigger : MonoBehaviour
{
    public MonoBehaviour triggerEvent = null;

    public TriggerType triggerType = TriggerType.area;

    public bool repeatable = true;

    private bool complete = false;

    public virtual void Start()
    {
        triggerEvent.enabled = false;
    }

    public virtual void Update()
    {
    }

    public virtual void EntryAction()
    {
        if (repeatable || (!complete))
        {
            if (this.enabled)
            {
                triggerEvent.enabled = true;
                complete = true;
            }
        }
    }

    public virtual void ExitAction()
    {
        if (this.enabled) {triggerEvent.enabled = false;}
    }

    public virtual void Main()
    {
    }
}
