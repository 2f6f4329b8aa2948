/*
 * Sits on an object whose colliders pass through trigger zones, and routes those contacts to the
 * zones. Entering a collider named EntryColl calls EntryAction on that collider's parent,
 * preferring a CutsceneTrigger over a Trigger. Leaving a collider named ExitColl calls the parent
 * Trigger's ExitAction. Names must match exactly, so other colliders are ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class TriggerActor : MonoBehaviour
{
    [NonSerialized]
    public Trigger triggerComponent = null;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        var colliderName = other.gameObject.name;
        if (colliderName == "EntryColl")
        {
            GameObject gObj = other.transform.parent.gameObject;
            // A cutscene zone carries CutsceneTrigger instead of Trigger.
            CutsceneTrigger cutscene = (CutsceneTrigger) gObj.GetComponent(typeof(CutsceneTrigger));
            if (cutscene) { cutscene.EntryAction(); return; }
            // Remembers the trigger last entered.
            triggerComponent = (Trigger) gObj.GetComponent(typeof(Trigger));
            triggerComponent.EntryAction();
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        var collName = other.gameObject.name;
        // Entry and exit use differently named colliders, so a zone can start and stop its event
        // at different boundaries.
        if (collName == "ExitColl")
        {
            GameObject gObj = other.transform.parent.gameObject;
            // The exit goes to the trigger that owns this exit collider.
            triggerComponent = (Trigger) gObj.GetComponent(typeof(Trigger));
            triggerComponent.ExitAction();
        }
    }

    public virtual void Main()
    {
    }
}
