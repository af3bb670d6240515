/*
 * A honey cell that loses one durability per hit with a sound and base animation. On destruction
 * it reports mission event 16 and plays the HONEY animation, but only when its durability is
 * exactly 0 and a '^' slot exists.
 */
using UnityEngine;

[AddComponentMenu("JMF/Panels/HoneyPanel")]
public class HoneyPanel : PanelDefinition
{

    /// <summary>
    /// Returns true on every hit, and durability is decremented with no lower bound here.
    /// </summary>
    public override bool splashDamage(BoardPanel bp)
    {
        bp.durability--;
        playAudioVisuals(bp);

        return true;
    }

    public override void onPanelDestroy(BoardPanel bp)
    {
        // Only the first '^' among the first MissionObjectNum characters of GameType is used; the
        // break ends the loop even when durability is not 0, so then nothing is counted.
        for (int i = 0; i < LevelManager.inst.MissionObjectNum; i++)
        {
            if (LevelManager.inst.GameType.Substring(i, 1).Equals("^"))
            {
                if (bp.durability == 0)
                {
                    MonoSingleton<GameManager1>.inst.DesEventCount(16, i, bp.master.position);
                    bp.master.gm.animScript.doAnim(animType.HONEY, bp.master.arrayRef[0], bp.master.arrayRef[1]);
                }
                break;
            }
        }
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
        bp.master.gm.audioScript.playSound(PlayFx.TREASURECOLLECTED);
        bp.master.gm.animScript.doAnim(animType.HONEYBase, bp.master.arrayRef[0], bp.master.arrayRef[1]);
    }
}
