// Stand-in for tk2d's camera and camera anchors: zoom and viewport rect drive the Camera beside it.
using UnityEngine;

public class tk2dCameraSettings {
	// The Camera's orthographic size at zoom 1.
	public float orthographicSize = 1;
	public Rect rect = new Rect(0, 0, 1, 1);
}

public class tk2dCamera : MonoBehaviour {
	public tk2dCameraSettings CameraSettings = new tk2dCameraSettings();
	public float ZoomFactor = 1;
	float zoomFactorLayout = 1;
	float zoomFactorInGame = 1;

	public float ZoomFactorLayout {
		get { return zoomFactorLayout; }
		set { zoomFactorLayout = value; ZoomFactor = zoomFactorLayout * zoomFactorInGame; }
	}

	public float ZoomFactorInGame {
		get { return zoomFactorInGame; }
		set { zoomFactorInGame = value; ZoomFactor = zoomFactorLayout * zoomFactorInGame; }
	}

	void Awake() {
		UpdateCamera();
	}

	// Late, so this frame's zoom tweens and rect changes are on screen.
	void LateUpdate() {
		UpdateCamera();
	}

	void UpdateCamera() {
		Camera cam = GetComponent<Camera>();
		cam.orthographicSize = CameraSettings.orthographicSize / ZoomFactor;
		cam.rect = CameraSettings.rect;
	}
}

public class tk2dCameraAnchor : MonoBehaviour {
	public tk2dBaseSprite.Anchor AnchorPoint = tk2dBaseSprite.Anchor.UpperLeft;
	public Camera AnchorCamera;

	void LateUpdate() {
		int a = (int)AnchorPoint;
		float halfHeight = AnchorCamera.orthographicSize;
		float halfWidth = halfHeight * AnchorCamera.aspect;
		Vector3 c = AnchorCamera.transform.position;
		transform.position = new Vector3(c.x + (a % 3 - 1) * halfWidth, c.y + (a / 3 - 1) * halfHeight, transform.position.z);
	}
}
