/// <summary>
/// Piece kind part of a colour mission sprite code (S_TYPE + C_TYPE).
/// </summary>
public enum S_TYPE
{
	NORMAL = 0,
}
