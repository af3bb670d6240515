using UnityEngine;

public class HideObject : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Stays visible only when both the device language is Korean and the game language is code
        // 2; either one failing hides it.
        if (Application.systemLanguage != SystemLanguage.Korean || GalsafenUtils.Lang.GetCurLang() != 2)
        {
            gameObject.SetActive(false);
        }
    }
}  // class HideObject
