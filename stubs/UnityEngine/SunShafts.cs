// Stand-in for Standard Assets' SunShafts image effect (not Unity's code): keeps the fields the game sets, draws nothing.
using UnityEngine;

public class SunShafts : MonoBehaviour
{
	public Transform sunTransform;
	public Color sunColor = Color.white;
	public float sunShaftBlurRadius = 2.5f;
	public float sunShaftIntensity = 1.15f;
	public float maxRadius = 0.75f;
	public bool useDepthTexture = true;
}
