using UnityEngine;

///==============================================================================
/// enables/disables collider and turns particles on/off
///==============================================================================
[System.Serializable]
[RequireComponent (typeof(TriggerListener))]
public class TriggeredCollisionAndParticles : MonoBehaviour
{
    public bool active_ = false;

	// Use this for initialization
	void Start ()
	{
		TriggerListener tl = GetComponent("TriggerListener") as TriggerListener;
		tl.TriggerOn = TriggerOn;
		tl.TriggerOff = TriggerOff;
		
		// turn off all particles, colliders, and renderer
		EnableParticleSystems(transform, false);
		EnableCollisions(transform, false);
		EnableRenderers(transform, false);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	///-----------------------------------------------------------------------------
	/// Turns on/off particle systems on all children objects
	///-----------------------------------------------------------------------------
	public void EnableParticleSystems(Transform entityTrans, bool enable)
	{			
		Component[] particles = entityTrans.GetComponentsInChildren(typeof(ParticleSystem));
		// This only changes emission: particles already alive keep playing out after a switch-off.
		foreach (ParticleSystem ps in particles)
			ps.enableEmission = enable;
	}

	///-----------------------------------------------------------------------------
	/// Turns on/off collisions on all children objects
	///-----------------------------------------------------------------------------
	public void EnableCollisions(Transform entityTrans, bool enable)
	{			
		// Walks every Transform under the entity, including this object, so each child's own
		// collider is switched.
		Component[] transforms = entityTrans.GetComponentsInChildren(typeof(Transform));
		foreach (Transform trans in transforms)
		{
			if (trans.collider)
				trans.collider.enabled = enable;
		}
	}

	///-----------------------------------------------------------------------------
	/// Turns on/off renderers on all children which have no collider
	///-----------------------------------------------------------------------------
	public void EnableRenderers(Transform entityTrans, bool enable)
	{			
		Component[] meshRenderers = entityTrans.GetComponentsInChildren(typeof(MeshRenderer));
		foreach (MeshRenderer renderer in meshRenderers)
		{
			// A child with a collider keeps its renderer state as it was, so a collider-backed
			// mesh stays visible or hidden whatever is passed here.
			if (!renderer.collider) // ignore meshes with colliders, as they are handled by EnableCollisions
				renderer.enabled = enable;
		}
	}

	///-----------------------------------------------------------------------------
	/// turns on collider, turns on particles, turns on renderers
	///-----------------------------------------------------------------------------
	public void TriggerOn()
	{		
		active_ = true;
		// Particles, colliders and renderers are always switched together, in the same order as in
		// TriggerOff.
		EnableParticleSystems(transform, true);
		EnableCollisions(transform, true);
		EnableRenderers(transform, true);
	}

	///-----------------------------------------------------------------------------
	/// turns off collider, turns off particles, turns off renderers
	///-----------------------------------------------------------------------------
	public void TriggerOff()
	{
		active_ = false;
		EnableParticleSystems(transform, false);
		EnableCollisions(transform, false);
		EnableRenderers(transform, false);
	}
}
