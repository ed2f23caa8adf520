using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>The promo screen, against the server stand-in on a free loopback port.</summary>
public class PromoTests : Play
{
	/// <summary>
	/// CallerFilePath is filled in at compile time with this file's path, so the folder resolves as
	/// tests/../stubs/ScoresServer/data whatever the working directory is.
	/// </summary>
	static string Data([CallerFilePath] string here = "")
	{
		return Path.Combine(Path.GetDirectoryName(here), "..", "stubs", "ScoresServer", "data");
	}

	static PromoScrollItem[] Rows()
	{
		return Scene1.promoList.manualScrollableArea.contentContainer.transform.GetComponentsInChildren<PromoScrollItem>();
	}

	static tk2dSprite Banner(PromoScrollItem row)
	{
		return row.parentSprite.GetChild(0).GetComponent<tk2dSprite>();
	}

	static bool SwapperShows(int value)
	{
		return Scene1.ui.melrifenScreen.transform.Find("promoSwapper" + value).GetChild(0).gameObject.activeSelf;
	}

	[Fact]
	public void PromoScreenListsTheServersPromosAndOpensTheirLinks()
	{
		Serve(Data());
		string first = Do("wait 1", "click UI_Manager MelrifenScreenBtClick", "wait 1.5");
		Assert.Equal(1, Count(first, "promos/promo.xml loaded"));
		// InRange places the first image's log line after the XML's and before the second image's.
		// That means the list is parsed before either image is fetched, and the images arrive in
		// order.
		Assert.InRange(first.IndexOf("promos/promo1.png loaded"), first.IndexOf("promo.xml loaded"), first.IndexOf("promos/promo2.png loaded"));
		Assert.Equal(1, AppManager.GetPlayerPref_int(PromoCom.IS_PROMO_ORDER_TIME_PlayerPrefName));
		Assert.True(SwapperShows(1));
		Assert.False(SwapperShows(0));
		Assert.Equal(new[] { "https://promo.example/one", "https://promo.example/two" }, Rows().Select(r => r.link));
		// Every row ends fully opaque, background and banner alike, with the banner's x scale at
		// 5.1/8, that is 0.6375.
		Assert.All(Rows(), r => Assert.Equal(new[] { 1f, 1f, 5.1f / 8 }, new[] { r.bgbox.color.a, Banner(r).color.a, Banner(r).scale.x }));
		Assert.False(Scene1.promoList.loadingMsg.activeSelf);

		string link = Do("click promoItem(Clone) GotoLink");
		Assert.Contains("outboundClick_promo {btName=promo_promo_one, url=https://promo.example/one}", link);
		Assert.Contains("OpenURL: https://promo.example/one", link);

		// Escape on a menu reloads the level; the next visit is built from the parsed list and the texture cache,
		// and a row loaded once the screen shows fades in.
		string again = Do("key Escape", "wait 0.5", "click UI_Manager MelrifenScreenBtClick", "wait 0.5");
		Assert.DoesNotContain("[LeanLoader]", again);
		// The second banner is caught mid-fade, neither transparent nor full, half a second after
		// the screen shows.
		Assert.InRange(Banner(Rows()[1]).color.a, 0.05f, 0.95f);
		Do("wait 1.5");
		Assert.Equal(1f, Banner(Rows()[1]).color.a);
	}

	[Fact]
	public void OfflineShowsTheOtherPanelAndTheDefaultOrderMessageAfter5s()
	{
		Offline();
		// The wait ends 4.5 s after the click, short of the 5 s mark, so swapper 1 is still hidden
		// here; the next second passes 5 s.
		string output = Do("wait 1", "click UI_Manager MelrifenScreenBtClick", "wait 4.5");
		Assert.DoesNotContain("[LeanLoader]", output);
		Assert.True(Scene1.promoList.altLeaderBoard.activeInHierarchy);
		Assert.False(Scene1.promoList.gameObject.activeSelf);
		Assert.False(Scene1.promoList.loadingMsg.activeSelf);
		Assert.False(SwapperShows(1));
		Do("wait 1");
		Assert.True(SwapperShows(1));
		Assert.False(SwapperShows(0));
	}

	// The preload takes the stored order time, or 1 when none is stored; the ready event fires only when the
	// value changes, so the list's own 1 adds an event only after a stored 0.
	[Theory]
	[InlineData(-1, 1, 1)]
	[InlineData(0, 0, 2)]
	public void PreloadOrderTimeDefaultsTo1AndItsEventFiresOnChange(int stored, int preloaded, int events)
	{
		Serve(Data());
		// A stored value of -1 leaves the preference unset.
		if (stored >= 0) AppManager.SetPlayerPref_int(PromoCom.IS_PROMO_ORDER_TIME_PlayerPrefName, stored);
		Scene1.ui.isPreloadPromo = true;
		int fired = 0;
		GlobalEventManager.AddListener("ON_IS_PROMO_TIME_READY", () => fired++, Scene1.ui);
		// This short wait lets the preload read the preference before the screen is ever visited.
		string output = Do("wait 0.02");
		Assert.Equal(preloaded, Scene1.ui.isPromoOrderTime);
		output += Do("wait 1", "click UI_Manager MelrifenScreenBtClick", "wait 1.5");
		Assert.Equal(1, Count(output, "promos/promo.xml loaded"));
		Assert.Equal(1, Scene1.ui.isPromoOrderTime);
		// Tracing the two cases: with nothing stored, the preload gives 1 and the list's 1 changes
		// nothing, so there is one event. With a stored 0, the preload gives 0 and the list's 1
		// raises a second event.
		Assert.Equal(events, fired);
		Assert.Equal(2, Rows().Length);
		Assert.True(SwapperShows(1));
	}

	// Rows stack down one row height (3) apart with the footer after them; a lone promo sits 0.72 lower.
	[Theory]
	[InlineData(1, new[] { -0.72 }, -3.72, 4.72)]
	[InlineData(2, new[] { 0.0, -3.0 }, -6.0, 7.0)]
	public void RowsStackDownAndASinglePromoIsOffset(int items, double[] rowY, double footerY, double length)
	{
		// The temp folder holds one image and an XML repeating the same item the given number of
		// times, so the row count is the only thing that varies.
		string dir = Directory.CreateTempSubdirectory("promos").FullName;
		Directory.CreateDirectory(Path.Combine(dir, "promos"));
		File.Copy(Path.Combine(Data(), "promos", "promo1.png"), Path.Combine(dir, "promos", "promo1.png"));
		string item = "<item><img>promo1.png</img><link>https://promo.example/one</link><name>one</name></item>";
		File.WriteAllText(Path.Combine(dir, "promos", "promo.xml"),
			"<promos><isOrderTime>0</isOrderTime><width>8</width><height>4</height><promo>" + string.Concat(Enumerable.Repeat(item, items)) + "</promo></promos>");
		Serve(dir);
		Do("wait 1", "click UI_Manager MelrifenScreenBtClick", "wait 1.5");
		Assert.Equal(rowY, Rows().Select(r => Math.Round(r.transform.localPosition.y, 3)));
		Assert.Equal(footerY, Math.Round(Scene1.promoList.lastListItem.transform.localPosition.y, 3));
		// In both cases the length is the footer's depth plus 1: 3.72 + 1 and 6 + 1.
		Assert.Equal(length, Math.Round(Scene1.promoList.manualScrollableArea.ContentLength, 3));
		// With isOrderTime 0 in this XML, swapper 0 is the one shown.
		Assert.True(SwapperShows(0));
		Directory.Delete(dir, true);
	}

	[Fact]
	public void WithNoPromoDataTheListIsEmpty()
	{
		Do("wait 1");
		// Clearing the parsed data and calling CreatePromoList directly tests the null case with
		// no server or click.
		GlobalData.xmlPromoData = null;
		Scene1.promoList.CreatePromoList();
		Assert.Empty(Rows());
	}

	[Fact]
	public void TheListIsBuiltOncePerScene()
	{
		Serve(Data());
		// A double click asks for the list twice; leaving and coming back asks for nothing.
		string output = Do("wait 1", "click UI_Manager MelrifenScreenBtClick", "click UI_Manager MelrifenScreenBtClick", "wait 1.5",
			"click UI_Manager OnBackBtClick", "wait 1.5", "click UI_Manager MelrifenScreenBtClick", "wait 1.5");
		Assert.Equal(2, Count(output, "promos/promo.xml loaded"));
		// Both of the double click's requests load the XML, yet the list is built only once, as a
		// single numItem line shows.
		Assert.Equal(1, Count(output, "numItem : 2"));
		Assert.Equal(2, Rows().Length);
		Assert.True(Scene1.ui.melrifenScreen.gameObject.activeSelf);
		Assert.False(Scene1.promoList.loadingMsg.activeSelf);
	}
}
