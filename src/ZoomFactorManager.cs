/*
 * Animates the in-game zoom of a tk2d camera with DOTween and mirrors it onto an optional second
 * camera. Fade tweens the ZoomFactorInGame field, and each tween step calls Update2 to push that
 * field onto the cameras.
 */
using UnityEngine;
using DG.Tweening;

public class ZoomFactorManager: MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null until this object's Start has run.
    /// </summary>
    public static ZoomFactorManager instance;
    public tk2dCamera tk2dCam;
    public tk2dCamera tk2dCam_2;

    public float zoomFactor
    {
        get { return tk2dCam.ZoomFactor; }
    }
    public float ZoomFactorInGame;


    public Tween tween;

    public void ClearTween() {
        if (tween != null)
        {
            tween.Kill();
            tween = null;
        }
    }



    void Awake()
    {
     
    }


    /// <summary>
    /// Overwrites tween without killing an earlier one, so ClearTween kills only the latest tween.
    /// </summary>
    public void Fade (float val , float time = 1f , Ease ease = Ease.Linear )
    {
        tween = DOTween.To(()=> ZoomFactorInGame, x=> ZoomFactorInGame = x, val, time).SetEase(ease).OnUpdate(Update2);
    }


    // Use this for initialization
    void Start () {
        instance = this;

        ZoomFactorInGame = tk2dCam.ZoomFactorInGame;
    }


    /// <summary>
    /// Because it is not named Update, Unity doesn't call it every frame; it runs only as the
    /// tween's OnUpdate callback.
    /// </summary>
    void Update2() {
        tk2dCam.ZoomFactorInGame = ZoomFactorInGame;

        if (tk2dCam_2)
        {
            tk2dCam_2.ZoomFactorInGame = tk2dCam.ZoomFactorInGame;
        }
    }
}
