/*
 * Two buttons loop run_01 or idle_01 on track 0 of this object's Spine skeleton. The skeleton is
 * reset to its setup pose whenever an animation starts.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class TestCharacterManager : MonoBehaviour
{
	SkeletonAnimation anim;

	void Start()
	{
		anim = GetComponent<SkeletonAnimation>();
		anim.state.Start += (a, b) =>
		 {
			 SetToSetupPose();
		 };
	}

	public void SetToSetupPose()
	{
		Debug.Log("RESET");
		anim.skeleton.SetToSetupPose();
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(20, 40, 120, 60), "move animation"))
		{
			Run();
		}

		// The Rotate button plays the idle animation.
		if (GUI.Button(new Rect(20, 80, 120, 60), "Rotate animation"))
		{
			Idle();
		}
	}

	public void Run()
	{
		anim.state.SetAnimation(0, "run_01", true);
	}

	public void Idle()
	{
		anim.state.SetAnimation(0, "idle_01", true);
	}


}
