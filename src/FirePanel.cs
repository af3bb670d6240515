/*
 * Charges and fires the board's fire shooters. Start counts FIRE entries in the level object list
 * and pairs each one with a gauge and a Spine animation found among the board's children.
 * splashDamage adds 0.5 to the gauge at the hit cell, and the hit that fills it starts
 * AttackEvent, which damages the cell at array row y + 1. During an attack the panel is listed in
 * isPlaying and SpecialGimmickCount is raised, and AttackEvent undoes both when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("JMF/Panels/FirePanel")]
public class FirePanel: PanelDefinition
{
  /// <summary>
  /// Filled in the order that matching children appear under the board, so index i of both arrays
  /// belongs to the same shooter.
  /// </summary>
  public tk2dUIProgressBar[] _attackGauge;
  public Spine.Unity.SkeletonAnimation[] _spineObject;

  private List<Coroutine> AttackCoroutineList = new List<Coroutine>();
  private int ShooterNum = 0;

  /// <summary>
  /// Holds the local scale of the last gauge found in Start; AttackEvent resets the hit panel to it
  /// after the pulse.
  /// </summary>
  private Vector3 OriginScale = Vector3.one;

  [HideInInspector]
  public GameManager gm
  {
    get { return JMFUtils.gm; }
  }

  void Start()
  {
    // The level object list has three columns per row, so Length / ELEMENT.MAX is the row count and
    // column ELEMENT.TYPE holds the object type.
    int[,] levelObjectList = LevelManager.inst.GetLevelObjectList();

    if(levelObjectList != null)
    {
      for(int i = 0; i < levelObjectList.Length / (int)ELEMENT.MAX; i ++)
      {
        int type = levelObjectList[i, (int)ELEMENT.TYPE];

        if(type == (int)SwitchType.FIRE)
          ShooterNum++;
      }

      _attackGauge = new tk2dUIProgressBar[ShooterNum];
      _spineObject = new Spine.Unity.SkeletonAnimation[ShooterNum];

      int iArraysNum = 0;

      Transform GM = MonoSingleton<GameManager1>.inst.gm.transform;

      for(int i = 0; i < GM.childCount; i++)
      {
        if(GM.GetChild(i).GetComponent<tk2dUIProgressBar>() != null)
        {
          // The number of children with a gauge and this exact clone name must not exceed
          // ShooterNum, because the arrays were sized from it.
          if(GM.GetChild(i).name == "Fire(Clone)")
          {
            _attackGauge[iArraysNum] = (GM.GetChild(i)).GetComponent<tk2dUIProgressBar>();
            _spineObject[iArraysNum] = (_attackGauge[iArraysNum].transform.Find("Fire_SPINE")).GetComponent<Spine.Unity.SkeletonAnimation>();

            OriginScale = _attackGauge[iArraysNum].transform.localScale;

            iArraysNum ++;
          }
        }
      }
    }
  }

  /// <summary>
  /// Finds the shooter by exact equality of the gauge's world x and y with the hit cell, handles
  /// only the first match, and returns false in every path.
  /// </summary>
  public override bool splashDamage(BoardPanel bp)
  {
    for(int i = 0; i < ShooterNum; i ++)
    {
      if(bp.master.position.x == _attackGauge[i].transform.position.x)
      {
        if(bp.master.position.y == _attackGauge[i].transform.position.y)
        {
          // Starting from 0, the first hit raises the gauge to 0.5 and loops the ATT-FIRE charge
          // animation; the second hit finds 0.5, fills the gauge to 1 and fires.
          if(_attackGauge[i].Value == 0.5f)
          {
            _attackGauge[i].Value += 0.5f;

            // Started by name with bp as its only argument, so the string has to match the
            // AttackEvent method.
            Coroutine AttackCoroutine = StartCoroutine("AttackEvent", bp);

            bp.master.gm.animScript.doAnim(animType.FIRE_BASE, bp.master.arrayRef [0], bp.master.arrayRef [1]);

            if (!AttackCoroutineList.Contains(AttackCoroutine))
              {
                MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount++;
                AttackCoroutineList.Add(AttackCoroutine);
              }
          }
          else
          {
            _attackGauge[i].Value += 0.5f;

            _spineObject[i].state.SetAnimation(0, "ATT-FIRE", true);

            bp.master.gm.animScript.doAnim(animType.FIRE_BASE, bp.master.arrayRef [0], bp.master.arrayRef [1]);

            bp.master.gm.audioScript.playSound(PlayFx.FIRE);
          }

          break;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Runs one attack: it pulses the panel, waits for the move check, resets the gauge, and then
  /// damages cell (x, y + 1) after a short delay.
  /// </summary>
  IEnumerator AttackEvent(BoardPanel bp)
  {
    MonoSingleton<GameManager1>.inst.isPlaying.Add(this);

    // Ping-pongs the front panel toward 1.4 times OriginScale in 0.1 s steps until it is cancelled
    // below.
    LeanTween.scale(bp.frontPanel.gameObject, OriginScale * 1.4f, 0.1f).setLoopPingPong().setUseEstimatedTime(true);

    while(bp.master.gm.checkedPossibleMove == false)
    {
      yield return new WaitForSeconds(0.3f);
    }

    int bpPosx = bp.master.arrayRef[0];
    int bpPosY = bp.master.arrayRef[1];

    float delayPerPiece = 0.15f;

    for(int i = 0; i < ShooterNum; i ++)
    {
      if(bp.master.position.x == _attackGauge[i].transform.position.x)
      {
        if(bp.master.position.y == _attackGauge[i].transform.position.y)
        {
          _attackGauge[i].Value = 0.0f;

          bp.master.gm.animScript.doAnim(animType.FIRE_ATTACK, bp.master.arrayRef [0], bp.master.arrayRef [1] +1);
          bp.master.gm.audioScript.playSound(PlayFx.FIRE);

          _spineObject[i].state.SetAnimation(0, "ATT-FIRE2", false);
          _spineObject[i].state.AddAnimation(0, "base", true, 0.0f);
          //Fire Attack Animation
        }
      }
    }

    //CameraShake 조심
    yield return new WaitForSeconds(0.4f);

    // Chooses the damage by the target panel's type: a basic panel is destroyed, a locked, water
    // or stone panel is hit, and anything else takes splash damage, each after delayPerPiece (0.15
    // s).
    if(bp.master.gm.board [bpPosx, bpPosY + 1].panel.pnd is BasicPanel)
    {
      StartCoroutine(bp.master.gm.destroyInTime(bpPosx, bpPosY + 1, delayPerPiece, (int)levelEvent.ETC));
    }
    //스톤도 여기 넣음(예술)
    else if(bp.master.gm.board [bpPosx, bpPosY + 1].panel.pnd is LockedPanel ||
      bp.master.gm.board [bpPosx, bpPosY + 1].panel.pnd is WaterPanel ||
      bp.master.gm.board [bpPosx, bpPosY + 1].panel.pnd is StonePanel) //Lock|Water Panel 타입
    {
      StartCoroutine(_PanelHit(bpPosx, bpPosY + 1, delayPerPiece));
    }
    else
    {
      StartCoroutine(_SplashDamage(bpPosx, bpPosY + 1, delayPerPiece));
    }

    MonoSingleton<GameManager1>.inst.CameraShake();

    yield return new WaitForSeconds(0.2f);

    // Stops the pulse and resets the scale, which the cancelled tween may have left partway.
    LeanTween.cancel(bp.frontPanel.gameObject);
    bp.frontPanel.transform.localScale = OriginScale;

    MonoSingleton<GameManager1>.inst.isPlaying.Remove(this);
    // Balances the increment made in splashDamage when the attack was started.
    MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount--;
  }

  /// <summary>
  /// Shooters are solid and do not take part in gravity, matching, swapping, destruction, stealing
  /// or filling.
  /// </summary>
  public override bool allowsGravity(BoardPanel bp) { return false; }

  public override bool isMatchable(BoardPanel bp) { return false; }

  public override bool isSwitchable(BoardPanel bp) { return false; }

  public override bool isDestructible(BoardPanel bp) { return false; }

  public override bool isStealable(BoardPanel bp) { return false; }

  public override bool isFillable(BoardPanel bp) { return false; }

  public override bool isSolid(BoardPanel bp) { return true; }

  public override void playAudioVisuals(BoardPanel bp) { }


  /// <summary>
  /// Applies splash damage to board cell (x, y) after the delay; _PanelHit below does the same with
  /// panelHit.
  /// </summary>
  IEnumerator _SplashDamage(int _posX, int _posY, float _delay)
  {
    yield return new WaitForSeconds(_delay);

    gm.board[_posX, _posY].SplashDamage();
  }

  IEnumerator _PanelHit(int _posX, int _posY, float _delay)
  {
    yield return new WaitForSeconds(_delay);

    gm.board[_posX, _posY].panelHit();
  }
}
