using UnityEngine;

/// <summary>
/// Rule set of one panel kind. One component serves every cell of that kind, so the state of a cell
/// lives in its BoardPanel. The rule answers default to a plain tile.
/// </summary>
public abstract class PanelDefinition : MonoBehaviour
{
	// Hit from a neighbouring match or a blast; true when the hit counted.
	public virtual bool splashDamage(BoardPanel bp) { return false; }

	// Direct hit (the piece on it was destroyed, or a line blast); true when the hit counted.
	public virtual bool gotHit(BoardPanel bp) { return false; }

	public virtual bool allowsGravity(BoardPanel bp) { return true; }
	public virtual bool isMatchable(BoardPanel bp) { return true; }
	public virtual bool isSwitchable(BoardPanel bp) { return true; }
	public virtual bool isDestructible(BoardPanel bp) { return true; }
	public virtual bool isStealable(BoardPanel bp) { return true; }
	public virtual bool isFillable(BoardPanel bp) { return true; }
	public virtual bool isSolid(BoardPanel bp) { return false; }

	public virtual void playAudioVisuals(BoardPanel bp) { }

	public virtual void onPanelCreate(BoardPanel bp) { }
	public virtual void onPanelDestroy(BoardPanel bp) { }
	public virtual void onBoardStabilize(BoardPanel bp) { }
	public virtual void onPlayerMove(BoardPanel bp) { }
	public virtual void onGameStart(Board board) { }
	public virtual void TurnGaugePanel(BoardPanel bp) { }
}
