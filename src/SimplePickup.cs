/*
 * Declares only MagicType, whose first member NA is its default.
 */
using UnityEngine;

public class SimplePickup : MonoBehaviour {

	public enum MagicType { NA, magicFire, magicBlue, magicYellow }
}
