/// <summary>
/// Mission sprite codes of the later goals, following ITEM_TYPE (index into MissionTest.SpriteNum).
/// </summary>
public enum UNCOVERED_ITEM_TYPE
{
	BEE = 34,
	HEATHER_S = 35,
	HEATHER_L = 36,
}
