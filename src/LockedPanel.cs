using UnityEngine;

/// <summary>
/// Lock over a piece (web, ice): the piece matches but cannot be dragged or fall. A match of that
/// piece or a line blast hits the lock; below durability 0 it breaks.
/// </summary>
[AddComponentMenu("JMF/Panels/LockedPanel")]
public class LockedPanel : PanelDefinition
{
	public override bool gotHit(BoardPanel bp)
	{
		bp.durability--;
		playAudioVisuals(bp);
		return true;
	}

	public override bool allowsGravity(BoardPanel bp) { return false; }

	public override bool isSwitchable(BoardPanel bp) { return false; }

	public override bool isStealable(BoardPanel bp) { return false; }

	public override void playAudioVisuals(BoardPanel bp)
	{
		bp.master.gm.audioScript.playSound(PlayFx.LOCKP);
		bp.master.gm.animScript.doAnim(animType.LOCKHIT, bp.master.arrayRef[0], bp.master.arrayRef[1]);
	}
}
