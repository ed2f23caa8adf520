/*
 * Tests that drive the game through the Play base class's scripted commands ("wait", "click",
 * "text", "key", "option") and check the leaderboard, name entry, completion screen and badges.
 * Tests that need the network call Serve, which writes the given entries into a fresh temporary
 * folder's leaderboard.txt and starts the server from it; the others call Offline or neither. Die
 * reaches the end through a short real run, and End skips play by setting the score fields and
 * dispatching the game's end event. The assertions then read the screen name, the stored board
 * file, the objects built under the scrollers and the output that Do returns, which Count
 * searches. Much of what is checked is static game state (GlobalData, the LeaderboardCom flags,
 * player prefs).
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Leaderboard, completion screen and badges, against the server stand-in on a free loopback port.</summary>
public class BoardTests : Play
{
	/// <summary>
	/// Folder made by Serve. It stays null in tests that never call Serve, which is why Dispose
	/// checks it before deleting.
	/// </summary>
	string data;

	/// <summary>The server with its board holding these entries (name TAB score).</summary>
	void Serve(params string[] entries)
	{
		// Each call makes a new uniquely named folder, so no two tests share a board file. With no
		// entries, leaderboard.txt is written empty.
		data = Directory.CreateTempSubdirectory("board").FullName;
		File.WriteAllLines(Path.Combine(data, "leaderboard.txt"), entries);
		// The base. prefix is needed: a plain Serve(data) would bind to this params overload,
		// because C# prefers an applicable method declared in the derived class, and so would
		// recurse.
		base.Serve(data);
	}

	public override void Dispose()
	{
		base.Dispose();
		// Runs after the base cleanup; the delete is recursive, so leaderboard.txt goes with the
		// folder.
		if (data != null) Directory.Delete(data, true);
	}

	string Stored()
	{
		// The whole board file as the server left it. Tests compare it with name TAB score lines,
		// each ending in \n.
		return File.ReadAllText(Path.Combine(data, "leaderboard.txt"));
	}

	/// <summary>A run where a pickup worth these points is taken after 2 s; then the debug key kills the hero, ending the game.</summary>
	static string Die(int pickup, string wait)
	{
		Do("click UI_Manager OnClickStartBt", "wait 2");
		ScoreHUD.AddPoint(pickup);
		// Only this second Do's output is returned, not the start's.
		return Do("key A", wait);
	}

	/// <summary>The game ends with exactly this score, through the game's own event; returns what the wait printed.</summary>
	static string End(int score, string wait)
	{
		Do("wait 1");
		// All three score fields get the same value, so whichever one the end screens read, they
		// see exactly this score.
		GlobalData.scoreVal = ScoreHUD.instance.totalPoint = ScoreHUD.totalPointToDisplay = score;
		GlobalEventManager.DispatchGlobalEvent("NC_GameEnd");
		return Do(wait);
	}

	static string[] Rows()
	{
		// Each row is place, name and score joined by spaces, such as "10 --- 0". Rows under
		// inactive objects are left out, since GetComponentsInChildren skips them.
		return Scene1.ui.loaderBoardScrollerController.manualScrollableArea.contentContainer.transform
			.GetComponentsInChildren<LeaderBoardScrollItem>().Select(r => r.txtPlace.text + " " + r.txtName.text + " " + r.txtScore.text).ToArray();
	}

	static BadgeBoxGroup[] BadgeRows()
	{
		return Scene1.badgeScroller.manualScrollableArea.contentContainer.transform.GetComponentsInChildren<BadgeBoxGroup>();
	}

	[Fact]
	public void AQualifyingScoreEntersItsNameAndTheBoardListsIt()
	{
		Serve();
		Do("wait 1", "click UI_Manager ShowLeaderboard", "wait 2", "click UI_Manager OnBackBtClick", "wait 1");
		Die(123, "wait 4");
		// A qualifying score goes to the name-entry screen, and no zoom tween may still be running
		// there.
		Assert.Equal("leaderboardScreen_ENTER", Screen());
		Assert.Null(ZoomFactorManager.instance.tween);
		string score = GlobalData.scoreVal.ToString();
		// Submit is clicked twice, yet exactly one success response is expected below, so the
		// second click must not send again.
		string submit = Do("text NameInput alexis", "click UI_Manager OnLeaderboardEnterSubmit", "wait 1", "click UI_Manager OnLeaderboardEnterSubmit", "wait 1");
		Assert.Equal(1, Count(submit, "p_response : success"));
		// The stored line holds the name's first three letters upper-cased, with the score as read
		// before submitting.
		Assert.Equal("ALE\t" + score + "\n", Stored());
		Assert.Equal("completionScreen", Screen());

		Do("click UI_Manager ShowLeaderboard", "wait 2");
		Assert.Equal("leaderboardScreen", Screen());
		var rows = Rows();
		// The board always has ten rows; places with no entry read "---" and 0.
		Assert.Equal(10, rows.Length);
		Assert.Equal("1 ALE " + score, rows[0]);
		Assert.Equal("10 --- 0", rows[9]);
		var board = Scene1.ui.loaderBoardScrollerController;
		Assert.False(board.loadingMsg.activeSelf);
		// Ten rows of 0.5 down from 0, then the footer of 1.
		Assert.Equal(new Vector3(0, -5, 0), board.lastListItem.transform.localPosition);
		// 10 × 0.5 = 5 puts the footer at −5, and its length of 1 makes 6.
		Assert.Equal(6, board.manualScrollableArea.ContentLength);

		// A load that fails shows the board loaded before.
		ScoresServer.Stop(server);
		Do("click UI_Manager OnBackBtClick", "wait 1", "click UI_Manager ShowLeaderboard", "wait 2");
		Assert.Equal("1 ALE " + score, Rows()[0]);
		// The loading message is hidden even though this load failed.
		Assert.False(board.loadingMsg.activeSelf);
	}

	[Fact]
	public void ABoardOfFewerThanTenFillsItsRows()
	{
		Serve();
		Do("wait 1", "click UI_Manager ShowLeaderboard", "wait 2");
		var doc = new System.Xml.XmlDocument();
		doc.LoadXml("<board><leaderboard><item><name>ANN</name><score>9</score></item></leaderboard></board>");
		// A one-entry board is put straight into GlobalData and the ready handler is called
		// directly, bypassing the server.
		GlobalData.xmlLeaderboardData = doc.DocumentElement;
		Scene1.ui.OnLeaderboardXmlData_ready();
		Do("wait 1.5");
		Assert.Equal("1 ANN 9", Rows()[0]);
	}

	[Fact]
	public void ASubmitThatFailsStillLeadsToCompletion()
	{
		Serve();
		End(777, "wait 2");
		// The server stops after the end screen's check but before the submit, so only the submit
		// fails.
		ScoresServer.Stop(server);
		Do("text NameInput jo", "click UI_Manager OnLeaderboardEnterSubmit", "wait 1");
		Assert.Equal("completionScreen", Screen());
		Assert.False(LeaderboardCom.IS_SUBMIT_SUCCESS);
		// The failed submit still moves on to completion, and canSubmit stays true.
		Assert.True(Scene1.leaderboardCom.canSubmit);
	}

	[Fact]
	public void TheCompletionCountsUpANewBestAndShowsTheBadgesEarned()
	{
		Offline();
		// Each total is one below its bronze threshold in the tier test below (1000 and 25).
		AppManager.SetPlayerPref_int("scoreDistanceVal_ValTotal", 999);
		AppManager.SetPlayerPref_int("scorePickupVal_ValTotal", 24);
		Die(300, "wait 5");
		Assert.Equal("completionScreen", Screen());
		var s = Scene1.completionScore;
		// The score text is sampled 25 times, 0.1 s apart. More than five distinct values shows
		// that it counts up instead of jumping, and the last value must be the final score.
		var shown = Enumerable.Range(0, 25).Select(i => { Do("wait 0.1"); return s.scoreText.text; }).Distinct().ToList();
		Assert.True(shown.Count > 5);
		Assert.Equal(GlobalData.scoreVal.ToString(), shown.Last());
		Assert.Equal(GlobalData.scoreVal, GlobalData.scoreBestVal);
		Assert.True(s.bestScoreTitle_NEW.activeSelf);
		Assert.False(s.scoreBestText.gameObject.activeSelf);
		// The colour read now and again 0.3 s later must differ, which shows the text blinking.
		Color blink = s.scoreText.color;
		Do("wait 0.3");
		Assert.NotEqual(blink, s.scoreText.color);

		// The stored totals pass the first distance and pickup thresholds, and the new best of 3000 and more the score's.
		Do("wait 1");
		var row = Scene1.completionBadge.badgeList_X3;
		Assert.True(row[0].transform.parent.gameObject.activeSelf);
		Assert.Equal(new[] { "badge_Distance_Bronze", "badge_Pickup_Bronze", "badge_Score_Bronze" }, row.Select(b => b.CurrentSprite.name));
		// Every badge in the row is fully opaque by now.
		Assert.All(row, b => Assert.Equal(1, b.color.a));
		// This single game makes the played count 1.
		Assert.Equal(1, GlobalData.timePlayedValTotal);
	}

	[Fact]
	public void TheBadgesScreenListsTwoARowInTheOrderEarnedAndSharesOne()
	{
		// The stored values record the order earned, 1 first, which is why the expected list reads
		// Boss, Kills, Magic.
		AppManager.SetPlayerPref_int("badge_Magic_Silver", 3);
		AppManager.SetPlayerPref_int("badge_Kills_Bronze", 2);
		AppManager.SetPlayerPref_int("badge_Boss_Gold", 1);
		Do("wait 1", "click UI_Manager BadgeBtClick", "wait 1");
		var rows = BadgeRows();
		Assert.Equal(new[] { "badge_Boss_Gold", "badge_Kills_Bronze", "badge_Magic_Silver" },
			rows.SelectMany(r => new[] { r.badgeBox1, r.badgeBox2 }).Where(b => b.gameObject.activeSelf).Select(b => b.gfx.CurrentSprite.name));
		// Two to a row: Kills sits second in the first row, and Magic starts the second row at x
		// 0.
		Assert.Equal("Kill\n30 enemies", rows[0].badgeBox2.description.text);
		Assert.Equal(0, rows[1].badgeBox1.transform.localPosition.x);
		Assert.False(Scene1.badgeScroller.altContent.activeSelf);
		// Two rows of 3 down from 0, then the footer of 1.
		Assert.Equal(new Vector3(0, -6, 0), Scene1.badgeScroller.lastListItem.transform.localPosition);
		// 2 rows × 3 = 6 puts the footer at −6, and its length of 1 makes 7.
		Assert.Equal(7, Scene1.badgeScroller.manualScrollableArea.ContentLength);

		// Sharing takes the first badge listed, and both the share call and the message show it in
		// the output.
		string share = Do("click shareBadgeBt ShareBadge", "wait 0.1");
		Assert.Contains("share {shareType=Badge, shareVal=badge_Boss_Gold}", share);
		Assert.Contains("New badge: badge_Boss_Gold", share);
	}

	[Fact]
	public void WithNoBadgeTheOtherContentShows()
	{
		Do("wait 1", "click UI_Manager BadgeBtClick", "wait 1");
		// With no badge keys stored, the scroller is switched off and the alternative content is
		// shown.
		Assert.True(Scene1.badgeScroller.altContent.activeInHierarchy);
		Assert.False(Scene1.badgeScroller.gameObject.activeSelf);
	}

	[Fact]
	public void WithThePrefsFileTheBestAndBadgesSurviveARelaunchUntilClearPlayerPrefs()
	{
		string dir = Directory.CreateTempSubdirectory("prefs").FullName;
		// While this variable is set, PlayerPrefs writes every change to the file and loads from
		// it when its store is first read.
		Environment.SetEnvironmentVariable("GAME_PREFS_FILE", Path.Combine(dir, "prefs.json"));
		try
		{
			Offline();
			End(34, "wait 5");
			AppManager.SetPlayerPref_int("badge_Boss_Gold", 1);
			// The second Offline stands for the relaunch, so the best of 34 must come back from
			// the file.
			Offline();
			Assert.Equal(34, GlobalData.scoreBestVal);
			Do("wait 1", "click UI_Manager BadgeBtClick", "wait 1");
			Assert.Equal("badge_Boss_Gold", BadgeRows()[0].badgeBox1.gfx.CurrentSprite.name);

			Do("option ClearPlayerPrefs");
			Offline();
			// After ClearPlayerPrefs, the next launch reads a best of 0.
			Assert.Equal(0, GlobalData.scoreBestVal);
		}
		finally
		{
			// Unset in finally so that later tests keep their prefs in memory, even when an
			// assertion here fails.
			Environment.SetEnvironmentVariable("GAME_PREFS_FILE", null);
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void ASecondOfflineGameEndAfterAnInPlaceRestartShowsTheCompletionAndLiftsTheFade()
	{
		Offline();
		// The first end gets 8 s to play out before the in-place restart; the second needs only 4.
		End(34, "wait 8");
		Do("click UI_Manager OnClickStartBt", "wait 2");
		End(35, "wait 4");
		Assert.Equal("completionScreen", Screen());
		// Alpha 0 means the black fader no longer covers the completion screen.
		Assert.Equal(0, Scene1.blackFader.color.a);
	}

	[Fact]
	public void OnlyAScoreAboveTheTenthEntersItsName()
	{
		// Ten entries of 2000 fill the board. A score equal to the tenth does not qualify, so the
		// name screen is skipped.
		Serve(Enumerable.Repeat("BOB\t2000", 10).ToArray());
		End(2000, "wait 2");
		Assert.Equal("completionScreen", Screen());
		Assert.False(LeaderboardCom.CAN_ENTER);
	}

	[Fact]
	public void TheNameIsItsFirstThreeLettersUpperCasedWithAKeyTheServerAccepts()
	{
		Serve();
		End(777, "wait 2");
		Do("text NameInput jo", "click UI_Manager OnLeaderboardEnterSubmit", "wait 1");
		// A two-letter name is kept whole; "first three letters" means at most three.
		Assert.Equal("JO\t777\n", Stored());
		Assert.True(LeaderboardCom.IS_SUBMIT_SUCCESS);
	}

	[Fact]
	public void TheKeyIsTheLowerCaseHexSha256()
	{
		Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Encryption.Sha256("abc"));
	}

	[Fact]
	public void AStoppedServerIsTriedThreeTimesThenTheMessageLeadsToCompletion()
	{
		Serve();
		ScoresServer.Stop(server);
		// 0.2 s is enough for all three failed tries and the single message counted below.
		string log = End(900, "wait 0.2");
		Assert.Equal(3, Count(log, "OnCheckIfCanEnterError"));
		Assert.Equal(1, Count(log, "ShowMSG"));
		Assert.True(Scene1.leaderboardCom.errorMSG.gameObject.activeSelf);
		log = Do("wait 8");
		// The check reports exactly once, after the message closes.
		Assert.Equal(1, Count(log, "OnLeaderboardCanEnter_ready :"));
		Assert.Equal("completionScreen", Screen());
		Assert.False(Scene1.leaderboardCom.errorMSG.gameObject.activeSelf);

		// The next check gets its three tries again.
		Scene1.leaderboardCom.CheckIfCanEnter(900);
		log = Do("wait 0.2");
		Assert.Equal(3, Count(log, "OnCheckIfCanEnterError"));
		Assert.Equal(1, Count(log, "ShowMSG"));
	}

	[Fact]
	public void ACheckLeftUnansweredGivesUpAfterSixSeconds()
	{
		Serve();
		bool answered = false;
		Do("wait 1");
		// The callback records that the check did answer, even if only by giving up.
		Scene1.leaderboardCom.CheckIfCanEnter(100, () => answered = true);
		// The board's load takes over the loader the check shares, so the check's answer never comes.
		Scene1.leaderboardCom.LoadXML();
		Assert.DoesNotContain("ShowMSG", Do("wait 5.9"));
		// No message by 5.9 s, one by 6.1 s: that is the six-second limit.
		Assert.Contains("ShowMSG", Do("wait 0.2"));
		Do("wait 3");
		Assert.True(answered);
		// After giving up, the callback has run and CAN_ENTER is false.
		Assert.False(LeaderboardCom.CAN_ENTER);

		// The next check has the whole six seconds again.
		Scene1.leaderboardCom.CheckIfCanEnter(100);
		Scene1.leaderboardCom.LoadXML();
		Assert.DoesNotContain("ShowMSG", Do("wait 5.9"));
		Assert.Contains("ShowMSG", Do("wait 0.2"));
	}

	[Fact]
	public void OfflineTheOtherBoardShows()
	{
		Offline();
		Do("wait 1", "click UI_Manager ShowLeaderboard", "wait 1");
		Assert.Equal("leaderboardScreen", Screen());
		Assert.True(Scene1.ui.loaderBoardScrollerController.altLeaderBoard.activeInHierarchy);
		Assert.False(Scene1.ui.loaderBoardScrollerController.gameObject.activeSelf);
		// Offline, the scroller itself is off and no loading message is shown.
		Assert.False(Scene1.ui.loaderBoardScrollerController.loadingMsg.activeInHierarchy);
	}

	[Theory]
	[InlineData(200, 100, "500")]
	[InlineData(5000, 3000, "5000")]
	public void WithoutANewBestTheBestOfAtLeast500SlidesIn(int best, int score, string shown)
	{
		Offline();
		AppManager.SetPlayerPref_int("scoreBestVal", best);
		End(score, "wait 8");
		var s = Scene1.completionScore;
		Assert.Equal(shown, s.scoreBestText.text);
		Assert.True(s.scoreBestText.gameObject.activeSelf);
		// The best slides in to x 3, and the score moves aside to −3.
		Assert.Equal(3, s.scoreBestText.transform.localPosition.x);
		Assert.Equal(-3, s.scoreText.transform.localPosition.x);
		Assert.False(s.bestScoreTitle_NEW.activeSelf);
		// No new best, so the stored best is unchanged.
		Assert.Equal(best, GlobalData.scoreBestVal);
	}

	[Fact]
	public void ABetterScoreAloneIsANewBest()
	{
		GlobalData.scoreVal = 900;
		Assert.True(GlobalData.CheckIfIsNewHighSCore());
		// The first check with 900 records it as the best, so the same score again is not new. 800
		// is lower and leaves 900.
		Assert.False(GlobalData.CheckIfIsNewHighSCore());
		GlobalData.scoreVal = 800;
		Assert.False(GlobalData.CheckIfIsNewHighSCore());
		Assert.Equal(900, GlobalData.scoreBestVal);
	}

	[Theory]
	[InlineData("CheckIfDistanceReward", "Distance", 1000, 5000, 20000)]
	[InlineData("CheckIfPickupReward", "Pickup", 25, 100, 500)]
	[InlineData("CheckIfKillReward", "Kills", 30, 100, 500)]
	[InlineData("CheckINumBossReward", "Boss", 1, 3, 10)]
	[InlineData("CheckIWeaponReward", "Weapons", 10, 25, 50)]
	[InlineData("CheckIMagicReward", "Magic", 10, 50, 100)]
	[InlineData("CheckINumGamePlayedReward", "TimesPlayed", 10, 50, 100)]
	[InlineData("CheckIBigScoreReward", "Score", 2000, 10000, 50000)]
	public void EachTierIsEarnedOnceAtItsThreshold(string check, string kind, int bronze, int silver, int gold)
	{
		// Calls the named public static check on GlobalData by reflection with a total. It gets
		// back the badge name, or "" when nothing new is earned.
		Func<int, string> earned = total => (string)typeof(GlobalData).GetMethod(check).Invoke(null, new object[] { total });
		string badge = "badge_" + kind + "_";
		// With Distance, for example: 999 earns nothing, 1000 earns Bronze, 4999 earns nothing
		// because Bronze is taken, and 20000 passes Silver and Gold at once.
		Assert.Equal("", earned(bronze - 1));
		Assert.Equal(badge + "Bronze", earned(bronze));
		Assert.Equal("", earned(silver - 1));
		// A total past two tiers at once earns both and names the higher.
		Assert.Equal(badge + "Gold", earned(gold));
		Assert.Equal("", earned(gold));
		// The tiers hold 1, 2 and 3, numbering them in the order earned, even where two are earned
		// in one call.
		Assert.Equal(new[] { 1, 2, 3 }, new[] { "Bronze", "Silver", "Gold" }.Select(t => AppManager.GetPlayerPref_int(badge + t)));
	}

	[Fact]
	public void SortByTickOrdersTheNamesByTheirTicks()
	{
		var names = new System.Collections.Generic.List<string> { "a", "b", "c", "d" };
		// Sorting by ascending tick: b has 1, d has 2, c has 5 and a has 9.
		Assert.Equal(new[] { "b", "d", "c", "a" }, ArrayUtil.SortByTick(names, new System.Collections.Generic.List<int> { 9, 1, 5, 2 }));
	}
}
