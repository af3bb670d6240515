using UnityEngine;

/// <summary>
/// One cell of the board: its panel, its piece (or none) and its world position. The cell at y + 1
/// is the one above.
/// </summary>
public class Board
{
	public GameManager gm;
	public int[] arrayRef;
	public Vector3 position;
	public BoardPanel panel;
	public GamePiece piece;

	public bool isFalling;       // a piece has just dropped into the cell
	public bool isBeingDelayed;  // a timed hit (destroyInTime) waits on the cell
	public bool isActive;        // the piece is being swapped or merged
	internal int delays;

	public Board(GameManager gm, int x, int y, Vector3 position)
	{
		this.gm = gm;
		arrayRef = new int[] { x, y };
		this.position = position;
	}

	public bool isFilled { get { return piece != null; } }

	// Hit from a match beside the cell or from a blast: the panel takes it, and a loose piece that
	// cannot be matched (dust) breaks.
	public void SplashDamage()
	{
		panel.Hit(false);
		if (piece != null && !piece.pd.isDestructible && !piece.pd.isSpecial && !(piece.pd is TreasurePiece)
			&& panel.pnd.isSwitchable(panel) && panel.pnd.isDestructible(panel))
			piece.destroy(true);
	}

	// Direct hit on the panel: its piece was destroyed in a match, or a line blast went over it.
	public void panelHit()
	{
		panel.Hit(true);
	}

	public void convertToSpecial(PieceDefinition pd)
	{
		if (piece == null) return;
		piece.pd = pd;
		gm.ShowPiece(piece);
	}

	// Removes the pieces taken into a merge (mergePieces); the merge's own power replaces theirs.
	public void destroyMarked()
	{
		if (piece != null && piece.marked)
			piece.destroy(false);
	}

	// Puts a new piece of kind pd and colour slotNum in the cell, in place of the old one.
	public void createObject(PieceDefinition pd, int slotNum)
	{
		if (piece != null) piece.removePiece();
		new GamePiece(this, pd, slotNum);
	}

	// Puts a new piece in the cell that slides in from the world position 'from'.
	public void spawnNew_Justin(PieceDefinition pd, Vector3 from, int delay, int slotNum)
	{
		createObject(pd, slotNum);
		Vector3 to = piece.thisPiece.transform.localPosition;
		piece.thisPiece.transform.position = from;
		LeanTween.moveLocal(piece.thisPiece, to, 0.2f).setDelay(delay);
		isFalling = true;
	}
}
