using System;
using System.IO;
using UnityEngine;
using Xunit;

// The match-3 core's rules (J40, J41) on the board of level 1, with pieces set by hand. No GameManager1
// is in the scene, so the core plays on its own.
public class CoreRulesTests
{
	// Colours with no line of three and no swap that makes one: along a row they step by 1, along a
	// column by 2 (mod 5).
	static int Pattern(int x, int y) { return (x + 2 * y) % 5 + 1; }

	static GameManager NewBoard(Action<GameManager> setup = null)
	{
		Engine.Init(Path.Combine(Path.GetTempPath(), "core-test-" + Guid.NewGuid().ToString("N")));
		LevelManager.inst.Initialize();
		LevelManager.inst.LoadLevelInfoFromClient();
		LevelManager.inst.GetLevelInfo(1);
		GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
		foreach (Board c in gm.board) Set(gm, c.arrayRef[0], c.arrayRef[1], Pattern(c.arrayRef[0], c.arrayRef[1]));
		if (setup != null) setup(gm);
		gm.GravityEffect();
		Assert.True(Settled(gm));
		return gm;
	}

	static bool Settled(GameManager gm) { return Play.Until(() => gm.checkedPossibleMove && gm.LastCheck(), 10f); }

	static void Set(GameManager gm, int x, int y, int colour) { gm.board[x, y].createObject(gm.pieceTypes[0], colour); }

	static GamePiece At(GameManager gm, int x, int y) { return gm.board[x, y].piece; }

	// Row 0 reads 1 1 3 and (2, 1) is 1: dragging (2, 1) down lines up three. Row 5 gets another
	// such swap at its right end, so a swap is left after the first one (else the board is shuffled).
	static void OneSwap(GameManager gm)
	{
		Set(gm, 1, 0, 1);
		Set(gm, 2, 1, 1);
		Set(gm, 6, 5, 1);
	}

	// The same, with stone along the top row, so no new piece (of a random colour) comes in.
	static void Walled(GameManager gm)
	{
		OneSwap(gm);
		PanelDefinition stone = Array.Find(gm.panelTypes, p => p is StonePanel);
		for (int x = 0; x < gm.boardWidth; x++) gm.board[x, gm.boardHeight - 1].panel.setType(stone, 9);
	}

	static bool OnBoard(GameManager gm, GamePiece p)
	{
		foreach (Board c in gm.board) if (c.piece == p) return true;
		return false;
	}

	[Fact]
	public void A_swap_that_lines_up_three_stays_and_the_three_go()
	{
		GameManager gm = NewBoard(Walled);
		GamePiece a = At(gm, 0, 0), b = At(gm, 1, 0), moved = At(gm, 2, 1), other = At(gm, 2, 0);

		Assert.True(gm.DragPiece(2, 1, 2, 0));
		Assert.True(Settled(gm));

		Assert.False(OnBoard(gm, a) || OnBoard(gm, b) || OnBoard(gm, moved));
		Assert.Same(other, At(gm, 2, 0));              // swapped up, then fell back into the hole
		Assert.Equal(Pattern(0, 1), At(gm, 0, 0).slotNum);
		Assert.Null(At(gm, 0, gm.boardHeight - 2));    // nothing came in past the stone
	}

	[Fact]
	public void A_swap_that_matches_nothing_goes_back()
	{
		GameManager gm = NewBoard(Walled);
		GamePiece p = At(gm, 4, 4), q = At(gm, 5, 4);

		Assert.True(gm.DragPiece(4, 4, 5, 4));
		Assert.Same(q, At(gm, 4, 4));
		Assert.True(Settled(gm));

		Assert.Same(p, At(gm, 4, 4));
		Assert.Same(q, At(gm, 5, 4));
		Assert.False(gm.DragPiece(4, 4, 6, 4));        // not neighbours
	}

	[Fact]
	public void Four_in_a_line_leaves_a_line_piece()
	{
		GameManager gm = NewBoard(g => { Walled(g); Set(g, 3, 0, 1); });

		Assert.True(gm.DragPiece(2, 1, 2, 0));
		Assert.True(Settled(gm));

		Assert.IsType<VerticalPiece>(At(gm, 2, 0).pd);   // a row of four makes a vertical line piece
		Assert.Equal(1, At(gm, 2, 0).slotNum);
		Assert.Equal(Pattern(0, 1), At(gm, 0, 0).slotNum);
		Assert.Equal(1, At(gm, 3, 0).slotNum);           // (3, 1) fell into the place of the fourth
	}

	[Fact]
	public void Pieces_fall_into_a_hole_and_a_new_one_comes_in_at_the_top()
	{
		GameManager gm = NewBoard(OneSwap);
		int top = gm.boardHeight - 1;
		GamePiece above = At(gm, 3, 1), highest = At(gm, 3, top);

		At(gm, 3, 0).removePiece();
		Assert.True(Settled(gm));

		Assert.Same(above, At(gm, 3, 0));
		Assert.Same(highest, At(gm, 3, top - 1));
		Assert.NotNull(At(gm, 3, top));
		Assert.NotSame(highest, At(gm, 3, top));
		foreach (Board c in gm.board) Assert.NotNull(c.piece);
	}

	[Fact]
	public void A_board_without_a_swap_is_shuffled()
	{
		GameManager gm = NewBoard();

		Assert.True(gm.findSuggestedPiecesCount() > 0);
		bool dealtAgain = false;
		foreach (Board c in gm.board) dealtAgain |= c.piece.slotNum != Pattern(c.arrayRef[0], c.arrayRef[1]);
		Assert.True(dealtAgain);
	}
}
