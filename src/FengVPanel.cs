/*
 * Runs a 2x2 gimmick that takes splash hits until its durability is spent, then sweeps the two
 * columns it covers, up and down, across the board height. splashDamage counts the hits down and
 * starts AttackEvent for a panel that reaches -1 and is not yet in bpList. AttackEvent waits for
 * the possible-move check and schedules delayed strikes on both columns through the delay
 * coroutines. It then restores the panel's scale and turns all four footprint cells basic.
 * OriginScale and bpList are shared by every panel using this definition. GameManager1's isPlaying
 * list and SpecialGimmickCount stay raised while an attack runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("JMF/Panels/FengVPanel")]
public class FengVPanel : PanelDefinition
{
    /// <summary>
    /// Panels whose attack has been started. A panel already listed never gets a second
    /// AttackEvent.
    /// </summary>
    List<BoardPanel> bpList = new List<BoardPanel>();
    /// <summary>
    /// Scale recorded on each counted hit, used as the base of the 1.4x pulse and restored at the
    /// end.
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
    /// Returns true while durability is above -1 and false from the hit that brings it to -1
    /// onward. Example: durability 0 becomes -1 on the next hit, which starts AttackEvent once and
    /// returns false.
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
        // The scale loop runs on estimated unscaled time and keeps going until LeanTween.cancel
        // after the wait.
        LeanTween.scale(bp.frontPanel.gameObject, OriginScale * 1.4f, 0.1f).setLoopPingPong().setUseEstimatedTime(true);

        while (!bp.master.gm.checkedPossibleMove) // wait until possible moves have been checked
        {
            yield return new WaitForSeconds(0.3f);
        }

        // Unlike the single-column variants, this one reports no mission events. It plays its
        // sound and two animations at the anchor cell.
        bp.master.gm.animScript.doAnim(animType.FENG_Vbig, bp.master.arrayRef[0], bp.master.arrayRef[1]);
        bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
        bp.master.gm.animScript.doAnim(animType.PUMKINLARGE2, bp.master.arrayRef[0], bp.master.arrayRef[1]);

        int posX = bp.master.arrayRef[0];
        int posY = bp.master.arrayRef[1];

        float delayPerPiece = .15f;
        // Each offset strikes rows posY - offset and posY + offset in both columns posX and posX +
        // 1, at delayPerPiece * offset seconds. Example: at row 2 on a height-9 board, the lower
        // side ends at row 0 (offset 2) and the upper reaches row 8 at offset 6, 0.9 s in.
        for (int offset = 0; offset < bp.master.gm.boardHeight; offset++)
        {
            for (int index = 0; index < 2; index++)
            {
                // Only the row is bounds-checked. Column posX + index assumes posX + 1 is below
                // boardWidth.
                if (posY - offset >= 0)
                {
                    if (bp.master.gm.board[posX + index, posY - offset].panel.pnd is BasicPanel)
                    {
                        StartCoroutine(bp.master.gm.destroyInTime(posX + index, posY - offset, delayPerPiece * offset, 10));
                        StartCoroutine(_destroySound(delayPerPiece * offset));
                    }
                    else if (bp.master.gm.board[posX + index, posY - offset].panel.pnd is LockedPanel || bp.master.gm.board[posX + index, posY - offset].panel.pnd is WaterPanel || bp.master.gm.board[posX + index, posY - offset].panel.pnd is StonePanel)
                    {
                        StartCoroutine(_PanelHit(posX + index, posY - offset, delayPerPiece * offset));
                    }
                    else if (bp.master.gm.board[posX + index, posY - offset].panel.pnd is BlockPanel)
                    {
                        StartCoroutine(_PanelChange(posX + index, posY - offset, delayPerPiece * offset));
                    }
                    else if (bp.master.gm.board[posX + index, posY - offset].panel.pnd is EmptyPanel)
                    {
                        // empty panels take no damage
                    }
                    else
                    {
                        StartCoroutine(_SplashDamage(posX + index, posY - offset, delayPerPiece * offset));
                    }
                }

                if (posY + offset < bp.master.gm.boardHeight)
                {
                    // TOP SIDE
                    if (bp.master.gm.board[posX + index, posY + offset].panel.pnd is BasicPanel)
                    {
                        StartCoroutine(bp.master.gm.destroyInTime(posX + index, posY + offset, delayPerPiece * offset, 10));
                        StartCoroutine(_destroySound(delayPerPiece * offset));
                    }
                    else if (bp.master.gm.board[posX + index, posY + offset].panel.pnd is LockedPanel || bp.master.gm.board[posX + index, posY + offset].panel.pnd is WaterPanel || bp.master.gm.board[posX + index, posY + offset].panel.pnd is StonePanel)
                    {
                        StartCoroutine(_PanelHit(posX + index, posY + offset, delayPerPiece * offset));
                    }
                    else if (bp.master.gm.board[posX + index, posY + offset].panel.pnd is BlockPanel)
                    {
                        StartCoroutine(_PanelChange(posX + index, posY + offset, delayPerPiece * offset));
                    }
                    else if (bp.master.gm.board[posX + index, posY + offset].panel.pnd is EmptyPanel)
                    {
                        // Continues the two-column loop. Because it is the last step of that body,
                        // nothing further is skipped.
                        continue;
                    }
                    else
                    {
                        StartCoroutine(_SplashDamage(posX + index, posY + offset, delayPerPiece * offset));
                    }
                }
            }
        }

        // The footprint is the anchor cell, the cell one row down, and the two cells in column
        // posX + 1. Reading posY - 1 and posX + 1 requires the anchor to be neither in row 0 nor
        // in the last column.
        BoardPanel MPanel = bp.master.gm.board[posX, posY].panel;
        BoardPanel BPanel = bp.master.gm.board[posX, posY - 1].panel;
        BoardPanel RPanel = bp.master.gm.board[posX + 1, posY].panel;
        BoardPanel BRPanel = bp.master.gm.board[posX + 1, posY - 1].panel;

        // All four footprint cells are set to -1 durability before the wait, not only the anchor
        // that reached it through splashDamage.
        MPanel.durability = -1;
        BPanel.durability = -1;
        RPanel.durability = -1;
        BRPanel.durability = -1;

        // Only the anchor's front-panel children are hidden.
        int childCount = bp.master.panel.frontPanel.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            bp.master.panel.frontPanel.transform.GetChild(i).gameObject.SetActive(false);
        }

        // The wait lasts one step past the farthest column hit, so conversion runs once every cell
        // has been struck.
        yield return new WaitForSeconds(delayPerPiece * bp.master.gm.boardHeight);

        LeanTween.cancel(bp.frontPanel.gameObject);
        bp.frontPanel.transform.localScale = OriginScale;
        MonoSingleton<GameManager1>.inst.isPlaying.Remove(this);
        gm.isCheckingPossibleMoves = false;
        
        // All four footprint cells become panelTypes[GameManager.BASIC]; the gimmick count drops only after that.
        MPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        BPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        RPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        BRPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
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
    /// Plays PUMKINDESTROY twice and the large pumpkin animation at the anchor cell.
    /// </summary>
    public override void playAudioVisuals(BoardPanel bp)
    {
        bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
        bp.master.gm.audioScript.playSound(PlayFx.PUMKINDESTROY);
        bp.master.gm.animScript.doAnim(animType.PUMKINLARGE, bp.master.arrayRef[0], bp.master.arrayRef[1]);
    }

    /// <summary>
    /// Each helper waits _delay seconds and then acts on one cell through gm. This is how
    /// AttackEvent staggers the sweep while its own loop finishes at once.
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
        gm.board[_posX, _posY].panel.setType(gm.panelTypes[GameManager.BASIC], 0);
        gm.animScript.doAnim(animType.NBOXPANEL, _posX, _posY);
        gm.audioScript.playSound(PlayFx.ROCKP);
    }

    /// <summary>
    /// Plays only the sound. The matching destruction is scheduled separately through
    /// destroyInTime.
    /// </summary>
    IEnumerator _destroySound(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        gm.audioScript.playSound(PlayFx.ROCKP);
    }
}
