/*
 * Reacts to an object tagged Arrow striking this target. It breaks the joint, removes the fake
 * floor and the effect, and swaps in the target materials. After 0.3 seconds it frees
 * UnfreezeRigidBody so it can fall. After 2 more seconds it destroys the chain and the freed
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Arrow_Coll_Behaviour : MonoBehaviour
{
	public GameObject arrowTargetEffect;
	public FixedJoint fixedJoint;
	public Rigidbody UnfreezeRigidBody;
	public MeshRenderer meshRenderer;
	public MeshRenderer targetmeshRenderer;
	public GameObject FakeFloorCollision;
	public GameObject DestroyChain;
	public Transform chainAudio;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator OnCollisionEnter(Collision Coll_Obj)
	{
		if(Coll_Obj.gameObject.tag == "Arrow")
		{
			if(fixedJoint)
				fixedJoint.breakForce = 0;
			if(FakeFloorCollision)
			{
				Destroy(FakeFloorCollision);
			}
			
			if(arrowTargetEffect)
			{
				Destroy(arrowTargetEffect);
			}
			
			if(meshRenderer && targetmeshRenderer)
			{
				meshRenderer.materials = targetmeshRenderer.materials;
			}
			
			if(chainAudio)
				Instantiate(chainAudio, this.gameObject.transform.position, Quaternion.identity);
			
			if(UnfreezeRigidBody)
			{
				yield return new WaitForSeconds(0.3f);
				UnfreezeRigidBody.WakeUp();
				// WakeUp is called first so the sleeping body responds as soon as its constraints
				// are removed.
				UnfreezeRigidBody.rigidbody.constraints = RigidbodyConstraints.None;
			}
			
			if(DestroyChain)
			{
				yield return new WaitForSeconds(2);
				Destroy(DestroyChain);
				if(UnfreezeRigidBody)
					Destroy(UnfreezeRigidBody.transform.gameObject);
			}
			
			// This removes only this component, not its object, so later arrow hits are no
			// longer handled here. It goes last, as destroying it ends this coroutine.
			if(meshRenderer && targetmeshRenderer)
				Destroy(this);
		}
	}
}
