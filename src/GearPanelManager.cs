using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On a gear's gauge: when the full gear turns (TurnChange), the pieces around its cell (x, y) move
/// one place clockwise.
/// </summary>
public class GearPanelManager : MonoBehaviour
{
	public int x, y;
	public bool isSpin;

	static readonly int[,] ring = { { -1, 1 }, { 0, 1 }, { 1, 1 }, { 1, 0 }, { 1, -1 }, { 0, -1 }, { -1, -1 }, { -1, 0 } };

	public void TurnChange()
	{
		isSpin = false;
		GameManager gm = JMFUtils.gm;
		List<Board> cells = new List<Board>();
		List<GamePiece> pieces = new List<GamePiece>();
		for (int i = 0; i < ring.GetLength(0); i++)
		{
			int cx = x + ring[i, 0], cy = y + ring[i, 1];
			if (cx < 0 || cy < 0 || cx >= gm.boardWidth || cy >= gm.boardHeight) continue;
			Board c = gm.board[cx, cy];
			if (c.piece == null || !c.panel.isSwitchable()) continue;
			cells.Add(c);
			pieces.Add(c.piece);
		}
		if (cells.Count < 2) return;
		// each piece takes the next place round the ring
		pieces.Insert(0, pieces[pieces.Count - 1]);
		pieces.RemoveAt(pieces.Count - 1);
		LeanTween.rotateZ(gameObject, -90f, 0.3f);
		gm.PlacePieces(cells, pieces);
	}
}
