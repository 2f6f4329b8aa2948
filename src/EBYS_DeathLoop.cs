/*
 * Plays the boss's death sequence as the ES_DeathLoop state. Every renderer that has a second
 * material is dissolved in through its "_DissolveVal" float, then dissolved back out while ash
 * bursts spawn around chosen bones, and finally the whole object shrinks and destroys itself. Two
 * flags order the phases: fadeOut_ switches fsmUpdate from the rise to FadeOutMaterial, and
 * startToScale_, set by FadeOutMaterial, starts the shrink.
 */
using UnityEngine;

public class EBYS_DeathLoop : MonoBehaviour {
	Enemy_BossYao bossYao_;
	private bool inMecanimState_ = false;
	private bool fadeOut_ = false;
    private bool startToScale_ = false;
    public Transform prefabAshParticles_;
    public Transform prefabGroundDust_;

    public TriggeredCollisionAndParticles yaoCollisionTL1;
    public TriggeredCollisionAndParticles yaoCollisionTL2;
    public TriggeredCollisionAndParticles yaoCollisionTL3;
    public TriggeredCollisionAndParticles yaoCollisionTL4;
    public TriggeredCollisionAndParticles yaoCollisionTL5;

	// Use this for initialization
	public void Start () {
		bossYao_ = (Enemy_BossYao)GetComponent(typeof(Enemy_BossYao));
		// Registers the three callbacks with the boss's state machine under ES_DeathLoop.
		bossYao_.fsm_.AddState((int)EnemyBossYaoStates.ES_DeathLoop,
		                       fsmStart,
		                       fsmUpdate,
		                       fsmExit);

        Component[] allChildren = GetComponentsInChildren(typeof(Transform));
		foreach (Transform child in allChildren)
		{
			// Only renderers with at least two materials take part: material index 1 carries the
			// dissolve value, and index 0 is made transparent when the rise ends.
			if(child.renderer && child.renderer.materials.Length > 1)
            {
                child.renderer.materials[1].SetFloat("_DissolveVal", 0f);
			}
		}
	}

    public void fsmStart()
    {
        // Dust is spawned once on entry; unlike the ash prefab, it is not checked for null.
        Instantiate(prefabGroundDust_, this.transform.position, Quaternion.Euler(0, 0, 0));
        return;
    }
    public void fsmUpdate()
    {
        //For fading out
        if (!fadeOut_)
        {
            Component[] allChildren = GetComponentsInChildren(typeof(Transform));
            foreach (Transform child in allChildren)
            {
                if (child.renderer && child.renderer.materials.Length > 1)
                {
                    float dissolveVal = child.renderer.materials[1].GetFloat("_DissolveVal");
                    // The rise is 0.5 per second, so a value starting at 0 reaches 1 in about 2
                    // seconds.
                    child.renderer.materials[1].SetFloat("_DissolveVal", dissolveVal + Time.deltaTime * 0.5f);

                    // The test uses the value read before this frame's step, so the value passes 1
                    // before the fade-out starts. Every renderer that reaches 1 in the same frame
                    // spawns its own ash burst.
                    if (dissolveVal >= 1)
                    {
                        Color ballColor = new Color(1, 1, 1, 0);
                        child.renderer.materials[0].color = ballColor;
                        fadeOut_ = true;
                        if (prefabAshParticles_)
                            Instantiate(prefabAshParticles_, new Vector3(this.transform.position.x, this.transform.position.y + 1.5f, this.transform.position.z), Quaternion.Euler(0, 0, 0));
                    }
                }
            }
        }
        if (fadeOut_)
            FadeOutMaterial();

        if (startToScale_)
        {
            // At 4 per second, a scale of 1 drops to 0.1 in about 0.23 seconds; after that the
            // object is destroyed instead of shrunk further.
            if (this.transform.localScale.x > 0.1f)
            {
                float scaleVal = Time.deltaTime * 4;
                this.transform.localScale -= new Vector3(scaleVal, scaleVal, scaleVal);
            }
            else
            {
                bossYao_.TriggerOff();
                Destroy(this.gameObject);
            }
        }
    }
	public void fsmExit()
	{
	}
	/// <summary>
	/// Lowers each dissolve value by 0.2 per second, so going from about 1 to 0 takes about 5
	/// seconds. Once a renderer reads 0 or less, it switches off the five collision triggers and
	/// sets startToScale_, and it repeats this on every later frame.
	/// </summary>
	public void FadeOutMaterial()
	{
		Component[] allChildren = GetComponentsInChildren(typeof(Transform));
		// Declared outside the loop, so a child without a second material is tested below against
		// the last value read from an earlier child.
		float dissolveVal = 0;
		foreach (Transform child in allChildren)
		{
			if(child.renderer && child.renderer.materials.Length > 1)
			{
				dissolveVal = child.renderer.materials[1].GetFloat("_DissolveVal");
				child.renderer.materials[1].SetFloat("_DissolveVal", dissolveVal - Time.deltaTime * 0.2f);

                if (dissolveVal <= 0)
                {
                    if (yaoCollisionTL1)
                        yaoCollisionTL1.TriggerOff();
                    if (yaoCollisionTL2)
                        yaoCollisionTL2.TriggerOff();
                    if (yaoCollisionTL3)
                        yaoCollisionTL3.TriggerOff();
                    if (yaoCollisionTL4)
                        yaoCollisionTL4.TriggerOff();
                    if (yaoCollisionTL5)
                        yaoCollisionTL5.TriggerOff();
                    startToScale_ = true;
                }
			}

			// Each window is 0.02 wide, so at 0.2 per second it lasts about 0.1 seconds. Ash
			// therefore spawns on several frames in a row, three times over the fade.
			if(((dissolveVal <= 0.75f && dissolveVal >= 0.73f) || (dissolveVal <= 0.46f && dissolveVal >= 0.44f) || (dissolveVal <= 0.2f && dissolveVal >= 0.18f)) && prefabAshParticles_)
			{
				// The height offset ranges from 0.2 to 1.9 above the bone, and the burst is
				// scattered up to 2 units on x and z with a random yaw.
				float randY = 1.7f + Random.Range(-1.5f ,0.2f);
				if(child.name == "YAOLArmCollarbone" ||
				   child.name == "YAOHaloBone" ||
				   child.name == "YAOPelvis" ||
				   child.name == "YAO_PelvisCtrl" ||
				   child.name == "YAO_FeatherWings02" ||
				   child.name == "YAO_Halo" ||
				   child.name == "YAOSpine2")
				{
					Instantiate(prefabAshParticles_, new Vector3(child.position.x + Random.Range(-2f, 2f), child.position.y + randY, child.position.z + Random.Range(-2f, 2f)),
                    Quaternion.Euler(0, Random.Range(0,360f), 0));
 				}
			}
		}	
	}
}
