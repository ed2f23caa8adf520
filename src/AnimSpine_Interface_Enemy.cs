/*
 * Drives an enemy's Spine animation with enemy-specific rules. The owning Enemy is found two
 * transforms up on the first Play, and a dead enemy plays only "die". The attack, block and die
 * clips subscribe OnEnd, which unsubscribes itself and defers AnimationCompleted by one frame
 * through a coroutine. From Start onward, Spine events go to AnimationEventTriggered, except the
 * two names filtered in OnEvent.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using System;
using System.Collections.Generic;

public class AnimSpine_Interface_Enemy : MonoBehaviour, Anim_Interface {
	public GameObject Axe;
	public GameObject Sword;
	public GameObject Character;
	SkeletonAnimation anim;
	
	[SerializeField]
	[EasyEditor.ReadOnly]
	bool _isPlaying = false;

	public string virtName;
	public Enemy enemy;
	public bool hack_isNito;

	//////////////////////
	public  System.Action AnimationCompleted;
	public  System.Action<AnimationState, int, Spine.Event> AnimationEventTriggered;
	
	///////////////////////////
	public void Awake () {
	}


	//////////////////////////////////
	public  bool IsPlaying(string name)
	{
		if(anim == null)
		{
			// Until Start has fetched the SkeletonAnimation, every clip reports as playing, so
			// Play returns before touching anim.
			return true;
		}
		string convertedName =  ConvertAnimName(name);
		
		if(convertedName == string.Empty) {
			return false;
		} else {
			_isPlaying = true;
			if(_isPlaying && anim.AnimationName ==  convertedName)
			 return true;
			
			return false;
		}
	}
	
	public  string ConvertAnimName(string name)
	{
		return name;
	}

	private bool justEnable = true;
	public void OnEnable()
	{
		justEnable = true;
	}
	[SerializeField]
	[EasyEditor.ReadOnly]
	private float initTimeScale = 1;
	public  void Play(string name,float p_timeScale = 1)
	{
		if(!enemy)
		{
			// Looks for the Enemy two levels up the hierarchy and caches it for later calls.
			enemy = transform.parent.transform.parent.GetComponent<Enemy>();
		}
		if(enemy.isDead)//do not play
		{
			if(name != "die")
				return;
		}
		if(IsPlaying(name))
			return;

		bool doLoop = false;
		switch (name) {
			case "idle":
			case "fly":
			case "run":
				anim.state.End -= OnEnd;
				doLoop = true;
				break;

			default:
				break;
		}

		// Always unsubscribed, so the switch above only picks the clips that loop.
		anim.state.End -= OnEnd;

		float timescale = initTimeScale * p_timeScale;

		// Only idle, fly and run loop, as the hero's idle and run do.
		anim.state.SetAnimation (0, name, doLoop).timeScale = timescale;
		// With hack_isNito set, bones keep their current pose instead of being reset to setup pose
		// before the new clip.
		if(!hack_isNito)
		{
			anim.skeleton.SetToSetupPose();
		}

		switch (name) {
			case "die":
			case "attack":
			case "block":
			case "post_attack":
			case "pre_attack":
			case "post_block":
			case "pre_block":
			// The unconditional unsubscribe above means each of these clips ends up with exactly
			// one OnEnd handler.
			anim.state.End += OnEnd;
				break;
			default:
				break;
		}
		
		
	}

	///////////////////////////
	void Start () {
		anim = Character.GetComponent<SkeletonAnimation>();
		initTimeScale = anim.timeScale;
		anim.state.Event += OnEvent;
	}

	public void OnDestroy()
	{
		// If the object is destroyed before Start has run, anim is still null.
		if(anim != null)
		{
			anim.state.Event -= OnEvent;
		}
	}

	void OnEnd(AnimationState state, int trackIndex)
	{
		_isPlaying = false;
		anim.state.End -= OnEnd;
		if(AnimationCompleted != null)
		{
			// Started by name as a coroutine, so this object must be active. The callback then
			// runs on the next frame instead of inside Spine's End callback.
			StartCoroutine("AnimationCompleted2");
		}
	}
	IEnumerator AnimationCompleted2 () {
		yield return null;
		// Checked again because a listener may have cleared the delegate during the frame waited.
		if(AnimationCompleted != null)
		{
			AnimationCompleted ();
		}
	}

	void OnEvent(AnimationState state,int trackIndex,Spine.Event e)
	{
		if(e.Data.Name == "hero_run" || e.Data.Name == "hero_attack")//temporary hack
		{
			return;
		}

		if(AnimationEventTriggered != null)
		{
			AnimationEventTriggered(state, trackIndex,e);
		}
	}
}
