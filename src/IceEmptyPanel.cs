using UnityEngine;

[AddComponentMenu("JMF/Panels/IceEmptyPanel")]
public class IceEmptyPanel : PanelDefinition
{
    /// <summary>
    /// Hits count toward every "I" mission slot, like the ice bags.
    /// </summary>
    public override bool splashDamage(BoardPanel bp)
    {
        bp.durability--;
        playAudioVisuals(bp);

        for (int i = 0; i < LevelManager.inst.MissionObjectNum; i++)
        {
            if (LevelManager.inst.GameType.Substring(i, 1).Equals("I"))
            {
                MonoSingleton<GameManager1>.inst.DesEventCount(38, i, bp.master.position);
            }
        }

        return true;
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
        return true;
    }

    public override bool isSolid(BoardPanel bp)
    {
        return true;
    }

    public override void playAudioVisuals(BoardPanel bp)
    {
        bp.master.gm.audioScript.playSound(PlayFx.ICEP);
        bp.master.gm.animScript.doAnim(animType.OAKPANEL, bp.master.arrayRef[0], bp.master.arrayRef[1]);
    }

    /// <summary>
    /// Clears the cells below, to the right and below-right to panel type BASIC, leaving this cell's
    /// type, and sets all four to durability -1. Unlike the ice bag, it reports no mission count on
    /// destruction. It needs a column to the right and a row below.
    /// </summary>
    public override void onPanelDestroy(BoardPanel bp)
    {
        int x = bp.master.arrayRef[0];
        int y = bp.master.arrayRef[1];

        BoardPanel BPanel = bp.master.gm.board[x, y - 1].panel;
        BoardPanel RPanel = bp.master.gm.board[x + 1, y].panel;
        BoardPanel BRPanel = bp.master.gm.board[x + 1, y - 1].panel;

        BPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        RPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        BRPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);

        bp.durability = -1;
        BPanel.durability = -1;
        RPanel.durability = -1;
        BRPanel.durability = -1;
    }
}
