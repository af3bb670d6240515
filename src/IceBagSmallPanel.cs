/*
 * A small ice bag cell that reports the same hit event as the large bag, 38 once per 'I' mission
 * slot, and the same destruction event, 97 once per '6' slot, but touches no neighbouring cells.
 */
using UnityEngine;

[AddComponentMenu("JMF/Panels/IceBagSmallPanel")]
public class IceBagSmallPanel : PanelDefinition
{
    /// <summary>
    /// Each hit costs one durability and returns true, with one mission count for every 'I' slot
    /// and no break after the first.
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
    /// Only this cell is set to durability -1, with no 2x2 clearing, so it needs no room to the
    /// right or below.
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

        bp.durability = -1;
    }
}
