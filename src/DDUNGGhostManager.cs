using System.Collections;
using UnityEngine;

/// <summary>
/// On the visual of a broken ghost: it flies off, its goal ("5") counts, and the cell becomes a plain
/// tile. Ends the SpecialGimmickCount that GhostPanel raised.
/// </summary>
public class DDUNGGhostManager : MonoBehaviour
{
	public bool isPlay;

	public void DDungAnim(BoardPanel bp)
	{
		isPlay = true;
		StartCoroutine(Leave(bp));
	}

	IEnumerator Leave(BoardPanel bp)
	{
		LeanTween.moveLocalY(gameObject, transform.localPosition.y + 1f, 0.6f);
		yield return new WaitForSeconds(0.6f);
		GameManager gm = bp.master.gm;
		gm.ReportGoal('5', bp.master.position);
		bp.setType(gm.panelTypes[GameManager.BASIC], 0);
		gm.SpecialGimmickCount--;
		isPlay = false;
	}
}
