/*
 * Animates the quest popup in on each enable, in real time: the title slides, the character eases
 * in, and the text board springs up after one second.
 */
using UnityEngine;

public class QUEST_Popup_Event : MonoBehaviour {

	public GameObject Title;
	public GameObject Character;
	public GameObject TextBoard;

	void OnEnable()
	{
		LeanTween.moveLocalY(Title, 15.2f, 1.0f).setUseEstimatedTime(true);
		LeanTween.moveLocalX(Character, -4.5f, 2.0f).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBack);
		LeanTween.scale(TextBoard, Vector3.one, 0.5f).setDelay(1.0f).setEase(LeanTweenType.easeSpring).setUseEstimatedTime(true);

	}
}
