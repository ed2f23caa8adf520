using System.Collections;
using UnityEngine;

public static class CoroutineUtil {

	/// <summary>
	/// Waits on real time, so it also ends while the game is paused; an infinite time never ends.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time) {
		float end = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < end) {
			yield return null;
		}
	}
}
