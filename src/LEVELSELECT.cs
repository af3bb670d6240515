/*
 * Lets the player type a level number into an IMGUI text field placed over a collider. The field
 * is drawn only while the popup is enabled, and the OK handler applies the typed value.
 */
using UnityEngine;
using DummiesMan;

public class LEVELSELECT : MonoBehaviour
{    
    // 인풋
    protected bool bInputEnable_ = false;   // 텍스트필드 활성화 여부
    protected Rect inputRect;               // 인풋 텍스트 필드
    public BoxCollider2D cInputFrameBox_;   // 인풋 텍스트 필드 계산용 박스
    string sInput_ = string.Empty;          // 읽은 인풋값

    void OnEnable()
    {
        bInputEnable_ = true;
    }
    void OnDisable()
    {
        bInputEnable_ = false;
    }

    void OnInputOkBtnClicked()
    {
        int nInput;
        // TryParse leaves 0 for empty or non-numeric input, and 0 then fails the range check
        // below.
        int.TryParse(sInput_, out nInput);	//0000714 첫번째 수정, int.parse 에러로 인한 수정
        Debug.Log("selectLevel :" + nInput);

        // Only values from 1 to 9999 change the level, but the popup closes either way.
        if (nInput > 0 && nInput <= 9999)
            MainSystem.inst.Level = nInput;

        this.gameObject.SetActive(false);

    }

    void PopupClose()
    {
        this.gameObject.SetActive(false);
    }

    // 인풋
    void OnGUI()
    {
        if (bInputEnable_)
        {
            Input.imeCompositionMode = IMECompositionMode.On;
            GUI.skin.textField.fontSize = 30;

            // The rect is recomputed on every GUI pass, so the field follows the collider's
            // current screen position; input is capped at 30 characters.
            inputRect = ZioUtils.Utils.GetScreenRenderRect(cInputFrameBox_);
            sInput_ =  GUI.TextField(inputRect, sInput_, 30);
        }
    }
}
