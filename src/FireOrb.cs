/*
 * A collectible orb that waits for the object tagged Lantern to come within collectionRange, then
 * homes in on it. On contact it adds to the saved fire count and removes itself. Once the lantern
 * is in range, WaitToBeCollected sets collecting, so Update runs CollectChase every frame while
 * EaseCollect ramps currAcc, the turning factor. If the lantern stays out of range past
 * collectionTimeout, the Destroy coroutine stops the particles and removes the object after
 * collectionDestroyDelay. The chase drives a Rigidbody velocity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class FireOrb : MonoBehaviour
{
    public List<ParticleSystem> particleList = new List<ParticleSystem>();
    public Transform collectionFX;
    public float collectionSpeed = 0.1f;
    public float collectionAccuracy = 1.0f;
    public float collectionEase = 0.001f;
    public float collectionRange = 10;
    public float collectionTouchRange = 0.5f;
    public float collectionDestroyDelay = 1;
    public float collectionTimeout = 3;
    [System.NonSerialized] public Transform lanternPt;
    [System.NonSerialized] public bool collecting = false;
    [System.NonSerialized] public float currSpeed;
    [System.NonSerialized] public float currAcc;
    [System.NonSerialized] public float elapsedTime = 0;
    // Use this for initialization
    public virtual void Start () 
    {
	}
	
    public virtual void OnEnable()
    {
        lanternPt = GameObject.FindGameObjectWithTag("Lantern").transform;
        StartCoroutine(WaitToBeCollected());
    }

	// Update is called once per frame
	public virtual void Update () 
    {
        if (collecting)
            CollectChase();
	}

    public virtual IEnumerator WaitToBeCollected()
    {
        Vector3 dist = transform.position - lanternPt.position;

        // elapsedTime only grows while the lantern is out of range, and it measures the time since
        // the orb was enabled.
        while (dist.magnitude > collectionRange)
        {
            dist = transform.position - lanternPt.position ;
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= collectionTimeout)
            {
                StartCoroutine(Destroy());
                yield return new WaitForSeconds(collectionDestroyDelay);
            }
            yield return null;
        }


        // Pointing the orb upward first makes the chase begin with a rising arc.
        transform.rotation = Quaternion.LookRotation(Vector3.up);
        collecting = true;
        StartCoroutine(EaseCollect());
    }

    public virtual IEnumerator EaseCollect()
    {
        // With the defaults, steps of 0.001 up to 1.0 take about 1000 frames.
        while (currAcc < collectionAccuracy)
        {
            float diff = collectionAccuracy - currAcc;
            if (diff >= collectionEase)
                currAcc += collectionEase;
            else
                currAcc = collectionAccuracy;
            yield return null;
        }
    }

    public virtual void CollectChase()
    {
        Vector3 lookDir = lanternPt.position - transform.position;
        Quaternion targetRot = Quaternion.LookRotation(lookDir, transform.up);
        // currAcc is the slerp factor: 0 keeps the current heading and 1 turns straight toward the
        // lantern.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, currAcc);
        // Speed stays constant while the heading changes, so the orb curves in instead of jumping.
        rigidbody.velocity = transform.forward * collectionSpeed;

        // A squared distance is compared with collectionTouchRange, so the default of 0.5 triggers
        // within about 0.71 units.
        if ((transform.position - lanternPt.position).sqrMagnitude <= collectionTouchRange)
        {
            transform.position = lanternPt.position;
            Collected();
        }
        

    }
    public virtual void MakeParticlesZeroSpeed()
    {
        for (int i = 0; i < particleList.Count; i++)
        {
            particleList[i].startSpeed = 0;
        }
    }

    public virtual void DisableParticles()
    {
        for (int i = 0; i < particleList.Count; i++)
        {
            particleList[i].Stop();
        }
    }

    public virtual void Collected()
    {
        SaveSystem.current.saveInfo.fireCount++;
        LanternFire lanternFire = (LanternFire)FindObjectOfType(typeof(LanternFire));
        if (lanternFire)
            lanternFire.TriggerFireCountDisplay(3);
        Instantiate(collectionFX, transform.position, Quaternion.identity);
        StartCoroutine(Destroy());
    }

    public virtual IEnumerator Destroy()
    {
        // Zeroing the velocity and clearing collecting stop CollectChase, so the orb holds still
        // while its particles fade out.
        rigidbody.velocity = Vector3.zero;
        collecting = false;
        DisableParticles();
        yield return new WaitForSeconds(collectionDestroyDelay);
        // This is the engine's object Destroy taking a GameObject, not this class's parameterless
        // coroutine of the same name.
        Destroy(gameObject);
    }
}
