using UnityEngine;

[AddComponentMenu("JMF/Panels/DungsPanel")]
public class DungsPanel : PanelDefinition
{
    public override bool splashDamage(BoardPanel bp)
    {
        
        // Above 1 a hit only wears the tile down; at 1 it changes type; at 0 or below it only
        // replays the effect.
        if(bp.durability > 1)
        {
            bp.master.gm.animScript.doAnim(animType.STONE, bp.master.arrayRef[0], bp.master.arrayRef[1]);
            bp.durability--;            
            return true;
        }
        else if(bp.durability == 1)
        {
            bp.master.gm.animScript.doAnim(animType.STONE, bp.master.arrayRef[0], bp.master.arrayRef[1]);
            bp.durability--;
            bp.setType(bp.master.gm.panelTypes[GameManager.DUNGS_BROKEN]);

            // The isPlay check keeps the animation and the SpecialGimmickCount raise to one run at
            // a time.
            if (!bp.frontPanel.GetComponent<DungsManager>().isPlay)
            {
                MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount+=1;
                bp.frontPanel.GetComponent<DungsManager>().DungsAnim(bp);
            }
        }
        else
        {
            if (!bp.frontPanel.GetComponent<DungsManager>().isPlay)
            {
                MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount += 1;
                bp.frontPanel.GetComponent<DungsManager>().DungsAnim(bp);
            }
        }
        

        // Always false, so the hit is treated like one on a solid tile.
        return false; 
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
}
