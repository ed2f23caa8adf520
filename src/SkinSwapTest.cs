/*
 * Starts the skeleton with a skin name picked at random from list.
 */
using UnityEngine;
using Spine.Unity;

public class SkinSwapTest : MonoBehaviour {

	public string[] list = new string[] {"Warrior_Main", "Knight_Blue", "Soldier_Brown"};
	public string picked = string.Empty;

	// Use this for initialization
	void Start () {
		// The upper bound is exclusive, giving an index from 0 to Length - 1.
		int random = Random.Range( 0 , list.Length );
		picked = list[random];
		gameObject.GetComponent<SkeletonAnimation>().initialSkinName = picked;
		gameObject.GetComponent<SkeletonAnimation>().Reset();
	}

}
