using UnityEngine;

/// <summary>
/// Game-wide settings on the object tagged "Globals". Menu and PauseScript set the volumes;
/// AudioManager copies them into its category modifiers each frame.
/// </summary>
public class Globals : MonoBehaviour
{
	public float sfxVolumeGlobal = 1.0f;
	public float bgmVolumeGlobal = 1.0f;
	public static bool fightBoss = false;
}
