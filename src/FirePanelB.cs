/*
 * Runs the B-type fire shooters. Start counts B_FIRE entries, gathers each gauge named
 * FirePanelB(Clone) among the board's children, and sets the 0.2 charge step. Every splash hit on
 * a shooter's cell adds one step. The hit that completes the gauge starts AttackEvent, which waits
 * for the move check, empties the gauge, calls FireB on the cell and spawns FireMissileB. The
 * attack is tracked through isPlaying and SpecialGimmickCount, and both are reverted when it
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("JMF/Panels/FirePanelB")]
public class FirePanelB: PanelDefinition
{
  public tk2dUIProgressBar[] _attackGauge;

  private List<Coroutine> AttackCoroutineList = new List<Coroutine>();
  private Vector3 OriginScale = Vector3.one;
  private int ShooterNum = 0;
  /// <summary>
  /// The amount each hit adds to a gauge (0.2). The full threshold is computed from it.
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

        if(type == (int)SwitchType.B_FIRE)
          ShooterNum++;
      }

      _attackGauge = new tk2dUIProgressBar[ShooterNum];

      int iArraysNum = 0;

      Transform GM = MonoSingleton<GameManager1>.inst.gm.transform;
      for(int i = 0; i < GM.childCount; i++)
      {
        if(GM.GetChild(i).GetComponent<tk2dUIProgressBar>() != null)
        {
          if(GM.GetChild(i).name == "FirePanelB(Clone)")
          {
            _attackGauge[iArraysNum] = (GM.GetChild(i)).GetComponent<tk2dUIProgressBar>();
            _attackGauge[iArraysNum].Pos = true;

            // Each gauge found overwrites this value, so AttackEvent restores the scale of the
            // last one.
            OriginScale = _attackGauge[iArraysNum].transform.localScale;

            iArraysNum ++;
          }
        }
      }
    }
  }

  /// <summary>
  /// Finds the shooter whose gauge sits at exactly the hit cell's world x and y, handles only that
  /// one, and returns false in every path.
  /// </summary>
  public override bool splashDamage(BoardPanel bp)
  {
    for(int i = 0; i < ShooterNum; i ++)
    {
      if(bp.master.position.x == _attackGauge[i].transform.position.x)
      {
        if(bp.master.position.y == _attackGauge[i].transform.position.y)
        {
          // With a step of 0.2, the gauge fires only when it is exactly at 0.8, and that hit
          // brings it to 1. At any other value the hit just adds 0.2 and shakes the camera.
          float FireGaugeTempFull = 1f - FireGaugeUpPercent;

          if(_attackGauge[i].Value == FireGaugeTempFull)
          {
            _attackGauge[i].Value += FireGaugeUpPercent;

            Coroutine AttackCoroutine = StartCoroutine("AttackEvent", bp);

            // The matching decrement happens at the end of AttackEvent.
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
  /// Pulses the front panel at 1.4x and waits, polling every 0.3 s, for checkedPossibleMove before
  /// it fires from the cell's array coordinates.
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
          // Resets the gauge to 0 so charging restarts.
          _attackGauge[i].Value = 0.0f;
        }
      }
    }

    bp.master.gm.FireB(bpPosx, bpPosY);

    // Instantiates the FireMissileB prefab from Resources at the cell's board position passed
    // through pZ(-15).
    Instantiate(Resources.Load("FireMissileB"), bp.master.gm.board [bpPosx ,bpPosY].position.pZ(-15), Quaternion.identity);

    MonoSingleton<GameManager1>.inst.CameraShake();

    // Lets the effect run for one second before the tween is cancelled and the scale is restored.
    yield return new WaitForSeconds(1f);

    LeanTween.cancel(bp.frontPanel.gameObject);
    bp.frontPanel.transform.localScale = OriginScale;

    // Cleared before the panel is removed from isPlaying and the gimmick count is lowered.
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
