/*
 * Fits a set of tk2d cameras to a target aspect ratio by shrinking their viewport rect. A window
 * narrower than the target gets bars above and below, and a wider one gets bars at the sides.
 * Awake publishes the instance and resets every camera to the full screen with zoom 1; Start2 sets
 * the target and applies the fit.
 */
using UnityEngine;

public class FixAspectRation : MonoBehaviour {

    public static FixAspectRation instance;
    public tk2dCamera[] cameraList;
    [ReadOnly] [SerializeField]
	public float windowaspect;
	
	public Camera camRationRef;
	
	public float scaleheight;
	
    public Rect newRect;
	public float targetaspect = 16.0f / 9.0f;
	
	
	void Awake()
	{
        instance = this;
        ResetRatio();
	}
	
	public void Start2 (float p_targetaspect) {
		
		targetaspect = p_targetaspect;
		Start3();
	}
	
	public void ResetRatio()
	{
        for (int i = 0; i < cameraList.Length; i++)
        {
            cameraList[i].CameraSettings.rect = new Rect(0, 0, 1, 1);
            cameraList[i].ZoomFactorInGame = 1;
            cameraList[i].ZoomFactorLayout = 1;
            cameraList[i].ZoomFactor = 1;
        }
	}
	
	[EasyEditor.Inspector]
	public void Start3 () {
		
		Debug.Log("(float)Screen.width : " + (float)Screen.width);
        Debug.Log("(float)Screen.height : " + (float)Screen.height);
		
		windowaspect = camRationRef.aspect;
        Debug.Log("windowaspect : " + windowaspect);

        // Ratio of the reference camera's aspect to the target; a value below 1 means the window
        // is narrower than the target.
        scaleheight = windowaspect / targetaspect;
        Debug.Log("scaleheight : " + scaleheight);

        if (scaleheight < 1.0f)
        {
            newRect = cameraList[0].CameraSettings.rect;

            newRect.width = 1.0f;
            newRect.height = scaleheight;
            newRect.x = 0;
            // For example, a 16/9 target (about 1.778) on a 1.6 window gives scaleheight 0.9, so
            // the height is 0.9, centred at y 0.05.
            newRect.y = (1.0f - scaleheight) / 2.0f;
            for (int i = 0; i < cameraList.Length; i++)
            {
                cameraList[i].CameraSettings.rect = newRect;
            }


        }
        else // add pillarbox
        {
            float scalewidth = 1.0f / scaleheight;

            Rect rect = cameraList[0].CameraSettings.rect;
            rect.width = scalewidth;
            rect.height = 1.0f;
            // For example, a 2.0 window gives scaleheight 1.125, so the width is about 0.889,
            // centred at x about 0.056.
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;
            for (int i = 0; i < cameraList.Length; i++)
            {
                cameraList[i].CameraSettings.rect = rect;
            }
        }
        UpdateCameraMatrix();
	}
    public void UpdateCameraMatrix()
    {
    }
}
