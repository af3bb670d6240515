using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rule set of one piece kind (one component for every piece of that kind). isDestructible and
/// isSpecial are set with the piece table.
/// </summary>
public abstract class PieceDefinition : MonoBehaviour
{
	public bool isDestructible = true;
	public bool isSpecial = false;

	public GameManager gm { get { return JMFUtils.gm; } }

	// The piece shatters in a match or a blast; true when its power took over the cell.
	public virtual bool performPower(int[] arrayRef) { return false; }

	// Two pieces were swapped together; true when they combine. execute false only asks.
	public virtual bool powerMatched(int posX1, int posY1, int posX2, int posY2, bool execute, PieceDefinition thisPd, PieceDefinition otherPd) { return false; }

	// A match through (xPos, yPos) may turn that piece into this kind; the lists hold the other linked cells.
	public virtual bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY) { return false; }

	// Fires the power at once; the piece removes itself first.
	public virtual void SelfPower(int[] pos) { }

	// A new piece is about to fall into (x, y): this kind, or null to leave it to the others.
	public virtual PieceDefinition chanceToSpawnThis(int x, int y) { return null; }

	public virtual void onPieceCreated(GamePiece gp) { }
	public virtual void onPieceDestroyed(GamePiece gp) { }
}
