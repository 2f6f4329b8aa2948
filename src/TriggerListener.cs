using UnityEngine;

/// <summary>
/// Forwards on/off events to the handlers its owner assigns; TriggerBox raises them through Trigger.
/// </summary>
public class TriggerListener : MonoBehaviour
{
	// Plain delegate fields, not events: the owners assign them with =, replacing any earlier handler.
	public System.Action TriggerOn;
	public System.Action TriggerOff;

	public void Trigger(bool on)
	{
		System.Action handler = on ? TriggerOn : TriggerOff;
		if (handler != null)
			handler();
	}
}
