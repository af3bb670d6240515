using UnityEngine;

/// <summary>
/// The board cell ([x, y]) of the visual it sits on.
/// </summary>
public class PieceTracker : MonoBehaviour
{
	public int[] boardPosition = new int[2];
}
