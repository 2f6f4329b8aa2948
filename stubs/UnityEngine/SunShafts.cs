// Stand-in for Standard Assets' SunShafts image effect (not Unity's code): keeps the fields the game sets, draws nothing.
using UnityEngine;

public class SunShafts : MonoBehaviour
{
	public Transform sunTransform;
}
