using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Horizontal line piece: made by a vertical line of four or more, it clears its row when it
/// shatters, and a cross when swapped with another line piece.
/// </summary>
[AddComponentMenu("JMF/Pieces/HorizontalPiece")]
public class HorizontalPiece : PieceDefinition
{
	public override bool performPower(int[] arrayRef)
	{
		GameManager1.inst.CameraShake();
		gm.audioScript.playSound(PlayFx.ARROWFX);
		PanelDefinition p = gm.board[arrayRef[0], arrayRef[1]].panel.pnd;
		// On an attack panel the sweep starts beside it, so the panel does not hit itself.
		if (p is AttackPanelA || p is AttackPanelC || p is AttackPanelD)
			Sweep(arrayRef[0], arrayRef[1], 1);
		else
		{
			gm.animScript.doAnim(animType.ARROWV, arrayRef[0], arrayRef[1]);
			Sweep(arrayRef[0], arrayRef[1], 0);
		}
		return false;
	}

	public override bool powerMatched(int posX1, int posY1, int posX2, int posY2, bool execute, PieceDefinition thisPd, PieceDefinition otherPd)
	{
		if (otherPd is VerticalPiece || otherPd is HorizontalPiece)
		{
			if (execute)
				StartCoroutine(doPowerMergeVH(posX1, posY1, posX2, posY2));
			return true;
		}
		return false;
	}

	// The piece becomes special when the vertical line through it holds more than two others.
	public override bool matchConditions(int xPos, int yPos, List<Board> linkedCubesX, List<Board> linkedCubesY)
	{
		if (linkedCubesY.Count > 2)
		{
			gm.board[xPos, yPos].convertToSpecial(this);
			gm.board[xPos, yPos].panelHit();
			StartCoroutine(gm.lockJustCreated(xPos, yPos, 0.3f));
			LeanTween.scale(gm.board[xPos, yPos].piece.thisPiece, Vector3.one * 1.5f, 0.15f).setLoopPingPong().setRepeat(2).setEase(LeanTweenType.easeInBack);
			return true;
		}
		return false;
	}

	public override void SelfPower(int[] pos)
	{
		gm.audioScript.playSound(PlayFx.ARROWFX);
		gm.animScript.doAnim(animType.ARROWV, pos[0], pos[1]);
		gm.board[pos[0], pos[1]].piece.destroy(false);
		Sweep(pos[0], pos[1], 0);
	}

	// Left from x (from x - 1 when start is 1) and right from x + 1, 0.1 s a cell.
	void Sweep(int x, int y, int start)
	{
		for (int i = start; i < gm.boardWidth; i++)
		{
			Hit(x - i, y, 0.1f * i);
			Hit(start == 0 ? x + i + 1 : x + i, y, 0.1f * i);
		}
	}

	// A plain tile loses its piece (50 points); a lock, layer or stone takes a direct hit; anything
	// else a splash.
	void Hit(int x, int y, float delay)
	{
		if (x < 0 || y < 0 || x >= gm.boardWidth || y >= gm.boardHeight) return;
		PanelDefinition p = gm.board[x, y].panel.pnd;
		if (p is BasicPanel)
			StartCoroutine(gm.destroyInTime(x, y, delay, 50));
		else
			StartCoroutine(HitLater(x, y, delay, p is LockedPanel || p is WaterPanel || p is StonePanel));
	}

	IEnumerator HitLater(int x, int y, float delay, bool direct)
	{
		yield return new WaitForSeconds(delay);
		if (direct) gm.board[x, y].panelHit();
		else gm.board[x, y].SplashDamage();
	}

	// Both line pieces go to the second cell, then its row and column clear.
	IEnumerator doPowerMergeVH(int posX1, int posY1, int posX2, int posY2)
	{
		gm.audioScript.playSound(PlayFx.ARROWFX);
		StartCoroutine(gm.mergePieces(posX1, posY1, posX2, posY2, false));
		yield return new WaitForSeconds(gm.gemSwitchSpeed);
		GameManager1.inst.CameraShake();
		gm.animScript.doAnim(animType.ARROWVH, posX2, posY2);
		gm.board[posX1, posY1].destroyMarked();
		gm.board[posX2, posY2].destroyMarked();
		for (int i = 0; i < Mathf.Max(gm.boardWidth, gm.boardHeight); i++)
		{
			Hit(posX2 - i, posY2, 0.1f * i);
			if (i > 0) Hit(posX2 + i, posY2, 0.1f * i);
			if (i > 0) Hit(posX2, posY2 - i, 0.1f * i);
			if (i > 0) Hit(posX2, posY2 + i, 0.1f * i);
		}
	}
}
