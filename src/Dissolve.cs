/*
 * Fades an object out through a shader value after its first collision, spawning particles at its
 * position, then destroys it.
 */
using UnityEngine;

[System.Serializable]
public class Dissolve : MonoBehaviour{
	private  bool  dissolving_;
	private  float  amt_;
	private  float  speed_;
	private MeshRenderer rend_;
	public Transform prefabAshParticles_;
	public Transform prefabSpiritParticles_;
	public Dissolve(){
		amt_ = 1;
		speed_ = 0.8f;
	}
	// Use this for initialization
	public void  Start (){
		Component[] children  = GetComponentsInChildren (typeof(Transform));
		foreach (Transform t in children ) {
			// rend_ takes the first object with a renderer, this one included; Update writes to
			// its material while dissolving.
			if (t.renderer ) {
				rend_ = t.GetComponent (typeof(MeshRenderer )) as MeshRenderer ;
				break;
			}
		}

	}
	
	// Update is called once per frame
	public void  Update (){
		if ( dissolving_ ) {
			// amt_ starts at 1 and drops 0.8 per second, so the object is destroyed after about
			// 1.25 seconds.
			amt_ -= Time.deltaTime * speed_;
			rend_.material.SetFloat("_DissolveVal",amt_);
			if ( !(amt_ >= 0) ) {
				Destroy(this.gameObject);
			}
		}
	}

	public void  OnCollisionExit ( Collision collInfo  ){
		
	}
	public void  OnCollisionEnter ( Collision collInfo  ){
		// The flag lets only the first collision count; the collider is then turned off so nothing
		// hits it again.
		if ( !dissolving_ ) {
			dissolving_ = true;
			Physics.IgnoreCollision(collider,collInfo.collider,true);
			collider.enabled = false;
			
			if ( prefabAshParticles_ ) {
				Vector3 cPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
				GameObject.Instantiate(prefabAshParticles_, cPos, Quaternion.identity );
				// Spirit particles spawn only alongside ash particles.
				if( prefabSpiritParticles_ != null )
					GameObject.Instantiate(prefabSpiritParticles_, cPos, Quaternion.identity );
			}
		}
	}
 
	public void  OnCollisionStay ( Collision collInfo  ){
		
	}
}
