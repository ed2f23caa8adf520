// Stand-in for the device's share sheet: logs the image and message it is handed.
using UnityEngine;

public static class ShareSheet {

	public static void Share(Texture2D image, string message) {
		Debug.Log("[ShareSheet] share \"" + message + "\" with an image of " + image.width + "x" + image.height);
	}
}
