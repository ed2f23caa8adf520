/*
 * Listens to Spine events on the Hero object's skeleton animation and logs each event name. It
 * also offers a toggle that shows one of two weapon objects and hides the other.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class CharacterManager : MonoBehaviour
{
	public GameObject Axe;
	public GameObject Sword;

	public GameObject Hero;

	void Start()
	{
		SkeletonAnimation anim = Hero.GetComponent<SkeletonAnimation>();
		anim.state.Event += OnEvent;
	}

	void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		Debug.Log(e.Data.Name);

		if (e.Data.Name == "EventTest")
		{
		}
	}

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
