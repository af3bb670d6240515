/*
 * Steps a building sprite through a list of levels each time BuildUp is called.
 */
using UnityEngine;

public class BuildSystem : MonoBehaviour {

    public Sprite[] Build_01_List;
    public SpriteRenderer Build_01;
    private int Build_01_Level;

	void Start ()
    {
        Build_01.sprite = Build_01_List[0];
    }
    public void BuildUp()
    {
        Build_01_Level++;
        // Past the last entry the level keeps counting up, but the sprite stays on the last one.
        if (Build_01_Level < Build_01_List.Length)
        {
            Build_01.sprite = Build_01_List[Build_01_Level];
        }
    }
}
