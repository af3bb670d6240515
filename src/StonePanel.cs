using UnityEngine;

/// <summary>
/// Stone block: holds no playable piece, stops falling pieces, and breaks under matches beside it
/// and blasts, one durability per hit.
/// </summary>
[AddComponentMenu("JMF/Panels/StonePanel")]
public class StonePanel : PanelDefinition
{
	public override bool splashDamage(BoardPanel bp)
	{
		bp.durability--;
		playAudioVisuals(bp);
		return true;
	}

	public override bool gotHit(BoardPanel bp)
	{
		return splashDamage(bp);
	}

	public override bool allowsGravity(BoardPanel bp) { return false; }
	public override bool isMatchable(BoardPanel bp) { return false; }
	public override bool isSwitchable(BoardPanel bp) { return false; }
	public override bool isDestructible(BoardPanel bp) { return false; }
	public override bool isStealable(BoardPanel bp) { return false; }
	public override bool isFillable(BoardPanel bp) { return false; }
	public override bool isSolid(BoardPanel bp) { return true; }

	public override void playAudioVisuals(BoardPanel bp)
	{
		bp.master.gm.audioScript.playSound(PlayFx.ROCKP);
		bp.master.gm.animScript.doAnim(animType.STONE, bp.master.arrayRef[0], bp.master.arrayRef[1]);
	}
}
