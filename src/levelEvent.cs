/// <summary>
/// ETC is the score of a fire hit; ICEPANEL is the goal sprite of a frost tile.
/// </summary>
public enum levelEvent
{
	ETC = 10,
	ICEPANEL = 31
}
