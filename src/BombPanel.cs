using UnityEngine;

[AddComponentMenu("JMF/Panels/BombPanel")]
public class BombPanel : PanelDefinition
{       
    public override bool splashDamage(BoardPanel bp)
    {
        bp.master.gm.animScript.doAnim(animType.BOMBPANELSMALL, bp.master.arrayRef[0], bp.master.arrayRef[1]);
        bp.master.gm.animScript.doAnim(animType.BOMBbaseSmall, bp.master.arrayRef[0], bp.master.arrayRef[1]);
        // Durability never drops below zero here, so extra hits only play the small animations.
        if (bp.durability > 0)
        {
            bp.durability--;
            playAudioVisuals(bp);
            bp.master.gm.audioScript.playSound((PlayFx.STAR));
        }
        return true;
    }
    public override bool allowsGravity(BoardPanel bp)
    {
        return false;       // Will not move, appears like a solid object
    }

    public override bool isMatchable(BoardPanel bp)
    {
        return false;       // Cannot match, appears like a wall
    }

    public override bool isSwitchable(BoardPanel bp)
    {
        return false;       // Cannot switch, appears like a wall
    }

    public override bool isDestructible(BoardPanel bp)
    {
        return false;       // Cannot destroy, appears like a wall
    }

    public override bool isStealable(BoardPanel bp)
    {
        return false;       // Cannot steal, will not fall
    }

    public override bool isFillable(BoardPanel bp)
    {
        return false;       // Can spawn new pieces on top of this, doesn't matter
    }

    public override bool isSolid(BoardPanel bp)
    {
        return true;        // Cannot pass through PanelChange or Spawner
    }

    public override void playAudioVisuals(BoardPanel bp)
    {

    }
    public override void onPanelDestroy(BoardPanel bp)
    {
        for (int i = 0; i < LevelManager.inst.MissionObjectNum; i++)
        {
            // Only the first mission slot with letter "M" is credited.
            if (LevelManager.inst.GameType.Substring(i, 1) == "M")
            {
                MonoSingleton<GameManager1>.inst.DesEventCount(80, i, bp.master.position);
                break;
            }
        }
        bp.master.gm.animScript.doAnim(animType.BOMBPANEL, bp.master.arrayRef[0], bp.master.arrayRef[1]);
        bp.master.gm.animScript.doAnim(animType.BOMBLARGE, bp.master.arrayRef[0], bp.master.arrayRef[1]);
        // Marks the panel as spent after the destroy effects are started.
        bp.durability = -1;
        
    }

    

    
}
