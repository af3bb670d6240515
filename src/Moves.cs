/*
 * Keeps the move counter and its label. MoveChange spends one move per call outside time mode and
 * returns what is left, while MovePlus, Move2Plus and MoveUpPlus give moves back. Move3Event waits
 * for gm.checkedPossibleMove before it shows the move-buy object, and CancelMove3Event stops it by
 * the same coroutine name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Moves : MonoBehaviour
{
	public int MoveCount;
	public tk2dTextMesh CountSprite;
	public AudioClip Move5;
	private bool ADView;
	private int HalfCount;
	private int Rand;

	public int LastMoveCount_mouse;
	public int LastMoveCount_spider;
	public int LastMoveCount_choco;
	public int LastMoveCount_Gear;
	public int LastMoveCount_Road;

	public GameObject MOVEBUYObject;

	private bool isMoveBuy;
	private int beforeMoveCount;
	// Use this for initialization
	void Start ()
	{
		isMoveBuy = false;
		CountSprite.SetText (MoveCount.ToString());

		// HalfCount is set only in step mode.
		if (LevelManager.inst.eRankMode == RankMode.eStep)
		{
			HalfCount = MoveCount / 2;
		}

		LastMoveCount_mouse = MoveCount;
		LastMoveCount_spider = MoveCount;
		LastMoveCount_choco = MoveCount;
		LastMoveCount_Gear = MoveCount;
		LastMoveCount_Road = MoveCount;
	}

	public int MoveChange()
	{

		// Decrementing only above zero keeps the count from going below 0; in time mode the count
		// stays as it is but the label is still refreshed.
		if (MoveCount > 0) {
			if (LevelManager.inst.eRankMode != RankMode.eTime) {
				MoveCount -= 1;
			}

			CountSprite.SetText (MoveCount.ToString ());
		}
	
		// Skipping the pulse while a tween is running keeps repeated calls from stacking scale
		// tweens.
		if(!LeanTween.isTweening(CountSprite.gameObject))
		{
			LeanTween.scale (CountSprite.gameObject, Vector3.one * 1.5f, 0.2f).setLoopPingPong ().setLoopCount (2);
		}

		if (Application.loadedLevelName == "GameScene") {
			CountSprite.color = Color.yellow;
		}

		return MoveCount;
	}

	IEnumerator Move3Event()
	{
		yield return new WaitForSeconds (0.2f);
		
		while(MonoSingleton<GameManager1>.inst.gm.checkedPossibleMove == false)
		{
			yield return new WaitForSeconds (0.2f);
		}
		MOVEBUYObject.SetActive (true);
	}

	public void CancelMove3Event()
	{
		StopCoroutine ("Move3Event");
		MOVEBUYObject.SetActive (false);
	}

	public void MovePlus()
	{
		// Sets the count to 7 rather than adding to it.
		MoveCount = 7;
		CountSprite.SetText (MoveCount.ToString ());
	}

	public void Move2Plus()
	{
		MoveCount += 2;
		CountSprite.SetText (MoveCount.ToString ());
		LeanTween.scale (CountSprite.gameObject, Vector3.one * 1.5f, 0.3f).setLoopPingPong ().setRepeat(2).setUseEstimatedTime(true);
	}

	public void MoveUpPlus(int movecount)
	{
		// Saving the old count lets MoveUpEvent count the label up by one every 0.1 seconds: 3
		// plus 5 shows 4, 5, 6, 7 and then 8.
		beforeMoveCount = MoveCount;
		MoveCount+= movecount;

		StartCoroutine ("MoveUpEvent");
	}

	IEnumerator MoveUpEvent()
	{
		yield return new WaitForSeconds (0.1f);
		while(beforeMoveCount < MoveCount)
		{
			beforeMoveCount++;
			CountSprite.SetText(beforeMoveCount.ToString());

			LeanTween.scale (CountSprite.gameObject, Vector3.one * 1.5f, 0.05f).setLoopPingPong ().setRepeat(2).setUseEstimatedTime(true);

			yield return new WaitForSeconds (0.1f);
		}

		// Cancelling the tween and resetting the scale leaves the label at normal size once the
		// counting ends.
		LeanTween.cancel(CountSprite.gameObject);
		CountSprite.transform.localScale = Vector3.one;
	}
}
