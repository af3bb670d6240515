/*
 * Clears the whole column of a special piece, or a full row and column when two such pieces meet.
 * A sweep, started by performPower or SelfPower, walks outward from the piece one row at a time
 * and picks an action for each cell by its panel type. Basic panels have their piece destroyed for
 * 50 points, locked, water and stone panels take a panel hit, and any other panel takes splash
 * damage, each delayed 0.1 s more per step. matchConditions makes a cell into this piece, and
 * powerMatched pairs it with a vertical or horizontal piece for doPowerMergeVH. All effects run as
 * coroutines started on this component and act on the shared gm.board grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region Vertical piece

/// <summary>
/// Lists this component under the given path in the Unity Add Component menu.
/// </summary>
[AddComponentMenu("JMF/Pieces/VerticalPiece")]

public class VerticalPiece : PieceDefinition
{
    /// <summary>
    /// arrayRef[0] is the column and arrayRef[1] the row. The camera shakes before the sweep is
    /// scheduled, and the method always returns false.
    /// </summary>
    public override bool performPower(int[] arrayRef)
    {
        GameManager1.inst.CameraShake();
        doPowerVertical(arrayRef);
        return false;
    }

    /// <summary>
    /// Returns true only when the other piece is a VerticalPiece or HorizontalPiece. With execute
    /// false it only reports that the pair is valid and changes nothing. With execute true it
    /// returns before the merge runs, because the merge is a coroutine.
    /// </summary>
    public override bool powerMatched(int posX1, int posY1, int posX2, int posY2, bool execute, PieceDefinition thisPd, PieceDefinition otherPd)
    {
        if (otherPd is VerticalPiece || otherPd is HorizontalPiece)
        {
            if (execute)
            {
                StartCoroutine(doPowerMergeVH(posX1, posY1, posX2, posY2));
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The cell becomes this piece only when linkedCubesX holds more than two entries: a list of 3
    /// qualifies and a list of 2 does not. linkedCubesY is never read. The new piece is hit, locked
    /// for 0.3 s through gm.lockJustCreated, and pulsed to 1.5 times its size.
    /// </summary>
    public override bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY)
    {
        if (linkedCubesX.Count > 2)
        {
            gm.board[xPos, yPos].convertToSpecial(this);
            gm.board[xPos, yPos].panelHit();
            StartCoroutine(gm.lockJustCreated(xPos, yPos, 0.3f));
            LeanTween.scale(gm.board[xPos, yPos].piece.thisPiece, Vector3.one * 1.5f, 0.15f).setLoopPingPong().setRepeat(2).setEase(LeanTweenType.easeInBack);
            return true;
        }
        return false;
    }

    public void doPowerVertical(int[] pos)
    {
        gm.audioScript.playSound(PlayFx.ARROWFX);
        float delay = .1f;
        int mScore = 50;
        // On AttackPanelB, C or D the loop starts at 1, so the piece's own cell is never visited
        // and no arrow animation plays. Rows at the same distance above and below share a delay.
        // For example, from row 3, rows 2 and 4 fire at 0.1 s and rows 1 and 5 at 0.2 s.
        if (gm.board[pos[0], pos[1]].panel.pnd is AttackPanelB || gm.board[pos[0], pos[1]].panel.pnd is AttackPanelC || gm.board[pos[0], pos[1]].panel.pnd is AttackPanelD)
        {
            for (int i = 1; i < gm.boardHeight; i++)
            {
                //up
                if (pos[1] - i >= 0)
                {
                    if (gm.board[pos[0], pos[1] - i].panel.pnd is BasicPanel)
                    {
                        StartCoroutine(gm.destroyInTime(pos[0], pos[1] - i, delay * i, mScore));
                    }
                    else if (gm.board[pos[0], pos[1] - i].panel.pnd is LockedPanel || gm.board[pos[0], pos[1] - i].panel.pnd is WaterPanel || gm.board[pos[0], pos[1] - i].panel.pnd is StonePanel)
                    {
                        StartCoroutine(_PanelHit(pos[0], pos[1] - i, delay * i));
                    }
                    else
                    {
                        StartCoroutine(_SplashDamage(pos[0], pos[1] - i, delay * i));
                    }
                }
                //down
                if (pos[1] + i < gm.boardHeight)
                {
                    if (gm.board[pos[0], pos[1] + i].panel.pnd is BasicPanel)
                    {
                        StartCoroutine(gm.destroyInTime(pos[0], pos[1] + i, delay * i, mScore));
                    }
                    else if (gm.board[pos[0], pos[1] + i].panel.pnd is LockedPanel || gm.board[pos[0], pos[1] + i].panel.pnd is WaterPanel || gm.board[pos[0], pos[1] + i].panel.pnd is StonePanel)
                    {
                        StartCoroutine(_PanelHit(pos[0], pos[1] + i, delay * i));
                    }
                    else
                    {
                        StartCoroutine(_SplashDamage(pos[0], pos[1] + i, delay * i));
                    }
                }
            }
        }
        else
        {
            gm.animScript.doAnim(animType.ARROWV, pos[0], pos[1]);
            // Here i starts at 0, so the up check covers the origin cell with no delay. The down
            // check adds 1 so that it never visits the origin again. Each lower cell shares its
            // delay with the upper cell one row nearer: from row 3, rows 3 and 4 fire at 0 s, and
            // rows 2 and 5 at 0.1 s.
            for (int i = 0; i < gm.boardHeight; i++)
            {
                //up
                if (pos[1] - i >= 0)
                {
                    if (gm.board[pos[0], pos[1] - i].panel.pnd is BasicPanel)
                    {
                        StartCoroutine(gm.destroyInTime(pos[0], pos[1] - i, delay * i, mScore));
                    }
                    else if (gm.board[pos[0], pos[1] - i].panel.pnd is LockedPanel || gm.board[pos[0], pos[1] - i].panel.pnd is WaterPanel || gm.board[pos[0], pos[1] - i].panel.pnd is StonePanel)
                    {
                        StartCoroutine(_PanelHit(pos[0], pos[1] - i, delay * i));
                    }
                    else
                    {
                        StartCoroutine(_SplashDamage(pos[0], pos[1] - i, delay * i));
                    }
                }
                //down
                if (pos[1] + i + 1 < gm.boardHeight)
                {
                    if (gm.board[pos[0], pos[1] + i + 1].panel.pnd is BasicPanel)
                    {
                        StartCoroutine(gm.destroyInTime(pos[0], pos[1] + i + 1, delay * i, mScore));
                    }
                    else if (gm.board[pos[0], pos[1] + i + 1].panel.pnd is LockedPanel || gm.board[pos[0], pos[1] + i + 1].panel.pnd is WaterPanel ||  gm.board[pos[0], pos[1] + i + 1].panel.pnd is StonePanel)
                    {
                        StartCoroutine(_PanelHit(pos[0], pos[1] + i + 1, delay * i));
                    }
                    else
                    {
                        StartCoroutine(_SplashDamage(pos[0], pos[1] + i + 1, delay * i));
                    }
                }
            }
        }


    }

    /// <summary>
    /// Runs the same column sweep as the non-attack branch of doPowerVertical. It first destroys
    /// the piece at pos, and it has no camera shake and no attack-panel check.
    /// </summary>
    public override void SelfPower(int[] pos)
    {
        gm.audioScript.playSound(PlayFx.ARROWFX);
        float delay = .1f;
        int mScore = 50;
        gm.animScript.doAnim(animType.ARROWV, pos[0], pos[1]);
        // The piece goes before any action is scheduled, and the i = 0 pass still visits its cell.
        gm.board[pos[0], pos[1]].piece.destroy(false);
        for (int i = 0; i < gm.boardHeight; i++)
        {
            //up
            if (pos[1] - i >= 0)
            {
                if (gm.board[pos[0], pos[1] - i].panel.pnd is BasicPanel)
                {
                    StartCoroutine(gm.destroyInTime(pos[0], pos[1] - i, delay * i, mScore));
                }
                else if (gm.board[pos[0], pos[1] - i].panel.pnd is LockedPanel || gm.board[pos[0], pos[1] - i].panel.pnd is WaterPanel || gm.board[pos[0], pos[1] - i].panel.pnd is StonePanel)
                {
                    StartCoroutine(_PanelHit(pos[0], pos[1] - i, delay * i));
                }
                else
                {
                    StartCoroutine(_SplashDamage(pos[0], pos[1] - i, delay * i));
                }
            }
            //down
            if (pos[1] + i + 1 < gm.boardHeight)
            {
                if (gm.board[pos[0], pos[1] + i + 1].panel.pnd is BasicPanel)
                {
                    StartCoroutine(gm.destroyInTime(pos[0], pos[1] + i + 1, delay * i, mScore));
                }
                else if (gm.board[pos[0], pos[1] + i + 1].panel.pnd is LockedPanel || gm.board[pos[0], pos[1] + i + 1].panel.pnd is WaterPanel || gm.board[pos[0], pos[1] + i + 1].panel.pnd is StonePanel)
                {
                    StartCoroutine(_PanelHit(pos[0], pos[1] + i + 1, delay * i));
                }
                else
                {
                    StartCoroutine(_SplashDamage(pos[0], pos[1] + i + 1, delay * i));
                }
            }
        }
    }

    /// <summary>
    /// Waits _delay seconds and then hits the panel. The board cell is looked up only after the
    /// wait, so it acts on whatever occupies that cell at that time.
    /// </summary>
    IEnumerator _PanelHit(int _posX, int _posY, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        gm.board[_posX, _posY].panelHit();
    }

    /// <summary>
    /// Waits _delay seconds and then applies splash damage to the cell. It reads the board after
    /// the wait, as _PanelHit does.
    /// </summary>
    IEnumerator _SplashDamage(int _posX, int _posY, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        gm.board[_posX, _posY].SplashDamage();
    }

    /// <summary>
    /// Starts gm.mergePieces without waiting for it to finish, then waits gm.gemSwitchSpeed seconds
    /// before shaking the camera and clearing. Both sweeps are centred on the second position.
    /// </summary>
    IEnumerator doPowerMergeVH(int posX1, int posY1, int posX2, int posY2)
    {
        gm.audioScript.playSound(PlayFx.ARROWFX);
        StartCoroutine(gm.mergePieces(posX1, posY1, posX2, posY2, false));
        yield return new WaitForSeconds(gm.gemSwitchSpeed);
        GameManager1.inst.CameraShake();
        float delayPerPiece = .1f;
        int mScore = 50;
        gm.animScript.doAnim(animType.ARROWVH, posX2, posY2);
        // Both merged cells are cleared through destroyMarked before the row and column sweeps
        // schedule their own actions on them.
        gm.board[posX1, posY1].destroyMarked();
        gm.board[posX2, posY2].destroyMarked();
        // In the row sweep, i starts at 0 for both the left and right checks, so each check
        // includes the centre cell. A cell at horizontal distance d gets a delay of 0.1 * d: from
        // column 2, columns 1 and 3 fire at 0.1 s. Looping up to boardWidth lets the sweep reach
        // either edge from any column.
        for (int i = 0; i < gm.boardWidth; i++)
        {
            //left
            if (posX2 - i >= 0)
            {
                if (gm.board[posX2 - i, posY2].panel.pnd is BasicPanel)
                {
                    StartCoroutine(gm.destroyInTime(posX2 - i, posY2, delayPerPiece * i, mScore));
                }
                else if (gm.board[posX2 - i, posY2].panel.pnd is LockedPanel || gm.board[posX2 - i, posY2].panel.pnd is WaterPanel || gm.board[posX2 - i, posY2].panel.pnd is StonePanel)
                {
                    StartCoroutine(_PanelHit(posX2 - i, posY2, delayPerPiece * i));
                }
                else
                {
                    StartCoroutine(_SplashDamage(posX2 - i, posY2, delayPerPiece * i));
                }
            }
            //right
            if (posX2 + i < gm.boardWidth)
            {
                if (gm.board[posX2 + i, posY2].panel.pnd is BasicPanel)
                {
                    StartCoroutine(gm.destroyInTime(posX2 + i, posY2, delayPerPiece * i, mScore));
                }
                else if (gm.board[posX2 + i, posY2].panel.pnd is LockedPanel || gm.board[posX2 + i, posY2].panel.pnd is WaterPanel || gm.board[posX2 + i, posY2].panel.pnd is StonePanel)
                {
                    StartCoroutine(_PanelHit(posX2 + i, posY2, delayPerPiece * i));
                }
                else
                {
                    StartCoroutine(_SplashDamage(posX2 + i, posY2, delayPerPiece * i));
                }
            }
        }
        // The column sweep uses the same per-step delay as the row sweep, so the cross spreads
        // evenly in all four directions. Unlike doPowerVertical, the down check here uses posY2 +
        // i, not posY2 + i + 1.
        for (int i = 0; i < gm.boardHeight; i++)
        {
            //up
            if (posY2 - i >= 0)
            {
                if (gm.board[posX2, posY2 - i].panel.pnd is BasicPanel)
                {
                    StartCoroutine(gm.destroyInTime(posX2, posY2 - i, delayPerPiece * i, mScore));
                }
                else if (gm.board[posX2, posY2 - i].panel.pnd is LockedPanel || gm.board[posX2, posY2 - i].panel.pnd is WaterPanel || gm.board[posX2, posY2 - i].panel.pnd is StonePanel)
                {
                    StartCoroutine(_PanelHit(posX2, posY2 - i, delayPerPiece * i));
                }
                else
                {
                    StartCoroutine(_SplashDamage(posX2, posY2 - i, delayPerPiece * i));
                }
            }
            //down
            if (posY2 + i < gm.boardHeight)
            {
                if (gm.board[posX2, posY2 + i].panel.pnd is BasicPanel)
                {
                    StartCoroutine(gm.destroyInTime(posX2, posY2 + i, delayPerPiece * i, mScore));
                }
                else if (gm.board[posX2, posY2 + i].panel.pnd is LockedPanel || gm.board[posX2, posY2 + i].panel.pnd is WaterPanel || gm.board[posX2, posY2 + i].panel.pnd is StonePanel)
                {
                    StartCoroutine(_PanelHit(posX2, posY2 + i, delayPerPiece * i));
                }
                else
                {
                    StartCoroutine(_SplashDamage(posX2, posY2 + i, delayPerPiece * i));
                }
            }
        }
    }
}
#endregion
