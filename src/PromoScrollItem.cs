/*
 * Loads a promo image, shows it as a tk2d sprite inside the item, and opens the item's link
 * through UI_Manager when asked. Textures are shared through
 * ScrollPromoController.promoTexStorage, keyed by image path, so an image already fetched by
 * another item is reused instead of downloaded again. A fresh load goes through LeanLoader with
 * its cache off and returns to imageLoaded. InitItem must run before LoadImg, since the path and
 * the w and h used for the sprite rect and scale come from it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class PromoScrollItem : MonoBehaviour {

    public Transform parentSprite;
    public tk2dSprite bgbox;
    public string link = string.Empty;
    public string promoName = "_promoName";
    public string imgPath = "imgPath";

    public bool isImageLoaded;

    public Texture2D tex_debug;
    public GameObject go_debug;

    private int w;
    private int h;

    Action OnLoadingComplete;

    public void InitItem(string p_imgPath, string p_link, string p_name, int p_w, int p_h)
    {
        this.imgPath = p_imgPath;
        this.w = p_w;
        this.h = p_h;
        this.promoName = p_name;
        this.link = p_link;
    }

    public void LoadImg(Action p_callBack = null)
    {
        OnLoadingComplete = p_callBack;

        // When the shared dictionary is first created no lookup is done, so only a texture already
        // set in tex_debug avoids a download.
        if (ScrollPromoController.promoTexStorage == null)
        {
            ScrollPromoController.promoTexStorage = new Dictionary<string, Texture2D>();
        }
        else
        {
            if (ScrollPromoController.promoTexStorage.ContainsKey(imgPath))
            {
                this.tex_debug = ScrollPromoController.promoTexStorage[imgPath];
            }
        }
        if (this.tex_debug != null)
        {
            this.isImageLoaded = true;
            imageLoaded(this.tex_debug);
        }
        else
        {

            LeanLoader.load(imgPath, new LLOptions().setOnLoad(this.imageLoaded).setUseCache(false));
        }
    }

    void imageLoaded(Texture2D tex)
    {
        // Stores the texture only when the path is absent or maps to null, so the first texture
        // cached for a path is kept.
        if (!ScrollPromoController.promoTexStorage.ContainsKey(imgPath) || ScrollPromoController.promoTexStorage[imgPath] == null)
        {
            ScrollPromoController.promoTexStorage[imgPath] = tex;
        }

        GameObject go = tk2dSprite.CreateFromTexture(tex, tk2dSpriteCollectionSize.ForTk2dCamera(), new Rect(0, 0, w, h), new Vector2(0, 0));
        LayoutImg(go);
    }

    private void LayoutImg(GameObject go)
    {
        tk2dSprite sprite = go.GetComponent<tk2dSprite>();
        go.transform.parent = this.parentSprite;
        go.transform.localPosition = new Vector3(-2.82f, 2.1f, 0);

        // Scales the image to a fixed width: a w of 510 gives 0.01 on x and y.
        float scaleImg = 5.1f / w;
        sprite.scale = new Vector3(scaleImg, scaleImg, 0.3f);

        go.GetComponent<Renderer>().sortingLayerName = "UIOverlayPopup_Header";
        sprite.SortingOrder = 150;
        go.layer = this.gameObject.layer;
        
		if (this.gameObject.activeInHierarchy)
        {
            // From() makes the sprite start transparent and fade to its current alpha over 1 s.
            sprite.DOFade(0, 1).From().SetUpdate(true);
            bgbox.DOFade(1, 1.5f).SetUpdate(true);
        }
        else
        {
            // While the item is inactive, the fade is skipped and the background is set fully
            // opaque at once.
            bgbox.DOFade(1, 0).SetUpdate(true);
        }

        if (OnLoadingComplete != null)
        {
            OnLoadingComplete.Invoke();
        }
    }

    public void GotoLink()
    {
        UI_Manager.instance.GoToPromo(link, this.promoName);
    }
    public void OnDestroy()
    {
        if (ScrollPromoController.promoGoStorage != null)
        {
            foreach (string tmp in ScrollPromoController.promoGoStorage.Keys)
            {
                GameObject g = ScrollPromoController.promoGoStorage[tmp];

                if (g !=null)
                {
                    g.transform.parent = null;
                }
            }
        }

    }
}
