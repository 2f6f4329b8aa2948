/*
 * Spawns a particle prefab at this object's position whenever the assigned GameObject enters its
 * trigger.
 */
using UnityEngine;

[System.Serializable]
public class ParticleOnTriggerWithGO : MonoBehaviour{
	public GameObject targetGameObject;
	public Transform particles_;
	public ParticleOnTriggerWithGO(){
	}

	// Use this for initialization
	public void  Start (){
		
	}
	
	// Update is called once per frame
	public void  Update (){
		
	}
	
	public void  OnTriggerEnter ( Collider coll  ){
		// Both targetGameObject and particles_ must be set; other colliders are ignored.
		if ( ( coll.gameObject == targetGameObject ) && particles_ ) {
			GameObject.Instantiate(particles_,transform.position,Quaternion.identity);
		}
	}
}
