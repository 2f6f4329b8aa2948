using UnityEngine;

//put this on your game object
public class ViewTriggerChecker : MonoBehaviour {

	//no need to set this bool, will be automatically set
	[HideInInspector]
	public bool inView;
	/// <summary>
	/// Marks an object that ViewTriggerRaycast sets inView on while the camera looks straight at
	/// it.
	/// </summary>
	public bool repeat = true;
}
