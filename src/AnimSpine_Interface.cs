/*
 * Wraps a Spine SkeletonAnimation on the Character object so callers can play named clips by
 * string, ask whether a clip is current, and hear back through two delegates. Play sets track 0.
 * For the configured attack type or "hero_block" it also subscribes OnEnd, so AnimationCompleted
 * fires once that clip ends, and OnEnd then unsubscribes itself. Spine events are forwarded to
 * AnimationEventTriggered once SetEvent runs, one second after Start. The weapon methods show one
 * weapon object and hide the others, or hide all three.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System;
using System.Collections.Generic;

public class AnimSpine_Interface : MonoBehaviour, Anim_Interface {
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	public static AnimSpine_Interface instance;
	public GameObject Axe;
	public GameObject Sword;
	public GameObject SwordFire;
	public GameObject Character;
	SkeletonAnimation anim;
	
	[SerializeField]
	[EasyEditor.ReadOnly]
	bool _isPlaying = false;

	public string virtName;

	//////////////////////
	public  System.Action AnimationCompleted;
	public  System.Action<AnimationState, int, Spine.Event> AnimationEventTriggered;

	
	///////////////////////////
	public void Awake () {
		instance = this;
	}

	//////////////////////////////////
	public  bool IsPlaying(string name)
	{
		
		// ConvertAnimName returns its input unchanged, so only an empty name takes the false
		// branch.
		string convertedName =  ConvertAnimName(name);
		
		if(convertedName == string.Empty) {
			return false;
		} else {
			_isPlaying = true;
			// True only when the skeleton's current animation name equals the requested one.
			if(_isPlaying && anim.AnimationName ==  convertedName)
			 return true;
			
			return false;
		}
	}
	
	public  string ConvertAnimName(string name)
	{
		return name;
	}
	
	[SerializeField]
	[EasyEditor.ReadOnly]
	private float initTimeScale = 1;
	public  void Play(string name,float p_timeScale = 1)
	{
		// A request for the clip already running is ignored, and once "hero_die" is current no
		// other clip can replace it.
		if(IsPlaying(name) || IsPlaying("hero_die"))
			return;

		switch (name) {
			case "hero_die":
			case "hero_idle":
			case "hero_run":
			case "hero_jump":
			case "hero_air_attack":
			case "hero_fall":
			case "hero_roll":
				// Drops any completion handler left by an attack or block clip, so its
				// AnimationCompleted does not fire when one of these movement clips ends.
				anim.state.End -= OnEnd;
				break;

			default:
				break;
		}

		/////////////////////////
		bool doLoop = false;
		switch (name) {
			case "hero_idle":
			case "hero_run":
				doLoop = true;
				break;
			default:
				break;
		}
		// Scales by the animation time scale read in Start: a base of 1.2 with p_timeScale 0.5
		// gives 0.6.
		float timescale = initTimeScale * p_timeScale;

		anim.state.SetAnimation (0, name, doLoop).timeScale = timescale;
		anim.skeleton.SetToSetupPose();
		
		
		// Removing before adding keeps a single OnEnd registration even if Play runs twice before
		// the clip ends.
		if(name == HeroController.Animator2.hero_attackType || name =="hero_block")
		{
			anim.state.End -= OnEnd;
			anim.state.End += OnEnd;
		}
	}

	///////////////////////////
	void Start () {
		anim = Character.GetComponent<SkeletonAnimation>();
		initTimeScale = anim.timeScale;
		// Event forwarding starts only after this one-second delay.
		Invoke("SetEvent",1);
	}
	void SetEvent()
	{
		anim.state.Event += OnEvent;
	}
	public void OnDestroy()
	{
		anim.state.Event -= OnEvent;
	}

	void OnEnd(AnimationState state,int trackIndex)
	{
		_isPlaying = false;

		if(AnimationCompleted != null)
		{
			AnimationCompleted();
		}
		// Unsubscribes, so later clips won't raise completion unless Play subscribes again.
		anim.state.End -= OnEnd;
	}
	void OnEvent(AnimationState state,int trackIndex,Spine.Event e)
	{
		if(AnimationEventTriggered != null)
		{
			AnimationEventTriggered(state,trackIndex,e);
		}
	}

	#region swrdAxe
	public void GetSwordFire()
	{
		Axe.SetActive(false);
		Sword.SetActive(false);
		SwordFire.SetActive(true);
	}
	public void GetSword()
	{
		Axe.SetActive(false);
		Sword.SetActive(true);
		SwordFire.SetActive(false);
	}
	public void GetAxe()
	{
		Sword.SetActive(false);
		Axe.SetActive(true);
		SwordFire.SetActive(false);
	}
	public void GetNoWeapon()
	{
		Sword.SetActive(false);
		Axe.SetActive(false);
		SwordFire.SetActive(false);
	}

	#endregion
}
