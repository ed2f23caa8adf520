// Stand-in for tk2d's UI parts: layouts with bounds, scrollable area, progress bar, scrollbar, demo base.
using UnityEngine;

public class tk2dUILayout : MonoBehaviour {
	// Local corners of the layout, given by the scene.
	public Vector3 bMin;
	public Vector3 bMax;

	public Vector3 GetMinBounds() {
		return bMin;
	}

	public Vector3 GetMaxBounds() {
		return bMax;
	}
}

public class tk2dUIScrollableArea : MonoBehaviour {
	public GameObject contentContainer;
	public float ContentLength { get; set; }
}

public class tk2dUIProgressBar : MonoBehaviour {
	public float Value { get; set; }
}

public class tk2dUIScrollbar : MonoBehaviour {
}

public class tk2dUIBaseDemoController : MonoBehaviour {
	protected void DoSetActive(Transform t, bool state) {
		t.gameObject.SetActive(state);
	}
}
