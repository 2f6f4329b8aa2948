/*
 * Shows a subtitle and spawns an audio prefab at this object when the Player-tagged object
 * collides with it.
 */
using UnityEngine;

[System.Serializable]
public class CharredCorpseEffect : MonoBehaviour{
	private SubtitleManager subtitleManager ;
	public  string subtitleToShow;
	public  float  fadeTime;
	public  float  duration;
	public Transform corpseAudio;
	public CharredCorpseEffect(){
		subtitleToShow = "Help me!";
		fadeTime = 0.5f;
		duration = 3.0f;
	}
	// Use this for initialization
	public void  Start (){
		subtitleManager = SubtitleManager.GetInstance() ;
	}

	// Update is called once per frame
	public void  Update (){
		
	}
	
	public void  OnTriggerEnter (){
		
	}
	
	public void  OnCollisionEnter ( Collision collInfo  ){
		if ( collInfo.gameObject.tag == "Player" ) {
			// Every new collision with the player repeats the subtitle and spawns another audio
			// copy; fadeTime and duration default to 0.5 and 3 seconds.
			subtitleManager.ShowSubtitle(subtitleToShow,fadeTime,duration);
			if ( corpseAudio ) {
				AudioSource.Instantiate( corpseAudio, this.gameObject.transform.position, Quaternion.identity) ;
			}
		}
	}
	
	public void  OnTriggerExit ( Collider other  ){
		
	}
}
