/// <summary>
/// Effects the board plays at a cell (GameManager.animScript.doAnim).
/// </summary>
public enum animType
{
	ARROWV, ARROWVH, BOMBLARGE, BOMBPANEL, BOMBPANELSMALL, BOMBbaseSmall, BOTTLE_IN, FENG_Vbig, FENG_Vsmall,
	FIRE_ATTACK, FIRE_BASE, GLOBALDESTROY, HONEY, HONEYBase, HeatherLarge, HeatherLargeDie, LOCKHIT,
	MayorLarge, MayorLargeDie, NBOXPANEL, OAKPANEL, PUMKINLARGE, PUMKINLARGE2, PUMKINSMALL, RunBig, RunSmall,
	STONE, TREASURECOLLECTED
}
