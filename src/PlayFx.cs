/// <summary>
/// Board sound effects (GameManager.audioScript.playSound).
/// </summary>
public enum PlayFx
{
	ARROWFX, BUILD, CHOCOCREATE, FIRE, ICEP, LOCKP, PUMKINDESTROY, ROCKP, SCOREEND, SCOREUP, STAR, TREASURECOLLECTED
}
