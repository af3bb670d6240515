/*
 * On Start, sets the Frame progress bar under Body from the durability of the board panel at this
 * piece's tracked position, then adjusts Body's local position.
 */
using UnityEngine;
using UnityEngine.UI;

public class Heather_Frame_Manager : MonoBehaviour
{
    private Transform tBody;
    private tk2dUIProgressBar Gauge;
    private Transform tGaugeBar;

    void Start()
    {
        tBody = transform.Find("Body");
        Gauge = tBody.Find("Frame").GetComponent<tk2dUIProgressBar>();
        Gauge.Pos = true;
        tGaugeBar = Gauge.transform.Find("Gauge");

        int[] Cur_pt = GetComponent<PieceTracker>().boardPosition;
        var CurHP = MonoSingleton<GameManager1>.inst.gm.board[Cur_pt[0], Cur_pt[1]].panel.durability;
        // Multiplying by 1f forces float division; durability 7 gives 0.5, and 14 fills the bar.
        Gauge.Value = CurHP * 1f / 14f;

        tBody.localPosition = tBody.localPosition.sXY(1.1f, -1.1f);
    }
}  // class Heather_Frame_Manager
