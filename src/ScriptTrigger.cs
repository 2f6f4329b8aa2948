/*
 * Enables triggerEvent when the key named in input is pressed this frame; the value "none" turns
 * the check off.
 */
using System;
using UnityEngine;

[Serializable]
public class ScriptTrigger : MonoBehaviour
{
    public MonoBehaviour triggerEvent = null;

    public string input = "none";

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if ((input != "none") && Input.GetKeyDown(input))
        {
            triggerEvent.enabled = true;
        }
    }

    public virtual void Main()
    {
    }
}
