using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The special panels (J55-J67) on the levels of the bundled map that hold them: a hit is what a match beside the
// panel gives it (Board.SplashDamage), a move is the host's swap; the player's view is the host's board.
public class PanelTests
{
	static GameManager1 Game { get { return MonoSingleton<GameManager1>.inst; } }
	static GameManager Gm { get { return Game.gm; } }

	// GameScene of that level, loaded from ThemeScene with MainSystem.Level set (as the next level is); the board still.
	static void ToLevel(int level)
	{
		Play.ToThemeScene();
		Play.Wait(0.5f);
		MonoSingleton<MainSystem>.inst.Level = level;
		Application.LoadLevel("GameScene");
		Assert.True(Play.Until(() => Application.loadedLevelName == "GameScene" && Game.gm != null, 5f));
		Assert.True(Still());
	}

	static bool Still() { return Play.Until(() => Gm.checkedPossibleMove && Gm.LastCheck(), 20f); }
	static BoardPanel P(int x, int y) { return Gm.board[x, y].panel; }
	static int Kind(int x, int y) { return Array.IndexOf(Gm.panelTypes, P(x, y).pnd); }
	static int Count(int kind) { return Gm.board.Cast<Board>().Count(c => Array.IndexOf(Gm.panelTypes, c.panel.pnd) == kind); }
	static int Goal(int slot) { return Game.DesCount1[slot]; }
	static tk2dUIProgressBar Gauge(string name) { return Gm.transform.Find(name + "(Clone)").GetComponent<tk2dUIProgressBar>(); }

	static void Hit(int x, int y, int times = 1)
	{
		for (int i = 0; i < times; i++) { Gm.board[x, y].SplashDamage(); Assert.True(Still()); }
	}

	// The cell as `board` shows it: piece, then [panel sprite:durability].
	static string Cell(int x, int y)
	{
		return Play.Do("board").Split('\n')[Gm.boardHeight - y].Split(' ', StringSplitOptions.RemoveEmptyEntries)[x + 1];
	}

	// A swap that lines up three plain pieces, as far as can be from row avoid, played with the host's swap.
	static void Move(int avoid = 0)
	{
		Func<int, int, int> c = (x, y) => x < 0 || y < 0 || x >= Gm.boardWidth || y >= Gm.boardHeight || Kind(x, y) != 0 || Gm.board[x, y].piece == null ? -1 : Gm.board[x, y].piece.slotNum;
		// colour col at (x, y) lines up with two neighbours in a row or column, (fx, fy) (the cell it left) not counted
		Func<int, int, int, int, int, bool> lines = (x, y, col, fx, fy) => new[] { (1, 0), (0, 1) }.Any(d =>
		{
			Func<int, bool> same = k => !(x + d.Item1 * k == fx && y + d.Item2 * k == fy) && c(x + d.Item1 * k, y + d.Item2 * k) == col;
			return (same(-1) && same(-2)) || (same(1) && same(2)) || (same(-1) && same(1));
		});
		foreach (int y in Enumerable.Range(0, Gm.boardHeight).OrderByDescending(y => Math.Abs(y - avoid)))
			for (int x = 0; x < Gm.boardWidth; x++)
				foreach (var d in new[] { (1, 0), (0, 1) })
				{
					int x2 = x + d.Item1, y2 = y + d.Item2, a = c(x, y), b = c(x2, y2);
					if (a < 1 || b < 1 || a == b || !lines(x2, y2, a, x, y) && !lines(x, y, b, x2, y2)) continue;
					Assert.Contains("stayed", Play.Do(string.Format("swap {0} {1} {2} {3}", x, y, x2, y2)));
					return;
				}
		Assert.Fail("no move");
	}

	[Fact]
	public void J55_fire_hits_fill_the_gauge_and_a_full_gauge_fires()
	{
		ToLevel(46);
		tk2dUIProgressBar a = Gauge("FirePanelA"), fire = Gauge("Fire");
		Hit(0, 5, 4);
		Assert.Equal(0.8f, a.Value);
		GamePiece top = Gm.board[0, 7].piece, above = Gm.board[3, 1].piece;
		Gm.board[0, 5].SplashDamage();
		Assert.True(Play.Until(() => a.Value == 0f) && Still());	// full, then emptied as it fires
		Assert.NotSame(top, Gm.board[0, 7].piece);	// A shoots up its column
		Hit(3, 0);
		Assert.Equal(0.5f, fire.Value);
		Hit(3, 0);
		Assert.NotSame(above, Gm.board[3, 1].piece);	// the flame takes the piece above
		Assert.Equal(".[fire:0]", Cell(3, 0));
	}

	[Fact]
	public void J56_five_hits_fire_the_line_and_D_turns_each_move()
	{
		ToLevel(45);
		TurnPanelManager d = Gm.transform.Find("ATTACK_D(Clone)").GetComponent<TurnPanelManager>();
		Assert.True(d.isHorizontal);
		Move();	// D turns as the move is made, before anything falls
		Assert.False(d.isHorizontal);
		GamePiece bottom = Gm.board[7, 0].piece, top = Gm.board[7, 7].piece;
		Hit(7, 2, 5);	// D, turned: its column
		Assert.NotSame(bottom, Gm.board[7, 0].piece);
		Assert.NotSame(top, Gm.board[7, 7].piece);
		GamePiece[] row = Enumerable.Range(1, 6).Select(x => Gm.board[x, 5].piece).ToArray();
		Hit(0, 5, 5);	// A: its row
		Assert.All(Enumerable.Range(1, 6), x => Assert.NotSame(row[x - 1], Gm.board[x, 5].piece));
	}

	[Fact]
	public void J57_feng_sweeps_its_line_frees_its_cells_and_counts()
	{
		ToLevel(34);
		Assert.Equal(new[] { ".[feng:2]", ".[fengv:2]", ".[fengsmall:2]", ".[fengvsmall:2]" }, new[] { Cell(1, 2), Cell(6, 2), Cell(1, 5), Cell(6, 5) });
		GamePiece far = Gm.board[4, 5].piece;
		Hit(1, 5, 3);
		Assert.Equal(0, Kind(1, 5));
		Assert.NotSame(far, Gm.board[4, 5].piece);	// its row swept
		Hit(1, 2, 3);	// (a fall after the first sweep may have hit it already)
		Assert.All(new[] { (1, 2), (2, 2), (1, 1), (2, 1) }, c => Assert.True(Kind(c.Item1, c.Item2) == 0 && Gm.board[c.Item1, c.Item2].piece != null));
		Assert.Equal(4 - Count(19) - Count(20) - Count(21) - Count(22), Goal(0));
		Assert.True(Goal(0) >= 2);
	}

	[Fact]
	public void J57_a_feng_frees_its_cells_once_its_sweep_is_over()
	{
		ToLevel(34);
		var fengs = new[] { (1, 5), (6, 5), (1, 2), (6, 2) };
		foreach (var (x, y) in fengs) P(x, y).durability = 9;	// out of reach of each other's sweeps, which set one off at 0
		foreach (var (x, y) in fengs)
		{
			foreach (Board c in Gm.board) if (c.piece != null) c.createObject(Gm.pieceTypes[0], (c.arrayRef[0] + 2 * c.arrayRef[1]) % 5 + 1);	// no line, nor a special whose own hits outlast the sweep
			Assert.True(Still());
			P(x, y).durability = 0;
			Gm.board[x, y].SplashDamage();
			Assert.True(Play.Until(() => Kind(x, y) == 0, 5f));
			Assert.DoesNotContain(Gm.board.Cast<Board>(), c => c.isBeingDelayed);	// no strike of its sweep still to land
			Assert.True(Still());
		}
	}

	[Fact]
	public void J58_a_jam_bottle_takes_its_colour_from_above_and_counts_when_full()
	{
		ToLevel(38);
		Assert.Contains(" yel", Play.Do("board"));	// the bottles' colours come, though the level's colour row leaves yellow out
		for (int i = 0; i < 3 && Kind(0, 1) == 30; i++)	// (a yellow that came on its own may have filled it a step already)
		{
			int before = P(0, 1).durability;
			foreach (var (x, y, colour) in new[] { (1, 2, 4), (0, 3, 4), (0, 2, 1) })	// green beside it: not among the colours
				Gm.board[x, y].createObject(Gm.pieceTypes[0], colour);
			Assert.True(Still());
			if (before > 0) Assert.Equal(".[bottle_corn_0" + (4 - before) + ":" + (before - 1) + "]", Cell(0, 1));
		}
		Assert.Equal(0, Kind(0, 1));
		Assert.Equal(2 - Count(30), Goal(0));
	}

	[Fact]
	public void J59_ice_bags_break_their_body_and_frost_counts()
	{
		ToLevel(49);
		Hit(2, 5, 3);
		Assert.Equal(".[icebag:0]", Cell(2, 5));
		Hit(2, 5);
		Assert.All(new[] { (2, 5), (3, 5), (2, 4), (3, 4) }, c => Assert.Equal(0, Kind(c.Item1, c.Item2)));
		Hit(1, 3, 3);
		Hit(6, 3, 4);
		Assert.Equal(0, Count(28) + Count(29));
		Assert.Equal(0, Kind(7, 2));
		ToLevel(35);
		Hit(0, 3, 2);
		Assert.Equal(0, Kind(0, 3));
		Assert.True(Goal(0) >= 1);
		Assert.Equal(16 - Count(24), Goal(0));
	}

	[Fact]
	public void J60_honey_loses_a_point_a_hit_and_counts_when_gone()
	{
		ToLevel(33);
		Hit(0, 4);
		Assert.Equal(".[honey:0]", Cell(0, 4));
		Assert.Equal(0, Goal(0));
		Hit(0, 4);
		Assert.Equal(0, Kind(0, 4));
		Assert.True(Goal(0) >= 1);
		Assert.Equal(12 - Count(16), Goal(0));
	}

	[Fact]
	public void J61_bombs_count_down_go_off_on_touch_or_at_the_last_move_and_count()
	{
		ToLevel(27);
		Hit(2, 5, 2);
		Assert.Equal(".[bomb:0]", Cell(2, 5));
		Assert.Contains("touched", Play.Do("tap 2 5"));
		Assert.Equal(0, Kind(2, 5));
		Assert.Equal(1, Goal(0));
		Assert.Equal("3", Game.DesMissionCount01.text);	// the goal's count on the top bar
		Hit(5, 5, 2);
		Game.m_moveCheck.MoveCount = 1;
		Move();
		Assert.True(Play.Until(() => Kind(5, 5) == 0, 3f));
		Assert.Equal(4 - Count(11), Goal(0));
	}

	[Fact]
	public void J62_ghost_and_dungs_change_kind_at_their_last_point_leave_and_count()
	{
		foreach (var (level, kind, broken) in new[] { (30, 13, 23), (29, 12, 18) })
		{
			ToLevel(level);
			int x = level == 30 ? 2 : 1, y = level == 30 ? 5 : 4;
			Hit(x, y);
			Gm.board[x, y].SplashDamage();
			Assert.Equal(broken, Kind(x, y));
			Assert.True(Gm.SpecialGimmickCount > 0);
			Assert.True(Still());
			Assert.Equal(0, Kind(x, y));
			Assert.True(Goal(0) >= 1);
			Assert.Equal(4 - Count(kind) - Count(broken), Goal(0));
		}
	}

	[Fact]
	public void J63_gear_hits_fill_it_and_a_full_gear_turns_its_ring()
	{
		ToLevel(47);
		tk2dUIProgressBar gear = Gauge("SpinGear");
		Gm.board[2, 5].createObject(Gm.pieceTypes[0], 1);	// yellow, not among the level's colours: it lines up nothing
		Assert.True(Still());
		GamePiece p = Gm.board[2, 5].piece;
		Hit(3, 4, 2);
		Assert.Equal(0.7f, gear.Value, 3);
		Assert.Same(p, Gm.board[2, 5].piece);
		Gm.board[3, 4].SplashDamage();
		Assert.True(Play.Until(() => Gm.board[3, 5].piece == p));	// one place clockwise
		Assert.Equal(0f, gear.Value);
		Assert.True(Still());
	}

	[Fact]
	public void J64_bosses_strike_back_then_leave_clearing_their_block_and_count()
	{
		foreach (var (level, boss, lockKind) in new[] { (37, "mayor", 2), (43, "heather", 3) })
		{
			ToLevel(level);
			int locks = Count(lockKind);
			Hit(3, 5);
			Assert.Equal(".[" + boss + ":13]", Cell(3, 5));
			Assert.Equal(13 / 14f, P(3, 5).frontPanel.transform.Find("Body/Frame").GetComponent<tk2dUIProgressBar>().Value);
			Assert.Equal(locks + 1, Count(lockKind));	// the Mayor freezes a cell, Heather webs one
			P(3, 5).durability = 0;
			Hit(3, 5);	// the board waits for it to leave
			Assert.All(new[] { (3, 5), (4, 5), (3, 4), (4, 4) }, c => Assert.Equal(0, Kind(c.Item1, c.Item2)));
			Assert.Equal(1, Goal(0));
			Assert.True(Play.Until(() => Play.Shown("PLAY/TOP/MISSION/MISSION_0/CHECK"), 2f));	// the boss's own count
		}
	}

	[Fact]
	public void J64_a_boss_hit_again_as_it_leaves_is_defeated_once()
	{
		foreach (int level in new[] { 37, 43 })
		{
			ToLevel(level);
			P(3, 5).durability = 0;
			Gm.board[3, 5].SplashDamage();
			Gm.board[3, 5].SplashDamage();	// again, within its one-second leave
			Assert.Single(Gm.animScript.transform.Cast<Transform>(), t => t.name.EndsWith("LargeDie"));	// one defeat
			Assert.True(Still());
		}
	}

	[Fact]
	public void J65_a_broken_spider_cave_webs_the_cells_around_and_raises_the_web_goal()
	{
		ToLevel(32);
		Assert.Equal(0, Game.MissionCount1[1]);
		Hit(2, 4, 2);
		Assert.All(new[] { (1, 5), (2, 5), (3, 5), (1, 4), (3, 4), (1, 3), (2, 3), (3, 3) }, c => Assert.EndsWith("[web:0]", Cell(c.Item1, c.Item2)));
		Assert.Equal(1, Goal(0));
		Assert.Equal(9, Game.MissionCount1[1]);
		Assert.Equal(9, LevelManager.inst.MissionMatchCount[1]);
		Assert.Equal("9", Game.DesMissionCount02.text);	// the web goal shows its count again
		Assert.True(Play.Shown("PLAY/TOP/MISSION/MISSION_1/S/COUNT") && !Play.Shown("PLAY/TOP/MISSION/MISSION_1/CHECK"));
	}

	// A move as the bees see it: one move less, and the board settles again (a purple piece put in the top left
	// corner). The board is dealt in diagonals of five colours, so a piece moved down a cell lines up nothing, with
	// three purple pieces on the right for a swap to stay.
	static void Turn()
	{
		Game.m_moveCheck.MoveCount--;
		Gm.board[0, 7].createObject(Gm.pieceTypes[0], 6);
		Assert.True(Still());
	}

	// Level 41, its pieces dealt so as Turn needs.
	static void ToBees()
	{
		ToLevel(41);
		foreach (Board c in Gm.board)
		{
			int x = c.arrayRef[0], y = c.arrayRef[1];
			if (c.piece != null) c.createObject(Gm.pieceTypes[0], new[] { (6, 4), (7, 3), (7, 5) }.Contains((x, y)) ? 6 : (x + 2 * y) % 5 + 1);
		}
		Assert.True(Still());
	}

	[Fact]
	public void J66_a_bee_climbs_a_cell_each_move_and_at_the_top_the_level_is_lost()
	{
		ToBees();
		int above = Gm.board[2, 1].piece.slotNum;
		Turn();
		Assert.Equal(".[beeup:1]", Cell(2, 1));
		Assert.Equal(above, Gm.board[2, 0].piece.slotNum);	// the piece above took its place
		Turn();
		Assert.Equal(".[beeup:1]", Cell(2, 2));
		P(5, 7).setType(Gm.panelTypes[59], 1);	// a bee on the top row
		Assert.True(Still());
		Turn();	// out at the top
		Assert.True(Play.Until(() => Play.Find("MainSystem/MOVESUP_POPUP") != null, 10f));	// lost: the offer of more moves
		Assert.True(Game.isBeeUpFailed);
		Assert.Equal("0", Play.Find("PLAY/TOP/MOVES/COUNT").GetComponent<tk2dTextMesh>().text);
	}

	[Fact]
	public void J66_a_bee_hit_on_the_top_row_waits_a_move_then_gets_out()
	{
		ToBees();
		P(5, 7).setType(Gm.panelTypes[59], 1);
		Assert.True(Still());
		Hit(5, 7);
		Turn();
		Assert.True(Play.Until(() => Play.Find("MainSystem/MOVESUP_POPUP") != null, 10f));
		Assert.True(Game.isBeeUpFailed);
	}

	[Fact]
	public void J67_a_hit_mouse_moves_to_a_free_cell_and_counts_at_zero()
	{
		ToLevel(28);
		P(5, 2).setType(Gm.panelTypes[0], 0);	// one mouse left: the other is counted
		Assert.True(Still());
		Assert.Equal(1, Goal(0));
		for (int hits = 0; Count(17) > 0; hits++)
		{
			Assert.True(hits < 3);	// durability 2: it moves twice, then goes
			Board at = Gm.board.Cast<Board>().Single(c => Array.IndexOf(Gm.panelTypes, c.panel.pnd) == 17);
			int durability = at.panel.durability;
			at.SplashDamage();
			Assert.True(Still());	// the board waits for the mouse's jump
			Assert.Equal(0, Array.IndexOf(Gm.panelTypes, at.panel.pnd));	// it left the cell
			Assert.True(Count(17) == 0 || Gm.board.Cast<Board>().Single(c => Array.IndexOf(Gm.panelTypes, c.panel.pnd) == 17).panel.durability < durability);
		}
		Assert.Equal(2, Goal(0));
	}

	[Fact]
	public void J67_a_hit_mouse_with_no_free_cell_to_go_to_stays_a_point_less()
	{
		ToLevel(28);
		P(5, 2).setType(Gm.panelTypes[0], 0);
		foreach (Board c in Gm.board) if (Kind(c.arrayRef[0], c.arrayRef[1]) == 0) c.panel.setType(Gm.panelTypes[2], 0);	// all frozen
		Assert.True(Still());
		Gm.board[2, 2].SplashDamage();
		Assert.True(Still());
		Assert.Equal(".[mouse:1]", Cell(2, 2));
	}
}
