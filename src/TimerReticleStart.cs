/*
 * Waits delayTime seconds after the scene starts (20 by default) and then turns off the player's
 * control through charController, which must be set in the inspector.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TimerReticleStart : MonoBehaviour
{
	public float delayTime;
	public CharController charController;
	
	public TimerReticleStart ()
	{
		delayTime = 20.0f;
	}
	
	//Assumes the game starts when it loads
	IEnumerator Start () 
	{
		yield return new WaitForSeconds(delayTime);
		
		//call player controller script and stop the player for controlling anything
		charController.PlayerControlActive(false);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
