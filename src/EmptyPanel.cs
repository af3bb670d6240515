using UnityEngine;

/// <summary>
/// No tile: a hole in the board, or a cell covered by the body of a 2x2 gimmick. Nothing enters,
/// passes or gets hit.
/// </summary>
[AddComponentMenu("JMF/Panels/EmptyPanel")]
public class EmptyPanel : PanelDefinition
{
	public override bool allowsGravity(BoardPanel bp) { return false; }
	public override bool isMatchable(BoardPanel bp) { return false; }
	public override bool isSwitchable(BoardPanel bp) { return false; }
	public override bool isDestructible(BoardPanel bp) { return false; }
	public override bool isStealable(BoardPanel bp) { return false; }
	public override bool isFillable(BoardPanel bp) { return false; }
	public override bool isSolid(BoardPanel bp) { return true; }
}
