using UnityEngine;

/// <summary>
/// Treasure: it cannot be matched or blasted, falls with the pieces and is collected on a goal cell
/// (LevelManager.TreasureGoal). While its goal needs more and none is on the board, one may come in
/// from the top.
/// </summary>
[AddComponentMenu("JMF/Pieces/TreasurePiece")]
public class TreasurePiece : PieceDefinition
{
	public float spawnChance = 0.25f;

	public override PieceDefinition chanceToSpawnThis(int x, int y)
	{
		return gm.TreasureDue() >= 0 && Random.Range(0f, 1f) < spawnChance ? this : null;
	}
}
