/// <summary>
/// Mission sprite codes of obstacle goals (LevelManager.MissionMatchSprite). A code is an index into
/// MissionTest.SpriteNum, whose entry is the tk2d sprite id that the panels pass to
/// GameManager1.DesEventCount for the same goal (BOMB_1 = 16 gives sprite 80).
/// </summary>
public enum ITEM_TYPE
{
	SOCIAL_GOAL = 7,
	ICE = 8,
	BOX = 9,
	WEB = 10,
	FISHING_1 = 11,
	FISHING_2 = 12,
	TILE_DUST = 13,
	STONE = 14,
	WATER_TILE = 15,
	BOMB_1 = 16,
	MOUSE_PANEL = 17,
	DUNGS_PANEL = 18,
	GHOST_PANEL = 19,
	CHOCO = 21,
	SPIDER_CAVE = 22,
	TILE_HONEY = 23,
	FENG_PANEL = 24,
	FROST = 25,
	MAYOR = 26,
	MAYOR_16 = 27,
	JAM_YELLOW = 28,
	JAM_BLUE = 29,
	JAM_ORANGE = 30,
	JAM_GREEN = 31,
	JAM_PINK = 32,
	JAM_PURPLE = 33,
}
