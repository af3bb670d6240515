/*
 * An ice layer that loses one durability point per splash hit and reports ice-mission progress
 * when it is destroyed.
 */
using UnityEngine;

[AddComponentMenu("JMF/Panels/FrostPanel")]
public class FrostPanel: PanelDefinition
{
  /// <summary>
  /// Lowers durability by one, plays the ice sound and animation, and returns true.
  /// </summary>
  public override bool splashDamage(BoardPanel bp)
  {
    bp.durability--;

    playAudioVisuals(bp);

    return true;
  }

  public override void onPanelDestroy(BoardPanel bp)
  {
    //Collect Ice
    for(int i=0; i<LevelManager.inst.MissionObjectNum; i ++)
    {
      //count
      if(LevelManager.inst.GameType.Substring (i, 1) == "I")
      {
        MonoSingleton<GameManager1>.inst.DesEventCount((int)levelEvent.ICEPANEL, i, bp.master.position);
      }
    }
  }
  public override bool allowsGravity(BoardPanel bp) { return false; }

  public override bool isMatchable(BoardPanel bp) { return false; }

  public override bool isSwitchable(BoardPanel bp) { return false; }

  public override bool isDestructible(BoardPanel bp) { return false; }

  public override bool isStealable(BoardPanel bp) { return false; }

  /// <summary>
  /// Unlike the fire shooters, this panel accepts filling while it stays solid.
  /// </summary>
  public override bool isFillable(BoardPanel bp) { return true; }

  public override bool isSolid(BoardPanel bp) { return true; }

  public override void playAudioVisuals(BoardPanel bp)
  {
    bp.master.gm.audioScript.playSound(PlayFx.ICEP);

    bp.master.gm.animScript.doAnim(animType.OAKPANEL, bp.master.arrayRef [0], bp.master.arrayRef [1]);
  }
}
