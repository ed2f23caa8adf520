using UnityEngine;

/// <summary>
/// Shakes the game camera for a moment. The shake is an offset added after every Update and taken
/// away again, so the camera ends where it would be without it, even while it follows the hero.
/// </summary>
public class CameraShaker : MonoBehaviour {

	float strength;
	float duration;
	float timeLeft;
	float sign = 1;
	Vector3 offset;
	Vector3 shakenPosition;

	public static void Shake1a() {
		Shake(0.1f, 0.2f);
	}

	public static void Shake3a() {
		Shake(0.3f, 0.4f);
	}

	static void Shake(float p_strength, float p_duration) {
		Camera cam = AppManager.gameCam;
		if (cam == null) return;

		CameraShaker shaker = cam.GetComponent<CameraShaker>();
		if (shaker == null) {
			shaker = cam.gameObject.AddComponent<CameraShaker>();
		}
		shaker.strength = p_strength;
		shaker.duration = p_duration;
		shaker.timeLeft = p_duration;
	}

	void LateUpdate() {
		// If something else placed the camera since the last frame, its position has no offset in it.
		Vector3 basePosition = transform.position == shakenPosition ? transform.position - offset : transform.position;

		offset = Vector3.zero;
		if (timeLeft > 0) {
			timeLeft -= Time.deltaTime;
			sign = -sign;
			float amount = strength * Mathf.Max(timeLeft, 0) / duration;
			offset = new Vector3(sign * amount, -sign * amount * 0.5f, 0);
		}
		transform.position = basePosition + offset;
		shakenPosition = transform.position;
	}
}
