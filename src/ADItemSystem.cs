/*
 * Shows the remaining shuffle and move-up item counts on two UI groups. Start looks up each
 * group's "Move" child, its "COUNT" board and that board's count text once. It then calls
 * InitCount, which shows both boards with the counts held by MainSystem and hides the "Move"
 * objects. InitCount can be called again later to refresh the numbers.
 */
using UnityEngine;
using DummiesMan;

public class ADItemSystem : MonoSingleton<ADItemSystem>
{
    public GameObject SHUFFLE;
    private GameObject ShuffleAD;
    private GameObject ShuffleCountBoard;
    private tk2dTextMesh ShuffleCountText;
    public GameObject MOVEUP;
    private GameObject MoveUpAD;
    private GameObject MoveUpCountBoard;
    private tk2dTextMesh MoveUpCountText;
    public GameObject ITEM;

    private void Start()
    {
        // Transform.Find returns null for a missing child, so reading gameObject or a component
        // from it throws; these child names must match the hierarchy.
        ShuffleAD = SHUFFLE.transform.Find("Move").gameObject;
        ShuffleCountBoard = SHUFFLE.transform.Find("COUNT").gameObject;
        ShuffleCountText = ShuffleCountBoard.transform.Find("Count_Text").GetComponent<tk2dTextMesh>();

        MoveUpAD = MOVEUP.transform.Find("Move").gameObject;
        MoveUpCountBoard = MOVEUP.transform.Find("COUNT").gameObject;
        MoveUpCountText = MoveUpCountBoard.transform.Find("Count_Text").GetComponent<tk2dTextMesh>();

        InitCount();
    }
    public void InitCount()
    {
        ShuffleCountBoard.SetActive(true);
        ShuffleCountText.SetText(MainSystem.inst.ShuffleItem.ToString());
        ShuffleAD.SetActive(false);

        MoveUpCountBoard.SetActive(true);
        MoveUpCountText.SetText(MainSystem.inst.MoveUpItem.ToString());
        MoveUpAD.SetActive(false);
    }
}
