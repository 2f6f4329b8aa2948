/*
 * Entry point for a cutscene zone: EntryAction logs the object name and enables triggerEvent,
 * which starts that behaviour's OnEnable work. The start-of-level and variable trigger types have
 * no effect here, and exiting does nothing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CutsceneTrigger : MonoBehaviour
{
    public MonoBehaviour triggerEvent = null;

    public EventTriggerType triggerType = EventTriggerType.area;

    public virtual void Start()
    {
        if (triggerType == EventTriggerType.startOfLevel) {}
    }

    public virtual void Update()
    {
        if (triggerType == EventTriggerType.variable) {}
    }

    public virtual void EntryAction()
    {
        Debug.Log(RuntimeServices.op_Addition("Starting ", gameObject.name));
        triggerEvent.enabled = true;
    }

    public virtual void ExitAction()
    {
    }

    public virtual void Main()
    {
    }
}
