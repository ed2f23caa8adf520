using System.Collections;
using UnityEngine;

/// <summary>
/// Captures the screen (or a part of it) and hands it with a message to the device's share sheet.
/// </summary>
public class SocNetShareManager : MonoBehaviour {

	public string message = "Look how far I ran!";
	public string badgeMessage = "New badge: ";

	private static SocNetShareManager s_Instance = null;
	/// <summary>
	/// The scene's manager; if there is none, one with the default messages is created.
	/// </summary>
	public static SocNetShareManager instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(SocNetShareManager)) as SocNetShareManager;
			}
			if (s_Instance == null) {
				var obj = new GameObject("SocNetShareManager");
				s_Instance = obj.AddComponent(typeof(SocNetShareManager)) as SocNetShareManager;
			}
			return s_Instance;
		}
	}

	public void ShareImg() {
		StartCoroutine(Share(ScreenRect(), message));
	}

	public void ShareImgOnPause() {
		StartCoroutine(Share(ScreenRect(), message));
	}

	public void ShareImgBadge() {
		StartCoroutine(Share(ScreenRect(), badgeMessage + ShareBadgeBt.badgeToShareName));
	}

	public void ShareImg2(Rect rect) {
		StartCoroutine(Share(rect, message));
	}

	static Rect ScreenRect() {
		return new Rect(0, 0, Screen.width, Screen.height);
	}

	// The screen can be read only once the frame is drawn.
	IEnumerator Share(Rect rect, string p_message) {
		yield return new WaitForEndOfFrame();
		Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		tex.ReadPixels(rect, 0, 0);
		tex.Apply();
		ShareSheet.Share(tex, p_message);
	}
}
