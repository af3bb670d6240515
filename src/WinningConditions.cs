using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's move limit and treasure goals, and the two ways a level ends from the board: the
/// success bonus (the moves left fire line pieces) and the game over when a bee escapes.
/// </summary>
public class WinningConditions : MonoBehaviour
{
	public int allowedMoves;
	public int[] numOfTreasures = new int[0];
	public int[] treasuresCollected = new int[0];
	public List<GamePiece> treasureList3 = new List<GamePiece>();   // dust pieces
	public List<GameObject> BeeUpList = new List<GameObject>();

	GameManager gm { get { return JMFUtils.gm; } }
	GameManager1 gm1 { get { return MonoSingleton<GameManager1>.inst_noneCreate; } }

	// A bee got out: no move is left, and the level is lost.
	public IEnumerator noMoveGameOver()
	{
		gm.canMove = false;
		yield return new WaitForSeconds(0.5f);
		GameManager1 g = gm1;
		if (g == null) yield break;
		if (g.m_moveCheck != null)
		{
			g.m_moveCheck.MoveCount = 0;
			if (g.m_moveCheck.CountSprite != null) g.m_moveCheck.CountSprite.SetText("0");
		}
		g.GameOver();
	}

	// Last look at the board before a loss: the goal counts are taken again from what is on it.
	public void checkShaded()
	{
		gm.RecountPanels();
	}

	// The goals are met: each move left turns a piece into a line piece that fires, then the ending
	// may run (EndingEvent) and GameManager1 shows the result.
	public void SuccessEvent()
	{
		StartCoroutine(SuccessBonus());
	}

	IEnumerator SuccessBonus()
	{
		gm.canMove = false;
		yield return new WaitForSeconds(0.5f);
		GameManager1 g = gm1;
		while (g != null && g.m_moveCheck != null && g.m_moveCheck.MoveCount > 0 && LevelManager.inst.eRankMode != RankMode.eTime)
		{
			g.MoveCheck();
			Board c = gm.BasicPanelCheck();
			if (c != null)
			{
				c.convertToSpecial(gm.pieceTypes[Random.Range(GameManager.HORIZONTAL, GameManager.VERTICAL + 1)]);
				GamePiece p = c.piece;
				yield return new WaitForSeconds(0.2f);
				if (p.master.piece == p) p.destroy(true);
			}
			yield return new WaitForSeconds(0.1f);
		}
		while (!gm.LastCheck()) yield return new WaitForSeconds(0.2f);
		gm.EndingEvent = true;
		if (g != null) g.GameSuccess();
	}
}
