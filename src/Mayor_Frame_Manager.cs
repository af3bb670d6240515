/*
 * Same routine as the Heather frame: on Start, the Frame progress bar under Body shows the
 * durability of the board panel at this piece's position, then Body is adjusted.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mayor_Frame_Manager : MonoBehaviour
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
        // Float division by 14, so durability 7 shows a half-full bar and 14 a full one.
        Gauge.Value = CurHP * 1f / 14f;

        tBody.localPosition = tBody.localPosition.sXY(1.1f, -1.1f);
    }
}  // class Mayor_Frame_Manager
