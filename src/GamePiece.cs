using UnityEngine;

/// <summary>
/// The piece in one cell: its kind (pd), colour (slotNum, 1-6; 0 for a piece without colour) and
/// visual.
/// </summary>
public class GamePiece
{
	public Board master;
	public PieceDefinition pd;
	public int slotNum;
	public GameObject thisPiece;
	internal bool locked;   // a special just made: out of matches and blasts for a moment
	internal bool marked;   // taken into a merge

	public GamePiece(Board master, PieceDefinition pd, int slotNum)
	{
		this.master = master;
		this.pd = pd;
		this.slotNum = slotNum;
		master.piece = this;
		master.gm.ShowPiece(this);
		pd.onPieceCreated(this);
		master.gm.BoardChanged();
	}

	// Takes the piece off the board with its effects and goals; with usePower a special fires.
	public void destroy(bool usePower)
	{
		if (master.piece != this) return;
		GameManager gm = master.gm;
		master.piece = null;
		pd.onPieceDestroyed(this);
		gm.PieceDestroyed(this);
		if (usePower && pd.isSpecial)
			pd.performPower(master.arrayRef);
	}

	// Takes the piece off the board without effects.
	public void removePiece()
	{
		if (master.piece == this) master.piece = null;
		if (thisPiece != null) Object.Destroy(thisPiece);
		master.gm.BoardChanged();
	}
}
