using UnityEngine;

public static partial class Scene1
{
	public static ScrollPromoController promoList;

	/// <summary>The promo screen: the list of promos from the server, its offline panel and the order-time swappers.</summary>
	static partial void Promos()
	{
		var screen = ui.melrifenScreen.gameObject;
		var listGo = SceneKit.Go("promoList", screen);
		var area = SceneKit.Add<tk2dUIScrollableArea_Ext>(SceneKit.Go("promoScrollArea", listGo));
		area.contentContainer = SceneKit.Go("promoContent", area.gameObject, 0, 3);

		// The row prefab: its banner sprite goes under img, in front of the background box that fades in.
		var row = SceneKit.Go("promoItem", area.contentContainer);
		var rowLayout = PromoLayout(row, 6, 3);
		var bg = Sprite(SceneKit.Go("promoBg", row), "promo_bg", 6, 3);
		bg.color = new Color(1, 1, 1, 0);
		SceneKit.Add<PromoScrollItem>(row, p => { p.bgbox = bg; p.parentSprite = SceneKit.Go("img", row).transform; });

		var footer = SceneKit.Go("promoFooter", area.contentContainer);
		Text(footer, "promoFooter_text", "MORE SOON");
		var offline = SceneKit.Go("promoOffline", screen);
		Text(offline, "promoOffline_text", "NO INTERNET CONNECTION");
		offline.SetActive(false);
		var loading = SceneKit.Go("promoLoading", screen);
		Text(loading, "promoLoading_text", "LOADING...");
		loading.SetActive(false);

		promoList = SceneKit.Add<ScrollPromoController>(listGo, c =>
		{
			c.scrollAxes = ScrollPromoController.Axes.YAxis;
			c.prefabItem = rowLayout;
			c.manualScrollableArea = area;
			c.lastListItem = PromoLayout(footer, 6, 1);
			c.altLeaderBoard = offline;
			c.loadingMsg = loading;
		});
		ui.promoScrollerController = promoList;
		SceneKit.Add<PromoCom>(SceneKit.Go("PromoCom"), p => p.scrollCtrl = promoList);

		// One swapper a value of the order time: order online (1) or find a store (0); the fader flashes when it is known.
		PromoSwapperOf(screen, 1, "promoOrderBt", "ORDER NOW");
		PromoSwapperOf(screen, 0, "promoStoresBt", "FIND A STORE");
		var fader = SceneKit.Go("promoFader", screen);
		Sprite(fader, "promo_glow", 6, 1).color = new Color(1, 1, 1, 0);
		SceneKit.Add<PromoSwapperFader>(fader);
	}

	static tk2dUILayout PromoLayout(GameObject go, float width, float height)
	{
		return SceneKit.Add<tk2dUILayout>(go, l =>
		{
			l.bMin = new Vector3(-width / 2, -height, 0);
			l.bMax = new Vector3(width / 2, 0, 0);
		});
	}

	static void PromoSwapperOf(GameObject screen, int value, string child, string text)
	{
		var go = SceneKit.Go("promoSwapper" + value, screen, 0, -4);
		Text(go, child, text);
		SceneKit.Add<PromoSwapper>(go, s => s.isEnableInt = value);
	}
}
