/*
 * Runs the A-type fire shooters. Start counts A_FIRE entries, collects each gauge named
 * FirePanelA(Clone) from the board's children, and sets the 0.2 charge step. Each splash hit on a
 * shooter's cell adds one step. The hit that reaches full starts AttackEvent, which waits for the
 * move check, empties the gauge, calls FireA on the cell and spawns the FireMissileA effect.
 * isPlaying membership and SpecialGimmickCount are raised for the attack and lowered when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[AddComponentMenu("JMF/Panels/FirePanelA")]
public class FirePanelA: PanelDefinition
{
  public tk2dUIProgressBar[] _attackGauge;
  private List<Coroutine> AttackCoroutineList = new List<Coroutine>();
  private Vector3 OriginScale = Vector3.one;
  private int ShooterNum = 0;
  /// <summary>
  /// The gauge gain per hit, set to 0.2 in Start. The firing threshold is derived from it.
  /// </summary>
  private float FireGaugeUpPercent;

  // Use this for initialization
  void Start()
  {
    FireGaugeUpPercent = 0.2f;

    int[,] levelObjectList = LevelManager.inst.GetLevelObjectList();

    if(levelObjectList != null)
    {
      // Three columns (ELEMENT.MAX) per row in the level object list; column ELEMENT.TYPE is the type.
      for(int i = 0; i < levelObjectList.Length / (int)ELEMENT.MAX; i ++)
      {
        int type = levelObjectList[i, (int)ELEMENT.TYPE];

        if(type == (int)SwitchType.A_FIRE)
          ShooterNum++;
      }

      _attackGauge = new tk2dUIProgressBar[ShooterNum];

      int iArraysNum = 0;

      Transform GM = MonoSingleton<GameManager1>.inst.gm.transform;
      for(int i = 0; i < GM.childCount; i++)
      {
        if(GM.GetChild(i).GetComponent<tk2dUIProgressBar>() != null)
        {
          if(GM.GetChild(i).name == "FirePanelA(Clone)")
          {
            _attackGauge[iArraysNum] = (GM.GetChild(i)).GetComponent<tk2dUIProgressBar>();
            _attackGauge[iArraysNum].Pos = true;

            // Taken from each gauge in turn, so the last one found sets the scale that AttackEvent
            // restores.
            OriginScale = _attackGauge[iArraysNum].transform.localScale;

            iArraysNum ++;
          }
        }
      }
    }
  }

  /// <summary>
  /// Matches the hit cell to a shooter by the gauge's exact world x and y, handles only the first
  /// match, and returns false in every path.
  /// </summary>
  public override bool splashDamage(BoardPanel bp)
  {
    for(int i = 0; i < ShooterNum; i ++)
    {
      if(bp.master.position.x == _attackGauge[i].transform.position.x)
      {
        if(bp.master.position.y == _attackGauge[i].transform.position.y)
        {
          // With a step of 0.2 the threshold is 1 - 0.2 = 0.8. A hit at exactly 0.8 adds the step
          // to reach 1 and fires, and any other value only adds the step and shakes the camera.
          float FireGaugeTempFull = 1f - FireGaugeUpPercent;

          if(_attackGauge[i].Value == FireGaugeTempFull)
          {
            _attackGauge[i].Value += FireGaugeUpPercent;

            Coroutine AttackCoroutine = StartCoroutine("AttackEvent", bp);

            // The count raised here is lowered at the end of AttackEvent.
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
  /// Holds the panel in a 1.4x ping-pong pulse until checkedPossibleMove is true, polling every 0.3
  /// s, and then fires from the cell's array coordinates.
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
          // Empties the gauge so the next charge starts again from 0.
          _attackGauge[i].Value = 0.0f;
        }
      }
    }

    bp.master.gm.FireA(bpPosx, bpPosY);

    // Spawns the FireMissileA prefab from Resources at the cell's board position passed through
    // pZ(-15).
    Instantiate(Resources.Load("FireMissileA"), bp.master.gm.board [bpPosx ,bpPosY].position.pZ(-15), Quaternion.identity);

    MonoSingleton<GameManager1>.inst.CameraShake();

    // Gives the missile and shake one second before the pulse is stopped and the scale is reset.
    yield return new WaitForSeconds(1f);

    LeanTween.cancel(bp.frontPanel.gameObject);
    bp.frontPanel.transform.localScale = OriginScale;

    // Cleared before the panel leaves isPlaying and the gimmick count drops.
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
