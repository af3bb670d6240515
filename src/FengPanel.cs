/*
 * Runs a breakable tile that, once its durability reaches -1, sends a blast outward across two
 * rows and then clears itself. splashDamage lowers durability, and the first time a given panel
 * reaches -1 it raises SpecialGimmickCount and starts AttackEvent. AttackEvent waits for
 * checkedPossibleMove and then strikes every cell in the tile's row and the row below, adding 0.2
 * s of delay for each column of distance. When the blast ends it resets a 2x2 block of cells to
 * type BASIC. The small coroutines at the end each apply one delayed strike.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("JMF/Panels/FengPanel")]
public class FengPanel : PanelDefinition
{
    /// <summary>
    /// Panels whose attack has already started. Later hits at -1 on the same panel cannot start a
    /// second AttackEvent.
    /// </summary>
    List<BoardPanel> bpList = new List<BoardPanel>();
    /// <summary>
    /// The front panel's scale, saved on each damaging hit. AttackEvent pulses around this value
    /// and then restores it.
    /// </summary>
    Vector3 OriginScale = Vector3.one;

    [HideInInspector]
    public GameManager gm { get { return JMFUtils.gm; } }
    /// <summary>
    /// Example: durability 1 drops to 0 and returns true. The next hit drops it to -1, starts the
    /// attack and returns false, as does every later hit.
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

        return true;       // Can move, appears like a normal Basic Piece
    }

    /// <summary>
    /// Polls every 0.3 s until the board sets checkedPossibleMove; only then does the blast begin.
    /// </summary>
    IEnumerator AttackEvent(BoardPanel bp)
    {
        MonoSingleton<GameManager1>.inst.isPlaying.Add(this);
        LeanTween.scale(bp.frontPanel.gameObject, OriginScale * 1.4f, 0.1f).setLoopPingPong().setUseEstimatedTime(true);
        while (!bp.master.gm.checkedPossibleMove)
        {            
            yield return new WaitForSeconds(0.3f);          
        }

        bp.master.gm.animScript.doAnim(animType.RunBig, bp.master.arrayRef[0], bp.master.arrayRef[1]);
        bp.master.gm.audioScript.playSound((PlayFx.PUMKINDESTROY));
        bp.master.gm.animScript.doAnim(animType.PUMKINLARGE2, bp.master.arrayRef[0], bp.master.arrayRef[1]);

        int posX = bp.master.arrayRef[0];
        int posY = bp.master.arrayRef[1];

        // On a board 9 wide the largest offset is 8, so the farthest strikes land 1.6 s after the
        // first.
        float delayPerPiece = 0.2f;
        for (int offset = 0; offset < bp.master.gm.boardWidth; offset++)
        {
            // y takes the values -1 and 0, which covers the tile's row and the row below it.
            for(int y = -1; y < 1; y++)
            {
                // Offset 0 is visited by both the left and the right pass, so the tile's own
                // column is struck twice.
                if (posX - offset >= 0)
                {
                    // Plain cells lose their piece, and locked, water and stone panels take a
                    // panel hit. Block panels turn into BASIC, empty panels are skipped, and every
                    // other panel takes splash damage.
                    if (gm.board[posX - offset, posY + y].panel.pnd is BasicPanel)
                    {
                        StartCoroutine(gm.destroyInTime(posX - offset, posY + y, delayPerPiece * offset, 10));
                        StartCoroutine(_destroySound(delayPerPiece * offset));
                    }
                    else if ((gm.board[posX - offset, posY + y].panel.pnd is LockedPanel) || (gm.board[posX - offset, posY + y].panel.pnd is WaterPanel) || (gm.board[posX - offset, posY + y].panel.pnd is StonePanel))
                    {
                        StartCoroutine(_PanelHit(posX - offset, posY + y, delayPerPiece * offset));
                    }
                    else if (gm.board[posX - offset, posY + y].panel.pnd is BlockPanel)
                    {
                        StartCoroutine(_PanelChange(posX - offset, posY + y, delayPerPiece * offset));
                    }
                    else if (gm.board[posX - offset, posY + y].panel.pnd is EmptyPanel)
                    {
                        //뻥  이미 Piece 로 변경된 판때기에 SplashDamge 를 하면 안됨
                    }
                    else
                    {
                        StartCoroutine(_SplashDamage(posX - offset, posY + y, delayPerPiece * offset));
                    }
                }
                
                // Traverse the right-row
                if (posX + offset < bp.master.gm.boardWidth)
                {
                    if (gm.board[posX + offset, posY + y].panel.pnd is BasicPanel)
                    {
                        StartCoroutine(gm.destroyInTime(posX + offset, posY + y, delayPerPiece * offset, 10));
                        StartCoroutine(_destroySound(delayPerPiece * offset));
                    }
                    else if (gm.board[posX + offset, posY + y].panel.pnd is LockedPanel || (gm.board[posX + offset, posY + y].panel.pnd is WaterPanel) || (gm.board[posX + offset, posY + y].panel.pnd is StonePanel))
                    {
                        StartCoroutine(_PanelHit(posX + offset, posY + y, delayPerPiece * offset));
                    }
                    else if (gm.board[posX + offset, posY + y].panel.pnd is BlockPanel)
                    {
                        StartCoroutine(_PanelChange(posX + offset, posY + y, delayPerPiece * offset));
                    }
                    else if (gm.board[posX + offset, posY + y].panel.pnd is EmptyPanel)
                    {
                        // The right pass is the last step of the loop body, so continue only moves
                        // on to the next row. It therefore acts like the empty branch on the left.
                        continue;
                    }
                    else
                    {
                        StartCoroutine(_SplashDamage(posX + offset, posY + y, delayPerPiece * offset));
                    }
                }
            }
        }

        // The tile's cell and the cells below, to the right and below-right are the four cells
        // reset once the blast ends.
        BoardPanel MPanel = bp.master.gm.board[posX, posY].panel;
        BoardPanel BPanel = bp.master.gm.board[posX, posY - 1].panel;
        BoardPanel RPanel = bp.master.gm.board[posX + 1, posY].panel;
        BoardPanel BRPanel = bp.master.gm.board[posX + 1, posY - 1].panel;

        // All four cells hold durability -1 during the wait; afterwards they are rebuilt with
        // durability 0.
        MPanel.durability = -1;
        BPanel.durability = -1;
        RPanel.durability = -1;
        BRPanel.durability = -1;


        // Child visuals are hidden before the wait, one step past the farthest column hit, so the
        // tile looks gone while the blast plays.
        int childCount = bp.master.panel.frontPanel.transform.childCount;
        for (int u = 0; u < childCount; u++)
        {
            bp.master.panel.frontPanel.transform.GetChild(u).gameObject.SetActive(false);
        }        

        yield return new WaitForSeconds(delayPerPiece * bp.master.gm.boardWidth);
        LeanTween.cancel(bp.frontPanel.gameObject);
        bp.frontPanel.transform.localScale = OriginScale;
        MonoSingleton<GameManager1>.inst.isPlaying.Remove(this);
        gm.isCheckingPossibleMoves = false;


        // The four cells become panel type BASIC only after the pulse stops and the tile has left
        // isPlaying.
        MPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        BPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        RPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);
        BRPanel.setType(bp.master.gm.panelTypes[GameManager.BASIC], 0);

        // Balances the increment made in splashDamage when this attack started.
        MonoSingleton<GameManager1>.inst.gm.SpecialGimmickCount--;
    }

    public override bool allowsGravity(BoardPanel bp)
    {
        return false;       // Will not move, appears like a solid object
    }

    public override bool isMatchable(BoardPanel bp)
    {
        return false;       // Cannot match
    }

    public override bool isSwitchable(BoardPanel bp)
    {
        return false;       // Cannot switch
    }

    public override bool isDestructible(BoardPanel bp)
    {
        return false;       // Cannot destroy
    }

    public override bool isStealable(BoardPanel bp)
    {
        return false;       // Cannot steal, will not fall
    }

    public override bool isFillable(BoardPanel bp)
    {
        return true;       // Can spawn new pieces on top of this, doesn't matter
    }

    public override bool isSolid(BoardPanel bp)
    {
        return true;        // Cannot pass through PanelChange or Spawner
    }

    /// <summary>
    /// Every damaging hit plays the destroy sound twice and the large animation.
    /// </summary>
    public override void playAudioVisuals(BoardPanel bp)
    {
        bp.master.gm.audioScript.playSound((PlayFx.PUMKINDESTROY));
        bp.master.gm.audioScript.playSound((PlayFx.PUMKINDESTROY));
        bp.master.gm.animScript.doAnim(animType.PUMKINLARGE, bp.master.arrayRef[0], bp.master.arrayRef[1]);
    }

    
    /// <summary>
    /// Each helper below waits for its delay and then applies one strike. The sweep starts them all
    /// at once, and they land column by column.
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


    /// <summary>
    /// Block panels are rebuilt as type BASIC, with a rock sound and box animation, instead of
    /// taking damage.
    /// </summary>
    IEnumerator _PanelChange(int _posX, int _posY, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        gm.audioScript.playSound(PlayFx.ROCKP);
        gm.board[_posX, _posY].panel.setType(gm.panelTypes[GameManager.BASIC]);
        gm.animScript.doAnim(animType.NBOXPANEL, _posX, _posY);
    }

    /// <summary>
    /// Plays the rock sound alongside each delayed piece removal from a plain cell.
    /// </summary>
    IEnumerator _destroySound(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        gm.audioScript.playSound(PlayFx.ROCKP);
    }
}
