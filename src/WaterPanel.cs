using UnityEngine;

/// <summary>
/// Layer under a piece: the piece plays as on a plain tile, and each match of the piece on it (or a
/// line blast) takes one durability; below 0 the layer is gone.
/// </summary>
[AddComponentMenu("JMF/Panels/WaterPanel")]
public class WaterPanel : PanelDefinition
{
	public override bool gotHit(BoardPanel bp)
	{
		bp.durability--;
		playAudioVisuals(bp);
		return true;
	}

	public override void playAudioVisuals(BoardPanel bp)
	{
		bp.master.gm.audioScript.playSound(PlayFx.ICEP);
		bp.master.gm.animScript.doAnim(animType.OAKPANEL, bp.master.arrayRef[0], bp.master.arrayRef[1]);
	}
}
