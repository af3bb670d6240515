using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The end of a level (J47-J53): win, lose and continue, the score paid into the theme's buildings, the way on, and
// the in-game pause; level 1 of the bundled map (10 yellow pieces in 26 moves), played through the host's swaps.
// To end a level quickly the tests set the moves left low through the Moves component (m_moveCheck.MoveCount).
public class GameEndTests
{
	const string Result = "RESULT/";
	static MainSystem Ms { get { return MonoSingleton<MainSystem>.inst; } }
	static GameManager1 Game { get { return MonoSingleton<GameManager1>.inst; } }
	const int Yellow = 1, Blue = 2, Orange = 3;	// the goals of levels 1 and 2, and a colour of neither

	// A device that has seen the story, the welcome, the daily bonus and the level tutorials goes from ThemeScene's
	// Start button into GameScene at this level, and waits for the board to settle.
	static void ToGame(int level, Action prefs = null)
	{
		Play.ToThemeScene(() =>
		{
			PlayerPrefs.SetInt("iLevel", level);
			for (int i = 1; i <= 6; i++) PlayerPrefs.SetInt("TUTO_" + i, 1);
			if (prefs != null) prefs();
		});
		Play.Wait(1.5f);
		Click("THEME_SCROLL/TOP/StartButton");
		InGame();
	}

	// A new GameScene has loaded and its board is still.
	static void InGame()
	{
		GameManager1 old = MonoSingleton<GameManager1>.inst_noneCreate;
		Assert.True(Play.Until(() => Application.loadedLevelName == "GameScene" && old == null && MonoSingleton<GameManager1>.inst_noneCreate != null, 5f));
		GameManager gm = Game.gm;
		Assert.True(Play.Until(() => gm.checkedPossibleMove && gm.LastCheck(), 10f));
	}

	static void Click(string path) { Assert.Contains("clicked", Play.Do("click " + path)); }
	static string Text(string path) { return Play.Find(path).GetComponent<tk2dTextMesh>().text; }

	// Plays one swap that lines up three of a colour that `wanted` accepts, else any swap that stays; the top rows
	// first, where fewer pieces fall after it.
	static void SwapFor(Func<int, bool> wanted)
	{
		GameManager gm = Game.gm;
		Assert.True(Play.Until(() => gm.checkedPossibleMove && gm.LastCheck(), 10f));
		for (int pass = 0; pass < 3; pass++)
			for (int y = gm.boardHeight - 1; y >= 0; y--)
				for (int x = 0; x < gm.boardWidth; x++)
					foreach (int[] d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
					{
						int x2 = x + d[0], y2 = y + d[1];
						if (x2 >= gm.boardWidth || y2 >= gm.boardHeight) continue;
						int c = Lines(gm, x, y, x2, y2);
						if (pass < 2 && (c == 0 || (pass == 0 && !wanted(c)))) continue;
						if (Play.Do(string.Format("swap {0} {1} {2} {3}", x, y, x2, y2)).Contains("stayed")) return;
					}
		Assert.Fail("no swap left");
	}

	// Deals, on a still board, plain pieces in no line with one swap only, at the top of column 0: (1, top - 2) swapped
	// to the left lines up the only three of `colour`. The three pieces that then fall into the column can line up
	// only when two of them come alike, so the goals move by that line and not by a chain of chance cascades.
	static void Deal(int colour)
	{
		GameManager gm = Game.gm;
		Assert.True(Play.Until(() => gm.checkedPossibleMove && gm.LastCheck(), 10f));
		int[] others = Enumerable.Range(1, 6).Where(c => c != colour).ToArray();
		foreach (Board c in gm.board) if (c.piece != null) c.createObject(gm.pieceTypes[0], others[(c.arrayRef[0] + 2 * c.arrayRef[1]) % 5]);
		int top = gm.boardHeight - 1;
		foreach (int y in new[] { top, top - 1 }) gm.board[0, y].createObject(gm.pieceTypes[0], colour);
		gm.board[1, top - 2].createObject(gm.pieceTypes[0], colour);
	}

	// The colour of a line of three that swapping the two cells would make, or 0.
	static int Lines(GameManager gm, int x1, int y1, int x2, int y2)
	{
		int At(int x, int y)
		{
			if (x < 0 || y < 0 || x >= gm.boardWidth || y >= gm.boardHeight) return -1;
			if (x == x1 && y == y1) { x = x2; y = y2; } else if (x == x2 && y == y2) { x = x1; y = y1; }
			GamePiece p = gm.board[x, y].piece;
			return p == null || p.slotNum < 1 || p.slotNum > 6 ? -1 : p.slotNum;
		}
		foreach (int[] c in new[] { new[] { x1, y1 }, new[] { x2, y2 } })
		{
			int colour = At(c[0], c[1]);
			if (colour < 0) continue;
			foreach (int[] d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
			{
				int run = 1;
				for (int k = 1; At(c[0] + d[0] * k, c[1] + d[1] * k) == colour; k++) run++;
				for (int k = 1; At(c[0] - d[0] * k, c[1] - d[1] * k) == colour; k++) run++;
				if (run >= 3) return colour;
			}
		}
		return 0;
	}

	// Plays yellow lines until every goal is met; then leaves one move for the bonus, and waits for the success board.
	static void Win()
	{
		for (int i = 0; i < 20 && Game.DesCount1[0] < Game.MissionCount1[0]; i++)
		{
			Deal(Yellow);
			SwapFor(c => c == Yellow);
		}
		Assert.True(Game.DesCount1[0] >= Game.MissionCount1[0]);
		Game.m_moveCheck.MoveCount = Math.Min(1, Game.m_moveCheck.MoveCount);
		Assert.True(Play.Until(() => Play.Shown(Result + "SUCCESS_PANEL"), 30f));
	}

	static bool NoGoal(int colour) { return colour != Yellow && colour != Blue; }

	// Plays the last move with goals left; the moves-up offer opens.
	static void RunOut()
	{
		Game.m_moveCheck.MoveCount = 1;
		Deal(Orange);
		SwapFor(NoGoal);
		Assert.True(Play.Until(() => Ms.MovesUpPopup.activeSelf, 20f));
	}

	// Runs out of moves and answers NO: the fail board, whose points are then paid into the building.
	static void Lose()
	{
		RunOut();
		Click("MainSystem/MOVESUP_POPUP/MainObject/NO");
		Assert.True(Play.Until(() => Play.Shown(Result + "FAIL_PANEL"), 5f));
	}

	static int Hearts() { return HeartSystem.HeartNum(); }
	static string Themes(string csv) { return csv + ",0,0,0,0,0,0,0,0,0"; }
	const string Theme = Result + "FAIL_PANEL/TOP/FAIL_THEME/THEME_0(Clone)/AXIS/THEME/";

	[Fact]
	public void Job1_win()
	{
		ToGame(1);
		Assert.Equal(4, Hearts());		// one spent on Start
		Win();
		Assert.Equal(5, Hearts());		// given back
		Assert.Equal(2, Ms.Level);
		Assert.Equal(2, PlayerPrefs.GetInt("iLevel"));
		string score = Result + "SUCCESS_PANEL/TOP/SUCCESS_SCOREBOARD/SCORE";
		int total = Game.nDestroyCount * 20;
		Assert.True(Play.Until(() => Text(score) != "", 5f));
		Assert.InRange(int.Parse(Text(score)), total / 2, total - 1);	// counting up from the base score
		Assert.True(Play.Until(() => Text(score) == total.ToString(), 10f));
		Assert.True(Play.Until(() => Play.Shown(Result + "SUCCESS_PANEL/BOTTOM/NEXT"), 20f));
		Assert.Equal(15000 - total, Ms.pThemeScore.GetThemeScore(0));
	}

	[Fact]
	public void Job2_lose_continue_and_give_up()
	{
		ToGame(1, () => PlayerPrefs.SetInt("MoveUpItem", 1));
		RunOut();
		Assert.True(Play.Shown("MainSystem/MOVESUP_POPUP/MainObject/OK"));
		Assert.Equal("1", Text("MainSystem/MOVESUP_POPUP/MainObject/COUNT/CountText"));
		Click("MainSystem/MOVESUP_POPUP/MainObject/OK");
		Play.Wait(1f);
		Assert.False(Ms.MovesUpPopup.activeSelf);
		Assert.Equal(5, Game.m_moveCheck.MoveCount);
		Assert.Equal(0, PlayerPrefs.GetInt("MoveUpItem"));
		Deal(Orange);
		SwapFor(NoGoal);		// play goes on
		Assert.Equal(4, Game.m_moveCheck.MoveCount);

		RunOut();		// no stock left: the ad is offered
		Assert.False(Play.Shown("MainSystem/MOVESUP_POPUP/MainObject/OK"));
		Click("MainSystem/MOVESUP_POPUP/MainObject/AD");
		Assert.EndsWith("ad watched", Play.Do("ad watched").Trim());	// paid as gems: MoveAD_Finish has no caller
		Play.Wait(1f);

		Click("MainSystem/MOVESUP_POPUP/MainObject/NO");
		Assert.True(Play.Until(() => Play.Shown(Result + "FAIL_PANEL"), 5f));
		Assert.Equal(0f, Game.EXP_FILL.Value);
		Assert.True(Play.Until(() => Play.Shown(Result + "FAIL_PANEL/BOTTOM/RETRY"), 20f));
		Assert.Equal(1, Ms.Level);
		int points = Game.nDestroyCount * 10;
		Assert.InRange(int.Parse(Text(Result + "THEME_OBJECT_MAIN/EXP_BOARD/EXP_TEXT")), Math.Max(1, points * 100 / 15000 - 1), points * 100 / 15000 + 1);
		Assert.True(Game.EXP_FILL.Value > 0f);
		Assert.Equal(15000 - points, Ms.pThemeScore.GetThemeScore(0));
	}

	[Fact]
	public void Job3_theme_building()
	{
		// Building 0 of theme 0 lacks 10 points; then the last building (4) lacks 10 points.
		ToGame(1, () => PlayerPrefs.SetString("themeScore", Themes("10")));
		Lose();
		Assert.True(Play.Until(() => Play.Shown(Theme + "0"), 15f));		// the finished building, waiting for a tap
		Assert.False(Play.Shown(Theme + "Earth/0"));
		Play.Wait(2f);
		Assert.True(Play.Shown(Result + "FAIL_PANEL/TOP/FAIL_THEME/NEXT"));
		Click(Result + "FAIL_PANEL/TOP/FAIL_THEME/NEXT");
		Assert.True(Play.Until(() => Play.Shown(Result + "FAIL_PANEL/BOTTOM/RETRY"), 20f));
		Assert.Equal(1, Ms.pThemeIndex.GetThemeIndex(0));
		Assert.Equal(19000 - (Game.nDestroyCount * 10 - 10), Ms.pThemeScore.GetThemeScore(0));
		Assert.StartsWith("1,", PlayerPrefs.GetString("themeindex"));
		Assert.Equal(Ms.pThemeScore.Encode(), PlayerPrefs.GetString("themeScore"));

		ToGame(1, () => { PlayerPrefs.SetString("themeindex", Themes("4")); PlayerPrefs.SetString("themeScore", Themes("10")); });
		Lose();
		Assert.True(Play.Until(() => Play.Shown(Theme + "4"), 15f));
		Play.Wait(2f);
		Click(Result + "FAIL_PANEL/TOP/FAIL_THEME/NEXT");
		Assert.True(Play.Until(() => Play.Shown(Result + "COMPLETE_POPUP"), 20f));
		Assert.StartsWith("5,", PlayerPrefs.GetString("themeindex"));
		Assert.StartsWith("2,1,0,", PlayerPrefs.GetString("themeState"));
		Click(Result + "COMPLETE_POPUP/OK");
		Assert.True(Play.Until(() => Application.loadedLevelName == "ThemeScene", 5f));
		Play.Wait(1.5f);
		Assert.True(Play.Shown("THEME_SCROLL/BOTTOM/THEMES/THEME_0/StartButton/CLEAR"));
		Assert.False(Play.Shown("THEME_SCROLL/BOTTOM/THEMES/THEME_1/Lock"));
		Assert.Equal("0/5", Text("THEME_SCROLL/BOTTOM/THEMES/THEME_1/StartButton/TextMesh"));
	}

	[Fact]
	public void Job4_after_the_result()
	{
		ToGame(1);
		Win();
		Assert.True(Play.Until(() => Play.Shown(Result + "SUCCESS_PANEL/BOTTOM/NEXT"), 20f));
		Click(Result + "SUCCESS_PANEL/BOTTOM/NEXT");		// level 2, a heart spent
		InGame();
		Assert.Equal(2, LevelManager.inst.Level());
		Assert.Equal(4, Hearts());

		Lose();
		Assert.True(Play.Until(() => Play.Shown(Result + "FAIL_PANEL/BOTTOM/RETRY"), 20f));
		Click(Result + "FAIL_PANEL/BOTTOM/RETRY");		// the same level again
		InGame();
		Assert.Equal(2, LevelManager.inst.Level());
		Assert.Equal(1, Ms.iRetryCount);
		Assert.Equal(3, Hearts());

		Click(Result + "PAUSE");
		Click(Result + "PAUSE_OPTION/RETRY");
		InGame();
		Assert.Equal(2, LevelManager.inst.Level());
		Assert.Equal(2, Ms.iRetryCount);
		Assert.Equal(2, Hearts());

		Lose();
		Assert.True(Play.Until(() => Play.Shown(Result + "FAIL_PANEL/BOTTOM/RETRY"), 20f));
		Click(Result + "FAIL_PANEL/BOTTOM/BACK");
		Assert.True(Play.Until(() => Application.loadedLevelName == "ThemeScene", 5f));

		// No heart left: retry opens the no-heart popup.
		ToGame(1, () => PlayerPrefs.SetInt("iLevel", 1));
		while (Hearts() > 0) HeartSystem.HeartMinus();
		Lose();
		Assert.True(Play.Until(() => Play.Shown(Result + "FAIL_PANEL/BOTTOM/RETRY"), 20f));
		Click(Result + "FAIL_PANEL/BOTTOM/RETRY");
		Assert.True(Play.Until(() => Play.Shown("MainSystem/NOHEART_POPUP"), 2f));
		Assert.Equal("GameScene", Application.loadedLevelName);
	}

	[Fact]
	public void Job5_pause()
	{
		ToGame(1);
		Click(Result + "PAUSE");
		Assert.True(Play.Shown(Result + "PAUSE_OPTION"));
		Assert.Contains("lands on PAUSE_BACK", Play.Do("swap 0 0 1 0"));	// the board takes no touch while paused
		Click(Result + "PAUSE_OPTION/RESUME");
		Assert.False(Play.Shown(Result + "PAUSE_OPTION"));
		Assert.False(Play.Shown(Result + "PAUSE_BACK"));
		Assert.Matches("stayed|went back", Play.Do("swap 0 0 1 0"));
		Play.Do("key escape");		// the back key pauses too, and resumes
		Assert.True(Play.Shown(Result + "PAUSE_OPTION"));
		Play.Do("key escape");
		Assert.False(Play.Shown(Result + "PAUSE_OPTION"));
		Click(Result + "PAUSE");
		Click(Result + "PAUSE_OPTION/HOME");
		Assert.True(Play.Until(() => Application.loadedLevelName == "ThemeScene", 5f));
	}

	// While hearts are unlimited none is spent on Start and none is given back on a win.
	[Fact]
	public void A_win_with_unlimited_hearts_gives_no_heart_back()
	{
		ToGame(1, () =>
		{
			var profile = new UserHeartProfile { next_life_time = DateTime.Now.AddMinutes(30), unlimited_heart = DateTime.UtcNow.AddDays(1) };
			profile["life"] = 5;
			UserProfileUtils.WriteHeartOnDevice(profile);
		});
		Assert.True(HeartSystem.HeartLimitedCheck());
		Win();
		Assert.Equal(5, Hearts());
		Assert.Equal(2, PlayerPrefs.GetInt("iLevel"));
	}

	// A tap on the building being raised takes off the shield piece that the level's points have paid for so far.
	[Fact]
	public void A_tap_on_the_building_shows_the_points_paid_on_its_shield()
	{
		ToGame(1);
		string shield = Result + "THEME_OBJECT_MAIN/THEME_SHIELD/";
		Assert.True(Play.Shown(shield + "0"));
		SwapFor(c => true);
		int paid = 30 - 31 * (15000 - Game.nDestroyCount * 10) / 15000;	// 31 pieces, one per 1/31 of the 15000 points
		Assert.True(Play.Shown(shield + paid));
		Click(Result + "THEME_OBJECT_MAIN/TOUCH");
		Assert.False(Play.Shown(shield + paid));
		Assert.True(Play.Shown(shield + "30"));
	}

	// A tap before any point is paid takes off no shield piece and raises no error (the engine logs errors to standard error).
	[Fact]
	public void A_tap_on_the_building_before_any_point_takes_off_nothing()
	{
		ToGame(1);
		Assert.Equal("", Play.Errors(() => Click(Result + "THEME_OBJECT_MAIN/TOUCH")));
		Assert.True(Play.Shown(Result + "THEME_OBJECT_MAIN/THEME_SHIELD/30"));
	}
}
