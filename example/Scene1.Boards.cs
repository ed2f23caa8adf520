/*
 * Builds Scene1's name-entry, leaderboard, completion and badge screens from placeholder objects,
 * filling each controller's fields in the callback given to SceneKit.Add. Boards fills
 * badgeSprites first, because BadgeSprite, called through BadgeRow and BadgeBoxOf, reads that
 * field when it runs. TextAt, Layout and ScrollArea handle placement, boxes and scrolling for both
 * lists.
 */
using UnityEngine;

/// <summary>Scene 1's leaderboard, completion and badge screens.</summary>
public static partial class Scene1
{
	public static CompletionScore completionScore;
	public static CompletionBadge completionBadge;
	public static ScrollBadgeController badgeScroller;

	/// <summary>The badge sprites: a locked one, then every badge by its name.</summary>
	static tk2dSpriteCollectionData badgeSprites;

	static partial void Boards()
	{
		// Index 0 is badge_locked, then each kind in Bronze, Silver, Gold order, 25 definitions in
		// all; badge_Distance_Silver, for one, sits at 1 + 1 × 3 + 1 = 5.
		badgeSprites = new tk2dSpriteCollectionData();
		var definitions = new System.Collections.Generic.List<tk2dSpriteDefinition> { new tk2dSpriteDefinition { name = "badge_locked", size = new Vector2(2, 2) } };
		foreach (var kind in new[] { "Boss", "Distance", "Kills", "Magic", "Score", "Pickup", "TimesPlayed", "Weapons" })
			foreach (var tier in new[] { "Bronze", "Silver", "Gold" })
				definitions.Add(new tk2dSpriteDefinition { name = "badge_" + kind + "_" + tier, size = new Vector2(2, 2) });
		badgeSprites.spriteDefinitions = definitions.ToArray();

		// Name entry.
		var enter = ui.leaderboardScreen_ENTER.gameObject;
		TextAt(enter, "enterTitle", "NEW HIGH SCORE! ENTER YOUR NAME", 0, 3);
		ui.submitInputhName = TextAt(enter, "NameInput", "", 0, 1);
		var submit = Button(enter, "submitBt");
		submit.transform.localPosition = new Vector3(0, -2, 0);
		// SkipOrEnter goes on the button's ENTER text, not on the button object.
		SceneKit.Add<SkipOrEnter>(Text(submit, "skipOrEnter", "ENTER").gameObject);

		// The list of ten, its footer, the offline board and the loading message.
		var board = ui.leaderboardScreen.gameObject;
		var list = SceneKit.Go("LeaderboardList", board, 0, 3);
		var area = ScrollArea(list);
		// The row is the item template: 8 by 0.5 gives a box from (-4, -0.25) to (4, 0.25),
		// holding the place, name and score texts at x -3, 0 and 3 made in the callback below.
		var row = Layout(area.contentContainer, "leaderboardRow", 8, 0.5f);
		SceneKit.Add<LeaderBoardScrollItem>(row.gameObject, i =>
		{
			i.txtPlace = TextAt(row.gameObject, "txtPlace", "", -3, 0);
			i.txtName = TextAt(row.gameObject, "txtName", "", 0, 0);
			i.txtScore = TextAt(row.gameObject, "txtScore", "", 3, 0);
		});
		var offline = SceneKit.Go("OfflineBoard", board);
		Text(offline, "offlineMsg", "Connect to the internet to see the leaderboard");
		offline.SetActive(false);
		// The offline board starts hidden and is handed over as the alternative; the footer is
		// made in the same content container as the rows.
		ui.loaderBoardScrollerController = SceneKit.Add<LoaderBoardScrollerController>(list, c =>
		{
			c.prefabItem = row;
			c.manualScrollableArea = area;
			c.lastListItem = Layout(area.contentContainer, "leaderboardFooter", 8, 1);
			c.altLeaderBoard = offline;
			c.loadingMsg = Text(board, "loadingMsg", "Loading...").gameObject;
		});
		var back = SceneKit.Go("BckBtLeaderBoard", board, -8, 5);
		SceneKit.Add<BckBtLeaderBoard>(back, b =>
		{
			b.bt_onStart = Button(back, "bt_onStart");
			b.bt_onAfter = Button(back, "bt_onAfter");
		});

		// Completion: the score, the best, their titles and guide, then the badges earned.
		var done = SceneKit.Go("Completion", ui.completionScreen.gameObject);
		var score = SceneKit.Go("ScoreGroup", done);
		var badgePart = SceneKit.Go("BadgePart", done);
		// CompletionScore sits on Completion and CompletionBadge on the badge part, and each gets
		// the other's group.
		completionScore = SceneKit.Add<CompletionScore>(done, s =>
		{
			s.scoreText = TextAt(score, "scoreText", "0", -3, 0);
			s.scoreBestText = TextAt(score, "scoreBestText", "", 3, 0);
			s.scoreTitle = TextAt(score, "scoreTitle", "SCORE", -3, 1).gameObject;
			s.bestScoreTitle = TextAt(score, "bestScoreTitle", "BEST", 3, 1).gameObject;
			s.bestScoreTitle_NEW = TextAt(score, "bestScoreTitle_NEW", "NEW BEST SCORE", 0, 2).gameObject;
			s.scoreGuide_layout = SceneKit.Go("scoreGuide_layout", score);
			s.badgePart = badgePart;
		});
		var badges = SceneKit.Go("BadgeGroup", badgePart, 0, -1);
		completionBadge = SceneKit.Add<CompletionBadge>(badgePart, b =>
		{
			b.badgeGroup = badges;
			b.scoreGuide = SceneKit.Go("scoreGuide", badgePart, 0, 2);
			b.score = score;
			// X1 holds one sprite, X2 two and X3 three.
			b.badgeList_X1 = BadgeRow(badges, "X1", 1);
			b.badgeList_X2 = BadgeRow(badges, "X2", 2);
			b.badgeList_X3 = BadgeRow(badges, "X3", 3);
		});
		// Only the score group shows at first; the badge part starts hidden.
		badgePart.SetActive(false);

		// The badges screen: rows of two badges, or the other content when none is earned.
		var badgeScreen = ui.badge.gameObject;
		var badgeList = SceneKit.Go("BadgeList", badgeScreen, 0, 3);
		var badgeArea = ScrollArea(badgeList);
		// Each badge row is 10 by 3, a box from (-5, -1.5) to (5, 1.5), with its two boxes at x
		// -2.7 and 2.7.
		var group = Layout(badgeArea.contentContainer, "badgeRow", 10, 3);
		SceneKit.Add<BadgeBoxGroup>(group.gameObject, g =>
		{
			g.badgeBox1 = BadgeBoxOf(group.gameObject, "badgeBox1", -2.7f);
			g.badgeBox2 = BadgeBoxOf(group.gameObject, "badgeBox2", 2.7f);
		});
		var none = SceneKit.Go("NoBadge", badgeScreen);
		Text(none, "noBadgeMsg", "Play to earn badges");
		none.SetActive(false);
		badgeScroller = SceneKit.Add<ScrollBadgeController>(badgeList, c =>
		{
			c.prefabItem = group;
			c.manualScrollableArea = badgeArea;
			c.lastListItem = Layout(badgeArea.contentContainer, "badgeFooter", 10, 1);
			c.altContent = none;
		});
	}

	static tk2dTextMesh TextAt(GameObject parent, string name, string text, float x, float y)
	{
		var t = Text(parent, name, text);
		t.transform.localPosition = new Vector3(x, y, 0);
		return t;
	}

	static tk2dUIScrollableArea_Ext ScrollArea(GameObject go)
	{
		// Content is made in the callback and set as contentContainer; the rows and footers are
		// later built under it.
		return SceneKit.Add<tk2dUIScrollableArea_Ext>(go, a => a.contentContainer = SceneKit.Go("Content", go));
	}

	/// <summary>A UI layout centred on its object, width × height.</summary>
	static tk2dUILayout Layout(GameObject parent, string name, float width, float height)
	{
		return SceneKit.Add<tk2dUILayout>(SceneKit.Go(name, parent), l =>
		{
			l.bMin = new Vector3(-width / 2, -height / 2, 0);
			l.bMax = new Vector3(width / 2, height / 2, 0);
		});
	}

	static tk2dSprite BadgeSprite(GameObject go)
	{
		return SceneKit.Add<tk2dSprite>(go, s => s.Collection = badgeSprites);
	}

	/// <summary>A row of n badge sprites side by side, under one parent named X1, X2 or X3.</summary>
	static tk2dSprite[] BadgeRow(GameObject parent, string name, int n)
	{
		var rowGo = SceneKit.Go(name, parent);
		var sprites = new tk2dSprite[n];
		// Sprites are 2.5 apart and centred on the row: for n = 3, x is (i - 1) × 2.5, giving
		// -2.5, 0 and 2.5; for n = 2, -1.25 and 1.25.
		for (int i = 0; i < n; i++) sprites[i] = BadgeSprite(SceneKit.Go("badge" + i, rowGo, (i - (n - 1) / 2f) * 2.5f, 0));
		return sprites;
	}

	static BadgeBox BadgeBoxOf(GameObject parent, string name, float x)
	{
		// The badge sprite is on the box object itself, the title 1.2 below and the description
		// 1.2 above; the share button at (1, -1) links back to the box.
		var go = SceneKit.Go(name, parent, x, 0);
		var box = SceneKit.Add<BadgeBox>(go, b =>
		{
			b.gfx = BadgeSprite(go);
			b.title = TextAt(go, "title", "", 0, -1.2f);
			b.description = TextAt(go, "description", "", 0, 1.2f);
		});
		SceneKit.Add<ShareBadgeBt>(SceneKit.Go("shareBadgeBt", go, 1, -1), s => s.badgeBox = box);
		return box;
	}
}
