/*
 * Shows a marker mesh over a chosen target, with an offset that follows the camera's rotation.
 */
using UnityEngine;

[System.Serializable]
public class TargetIndicator : MonoBehaviour{
	public Transform camRef_;
	public MeshRenderer rend_;
	public TargetIndicator(){
	}

	// Use this for initialization
	public void  Start (){
		camRef_ = Camera.main.transform;
		Component[] children  = GetComponentsInChildren (typeof(Transform));
		// Only the first child named Targetting is used; rend_ stays null if none exists, and
		// Enable reads it.
		foreach (Transform t in children ) {
			if ( t.name == "Targetting" ) {
				rend_ = t.GetComponent ("MeshRenderer") as MeshRenderer;
				break;
			}
		}
	}
	
	// Update is called once per frame
	public void  Update (){
		
	}

	public void  Enable ( bool show ,Transform targetTrans ){
		rend_.enabled = show;
		if ( show ) {
			EnemyTarget target  = targetTrans.GetComponent ("EnemyTarget") as EnemyTarget;
			Vector3 rotatedOffset  = Vector3.zero;
			if ( target) {
				// Rotating by the camera keeps the offset in view space, so (0,1,0) stays
				// screen-up; targets without EnemyTarget get no offset.
				rotatedOffset = camRef_.rotation * target.targetIndicatorOffset_;
			}
			transform.position = targetTrans.position + rotatedOffset;
		}
	}
}
