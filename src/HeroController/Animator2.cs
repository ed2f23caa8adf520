/*
 * Drives the hero's animation from calls made by movement and input code. SetBool handles landing,
 * roll, attack and parry, while Set_HSpeed and Set_VSpeed choose run, idle, jump, fall or air
 * attack from velocity. These calls share the isGround, isAirAttack and _isDieStarted flags. A
 * polling coroutine swaps to the small collider while the roll clip plays. The NC_PlayerDie event
 * runs the death sequence, and RESTART plays the intro and restarts the aggressivity decay.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using DG.Tweening;

namespace HeroController{
public class Animator2 : MonoBehaviour {
    public enum TypeAnim{tk2d,spine }

    /// <summary>
    /// Assigned in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static Animator2 instance ;
    public const string hero_roll = "hero_roll";
    public const string hero_attackStringSufix = "hero_attack";
    /// <summary>
    /// Rewritten with the chosen clip on each attack, so the Attack branch checks whether the last
    /// chosen clip is still playing.
    /// </summary>
    public static string hero_attackType = "hero_attackType";
    public static string[] hero_attackTypeList = {"hero_attack","hero_attack2","hero_attack3"};
    public const string hero_block = "hero_block";
    public const string hero_intro = "hero_intro_kneel";
    public const string hero_idle = "hero_idle";
    public const string hero_run = "hero_run";
    public const string hero_jump = "hero_jump";
    public const string hero_air_attack = "hero_air_attack";
    public const string hero_fall = "hero_fall";
    public const string hero_die = "hero_die";

    public const string hit_start = "hit_start";
    public const string hit_end = "hit_end";
    public const string step_event = "step_event";


    public TypeAnim typeAnim;
    Anim_Interface _animSprite;
    /// <summary>
    /// Returns the tk2d animator if it is set and the Spine one otherwise; Awake nulls the unused
    /// one, so typeAnim decides the backend.
    /// </summary>
    public Anim_Interface animSprite
	{
		get{
            if(anim2dtk_Interface==null) return animSpine_Interface;
            else return anim2dtk_Interface;
             }
        set{_animSprite = value;}
    }
	public tk2dSpriteAnimator anim2dtk_Interface;
	public AnimSpine_Interface animSpine_Interface;

	public bool isGround;
	public GameObject colliderNormal;
	public GameObject colliderSmall;
	[SerializeField] [ReadOnly]  bool _isAirAttack;
	[SerializeField] [ReadOnly]  public bool _isPrevAirAttack;


    public bool isAttacking;

    public bool isAirAttack
    {
        get{return _isAirAttack;}
        set{
            // Clearing the flag while it is set ends the air attack, and it resets
            // _isPrevAirAttack so the next descent can play the attack again.
            if(!value && _isAirAttack){//isAttackEnd and isAirAttack
                isAttacking = false;
                _isPrevAirAttack = false;
            }
            _isAirAttack = value;
        }
    }

	Rigidbody2D rb;
    [SerializeField] [ReadOnly]  bool _isDieStarted;

    public GameObject fx_landDirt;
    public Vector3 fx_landDirt_LocalPosition;
    public Transform fx_landDirtParent;

    [EasyEditor.Comment("aggressivity can modify the reaction of the enemy. Enemy have more chance to trigger it's fisrt action (eg: skeleton block, which force the hero to move forward)")]
	public int aggressivity=0;
    [ReadOnly]public int prevAggressivity=0;
    public bool isPauseDebug =false;
	private bool isFirstLand = true;
	[Range(1f,2f)]
	public float attackSpeed=1;
	[Range(0,1f)]
	public float decreaseAgressivityDelay=0.5f;
	// Use this for initialization
	void Awake () {
		instance = this;
        switch(typeAnim){
            case TypeAnim.tk2d:
                _animSprite =anim2dtk_Interface;
                animSpine_Interface = null;
            break;
            case TypeAnim.spine:
                _animSprite =animSpine_Interface;
                anim2dtk_Interface=null;
            break;
        }
        GlobalEventManager.AddListener("NC_PlayerDie", OnPlayerDie,this);
       
		rb = GetComponent<Rigidbody2D>();
		// Runs until the object is destroyed; OnDestroy stops it together with any decay chain.
		StartCoroutine("CheckCollider");
        GlobalEventManager.AddListener("RESTART", OnStart,this);
	}
	public void OnDestroy()
    {
        GlobalEventManager.RemoveListenerOnDestroy("NC_PlayerDie", OnPlayerDie,this);
        GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnStart,this);
        StopAllCoroutines();
    }
    void OnStart(){
        animSprite.Play(hero_intro,1);
        // One decay chain at a time, however many restarts.
        StopCoroutine("DecreaseAgressivity");
        StartCoroutine("DecreaseAgressivity");
    }
	/// <summary>
	/// SetBool("roll") swaps colliders at once, and this poll restores the normal collider within
	/// 0.1 s after the roll clip stops.
	/// </summary>
	IEnumerator CheckCollider () {
		while(true){
			yield return new WaitForSeconds(0.1f);
			if(animSprite.IsPlaying(hero_roll)){	
				colliderSmall.SetActive(true);
				colliderNormal.SetActive(false);
			}else{
				colliderSmall.SetActive(false);
				colliderNormal.SetActive(true);
			}
		}
	}

	void OnPlayerDie(){
        _isDieStarted = true;	
		animSprite.Play(hero_die,1);
		// Knocks the body back and up, e.g. velocity (3,0) becomes (1,2).
		rb.velocity = new Vector2(rb.velocity.x-2,rb.velocity.y+2);
	    // The 0.7 s delay matches the 0.7 s zoom fade started below.
	    Invoke("NotifyDeath",0.7f);
	    CameraShaker.Shake3a();
        MasterAudio.PlaySound("death");
        ZoomFactorManager.instance.ClearTween();
        ZoomFactorManager.instance.Fade(0.7f,10,Ease.InCirc);
    }

	void NotifyDeath(){
        GlobalEventManager.DispatchGlobalEvent("NC_PlayerDieComplete");	
	}
    /// <summary>
    /// The first call caches the effect's parent and local position. Each call then reattaches it,
    /// resets its position, toggles it to restart it, and detaches it so the dust stays in place
    /// while the hero moves.
    /// </summary>
    void ShowDust(){
        
        if(fx_landDirtParent==null){
            fx_landDirtParent = fx_landDirt.transform.parent;
            fx_landDirt_LocalPosition= fx_landDirt.transform.localPosition;
        }
        fx_landDirt.transform.parent = fx_landDirtParent;
        fx_landDirt.transform.localPosition = fx_landDirt_LocalPosition;     

	    fx_landDirt.SetActive(false);
	    fx_landDirt.SetActive(true);
	    fx_landDirt.transform.parent = null;
	    
	    // The first landing makes no splat sound.
	    if(!isFirstLand){
	        AudioList.PlaySound("GORE_Splat_L_Ground_01_mono", 0f);
	    }
	    isFirstLand = false;
	}
	public void SetBool(string id,bool val){
        // Every id is ignored while control is disallowed.
        if(!AppManager.isControlAllowed) return;

		if(id=="Ground"){
            // Dust appears only on the false-to-true change, not on repeated grounded reports.
            if(val && isGround!=val){
                ShowDust();
            }
			isGround = val; 
		}else if(id=="roll"){
			if(!isGround) {
				return;
			}
			if(!animSprite.IsPlaying(hero_roll)){
				animSprite.Play(hero_roll,1);
				colliderSmall.SetActive(true);
				colliderNormal.SetActive(false);
                MasterAudio.PlaySound("roll");
                ShowDust();
			}
		}else if(id=="Attack"){
			if(!animSprite.IsPlaying(hero_attackType)){
                int rand = Random.Range(0,hero_attackTypeList.Length);
                // With three clips, index 2 comes up 1/3 of the time, and half of those reroll.
                // Its chance is 1/3·(1/2+1/6)=2/9, and each other clip gets 7/18.
                if(rand == hero_attackTypeList.Length-1 && Random.Range(0,2)>0){//reduce the chance of the last attack type
                    rand = Random.Range(0,hero_attackTypeList.Length);
                }
                hero_attackType = hero_attackTypeList[rand];
				// For example, an attackSpeed of 1.5 and a multiplier of 1.2 play the clip at 1.8
				// times speed.
				animSprite.Play(hero_attackType,attackSpeed*WeaponGroup.instance.speedMultiplicator);
                MasterAudio.PlaySound("attack");
				WeaponGroup.instance.OnPlayerAttack();//Flip all axe sprite
				aggressivity++;
			}
		}else if(id=="parry"){
			if(!animSprite.IsPlaying(hero_block)){
				animSprite.Play(hero_block,1);
			}
		}
	}
    IEnumerator DecreaseAgressivity(){
        // The value is halved only if no attack raised it since the last pass. For example, 5
        // stays 5, then becomes 2 by integer division, then 1, then 0.
        if(aggressivity>0 && aggressivity == prevAggressivity ){
            aggressivity = Mathf.FloorToInt(aggressivity/2);// Decrease aggressivity
        }
        prevAggressivity = aggressivity;
        yield return new WaitForSeconds(decreaseAgressivityDelay) ;
        // Restarts itself rather than looping; RESTART stops the running chain before it starts one.
        StartCoroutine("DecreaseAgressivity");

    }
	public bool GetBool(string id){

		return true;
	}

	void PlayAnim(string name){
		if(!animSprite.IsPlaying(name)){
			animSprite.Play(name,1);
		}
	}
	[Range(0,1f)]
	public float fallSensitive = 0.6f;
	public float runSensitive = 0.2f;
	[SerializeField] [ReadOnly] public float valVolocity;
	[SerializeField] [ReadOnly] public float _fallVal;
	public  bool isAirAnim;
	IEnumerator UpdateGroundedAnimation(float val){
		// Waiting until the end of the frame reads the velocity after this frame's physics and
		// input have been applied.
		yield return new WaitForEndOfFrame();
		if(isGround)
        {
			valVolocity = AppManager.playerRigidBody.velocity.x;
			// At or below runSensitive the idle clip plays, unless death has started.
			if(valVolocity > runSensitive)
            {
				PlayAnim(hero_run);
			}else if(!_isDieStarted)
            {// So do not override die animation
				PlayAnim(hero_idle);
			}
		}
	}
	public void Set_HSpeed (float val){
        if(!AppManager.isControlAllowed || _isDieStarted) return;
		// Each call starts its own coroutine, so several calls in one frame all resolve at the end
		// of that frame.
		StartCoroutine(UpdateGroundedAnimation(Mathf.Abs(val)));
	}
    public void Set_VSpeed (float val){
		// Ignored during a ground attack. With fallSensitive 0.6, a val of 1.0 plays jump, -1.0
		// plays fall and 0.3 only clears isAirAnim.
		if(!isAttacking){
			_fallVal = val;
			if(val > fallSensitive){
				if(isAirAttack){
					PlayAnim(hero_air_attack);
				}else if(!isAirAttack){
					PlayAnim(hero_jump);
				}
				isAirAnim = true;
			}else if(val < -fallSensitive){
				// The _isPrevAirAttack latch plays the descending air attack and its sound once
				// per air attack, until isAirAttack is cleared.
				if(isAirAttack && !_isPrevAirAttack){
					PlayAnim(hero_air_attack);
					MasterAudio.PlaySound("attack");
					_isPrevAirAttack = isAirAttack;
				}else if(!isAirAttack){
					isAirAnim = true;
					PlayAnim(hero_fall);
				}
			}else{
				isAirAnim = false;
			}
		}

	}
}
}
