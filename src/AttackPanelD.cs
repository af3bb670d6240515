/*
 * Runs an attack tile whose gauge fills as the tile takes splash damage and, once full, fires a
 * row or column blast from the tile's cell. Start collects the gauge bars placed under the game
 * manager object. Every handler then finds the gauge for a tile by matching the tile's x and y
 * world position exactly. splashDamage fills the gauge, TurnGaugePanel passes turns to the gauge,
 * and AttackEvent fires the blast and restores state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using System;


[AddComponentMenu("JMF/Panels/AttackPanelD")]
public class AttackPanelD : PanelDefinition {
    /// <summary>
    /// Filled by Start from the game manager's children, so the index follows child order, not
    /// board position.
    /// </summary>
    public tk2dUIProgressBar[] _attackGauge;
    private int ShooterNum;
    /// <summary>
    /// Coroutines started by splashDamage; each entry added here goes with one SpecialGimmickCount
    /// increment that AttackEvent later undoes.
    /// </summary>
    private List<Coroutine> AttackCoroutineList = new List<Coroutine>();
    /// <summary>
    /// Local scale of the last gauge found in Start. AttackEvent pulses a tile to 1.4 times this
    /// value and then restores it.
    /// </summary>
    private Vector3 OriginScale = Vector3.one;

    private int turnCount = 0;

    private void Start()
    {
        int[,] levelObjectList = LevelManager.inst.GetLevelObjectList();
        if(levelObjectList != null)
        {
            // The level list holds three ints per entry, so Length / ELEMENT.MAX is the entry count;
            // entries whose first value is 12 are counted as shooters.
            for (int i = 0; i < levelObjectList.Length / (int)ELEMENT.MAX; i++)
            {
                int type = levelObjectList[i, (int)ELEMENT.TYPE];
                if (type == 12)
                {
                    ShooterNum++;
                }
            }

            // The array is sized from the level data, and the loop below fills it in child order.
            _attackGauge = new tk2dUIProgressBar[ShooterNum];
            int gaugeCount = 0;
            Transform GM = MonoSingleton<GameManager1>.inst.gm.transform;
            for (int i = 0; i < GM.childCount; i++)
            {
                // Only children that carry a progress bar and are named as a spawned ATTACK_D
                // instance count as gauges.
                if (GM.GetChild(i).GetComponent<tk2dUIProgressBar>() != null)
                {
                    if (GM.GetChild(i).name == "ATTACK_D(Clone)")
                    {
                        _attackGauge[gaugeCount] = GM.GetChild(i).GetComponent<tk2dUIProgressBar>();
                        OriginScale = _attackGauge[gaugeCount].transform.localScale;
                        gaugeCount++;
                    }
                }
            }
            turnCount = 0;
        }

    }

    /// <summary>
    /// Passes a turn change to the TurnPanelManager of the gauge at the tile's exact position; a
    /// tile with no gauge there does nothing.
    /// </summary>
    public override void TurnGaugePanel(BoardPanel bp)
    {
        for (int i = 0; i < ShooterNum; i++)
        {
            if (bp.master.position.x == _attackGauge[i].transform.position.x)
            {
                if (bp.master.position.y == _attackGauge[i].transform.position.y)
                {
                    _attackGauge[i].GetComponent<TurnPanelManager>().TurnChange();
                }
            }
        }
    }
    /// <summary>
    /// Marks the matching gauge as damaged and adds 0.2 to its value. Only a hit that finds the
    /// value at exactly 0.8f also starts AttackEvent. The loop stops after the first matching
    /// gauge.
    /// </summary>
    public override bool splashDamage(BoardPanel bp) {
        for (int i = 0; i < ShooterNum; i++)
        {
            if (bp.master.position.x == _attackGauge[i].transform.position.x)
            {
                if (bp.master.position.y == _attackGauge[i].transform.position.y)
                {
                    _attackGauge[i].GetComponent<TurnPanelManager>().isDamage = true;
                    if (_attackGauge[i].Value == 0.8f)
                    {
                        _attackGauge[i].Value += 0.2f;
                        // Started by name, so the panel is passed as the single argument. The
                        // counter raised below is lowered at the end of AttackEvent.
                        Coroutine AttackCoroutine = StartCoroutine("AttackEvent", bp);
                        if (!AttackCoroutineList.Contains(AttackCoroutine))
                        {
                            MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount++;
                            AttackCoroutineList.Add(AttackCoroutine);
                        }

                    }
                    else
                    {
                        _attackGauge[i].Value += 0.2f;
                    }
                    break;
                }
            }
        }
        return false;       // Cannot move, appears like a solid object
    }

    /// <summary>
    /// Polls every 0.3 s until checkedPossibleMove is set. It then empties the tile's gauge and,
    /// according to the gauge's isHorizontal flag, fires a horizontal or vertical power from the
    /// tile's cell and spawns the matching missile prefab. After a camera shake and a 1 s wait it
    /// undoes the pulse, isPlaying and the counter.
    /// </summary>
    IEnumerator AttackEvent(BoardPanel bp)
    {

        MonoSingleton<GameManager1>.inst.isPlaying.Add(this);

        // The ping-pong pulse repeats every 0.1 s until LeanTween.cancel stops it near the end.
        LeanTween.scale(bp.frontPanel.gameObject, OriginScale * 1.4f, 0.1f).setLoopPingPong().setUseEstimatedTime(true);

        while(!bp.master.gm.checkedPossibleMove)
        {
            yield return new WaitForSeconds(0.3f);
        }

        int x = bp.master.arrayRef[0];
        int y = bp.master.arrayRef[1];
        int[] _bpPos = new int[] {x,y};

        for (int i = 0; i < ShooterNum; i++)
        {
            if (bp.master.position.x == _attackGauge[i].transform.position.x)
            {
                if (bp.master.position.y == _attackGauge[i].transform.position.y)
                {
                    _attackGauge[i].Value = 0;
                    if (_attackGauge[i].GetComponent<TurnPanelManager>().isHorizontal)
                    {
                        bp.master.gm.pieceTypes[GameManager.HORIZONTAL].performPower(_bpPos);
                        Instantiate(Resources.Load("HorizontalMissile"), bp.master.gm.board[x,y].position.pZ(-15), Quaternion.identity);
                    }
                    else
                    {
                        bp.master.gm.pieceTypes[GameManager.VERTICAL].performPower(_bpPos);
                        Instantiate(Resources.Load("VerticalMissile"), bp.master.gm.board[x, y].position.pZ(-15), Quaternion.identity);
                    }

                }
            }
        }

        MonoSingleton<GameManager1>.inst.CameraShake();

        yield return new WaitForSeconds(1);

        // Cancel the tween before restoring the scale; otherwise the looping tween would keep
        // overwriting it.
        LeanTween.cancel(bp.frontPanel.gameObject);
        bp.frontPanel.transform.localScale = OriginScale;
        MonoSingleton<GameManager1>.inst.gm.isCheckingPossibleMoves = false;
        MonoSingleton<GameManager1>.inst.isPlaying.Remove(this);
        MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount--;
    }

    public override bool allowsGravity(BoardPanel bp) {
        return false;       // Will not move, appears like a solid object
    }

    public override bool isMatchable(BoardPanel bp) {
        return false;       // Cannot match, appears like a wall
    }

    public override bool isSwitchable(BoardPanel bp) {
        return false;       // Cannot switch, appears like a wall
    }

    public override bool isDestructible(BoardPanel bp) {
        return false;       // Cannot destroy, appears like a wall
    }

    public override bool isStealable(BoardPanel bp) {
        return false;       // Cannot steal, will not fall
    }

    public override bool isFillable(BoardPanel bp) {
        return false;       // Can spawn new pieces on top of this, doesn't matter
    }

    public override bool isSolid(BoardPanel bp) {
        return true;        // Cannot pass through PanelChange or Spawner
    }

    public override void playAudioVisuals(BoardPanel bp) {

    }
}
