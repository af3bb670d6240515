// The player's hands on the board: `swap X1 Y1 X2 Y2` drags a piece onto its neighbour, `tap X Y` touches a cell
// (where the selected board item is used), `board` looks at the grid. Cells are (x, y) from the bottom left, y+1 up.
// A swap or tap then watches the board until it is still.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Commands
	{
		[Command("swap")]
		static void Swap(string rest)
		{
			int[] n = Numbers(rest, 4);
			GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
			if (n == null) { Console.WriteLine("usage: swap X1 Y1 X2 Y2"); return; }
			if (gm == null) { Console.WriteLine("no board on screen"); return; }
			if (Covered(gm, n[0], n[1])) return;
			GamePiece a = PieceAt(gm, n[0], n[1]), b = PieceAt(gm, n[2], n[3]);
			if (!gm.DragPiece(n[0], n[1], n[2], n[3])) { Console.WriteLine("the board does not take that swap"); return; }
			WatchBoard(gm);
			bool back = PieceAt(gm, n[0], n[1]) == a && PieceAt(gm, n[2], n[3]) == b;
			Console.WriteLine(back ? "no match: the pieces went back" : "the swap stayed");
		}

		[Command("tap")]
		static void Tap(string rest)
		{
			int[] n = Numbers(rest, 2);
			GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
			if (n == null) { Console.WriteLine("usage: tap X Y"); return; }
			if (gm == null) { Console.WriteLine("no board on screen"); return; }
			if (Covered(gm, n[0], n[1])) return;
			MainSystem ms = MonoSingleton<MainSystem>.inst_noneCreate;
			int item = ms != null ? ms.iSelectedItem : -1;
			if (!gm.TapCell(n[0], n[1])) { Console.WriteLine("nothing happens"); return; }
			WatchBoard(gm);
			string cell = "(" + n[0] + ", " + n[1] + ")";
			if (item < 0) Console.WriteLine("touched " + cell);
			else if (ms.iSelectedItem == item) Console.WriteLine("item " + item + " took " + cell + ": it waits for another touch");
			else Console.WriteLine("used item " + item + " at " + cell);
		}

		// A button in front of the cell (a popup's backdrop) takes the finger instead of the board.
		static bool Covered(GameManager gm, int x, int y)
		{
			if (x < 0 || y < 0 || x >= gm.boardWidth || y >= gm.boardHeight) return false;
			Vector3 cell = gm.board[x, y].position;
			tk2dUIItem item = ItemAt(cell);
			if (item == null || item.transform.position.z >= cell.z) return false;
			Console.WriteLine("the touch lands on " + item.name);
			return true;
		}

		[Command("board")]
		static void ShowBoard(string rest)
		{
			GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
			if (gm == null || gm.board == null) { Console.WriteLine("no board on screen"); return; }
			var cells = new string[gm.boardWidth, gm.boardHeight];
			int width = 1;
			for (int y = 0; y < gm.boardHeight; y++)
				for (int x = 0; x < gm.boardWidth; x++)
					width = Math.Max(width, (cells[x, y] = Cell(gm.board[x, y])).Length);
			Console.WriteLine("board " + gm.boardWidth + "x" + gm.boardHeight + ", top row first; piece colour (- | line pieces), [panel:durability]");
			for (int y = gm.boardHeight - 1; y >= 0; y--)
			{
				var line = new List<string>();
				for (int x = 0; x < gm.boardWidth; x++) line.Add(cells[x, y].PadRight(width));
				Console.WriteLine(y.ToString().PadLeft(2) + "  " + string.Join(" ", line).TrimEnd());
			}
			Console.WriteLine("    " + string.Join(" ", Enumerable.Range(0, gm.boardWidth).Select(x => x.ToString().PadRight(width))).TrimEnd());
		}

		// What the player sees in a cell: the piece's sprite (its colour, or its kind) shortened, a line piece marked
		// - or |, "." for none; then the panel's sprite and durability unless it is a plain tile.
		static string Cell(Board c)
		{
			string piece = ".";
			if (c.piece != null)
			{
				string name = SpriteName(c.piece.thisPiece) ?? c.piece.pd.GetType().Name;
				piece = name.Split('_')[0];
				piece = piece.Substring(0, Math.Min(3, piece.Length)) + (name.EndsWith("_horizontal") ? "-" : name.EndsWith("_vertical") ? "|" : "");
			}
			if (c.panel == null || c.panel.pnd is BasicPanel) return piece;
			return piece + "[" + (SpriteName(c.panel.frontPanel) ?? c.panel.pnd.GetType().Name) + ":" + c.panel.durability + "]";
		}

		static string SpriteName(GameObject go)
		{
			tk2dSprite sprite = go == null ? null : go.GetComponent<tk2dSprite>();
			string name = sprite == null ? null : sprite.CurrentSprite.name;
			return string.IsNullOrEmpty(name) ? null : name;
		}

		static GamePiece PieceAt(GameManager gm, int x, int y)
		{
			return x >= 0 && y >= 0 && x < gm.boardWidth && y < gm.boardHeight ? gm.board[x, y].piece : null;
		}

		// Frames run until the board is still (at most 20 s).
		static void WatchBoard(GameManager gm)
		{
			for (float t = 0; t < 20f && !(gm.checkedPossibleMove && gm.LastCheck()); t += Engine.FrameStep) Engine.Step();
		}

		static int[] Numbers(string rest, int count)
		{
			string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			var n = new int[count];
			if (parts.Length != count) return null;
			for (int i = 0; i < count; i++)
				if (!int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out n[i])) return null;
			return n;
		}
	}
}
