/*
 * Drives a Spine skeleton on the same object from an on-screen button panel. Each button puts one
 * animation on track 0 with its own speed, and animation events are logged. Every time an
 * animation starts, the skeleton is first reset to its setup pose.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class HeroCharacterManager : MonoBehaviour
{
	public GameObject Axe;
	public GameObject Sword;

	SkeletonAnimation anim;

	void Start()
	{
		anim = GetComponent<SkeletonAnimation>();
		// Resetting at each entry start keeps bone and slot values keyed by the previous animation
		// from leaking into one that does not key them.
		anim.state.Start += (a, b) =>
		 {
			 SetToSetupPose();
		 };
		anim.state.Event += OnEvent;
	}

	public void SetToSetupPose()
	{
		Debug.Log("RESET");
		anim.skeleton.SetToSetupPose();
	}

	void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		Debug.Log("HERO OnEvent : " + e.Data.Name);

		if (e.Data.Name == "hit_start")
		{
			Debug.Log("hit_start");
		}

		if (e.Data.Name == "hit_end")
		{
			Debug.Log("hit_end");
		}
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(150, 40, 120, 45), "Switch Weapon"))
		{
			SwitchWeapon();
		}

		if (GUI.Button(new Rect(20, 40, 120, 25), "hero_run"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "hero_run", true);
		}

		if (GUI.Button(new Rect(20, 80, 120, 25), "hero_attack"))
		{
			// Attack alone plays at 1.7 speed and only once; every other button sets the speed
			// back to 1 and loops.
			anim.timeScale = 1.7f;
			anim.state.SetAnimation(0, "hero_attack", false);
		}

		if (GUI.Button(new Rect(20, 120, 120, 25), "hero_block"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "hero_block", true);
		}

		if (GUI.Button(new Rect(20, 160, 120, 25), "hero_air_attack"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "hero_air_attack", true);
		}

		if (GUI.Button(new Rect(20, 200, 120, 25), "hero_die"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "hero_die", true);
		}

		if (GUI.Button(new Rect(20, 240, 120, 25), "hero_fall"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "hero_fall", true);
		}

		if (GUI.Button(new Rect(20, 280, 120, 25), "hero_idle"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "hero_idle", true);
		}

		if (GUI.Button(new Rect(20, 320, 120, 25), "hero_jump"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "hero_jump", true);
		}

		if (GUI.Button(new Rect(20, 360, 120, 25), "hero_roll"))
		{
			anim.timeScale = 1;
			anim.state.SetAnimation(0, "hero_roll_2", true);
		}
	}

	/// <summary>
	/// If the axe is shown, it is swapped for the sword. In any other state, including both hidden,
	/// the axe ends up shown and the sword hidden.
	/// </summary>
	public void SwitchWeapon()
	{
		if (Axe.activeSelf)
		{
			Axe.SetActive(false);
			Sword.SetActive(true);
		}
		else
		{
			Sword.SetActive(false);
			Axe.SetActive(true);
		}
	}
}
