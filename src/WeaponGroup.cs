using UnityEngine;

/// <summary>
/// The hero's weapons: their speed and damage multipliers, and the sprites flipped on each attack,
/// so one swing goes one way and the next the other.
/// </summary>
public class WeaponGroup : MonoBehaviour {

	public static WeaponGroup instance;

	public float speedMultiplicator = 1;
	public float damageMultiplicator = 1;

	public Transform[] weaponSprites = new Transform[0];

	void Awake() {
		instance = this;
	}

	public void OnPlayerAttack() {
		for (int i = 0; i < weaponSprites.Length; i++) {
			Vector3 scale = weaponSprites[i].localScale;
			scale.x = -scale.x;
			weaponSprites[i].localScale = scale;
		}
	}
}
