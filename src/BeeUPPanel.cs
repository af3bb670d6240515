using System.Collections;
using System.Collections.Generic;
using UnityEngine;



[AddComponentMenu("JMF/Panels/BeeUPPanel")]
public class BeeUPPanel : PanelDefinition {
    private int MoveCount;
    private int _bpDurability;

    WinningConditions wc { get { return JMFUtils.wc; } }
    // Shows the Jelly number and allows the jelly to initiate special effect
    public override bool splashDamage(BoardPanel bp) {
        // Durability may go below zero here, since nothing stops it at -1.
        bp.durability--;
        playAudioVisuals(bp);
        if (bp.durability == -1) {
        }
        return true;        // Can move, appears like a normal Basic Piece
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
        bp.master.gm.audioScript.playSound(PlayFx.TREASURECOLLECTED);
        bp.master.gm.animScript.doAnim(animType.HONEYBase, bp.master.arrayRef[0], bp.master.arrayRef[1]);
    }
    public override void onPanelCreate(BoardPanel bp) {
        // Registers the tile with the winning conditions list; onPanelDestroy removes it again.
        wc.BeeUpList.Add(bp.frontPanel);
        MoveCount = MonoSingleton<GameManager1>.inst.m_moveCheck.MoveCount; 
    }
    public override void onPanelDestroy(BoardPanel bp) {
        // Counts toward the first mission slot whose GameType letter is "q"; the break keeps it to
        // one slot.
        for (int i = 0; i < LevelManager.inst.MissionObjectNum; i++)
        {
            if (LevelManager.inst.GameType.Substring(i, 1) == "q")
            {
                MonoSingleton<GameManager1>.inst.DesEventCount(98, i, bp.master.position);
                bp.master.gm.animScript.doAnim(animType.HONEYBase, bp.master.arrayRef[0], bp.master.arrayRef[1]);
                break;
            }
        }
        wc.BeeUpList.Remove(bp.frontPanel);
    }
    /// <summary>
    /// Runs after the board settles. A tile that took damage this turn does not climb but has its
    /// flag cleared, so it can climb on a later turn.
    /// </summary>
    public override void onBoardStabilize(BoardPanel bp)
    {
        if(bp.frontPanel == null)
        {
            return;
        }

        int x = bp.master.arrayRef[0];
        int y = bp.master.arrayRef[1];

        MoveCount = MonoSingleton<GameManager1>.inst.m_moveCheck.MoveCount;

        // Below the top row the tile climbs into the cell above; on the top row it goes to the
        // game-over path instead.
        if ( y + 1 < MonoSingleton<GameManager1>.inst.gm.boardHeight)
        {
            if (bp.master.gm.board[x, y + 1].panel.pnd is BasicPanel)
            {
                if(bp.master.gm.board[x, y + 1].piece != null)
                {
                    if(!bp.frontPanel.GetComponent<BEEUP_Manager>().isDamage)
                    {
                        // Comparing the manager's stored move count stops the tile from acting
                        // more than once for the same move count.
                        if (MoveCount != bp.frontPanel.GetComponent<BEEUP_Manager>().iMoveCount)
                        {
                            bp.frontPanel.GetComponent<BEEUP_Manager>()._bpDurability = bp.durability;
                            bp.frontPanel.GetComponent<BEEUP_Manager>().isDamage = false;
                            StartCoroutine("BeeChange", bp);
                        }
                    }
                    else
                    {
                        bp.frontPanel.GetComponent<BEEUP_Manager>().isDamage = false;
                    }
                }                
            }
        }
        else
        {
            if (!bp.frontPanel.GetComponent<BEEUP_Manager>().isDamage)
            {
                if (MoveCount != bp.frontPanel.GetComponent<BEEUP_Manager>().iMoveCount)
                {
                    StartCoroutine("BeeUpSuccess", bp);
                }
            }
            else
            {
                bp.frontPanel.GetComponent<BEEUP_Manager>().isDamage = false;
            }
        }
    }

    /// <summary>
    /// Sets the failed flag, plays the escape animation and starts the no-move game over, then
    /// clears the tile to panel type BASIC.
    /// </summary>
    IEnumerator BeeUpSuccess(BoardPanel _bp)
    {
        int x = _bp.master.arrayRef[0];
        int y = _bp.master.arrayRef[1];

        if (y + 1 == MonoSingleton<GameManager1>.inst.gm.boardHeight)
        {
            MonoSingleton<GameManager1>.inst.isBeeUpFailed = true;
            LeanTween.moveY(_bp.master.gm.board[x, y].panel.frontPanel, _bp.master.gm.board[x, y].panel.frontPanel.transform.position.y + 1f, 0.7f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.scale(_bp.master.gm.board[x, y].panel.frontPanel, _bp.master.gm.board[x, y].panel.frontPanel.transform.localScale*1.5f, 0.35f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong().setRepeat(2);
            yield return new WaitForSeconds(0.5f);
            _bp.master.gm.audioScript.playSound((PlayFx.FIRE));
            StartCoroutine(JMFUtils.wc.noMoveGameOver());
            _bp.master.gm.board[x, y].panel.setType(_bp.master.gm.panelTypes[GameManager.BASIC]);
        }
    }

    /// <summary>
    /// Swaps the tile with the piece above, animating both over 0.3 s, then rebuilds the panels:
    /// the old cell becomes type BASIC and the cell above becomes type BEE_CLIMBED with the saved durability.
    /// </summary>
    IEnumerator BeeChange(BoardPanel _bp)
    {        
        int durability = _bp.frontPanel.GetComponent<BEEUP_Manager>()._bpDurability;
        int x = _bp.master.arrayRef[0];
        int y = _bp.master.arrayRef[1];

        LeanTween.moveY(_bp.master.gm.board[x, y].panel.frontPanel, _bp.master.gm.board[x, y + 1].panel.master.position.y, 0.3f).setEase(LeanTweenType.easeInOutSine).setUseEstimatedTime(true);
        if(_bp.master.gm.board[x, y + 1].piece.thisPiece != null)
        {
            LeanTween.moveY(_bp.master.gm.board[x, y + 1].piece.thisPiece, _bp.master.gm.board[x, y].panel.master.position.y, 0.3f).setUseEstimatedTime(true);
        }        
        yield return new WaitForSeconds(0.3f);

        GamePiece _piece = null;
        if (_bp.master.gm.board[x, y + 1].piece.thisPiece != null)
        {
            _piece = _bp.master.gm.board[x, y + 1].piece;
        }


        if (_piece != null)
        {
            // The swapped piece is respawned in the lower cell, so the piece object above is not
            // moved across cells.
            _bp.master.gm.board[x, y].spawnNew_Justin(_piece.pd, _bp.master.gm.board[x, y].panel.master.position, 0, _piece.slotNum);
        }
        _bp.master.gm.board[x, y].panel.setType(_bp.master.gm.panelTypes[GameManager.BASIC], -1);
        _bp.master.gm.board[x, y+1].panel.setType(_bp.master.gm.panelTypes[GameManager.BEE_CLIMBED], durability);
        MonoSingleton<GameManager1>.inst.gm.canMove = true;
    }
}
