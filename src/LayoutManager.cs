/*
 * Picks one of two layout profiles from the reference camera's aspect ratio and applies it to the
 * tk2d camera. Each profile sets the layout zoom, then takes one of two routes. It either turns
 * off the camera anchors on the listed header, footer, box, back-button and HUD transforms and
 * pins their local y to fixed values, or it turns those anchors back on and has the
 * FixAspectRation on the same GameObject fit the cameras to the profile's ratio. The selection in
 * Awake also runs from Start and DebugAspect, so it is applied again after startup.
 */
using UnityEngine;

public class LayoutManager : MonoBehaviour {

    private FixAspectRation _fixAspectRation;
    /// <summary>
    /// Fetches the FixAspectRation from this GameObject on first use and keeps it; a component
    /// assigned through the setter is used instead.
    /// </summary>
    public FixAspectRation fixAspectRation{
        get{
            if (_fixAspectRation == null)
            {
                _fixAspectRation = GetComponent<FixAspectRation>();
            }
            return _fixAspectRation;
        }

        set { _fixAspectRation = value; }
    }

    public Camera camRefRatio;
    public tk2dCamera cam;
    
    /// <summary>
    /// Boundary between the two profiles: an aspect up to this value plus 0.01 selects the Nexus
    /// layout, and anything wider selects the GS6 layout.
    /// </summary>
    public float aspectRatioNexus = 1.598f;
    public float aspectRatioGs6 = 1.778f;


    public bool isEnable = true;
    /// <summary>
    /// False selects fixed positions from a LayoutVal; true keeps tk2d anchoring and fits the
    /// camera rect instead.
    /// </summary>
    public bool useHachor = true;
    public tk2dCameraAnchor startScreenCallout;
    public tk2dCameraAnchor startScreenBtList;

    public LayoutVal layoutGS6;
    public LayoutVal layoutNexus;

    [System.Serializable]
    public class LayoutVal
    {
        public float header;
        public float headerBox;
        public float backBt;
        public float footer;
        public float footerCallout;
        public float hud_pause;
        public float hud_score;
        public float topBar;
        public float bottomBar;
        public float zoomFactorLayout;
    }

    public Transform[] headerList;
    public Transform[] footerList;
    public Transform[] footerCalloutList;
    public Transform[] headerBoxList;
    public Transform[] backBtList;
    public Transform hud_pause;
    public Transform hud_score;
    public Transform topBar;
    public Transform bottomBar;

    /// <summary>
    /// Every listed transform, including hud_pause and hud_score, needs a tk2dCameraAnchor, or
    /// GetComponent returns null and the assignment throws. The anchor is disabled before the y is
    /// written so it cannot reposition the object afterwards; x and z are kept.
    /// </summary>
    private void ApplyLayout(LayoutVal p_layoutVal)
    {
        for (int i = 0; i < headerList.Length; i++)
        {
            headerList[i].GetComponent<tk2dCameraAnchor>().enabled = false;
            headerList[i].localPosition = new Vector3(headerList[i].localPosition.x, p_layoutVal.header, headerList[i].localPosition.z);
        }
        for (int i = 0; i < footerList.Length; i++)
        {
            footerList[i].GetComponent<tk2dCameraAnchor>().enabled = false;
            footerList[i].localPosition = new Vector3(footerList[i].localPosition.x, p_layoutVal.footer, footerList[i].localPosition.z);
        }
        for (int i = 0; i < footerCalloutList.Length; i++)
        {
            footerCalloutList[i].GetComponent<tk2dCameraAnchor>().enabled = false;
            footerCalloutList[i].localPosition = new Vector3(footerCalloutList[i].localPosition.x, p_layoutVal.footerCallout, footerCalloutList[i].localPosition.z);
        }
        for (int i = 0; i < headerBoxList.Length; i++)
        {
            headerBoxList[i].GetComponent<tk2dCameraAnchor>().enabled = false;
            headerBoxList[i].localPosition = new Vector3(headerBoxList[i].localPosition.x, p_layoutVal.headerBox, headerBoxList[i].localPosition.z);
        }
        for (int i = 0; i < backBtList.Length; i++)
        {
            backBtList[i].GetComponent<tk2dCameraAnchor>().enabled = false;
            backBtList[i].localPosition = new Vector3(backBtList[i].localPosition.x, p_layoutVal.backBt, backBtList[i].localPosition.z);
        }
        hud_pause.GetComponent<tk2dCameraAnchor>().enabled = false;
        hud_pause.localPosition = new Vector3(hud_pause.localPosition.x, p_layoutVal.hud_pause, hud_pause.localPosition.z);
        hud_score.GetComponent<tk2dCameraAnchor>().enabled = false;
        hud_score.localPosition = new Vector3(hud_score.localPosition.x, p_layoutVal.hud_score, hud_score.localPosition.z);
    }
    /// <summary>
    /// Re-enables the same anchors that ApplyLayout turns off, so anchored mode regains control of
    /// positions after a fixed layout.
    /// </summary>
    private void AddAnchorBack()
    {
        for (int i = 0; i < headerList.Length; i++)
        {
            headerList[i].GetComponent<tk2dCameraAnchor>().enabled = true;
        }
        for (int i = 0; i < footerList.Length; i++)
        {
            footerList[i].GetComponent<tk2dCameraAnchor>().enabled = true;
        }
        for (int i = 0; i < footerCalloutList.Length; i++)
        {
            footerCalloutList[i].GetComponent<tk2dCameraAnchor>().enabled = true;
        }
        for (int i = 0; i < headerBoxList.Length; i++)
        {
            headerBoxList[i].GetComponent<tk2dCameraAnchor>().enabled = true;
        }
        for (int i = 0; i < backBtList.Length; i++)
        {
            backBtList[i].GetComponent<tk2dCameraAnchor>().enabled = true;
        }

        hud_pause.GetComponent<tk2dCameraAnchor>().enabled = true;
        hud_score.GetComponent<tk2dCameraAnchor>().enabled = true;
    }
    [EasyEditor.Inspector]
    public void DebugAspect()
    {
        Debug.Log("Camera.main.aspect : " + Camera.main.aspect);

        Awake();
    }
    void Start()
    {
        Awake();
    }
	void Awake () {
        
        if (!isEnable)
        {
            return;
        }
		
        // Resets the viewport to full screen and the zooms to 1 first, so the aspect read below is
        // not that of an earlier shrunken rect and earlier zooms do not carry over.
        camRefRatio.rect = new Rect(0, 0, 1, 1);
        cam.ZoomFactorLayout = 1;
        cam.ZoomFactorInGame = 1;
        cam.ZoomFactor = 1;

		// For example, 1.6 is at most 1.608, so it selects Nexus; 1.778 selects GS6.
		if (camRefRatio.aspect <= aspectRatioNexus + 0.01)
        {
            // NEXUS
            SetSize_Nexus();
        }
        else
        {
            // GS6
            SetSize_GS6();
        }
    }
    void SetSize_Ratio()
    {
    }
    void SetSize_Nexus()
    {
        Debug.Log("SetSize_Nexus");
        // Clears any previous rect fit before the new zoom and layout are applied.
        fixAspectRation.ResetRatio();
		
		cam.ZoomFactorLayout = layoutNexus.zoomFactorLayout;
        if (!useHachor)
        {
            ApplyLayout(layoutNexus);
        }
        else
        {
            AddAnchorBack();
            fixAspectRation.Start2(aspectRatioNexus);
        }
    }
    void SetSize_GS6()
    {
        fixAspectRation.ResetRatio();
		
		cam.ZoomFactorLayout = layoutGS6.zoomFactorLayout;
        if (!useHachor)
        {
            ApplyLayout(layoutGS6);
        }
        else
        {
            AddAnchorBack();
            fixAspectRation.Start2(aspectRatioGs6);
        }
    }
}
