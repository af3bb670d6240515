using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// GameScene (J39, J42-J45, J68), the match-3 core's rules (J40, J41) and the host's view of the core (issue 8): a level
// is reached the real way, from ThemeScene's level button and the pre-start Start (levels 1-16); levels past the grid
// are loaded as GameManager1 loads the next level (MainSystem.Level set, GameScene loaded). Played through the builders
// and typed commands.
public class GameSceneTests
{
	const string Goal0 = "PLAY/TOP/MISSION/MISSION_0/", Moves = "PLAY/TOP/MOVES/COUNT", Items = "PLAY/BOTTOM/ITEMS/", TopItems = "PLAY/TOP/TOP_ITEMS/";
	static MainSystem Ms { get { return MonoSingleton<MainSystem>.inst; } }
	static GameManager1 Game { get { return MonoSingleton<GameManager1>.inst; } }

	static void ToGameScene(int level, Action prefs = null)
	{
		Play.ToThemeScene(prefs);
		Play.Wait(1.5f);
		Assert.Contains("clicked", Play.Do("click THEME_SCROLL/BOTTOM/LEVELS/BOTTOM/" + (level - 1)));
		Play.Wait(2.2f);
		Assert.Contains("clicked", Play.Do("click PRESTART/BOTTOM/StartButton"));
		Assert.True(Play.Until(() => Application.loadedLevelName == "GameScene", 5f));
		Assert.Equal(level, LevelManager.inst.Level());
	}

	static string Text(string path) { return Play.Find(path).GetComponent<tk2dTextMesh>().text; }


	// The loading screen is gone and the board is still and waits for the player.
	static bool Playable()
	{
		return Play.Until(() => !Play.Shown("MainSystem/LOADING") && Game.gm.checkedPossibleMove && Game.gm.LastCheck(), 10f);
	}

	// What `board` prints, as tokens [x, y]: the rows under its header, each "y token token ...".
	static string[,] Grid()
	{
		var rows = Play.Do("board").Split('\n').SkipWhile(l => !l.StartsWith("board ")).Skip(1)
			.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).TakeWhile(t => t.Length > 1 && !int.TryParse(t[1], out _)).ToList();
		var grid = new string[rows[0].Length - 1, rows.Count];
		foreach (string[] t in rows)
			for (int x = 0; x < t.Length - 1; x++) grid[x, int.Parse(t[0])] = t[x + 1];
		return grid;
	}

	static string Colour(string token) { return token.StartsWith(".") ? null : token.Substring(0, 3); }

	// The colour lined up three or more through (x, y), or null.
	static string LineAt(string[,] g, int x, int y)
	{
		string c = Colour(g[x, y]);
		if (c == null) return null;
		foreach (var d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
		{
			int n = 1;
			foreach (int s in new[] { -1, 1 })
				for (int i = 1; x + s * i * d[0] >= 0 && x + s * i * d[0] < g.GetLength(0) && y + s * i * d[1] >= 0 && y + s * i * d[1] < g.GetLength(1)
					&& Colour(g[x + s * i * d[0], y + s * i * d[1]]) == c; i++) n++;
			if (n >= 3) return c;
		}
		return null;
	}

	// A swap of neighbours that lines up three (of that colour, when given), or one that lines up nothing.
	static string FindSwap(string[,] g, bool match, string colour = null)
	{
		for (int y = 0; y < g.GetLength(1); y++)
			for (int x = 0; x < g.GetLength(0); x++)
				foreach (var d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
				{
					int x2 = x + d[0], y2 = y + d[1];
					if (x2 >= g.GetLength(0) || y2 >= g.GetLength(1) || Colour(g[x, y]) == null || Colour(g[x2, y2]) == null || g[x, y].Contains('[') || g[x2, y2].Contains('[')) continue;
					var s = (string[,])g.Clone();
					s[x, y] = g[x2, y2];
					s[x2, y2] = g[x, y];
					string a = LineAt(s, x, y), b = LineAt(s, x2, y2);
					bool lined = a != null || b != null;
					if (lined == match && (colour == null || a == colour || b == colour)) return string.Join(" ", x, y, x2, y2);
				}
		return null;
	}

	static bool AnyLine(string[,] g)
	{
		for (int y = 0; y < g.GetLength(1); y++)
			for (int x = 0; x < g.GetLength(0); x++)
				if (LineAt(g, x, y) != null) return true;
		return false;
	}

	[Fact]
	public void Job1_game_start_shows_goals_moves_score_and_the_tutorial()
	{
		ToGameScene(1);
		Play.Wait(0.5f);
		Assert.True(Play.Shown("GameManager/TUTO_START"));
		Assert.True(Play.Shown("GameManager/LEVEL1"));
		Assert.True(Play.Shown("MainSystem/LOADING"));
		Assert.Equal(1, PlayerPrefs.GetInt("TUTO_1"));
		Assert.Equal("10", Text(Goal0 + "S/COUNT"));
		Assert.Equal("goal_6", Play.Find(Goal0 + "ICON").GetComponent<tk2dSprite>().CurrentSprite.name);
		Assert.False(Play.Shown("PLAY/TOP/MISSION/MISSION_1"));
		Assert.Equal("26", Text(Moves));
		Assert.Equal("0", Text("PLAY/TOP/SCORE"));
		string swap = FindSwap(Grid(), true);
		Assert.Contains("does not take", Play.Do("swap " + swap));

		Assert.Contains("clicked", Play.Do("click GameManager/TUTO_START/OK"));
		Assert.False(Play.Shown("GameManager/TUTO_START"));
		Assert.False(Play.Shown("MainSystem/LOADING"));
		Assert.True(Playable());
		Assert.Contains("stayed", Play.Do("swap " + FindSwap(Grid(), true)));

		// Three goals, and a tutorial seen before is not shown again.
		ToGameScene(11, () => PlayerPrefs.SetInt("ITEMTUTO_11", 1));
		Assert.True(Playable());
		for (int i = 0; i < 3; i++) Assert.Equal("18", Text("PLAY/TOP/MISSION/MISSION_" + i + "/S/COUNT"));
		Assert.False(Play.Shown("PLAY/TOP/MISSION/MISSION_3"));
		Assert.False(Play.Shown("ITEM_TUTO"));
	}

	[Fact]
	public void Job2_each_move_takes_one_off_except_in_the_timed_mode()
	{
		ToGameScene(2);
		Assert.True(Playable());
		Assert.True(Play.Shown("GameManager/LEVEL2"));
		string before = Play.Do("board");
		Assert.Contains("went back", Play.Do("swap " + FindSwap(Grid(), false)));
		Assert.Equal(before, Play.Do("board"));
		Assert.Equal("26", Text(Moves));
		Assert.Contains("stayed", Play.Do("swap " + FindSwap(Grid(), true)));
		Assert.Equal("25", Text(Moves));
		Assert.True(int.Parse(Text("PLAY/TOP/SCORE")) >= 30);

		LevelManager.inst.SetRankMode(RankMode.eTime);
		Assert.Contains("stayed", Play.Do("swap " + FindSwap(Grid(), true)));
		Assert.Equal("25", Text(Moves));
	}

	[Fact]
	public void Job3_a_goal_counts_down_and_shows_its_check_mark()
	{
		ToGameScene(1, () => PlayerPrefs.SetInt("TUTO_1", 1));
		Assert.True(Playable());
		string yellow = "yel";	// level 1: ten yellow pieces
		int left = 10;
		for (int move = 0; move < 20 && !Play.Shown(Goal0 + "CHECK"); move++)
		{
			string[,] g = Grid();
			Assert.Contains("stayed", Play.Do("swap " + (FindSwap(g, true, yellow) ?? FindSwap(g, true))));
			Play.Wait(1f);	// the goal pieces fly to the slot
			if (Play.Shown(Goal0 + "CHECK")) break;
			int now = int.Parse(Text(Goal0 + "S/COUNT"));
			Assert.True(now <= left);
			left = now;
		}
		Assert.True(left < 10);
		Assert.True(Play.Shown(Goal0 + "CHECK"));
		Assert.False(Play.Shown(Goal0 + "S"));
	}

	[Fact]
	public void Job4_board_items_select_use_cancel_and_the_shop()
	{
		ToGameScene(4, () => { PlayerPrefs.SetInt("TUTO_4", 1); PlayerPrefs.SetString("ITEMINFO", "0,1,0,0,2,0"); });
		Assert.True(Playable());
		Assert.Equal("2", Text(Items + "4/TextMesh"));

		Game.nEndingState = EndState.EndingStart;	// the level is ending: items do not answer
		Play.Do("click " + Items + "4");
		Assert.Equal(-1, Ms.iSelectedItem);
		Game.nEndingState = EndState.INIT;

		Play.Do("click " + Items + "4");
		Assert.Equal(4, Ms.iSelectedItem);
		Assert.True(Play.Shown(Items + "ITEM_HELPER/INFO_4"));
		Assert.True(Play.Shown(Items + "SELECT_MARK"));
		Assert.Contains("used item 4 at (3, 3)", Play.Do("tap 3 3"));
		Assert.Equal(-1, Ms.iSelectedItem);
		Assert.False(Play.Shown(Items + "ITEM_HELPER"));
		Assert.Equal("1", Text(Items + "4/TextMesh"));
		Assert.Equal("0,1,0,0,1,0", PlayerPrefs.GetString("ITEMINFO"));
		Assert.Equal("26", Text(Moves));	// an item is not a move

		Play.Do("click " + Items + "4");
		Play.Do("click " + Items + "ITEM_HELPER/CANCEL");
		Assert.Equal(-1, Ms.iSelectedItem);
		Assert.False(Play.Shown(Items + "SELECT_MARK"));
		Assert.Contains("nothing happens", Play.Do("tap 3 3"));

		Play.Do("click " + Items + "0");	// none left
		Assert.Equal(-1, Ms.iSelectedItem);
		Assert.True(Play.Until(() => Play.Shown("MainSystem/SHOP_POPUP"), 1f));
		Assert.Equal((int)MainSystem.ShopTapType.eItem, Play.Find("MainSystem/SHOP_POPUP/MainObject/TAP_BUTTON").GetComponent<tk2dUIToggleButtonGroup>().SelectedIndex);
	}

	[Fact]
	public void Job4_the_ghosts_hide_once_their_animation_has_played()
	{
		ToGameScene(4, () => { PlayerPrefs.SetInt("TUTO_4", 1); PlayerPrefs.SetString("ITEMINFO", "0,0,1,0,0,0"); });
		Assert.True(Playable());
		Play.Do("click " + Items + "2");
		Assert.Contains("used item 2", Play.Do("tap 3 3"));
		Play.Wait(1f);
		Assert.False(Play.Shown("GameManager1/GHOST0"));
	}

	[Fact]
	public void Job5_shuffle_and_five_more_moves_with_stock_else_the_shop()
	{
		ToGameScene(4, () => { PlayerPrefs.SetInt("TUTO_4", 1); PlayerPrefs.SetInt("ShuffleItem", 1); PlayerPrefs.SetInt("MoveUpItem", 1); });
		Assert.True(Playable());
		Assert.Equal("1", Text(TopItems + "SHUFFLE/COUNT/Count_Text"));
		string before = Play.Do("board"), score = Text("PLAY/TOP/SCORE");
		Play.Do("click " + TopItems + "SHUFFLE");
		Assert.True(Playable());
		Assert.NotEqual(before, Play.Do("board"));
		Assert.Equal(score, Text("PLAY/TOP/SCORE"));	// the deal made no line to clear for free
		Assert.Equal("0", Text(TopItems + "SHUFFLE/COUNT/Count_Text"));
		Assert.Equal(0, PlayerPrefs.GetInt("ShuffleItem"));

		Play.Do("click " + TopItems + "MOVEUP");
		Play.Wait(1f);
		Assert.Equal("31", Text(Moves));
		Assert.Equal(31, Game.gm.wc.allowedMoves);
		Assert.Equal("0", Text(TopItems + "MOVEUP/COUNT/Count_Text"));
		Assert.Equal(0, PlayerPrefs.GetInt("MoveUpItem"));

		Play.Do("click " + TopItems + "SHUFFLE");
		Assert.True(Play.Until(() => Play.Shown("MainSystem/SHOP_POPUP"), 1f));
		Assert.Equal((int)MainSystem.ShopTapType.eItem, Play.Find("MainSystem/SHOP_POPUP/MainObject/TAP_BUTTON").GetComponent<tk2dUIToggleButtonGroup>().SelectedIndex);
	}

	[Fact]
	public void Job5_the_top_item_tutorial_gives_a_free_shuffle()
	{
		ToGameScene(13);
		Assert.True(Playable());
		Assert.True(Play.Shown("TOP_ITEM_TUTO"));
		Assert.Equal(Ms.pXmlManager.Get_XmlString("shufflehelp"), Play.Find("TOP_ITEM_TUTO/TEXT").GetComponent<RPGTextMesh>().Text);
		string before = Play.Do("board");
		Play.Do("click TOP_ITEM_TUTO/POINT");
		Assert.False(Play.Shown("TOP_ITEM_TUTO"));
		Assert.True(Playable());
		Assert.NotEqual(before, Play.Do("board"));
		Assert.False(Play.Shown("MainSystem/SHOP_POPUP"));
		Assert.Equal(0, Ms.ShuffleItem);
	}

	[Fact]
	public void Job6_an_obstacle_card_shows_once()
	{
		ToGameScene(15);	// glass at the corners
		Play.Wait(0.5f);
		Assert.True(Play.Shown("OBJECT_INFO/MainObject/gimmick_5"));
		Assert.False(Play.Shown("OBJECT_INFO/MainObject/gimmick_1"));
		Assert.Equal(Ms.pXmlManager.Get_XmlString("gimmick_5"), Play.Find("OBJECT_INFO/MainObject/TEXT").GetComponent<RPGTextMesh>().Text);
		Assert.Equal(1, PlayerPrefs.GetInt("SelectObject5"));

		Ms.Level = 16;	// the next level, with glass again
		Application.LoadLevel("GameScene");
		Play.Wait(0.5f);
		Assert.Equal(16, LevelManager.inst.Level());
		Assert.False(Play.Shown("OBJECT_INFO"));
	}

	[Fact]
	public void Core_a_level_starts_full_still_and_with_a_move()
	{
		ToGameScene(2);
		Assert.True(Playable());
		string[,] g = Grid();
		Assert.Equal(8, g.GetLength(0));
		Assert.Equal(8, g.GetLength(1));
		Assert.DoesNotContain(g.Cast<string>(), t => t.StartsWith("."));
		Assert.False(AnyLine(g));
		Assert.NotNull(FindSwap(g, true));
		Assert.Contains("does not take", Play.Do("swap 0 0 2 0"));
		Assert.Contains("does not take", Play.Do("swap 0 0 0 -1"));

		Ms.Level = 23;	// webs hold their pieces
		Application.LoadLevel("GameScene");
		Play.Wait(0.5f);
		Assert.True(Playable());
		Assert.Contains("[web:0]", Grid()[1, 5]);
		Assert.Contains("does not take", Play.Do("swap 1 5 1 6"));
	}

	[Fact]
	public void Core_each_treasure_goal_starts_with_its_own_treasure()
	{
		ToGameScene(2);
		// Level 52 has two treasure goals, each dealt on one of the top row's eight cells; were the second dealt on the
		// first's cell, a start in eight would hold one.
		for (int i = 0; i < 24; i++)
		{
			Ms.Level = 52;
			Application.LoadLevel("GameScene");
			Assert.True(Play.Until(() => LevelManager.inst.Level() == 52 && Game.gm != null && Game.gm.board != null, 5f));
			Play.Wait(0.1f);
			var slots = Game.gm.board.Cast<Board>().Where(c => c.piece != null && c.piece.pd is TreasurePiece).Select(c => c.piece.slotNum);
			Assert.Equal(2, slots.Distinct().Count());
		}
	}

	// The board of level 2 dealt again by hand: colours that line up nothing and leave no swap, then the cells of one
	// scenario; colour 6 (purple) is not among them.
	static void Deal(params (int x, int y, int colour, int kind)[] cells)
	{
		GameManager gm = Game.gm;
		foreach (Board c in gm.board) c.createObject(gm.pieceTypes[0], (c.arrayRef[0] + 2 * c.arrayRef[1]) % 5 + 1);
		foreach (var c in cells) gm.board[c.x, c.y].createObject(gm.pieceTypes[c.kind], c.colour);
		Assert.True(Playable());
		Assert.False(AnyLine(Grid()));
	}

	[Fact]
	public void Core_a_swap_that_lines_up_three_stays_the_three_go_and_the_pieces_above_fall()
	{
		ToGameScene(2);
		Assert.True(Playable());
		// Row 0 reads 1 1 3 with a 1 above the 3; (6, 5) leaves another swap after it, so no shuffle follows.
		Deal((1, 0, 1, 0), (2, 1, 1, 0), (6, 5, 1, 0));
		Assert.Contains("stayed", Play.Do("swap 2 1 2 0"));
		string[,] g = Grid();
		Assert.Equal(new[] { "ora", "gre", "ora" }, new[] { g[0, 0], g[1, 0], g[2, 0] });	// (2, 0) went up and fell back
		Assert.DoesNotContain(g.Cast<string>(), t => t.StartsWith("."));	// new pieces came in at the top
	}

	[Fact]
	public void Core_a_board_without_a_swap_is_shuffled()
	{
		ToGameScene(2);
		Assert.True(Playable());
		Deal();
		Assert.NotNull(FindSwap(Grid(), true));
	}

	[Fact]
	public void Core_four_in_a_line_makes_a_line_piece_and_its_power_clears_the_column()
	{
		ToGameScene(2);
		Assert.True(Playable());
		Deal((0, 0, 6, 0), (1, 0, 6, 0), (3, 0, 6, 0), (2, 1, 6, 0));
		Assert.Contains("stayed", Play.Do("swap 2 1 2 0"));
		Assert.Equal("pur|", Grid()[2, 0]);

		int score = int.Parse(Text("PLAY/TOP/SCORE"));
		Deal((0, 0, 6, 0), (1, 0, 6, 0), (2, 1, 6, 2));
		Assert.Equal("pur|", Grid()[2, 1]);
		Assert.Contains("stayed", Play.Do("swap 2 1 2 0"));
		Assert.True(int.Parse(Text("PLAY/TOP/SCORE")) >= score + 20 + 7 * 50);	// two pieces of the line, the column at 50 each
	}

	[Fact]
	public void Core_falls_that_line_up_resolve_on_their_own()
	{
		ToGameScene(2);
		Assert.True(Playable());
		// Row 0 reads 6 6 5 with a 6 above the 5; row 1 starts 5 5: once row 0 goes, those fall into a line.
		Deal((0, 0, 6, 0), (1, 0, 6, 0), (2, 1, 6, 0), (2, 0, 5, 0), (0, 1, 5, 0), (1, 1, 5, 0));
		int score = int.Parse(Text("PLAY/TOP/SCORE"));
		Assert.Contains("stayed", Play.Do("swap 2 1 2 0"));
		Assert.Equal("25", Text(Moves));
		Assert.True(int.Parse(Text("PLAY/TOP/SCORE")) >= score + 60);
	}
}
