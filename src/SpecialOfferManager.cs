/*
 * Pops up an offer panel: enabling shows the Black backdrop and bounces MainObject from zero to
 * full scale, while Exit shrinks it over 0.2 s and hides the backdrop when that finishes.
 */
using UnityEngine;

public class SpecialOfferManager : MonoBehaviour
{
    GameObject MainObject;
    GameObject BlackObject;

    /// <summary>
    /// Awake runs before OnEnable, so both children are found before their first use.
    /// </summary>
    void Awake()
    {
        MainObject = transform.Find("MainObject").gameObject;
        BlackObject = transform.Find("Black").gameObject;

    }

    private void OnEnable()
    {
        BlackObject.SetActive(true);

        MainObject.transform.localScale = Vector3.zero;
        LeanTween.scale(MainObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
    }

    public void Exit()
    {
        LeanTween.scale(MainObject, Vector3.zero, 0.2f).onComplete += () =>
        {
            BlackObject.SetActive(false);
        };
    }
    
    void InappButtonClick()
    {
    }
}  // class SpecialOfferManager
