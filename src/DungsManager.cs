using System.Collections;
using UnityEngine;

/// <summary>
/// On the visual of a broken dung pile: it hops off, its goal ("L") counts, and the cell becomes a
/// plain tile. Ends the SpecialGimmickCount that DungsPanel raised.
/// </summary>
public class DungsManager : MonoBehaviour
{
	public bool isPlay;

	public void DungsAnim(BoardPanel bp)
	{
		isPlay = true;
		StartCoroutine(Leave(bp));
	}

	IEnumerator Leave(BoardPanel bp)
	{
		LeanTween.scale(gameObject, Vector3.one * 1.3f, 0.15f).setLoopPingPong().setRepeat(2);
		yield return new WaitForSeconds(0.6f);
		GameManager gm = bp.master.gm;
		gm.ReportGoal('L', bp.master.position);
		bp.setType(gm.panelTypes[GameManager.BASIC], 0);
		gm.SpecialGimmickCount--;
		isPlay = false;
	}
}
