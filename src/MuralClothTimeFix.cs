using UnityEngine;

/// <summary>
/// Disables the cloth while time is paused and re-enables it once time runs again. It writes only
/// when the state changes.
/// </summary>
public class MuralClothTimeFix : MonoBehaviour {
	public InteractiveCloth icloth;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(icloth != null)
		{
			if(Time.timeScale == 0 && icloth.enabled)
				icloth.enabled = false;
			
			else if(Time.timeScale != 0 && !icloth.enabled)
				icloth.enabled = true;
		}
	}
}
