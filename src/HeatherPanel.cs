using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu(@"JMF/Panels/HeatherPanel")]
public class HeatherPanel : PanelDefinition
{
    [HideInInspector]
    public GameManager gm { get { return JMFUtils.gm; } }

    /// <summary>
    /// At 0 durability the hit starts the removal, takes durability below zero and returns false;
    /// a hit during the removal's delay does nothing and returns false. Any other hit loses one
    /// durability, calls HeatherAttack and returns true.
    /// </summary>
    public override bool splashDamage(BoardPanel bp)
    {
        if (bp.durability < 0) return false;
        if (bp.durability == 0)
        {
            bp.durability--;
            gm.Heather_Out(bp);
            StartCoroutine("HeatherDestroy", bp);
            return false;
        }
        else if (bp.durability > 0)
        {
            gm.HeatherAttack(bp);
        }
        bp.durability--;
        playAudioVisuals(bp);
        return true;
    }

    /// <summary>
    /// After a 1 s animation, this resets a 2x2 block to panel type BASIC with durability -1: this
    /// cell, the one below, the one to the right and the one below-right. The cell must not sit on
    /// the last column or the bottom row, or the board lookup goes out of range.
    /// </summary>
    IEnumerator HeatherDestroy(BoardPanel bp)
    {
        bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
        bp.master.gm.animScript.doAnim(animType.HeatherLargeDie, bp.master.arrayRef[0], bp.master.arrayRef[1]);
        playAudioVisuals(bp);
        yield return new WaitForSeconds(1f);

        bp.durability--;

        int x = bp.master.arrayRef[0];
        int y = bp.master.arrayRef[1];

        BoardPanel Panel = bp.master.gm.board[x, y].panel;
        BoardPanel BPanel = bp.master.gm.board[x, y - 1].panel;
        BoardPanel RPanel = bp.master.gm.board[x + 1, y].panel;
        BoardPanel BRPanel = bp.master.gm.board[x + 1, y - 1].panel;

        Panel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        BPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        RPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        BRPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);

        Panel.durability = -1;
        BPanel.durability = -1;
        RPanel.durability = -1;
        BRPanel.durability = -1;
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
        bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
        bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
        bp.master.gm.animScript.doAnim(animType.HeatherLarge, bp.master.arrayRef[0], bp.master.arrayRef[1]);
    }

    /// <summary>
    /// Only the first mission slot marked "t" gets the count.
    /// </summary>
    public override void onPanelDestroy(BoardPanel bp)
    {
        for (int i = 0; i < LevelManager.inst.MissionObjectNum; i++)
        {
            if (LevelManager.inst.GameType.Substring(i, 1).Equals("t"))
            {
                MonoSingleton<GameManager1>.inst.DesEventCount(100, i, bp.master.position);
                break;
            }
        }
    }
}
