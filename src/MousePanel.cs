using UnityEngine;

/// <summary>
/// Mouse (panelTypes[GameManager.MOUSE]): each hit makes it jump to another tile with one durability less (its
/// MouseSpineAnim does the jump); a hit at 0 removes it.
/// </summary>
[AddComponentMenu("JMF/Panels/MousePanel")]
public class MousePanel : PanelDefinition
{
	public override bool splashDamage(BoardPanel bp)
	{
		MouseSpineAnim mouse = bp.frontPanel != null ? bp.frontPanel.GetComponent<MouseSpineAnim>() : null;
		if (mouse != null && !mouse.isPlay)
		{
			mouse.MouseAnim(bp);
			StartCoroutine(bp.master.gm.Hold(() => mouse.isPlay));
		}
		return false;
	}

	public override bool allowsGravity(BoardPanel bp) { return false; }
	public override bool isMatchable(BoardPanel bp) { return false; }
	public override bool isSwitchable(BoardPanel bp) { return false; }
	public override bool isDestructible(BoardPanel bp) { return false; }
	public override bool isStealable(BoardPanel bp) { return false; }
	public override bool isFillable(BoardPanel bp) { return false; }
	public override bool isSolid(BoardPanel bp) { return true; }
}
