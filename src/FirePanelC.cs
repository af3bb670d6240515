/*
 * Handles the C-type fire shooters. Start counts C_FIRE entries, picks up each gauge named
 * FirePanelC(Clone) from the board's children, and fixes the charge step at 0.2. A splash hit on a
 * shooter's cell adds one step. The hit that completes the gauge starts AttackEvent, which waits
 * for the move check, empties the gauge, calls FireC on the cell and spawns FireMissileC.
 * SpecialGimmickCount and isPlaying mark the attack while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("JMF/Panels/FirePanelC")]
public class FirePanelC: PanelDefinition
{
  public tk2dUIProgressBar[] _attackGauge;
  private List<Coroutine> AttackCoroutineList = new List<Coroutine>();
  private Vector3 OriginScale = Vector3.one;
  private int ShooterNum = 0;
  /// <summary>
  /// The gain per hit (0.2). The value that triggers firing is 1 minus this.
  /// </summary>
  private float FireGaugeUpPercent;

  // Use this for initialization
  void Start()
  {
    FireGaugeUpPercent = 0.2f;

    int[,] levelObjectList = LevelManager.inst.GetLevelObjectList();

    if(levelObjectList != null)
    {
      for(int i = 0; i < levelObjectList.Length / (int)ELEMENT.MAX; i ++)
      {
        int type = levelObjectList[i, (int)ELEMENT.TYPE];

        if(type == (int)SwitchType.C_FIRE)
          ShooterNum++;
      }

      _attackGauge = new tk2dUIProgressBar[ShooterNum];

      int iArraysNum = 0;

      Transform GM = MonoSingleton<GameManager1>.inst.gm.transform;
      for(int i = 0; i < GM.childCount; i++)
      {
        if(GM.GetChild(i).GetComponent<tk2dUIProgressBar>() != null)
        {
          if(GM.GetChild(i).name == "FirePanelC(Clone)")
          {
            _attackGauge[iArraysNum] = (GM.GetChild(i)).GetComponent<tk2dUIProgressBar>();
            _attackGauge[iArraysNum].Pos = true;

            // Each gauge found replaces this value, so the last one's scale is the one AttackEvent
            // restores.
            OriginScale = _attackGauge[iArraysNum].transform.localScale;

            iArraysNum ++;
          }
        }
      }
    }
  }

  /// <summary>
  /// Locates the shooter by exact equality of the gauge's world x and y with the hit cell, handles
  /// the first match only, and returns false in every path.
  /// </summary>
  public override bool splashDamage(BoardPanel bp)
  {
    for(int i = 0; i < ShooterNum; i ++)
    {
      if(bp.master.position.x == _attackGauge[i].transform.position.x)
      {
        if(bp.master.position.y == _attackGauge[i].transform.position.y)
        {
          // With a 0.2 step the trigger value is 0.8. A hit that finds exactly 0.8 raises the
          // gauge to 1 and launches the attack, while other values gain 0.2 with a camera shake.
          float FireGaugeTempFull = 1f - FireGaugeUpPercent;

          if(_attackGauge[i].Value == FireGaugeTempFull)
          {
            _attackGauge[i].Value += FireGaugeUpPercent;

            Coroutine AttackCoroutine = StartCoroutine("AttackEvent", bp);

            // Lowered again when AttackEvent completes.
            if(!AttackCoroutineList.Contains(AttackCoroutine))
            {
              MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount++;
              AttackCoroutineList.Add(AttackCoroutine);
            }
          }
          else
          {
            _attackGauge[i].Value += FireGaugeUpPercent;

            MonoSingleton<GameManager1>.inst.CameraShake();
          }

          break;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Keeps the front panel pulsing at 1.4x while it polls every 0.3 s for checkedPossibleMove, then
  /// fires from the cell's array coordinates.
  /// </summary>
  IEnumerator AttackEvent(BoardPanel bp)
  {
    MonoSingleton<GameManager1>.inst.isPlaying.Add(this);

    LeanTween.scale(bp.frontPanel.gameObject, OriginScale * 1.4f, 0.1f).setLoopPingPong().setUseEstimatedTime(true);

    while(bp.master.gm.checkedPossibleMove == false)
    {
      yield return new WaitForSeconds(0.3f);
    }

    int bpPosx = bp.master.arrayRef[0];
    int bpPosY = bp.master.arrayRef[1];

    for(int i = 0; i < ShooterNum; i ++)
    {
      if(bp.master.position.x == _attackGauge[i].transform.position.x)
      {
        if(bp.master.position.y == _attackGauge[i].transform.position.y)
        {
          // Clears the gauge so the next charge starts from 0.
          _attackGauge[i].Value = 0.0f;
        }
      }
    }

    bp.master.gm.FireC(bpPosx, bpPosY);

    // Creates the FireMissileC prefab from Resources at the cell's board position passed through
    // pZ(-15).
    Instantiate(Resources.Load("FireMissileC"), bp.master.gm.board [bpPosx ,bpPosY].position.pZ(-15), Quaternion.identity);

    MonoSingleton<GameManager1>.inst.CameraShake();

    // One second is allowed for the effect before the pulse is cancelled and the scale is reset.
    yield return new WaitForSeconds(1f);

    LeanTween.cancel(bp.frontPanel.gameObject);
    bp.frontPanel.transform.localScale = OriginScale;

    // Cleared before the panel is removed from isPlaying and the gimmick count is decremented.
    MonoSingleton<GameManager1>.inst.gm.isCheckingPossibleMoves = false;

    MonoSingleton<GameManager1>.inst.isPlaying.Remove(this);
    MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount--;
  }

  /// <summary>
  /// Solid and inert: no gravity, matching, swapping, destruction, stealing or filling.
  /// </summary>
  public override bool allowsGravity(BoardPanel bp) { return false; }

  public override bool isMatchable(BoardPanel bp) { return false; }

  public override bool isSwitchable(BoardPanel bp) { return false; }

  public override bool isDestructible(BoardPanel bp) { return false; }

  public override bool isStealable(BoardPanel bp) { return false; }

  public override bool isFillable(BoardPanel bp) { return false; }

  public override bool isSolid(BoardPanel bp) { return true; }

  public override void playAudioVisuals(BoardPanel bp) { }
}
