/*
 * Plays animations on a Spine skeleton from a column of buttons. Each button sets the speed and
 * loops one animation on track 0, and events are logged by name. Each time an animation starts,
 * the skeleton is first reset to its setup pose.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class SkeletonCharacterManager : MonoBehaviour
{
	SkeletonAnimation anim;

	void Start()
	{
		anim = GetComponent<SkeletonAnimation>();
		// The reset on every start keeps values left by the prior animation from showing in the
		// next one.
		anim.state.Start += (a, b) =>
		 {
			 SetToSetupPose();
		 };
		anim.state.Event += OnEvent;
		// Complete fires each time an entry finishes a pass, so with looping animations it fires
		// once per loop.
		anim.state.Complete += (a, b, c) =>
		 {
			 OnComplete();
		 };
	}

	public void SetToSetupPose()
	{
		Debug.Log("RESET");
		anim.skeleton.SetToSetupPose();
	}

	void OnComplete()
	{

	}

	void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		Debug.Log(e.Data.Name);
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(500, 40, 120, 25), "run"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "run", true);
		}

		if (GUI.Button(new Rect(500, 80, 120, 25), "idle"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "idle", true);
		}

		if (GUI.Button(new Rect(500, 120, 120, 25), "attack"))
		{
			// Attack and post_attack run at 1.5 speed; all other buttons put the speed back to 1.
			anim.timeScale = 1.5f;
			anim.state.SetAnimation(0, "attack", true);
		}

		if (GUI.Button(new Rect(500, 160, 120, 25), "block"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "block", true);
		}

		if (GUI.Button(new Rect(500, 200, 120, 25), "hurt"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "hurt", true);
		}

		if (GUI.Button(new Rect(500, 240, 120, 25), "post_block"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "post_block", true);
		}

		if (GUI.Button(new Rect(500, 280, 120, 25), "post_attack"))
		{
			anim.timeScale = 1.5f;
			anim.state.SetAnimation(0, "post_attack", true);
		}

		if (GUI.Button(new Rect(500, 320, 120, 25), "pre_block"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "pre_block", true);
		}

		if (GUI.Button(new Rect(500, 360, 120, 25), "pre_attack"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "pre_attack", true);
		}

		if (GUI.Button(new Rect(500, 400, 120, 25), "die"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "die", true);
		}
	}
}
