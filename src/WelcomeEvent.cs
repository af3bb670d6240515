/*
 * Each time the object is enabled, the title, character, text board and yes button tween in.
 * Delays of 2.2s and 2.5s make the board and button appear after the character's 2s slide.
 * Estimated time lets them play while the game's time scale is changed.
 */
using UnityEngine;

public class WelcomeEvent : MonoBehaviour {


    public GameObject Title;
    public GameObject YesBtn;
    public GameObject Character;
    public GameObject TextBoard;

    void OnEnable()
    {
        LeanTween.moveLocalY(Title, 15.5f, 1f).setUseEstimatedTime(true);
        LeanTween.moveLocalX(Character,-4.2f, 2f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(TextBoard, Vector3.one, .5f).setDelay(2.2f).setEase(LeanTweenType.easeSpring).setUseEstimatedTime(true);
        LeanTween.moveLocalY(YesBtn, -1.7f, .5f).setDelay(2.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
    }
}
