/*
 * Runs the spinning gear cells, each paired with a progress-bar gauge that hits fill and that
 * triggers a gear spin once full. Start builds the gauge array from the level data and the board's
 * children. splashDamage and TurnGaugePanel find a cell's gauge by comparing world positions, and
 * queue the cell in BPList when its gauge is full. BPPlay then drains that queue after the game
 * manager has checked possible moves, starting one AnimAction per cell. AnimAction fires the
 * gear's TurnChange and empties the gauge, while isPlay and GearPlay keep the runs from
 * overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("JMF/Panels/GearPanel")]
public class GearPanel : PanelDefinition
{
    /// <summary>
    /// Rebuilt in Start with one slot per counted gear; cells are matched to slots by equal world x
    /// and y, not by index.
    /// </summary>
    public tk2dUIProgressBar[] _attackGauge;
    /// <summary>
    /// Counts the level objects of type 13, and bounds every gauge loop, so each of the first
    /// ShooterNum slots must have been filled by Start.
    /// </summary>
    private int ShooterNum = 0;
    private int turnCount = 0;
    /// <summary>
    /// True while a BPPlay run is active; BPPlay and both callers check it so only one run drains
    /// the queue at a time.
    /// </summary>
    private bool isPlay = false;
    /// <summary>
    /// Set when a gauge is found full; the drain loop in BPPlay runs only while it is true, and
    /// each run clears it at the end.
    /// </summary>
    private bool GearPlay = false;
    /// <summary>
    /// Cells whose gauge is full, drained front first by BPPlay; the Contains checks keep each cell
    /// in the queue at most once.
    /// </summary>
    private List<BoardPanel> BPList = new List<BoardPanel>();

    /// <summary>
    /// Makes one gauge slot per level object of type 13. It then fills the slots from the board's
    /// children named "SpinGear(Clone)", in child order, so the two counts must agree.
    /// </summary>
    void Start()
    {
        BPList.Clear();

        int[,] levelInfoBoardObj = LevelManager.inst.GetLevelObjectList();

        if (levelInfoBoardObj != null)
        {
            // The level list is read as rows of three ints, so Length / ELEMENT.MAX is the row count.
            // Column ELEMENT.TYPE holds the object type.
            for (int i = 0; i < levelInfoBoardObj.Length / (int)ELEMENT.MAX; i++)
            {
                int type = levelInfoBoardObj[i, (int)ELEMENT.TYPE];
                if (type == 13)
                {
                    ShooterNum++;
                }
            }

            _attackGauge = new tk2dUIProgressBar[ShooterNum];

            int gaugeCount = 0;
            // Children of the game manager's gm object are scanned; only those carrying a progress
            // bar and named exactly SpinGear(Clone) fill the slots.
            Transform underBoard = MonoSingleton<GameManager1>.inst.gm.transform;
            for (int i = 0; i < underBoard.childCount; i++)
            {
                if(underBoard.GetChild(i).GetComponent<tk2dUIProgressBar>() != null)
                {
                    if(underBoard.GetChild(i).name =="SpinGear(Clone)")
                    {
                        _attackGauge[gaugeCount] = underBoard.GetChild(i).GetComponent<tk2dUIProgressBar>();
                        gaugeCount++;
                    }
                }
            }

            turnCount = 0;
        }
    }
	
    /// <summary>
    /// Called for this cell on a turn; it leaves the gauge value alone and only re-queues the cell
    /// if its gauge already reads full, then starts BPPlay when no run is active.
    /// </summary>
    public override void TurnGaugePanel(BoardPanel bp)
    {
        // Grid indices handed to the gear's GearPanelManager; the gauge lookup itself uses world
        // position.
        int x = bp.master.arrayRef[0];
        int y = bp.master.arrayRef[1];

        for (int i = 0; i < ShooterNum; i++)
        {
            if(bp.master.position.x == _attackGauge[i].transform.position.x)
            {
                if(bp.master.position.y == _attackGauge[i].transform.position.y)
                {
                    if(_attackGauge[i].Value == 1f)
                    {
                        bp.master.gm.GearActionStart();

                        GearPlay = true;
                        _attackGauge[i].GetComponent<GearPanelManager>().x = x;
                        _attackGauge[i].GetComponent<GearPanelManager>().y = y;
                        _attackGauge[i].GetComponent<GearPanelManager>().isSpin = true;
                        if(!BPList.Contains(bp))
                        {
                            BPList.Add(bp);
                        }
                    }
                }
            }
        }

        if (BPList.Count > 0 && !isPlay)
        {
            // The coroutine is started by name, so renaming BPPlay means updating this string and
            // the ones below.
            StartCoroutine("BPPlay");
        }
    }

    /// <summary>
    /// Each hit adds 0.35 to the matching gauge, and a gauge that then reads exactly 1 marks its
    /// gear to spin and queues the cell; the method returns false in every case.
    /// </summary>
    public override bool splashDamage(BoardPanel bp)
    {
        int x = bp.master.arrayRef[0];
        int y = bp.master.arrayRef[1];

        for (int i = 0; i < ShooterNum; i++)
        {
            if (bp.master.position.x == _attackGauge[i].transform.position.x)
            {
                if (bp.master.position.y == _attackGauge[i].transform.position.y)
                {
                    _attackGauge[i].Value += 0.35f;

                    // Full is tested with exact equality to 1f, so the cell is queued only if the
                    // gauge reads exactly 1 after the addition.
                    if (_attackGauge[i].Value == 1f)
                    {
                        GearPlay = true;
                        bp.master.gm.GearActionStart();
                        _attackGauge[i].GetComponent<GearPanelManager>().x = x;
                        _attackGauge[i].GetComponent<GearPanelManager>().y = y;
                        _attackGauge[i].GetComponent<GearPanelManager>().isSpin = true;
                        if (!BPList.Contains(bp))
                        {
                            BPList.Add(bp);
                        }
                    }          
                }
            }
        }

        if (BPList.Count > 0 && !isPlay)
        {
            StartCoroutine("BPPlay");
        }

        return false;
    }

    /// <summary>
    /// Waits 0.5 s, then polls every 0.2 s until gm.checkedPossibleMove is true. On game over it
    /// ends there with isPlay still set, so later calls start no new run.
    /// </summary>
    IEnumerator BPPlay()
    {
        if (!isPlay)
        {
            if (BPList.Count > 0)
            {
                GearPlay = true;
            }
            isPlay = true;

            yield return new WaitForSeconds(0.5f);
            while (!MonoSingleton<GameManager1>.inst.gm.checkedPossibleMove)
            {
                yield return new WaitForSeconds(0.2f);
            }
            if (MonoSingleton<GameManager1>.inst.gm.isGameOver)
            {
                yield break;
            }
            // No yield inside this loop, so every queued cell gets its AnimAction in the same
            // frame; each then waits its own 0.1 s.
            while (GearPlay)
            {
                if(BPList.Count > 0)
                {
                    StartCoroutine("AnimAction", BPList[0]);
                    BPList.RemoveAt(0);
                }
                if (BPList.Count == 0)
                {
                    break;
                }
            }
            // The flags stay set 1.1 s longer, covering the spins started above; a cell queued
            // meanwhile starts the next run.
            yield return new WaitForSeconds(1.1f);

            isPlay = false;
            GearPlay = false;
            if (BPList.Count > 0)
            {
                StartCoroutine("BPPlay");
            }
        }
    }

    /// <summary>
    /// After 0.1 s, this finds the gauge at the cell's position and checks that it is still full.
    /// If so, it calls TurnChange, empties the gauge, waits 1 s and stops at the first match.
    /// </summary>
    IEnumerator AnimAction(BoardPanel bp)
    {
        if(bp.master.gm.isGameOver)
        {
            yield break;
        }
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < ShooterNum; i++)
        {
            if (bp.master.position.x == _attackGauge[i].transform.position.x)
            {
                 if (bp.master.position.y == _attackGauge[i].transform.position.y )
                {
                    if (_attackGauge[i].Value == 1f)
                    {
                        yield return new WaitForSeconds(0.1f);

                        _attackGauge[i].GetComponent<GearPanelManager>().TurnChange();
                        // Emptying the gauge stops TurnGaugePanel from queuing this cell again
                        // until hits refill it.
                        _attackGauge[i].Value = 0;

                        yield return new WaitForSeconds(1f);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The gear cell blocks gravity, matching, swapping, stealing, filling and destruction, counts
    /// as solid, and plays no audio or visuals of its own.
    /// </summary>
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

    }
}
