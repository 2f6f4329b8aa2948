/*
 * Moves a fire orb to endPt and, about one second after it arrives, spawns a minion there and
 * removes itself. OnEnable starts WaitToBeCollected, which turns on collecting and EaseCollect.
 * From then on, Update calls CollectChase every frame. Arriving calls Collected, which arms
 * spawnMinionTimer_. Update counts that timer down, then instantiates prefabMinion_, records it in
 * ebys_spawnMinion if one is set, and runs the Destroy coroutine. The fields endPt, prefabMinion_
 * and ebys_spawnMinion are not serialized, so code has to assign them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnMinionFireOrb : MonoBehaviour {
	public List<ParticleSystem> particleList = new List<ParticleSystem>();
	public Transform collectionFX;
	public float collectionSpeed = 0.1f;
	public float collectionAccuracy = 1f;
	public float collectionEase = 0.001f;
	public float collectionRange = 5000f;
	public float collectionTouchRange = 0.2f;
	public float collectionDestroyDelay = 1f;
	public float collectionTimeout = 3f;
	
	[System.NonSerialized]
	public Vector3 endPt;
	[System.NonSerialized]
	public bool collecting = false;
	[System.NonSerialized]
	public float currSpeed = 0; 		 // Current speed of collecting obj
	[System.NonSerialized]
	public float currAcc = 0; 			 // Currnet accuracy of rotation	
	[System.NonSerialized]
	public float elapsedTime = 0f;
	
	[System.NonSerialized]
	public Transform prefabMinion_;
	
	[System.NonSerialized]
	public EBYS_SpawnMinion ebys_spawnMinion;
	
	private float spawnMinionTimerMax_ = 1f;
	/// <summary>
	/// A value of -1 means the orb has not arrived yet. CollectChase calls Collected only while the
	/// timer is negative, and Update counts down only while it is positive.
	/// </summary>
	private float spawnMinionTimer_ = -1f;
	
	void Start () 
	{
	}
	
	void OnEnable () 
	{
		StartCoroutine(WaitToBeCollected());
	}
	
	void Update () 
	{
		if(collecting)
		CollectChase();
		
		if (spawnMinionTimer_ > 0f)
		{
			spawnMinionTimer_ -= Time.deltaTime;
			if (spawnMinionTimer_ <= 0f)
			{
				Transform t = (Transform) Instantiate(prefabMinion_, endPt, Quaternion.identity);
				if (ebys_spawnMinion) ebys_spawnMinion.spawnMinionList_.Add(t);
				StartCoroutine(Destroy());
			}
		}
	}
	
	
	IEnumerator WaitToBeCollected()
	{
		Vector3 dist = transform.position - endPt;
		while(dist.magnitude > collectionRange)
		{
			dist = transform.position - endPt;
			
			elapsedTime = elapsedTime + Time.deltaTime;
			// An orb that never comes within collectionRange is shut down once the summed frame
			// times reach collectionTimeout.
			if(elapsedTime >= collectionTimeout)
			{
				StartCoroutine(Destroy());
				yield return new WaitForSeconds(collectionDestroyDelay);
			}
					
			yield return null;
		}
		
		// stop particles
		MakeParticlesZeroSpeed();
		
		// always looking up
		transform.rotation = Quaternion.LookRotation(Vector3.up);
		
		collecting = true;
		StartCoroutine(EaseCollect());
	}
	
	
	IEnumerator EaseCollect()
	{
		// currAcc rises by collectionEase each frame and is then clamped to collectionAccuracy.
		// With the defaults 0.001 and 1, this takes 1000 frames.
		while(currAcc < collectionAccuracy)
		{
			float diff = collectionAccuracy - currAcc;
			if(diff >= collectionEase)
				currAcc = currAcc + collectionEase;
			else
				currAcc = collectionAccuracy;
			
			yield return null;
		}
	}
	
	public void CollectChase()
	{
		// move towards end pt
		
		Vector3 lookDir = endPt - transform.position;	// rotate towards endPt
		Quaternion look = Quaternion.LookRotation(lookDir, transform.up);
		// currAcc is the Slerp fraction. Near 0 the orb turns slowly, and at 1 it faces endPt at
		// once.
		transform.rotation = Quaternion.Slerp(transform.rotation, look, currAcc);
		
		rigidbody.velocity = transform.forward * collectionSpeed;
		
		Vector3 diffTotal = transform.position - endPt;
		// This compares a squared distance, so the default 0.2 means within about 0.447 units.
		if (diffTotal.sqrMagnitude <= collectionTouchRange)
		{
			transform.position = endPt;
			if (spawnMinionTimer_ < 0f)
				Collected();
		}
	}
	
	public void MakeParticlesZeroSpeed()
	{
		for(int i=0; i<particleList.Count; i++)
		{
			particleList[i].startSpeed = 0f;
		}
	}
	
	public void DisableParticles()
	{
		for(int i=0; i<particleList.Count; i++)
		{
			particleList[i].Stop();
		}
	}
	
	public void Collected()
	{
		//FUNCTION IMPLEMENTATION PER OBJ
		Instantiate(collectionFX, transform.position, Quaternion.identity);
		spawnMinionTimer_ = spawnMinionTimerMax_;
	}
	
	IEnumerator Destroy()
	{
		// Clearing collecting stops CollectChase, so a leftover timer value cannot call Collected
		// again.
		rigidbody.velocity = Vector3.zero;
		collecting = false;
		DisableParticles();
		yield return new WaitForSeconds(collectionDestroyDelay);
		Destroy(gameObject);
	}
}
