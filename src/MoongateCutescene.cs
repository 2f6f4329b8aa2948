/*
 * Declares a serializable component with no fields or behaviour.
 */
using System;
using UnityEngine;


[Serializable]
public class MoongateCutescene : MonoBehaviour 
{
	
}
