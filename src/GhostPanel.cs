using UnityEngine;

[AddComponentMenu("JMF/Panels/GhostPanel")]
public class GhostPanel : PanelDefinition
{

    /// <summary>
    /// Each hit plays the stone animation and takes one durability. The hit that reaches 0 turns
    /// the cell into panel type GHOST_BROKEN and starts the ghost animation, and later hits only start it
    /// again. The isPlay check keeps SpecialGimmickCount from rising while an animation already
    /// runs. The method always returns false.
    /// </summary>
    public override bool splashDamage(BoardPanel bp)
    {
        if (bp.durability > 1)
        {
            bp.master.gm.animScript.doAnim(animType.STONE, bp.master.arrayRef[0], bp.master.arrayRef[1]);
            bp.durability--;
            return true;
        }
        else if (bp.durability == 1)
        {
            bp.master.gm.animScript.doAnim(animType.STONE, bp.master.arrayRef[0], bp.master.arrayRef[1]);
            bp.durability--;
            bp.setType(bp.master.gm.panelTypes[GameManager.GHOST_BROKEN], 0);
            if (!bp.frontPanel.GetComponent<DDUNGGhostManager>().isPlay)
            {
                MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount++;
                bp.frontPanel.GetComponent<DDUNGGhostManager>().DDungAnim(bp);
            }
        }
        else
        {
            if (!bp.frontPanel.GetComponent<DDUNGGhostManager>().isPlay)
            {
                MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount++;
                bp.frontPanel.GetComponent<DDUNGGhostManager>().DDungAnim(bp);
            }
        }

        return false;
    }

    public override bool allowsGravity(BoardPanel bp)
    {
        return false;
    }

    public override bool isMatchable(BoardPanel bp)
    {
        return false;
    }

    public override bool isSwitchable(BoardPanel bp)
    {
        return false;
    }

    public override bool isDestructible(BoardPanel bp)
    {
        return false;
    }

    public override bool isStealable(BoardPanel bp)
    {
        return false;
    }

    public override bool isFillable(BoardPanel bp)
    {
        return false;
    }

    public override bool isSolid(BoardPanel bp)
    {
        return true;
    }

    public override void playAudioVisuals(BoardPanel bp)
    {

    }
}
