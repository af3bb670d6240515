/// <summary>
/// Piece colours, the same numbers as GamePiece.slotNum (1 yellow ... 6 purple).
/// </summary>
public enum C_TYPE
{
	Y = 1,
	B = 2,
	O = 3,
	G = 4,
	P = 5,
	R = 6,
}
