/*
 * This runs a one-time lantern handover when its TriggerListener fires. TriggerOn freezes player
 * control, untags the world lantern, shows the skinned lantern meshes and starts a 2-second
 * countdown. Update steps through stages in animPlayed_ as the countdown falls, and near its end
 * hides the world lantern and gives the player a tagged lantern point with a visible mesh. Start
 * must run first, because it wires the delegates and finds the Player-tagged object. Nothing here
 * gives player control back.
 */
using UnityEngine;

[RequireComponent(typeof(TriggerListener))]

public class ReceivingLanternCutscene : MonoBehaviour {
	
	Transform playerTrans_;
	CharController playerController_;
	/// <summary>
	/// A value of -2 means idle, because Update only counts while timer_ is above -1.
	/// </summary>
	float timer_ = -2;
	float timerMax_ = 2;
	int animPlayed_;
	public Transform playerLanternPt;
	public Transform playerLanternMesh;

	// Use this for initialization
	void Start () {
		TriggerListener trig = GetComponent("TriggerListener") as TriggerListener;
		trig.TriggerOn = this.TriggerOn;
		trig.TriggerOff = this.TriggerOff;
		
		GameObject player = GameObject.FindWithTag("Player");
		playerTrans_ = player.GetComponent("Transform") as Transform;
		playerController_ = player.GetComponent("CharController") as CharController;
	}
	
	// Update is called once per frame
	void Update () {
		
		GameObject lantern_interactable = GameObject.Find("Lantern_Interactable");
		GameObject lantern_interactable_mesh = GameObject.Find("Lantern_Interactable_Mesh");
	
		// From 2 the timer counts down until just under -1, about 3 seconds. The else branch then
		// snaps it to -2 so it stays idle.
		if (timer_ > -1) {
			
			timer_ = timer_ - Time.deltaTime;
			
			// Stage 1 is set within the first 0.2 seconds. Stage 2 comes when the timer drops
			// below 0.1, about 1.9 seconds after the trigger. Stage 3 comes below 0.
			if (timer_ > 1.8f && animPlayed_ == 0) {
				animPlayed_ = 1;
			} else if (timer_ < 0.1f && animPlayed_ == 1) {
				animPlayed_ = 2;
				if (lantern_interactable) {
					
					MeshRenderer lantern_interactable_renderer = lantern_interactable_mesh.GetComponent("MeshRenderer") as MeshRenderer;
					lantern_interactable_renderer.enabled = false;
					lantern_interactable.tag = "Untagged";
					// Once the mesh object is inactive, later GameObject.Find calls by that name
					// return null.
					lantern_interactable_mesh.SetActive(false);
					
				}
				playerLanternPt.tag = "Lantern";
				playerLanternMesh.gameObject.SetActive(true);
				
			} else if (timer_ < 0 && animPlayed_ == 2) {
				animPlayed_ = 3;
			}
			
		} else if (timer_ > -1.5f)timer_ = -2;
		
	}
	
	void TriggerOn() {
		
		playerController_.PlayerControlActive(false);

		GameObject lantern_interactable = GameObject.Find("Lantern_Interactable");
		GameObject lantern_interactable_mesh = GameObject.Find("Lantern_Interactable_Mesh");
		GameObject lantern = GameObject.Find("Lantern");
		GameObject lantern_skel_1 = GameObject.Find("Lantern_1");
		GameObject lantern_skel_2 = GameObject.Find("Lantern_2");
		
		if (lantern_interactable) {
			
			MeshRenderer lantern_interactable_renderer = lantern_interactable_mesh.GetComponent("MeshRenderer") as MeshRenderer;
			lantern_interactable.tag = "Untagged";
			
		}
		
		if (lantern_skel_1) {
			
			SkinnedMeshRenderer lantern_skel_mesh_1 = lantern_skel_1.GetComponent("SkinnedMeshRenderer") as SkinnedMeshRenderer;
			lantern_skel_mesh_1.enabled = true;
			lantern.tag = "Lantern";
			
		}
		
		if (lantern_skel_2) {
			SkinnedMeshRenderer lantern_skel_mesh_2 = lantern_skel_2.GetComponent("SkinnedMeshRenderer") as SkinnedMeshRenderer;
			lantern_skel_mesh_2.enabled = true;
		}
		
		// animPlayed_ is never reset, so the stages run only after the first trigger. Later
		// triggers only freeze control and count down.
		timer_ = timerMax_;
		
	}
	
	void TriggerOff() {
	}
}
