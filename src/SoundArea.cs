/*
 * Fades this object's sound with the player's distance and, optionally, with how many colliders
 * lie between them, writing the result into the VolumeControl on the same object as baseAudio.
 */
using UnityEngine;

[RequireComponent(typeof(VolumeControl))]
public class SoundArea : MonoBehaviour {
	
	private Transform minDistSphere_, maxDistSphere_;
	private float minDist_, maxDist_;
	private float inBtwDist_;
	private Transform mainCharTransform_;
	private VolumeControl volumeControl_;
	
	public float minimumArea = 15;
	public float maximumArea = 20;
	public bool debugDraw;
	public bool editorDraw = true;
	public bool occludeSound;
	
	private Transform playerTrans;
	
	// Use this for initialization
	void Start () {
		// Child objects named MinimumDistance and MaximumDistance must exist; their meshes are
		// shown only when debugDraw is set.
		MeshRenderer meshRenderer = (MeshRenderer) gameObject.transform.Find("MinimumDistance").GetComponent(typeof(MeshRenderer));
		meshRenderer.enabled = debugDraw;
		
		meshRenderer = (MeshRenderer) gameObject.transform.Find("MaximumDistance").GetComponent(typeof(MeshRenderer));
		meshRenderer.enabled = debugDraw;
		
		minDistSphere_ = gameObject.transform.Find("MinimumDistance").transform;
		maxDistSphere_ = gameObject.transform.Find("MaximumDistance").transform;
		
		// The area values are halved into radii, e.g. 15 and 20 give 7.5 and 10, a fade band of
		// 2.5.
		minDist_ = minimumArea / 2;
    	maxDist_ = maximumArea / 2;
    	
    	inBtwDist_ = Mathf.Abs(maxDist_ - minDist_);
		
		mainCharTransform_ = GameObject.FindGameObjectWithTag("Player").transform;
		volumeControl_ = (VolumeControl)gameObject.GetComponent(typeof(VolumeControl));
		
		playerTrans = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		float currDist = Vector3.Distance (mainCharTransform_.position, gameObject.transform.position);
		
		if (currDist <= maxDist_) {
			if (currDist <= minDist_) {
				volumeControl_.baseAudio = 1f;
			} else if (currDist > minDist_ && currDist < maxDist_) {
				// Linear fade across the band: at a distance of 8.75 the volume is 1 - 1.25 / 2.5
				// = 0.5.
				volumeControl_.baseAudio = 1f - ((currDist - minDist_) / inBtwDist_);
			}
		} else {
			volumeControl_.baseAudio = 0;
		}

		if (occludeSound) {
			float distToSphere = Vector3.Distance(gameObject.transform.position, playerTrans.position);
			RaycastHit[] hits = null;
			float occlusionEffect;
	
			hits = Physics.RaycastAll(playerTrans.position, gameObject.transform.position - playerTrans.position, distToSphere);
			// Each collider the ray crosses adds one to the divisor: no hits keep the volume, two
			// hits cut it to a third.
			occlusionEffect =  1+1 * hits.Length;
			
			volumeControl_.baseAudio = volumeControl_.baseAudio / occlusionEffect;
		}
	}
}
