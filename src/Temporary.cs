/*
 * Destroys its object once life seconds have passed; zero or less goes on the first frame.
 */
using UnityEngine;

[System.Serializable]
public class Temporary : MonoBehaviour{
	public float life = 1;
	public void  Update (){
		this.life = this.life - Time.deltaTime;
		if ( !(life > 0) )
			Destroy(base.gameObject);
	}
}
