/*
 * Base health and damage handling for characters. Stats holds health and effect objects.
 * DamageTarget subtracts damage, plays hurt, block or fog effects, applies knockback and marks the
 * object dead once health reaches 0 or less. A coroutine started on enable checks twice a second
 * whether the object has fallen below fallBoundary. If it has, the coroutine deals an overwhelming
 * hit through the same DamageTarget path.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using Sirenix.Serialization;
using System.Collections.Generic;


public class LivingThing : MonoBehaviour {
    

    [Serializable]
    public class Stats
    {

        public int _Health;

        public int Health
        {
            get
            {
               
                return _Health;
            }

            // Setting health also refreshes both bars with the fraction of healthMax, e.g. 7 of 10
            // gives 0.7; the float cast keeps integer division from truncating that to 0. Health
            // is not clamped, so it can go below 0.
            set
            {
                _Health = value;
                float healthFraction =  (float)_Health / healthMax;

                if (progressBar != null)
                {
                    progressBar.Value = healthFraction;
                }


                if (customBar != null)
                {
                    customBar.Value = healthFraction;
                }
            }
        }



        public tk2dUIProgressBar progressBar;

        public CustomProgressBar customBar;
        
        public int healthMax = 10;
        public int armor = 100;
       
		public void Resetore(){
			Health = healthMax;
		}

		public GameObject fx_block;
		public GameObject fx_hurt;
		public GameObject fx_hurtFog;

		public GameObject fx_die;

		public GameObject afterDeathAdd;

	}



	public GameObject shortcutToSpriteCollection;
	public GameObject shortcutToSpriteAnimation;

	public Stats stats = new Stats ();


	public bool isDead = false;
	
	protected Vector3	initPos;

	protected Rigidbody2D rigidbody;


	public int fallBoundary = -10;

	[ReadOnly]
	[SerializeField]
	public Vector3 spawnPos;

	public float maxPush = 500;


	protected virtual void Awake () {

		
		rigidbody = gameObject.GetComponent<Rigidbody2D> ();		
	
		initPos = transform.position;
		spawnPos = initPos;

	}

    void OnEnable()
    {
        StartCoroutine("Update2");
    }

    public void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator Update2()
    {
        while (true)
        {
            yield return new WaitForSeconds(.5f);
            CheckPositionY();
        }
    }

    void CheckPositionY()
    {
        if (transform.position.y <= fallBoundary)
        {
            DamageTarget(9999999);
        }
    }


	/// <summary>
	/// Player-only branches check the Player tag. damageZone drives fog detection and the player's
	/// knockback, while attackTrigger drives the block check and knockback for everything else.
	/// Calls after death are ignored.
	/// </summary>
	public virtual void DamageTarget(int damage, DamageZone damageZone = null,AttackTrigger attackTrigger = null)
    {
		if (isDead) return;


		bool damagedFromFog = false;


		// so player is under fog damage zone
		if (gameObject.CompareTag("Player") && damageZone != null && damageZone.gameObject.CompareTag("fog"))
        {
			// Switching the effect object off and on restarts it on every hit, even if it is still
			// playing.
			stats.fx_hurtFog.SetActive(false);
			stats.fx_hurtFog.SetActive(true);
		
			damagedFromFog = true;
		}

		
		// Fog damage skips the hurt and block effects, and both effect objects must exist for
		// either one to play.
		if (damagedFromFog ==false && stats.fx_hurt != null && stats.fx_block != null) {

			bool blocked = false;
			if (gameObject.CompareTag("Player") ) {
				blocked = AppManager.player.isBlocking;

			} else {

				// A non-player hit with no attackTrigger, such as a fall, is not blocked.
				blocked = attackTrigger != null && attackTrigger.isBlocked;
			}


			if (blocked == false) {
				stats.fx_hurt.SetActive(false);
				stats.fx_hurt.SetActive(true);
			} else {
				stats.fx_block.SetActive(false);
				stats.fx_block.SetActive(true);
			}
		}


        stats.Health -= damage;

		
		if(gameObject.CompareTag("Player")){
			if(damageZone != null && damageZone.isPush==true){
				float powerVal = 0;
				// Knockback moves the player away from the zone, with its strength capped at
				// maxPush. With damage 2 and pushVal 100, a zone to the left gives powerVal -80
				// and a move of +2.4. A zone to the right gives powerVal 100 and a move of -3, so
				// pushes to the left are the stronger.
				float cap = Mathf.Min(maxPush, damageZone.pushVal);
				
				if(damageZone.transform.position.x < this.transform.position.x){
					powerVal = -cap * .8f;
					
					
				}else{
					powerVal = cap;
					
				}
				
				transform.DOLocalMoveX (-damage * .015f * powerVal, .2f).SetRelative ();
				
			}
			
		}else if(attackTrigger != null){
			transform.DOLocalMoveX (damage * .015f * attackTrigger.pushFactor, .2f).SetRelative ();
		}
		
		
		      
        // Death only sets flags and plays effects; isDead then blocks all further damage,
        // including repeated hits from the fall check.
        if (stats.Health <= 0)
        {
            
            isDead = true;

			if(stats.fx_die != null){
				stats.fx_die.SetActive (false);
				stats.fx_die.SetActive (true);
			}



			if (stats.afterDeathAdd) {
				stats.afterDeathAdd.SetActive(true);
			}
		}
			

		

	}
}
