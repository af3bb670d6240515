/*
 * A large ice bag cell. Each hit costs one durability, plays the ice sound and reports event 38
 * once per 'I' mission slot. On destruction it reports event 97 once per '6' slot, then resets the
 * 2x2 block it covers.
 */
using UnityEngine;

[AddComponentMenu("JMF/Panels/IceBagPanel")]
public class IceBagPanel : PanelDefinition
{

    public override bool splashDamage(BoardPanel bp)
    {
        bp.durability--;
        playAudioVisuals(bp);

        // There is no break, so each 'I' slot counts separately: a GameType with two 'I'
        // characters among its first MissionObjectNum characters makes two calls per hit.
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
    /// Only the cell below, the cell to the right and the cell below-right become BASIC. This cell
    /// keeps its type but, like the other three, ends at durability -1.
    /// </summary>
    public override void onPanelDestroy(BoardPanel bp)
    {
        for (int i = 0; i < LevelManager.inst.MissionObjectNum; i++)
        {
            if (LevelManager.inst.GameType.Substring(i, 1).Equals("6"))
            {
                MonoSingleton<GameManager1>.inst.DesEventCount(97, i, bp.master.position);
            }
        }

        int x = bp.master.arrayRef[0];
        int y = bp.master.arrayRef[1];

        // y - 1 is the row below and x + 1 the column to the right, so the cell needs both to
        // exist or the board lookup goes out of range.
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
