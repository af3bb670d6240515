/*
 * Shows one random loading tip: it picks an index, sets the matching item sprite and localized
 * text, then sizes the text by the current language code.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingInfo : MonoBehaviour
{
    public tk2dSprite InfoImg;
    public ClampContentText InfoText;

    /// <summary>
    /// Parallel to infoImgString: entry i of each array must describe the same tip, and both arrays
    /// need the same length.
    /// </summary>
    string[] infoString = new string[] { "Item_Skill_02", "Item_Skill_03", "Item_Skill_04", "Item_Skill_05", "Item_Skill_06", "Item_Skill_08" };
    string[] infoImgString = new string[] { "item_02", "item_03", "item_04", "item_05", "item_06", "item_08" };

    // Use this for initialization
    void Start()
    {
        // The integer Range excludes its upper bound, so tipIndex is 0–5 for six entries.
        int tipIndex = UnityEngine.Random.Range(0, infoString.Length);
        InfoImg.spriteId = InfoImg.GetSpriteIdByName(infoImgString[tipIndex]);
        InfoText.GetComponent<RPGTextMesh>().Text = GalsafenUtils.Lang.Get(infoString[tipIndex]);

        // Codes 2, 6, 7 and 8 set size 1, code 3 sets 0.85 and code 5 sets 0.9; any other code
        // keeps the text mesh's existing size.
        if (GalsafenUtils.Lang.GetCurLang() == 2)// 한글
        {
            InfoText.GetComponent<RPGTextMesh>().Size = 1f;
        }
        else if (GalsafenUtils.Lang.GetCurLang() == 3)// 일본어
        {
            InfoText.GetComponent<RPGTextMesh>().Size = 0.85f;
        }
        else if (GalsafenUtils.Lang.GetCurLang() == 5)// 중국어(간체)
        {
            InfoText.GetComponent<RPGTextMesh>().Size = 0.9f;
        }
        else if (GalsafenUtils.Lang.GetCurLang() == 6)// 중국어(번체)
        {
            InfoText.GetComponent<RPGTextMesh>().Size = 1f;
        }
        else if (GalsafenUtils.Lang.GetCurLang() == 7)// 포루투갈
        {
            InfoText.GetComponent<RPGTextMesh>().Size = 1f;
        }
        else if (GalsafenUtils.Lang.GetCurLang() == 8)// 스페인어
        {
            InfoText.GetComponent<RPGTextMesh>().Size = 1f;
        }
    }

}  // class LoadingInfo
