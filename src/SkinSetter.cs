using UnityEngine;

public class SkinSetter : MonoBehaviour {

	// The enemies' skins.
	public enum Type { Warrior_Main, Knight_Blue, Soldier_Brown }
}
