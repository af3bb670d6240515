/*
 * Runs a gimmick that takes splash hits until its durability is spent, then sweeps its own column
 * up and down across the board height. splashDamage counts the hits down and starts AttackEvent
 * for a panel that reaches -1 and is not yet in bpList. AttackEvent waits for the possible-move
 * check, reports mission events, and schedules a delayed strike on each cell of the column through
 * the delay coroutines. It then restores the panel's scale and turns it basic. OriginScale and
 * bpList are shared by every panel using this definition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("JMF/Panels/FengVSmallPanel")]
public class FengVSmallPanel : PanelDefinition
{
    /// <summary>
    /// Panels whose attack has started. It blocks a second AttackEvent for a panel still at -1.
    /// </summary>
    List<BoardPanel> bpList = new List<BoardPanel>();
    /// <summary>
    /// Scale recorded on counted hits. It is the base of the pulse and the value restored
    /// afterwards.
    /// </summary>
    Vector3 OriginScale = Vector3.one;

    [HideInInspector]
    public GameManager gm
    {
        get
        {
            return JMFUtils.gm;
        }
    }
    /// <summary>
    /// True while durability is above -1, false once it is -1. Example: durability 1 returns true,
    /// then false on the next hit, which also starts AttackEvent. Later hits only return false.
    /// </summary>
    public override bool splashDamage(BoardPanel bp)
    {
        if (bp.durability > -1)
        {
            bp.durability--;
            playAudioVisuals(bp);
            OriginScale = bp.frontPanel.transform.localScale;
        }

        if (bp.durability == -1)
        {
            if (!bpList.Contains(bp))
            {
                MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount++;
                bpList.Add(bp);
                StartCoroutine("AttackEvent", bp);
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    IEnumerator AttackEvent(BoardPanel bp)
    {
        MonoSingleton<GameManager1>.inst.isPlaying.Add(this);
        LeanTween.scale(bp.frontPanel.gameObject, OriginScale * 1.4f, 0.1f).setLoopPingPong().setUseEstimatedTime(true);

        while (!bp.master.gm.checkedPossibleMove) // wait until possible moves have been checked
        {
            yield return new WaitForSeconds(0.3f);
        }

        // For each mission slot whose GameType character is "?", DesEventCount is called with 30,
        // the slot index and this panel's position.
        for (int i = 0; i < LevelManager.inst.MissionObjectNum; ++i)
        {
            if (LevelManager.inst.GameType.Substring(i, 1) == "?")
            {
                MonoSingleton<GameManager1>.inst.DesEventCount(30, i, bp.master.position);
            }
        }


        bp.master.gm.animScript.doAnim(animType.FENG_Vsmall, bp.master.arrayRef[0], bp.master.arrayRef[1]);

        int posX = bp.master.arrayRef[0];
        int posY = bp.master.arrayRef[1];

        float delayPerPiece = .15f;
        // Offset 0 strikes the panel's own cell from both sides. Example: at row 5 on a height-7
        // board, the upper side stops after row 6 (offset 1) and the lower reaches row 0 at offset
        // 5, 0.75 s in.
        for (int offset = 0; offset < bp.master.gm.boardHeight; offset++)
        {
            if (posY - offset >= 0)
            {
                // Basic cells are destroyed with a sound, and locked, water and stone cells get
                // panelHit. Block cells turn basic, empty ones are skipped, and others receive
                // SplashDamage.
                if (bp.master.gm.board[posX, posY - offset].panel.pnd is BasicPanel)
                {
                    StartCoroutine(bp.master.gm.destroyInTime(posX, posY - offset, delayPerPiece * offset, 10));
                    StartCoroutine(_destroySound(delayPerPiece * offset));
                }
                else if (bp.master.gm.board[posX, posY - offset].panel.pnd is LockedPanel || bp.master.gm.board[posX, posY - offset].panel.pnd is WaterPanel || bp.master.gm.board[posX, posY - offset].panel.pnd is StonePanel)
                {
                    StartCoroutine(_PanelHit(posX, posY - offset, delayPerPiece * offset));
                }
                else if (bp.master.gm.board[posX, posY - offset].panel.pnd is BlockPanel)
                {
                    StartCoroutine(_PanelChange(posX, posY - offset, delayPerPiece * offset));
                }
                else if (bp.master.gm.board[posX, posY - offset].panel.pnd is EmptyPanel)
                {
                    // empty panels take no damage
                }
                else
                {
                    StartCoroutine(_SplashDamage(posX, posY - offset,delayPerPiece * offset));
                }
            }

            if (posY + offset < bp.master.gm.boardHeight)
            {
                // TOP SIDE
                if (bp.master.gm.board[posX, posY + offset].panel.pnd is BasicPanel)
                {
                    StartCoroutine(bp.master.gm.destroyInTime(posX, posY + offset, delayPerPiece * offset, 10));
                    StartCoroutine(_destroySound(delayPerPiece * offset));
                }
                else if (bp.master.gm.board[posX, posY + offset].panel.pnd is LockedPanel || bp.master.gm.board[posX, posY + offset].panel.pnd is WaterPanel || bp.master.gm.board[posX, posY + offset].panel.pnd is StonePanel)
                {
                    StartCoroutine(_PanelHit(posX, posY + offset, delayPerPiece * offset));
                }
                else if (bp.master.gm.board[posX, posY + offset].panel.pnd is BlockPanel)
                {
                    StartCoroutine(_PanelChange(posX, posY + offset, delayPerPiece * offset));
                }
                else if (bp.master.gm.board[posX, posY + offset].panel.pnd is EmptyPanel)
                {
                    // This is the last step of the loop body, so it acts like the empty branch on
                    // the lower side.
                    continue;
                }
                else
                {
                    StartCoroutine(_SplashDamage(posX, posY + offset, delayPerPiece * offset));
                }
            }
        }

        int childCount = bp.master.panel.frontPanel.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            bp.master.panel.frontPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
        // The wait lasts one step past the farthest strike, so conversion happens once every cell
        // has been struck.
        yield return new WaitForSeconds(delayPerPiece * bp.master.gm.boardHeight);

        LeanTween.cancel(bp.frontPanel.gameObject);
        bp.frontPanel.transform.localScale = OriginScale;
        gm.isCheckingPossibleMoves = false;
        MonoSingleton<GameManager1>.inst.isPlaying.Remove(this);

        // The panel becomes basic before SpecialGimmickCount drops.
        bp.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount--;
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
        return true;
    }
    public override bool isSolid(BoardPanel bp)
    {
        return true;
    }

    /// <summary>
    /// Plays PUMKINDESTROY twice and the small pumpkin animation at the panel's cell.
    /// </summary>
    public override void playAudioVisuals(BoardPanel bp)
    {
        bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
        bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
        bp.master.gm.animScript.doAnim(animType.PUMKINSMALL, bp.master.arrayRef[0], bp.master.arrayRef[1]);
    }

    /// <summary>
    /// Each helper waits _delay seconds and then acts on one cell through gm.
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

    IEnumerator _PanelChange(int _posX, int _posY, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // Here the sound is played before the cell is converted to panelTypes[GameManager.BASIC].
        gm.audioScript.playSound(PlayFx.ROCKP);
        gm.board[_posX, _posY].panel.setType(gm.panelTypes[GameManager.BASIC], 0);
        gm.animScript.doAnim(animType.NBOXPANEL, _posX, _posY);
    }

    /// <summary>
    /// Plays only the sound. destroyInTime handles the matching destruction.
    /// </summary>
    IEnumerator _destroySound(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        gm.audioScript.playSound(PlayFx.ROCKP);
    }
}
