using UnityEngine;

[System.Serializable]
public class Arrow : MonoBehaviour
{
    public Transform currEnemyTrans_;
    public float homingForce_ = 1.0f;       //rotational force of the arrow
    public float homingForceMin_ = 0.3f;
    public float shotForce_ = 1.0f;         //forward force of the arrow
    public float shotForceMin_ = 0.25f;     //if shot power is lower than this, homing stops
    public float shotForceMax_ = 2500f;
    public float distFromTarget_ = 1.0f;    //used for the minimum homing distance
    public float speed_ = 40.0f;
    public float timer_ = 0.0f;
    public float totalTime_ = 1.0f;
    [System.NonSerialized] public float maxHomingForceAngle_ = 360.0f;
    [System.NonSerialized] public bool loseTarget_ = false;
    [System.NonSerialized] public int damage_ = (int)NumConst.ONE;
    private float loseTargetSpeed_ = 1.25f;
    public Quaternion startingRotation_;

    public Transform fakeArrow_;
    public Transform prefabHitEffect_;
    public Transform prefabHitWeakPointEffect_;
    public Transform prefabHitEffectNull_;
    
    //when arrow is fired
    private CharController playerController_ = null;
    private Transform playerTrans_ = null;
    private Vector3 collPoint_ = Vector3.zero;
    private GameObject collidedObject_ = null;

    // Use this for initialization
    void Start()
    {        
        GameObject player = GameObject.FindWithTag("Player");        
		playerController_ = player.GetComponent("CharController") as CharController;
		playerTrans_ = player.GetComponent("Transform") as Transform;
        
        //ignore collisions with player
		Physics.IgnoreCollision(player.collider, collider);
        
        //ignore enemy projectile collisions
        Physics.IgnoreLayerCollision((int)GameLayers.PROJECTILEPLAYER,(int)GameLayers.PROJECTILEENEMY);

        // When the boss is in its death loop and its collider is still enabled, the arrow
        // passes through it in both directions.
        GameObject yao = GameObject.Find("Yao");
        if(yao)
        {
            Enemy_BossYao enemy_BossYao = (Enemy_BossYao)yao.GetComponent(typeof(Enemy_BossYao));
            if(enemy_BossYao && enemy_BossYao.fsm_.curr_ == (int)EnemyBossYaoStates.ES_DeathLoop
               && enemy_BossYao.collider.enabled
			   && collider.enabled)
            {
                Physics.IgnoreCollision(enemy_BossYao.collider, collider, true);
                Physics.IgnoreCollision(collider, enemy_BossYao.collider, true);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (currEnemyTrans_ != null)
        {
            //lose targeting if low on height
            if (loseTarget_ || currEnemyTrans_.position.y > transform.position.y + NumConst.ONE)
            {
                //reduce homing over time
                if (loseTarget_)
                    homingForce_ -= loseTargetSpeed_ * Time.deltaTime;

                //lose target after a short delay
                else
                {
                    timer_ += Time.deltaTime;
                    // Under the height rule, decay only starts once the timer passes
                    // NumConst.TWOTENTH; the timer is never reset.
                    if (timer_ > NumConst.TWOTENTH)
                        homingForce_ -= loseTargetSpeed_ * Time.deltaTime;
                }
            }

            //no homing if arrow is fired weak, homing is too weak or distance is too close
            if (shotForce_ < shotForceMin_ || homingForce_ < homingForceMin_ || (currEnemyTrans_.position - transform.position).magnitude / distFromTarget_ < NumConst.ZEROPOINTONE)
            {
                homingForce_ = 0;
            }			
			else
			{
				Vector3 targetDir = (currEnemyTrans_.position - transform.position).normalized;
				
				//acquire target direction and look at it
				Quaternion targetRot = Quaternion.LookRotation(targetDir, transform.up);

				//change turn angle based on homing force and shot force
				float step = homingForce_ * (shotForce_ / shotForceMax_) * maxHomingForceAngle_ * Time.deltaTime;
				transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, step);
				
				//move in current direction
				// Velocity is reset to the facing direction at full speed_ each step while homing.
				rigidbody.velocity = transform.forward * speed_;	
			}
        }

      
        RaycastHit hit = new RaycastHit();
       
        // Casts as far as the velocity's magnitude, or speed_ when the arrow is at rest, to record
        // the surface the arrow is about to hit.
        float maxDistance = rigidbody.velocity.magnitude;
        const float kEPS = float.Epsilon;        
        if(maxDistance <= kEPS)
             maxDistance = speed_;
       
        Physics.Raycast(transform.position, transform.forward, out hit, maxDistance);
       
        // Only the first hit that is neither Player nor CollisionPlayerOnly is kept, so the hit
        // point and object are fixed from then on.
        if (collidedObject_ == null
            && hit.collider
            && (hit.collider).gameObject.tag != "CollisionPlayerOnly"
            && (hit.collider).gameObject.tag != "Player")
		{
			collidedObject_ = hit.collider.gameObject;
	        collPoint_ = hit.point;
	    }    
    }

    //do something when collision stops
    void OnCollisionExit(Collision collInfo)
    {

    }

    //when arrow hits something
    void OnCollisionEnter(Collision collInfo)
    {
        
        //ignore collisions with CollisionPlayerOnly and Player tags
        if (collInfo.collider.CompareTag("CollisionPlayerOnly")
        || collInfo.collider.CompareTag("Player"))
        {
            // The arrow lives on after this hit and keeps flying through the player.
            Physics.IgnoreCollision(collider, collInfo.collider);

        }
        else
        {
            
            //collide with enemy projectiles
            if(collInfo.collider.CompareTag("ProjectileEnemy")) {
                Physics.IgnoreCollision(collInfo.collider, collider);            
                Physics.IgnoreCollision(collider, collInfo.collider);
                // Destroy takes effect at end of frame, so the rest of this handler still runs for
                // this hit.
                Destroy(this.gameObject);                
            }
            homingForce_ = 0;

            //turn trail off
            TrailRenderer trail = GetComponent(typeof(TrailRenderer)) as TrailRenderer;
            if(trail)
                trail.enabled = false;

            //impact armor
            if(collPoint_ != Vector3.zero
               && collidedObject_ == collInfo.gameObject)
            {
                float y = playerTrans_.position.y + NumConst.ONEANDAHALF;
                Vector3 point = new Vector3(playerTrans_.position.x, y, playerTrans_.position.z);
                Vector3 direction = this.transform.position - point;
                // LookRotation cannot take a zero vector; when the arrow sits exactly at the aim
                // point no fake arrow is made.
                if(direction != Vector3.zero)
                {
                    Quaternion rot = Quaternion.LookRotation(transform.position - point);
                    // The rotation points from just above the player toward the arrow, so the fake
                    // arrow lies along the line of fire.
                    Transform fakeArrowParentTrans = (Transform)Instantiate(playerController_.prefabFakeArrowParent, collPoint_, rot);
                    FakeArrowParent fakeArrowParent = fakeArrowParentTrans.GetComponent(typeof(FakeArrowParent)) as FakeArrowParent;
                    fakeArrowParent.parentTrans_ = collInfo.gameObject.transform;
                    fakeArrowParent.enabled_ = true;

                    //if enemy, sync fake arrow to enemy target
                    EnemyTarget enemyTarg =  collidedObject_.GetComponent(typeof(EnemyTarget)) as EnemyTarget;
                    if(enemyTarg)
                    {
                        fakeArrowParent.arrowStayCenter_ = enemyTarg.arrowStayCenter_;
                        fakeArrowParent.arrowStayCenterOffset_ = enemyTarg.arrowStayCenterOffset_;
                    }

                    //don't create multiple fake arrows for enemy weaponpoints, since there is already an enemyTarget shield system
                    if (enemyTarg == null || (enemyTarg && enemyTarg.arrowStay_))
                    {
						//don't create arrow on shields
						if(!collidedObject_.CompareTag("EnemyShield")) {
	                        Transform fakeArrowTrans = (Transform)Instantiate(playerController_.prefabFakeArrow, collPoint_, rot);
	                        FakeArrow fakeArrow = fakeArrowTrans.GetComponent(typeof(FakeArrow)) as FakeArrow;
	                        fakeArrow.parentTrans_ = fakeArrowParentTrans;
	                        fakeArrow.enabled_ = true;
						}
                    }
                    //effects
                    if(enemyTarg)
						Instantiate(prefabHitWeakPointEffect_, collPoint_, Quaternion.identity);
                    else
                    {
                        if(collidedObject_.CompareTag("EnemyShield") && prefabHitEffectNull_)
                            Instantiate(prefabHitEffectNull_, collPoint_, Quaternion.identity);

                        else
                        if(prefabHitEffect_)
                            Instantiate(prefabHitEffect_, collPoint_, Quaternion.identity);
                    }
                        
                }
            }

            // Every non-player hit ends the arrow, whether or not a fake arrow was made.
            Destroy(this.gameObject);
        }

    }

    //do stuff when collided
    void OnCollisionStay(Collision collInfo)
    {

    }

}
